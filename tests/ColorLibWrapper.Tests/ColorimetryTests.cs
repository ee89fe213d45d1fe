/*
 * Checks ColorLib's colorimetry against values worked out from the formulas. A perfect white, flat
 * greys and the dipped Cyan, Magenta and Yellow spectra are turned into XYZ, CIELAB, CIELCh,
 * Hunter Lab and packed RGB. Colour difference, metamerism, whiteness and brightness are checked
 * the same way. The achromatic limits are static, so the test that changes them puts them back in
 * a finally block for later tests. Engine failures are expected as ColorLibCalculationException,
 * but a null spectrum gives NullReferenceException from ReflToXYZ and false from ReflToBrightness.
 */
using System;
using ColorLibWrapper.ColorSpace;
using Xunit;

namespace ColorLibWrapper.Tests
{
    /// <summary>
    /// Colorimetry, colour difference, metamerism and whiteness through ColorLib and the engine.
    /// </summary>
    public class ColorimetryTests
    {
        /// <summary>
        /// xUnit makes a new instance of this class for each fact, so each test gets its own
        /// ColorLib.
        /// </summary>
        private readonly ColorLib colorLib = new ColorLib();
        /// <summary>
        /// Static and shared by every test, so no test writes into it; 1.0 at every sample is the
        /// perfect reflecting diffuser.
        /// </summary>
        private static readonly double[] White = Spectra.Flat(1.0);

        [Fact]
        public void PerfectWhite_HasY100AndL100()
        {
            XYZ xyz = colorLib.ReflToXYZ(White, EIllumObs.D65_2);
            // Y is normalised so that white gives exactly 100; X and Z are compared only after
            // rounding to whole numbers.
            Assert.Equal(100.0, xyz.Y, 9);
            Assert.Equal(95.0, xyz.X, 0);
            Assert.Equal(109.0, xyz.Z, 0);
            Lab lab = colorLib.ReflToCIELab(White, EIllumObs.D65_10);
            // Rounding to 9 decimals lets the exact array comparison pass when L*, a* and b* of
            // white come out a hair off 100, 0 and 0.
            Assert.Equal(new[] { 100.0, 0.0, 0.0 }, new[] { Math.Round(lab.L, 9), Math.Round(lab.A, 9), Math.Round(lab.B, 9) });
            Assert.True(colorLib.ReflToXYZ(White, EIllumObs.A_2).X > 105.0);
        }

        [Fact]
        public void HunterLab_OfGreyQuarter_IsL50()
        {
            // Hunter L is 100 * sqrt(Y / Yn): a flat 0.25 gives sqrt(0.25) = 0.5, so L = 50, and a
            // neutral has a = 0.
            Lab hunter = colorLib.ReflToHunterLab(Spectra.Flat(0.25), EIllumObs.C_2);
            Assert.Equal(50.0, hunter.L, 9);
            Assert.Equal(0.0, hunter.A, 9);
            Assert.True(colorLib.ReflToHunterLab(Spectra.Yellow, EIllumObs.C_2).B > 20.0);
        }

        [Fact]
        public void LCh_AgreesWithLab()
        {
            Lab lab = colorLib.ReflToCIELab(Spectra.Cyan, EIllumObs.D50_2);
            LCH lch = colorLib.ReflToCIELCh(Spectra.Cyan, EIllumObs.D50_2);
            Assert.Equal(Math.Sqrt(lab.A * lab.A + lab.B * lab.B), lch.C, 9);
            // Adding 360 gives the reported hue only because Cyan's b* is negative, so Atan2
            // returns an angle between -180 and 0, while h is in 0 to 360.
            Assert.Equal(Math.Atan2(lab.B, lab.A) * 180.0 / Math.PI + 360.0, lch.h, 9);
            // Atan2(-10, 0) is -90 degrees, which folds to 270.
            Assert.Equal(270.0, colorLib.CIELabToCIELCh(new Lab(50, 0, -10)).h, 9);
        }

