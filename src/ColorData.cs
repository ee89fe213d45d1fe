namespace ColorLibWrapper
{
    namespace ColorSpace
    {
        /// <summary>
        /// Density response/calibration type
        /// </summary>
        public enum EDensityResponse
        {
            /// <summary>
            /// Member order fixes the underlying values, starting at 0, so new responses belong
            /// before INVALID_RESPONSE or stored values shift.
            /// </summary>
            VISUAL_RESPONSE,
            CYAN_RESPONSE,
            MAGENTA_RESPONSE,
            YELLOW_RESPONSE,
            HIFI_RED_RESPONSE,
            HIFI_GREEN_RESPONSE,
            HIFI_BLUE_RESPONSE,
            HEX_WEIGHT1_RESPONSE,
            HEX_WEIGHT2_RESPONSE,
            /// <summary>
            /// Marks an unset or unusable response; it is always the last member.
            /// </summary>
            INVALID_RESPONSE
        };

        /// <summary>
        /// Density status type
        /// </summary>
        public enum EDensityStatus
        {
            /// <summary>
            /// StatusA
            /// </summary>
            StatusA,

            /// <summary>
            /// StatusE
            /// </summary>
            StatusE,

            /// <summary>
            /// StatusI
            /// </summary>
            StatusI,

            /// <summary>
            /// StatusT
            /// </summary>
            StatusT,

            /// <summary>
            /// Spectral
            /// </summary>
            Spectral,

            /// <summary>
            /// SpectralX
            /// </summary>
            SpectralX,

            /// <summary>
            /// StatusHiFi
            /// </summary>
            StatusHiFi,

            /// <summary>
            /// StatusHexachrome
            /// </summary>
            StatusHexachrome,

            /// <summary>
            /// StatusEx
            /// </summary>
            StatusEx,

            /// <summary>
            /// StatusTxp
            /// </summary>
            StatusTxp
        };
    }
}
