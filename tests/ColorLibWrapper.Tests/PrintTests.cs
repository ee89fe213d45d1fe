/*
 * Tests print measures taken from densities and from spectra. The static Density* methods take
 * densities directly, and some return false where a formula would divide by zero. The Refl* forms
 * first turn spectra into densities under the given status and response, optionally relative to
 * paper. Dot area follows Murray-Davies and trap follows Preucil. Ink mixing multiplies
 * reflectances or blends them with Demichel weights.
 */
using System;
using System.Linq;
using ColorLibWrapper.ColorSpace;
using Xunit;

namespace ColorLibWrapper.Tests
{
    /// <summary>
    /// Print measures and ink mixing through ColorLib and the public externs.
    /// </summary>
    public class PrintTests
    {
        private readonly ColorLib colorLib = new ColorLib();

        [Fact]
        public void DotArea_IsMurrayDaviesAndInvertsToTheTintDensity()
        {
            // dTint is the density of a 50% Murray-Davies tint on a 1.4 solid: reflectance 1 - 0.5
            // * (1 - 10^-1.4).
            double dSolid = 1.4, dTint = -Math.Log10(1 - 0.5 * (1 - Math.Pow(10, -1.4)));
            double dDotArea = 0, dTintBack = 0;
            // Dot area = (1 - 10^-Dt) / (1 - 10^-Ds) * 100 with n = 1.0, which gives 50 here.
            Assert.True(ColorLib.DensityToDotArea(dSolid, dTint, 1.0, ref dDotArea));
            Assert.Equal(50.0, dDotArea, 9);
            Assert.True(ColorLib.DensityFromDotArea(dSolid, 50.0, 1.0, ref dTintBack));
            Assert.Equal(dTint, dTintBack, 9);
            // A solid density of 0 makes the denominator 1 - 10^0 = 0, so the call returns false.
            Assert.False(ColorLib.DensityToDotArea(0.0, dTint, 1.0, ref dDotArea));
        }

        [Fact]
        public void DotAreaAndGain_FromSpectraRelativeToThePaper()
        {
            // The solid is the cyan spectrum; a 50% Murray-Davies tint is the mean of solid and paper.
            double[] dTint = Spectra.Cyan.Zip(Spectra.Paper, (dCyan, dPaper) => 0.5 * (dCyan + dPaper)).ToArray();
            double dDotArea = 0, dDotGain = 0;
            Assert.True(ColorLib.ReflToDotArea(Spectra.Cyan, dTint, Spectra.Paper, EDensityStatus.StatusT, EDensityResponse.CYAN_RESPONSE, 1.0, ref dDotArea));
            Assert.Equal(50.0, dDotArea, 9);
            Assert.True(ColorLib.ReflToDotGain(Spectra.Cyan, dTint, Spectra.Paper, EDensityStatus.StatusT, EDensityResponse.CYAN_RESPONSE, 1.0, 40, ref dDotGain));
            // Dot gain is the measured area minus the nominal 40: 50 - 40 = 10.
            Assert.Equal(10.0, dDotGain, 9);
            // StatusT has no HIFI_RED_RESPONSE, so the call returns false.
            Assert.False(ColorLib.ReflToDotArea(Spectra.Cyan, dTint, Spectra.Paper, EDensityStatus.StatusT, EDensityResponse.HIFI_RED_RESPONSE, 1.0, ref dDotArea));
        }

        [Fact]
        public void PrintContrast_FromDensitiesAndSpectra()
        {
            double dContrast = 0;
            Assert.True(ColorLib.DensityToPrintContrast(1.5, 0.6, ref dContrast));
            // (1.5 - 0.6) / 1.5 * 100 = 60.
            Assert.Equal(60.0, dContrast, 9);
            Assert.True(ColorLib.ReflToPrintContrast(Spectra.Flat(0.01), Spectra.Flat(0.1), null, EDensityStatus.StatusA, EDensityResponse.VISUAL_RESPONSE, ref dContrast));
            // Flat 0.01 and 0.1 have densities 2 and 1, so (2 - 1) / 2 * 100 = 50.
            Assert.Equal(50.0, dContrast, 9);
        }

        [Fact]
        public void Trap_IsPreucil()
        {
            double dTrap = 0;
            Assert.True(ColorLib.DensityToTrap(1.6, 1.0, 0.8, ref dTrap));
            // (1.6 - 0.8) / 1.0 * 100 = 80, so the third argument is subtracted from the first and
            // the second divides. The spectral form gives (1.3 - 0.5) / 1 * 100 = 80 the same way.
            Assert.Equal(80.0, dTrap, 9);
            // Densities 1 (over), 0.5 (under) and 1.3 (overprint) through flat spectra.
            Assert.Equal(80.0, colorLib.ReflToTrap(Spectra.Flat(0.1), Spectra.Flat(Math.Pow(10, -0.5)), Spectra.Flat(Math.Pow(10, -1.3)), null,
                EDensityStatus.StatusE, EDensityResponse.YELLOW_RESPONSE), 9);
        }

