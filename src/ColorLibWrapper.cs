/*
 * Declares the P/Invoke bindings into the native ColorLibIII library, all stdcall, Unicode and
 * bound by exact entry-point names. Private bindings are reached only through the checked wrappers
 * in ColorLib, which turn a false result into ColorLibCalculationException. Public ones are
 * exposed directly, so callers must test the returned bool or int themselves. Spectra travel as
 * double arrays, and colour coordinates as ref structs the native side fills. Enum arguments pass
 * as their underlying integers.
 */
namespace ColorLibWrapper
{
    using System.Runtime.InteropServices;
    public partial class ColorLib
    {
        /// <summary>
        /// The attributes below spell the same library name as a literal, so editing this constant
        /// alone changes no binding.
        /// </summary>
        private const string ColorLibDllFileName = "ColorLibIII";

        /// <summary>
        /// Slots of each HiFi and Hexachrome constants array: one per EHiFiWeights or
        /// EHexachromeWeights member.
        /// </summary>
        private const int HiFiWeightCount = (int)ColorSpace.EHiFiWeights.HiFi_BLACK_GREENWEIGHT + 1;
        /// <summary>
        /// Works out to 12, the last member 11 plus one; the HiFi count above works out to 9.
        /// </summary>
        private const int HexachromeWeightCount = (int)ColorSpace.EHexachromeWeights.Hexachrome_BLACK_SECONDARYWEIGHT + 1;

