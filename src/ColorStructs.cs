/*
 * Declares value types that mirror native colour structures so they can be passed to and from
 * unmanaged code: coordinate triples for LCH, LAB, LUV, XYZ and Yxy, a maximum-density record and
 * a nine-channel density set. Each uses sequential layout with Pack = 1, so fields sit in
 * declaration order with no padding, and the managed field order and types must match the native
 * side exactly. The density set also adds field-wise subtraction and value equality so results can
 * be differenced and compared in managed code.
 */
using System;
using System.Runtime.InteropServices;

namespace ColorLibWrapper
{
    /// <summary>
    /// Serves only as a container; all the structs are nested inside it, and only MAXDENINFO is
    /// visible outside the assembly.
    /// </summary>
    public class ColorStructs
    {
        /// <summary>
        /// CIELCH Coordinates structure.
        /// </summary>
        /// <remarks>This is just a wrapper struct for C++ native CIELCH struct</remarks> 
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct CIELCHCOORD
        {
            public double L;
            public double C;
            public double h;

            /// <summary>
            /// Arguments are stored in the same order as the fields, which is also the order the
            /// native side reads them.
            /// </summary>
            public CIELCHCOORD(double L, double C, double h)
            {
                this.L = L;
                this.C = C;
                this.h = h;
            }

            /// <summary>
            /// Gives a readable form such as "L* = 50, C* = 20, h = 90" for logging and debugging.
            /// </summary>
            public override string ToString()
            {
                return string.Format("L* = {0}, C* = {1}, h = {2}", L, C, h);
            }
        };

        /// <summary>
        /// CIELAB Coordinates structure.
        /// </summary>
        /// <remarks>This is just a wrapper struct for C++ native LAB struct</remarks> 
        [Serializable]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct CIELABCOORD
        {
            public double L;
            public double a;
            public double b;

            public CIELABCOORD(double L, double a, double b)
            {
                this.L = L;
                this.a = a;
                this.b = b;
            }

            /// <summary>
            /// Produces a line such as "L* = 50, a* = 10, b* = -5" for display or logging.
            /// </summary>
            public override string ToString()
            {
                return string.Format("L* = {0}, a* = {1}, b* = {2}", L, a, b);
            }
        };

        /// <summary>
        /// CIELUV Coordinates structure.
        /// </summary>
        /// <remarks>This is just a wrapper struct for C++ native LUV struct</remarks> 
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct CIELUVCOORD
        {
            public double L;
            public double u;
            public double v;

            public CIELUVCOORD(double L, double u, double v)
            {
                this.L = L;
                this.u = u;
                this.v = v;
            }
        };

        /// <summary>
        /// XYZ Coordinates structure.
        /// </summary>
        /// <remarks>This is just a wrapper struct for C++ native XYZ struct</remarks> 
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct XYZCOORD
        {
            public double X;
            public double Y;
            public double Z;

            public XYZCOORD(double X, double Y, double Z)
            {
                this.X = X;
                this.Y = Y;
                this.Z = Z;
            }
        };

        /// <summary>
        /// YXY Coordinates structure.
        /// </summary>
        /// <remarks>This is just a wrapper struct for C++ native YXY struct</remarks> 
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct YXYCOORD
        {
            /// <summary>
            /// Luminance comes first, then the two chromaticity values; swapping these fields would
            /// change the layout seen by native code.
            /// </summary>
            public double Y;
            public double x;
            public double y;

            public YXYCOORD(double Y, double x, double y)
            {
                this.Y = Y;
                this.x = x;
                this.y = y;
            }
        };

        /// <summary>
        /// MaxDenInfo structure.
        /// </summary>
        /// <remarks>This is just a wrapper struct for C++ native MaxDenInfo struct</remarks> 
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        public struct MAXDENINFO
        {
            /// <summary>
            /// With Pack = 1 the struct is 12 bytes: an 8-byte double followed directly by a 4-byte
            /// int, with no padding between or after them.
            /// </summary>
            public double Value;
            public int nReflIndex;

            public MAXDENINFO(double Value, int nReflIndex)
            {
                this.Value = Value;
                this.nReflIndex = nReflIndex;
            }
        };

