namespace ColorLibWrapper
{
    namespace ColorMath16
    {
        /// <summary>
        /// Light source type used for calculation
        /// </summary>
        public enum EColorMath16Illuminant
        {
            /// <summary>
            /// Daylight
            /// </summary>
            Daylight,

            /// <summary>
            /// Incandescent
            /// </summary>
            Incandescent,

            /// <summary>
            /// Flourescent
            /// </summary>
            Flourescent
        };
    }
}
