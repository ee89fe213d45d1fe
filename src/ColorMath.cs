namespace ColorLibWrapper
{
    namespace ColorSpace
    {

        /// <summary>
        /// Illumination-observer type
        /// </summary>
        public enum EIllumObs
        {
            /// <summary>
            /// Illuminant A, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            A_2,

            /// <summary>
            /// Illuminant A, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            A_10,

            /// <summary>
            /// Illuminant C, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            C_2,

            /// <summary>
            /// Illuminant C, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            C_10,

            /// <summary>
            /// Illuminant D50, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            D50_2,

            /// <summary>
            /// Illuminant D50, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            D50_10,

            /// <summary>
            /// Illuminant D65, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            D65_2,

            /// <summary>
            /// Illuminant D65, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            D65_10,

            /// <summary>
            /// Illuminant F2, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            F2_2,

            /// <summary>
            /// Illuminant F2, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            F2_10,

            /// <summary>
            /// Illuminant F7, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            F7_2,

            /// <summary>
            /// Illuminant F7, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            F7_10,

            /// <summary>
            /// Illuminant F11, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            F11_2,

            /// <summary>
            /// Illuminant F11, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            F11_10,

            /// <summary>
            /// Illuminant F12, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            F12_2,

            /// <summary>
            /// Illuminant F12, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            F12_10,

            /// <summary>
            /// Illuminant D75, excepted to be used in conjunction with the 2-degree observer
            /// </summary>
            D75_2,

            /// <summary>
            /// Illuminant D75, excepted to be used in conjunction with the 10-degree observer
            /// </summary>
            D75_10
        };

        /// <summary>
        /// Geometry of measurement
        /// </summary>
        public enum EGeometry
        {
                       
            /// <summary>
            /// Zero_45
            /// </summary>
            Zero45 = 1,
            
            /// <summary>
            /// XriteSphere
            /// </summary>
            XriteSphere = 2,

            /// <summary>
            /// ColorgenSphere
            /// </summary>
            ColorgenSphere = 3
        };


        /// <summary>
        /// Delta-E formula type
        /// </summary>
        public enum EDeltaEType
        {
            /// <summary>
            /// DE_LAB
            /// </summary>
            DE_LAB,

            /// <summary>
            /// DE_CMC
            /// </summary>
            DE_CMC,

            /// <summary>
            /// DE_94
            /// </summary>
            DE_94,

            /// <summary>
            /// DE_2000
            /// </summary>
            DE_2000
        };
    }
}