        /// <summary>
        /// Holds nine density channels, with field-wise arithmetic and value equality so that two
        /// readings can be differenced and compared.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        internal struct DENSITYSTRUCT
        {
            public double v;
            public double c;
            public double m;
            public double y;
            public double r;
            public double g;
            public double b;
            public double h1;
            public double h2;
            public DENSITYSTRUCT(
                double v,
                double c,
                double m,
                double y,
                double r,
                double g,
                double b,
                double h1,
                double h2
                )
            {
                this.v = v;
                this.c = c;
                this.m = m;
                this.y = y;
                this.r = r;
                this.g = g;
                this.b = b;
                this.h1 = h1;
                this.h2 = h2;
            }

            public static DENSITYSTRUCT operator -(DENSITYSTRUCT lhs, DENSITYSTRUCT rhs)
            {
                // Each field is the difference of the matching fields, so subtracting a reading
                // from itself gives all zeros.
                return new DENSITYSTRUCT()
                {
                    v = lhs.v - rhs.v,
                    c = lhs.c - rhs.c,
                    m = lhs.m - rhs.m,
                    y = lhs.y - rhs.y,
                    r = lhs.r - rhs.r,
                    g = lhs.g - rhs.g,
                    b = lhs.b - rhs.b,
                    h1 = lhs.h1 - rhs.h1,
                    h2 = lhs.h2 - rhs.h2
                };
            }
            public override bool Equals(object obj)
            {
                // Anything that is not a boxed DENSITYSTRUCT, including null, is simply reported
                // as not equal, without throwing.
                if (!(obj is DENSITYSTRUCT))
                {
                    return false;
                }
                DENSITYSTRUCT t = (DENSITYSTRUCT)obj;
                // All nine fields must match exactly under double ==; values that differ only by
                // rounding are treated as different.
                return v == t.v && c == t.c && m == t.m && y == t.y && r == t.r && g == t.g && b == t.b && h1 == t.h1 && h2 == t.h2;
            }

            public override string ToString()
            {
                return string.Format("v: {0} c: {1} m: {2} y: {3} r: {4} g: {5} b: {6} h1: {7} h2: {8}", v, c, m, y, r, g, b, h1, h2);
            }

            public bool Equals(DENSITYSTRUCT other)
            {
                return other.v == v && other.c == c && other.m == m && other.y == y && other.r == r && other.g == g && other.b == b && other.h1 == h1 && other.h2 == h2;
            }

            /// <summary>
            /// Mixes the nine field hashes in field order with multiply-by-397-and-XOR, so equal
            /// structs always hash the same, while the same values in different fields usually hash
            /// differently.
            /// </summary>
            public override int GetHashCode()
            {
                // Multiplying by 397 can overflow int; unchecked makes it wrap around instead of
                // throwing when the project enables overflow checking.
                unchecked
                {
                    int result = v.GetHashCode();
                    result = (result * 397) ^ c.GetHashCode();
                    result = (result * 397) ^ m.GetHashCode();
                    result = (result * 397) ^ y.GetHashCode();
                    result = (result * 397) ^ r.GetHashCode();
                    result = (result * 397) ^ g.GetHashCode();
                    result = (result * 397) ^ b.GetHashCode();
                    result = (result * 397) ^ h1.GetHashCode();
                    result = (result * 397) ^ h2.GetHashCode();
                    return result;
                }
            }

            public static bool operator ==(DENSITYSTRUCT left, DENSITYSTRUCT right)
            {
                // Calls the strongly typed Equals, so the comparison avoids boxing and uses the
                // same exact field-by-field rule.
                return left.Equals(right);
            }

            public static bool operator !=(DENSITYSTRUCT left, DENSITYSTRUCT right)
            {
                return !left.Equals(right);
            }
        };


    }
}
