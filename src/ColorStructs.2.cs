namespace ColorLibWrapper
{
    using System.Runtime.InteropServices;
    /// <summary>
    /// Marshalling layouts for the native engine. Field order and Pack=4 must match the native
    /// structures.
    /// </summary>
    public class ColorStructs
    {
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
        public struct CIELABCOORD
        {
            public double L;
            public double a;
            public double b;
            public CIELABCOORD(double dL, double da, double db)
            {
                this.L = dL;
                this.a = da;
                this.b = db;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
        public struct CIELCHCOORD
        {
            public double L;
            public double C;
            public double h;
            public CIELCHCOORD(double dL, double dC, double dh)
            {
                this.L = dL;
                this.C = dC;
                this.h = dh;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
        public struct XYZCOORD
        {
            public double X;
            public double Y;
            public double Z;
            public XYZCOORD(double dX, double dY, double dZ)
            {
                this.X = dX;
                this.Y = dY;
                this.Z = dZ;
            }
        }

        /// <summary>
        /// With Pack=4, the three shorts take 6 bytes plus 2 bytes of padding, so the double sits
        /// at offset 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
        public struct MAXDENINFO
        {
            public short sMaxPeak;
            public short sStartPoint;
            public short sEndPoint;
            public double d2ndDerivative;
        }
    }
}
