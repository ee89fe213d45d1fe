/*
 * Managed front end over a native colour library. Each public method checks its arrays for null,
 * copies managed Lab, LCH or XYZ values into the interop structs, and calls the matching native
 * function. It then returns that function's output, or throws ColorLibCalculationException when
 * the call reports false. The private ConvertFrom overloads do the copying in both directions, and
 * spectral results come back in fresh buffers of NumWavelenghts values. XYZtoRGB and the two hue
 * conversions are computed entirely in managed code, and CalculateDE chains spectrum-to-Lab
 * conversion with a selectable difference formula.
 */
namespace ColorLibWrapper
{
    using System;
    using System.Drawing;
    using System.Linq;
    public partial class ColorLib
    {
        /// <summary>
        /// Static table of eighteen strings shared by every instance; being protected, it is
        /// reachable from this class and its subclasses.
        /// </summary>
        protected static string[] EIllumObsNames = new string[] { "A/2ɠ", "A/10ɠ", "C/2ɠ", "C/10ɠ", "D50/2ɠ", "D50/10ɠ", "D65/2ɠ", "D65/10ɠ", "F2/2ɠ", "F2/10ɠ", "F7/2ɠ", "F7/10ɠ", "F11/2ɠ", "F11/10ɠ", "F12/2ɠ", "F12/10ɠ", "D75/2ɠ", "D75/10ɠ" };
        /// <summary>
        /// Sample count per reflectance array. Every output buffer this class allocates for the
        /// native side has this length, and the ink-estimation paths reject a paper spectrum of any
        /// other length.
        /// </summary>
        public const int NumWavelenghts = 31;

        /// <summary>
        /// Shortcut for the plain Lab difference: passes DE_LAB with both weighting arguments at
        /// 0.0, which the dispatcher below does not forward for that type anyway.
        /// </summary>
        public double CalculateDE(double[] dReflsStd, double[] dReflsTrial, ColorSpace.EIllumObs eIllumObs)
        {
            return this.CalculateDE(dReflsStd, dReflsTrial, eIllumObs, ColorSpace.EDeltaEType.DE_LAB, 0.0, 0.0);
        }