        [Fact]
        public void XYZAndLab_ConvertBothWaysAgainstTheWhitePoint()
        {
            XYZ xyz = colorLib.ReflToXYZ(Spectra.Magenta, EIllumObs.F11_10);
            Lab lab = colorLib.XYZtoCIELab(xyz, EIllumObs.F11_10);
            // XYZtoCIELab must use the same F11/10 white point as ReflToCIELab for a* to agree to
            // 9 decimals, and LabToXYZ must invert it.
            Assert.Equal(colorLib.ReflToCIELab(Spectra.Magenta, EIllumObs.F11_10).A, lab.A, 9);
            Assert.Equal(xyz.Z, colorLib.LabToXYZ(lab, EIllumObs.F11_10).Z, 9);
            Assert.Equal(colorLib.CIELabToCIELCh(lab).h, colorLib.XYZtoCIELCh(xyz, EIllumObs.F11_10).h, 9);
        }

        [Fact]
        public void RGB_IsAPackedColorRefWithRedInTheLowByte()
        {
            // The packed value holds red in the low byte and blue in bits 16 to 23, and white sets
            // all three bytes to 255.
            Assert.Equal(0xFFFFFFu, colorLib.ReflToRGB(White, EIllumObs.D65_2));
            Assert.Equal(0x0000FFu, colorLib.XYZtoRGBColorLib(new XYZ(41.24, 21.26, 1.93)));
            uint cyan = colorLib.ReflToRGB(Spectra.Cyan, EIllumObs.D75_10);
            // Cyan reflects less red than blue, so its low byte is smaller than its blue byte.
            Assert.True((cyan & 0xFF) < ((cyan >> 16) & 0xFF));
        }

        [Fact]
        public void CalculateDE_OfASpectrumWithItselfIsZero()
        {
            Assert.Equal(0.0, colorLib.CalculateDE(Spectra.Cyan, Spectra.Cyan, EIllumObs.D65_10));
            Assert.Equal(0.0, colorLib.CalculateDE(Spectra.Cyan, Spectra.Cyan, EIllumObs.D65_10, EDeltaEType.DE_2000, 1, 1));
        }

        [Fact]
        public void CalculateDE_WeighsByTheStandard()
        {
            // A published CIEDE2000 pair.
            Assert.Equal(2.0425, colorLib.CalculateDE(new Lab(50, 2.6772, -79.7751), new Lab(50, 0, -82.7485), EDeltaEType.DE_2000, 1, 1), 4);
            // CMC with a standard below L* 16 uses SL = 0.511: 40 / (2 * 0.511).
            Assert.Equal(40.0 / 1.022, colorLib.CalculateDE(new Lab(10, 20, 0), new Lab(50, 20, 0), EDeltaEType.DE_CMC, 2, 1), 6);
            // DE94: a chroma difference of 20 over SC = 1 + 0.045 * 10 of the standard.
            Assert.Equal(20.0 / 1.45, colorLib.CalculateDE(new Lab(50, 10, 0), new Lab(50, 30, 0), EDeltaEType.DE_94, 1, 1), 9);
            // DE_LAB is the plain distance sqrt(3^2 + 4^2) = 5, and weights of 0, 0 are accepted
            // for it.
            Assert.Equal(5.0, colorLib.CalculateDE(new Lab(50, 0, 0), new Lab(53, 4, 0), EDeltaEType.DE_LAB, 0, 0), 9);
        }

        [Fact]
        public void LabToDH_IsSignedByTheSampleHue()
        {
            // Both colours have C = 10 and L = 50, so all of sqrt(100 + 100) is hue. The sign is
            // positive when the sample's hue (90) lies counter-clockwise of the standard's (0),
            // and it flips when the two swap.
            Assert.Equal(Math.Sqrt(200.0), colorLib.LabToDH(new Lab(50, 10, 0), new Lab(50, 0, 10)), 9);
            Assert.Equal(-Math.Sqrt(200.0), colorLib.LabToDH(new Lab(50, 0, 10), new Lab(50, 10, 0)), 9);
        }

