/*
 * Checks what ColorLib computes in C# alone: CIE and ACW hue conversions, XYZ to an sRGB
 * System.Drawing.Color, the 16-band XYZ of ColorMath, and XYZLAB value equality. Hue inputs run
 * from 0 to 360 inclusive, and 360 maps like 0. Values outside that range throw
 * ArgumentOutOfRangeException.
 */
using System;
using ColorLibWrapper;
using ColorLibWrapper.ColorMath16;
using ColorLibWrapper.ColorSpace;
using Xunit;

namespace ColorLibWrapper.Tests
{
    /// <summary>
    /// The calculations that ColorLib does in C# alone, without the native engine.
    /// </summary>
    public class ManagedCalculationsTests
    {
        private readonly ColorLib colorLib = new ColorLib();

        [Fact]
        public void CieHueToAcwHue_MapsBandStartsAndFolds360()
        {
            Assert.Equal(30.0, colorLib.ConvertCieHueToAcwHue(40.0), 6);
            Assert.Equal(90.0, colorLib.ConvertCieHueToAcwHue(70.0), 6);
            Assert.Equal(colorLib.ConvertCieHueToAcwHue(0.0), colorLib.ConvertCieHueToAcwHue(360.0));
            // Just past 360 throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => colorLib.ConvertCieHueToAcwHue(360.5));
        }

        [Fact]
        public void AcwHueToCieHue_MapsBandStartsAndFolds360()
        {
            Assert.Equal(40.0, colorLib.ConvertAcwHueToCieHue(30.0), 6);
            Assert.Equal(0.0, colorLib.ConvertAcwHueToCieHue(330.0), 6);
            Assert.Equal(colorLib.ConvertAcwHueToCieHue(0.0), colorLib.ConvertAcwHueToCieHue(360.0));
            Assert.Throws<ArgumentOutOfRangeException>(() => colorLib.ConvertAcwHueToCieHue(-0.5));
        }

        [Fact]
        public void XYZtoRGB_GivesSRGBOfAGrey()
        {
            // Y = 20 of the D65 white is a linear 0.2 in each channel: 1.055 * 0.2^(1/2.4) - 0.055 = 0.4845.
            System.Drawing.Color rgb = colorLib.XYZtoRGB(new XYZ(0.2 * 95.047, 20.0, 0.2 * 108.883));
            // The scaled channel 0.4845 * 255 = 123.56, and the expected 123 is its integer part.
            Assert.Equal(new[] { 123, 123, 123 }, new int[] { rgb.R, rgb.G, rgb.B });
        }

        [Fact]
        public void XYZtoRGB_ClampsOutOfGamutChannels()
        {
            // The linear red of this blue is negative; a channel above 1 stops at 255.
            System.Drawing.Color rgb = colorLib.XYZtoRGB(new XYZ(15.0, 25.0, 55.0));
            // A negative linear channel becomes 0; at Y = 150 green passes 1 and stops at 255.
            Assert.Equal(0, rgb.R);
            Assert.Equal(255, colorLib.XYZtoRGB(new XYZ(150.0, 150.0, 150.0)).G);
        }

        [Fact]
        public void CalculateXYZfromRefls16_WeighsEachIlluminantAndChecksLength()
        {
            float[] white = new float[16];
            for (int i = 0; i < white.Length; i++)
            {
                white[i] = 1F;
            }
            ColorMath math = new ColorMath();
            XYZ incandescent = math.CalculateXYZfromRefls16(white, EColorMath16Illuminant.Incandescent);
            // White in all 16 bands gives Y = 1, not 100. Incandescent light is red-heavy, so X
            // exceeds 1.05 and Z stays under 0.4.
            Assert.Equal(1.0, incandescent.Y, 3);
            Assert.True(incandescent.X > 1.05 && incandescent.Z < 0.4);
            XYZ daylight = math.CalculateXYZfromRefls16(white, EColorMath16Illuminant.Daylight);
            Assert.True(daylight.Z > daylight.X);
            // Fewer than 16 samples throw ApplicationException.
            Assert.Throws<ApplicationException>(() => math.CalculateXYZfromRefls16(new float[15], EColorMath16Illuminant.Daylight));
        }

        [Fact]
        public void XYZLAB_EqualsByValue()
        {
            XYZLAB first = new XYZLAB(1, 2, 3, 4, 5, 6);
            XYZLAB same = new XYZLAB(new XYZ(1, 2, 3), new Lab(4, 5, 6));
            // Both constructors give equal values and hash codes, while a different last component
            // or null is unequal.
            Assert.True(first.Equals((object)same));
            Assert.Equal(first.GetHashCode(), same.GetHashCode());
            Assert.False(first.Equals(new XYZLAB(1, 2, 3, 4, 5, 7)));
            Assert.False(first.Equals(null));
        }
    }
}