        /// <summary>
        /// Computes the colour in managed code. Each component is scaled from 0..100 to 0..1 and a
        /// fixed 3x3 matrix gives linear channels. LinearToSRGB encodes them, they are multiplied
        /// by 255 and clamped to 0..255. The int casts truncate rather than round, so 187.5 becomes
        /// 187. Zero XYZ yields black. Being virtual, a subclass can replace this, while
        /// XYZtoRGBColorLib asks the native library instead.
        /// </summary>
        public virtual Color XYZtoRGB(ColorSpace.XYZ xyz)
        {
            // The division assumes XYZ on a 0..100 scale; input on a 0..1 scale still runs through
            // but comes out very dark, about 25 of 255 for a component near 1.
            double dX = xyz.X / 100.0;
            double dY = xyz.Y / 100.0;
            double dZ = xyz.Z / 100.0;
            double dRed = ((dX * 3.2406) + (dY * -1.5372)) + (dZ * -0.4986);
            double dGreen = ((dX * -0.9689) + (dY * 1.87558)) + (dZ * 0.0415);
            double dBlue = ((dX * 0.0557) + (dY * -0.204)) + (dZ * 1.057);
            // Encoding happens before scaling to 255, so out-of-range linear values stay out of
            // range until the clamps below. A negative linear value takes the straight-slope
            // branch of LinearToSRGB and stays negative, which keeps Math.Pow away from negative
            // input.
            dRed = LinearToSRGB(dRed) * 255.0;
            dGreen = LinearToSRGB(dGreen) * 255.0;
            dBlue = LinearToSRGB(dBlue) * 255.0;
            // A negative (out-of-gamut) channel is clamped to 0.
            int red = (int)Math.Max(0.0, dRed);
            int green = (int)Math.Max(0.0, dGreen);
            int blue = (int)Math.Max(0.0, dBlue);
            // The upper bound is clamped too, because Color.FromArgb throws for values above 255.
            // For example, 1.2 * 255 = 306 becomes 255.
            if (red > 0xff)
            {
                red = 0xff;
            }
            if (green > 0xff)
            {
                green = 0xff;
            }
            if (blue > 0xff)
            {
                blue = 0xff;
            }
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Piecewise transfer curve: values above the threshold get the 1/2.4 power with offset,
        /// the rest a plain 12.92 slope. Example: 0.5 gives 1.055 * 0.7492 - 0.055 = 0.735, which
        /// becomes 187 after scaling; 0.002 gives 0.0258, which becomes 6.
        /// </summary>
        private static double LinearToSRGB(double v)
        {
            if (v > 0.0031308f)
            {
                return (1.055 * Math.Pow(v, 1.0 / 2.4)) - 0.055;
            }
            return v * 12.92;
        }

        /// <summary>
        /// Converts both spectra to Lab under the same eIllumObs value, then measures their
        /// difference with the chosen formula. The null check sits before the try, so it surfaces
        /// as ArgumentNullException. Any failure inside the try is rethrown as a new
        /// ColorLibCalculationException holding only the original message, with no inner exception.
        /// This includes the conversion's own NullReferenceException or
        /// ColorLibCalculationException.
        /// </summary>
        public double CalculateDE(double[] dReflsStd, double[] dReflsTrial, ColorSpace.EIllumObs eIllumObs, ColorSpace.EDeltaEType eDEType, double l, double c)
        {
            if ((dReflsStd == null) || (dReflsTrial == null))
            {
                throw new ArgumentNullException();
            }
            try
            {
                ColorSpace.Lab lab = this.ReflToCIELab(dReflsStd, eIllumObs);
                ColorSpace.Lab labTrial = this.ReflToCIELab(dReflsTrial, eIllumObs);
                // The standard goes first, matching the (labStd, labTrial) order of the overload
                // below.
                return this.CalculateDE(lab, labTrial, eDEType, l, c);
            }
            catch (Exception exception)
            {
                throw new ColorLibCalculationException(exception.Message);
            }
        }

        /// <summary>
        /// Selects the formula by eDEType. DE_CMC, DE_94 and DE_2000 forward l and c; any other
        /// value, DE_LAB included, falls through to the plain Lab difference and ignores them. Each
        /// helper takes the trial first, so the two Lab arguments are swapped relative to this
        /// method's own parameter order.
        /// </summary>
        public virtual double CalculateDE(ColorSpace.Lab labStd, ColorSpace.Lab labTrial, ColorSpace.EDeltaEType eDEType, double l, double c)
        {
            if (eDEType == ColorSpace.EDeltaEType.DE_CMC)
            {
                return this.LabToDEcmc(labTrial, labStd, l, c);
            }
            if (eDEType == ColorSpace.EDeltaEType.DE_94)
            {
                return this.LabToDE94(labTrial, labStd, l, c);
            }
            if (eDEType == ColorSpace.EDeltaEType.DE_2000)
            {
                return this.LabToDE2000(labTrial, labStd, l, c);
            }
            return this.LabToDELab(labTrial, labStd);
        }

        /// <summary>
        /// Estimates a tint spectrum from one to three inks on the given paper. Validation yields a
        /// three-slot percent array, the ink spectra go as three separate arguments, and the native
        /// call fills a new 31-value buffer. For two inks with percents {40, 60}, the native side
        /// receives dInkRefls[0], dInkRefls[1], null and {40, 60, 0}. Bad arguments throw from the
        /// validator before any native call; a false return becomes ColorLibCalculationException.
        /// </summary>
        public double[] EstimateRefls(int iNumberOfInks, double[][] dInkRefls, int[] iInkPercents, double[] dPaperRefls)
        {
            int[] iPercent = ValidateEstimateReflsParamsAndUpdateTintPercents(iNumberOfInks, dInkRefls, iInkPercents, dPaperRefls);
            double[] pdColorTintRefls = new double[NumWavelenghts];
            // dInkRefls needs one entry per ink; a slot past its end is passed as null.
            if (!EstimateReflsEx(iNumberOfInks, dInkRefls[0], dInkRefls.ElementAtOrDefault(1), dInkRefls.ElementAtOrDefault(2), iPercent, dPaperRefls, pdColorTintRefls))
            {
                throw new ColorLibCalculationException("EstimateReflsEx() returned false.");
            }
            return pdColorTintRefls;
        }

        /// <summary>
        /// Shared argument check for both estimation methods: null inputs raise
        /// ArgumentNullException, the range checks below raise ArgumentException. It returns a
        /// zero-padded copy of exactly three entries, so the native side always reads three ints.
        /// For example, {25} becomes {25, 0, 0} and an empty array becomes {0, 0, 0}. The caller's
        /// array is left unmodified.
        /// </summary>
        private static int[] ValidateEstimateReflsParamsAndUpdateTintPercents(int iNumberOfInks, double[][] dInkRefls, int[] iInkPercents, double[] dPaperRefls)
        {
            if ((dInkRefls == null) || (dPaperRefls == null))
            {
                throw new ArgumentNullException();
            }
            if (iInkPercents == null)
            {
                throw new ArgumentNullException();
            }
            // More than 3 percents would overflow the 3-slot copy below. Each ink needs its
            // spectrum, and the paper spectrum must have exactly 31 samples.
            if (((iNumberOfInks < 1) || (iNumberOfInks > 3)) || ((dInkRefls.Length < iNumberOfInks) || (iInkPercents.Length > 3) || (dPaperRefls.Length != NumWavelenghts)))
            {
                throw new ArgumentException();
            }
            int[] iPercent = new int[3];
            // Copies only what the caller supplied; the length check above keeps i below 3, and
            // the remaining slots keep their default of 0.
            for (int i = 0; i < iInkPercents.Length; i++)
            {
                iPercent[i] = iInkPercents[i];
            }
            return iPercent;
        }

        /// <summary>
        /// Same validation, argument layout and 31-value output buffer as EstimateRefls; only the
        /// native routine called differs.
        /// </summary>
        public double[] EstimateReflsForBestColor(int iNumberOfInks, double[][] dInkRefls, int[] iInkPercents, double[] dPaperRefls)
        {
            int[] iPercent = ValidateEstimateReflsParamsAndUpdateTintPercents(iNumberOfInks, dInkRefls, iInkPercents, dPaperRefls);
            double[] pdColorTintRefls = new double[NumWavelenghts];
            if (!EstimateReflsExForBestVisualColor(iNumberOfInks, dInkRefls[0], dInkRefls.ElementAtOrDefault(1), dInkRefls.ElementAtOrDefault(2), iPercent, dPaperRefls, pdColorTintRefls))
            {
                throw new ColorLibCalculationException("EstimateReflsExForBestVisualColor() returned false.");
            }
            return pdColorTintRefls;
        }

        /// <summary>
        /// Pattern shared by the spectral helpers below. A null array throws NullReferenceException
        /// before any native call. A default struct is passed by ref for the library to fill, and a
        /// false return becomes ColorLibCalculationException naming the native function.
        /// </summary>
        public ColorSpace.Lab ReflToCIELab(double[] dRefls, ColorSpace.EIllumObs eIllumObs)
        {
            if (dRefls == null)
            {
                throw new NullReferenceException();
            }
            ColorStructs.CIELABCOORD lab = new ColorStructs.CIELABCOORD();
            if (ReflToCIELAB(dRefls, eIllumObs, ref lab))
            {
                return ConvertFrom(lab);
            }
            throw new ColorLibCalculationException("ReflToCIELAB returned false.");
        }

        /// <summary>
        /// The Hunter result comes back in the same CIELABCOORD struct and is returned as
        /// ColorSpace.Lab, so its type alone does not distinguish it from a CIE Lab value.
        /// </summary>
        public ColorSpace.Lab ReflToHunterLab(double[] dRefls, ColorSpace.EIllumObs eIllumObs)
        {
            if (dRefls == null)
            {
                throw new NullReferenceException();
            }
            ColorStructs.CIELABCOORD lab = new ColorStructs.CIELABCOORD();
            if (ReflToHunterLAB(dRefls, eIllumObs, ref lab))
            {
                return ConvertFrom(lab);
            }
            throw new ColorLibCalculationException("ReflToHunterLAB returned false.");
        }

        public ColorSpace.LCH ReflToCIELCh(double[] dRefls, ColorSpace.EIllumObs eIllumObs)
        {
            if (dRefls == null)
            {
                throw new NullReferenceException();
            }
            // The zero initialisation is what makes the struct definitely assigned, which C#
            // requires before passing it by ref.
            ColorStructs.CIELCHCOORD lch = new ColorStructs.CIELCHCOORD(0.0, 0.0, 0.0);
            if (ReflToCIELCH(dRefls, eIllumObs, ref lch))
            {
                return ConvertFrom(lch);
            }
            throw new ColorLibCalculationException("ReflToCIELCH returned false.");
        }

        public ColorSpace.XYZ ReflToXYZ(double[] dRefls, ColorSpace.EIllumObs eIllumObs)
        {
            if (dRefls == null)
            {
                throw new NullReferenceException();
            }
            ColorStructs.XYZCOORD xyz = new ColorStructs.XYZCOORD(0.0, 0.0, 0.0);
            // The three-argument call with ref selects the private extern overload of the same
            // name, so this public two-argument method is not re-entered.
            if (ReflToXYZ(dRefls, eIllumObs, ref xyz))
            {
                return ConvertFrom(xyz);
            }
            throw new ColorLibCalculationException("ReflToXYZ() returned false.");
        }

        /// <summary>
        /// Returns the library's packed value as is; unlike XYZtoRGB, no Color object is built and
        /// no byte order is interpreted here.
        /// </summary>
        public uint ReflToRGB(double[] dRefls, ColorSpace.EIllumObs eIllumObs)
        {
            if (dRefls == null)
            {
                throw new NullReferenceException();
            }
            uint rgb = 0;
            // The native call fills a packed RGB value as a uint.
            if (ReflToRGB(dRefls, eIllumObs, ref rgb))
            {
                return rgb;
            }
            throw new ColorLibCalculationException("ReflToRGB() returned false.");
        }

        /// <summary>
        /// The two layer spectra and the overprint must be non-null; eStatus and eFilter are
        /// forwarded unchanged, and the trap value is whatever the native routine writes.
        /// </summary>
        public double ReflToTrap(double[] dReflsTop, double[] dReflsBottom, double[] dReflsOverprint, double[] dReflPaper, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter)
        {
            if ((dReflsTop == null) || (dReflsBottom == null))
            {
                throw new NullReferenceException();
            }
            if (dReflsOverprint == null)
            {
                throw new NullReferenceException();
            }
            double dTrap = 0.0;
            if (ReflToTrap(dReflsTop, dReflsBottom, dReflsOverprint, dReflPaper, eStatus, eFilter, ref dTrap))
            {
                return dTrap;
            }
            throw new ColorLibCalculationException("ReflToTrap() returned false.");
        }

        /// <summary>
        /// Density of a single spectrum with no paper argument, as opposed to ReflToDensity, which
        /// also forwards dPaperRefls.
        /// </summary>
        public double ReflToReflDensity(double[] dRefls, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter)
        {
            if (dRefls == null)
            {
                throw new NullReferenceException();
            }
            double dDensity = 0.0;
            if (ReflToReflDensity(dRefls, eStatus, eFilter, ref dDensity))
            {
                return dDensity;
            }
            throw new ColorLibCalculationException("ReflToReflDensity() returned false.");
        }

        public double ReflToDensity(double[] dRefls, double[] dPaperRefls, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter)
        {
            if (dRefls == null)
            {
                throw new NullReferenceException();
            }
            double dDensity = 0.0;
            if (ReflToDensity(dRefls, dPaperRefls, eStatus, eFilter, ref dDensity))
            {
                return dDensity;
            }
            throw new ColorLibCalculationException("ReflToDensity() returned false.");
        }

        public double ReflToDIN6172(double[] dStdRefls, double[] dSampRefls, ColorSpace.EIllumObs eIllObs1, ColorSpace.EIllumObs eIllObs2)
        {
            if ((dStdRefls == null) || (dSampRefls == null))
            {
                throw new NullReferenceException();
            }
            double dMetamerism = 0.0;
            // The enums are cast to int because this native signature takes plain ints; each cast
            // passes the member's underlying number.
            if (ReflToDIN6172(dStdRefls, dSampRefls, (int)eIllObs1, (int)eIllObs2, ref dMetamerism))
            {
                return dMetamerism;
            }
            throw new ColorLibCalculationException("ReflToDIN6172() returned false.");
        }

        public double Metamerism(double[] dStdRefls, double[] dSampRefls, ColorSpace.EIllumObs eIllObs1, ColorSpace.EIllumObs eIllObs2)
        {
            if ((dStdRefls == null) || (dSampRefls == null))
            {
                throw new NullReferenceException();
            }
            double dMetamerism = 0.0;
            // The overload with the trailing ref double is the extern, so this call goes to the
            // native Metamerism entry rather than back into this method.
            if (Metamerism(dStdRefls, dSampRefls, (int)eIllObs1, (int)eIllObs2, ref dMetamerism))
            {
                return dMetamerism;
            }
            throw new ColorLibCalculationException("Metamerism() returned false.");
        }

        /// <summary>
        /// Native counterpart of XYZtoRGB: copies xyz into the interop struct and returns the
        /// library's packed uint instead of a Color. The two-ref call binds to the private extern,
        /// since the virtual XYZtoRGB takes a single argument.
        /// </summary>
        public uint XYZtoRGBColorLib(ColorSpace.XYZ xyz)
        {
            uint rgb = 0;
            ColorStructs.XYZCOORD xyzcoord = ConvertFrom(xyz);
            if (XYZtoRGB(ref xyzcoord, ref rgb))
            {
                return rgb;
            }
            throw new ColorLibCalculationException("XYZtoRGB() returned false.");
        }

        /// <summary>
        /// Field-by-field copy into the interop struct; the ConvertFrom overloads at the end of the
        /// class go the other way, and C# picks among them by argument type.
        /// </summary>
        private static ColorStructs.XYZCOORD ConvertFrom(ColorSpace.XYZ xyz)
        {
            return new ColorStructs.XYZCOORD(xyz.X, xyz.Y, xyz.Z);
        }

        /// <summary>
        /// Both arguments are value types, so no null checks are needed; only a false native return
        /// raises ColorLibCalculationException.
        /// </summary>
        public ColorSpace.Lab XYZtoCIELab(ColorSpace.XYZ xyz, ColorSpace.EIllumObs eIllumObs)
        {
            ColorStructs.CIELABCOORD lab = new ColorStructs.CIELABCOORD();
            ColorStructs.XYZCOORD xyzcoord = ConvertFrom(xyz);
            if (XYZToCIELab(ref xyzcoord, eIllumObs, ref lab))
            {
                return ConvertFrom(lab);
            }
            throw new ColorLibCalculationException("XYZToCIELab() returned false.");
        }

        public ColorSpace.LCH XYZtoCIELCh(ColorSpace.XYZ xyz, ColorSpace.EIllumObs eIllumObs)
        {
            ColorStructs.CIELCHCOORD lch = new ColorStructs.CIELCHCOORD(0.0, 0.0, 0.0);
            ColorStructs.XYZCOORD xyzcoord = ConvertFrom(xyz);
            if (XYZToCIELCH(ref xyzcoord, eIllumObs, ref lch))
            {
                return ConvertFrom(lch);
            }
            throw new ColorLibCalculationException("XYZToCIELCh() returned false.");
        }

        /// <summary>
        /// Takes no eIllumObs because the native call takes none.
        /// </summary>
        public ColorSpace.LCH CIELabToCIELCh(ColorSpace.Lab lab)
        {
            ColorStructs.CIELCHCOORD pLch = new ColorStructs.CIELCHCOORD(0.0, 0.0, 0.0);
            ColorStructs.CIELABCOORD pLab = ConvertFrom(lab);
            if (CIELabToCIELCH(ref pLab, ref pLch))
            {
                return ConvertFrom(pLch);
            }
            throw new ColorLibCalculationException("CIELabToCIELCH() returned false.");
        }

        /// <summary>
        /// Inverse of XYZtoCIELab: the Lab value is copied in and the XYZ written by the library is
        /// copied back out.
        /// </summary>
        public ColorSpace.XYZ LabToXYZ(ColorSpace.Lab lab, ColorSpace.EIllumObs eIllumObs)
        {
            ColorStructs.XYZCOORD pXYZ = new ColorStructs.XYZCOORD(0.0, 0.0, 0.0);
            ColorStructs.CIELABCOORD pLab = ConvertFrom(lab);
            if (LabToXYZ(ref pLab, eIllumObs, ref pXYZ))
            {
                return ConvertFrom(pXYZ);
            }
            throw new ColorLibCalculationException("LabToXYZ() returned false.");
        }

        /// <summary>
        /// The order is standard then sample, both here and in the native call.
        /// </summary>
        public double LabToDH(ColorSpace.Lab labStd, ColorSpace.Lab labSample)
        {
            double pDH = 0.0;
            ColorStructs.CIELABCOORD pLabStd = ConvertFrom(labStd);
            ColorStructs.CIELABCOORD pLabSample = ConvertFrom(labSample);
            if (LabToDH(ref pLabStd, ref pLabSample, ref pDH))
            {
                return pDH;
            }
            throw new ColorLibCalculationException("LabToDH() returned false.");
        }

        /// <summary>
        /// Trial comes first here and in the native LabToDElab, and CalculateDE relies on this
        /// order.
        /// </summary>
        public double LabToDELab(ColorSpace.Lab labTrial, ColorSpace.Lab labStandard)
        {
            ColorStructs.CIELABCOORD pLabTrial = ConvertFrom(labTrial);
            ColorStructs.CIELABCOORD pLabStandard = ConvertFrom(labStandard);
            double pDElab = 0.0;
            if (LabToDElab(ref pLabTrial, ref pLabStandard, ref pDElab))
            {
                return pDElab;
            }
            throw new ColorLibCalculationException("LabToDELab() returned false.");
        }

        /// <summary>
        /// l and c go straight to the native call; nothing in this class limits their range.
        /// </summary>
        public double LabToDEcmc(ColorSpace.Lab labTrial, ColorSpace.Lab labStandard, double l, double c)
        {
            ColorStructs.CIELABCOORD pLabTrial = ConvertFrom(labTrial);
            ColorStructs.CIELABCOORD pLabStandard = ConvertFrom(labStandard);
            double pDEcmc = 0.0;
            if (LabToDEcmc(ref pLabTrial, ref pLabStandard, l, c, ref pDEcmc))
            {
                return pDEcmc;
            }
            throw new ColorLibCalculationException("LabToDEcmc() returned false.");
        }

        public double LabToDE94(ColorSpace.Lab labTrial, ColorSpace.Lab labStandard, double l, double c)
        {
            ColorStructs.CIELABCOORD pLabTrial = ConvertFrom(labTrial);
            ColorStructs.CIELABCOORD pLabStandard = ConvertFrom(labStandard);
            double pDE94 = 0.0;
            if (LabToDE94(ref pLabTrial, ref pLabStandard, l, c, ref pDE94))
            {
                return pDE94;
            }
            throw new ColorLibCalculationException("LabToDE94() returned false.");
        }

        public double LabToDE2000(ColorSpace.Lab labTrial, ColorSpace.Lab labStandard, double l, double c)
        {
            ColorStructs.CIELABCOORD pLabTrial = ConvertFrom(labTrial);
            ColorStructs.CIELABCOORD pLabStandard = ConvertFrom(labStandard);
            double pdDE2000 = 0.0;
            // pdDE2000 starts at 0.0, but that value is never returned, because a false result
            // throws instead.
            if (LabToDE2000(ref pLabTrial, ref pLabStandard, l, c, ref pdDE2000))
            {
                return pdDE2000;
            }
            throw new ColorLibCalculationException("LabToDE2000() returned false.");
        }

        /// <summary>
        /// The output buffer is allocated at NumWavelenghts and filled in place by the native call;
        /// it is returned only when that call reports true.
        /// </summary>
        public double[] CombineInkColors(double[] dInk1Refls, double[] dInk2Refls)
        {
            if ((dInk1Refls == null) || (dInk2Refls == null))
            {
                throw new NullReferenceException();
            }
            double[] pdRefls = new double[NumWavelenghts];
            if (CombineInkColors(dInk1Refls, dInk2Refls, pdRefls))
            {
                return pdRefls;
            }
            throw new ColorLibCalculationException("CombineInkColors() returned false.");
        }

        /// <summary>
        /// Three-ink variant: all three spectra must be non-null, and the result goes into a new
        /// 31-value buffer the same way.
        /// </summary>
        public double[] Combine3InkColors(double[] dInk1Refls, double[] dInk2Refls, double[] dInk3Refls)
        {
            if (((dInk1Refls == null) || (dInk2Refls == null)) || (dInk3Refls == null))
            {
                throw new NullReferenceException();
            }
            double[] pdRefls = new double[NumWavelenghts];
            if (Combine3InkColors(dInk1Refls, dInk2Refls, dInk3Refls, pdRefls))
            {
                return pdRefls;
            }
            throw new ColorLibCalculationException("Combine3InkColors() returned false.");
        }

        /// <summary>
        /// Maps a CIE hue in degrees to the Acw scale with a piecewise polynomial. The input picks
        /// one of twelve segments, the segment start is subtracted, and a ninth-degree polynomial
        /// is evaluated on that offset. The last coefficient is the value at the segment start, so
        /// 40 gives 30 and 25 gives 0. Inputs outside 0..360 throw ArgumentOutOfRangeException.
        /// </summary>
        public double ConvertCieHueToAcwHue(double dCieHue)
        {
            if ((dCieHue < 0.0) || (dCieHue > 360.0))
            {
                throw new ArgumentOutOfRangeException();
            }
            // 360 is folded to 0, so it lands in the 0..25 segment; both 0 and 360 return 330.
            if (dCieHue == 360.0)
            {
                dCieHue = 0.0;
            }
            double[] dCoefficients;
            if ((dCieHue >= 25.0) && (dCieHue < 40.0))
            {
                dCoefficients = new double[] { 2.0549000000000002E-20, -1.5039999999999998E-18, 4.6659999999999997E-17, -7.9887999999999999E-16, 8.2322999999999995E-15, -5.2252999999999997E-14, -0.00015845999999999999, 0.033582999999999998, 1.5319, 0.0 };
                dCieHue -= 25.0;
            }
            else if ((dCieHue >= 40.0) && (dCieHue < 50.0))
            {
                dCoefficients = new double[] { 9.2960000000000005E-18, -4.6991999999999996E-16, 1.019E-14, -1.2385999999999999E-13, 9.2510000000000003E-13, -4.3729000000000002E-12, -0.014906, 0.20582000000000001, 2.4323999999999999, 30.0 };
                dCieHue -= 40.0;
            }
            else if ((dCieHue >= 50.0) && (dCieHue < 70.0))
            {
                dCoefficients = new double[] { 1.2291E-20, -1.076E-18, 3.9451999999999999E-17, -7.8611999999999994E-16, 9.2375000000000006E-15, -6.4904E-14, 0.0014423, -0.057691999999999997, 2.0769000000000002, 60.0 };
                dCieHue -= 50.0;
            }
            else if ((dCieHue >= 70.0) && (dCieHue < 90.0))
            {
                dCoefficients = new double[] { -3.8254999999999999E-21, 3.3454000000000001E-19, -1.2055E-17, 2.3077999999999999E-16, -2.5227000000000001E-15, 1.5745E-14, -0.00070945999999999998, 0.014188999999999999, 1.5, 90.0 };
                dCieHue -= 70.0;
            }
            else if ((dCieHue >= 90.0) && (dCieHue < 120.0))
            {
                dCoefficients = new double[] { 1.6338999999999999E-22, -2.0826E-20, 1.0898000000000001E-18, -2.9941000000000002E-17, 4.5454000000000002E-16, -3.5791000000000002E-15, 0.00024024000000000001, -0.014413999999999999, 1.2162, 120.0 };
                dCieHue -= 90.0;
            }
            else if ((dCieHue >= 120.0) && (dCieHue < 150.0))
            {
                dCoefficients = new double[] { 1.5422999999999999E-22, -1.9611000000000001E-20, 1.0151000000000001E-18, -2.7184E-17, 3.9026000000000001E-16, -2.6608999999999999E-15, -0.00015220999999999999, 0.0045661999999999997, 1.0, 150.0 };
                dCieHue -= 120.0;
            }
            else if ((dCieHue >= 150.0) && (dCieHue < 190.0))
            {
                dCoefficients = new double[] { 3.3598000000000002E-23, -6.1789999999999999E-21, 4.7761E-19, -2.0174999999999999E-17, 5.0726000000000002E-16, -7.7562E-15, -7.1746000000000002E-08, -0.0028225, 0.86301, 180.0 };
                dCieHue -= 150.0;
            }
            else if ((dCieHue >= 190.0) && (dCieHue < 245.0))
            {
                dCoefficients = new double[] { -2.1901E-24, 5.4842000000000002E-22, -5.7407999999999998E-20, 3.2597999999999999E-18, -1.0893999999999999E-16, 2.1720999999999999E-15, 6.0441000000000005E-05, -0.0049864000000000003, 0.63687, 210.0 };
                dCieHue -= 190.0;
            }
            else if ((dCieHue >= 245.0) && (dCieHue < 285.0))
            {
                dCoefficients = new double[] { 3.0205E-23, -5.8295E-21, 4.7504E-19, -2.1269999999999999E-17, 5.7060999999999999E-16, -9.3839999999999994E-15, -3.8713E-05, 0.0043768, 0.63687, 240.0 };
                dCieHue -= 245.0;
            }
            else if ((dCieHue >= 285.0) && (dCieHue < 320.0))
            {
                dCoefficients = new double[] { 1.2957999999999999E-22, -2.2431E-20, 1.6303999999999999E-18, -6.4668999999999998E-17, 1.5229E-15, -2.169E-14, -9.1356999999999999E-05, 0.0047962, 0.80118999999999996, 270.0 };
                dCieHue -= 285.0;
            }
            else if ((dCieHue >= 320.0) && (dCieHue < 360.0))
            {
                dCoefficients = new double[] { 4.4247E-23, -8.2439000000000003E-21, 6.4281000000000004E-19, -2.7247999999999998E-17, 6.8367999999999998E-16, -1.0393000000000001E-14, 0.00015059000000000001, -0.0073033, 0.80118999999999996, 300.0 };
                dCieHue -= 320.0;
            }
            else
            {
                // Only values from 0 up to but not including 25 can reach this branch, so this
                // repeats the range guard; its segment offset is 0.
                if ((dCieHue < 0.0) || (dCieHue >= 25.0))
                {
                    throw new ArgumentOutOfRangeException();
                }
                dCoefficients = new double[] { 2.9927000000000001E-21, -3.5432999999999997E-19, 1.7649999999999999E-17, -4.8102999999999999E-16, 7.8090999999999998E-15, -7.6996E-14, 0.00011468000000000001, 0.0075427, 0.93976, 330.0 };
                dCieHue -= 0.0;
            }
            // Coefficients run from the ninth power at index 0 down to the constant at index 9,
            // and dCieHue here is the offset within its segment, not the original hue.
            return (dCoefficients[0] * Math.Pow(dCieHue, 9.0)) + (dCoefficients[1] * Math.Pow(dCieHue, 8.0)) + (dCoefficients[2] * Math.Pow(dCieHue, 7.0)) + (dCoefficients[3] * Math.Pow(dCieHue, 6.0)) + (dCoefficients[4] * Math.Pow(dCieHue, 5.0)) + (dCoefficients[5] * Math.Pow(dCieHue, 4.0)) + (dCoefficients[6] * Math.Pow(dCieHue, 3.0)) + (dCoefficients[7] * Math.Pow(dCieHue, 2.0)) + (dCoefficients[8] * dCieHue) + dCoefficients[9];
        }

        /// <summary>
        /// Inverse of ConvertCieHueToAcwHue, using twelve 30-degree segments and the same
        /// subtract-offset-then-evaluate scheme. Each constant is the CIE hue at its segment's
        /// start. So 0 returns 25, matching the forward map of 25 to 0, and 30 returns 40, matching
        /// 40 to 30.
        /// </summary>
        public double ConvertAcwHueToCieHue(double dAcwHue)
        {
            if ((dAcwHue < 0.0) || (dAcwHue > 360.0))
            {
                throw new ArgumentOutOfRangeException();
            }
            // 360 folds to 0, giving 25, the same result as an input of 0.
            if (dAcwHue == 360.0)
            {
                dAcwHue = 0.0;
            }
            double[] dCoefficients;
            if ((dAcwHue >= 0.0) && (dAcwHue < 30.0))
            {
                dCoefficients = new double[] { 3.2198E-23, -4.2572E-21, 2.3165E-19, -6.6508999999999999E-18, 1.0682E-16, -9.2389999999999994E-16, 2.7777999999999999E-05, -0.0050000000000000001, 0.625, 25.0 };
                dAcwHue -= 0.0;
            }
            else if ((dAcwHue >= 30.0) && (dAcwHue < 60.0))
            {
                dCoefficients = new double[] { 3.8572E-23, -4.9612999999999999E-21, 2.6303999999999999E-19, -7.3574999999999995E-18, 1.141E-16, -9.0556000000000003E-16, 0.00019752999999999999, -0.0081481000000000002, 0.40000000000000002, 40.0 };
                dAcwHue -= 30.0;
            }
            else if ((dAcwHue >= 60.0) && (dAcwHue < 90.0))
            {
                dCoefficients = new double[] { 5.3632E-23, -6.7687000000000001E-21, 3.4908E-19, -9.3424000000000002E-18, 1.3386999999999999E-16, -8.8595999999999997E-16, -0.00024690999999999999, 0.014815, 0.44444, 50.0 };
                dAcwHue -= 60.0;
            }
            else if ((dAcwHue >= 90.0) && (dAcwHue < 120.0))
            {
                dCoefficients = new double[] { 8.2427000000000006E-23, -1.1141E-20, 6.2528999999999995E-19, -1.8798000000000001E-17, 3.2544000000000003E-16, -3.2439999999999998E-15, 0.00014814999999999999, -0.0044444, 0.66666999999999998, 70.0 };
                dAcwHue -= 90.0;
            }
            else if ((dAcwHue >= 120.0) && (dAcwHue < 150.0))
            {
                dCoefficients = new double[] { 7.6312999999999993E-23, -1.0203E-20, 5.6890000000000002E-19, -1.7087E-17, 2.9739999999999999E-16, -2.9897000000000001E-15, -0.00022222000000000001, 0.013333, 0.80000000000000004, 90.0 };
                dAcwHue -= 120.0;
            }
            else if ((dAcwHue >= 150.0) && (dAcwHue < 180.0))
            {
                dCoefficients = new double[] { 1.8776999999999999E-22, -2.4391E-20, 1.3048E-18, -3.6876999999999998E-17, 5.8457E-16, -5.0120000000000001E-15, 0.00015872999999999999, -0.0047619000000000003, 1.0, 120.0 };
                dAcwHue -= 150.0;
            }
            else if ((dAcwHue >= 180.0) && (dAcwHue < 210.0))
            {
                dCoefficients = new double[] { 2.0963E-22, -2.6545000000000001E-20, 1.3853999999999999E-18, -3.8284000000000002E-17, 5.9596000000000003E-16, -5.0697000000000003E-15, 2.2278000000000001E-05, 0.0056808999999999996, 1.1429, 150.0 };
                dAcwHue -= 180.0;
            }
            else if ((dAcwHue >= 210.0) && (dAcwHue < 240.0))
            {
                dCoefficients = new double[] { 2.6976E-22, -3.5762E-20, 1.9670999999999999E-18, -5.7875E-17, 9.7662999999999991E-16, -9.3527E-15, -0.00064326999999999999, 0.028947, 1.5439, 190.0 };
                dAcwHue -= 210.0;
            }
            else if ((dAcwHue >= 240.0) && (dAcwHue < 270.0))
            {
                dCoefficients = new double[] { 1.8157999999999999E-22, -2.2240000000000001E-20, 1.0941999999999999E-18, -2.7139999999999999E-17, 3.379E-16, -1.4432E-15, 0.00013514999999999999, -0.011072, 1.5439, 245.0 };
                dAcwHue -= 240.0;
            }
            else if ((dAcwHue >= 270.0) && (dAcwHue < 300.0))
            {
                dCoefficients = new double[] { 1.4979E-22, -1.7801E-20, 8.2839999999999994E-19, -1.8169E-17, 1.4999E-16, 1.0586E-15, 0.00017284000000000001, -0.0077778000000000002, 1.2444, 285.0 };
                dAcwHue -= 270.0;
            }
            else if ((dAcwHue >= 300.0) && (dAcwHue < 330.0))
            {
                dCoefficients = new double[] { 3.3158999999999998E-22, -4.0570999999999999E-20, 1.9940999999999999E-18, -4.9414999999999998E-17, 6.1440999999999995E-16, -2.6106000000000001E-15, -0.00044065000000000002, 0.016181999999999999, 1.2444, 320.0 };
                dAcwHue -= 300.0;
            }
            else
            {
                // Only values from 330 up to but not including 360 reach this branch, so the guard
                // repeats the outer range check.
                if ((dAcwHue < 330.0) || (dAcwHue >= 360.0))
                {
                    throw new ArgumentOutOfRangeException();
                }
                dCoefficients = new double[] { 2.0616999999999999E-23, -2.9294E-21, 1.7548999999999999E-19, -5.7574999999999995E-18, 1.1235E-16, -1.3237999999999999E-15, 3.9113000000000001E-05, -0.0083333000000000004, 1.0481, 0.0 };
                dAcwHue -= 330.0;
            }
            // Same ninth-power-to-constant layout as the forward map, evaluated on the offset
            // within the segment.
            return (dCoefficients[0] * Math.Pow(dAcwHue, 9.0)) + (dCoefficients[1] * Math.Pow(dAcwHue, 8.0)) + (dCoefficients[2] * Math.Pow(dAcwHue, 7.0)) + (dCoefficients[3] * Math.Pow(dAcwHue, 6.0)) + (dCoefficients[4] * Math.Pow(dAcwHue, 5.0)) + (dCoefficients[5] * Math.Pow(dAcwHue, 4.0)) + (dCoefficients[6] * Math.Pow(dAcwHue, 3.0)) + (dCoefficients[7] * Math.Pow(dAcwHue, 2.0)) + (dCoefficients[8] * dAcwHue) + dCoefficients[9];
        }

        /// <summary>
        /// Lab.A and Lab.B map to the struct's lower-case a and b; the overload below reverses the
        /// mapping.
        /// </summary>
        private static ColorStructs.CIELABCOORD ConvertFrom(ColorSpace.Lab lab)
        {
            return new ColorStructs.CIELABCOORD(lab.L, lab.A, lab.B);
        }

        private static ColorSpace.Lab ConvertFrom(ColorStructs.CIELABCOORD labCoord)
        {
            return new ColorSpace.Lab(labCoord.L, labCoord.a, labCoord.b);
        }

        /// <summary>
        /// Copies L, C and h unchanged, so any value the library writes, such as h, is passed
        /// through without adjustment.
        /// </summary>
        private static ColorSpace.LCH ConvertFrom(ColorStructs.CIELCHCOORD lchCoord)
        {
            return new ColorSpace.LCH(lchCoord.L, lchCoord.C, lchCoord.h);
        }

        private static ColorSpace.XYZ ConvertFrom(ColorStructs.XYZCOORD xyzcoord)
        {
            return new ColorSpace.XYZ(xyzcoord.X, xyzcoord.Y, xyzcoord.Z);
        }
    }
}