        [Fact]
        public void Metamerism_VanishesUnderOneIlluminantAndShowsUnderTwo()
        {
            double[] grey = Spectra.Flat(0.5);
            // With the same illuminant twice both measures are 0 even though grey and magenta
            // differ. They measure how the pair's difference changes between the two illuminants.
            Assert.Equal(0.0, colorLib.Metamerism(grey, Spectra.Magenta, EIllumObs.D65_10, EIllumObs.D65_10), 9);
            Assert.Equal(0.0, colorLib.ReflToDIN6172(grey, Spectra.Magenta, EIllumObs.D65_10, EIllumObs.D65_10), 9);
            Assert.True(colorLib.Metamerism(grey, Spectra.Magenta, EIllumObs.D65_10, EIllumObs.A_10) > 1.0);
            Assert.True(colorLib.ReflToDIN6172(grey, Spectra.Magenta, EIllumObs.D65_10, EIllumObs.A_10) > 1.0);
        }

        [Fact]
        public void IsChromatic_FollowsTheAchromaticConstants()
        {
            Assert.False(ColorLib.IsChromatic(Spectra.Flat(0.5), (sbyte)EIllumObs.D50_2));
            Assert.True(ColorLib.IsChromatic(Spectra.Cyan, (sbyte)EIllumObs.D50_2));
            double lHi = 0, lLo = 0, cHi = 0, cLo = 0;
            ColorLib.GetAChromaticConstants(ref lHi, ref lLo, ref cHi, ref cLo);
            // Defaults in the order lHi, lLo, cHi, cLo.
            Assert.Equal(new[] { 70.0, 20.0, 12.0, 5.0 }, new[] { lHi, lLo, cHi, cLo });
            double big = 200;
            // Chroma limits of 200 make even Cyan achromatic; finally restores the values read
            // above.
            ColorLib.SetAChromaticConstants(ref lHi, ref lLo, ref big, ref big);
            try
            {
                Assert.False(ColorLib.IsChromatic(Spectra.Cyan, (sbyte)EIllumObs.D50_2));
            }
            finally
            {
                ColorLib.SetAChromaticConstants(ref lHi, ref lLo, ref cHi, ref cLo);
            }
        }

        [Fact]
        public void Paper_BrightnessAndWhiteness()
        {
            double dBrightness = 0, dWhiteness = 0;
            // Flat 0.8 gives brightness 80.
            Assert.True(ColorLib.ReflToBrightness(Spectra.Flat(0.8), ref dBrightness));
            Assert.Equal(80.0, dBrightness, 9);
            Assert.True(ColorLib.ReflToWhiteE313_98(White, EIllumObs.D65_10, ref dWhiteness));
            Assert.Equal(100.0, dWhiteness, 9);
            // Yellow's blue absorption pushes its whiteness below zero, while the perfect white
            // gives 100.
            Assert.True(ColorLib.ReflToWhiteE313_98(Spectra.Yellow, EIllumObs.D65_10, ref dWhiteness));
            Assert.True(dWhiteness < 0.0);
        }

        [Fact]
        public void Errors_OfTheEngineBecomeColorLibCalculationException()
        {
            // Illuminant codes 18 and -1 and a CMC lightness weight of 0 all surface as
            // ColorLibCalculationException.
            Assert.Throws<ColorLibCalculationException>(() => colorLib.ReflToCIELab(White, (EIllumObs)18));
            Assert.Throws<ColorLibCalculationException>(() => colorLib.CalculateDE(White, White, (EIllumObs)(-1)));
            Assert.Throws<ColorLibCalculationException>(() => colorLib.CalculateDE(new Lab(), new Lab(), EDeltaEType.DE_CMC, 0, 1));
            Assert.Throws<NullReferenceException>(() => colorLib.ReflToXYZ(null, EIllumObs.D65_2));
            double dBrightness = 0;
            Assert.False(ColorLib.ReflToBrightness(null, ref dBrightness));
        }
    }
}
