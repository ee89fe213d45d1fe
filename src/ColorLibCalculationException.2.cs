using System;

namespace ColorLibWrapper
{
    /// <summary>
    /// Raised when a colour calculation cannot produce a result; the message is the only detail
    /// carried.
    /// </summary>
    public class ColorLibCalculationException : ApplicationException
    {
        public ColorLibCalculationException(string strMsg) : base(strMsg) { }
    }
}
