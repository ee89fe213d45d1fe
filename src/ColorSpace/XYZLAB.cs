/*
 * Holds one color as a pair of an XYZ value and a Lab value, which only the constructors can set
 * because both setters are private. Equality and hashing defer to the two parts, so their own
 * Equals and GetHashCode decide the outcome.
 */
using System;

namespace ColorLibWrapper.ColorSpace
{
    public class XYZLAB
    {
        public XYZ XYZ
        {
            get;
            private set;
        }
        public Lab LAB
        {
            get;
            private set;
        }
        /// <summary>
        /// Keeps the given parts as they are; GetHashCode calls methods on both, so both must be
        /// non-null there.
        /// </summary>
        public XYZLAB(XYZ xyz, Lab lab)
        {
            this.XYZ = xyz;
            LAB = lab;
        }
        public XYZLAB(double x, double y, double z, double l, double a, double b)
        {
            this.XYZ = new XYZ(x, y, z);
            LAB = new Lab(l, a, b);
        }
        public XYZLAB()
            : this(0, 0, 0, 0, 0, 0)
        {
        }
        public override string ToString()
        {
            return String.Format("XYZ: {0}, LAB: {1}", XYZ, LAB);
        }
        /// <summary>
        /// Two instances are equal when both parts compare equal through their own Equals.
        /// </summary>
        public bool Equals(XYZLAB other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static object.Equals treats two null parts as equal.
            return Equals(other.XYZ, XYZ) && Equals(other.LAB, LAB);
        }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a subclass instance never equals an XYZLAB, keeping
            // equality symmetric.
            if (obj.GetType() != typeof(XYZLAB)) return false;
            return Equals((XYZLAB)obj);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps swapped hash values of the two parts
                // from cancelling out.
                return (XYZ.GetHashCode() * 397) ^ LAB.GetHashCode();
            }
        }
    }
}
