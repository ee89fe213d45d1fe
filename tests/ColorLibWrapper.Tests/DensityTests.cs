/*
 * Checks densitometry on the test spectra. It covers filter densities by status and response,
 * density relative to paper, response choice, integrated reflectance and band weights. It also
 * follows the SpectralX path from the search for maximum densities to the choice of band pass. The
 * HiFi, Hexachrome and SpectralX constants are static, so tests read the defaults first and
 * restore them in finally blocks. A density is -log10 of a reflectance, which is how most expected
 * values are built. A response that a status lacks makes the instance methods throw
 * ColorLibCalculationException, while the static ones return false or INVALID_RESPONSE.
 */
using System;
using System.Linq;
using ColorLibWrapper.ColorSpace;
using Xunit;

namespace ColorLibWrapper.Tests
{
    /// <summary>
    /// Densitometry and its constants through ColorLib and the public externs.
    /// </summary>
    public class DensityTests
    {
        private readonly ColorLib colorLib = new ColorLib();

        [Fact]
        public void Density_OfCyanIsHighestWithTheCyanResponseAndLowerLessThePaper()
        {
            // Cyan's dip at 620 nm lies where the red-reading cyan filter looks, so the
            // CYAN_RESPONSE density must be the largest of the three.
            double[] densities = new[] { EDensityResponse.CYAN_RESPONSE, EDensityResponse.MAGENTA_RESPONSE, EDensityResponse.YELLOW_RESPONSE }
                .Select(eFilter => colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.StatusT, eFilter)).ToArray();
            Assert.Equal(densities.Max(), densities[0]);
            double dRelative = colorLib.ReflToDensity(Spectra.Cyan, Spectra.Paper, EDensityStatus.StatusT, EDensityResponse.CYAN_RESPONSE);
            // Paper is flat 0.9 with density -log10(0.9). Subtracting it from the absolute density
            // gives densities[0] + log10(0.9), about 0.046 less.
            Assert.Equal(densities[0] + Math.Log10(0.9), dRelative, 9);
            // A null paper leaves the absolute density.
            Assert.Equal(densities[0], colorLib.ReflToDensity(Spectra.Cyan, null, EDensityStatus.StatusT, EDensityResponse.CYAN_RESPONSE), 9);
            // Spectral: the lowest reflectance in the band, 0.1 at 620 nm.
            Assert.Equal(1.0, colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.Spectral, EDensityResponse.CYAN_RESPONSE), 9);
            // Flat 0.1 gives -log10(0.1) = 1 whatever the shape of the band weights.
            Assert.Equal(1.0, colorLib.ReflToReflDensity(Spectra.Flat(0.1), EDensityStatus.StatusI, EDensityResponse.VISUAL_RESPONSE), 9);
        }

        [Fact]
        public void DetermineDensityResponse_PicksTheFilterOrVisual()
        {
            // The result is an int, so each expected enum is cast. Flat grey gets VISUAL_RESPONSE
            // because no filter stands out.
            Assert.Equal((int)EDensityResponse.CYAN_RESPONSE, ColorLib.DetermineDensityResponse(Spectra.Cyan, EDensityStatus.StatusE, Spectra.Paper));
            Assert.Equal((int)EDensityResponse.MAGENTA_RESPONSE, ColorLib.DetermineDensityResponse(Spectra.Magenta, EDensityStatus.StatusA, null));
            Assert.Equal((int)EDensityResponse.YELLOW_RESPONSE, ColorLib.DetermineDensityResponse(Spectra.Yellow, EDensityStatus.StatusT, null));
            Assert.Equal((int)EDensityResponse.VISUAL_RESPONSE, ColorLib.DetermineDensityResponse(Spectra.Flat(0.3), EDensityStatus.StatusT, null));
        }

        [Fact]
        public void IntegratedReflAndNormalizedWeights()
        {
            double dRefl = 0;
            // Integrated reflectance is the inverse of a density: 10^-1 = 0.1.
            Assert.True(ColorLib.DensitytoIntegratedRefl(1.0, EDensityStatus.StatusT, (int)EDensityResponse.CYAN_RESPONSE, ref dRefl));
            Assert.Equal(0.1, dRefl, 12);
            double[] weights = new double[ColorLib.NumWavelenghts];
            double dStart = 0, dPeak = 0, dEnd = 0;
            // Passing ref weights[0] gives the extern the first element's address, so it fills all
            // NumWavelenghts entries. The weights sum to 1, and the band's start, peak and end
            // come back in nm.
            Assert.True(ColorLib.GetNormalizedDensityWeights((int)EDensityStatus.StatusI, (int)EDensityResponse.CYAN_RESPONSE, ref weights[0], ref dStart, ref dPeak, ref dEnd));
            Assert.Equal(1.0, weights.Sum(), 12);
            Assert.Equal(new[] { 610.0, 620.0, 640.0 }, new[] { dStart, dPeak, dEnd });
        }

        [Fact]
        public void HiFiAndHexachromeConstants_AreReadBackAndChangeLaterDensities()
        {
            double[] centre = new double[9], red = new double[9], green = new double[9], blue = new double[9];
            ColorLib.GetHiFiConstants(ref centre, ref red, ref green, ref blue);
            Assert.Equal(9, centre.Length);
            // Indexed by EHiFiWeights; this entry defaults to 640 nm.
            Assert.Equal(640.0, centre[(int)EHiFiWeights.HiFi_CYAN_BLUEWEIGHT]);
            double dBefore = colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.StatusHiFi, EDensityResponse.HIFI_RED_RESPONSE);
            // Shifting every centre 100 nm shorter moves the HiFi red response away from Cyan's
            // 620 nm dip, which lowers the density.
            double[] moved = centre.Select(nm => nm - 100.0).ToArray();
            ColorLib.SetHiFiConstants(moved, red, green, blue);
            try
            {
                double[] readBack = new double[9], unused = new double[9];
                // Only the centres are compared, so one spare array takes the other three outputs.
                ColorLib.GetHiFiConstants(ref readBack, ref unused, ref unused, ref unused);
                Assert.Equal(moved, readBack);
                Assert.True(colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.StatusHiFi, EDensityResponse.HIFI_RED_RESPONSE) < dBefore);
            }
            finally
            {
                ColorLib.SetHiFiConstants(centre, red, green, blue);
            }
            double[] hexCentre = new double[12], weight1 = new double[12], weight2 = new double[12];
            ColorLib.GetHexachromeConstants(ref hexCentre, ref weight1, ref weight2);
            Assert.Equal(610.0, hexCentre[(int)EHexachromeWeights.Hexachrome_BLACK_SECONDARYWEIGHT]);
            Assert.Equal(0.5, weight2[(int)EHexachromeWeights.Hexachrome_BLACK_SECONDARYWEIGHT]);
            double dHex = colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.StatusHexachrome, EDensityResponse.HEX_WEIGHT1_RESPONSE);
            // Swapping the two weight tables must change the HEX_WEIGHT1 density, and finally
            // restores the original order.
            ColorLib.SetHexachromeConstants(hexCentre, weight2, weight1);
            try
            {
                Assert.NotEqual(dHex, colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.StatusHexachrome, EDensityResponse.HEX_WEIGHT1_RESPONSE));
            }
            finally
            {
                ColorLib.SetHexachromeConstants(hexCentre, weight1, weight2);
            }
        }

        [Fact]
        public void MaxDensityPoints_ComeHighestFirstAndChooseTheBandPass()
        {
            // Two dips: 0.2 at 450 nm and 0.4 at 600 nm.
            double[] dRefls = Spectra.Make(nm => 0.9 - 0.7 * Math.Max(0, 1 - Math.Abs(nm - 450) / 40) - 0.5 * Math.Max(0, 1 - Math.Abs(nm - 600) / 40));
            ColorStructs.MAXDENINFO[] maxInfos = new ColorStructs.MAXDENINFO[(int)EConstants.E_NMAXDENSITYPEAKS];
            Assert.True(ColorLib.FindMaxDensityPoints(dRefls, ref maxInfos, maxInfos.Length));
            // Indices are (nm - 400) / 10, so 450 nm is 5 and 600 nm is 20, with the highest
            // density first. Slots past the found maxima stay zero, hence index 0 with value 0.
            Assert.Equal(new[] { 5, 20, 0 }, maxInfos.Take(3).Select(info => info.nReflIndex));
            Assert.Equal(-Math.Log10(0.2), maxInfos[0].Value, 9);
            Assert.Equal(-Math.Log10(0.4), maxInfos[1].Value, 9);
            Assert.Equal(0.0, maxInfos[2].Value);
            // Of the two maxima, the band pass goes to the higher one at index 5.
            Assert.Equal(5, ColorLib.ChooseBPWavelen(dRefls, maxInfos, 2));

            double dDensity = 0;
            int iIndex = 0;
            // With CYAN_RESPONSE, SpectralX takes the maximum at index 20 (600 nm) rather than the
            // higher one at 450 nm.
            Assert.True(ColorLib.CalculateSpectralXDensity(dRefls, null, EDensityResponse.CYAN_RESPONSE, ref dDensity, ref iIndex));
            Assert.Equal(20, iIndex);
            // Band factors 30, 50 and 20 over 590, 600 and 610 nm.
            Assert.Equal(-Math.Log10(0.3 * 0.525 + 0.5 * 0.4 + 0.2 * 0.525), dDensity, 9);
            // At 590 and 610 nm the dip is 0.9 - 0.5 * 0.75 = 0.525. The weighted reflectance is
            // therefore 0.1575 + 0.2 + 0.105 = 0.4625, and the SpectralX status must give the same
            // density.
            Assert.Equal(dDensity, colorLib.ReflToReflDensity(dRefls, EDensityStatus.SpectralX, EDensityResponse.CYAN_RESPONSE), 9);
        }

        [Fact]
        public void SpectralXConstants_GateTheMaxima()
        {
            double dMin = 0, dChromatic = 0, dBand0 = 0, dBand1 = 0, dBand2 = 0;
            ColorLib.GetSpectralXConstants(ref dMin, ref dChromatic, ref dBand0, ref dBand1, ref dBand2);
            // The last three defaults are the 30, 50, 20 band factors used in the SpectralX
            // weighting.
            Assert.Equal(new[] { 40.0, 40.0, 30.0, 50.0, 20.0 }, new[] { dMin, dChromatic, dBand0, dBand1, dBand2 });
            ColorStructs.MAXDENINFO[] maxInfos = new ColorStructs.MAXDENINFO[(int)EConstants.E_NMAXDENSITYPEAKS];
            ColorLib.FindMaxDensityPoints(Spectra.Cyan, ref maxInfos, maxInfos.Length);
            // Cyan's single maximum is at 620 nm, index 22.
            Assert.Equal(22, ColorLib.ChooseBPWavelen(Spectra.Cyan, maxInfos, 1));
            // With the first constant at 150, no maximum qualifies, so ChooseBPWavelen returns -1.
            ColorLib.SetSpectralXConstants(150.0, dChromatic, dBand0, dBand1, dBand2);
            try
            {
                Assert.Equal(-1, ColorLib.ChooseBPWavelen(Spectra.Cyan, maxInfos, 1));
            }
            finally
            {
                ColorLib.SetSpectralXConstants(dMin, dChromatic, dBand0, dBand1, dBand2);
            }
        }

        [Fact]
        public void ColorAtEquivalentDensity_MatchesTheStandardsDensity()
        {
            // Same centre as Cyan but depth 0.5 instead of 0.8, so it starts with a lower cyan
            // density.
            double[] dLighter = Spectra.Dip(620, 90, 0.5);
            double[] dAdjusted = new double[ColorLib.NumWavelenghts];
            // dAdjusted receives a spectrum whose StatusT cyan density equals the standard's.
            Assert.True(ColorLib.ColorAtEquivalentDensity(Spectra.Cyan, dLighter, (int)EDensityStatus.StatusT, dAdjusted));
            Assert.Equal(colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.StatusT, EDensityResponse.CYAN_RESPONSE),
                colorLib.ReflToReflDensity(dAdjusted, EDensityStatus.StatusT, EDensityResponse.CYAN_RESPONSE), 9);
        }

        [Fact]
        public void PolIntercept_OfAUnitSlopeLine()
        {
            double[] dRGB = new[] { EDensityResponse.CYAN_RESPONSE, EDensityResponse.MAGENTA_RESPONSE, EDensityResponse.YELLOW_RESPONSE }
                .Select(eFilter => colorLib.ReflToReflDensity(Spectra.Magenta, EDensityStatus.StatusT, eFilter) + 0.1).ToArray();
            double dIntercept = 0;
            Assert.True(ColorLib.ReflToPolIntercept(Spectra.Magenta, dRGB[0], dRGB[1], dRGB[2], ref dIntercept));
            Assert.Equal(0.1, dIntercept, 9);
        }

        [Fact]
        public void AResponseItsStatusLacks_Fails()
        {
            // StatusHiFi has no CYAN_RESPONSE.
            Assert.Throws<ColorLibCalculationException>(() => colorLib.ReflToReflDensity(Spectra.Cyan, EDensityStatus.StatusHiFi, EDensityResponse.CYAN_RESPONSE));
            Assert.Throws<ColorLibCalculationException>(() => colorLib.ReflToDensity(Spectra.Cyan, Spectra.Paper, EDensityStatus.StatusT, EDensityResponse.INVALID_RESPONSE));
            double dRefl = 0;
            Assert.False(ColorLib.DensitytoIntegratedRefl(1.0, EDensityStatus.StatusA, (int)EDensityResponse.HEX_WEIGHT1_RESPONSE, ref dRefl));
            Assert.Equal((int)EDensityResponse.INVALID_RESPONSE, ColorLib.DetermineDensityResponse(Spectra.Cyan, EDensityStatus.StatusHexachrome, null));
        }
    }
}
