using System;
using ColorLibWrapper;
using ColorLibWrapper.ColorSpace;

namespace Example
{
    /// <summary>
    /// Makes two reflectance spectra, prints their CIELAB under D65/10 and their CIEDE2000 difference.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            double[] dReflsStd = new double[ColorLib.NumWavelenghts];
            double[] dReflsTrial = new double[ColorLib.NumWavelenghts];
            for (int i = 0; i < ColorLib.NumWavelenghts; i++)
            {
                // A red paint: low reflectance below 580 nm, high above; the trial rises 10 nm later.
                dReflsStd[i] = 0.05 + 0.8 / (1.0 + Math.Exp(-(400 + 10 * i - 590) / 15.0));
                dReflsTrial[i] = 0.05 + 0.8 / (1.0 + Math.Exp(-(400 + 10 * i - 600) / 15.0));
            }
            ColorLib colorLib = new ColorLib();
            Lab labStd = colorLib.ReflToCIELab(dReflsStd, EIllumObs.D65_10);
            Lab labTrial = colorLib.ReflToCIELab(dReflsTrial, EIllumObs.D65_10);
            Console.WriteLine("Standard CIELAB D65/10: L* {0:F2}  a* {1:F2}  b* {2:F2}", labStd.L, labStd.A, labStd.B);
            Console.WriteLine("Trial    CIELAB D65/10: L* {0:F2}  a* {1:F2}  b* {2:F2}", labTrial.L, labTrial.A, labTrial.B);
            double dDE2000 = colorLib.CalculateDE(dReflsStd, dReflsTrial, EIllumObs.D65_10, EDeltaEType.DE_2000, 1.0, 1.0);
            Console.WriteLine("CIEDE2000: {0:F2}", dDE2000);
        }
    }
}
