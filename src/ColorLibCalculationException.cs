namespace ColorLibWrapper
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Raised when a colour calculation cannot produce a result: thrown by ColorLib when a native
    /// call reports false or a conversion fails.
    /// </summary>
    [Serializable]
    public class ColorLibCalculationException : ApplicationException
    {
        public ColorLibCalculationException()
        {
        }

        public ColorLibCalculationException(string message) : base(message)
        {
        }

        public ColorLibCalculationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor, required for [Serializable] exceptions to cross AppDomain or
        /// remoting boundaries.
        /// </summary>
        protected ColorLibCalculationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