        /// <summary>
        /// The enum parameter marshals as its underlying int, and xyz is passed by ref so the
        /// library writes the result into the caller's struct.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToXYZ", ExactSpelling=true)]
        private static extern bool ReflToXYZ([In] double[] dRefls, ColorSpace.EIllumObs iIllumobsnr, ref ColorStructs.XYZCOORD xyz);
        /// <summary>
        /// SetLastError lets a caller read Marshal.GetLastWin32Error right after this call; of
        /// these bindings, only ReflToCIELAB and LabToDElab set it.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="ReflToCIELAB", ExactSpelling=true)]
        private static extern bool ReflToCIELAB([In] double[] dRefls, ColorSpace.EIllumObs iIllumobsnr, ref ColorStructs.CIELABCOORD lab);
        /// <summary>
        /// Hunter values are written into the same CIELABCOORD layout as CIE Lab.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToHunterLAB", ExactSpelling=true)]
        private static extern bool ReflToHunterLAB([In] double[] refls, ColorSpace.EIllumObs iIllumobsnr, ref ColorStructs.CIELABCOORD lab);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToCIELCH", ExactSpelling=true)]
        private static extern bool ReflToCIELCH([In] double[] refls, ColorSpace.EIllumObs iIllumobsnr, ref ColorStructs.CIELCHCOORD lch);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="XYZToCIELab", ExactSpelling=true)]
        private static extern bool XYZToCIELab(ref ColorStructs.XYZCOORD xyz, ColorSpace.EIllumObs iIllumobsnr, ref ColorStructs.CIELABCOORD lab);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="XYZToCIELCH", ExactSpelling=true)]
        private static extern bool XYZToCIELCH(ref ColorStructs.XYZCOORD xyz, ColorSpace.EIllumObs iIllumobsnr, ref ColorStructs.CIELCHCOORD lch);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="CIELabToCIELCH", ExactSpelling=true)]
        private static extern bool CIELabToCIELCH(ref ColorStructs.CIELABCOORD pLab, ref ColorStructs.CIELCHCOORD pLch);
        /// <summary>
        /// Trial comes before standard; l and c go by value, and the result arrives through pDEcmc.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="LabToDEcmc", ExactSpelling=true)]
        private static extern bool LabToDEcmc(ref ColorStructs.CIELABCOORD pLabTrial, ref ColorStructs.CIELABCOORD pLabStandard, double l, double c, ref double pDEcmc);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, SetLastError=true, EntryPoint="LabToDElab", ExactSpelling=true)]
        private static extern bool LabToDElab(ref ColorStructs.CIELABCOORD pLabTrial, ref ColorStructs.CIELABCOORD pLabStandard, ref double pDElab);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="LabToDE94", ExactSpelling=true)]
        private static extern bool LabToDE94(ref ColorStructs.CIELABCOORD pLabTrial, ref ColorStructs.CIELABCOORD pLabStandard, double kl, double kc, ref double pDE94);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="LabToDE2000", ExactSpelling=true)]
        private static extern bool LabToDE2000(ref ColorStructs.CIELABCOORD pLabTrial, ref ColorStructs.CIELABCOORD pLabStandard, double dKl, double dKc, ref double pdDE2000);
        /// <summary>
        /// [In, Out] marks pdRefls as the buffer the library fills; the caller supplies room for 31
        /// values, as ColorLib.CombineInkColors does.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="CombineInkColors", ExactSpelling=true)]
        private static extern bool CombineInkColors([In] double[] dInk1Refls, [In] double[] dInk2Refls, [In, Out] double[] pdRefls);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="Combine3InkColors", ExactSpelling=true)]
        private static extern bool Combine3InkColors([In] double[] dInk1Refls, [In] double[] dInk2Refls, [In] double[] dInk3Refls, [In, Out] double[] pdRefls);
        /// <summary>
        /// Ink spectra arrive as three separate array arguments, and ColorLib passes null for slots
        /// beyond the ink count. piPercent always holds three ints, and pdColorTintRefls is the
        /// 31-value output.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="EstimateReflsEx", ExactSpelling=true)]
        private static extern bool EstimateReflsEx(int iNumberOfInks, double[] dInkRefls0, double[] dInkRefls1, double[] dInkRefls2, int[] piPercent, double[] pdPaperRefls, double[] pdColorTintRefls);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="EstimateReflsExForBestVisualColor", ExactSpelling=true)]
        private static extern bool EstimateReflsExForBestVisualColor(int iNumberOfInks, double[] dInkRefls0, double[] dInkRefls1, double[] dInkRefls2, int[] piPercent, double[] pdPaperRefls, double[] pdColorTintRefls);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="LabToXYZ", ExactSpelling=true)]
        private static extern bool LabToXYZ(ref ColorStructs.CIELABCOORD pLab, ColorSpace.EIllumObs iIllumobsnr, ref ColorStructs.XYZCOORD pXYZ);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="LabToDH", ExactSpelling=true)]
        private static extern bool LabToDH(ref ColorStructs.CIELABCOORD pLabStd, ref ColorStructs.CIELABCOORD pLabSample, ref double pDH);
        /// <summary>
        /// Illuminant arguments are plain ints here, which is why the ColorLib wrappers cast their
        /// enum values.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="Metamerism", ExactSpelling=true)]
        private static extern bool Metamerism(double[] dStdRefls, double[] dSampRefls, int illObs1, int illObs2, ref double dMetamerism);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToDIN6172", ExactSpelling=true)]
        private static extern bool ReflToDIN6172(double[] pStdRefls, double[] pSampRefls, int illObs1, int illObs2, ref double dMetamerism);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToReflDensity", ExactSpelling=true)]
        private static extern bool ReflToReflDensity(double[] pRefls, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter, ref double dDensity);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToDensity", ExactSpelling=true)]
        private static extern bool ReflToDensity(double[] dRefls, [In] double[] dPaperRefls, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter, ref double dDensity);
        /// <summary>
        /// No EntryPoint is given, so with ExactSpelling the method name itself is the exported
        /// symbol looked up; the same holds for the other bindings that omit EntryPoint.
        /// </summary>
        [DllImport("ColorLibIII", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool ReflToHueGray(double[] dRefls, [In] double[] dPaperRefls, ColorSpace.EDensityStatus eStatus, ref double dGrayness, ref double dHueError);
        /// <summary>
        /// Public binding without a wrapper: the caller must check the bool before trusting the two
        /// ref outputs.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="DensityToHueGray", ExactSpelling=true)]
        public static extern bool DensityToHueGray(double dDenCyan, double dDenMagenta, double dDenYellow, ref double dGrayness, ref double dHueError);
        [DllImport("ColorLibIII", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool DensityToDotArea(double dDenSolid, double dDenTint, double dCompensationFactor, ref double dDotArea);
        [DllImport("ColorLibIII", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool ReflToDotArea(double[] dReflSolid, [In] double[] dReflTint, [In] double[] dReflPaper, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter, double dCompensationFactor, ref double dDotArea);
        [DllImport("ColorLibIII", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool ReflToDotGain(double[] dReflSolid, [In] double[] dReflTint, [In] double[] dReflPaper, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter, double dCompensationFactor, int iScreenPerchentage, ref double dDotGain);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="DensityToPrintContrast", ExactSpelling=true)]
        public static extern bool DensityToPrintContrast(double dDenSolid, double dDenTint, ref double dPrintContrast);
        [DllImport("ColorLibIII", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool ReflToPrintContrast(double[] dReflsSolid, [In] double[] dReflsTint, [In] double[] dReflsPaper, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter, ref double dPrintContrast);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="DensityToTrap", ExactSpelling=true)]
        public static extern bool DensityToTrap(double dDenOverprint, double dDenSolidOver, double dDenSolidUnder, ref double dTrap);
        [DllImport("ColorLibIII", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        private static extern bool ReflToTrap(double[] dReflsTop, [In] double[] dReflsBottom, [In] double[] dReflsOverprint, [In] double[] dReflPaper, ColorSpace.EDensityStatus eStatus, ColorSpace.EDensityResponse eFilter, ref double dTrap);
        /// <summary>
        /// Returns an int rather than a success flag, so no false case exists for callers to test.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="DetermineDensityResponse", ExactSpelling=true)]
        public static extern int DetermineDensityResponse(double[] dRefls, ColorSpace.EDensityStatus eStatus, [In] double[] dPaperRefls);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="DensityFromDotArea", ExactSpelling=true)]
        public static extern bool DensityFromDotArea(double dDenSolid, double dDotArea, double dCompensationFactor, ref double dTintDensity);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToBrightness", ExactSpelling=true)]
        public static extern bool ReflToBrightness(double[] dRefls, ref double dBrightness);
        [DllImport("ColorLibIII", CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
        public static extern bool ReflToWhiteE313_98(double[] dRefls, ColorSpace.EIllumObs iIllumobsnr, ref double dWhiteE31398);
        /// <summary>
        /// The sbyte marshals as a single signed byte, unlike the enum-typed eIllumObs parameters
        /// elsewhere.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="IsChromatic", ExactSpelling=true)]
        public static extern bool IsChromatic(double[] dRefls, sbyte byiIllumobsnr);
        /// <summary>
        /// cr receives the packed value that ColorLib.ReflToRGB returns unchanged.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToRGB", ExactSpelling=true)]
        private static extern bool ReflToRGB(double[] dRefls, ColorSpace.EIllumObs eIllumobsnr, ref uint cr);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="XYZtoRGB", ExactSpelling=true)]
        private static extern bool XYZtoRGB(ref ColorStructs.XYZCOORD xyz, ref uint cr);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="DensitytoIntegratedRefl", ExactSpelling=true)]
        public static extern bool DensitytoIntegratedRefl(double dDen, ColorSpace.EDensityStatus eStatus, int iFilter, ref double dRefls);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ReflToPolIntercept", ExactSpelling=true)]
        public static extern bool ReflToPolIntercept(double[] dNonPolRefls, double dRedFilterValue, double dGreenFilterValue, double dBlueFilterValue, ref double dIntercept);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="CalculateSpectralXDensity", ExactSpelling=true)]
        public static extern bool CalculateSpectralXDensity(double[] dRefls, double[] dPaperRefls, ColorSpace.EDensityResponse eFilter, ref double dDensity, ref int iWavelengthIndex);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ColorAtEquivalentDensity", ExactSpelling=true)]
        public static extern bool ColorAtEquivalentDensity(double[] pdStdRefl, double[] pdSmpRefl, int iDensityType, double[] pdAdjSmpRefl);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="GetNormalizedDensityWeights", ExactSpelling=true)]
        public static extern bool GetNormalizedDensityWeights(int nStatus, int nResponse, ref double dWeights, ref double dStartWaveLen, ref double dPeakWavelen, ref double dEndWavelen);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="SetHiFiConstants", ExactSpelling=true)]
        public static extern void SetHiFiConstants(double[] dCenterWavelengths, double[] dRedWeights, double[] dGreenWeights, double[] dBlueWeights);
        /// <summary>
        /// Each array is passed by reference with SizeConst set to HiFiWeightCount, so the
        /// marshaller sizes each returned array at 9 elements, one per EHiFiWeights member.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="GetHiFiConstants", ExactSpelling=true)]
        public static extern void GetHiFiConstants([MarshalAs(UnmanagedType.LPArray, SizeConst=HiFiWeightCount)] ref double[] dCenterWavelen, [MarshalAs(UnmanagedType.LPArray, SizeConst=HiFiWeightCount)] ref double[] dRedWeights, [MarshalAs(UnmanagedType.LPArray, SizeConst=HiFiWeightCount)] ref double[] dGreenWeights, [MarshalAs(UnmanagedType.LPArray, SizeConst=HiFiWeightCount)] ref double[] dBlueWeights);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="SetHexachromeConstants", ExactSpelling=true)]
        public static extern void SetHexachromeConstants(double[] dCenterWavelen, double[] dWeight1, double[] dWeight2);
        /// <summary>
        /// Same scheme with HexachromeWeightCount, giving 12-element arrays indexed by
        /// EHexachromeWeights.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="GetHexachromeConstants", ExactSpelling=true)]
        public static extern void GetHexachromeConstants([MarshalAs(UnmanagedType.LPArray, SizeConst=HexachromeWeightCount)] ref double[] dCenterWavelen, [MarshalAs(UnmanagedType.LPArray, SizeConst=HexachromeWeightCount)] ref double[] dWeight1, [MarshalAs(UnmanagedType.LPArray, SizeConst=HexachromeWeightCount)] ref double[] dWeight2);
        /// <summary>
        /// tMaxInfos is marshalled with a fixed size of E_NMAXDENSITYPEAKS, which is 10 entries.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="FindMaxDensityPoints", ExactSpelling=true)]
        public static extern bool FindMaxDensityPoints(double[] dRefls, [MarshalAs(UnmanagedType.LPArray, SizeConst=(int)ColorSpace.EConstants.E_NMAXDENSITYPEAKS)] ref ColorStructs.MAXDENINFO[] tMaxInfos, [Out] int iNum);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="ChooseBPWavelen", ExactSpelling=true)]
        public static extern int ChooseBPWavelen(double[] dRefls, ColorStructs.MAXDENINFO[] tMaxInfos, int iNumMaxs);
        /// <summary>
        /// Reads five values through ref doubles; SetSpectralXConstants below takes the same five
        /// by value.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="GetSpectralXConstants", ExactSpelling=true)]
        public static extern void GetSpectralXConstants(ref double dMinTolerance, ref double dChromaticCTolerance, ref double dBand0Factor, ref double dBand1Factor, ref double dBand2Factor);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="SetSpectralXConstants", ExactSpelling=true)]
        public static extern void SetSpectralXConstants(double dMinTolerance, double dChromaticCTolerance, double dBand0Factor, double dBand1Factor, double dBand2Factor);
        /// <summary>
        /// The matching setter below also takes its four values by ref rather than by value.
        /// </summary>
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="GetAChromaticConstants", ExactSpelling=true)]
        public static extern void GetAChromaticConstants(ref double dLHi, ref double dLLo, ref double dCHi, ref double dCLo);
        [DllImport("ColorLibIII", CallingConvention=CallingConvention.StdCall, CharSet=CharSet.Unicode, EntryPoint="SetAChromaticConstants", ExactSpelling=true)]
        public static extern void SetAChromaticConstants(ref double dLHi, ref double dLLo, ref double dCHi, ref double dCLo);
    }
}
