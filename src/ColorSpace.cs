/*
 * Defines the value types and enums shared by ColorLib and its native bindings. The coordinate
 * structs use sequential layout with Pack=4, so their fields keep declaration order when passed to
 * native code. Each provides a constructor plus component-wise + and scalar * operators. Enum
 * members carry explicit integer values, which cross the interop boundary as those numbers.
 */
namespace ColorLibWrapper
{
    using System.Runtime.InteropServices;
    namespace ColorSpace
    {
        public enum EBeamGeometryType
        {
            GEO_00_450 = 1,
            GEO_45_00 = 2
        }

        public enum EColorDifferenceType
        {
            DIF_NONCRITICAL = 0,
            DIF_CRITICAL = 1,
            DIF_OUTOFTOLERANCE = 2,
            DIF_MAXINUM = 4
        }

        /// <summary>
        /// Explicit integer constants; E_NMAXDENSITYPEAKS also fixes the marshalled array size in
        /// FindMaxDensityPoints.
        /// </summary>
        public enum EConstants
        {
            E_NMAXDENSITYPEAKS = 10,
            E_SPECTRALX_MAXNUMPEAKS = 4,
            E_SPECTRALX_MINTOLERANCE = 40,
            E_SPECTRALX_CHROMATICCTOLERANCE = 40,
            E_SPECTRALX_BAND0FACTOR = 30,
            E_SPECTRALX_BAND1FACTOR = 50,
            E_SPECTRALX_BAND2FACTOR = 20,
            E_ACHROMATIC_LHI = 70,
            E_ACHROMATIC_LLO = 20,
            E_ACHROMATIC_CHI = 12,
            E_ACHROMATIC_CLO = 5
        }

        /// <summary>
        /// Four doubles laid out in declaration order with 4-byte packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
        public struct Density
        {
            public double Cyan;
            public double Magenta;
            public double Yellow;
            public double Black;
        }

        /// <summary>
        /// Member values double as array indexes; the highest, 8, sets the HiFi array length of 9
        /// in ColorLib.
        /// </summary>
        public enum EHiFiWeights
        {
            HiFi_CYAN_CENTERWVLEN = 0,
            HiFi_CYAN_REDWEIGHT = 1,
            HiFi_CYAN_BLUEWEIGHT = 2,
            HiFi_MAGE_CENTERWVLEN = 3,
            HiFi_MAGE_REDWEIGHT = 4,
            HiFi_MAGE_GREENWEIGHT = 5,
            HiFi_BLACK_CENTERWVLEN = 6,
            HiFi_BLACK_REDWEIGHT = 7,
            HiFi_BLACK_GREENWEIGHT = 8
        }

        /// <summary>
        /// The grid works out as (700 - 400) / 10 + 1 = 31 samples, the same as NUM_WAVELEN and
        /// ColorLib.NumWavelenghts; MAXWAVELENCOMPONENT equals NUM_WAVELEN minus one.
        /// </summary>
        public enum EHelperConstants
        {
            NM_START = 400,
            NM_END = 700,
            NM_STEP = 10,
            MAXWAVELENCOMPONENT = 30,
            NUM_WAVELEN = 31,
            NUM_POSSIBLE_INKS = 3,
            MAX_DENSITY_STEPS = 16
        }

        /// <summary>
        /// The highest value, 11, gives the 12-slot Hexachrome arrays.
        /// </summary>
        public enum EHexachromeWeights
        {
            Hexachrome_CYAN_CENTERWVLEN = 0,
            Hexachrome_CYAN_PRIMARYWEIGHT = 1,
            Hexachrome_CYAN_SECONDARYWEIGHT = 2,
            Hexachrome_MAGE_CENTERWVLEN = 3,
            Hexachrome_MAGE_PRIMARYWEIGHT = 4,
            Hexachrome_MAGE_SECONDARYWEIGHT = 5,
            Hexachrome_YELLOW_CENTERWVLEN = 6,
            Hexachrome_YELLOW_PRIMARYWEIGHT = 7,
            Hexachrome_YELLOW_SECONDARYWEIGHT = 8,
            Hexachrome_BLACK_CENTERWVLEN = 9,
            Hexachrome_BLACK_PRIMARYWEIGHT = 10,
            Hexachrome_BLACK_SECONDARYWEIGHT = 11
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
        public struct Lab
        {
            public double L;
            public double A;
            public double B;
            public Lab(double dL, double dA, double dB)
            {
                this.L = dL;
                this.A = dA;
                this.B = dB;
            }

            /// <summary>
            /// Component-wise sum; together with * below it allows blending, for example 0.5 *
            /// (Lab(50, 10, -20) + Lab(60, 20, 0)) = Lab(55, 15, -10).
            /// </summary>
            public static ColorSpace.Lab operator +(ColorSpace.Lab labFirst, ColorSpace.Lab labSecond) => 
                new ColorSpace.Lab((labFirst.L + labSecond.L), (labFirst.A + labSecond.A), (labFirst.B + labSecond.B));

            public static ColorSpace.Lab operator *(double scalar, ColorSpace.Lab labVector) => 
                new ColorSpace.Lab((scalar * labVector.L), (scalar * labVector.A), (scalar * labVector.B));
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
        public struct LCH
        {
            public double L;
            public double C;
            public double h;
            public LCH(double dL, double dC, double dh)
            {
                this.L = dL;
                this.C = dC;
                this.h = dh;
            }

            /// <summary>
            /// All three fields are summed as plain numbers, h included, with no wrap at 360: h
            /// values of 350 and 20 give 370.
            /// </summary>
            public static ColorSpace.LCH operator +(ColorSpace.LCH lchFirst, ColorSpace.LCH lchSecond) => 
                new ColorSpace.LCH((lchFirst.L + lchSecond.L), (lchFirst.C + lchSecond.C), (lchFirst.h + lchSecond.h));

            public static ColorSpace.LCH operator *(double scalar, ColorSpace.LCH lchVector) => 
                new ColorSpace.LCH((scalar * lchVector.L), (scalar * lchVector.C), (scalar * lchVector.h));
        }

        /// <summary>
        /// Declares no CharSet, unlike the other structs; it holds only doubles, so the layout is
        /// unaffected.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=4)]
        public struct XYZ
        {
            public double X;
            public double Y;
            public double Z;
            public XYZ(double dX, double dY, double dZ)
            {
                this.X = dX;
                this.Y = dY;
                this.Z = dZ;
            }

            public static ColorSpace.XYZ operator +(ColorSpace.XYZ xyzFirst, ColorSpace.XYZ xyzSecond) => 
                new ColorSpace.XYZ((xyzFirst.X + xyzSecond.X), (xyzFirst.Y + xyzSecond.Y), (xyzFirst.Z + xyzSecond.Z));

            public static ColorSpace.XYZ operator *(double scalar, ColorSpace.XYZ xyzVector) => 
                new ColorSpace.XYZ((scalar * xyzVector.X), (scalar * xyzVector.Y), (scalar * xyzVector.Z));
        }
    }
}