        [Fact]
        public void HueErrorAndGrayness_FromDensitiesAndSpectra()
        {
            double dGrayness = 0, dHueError = 0;
            Assert.True(ColorLib.DensityToHueGray(0.2, 1.4, 0.6, ref dGrayness, ref dHueError));
            // Taking 0.2, 0.6 and 1.4 as low, middle and high: hue error (0.6 - 0.2) / (1.4 - 0.2)
            // * 100 = 33.3 and grayness 0.2 / 1.4 * 100 = 14.3. The arguments do not arrive in
            // that order.
            Assert.Equal(100.0 / 3.0, dHueError, 9);
            Assert.Equal(100.0 / 7.0, dGrayness, 9);
            // A flat spectrum has equal filter densities, so grayness is 100 and hue error is 0.
            Assert.True(ColorLib.ReflToHueGray(Spectra.Flat(0.25), Spectra.Paper, EDensityStatus.StatusT, ref dGrayness, ref dHueError));
            Assert.Equal(new[] { 100.0, 0.0 }, new[] { Math.Round(dGrayness, 9), dHueError });
            Assert.False(ColorLib.DensityToHueGray(0.0, 0.0, 0.0, ref dGrayness, ref dHueError));
        }

        [Fact]
        public void CombineInkColors_MultipliesTheReflectances()
        {
            // 0.9 * 0.5 at index 3.
            Assert.Equal(0.9 * 0.5, colorLib.CombineInkColors(Spectra.Paper, Spectra.Flat(0.5))[3], 12);
            Assert.Equal(Spectra.Cyan[22] * Spectra.Magenta[22] * Spectra.Yellow[22], colorLib.Combine3InkColors(Spectra.Cyan, Spectra.Magenta, Spectra.Yellow)[22], 12);
        }

        [Fact]
        public void EstimateRefls_MixesTheInksOnThePaper()
        {
            double[][] inks = new[] { Spectra.Cyan, Spectra.Magenta, Spectra.Yellow };
            Assert.Equal(Spectra.Cyan, colorLib.EstimateRefls(1, new[] { Spectra.Cyan }, new[] { 100 }, Spectra.Paper), new Tolerance());
            Assert.Equal(Spectra.Paper, colorLib.EstimateRefls(3, inks, new[] { 0, 0, 0 }, Spectra.Paper), new Tolerance());
            // Half cyan, half magenta: Demichel weights of 1/4 for paper, each ink and their overprint.
            double[] dMix = colorLib.EstimateRefls(2, inks, new[] { 50, 50 }, Spectra.Paper);
            // At 50/50, paper, each ink alone and the overprint weigh 0.25 apiece. The overprint
            // is Cyan * Magenta / 0.9, so the paper is counted only once.
            Assert.Equal(0.25 * (0.9 + Spectra.Cyan[13] + Spectra.Magenta[13] + Spectra.Cyan[13] * Spectra.Magenta[13] / 0.9), dMix[13], 12);
            // Yule-Nielsen n = 2 gives a darker half tone than Murray-Davies.
            double[] dBest = colorLib.EstimateReflsForBestColor(1, new[] { Spectra.Cyan }, new[] { 50 }, Spectra.Paper);
            // Yule-Nielsen with n = 2 squares the weighted mean of square roots, which never
            // exceeds the plain mean that Murray-Davies uses.
            Assert.True(dBest[22] < 0.5 * (0.9 + Spectra.Cyan[22]));
        }

        [Fact]
        public void EstimateRefls_RejectsWhatItCannotMix()
        {
            double[][] inks = new[] { Spectra.Cyan, Spectra.Magenta, Spectra.Yellow };
            // A count above the arrays given and a paper of 30 samples are argument errors. Null
            // ink entries and 150% coverage instead fail inside the calculation.
            Assert.Throws<ArgumentException>(() => colorLib.EstimateRefls(4, inks, new[] { 10, 10, 10 }, Spectra.Paper));
            Assert.Throws<ArgumentException>(() => colorLib.EstimateRefls(1, inks, new[] { 10 }, new double[30]));
            Assert.Throws<ArgumentException>(() => colorLib.EstimateRefls(2, new[] { Spectra.Cyan }, new[] { 10, 10 }, Spectra.Paper));
            Assert.Throws<ColorLibCalculationException>(() => colorLib.EstimateRefls(2, new[] { Spectra.Cyan, null, null }, new[] { 10, 10 }, Spectra.Paper));
            Assert.Throws<ColorLibCalculationException>(() => colorLib.EstimateReflsForBestColor(1, inks, new[] { 150 }, Spectra.Paper));
        }

        /// <summary>
        /// Compares spectra sample by sample within 1e-12. GetHashCode returns one constant, so
        /// hashing never separates values that Equals would match.
        /// </summary>
        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-12;
            public int GetHashCode(double obj) => 0;
        }
    }
}
