using System;

// The native engine stand-in keeps process-wide constants that some tests set.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ColorLibWrapper.Tests
{
    /// <summary>
    /// 31-sample reflectance spectra, 400 to 700 nm, made for the tests.
    /// </summary>
    internal static class Spectra
    {
        public static double[] Make(Func<double, double> reflAtWavelen)
        {
            double[] dRefls = new double[ColorLib.NumWavelenghts];
            for (int i = 0; i < dRefls.Length; i++)
            {
                dRefls[i] = reflAtWavelen(400 + 10 * i);
            }
            return dRefls;
        }

        public static double[] Flat(double dRefl) => Make(nm => dRefl);

        public static readonly double[] Paper = Flat(0.9);

        /// <summary>
        /// Paper-like high reflectance with one absorption band of the given depth, centre and half-width.
        /// </summary>
        public static double[] Dip(double dCentre, double dHalfWidth, double dDepth) =>
            Make(nm => 0.9 - dDepth * Math.Max(0.0, 1.0 - Math.Abs(nm - dCentre) / dHalfWidth));

        public static readonly double[] Cyan = Dip(620, 90, 0.8);
        public static readonly double[] Magenta = Dip(530, 70, 0.8);
        public static readonly double[] Yellow = Dip(430, 70, 0.8);
    }
}
