/*
 * Computes an XYZ colour from a 16-sample reflectance curve by taking a weighted sum of the
 * samples, using one of three fixed weight sets chosen by illuminant. TristWt holds the weights,
 * and CalculateXYZfromRefls16 checks the input length, picks the illuminant's block and
 * accumulates the three sums in a single pass.
 */
using ColorLibWrapper.ColorSpace;

namespace ColorLibWrapper.ColorMath16
{
    public class ColorMath
    {
        private const int SupportedRefls = 16;

        /// <summary>
        /// Indexed as [illuminant, component, sample]: three illuminant blocks in the order D65, A,
        /// F2, each with three rows of 16 weights, where row 0 feeds X, row 1 feeds Y and row 2
        /// feeds Z.
        /// </summary>
        private static readonly float[,,] TristWt =
        {
            { /*D65 (Daylight)*/
                {0.00334F,0.03138F,0.06701F,0.06054F,0.01739F,0.00071F,0.02183F,0.06801F,0.12171F,0.16465F,0.17230F,0.12872F,0.06248F,0.02126F,0.00544F,0.00134F},
                {0.00031F,0.00320F,0.01104F,0.02605F,0.04961F,0.08687F,0.13844F,0.17327F,0.17153F,0.14150F,0.10118F,0.06012F,0.02593F,0.00832F,0.00210F,0.00052F},
                {0.01460F,0.14979F,0.34461F,0.35120F,0.15986F,0.04038F,0.01031F,0.00229F,0.00002F,-0.00003F,0.00000F,0.00000F,0.00000F,0.00000F,0.00000F,0.00000F}
            },
            { /*Illuminant A (Incandescent)*/
                {0.00051F,0.00773F,0.01900F,0.01971F,0.00718F,0.00043F,0.01522F,0.05677F,0.12445F,0.20554F,0.25332F,0.21571F,0.12179F,0.04668F,0.01324F,0.00417F},
                {0.00004F,0.00078F,0.00304F,0.00855F,0.02146F,0.04899F,0.09647F,0.14461F,0.17474F,0.17584F,0.14896F,0.10080F,0.05068F,0.01830F,0.00513F,0.00162F},
                {0.00215F,0.03697F,0.09755F,0.11487F,0.06785F,0.02321F,0.00743F,0.00196F,0.00005F,-0.00003F,0.00000F,0.00000F,0.00000F,0.00000F,0.00000F,0.00000F}
            },
            { /*F2*/
                {0.00136F,0.03152F,0.08954F,0.04645F,0.01545F,0.00077F,0.01694F,0.08187F,0.12502F,0.18097F,0.17023F,0.11965F,0.05664F,0.01817F,0.00290F,0.00046F},
                {0.00005F,0.00358F,0.01381F,0.02090F,0.04429F,0.07818F,0.11650F,0.19913F,0.18145F,0.15414F,0.10031F,0.05576F,0.02350F,0.00710F,0.00112F,0.00017F},
                {0.00502F,0.15312F,0.45662F,0.27187F,0.14194F,0.03692F,0.00894F,0.00231F,0.00017F,-0.00005F,0.00000F,0.00000F,0.00000F,0.00000F,0.00000F,0.00000F}
            }
        };

        public virtual XYZ CalculateXYZfromRefls16(float[] refls, EColorMath16Illuminant illuminant)
        {
            // Only an array of exactly 16 values is accepted; a null array fails here on the
            // Length access before any math runs.
            if (refls.Length != SupportedRefls)
            {
                throw new System.ApplicationException(
                    "This method only supports reflectances of length " + SupportedRefls);
            }

            var X = 0F;
            var Y = 0F;
            var Z = 0F;
            // The enum's integer value selects the table block directly, so it must be 0, 1 or 2
            // in D65, A, F2 order, or the lookup throws IndexOutOfRangeException.
            var nilluminant = (int)illuminant;

            // Example under D65 with only sample 9 set to 0.5: X = 0.5 * 0.16465 = 0.082325, Y =
            // 0.5 * 0.14150 = 0.07075, Z = 0.5 * -0.00003 = -0.000015.
            for (var j = 0; j < SupportedRefls; j++)
            {
                X += refls[j] * TristWt[nilluminant, 0, j];
                Y += refls[j] * TristWt[nilluminant, 1, j];
                Z += refls[j] * TristWt[nilluminant, 2, j];
            }
            return new XYZ(X, Y, Z);
        }
    } 
}
