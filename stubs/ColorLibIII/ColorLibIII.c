/*
 * Stand-in for the native ColorLibIII engine, which cannot be had here. It exports the entry points
 * that src/ColorLibWrapper.cs declares and computes each result from its inputs; it returns 0
 * (false) for what it cannot compute: a null array that it needs, an enum value out of range.
 *
 * Reflectances are 31 samples, 400 to 700 nm in 10 nm steps, as fractions 0 to 1. XYZ is on a 0 to
 * 100 scale. The colour-matching functions and illuminant spectra are read from Debian's colord-data
 * (D75 is built from its CIE daylight basis); Lab/XYZ/LCh conversion and the CIE 1976, CMC and
 * CIEDE2000 differences come from Little CMS.
 *
 * What stands in for a standard's tables:
 * - Brightness weighs the reflectance with a triangle peaking at 457 nm, 50 nm to either side, in
 *   place of the ISO 2470 blue function.
 */
#include <lcms2.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NW 31
#define NILLUMOBS 18
#define COLORD_DIR "/usr/share/colord/"

static double Cmf[2][3][NW];        /* [2 or 10 degree][x, y, z][sample] */
static double Illum[NILLUMOBS / 2][NW];
static int Loaded = -1;

static double AchromaticLHi = 70, AchromaticLLo = 20, AchromaticCHi = 12, AchromaticCLo = 5;

static double Wavelen(int i) { return 400.0 + 10.0 * i; }

/* Reads `sets` spectra of a colord CMF/SP file and samples them at 400 to 700 nm. */
static int ReadSpectra(const char* name, int sets, double out[][NW])
{
    char path[256], buf[1 << 16];
    snprintf(path, sizeof path, COLORD_DIR "%s", name);
    FILE* f = fopen(path, "r");
    if (!f) return 0;
    size_t n = fread(buf, 1, sizeof buf - 1, f);
    fclose(f);
    buf[n] = 0;
    const char *s = strstr(buf, "SPECTRAL_START_NM"), *e = strstr(buf, "SPECTRAL_END_NM");
    const char *b = strstr(buf, "SPECTRAL_BANDS"), *p = strstr(buf, "BEGIN_DATA\n");
    if (!s || !e || !b || !p) return 0;
    double start = atof(s + 17), end = atof(e + 15);
    int bands = atoi(b + 14);
    double step = (end - start) / (bands - 1), *data = malloc(sizeof(double) * bands * sets);
    char* q = (char*)p + 11;
    for (int k = 0; k < bands * sets; k++) data[k] = strtod(q, &q);
    for (int set = 0; set < sets; set++)
        for (int i = 0; i < NW; i++)
            out[set][i] = data[set * bands + (int)lround((Wavelen(i) - start) / step)];
    free(data);
    return 1;
}

static int LoadData(void)
{
    static const char* names[] = { "CIE-A", "CIE-C", "CIE-D50", "CIE-D65", "CIE-F2", "CIE-F7", "CIE-F11", "CIE-F12" };
    if (Loaded >= 0) return Loaded;
    double daylight[3][NW];
    char file[64];
    Loaded = ReadSpectra("cmf/CIE1931-2deg-XYZ.cmf", 3, Cmf[0]) && ReadSpectra("cmf/CIE1964-10deg-XYZ.cmf", 3, Cmf[1])
        && ReadSpectra("ref/CIE-1986-daylight-SPD.cmf", 3, daylight);
    for (int k = 0; k < 8 && Loaded; k++) {
        snprintf(file, sizeof file, "illuminant/%s.sp", names[k]);
        Loaded = ReadSpectra(file, 1, &Illum[k]);
    }
    /* D75 from the daylight basis S0 + M1 S1 + M2 S2 at its correlated colour temperature. */
    double t = 7504.0, xd = -2.0064e9 / (t * t * t) + 1.9018e6 / (t * t) + 0.24748e3 / t + 0.237040;
    double yd = -3.0 * xd * xd + 2.870 * xd - 0.275, m = 0.0241 + 0.2562 * xd - 0.7341 * yd;
    double m1 = (-1.3515 - 1.7703 * xd + 5.9114 * yd) / m, m2 = (0.0300 - 31.4424 * xd + 30.0717 * yd) / m;
    for (int i = 0; i < NW; i++) Illum[8][i] = daylight[0][i] + m1 * daylight[1][i] + m2 * daylight[2][i];
    return Loaded;
}

/* X = k sum R S x, k = 100 / sum S y; a null reflectance stands for the perfect white. */
static int ToXYZ(const double* r, int io, cmsCIEXYZ* xyz)
{
    if (io < 0 || io >= NILLUMOBS || !LoadData()) return 0;
    const double* s = Illum[io / 2];
    double (*c)[NW] = Cmf[io % 2], sum[3] = { 0 }, norm = 0;
    for (int i = 0; i < NW; i++) {
        double v = s[i] * (r ? r[i] : 1.0);
        for (int k = 0; k < 3; k++) sum[k] += v * c[k][i];
        norm += s[i] * c[1][i];
    }
    xyz->X = 100 * sum[0] / norm;
    xyz->Y = 100 * sum[1] / norm;
    xyz->Z = 100 * sum[2] / norm;
    return 1;
}

static int ToLab(const double* r, int io, cmsCIELab* lab)
{
    cmsCIEXYZ xyz, white;
    if (!r || !ToXYZ(r, io, &xyz) || !ToXYZ(NULL, io, &white)) return 0;
    cmsXYZ2Lab(&white, lab, &xyz);
    return 1;
}

int ReflToXYZ(const double* r, int io, cmsCIEXYZ* xyz) { return r && xyz && ToXYZ(r, io, xyz); }

int ReflToCIELAB(const double* r, int io, cmsCIELab* lab) { return lab && ToLab(r, io, lab); }

int ReflToCIELCH(const double* r, int io, cmsCIELCh* lch)
{
    cmsCIELab lab;
    if (!lch || !ToLab(r, io, &lab)) return 0;
    cmsLab2LCh(lch, &lab);
    return 1;
}

int ReflToHunterLAB(const double* r, int io, cmsCIELab* lab)
{
    cmsCIEXYZ xyz, w;
    if (!r || !lab || !ToXYZ(r, io, &xyz) || !ToXYZ(NULL, io, &w)) return 0;
    double ka = 175.0 / 198.04 * (w.X + w.Y), kb = 70.0 / 218.11 * (w.Y + w.Z), y = xyz.Y / w.Y, q = sqrt(y);
    lab->L = 100 * q;
    lab->a = q > 0 ? ka * (xyz.X / w.X - y) / q : 0;
    lab->b = q > 0 ? kb * (y - xyz.Z / w.Z) / q : 0;
    return 1;
}

int XYZToCIELab(const cmsCIEXYZ* xyz, int io, cmsCIELab* lab)
{
    cmsCIEXYZ white;
    if (!xyz || !lab || !ToXYZ(NULL, io, &white)) return 0;
    cmsXYZ2Lab(&white, lab, xyz);
    return 1;
}

int XYZToCIELCH(const cmsCIEXYZ* xyz, int io, cmsCIELCh* lch)
{
    cmsCIELab lab;
    if (!lch || !XYZToCIELab(xyz, io, &lab)) return 0;
    cmsLab2LCh(lch, &lab);
    return 1;
}

int LabToXYZ(const cmsCIELab* lab, int io, cmsCIEXYZ* xyz)
{
    cmsCIEXYZ white;
    if (!lab || !xyz || !ToXYZ(NULL, io, &white)) return 0;
    cmsLab2XYZ(&white, xyz, lab);
    return 1;
}

int CIELabToCIELCH(const cmsCIELab* lab, cmsCIELCh* lch)
{
    if (!lab || !lch) return 0;
    cmsLab2LCh(lch, lab);
    return 1;
}

/* 8-bit sRGB of XYZ (0 to 100), packed as a COLORREF: red in the low byte. */
int XYZtoRGB(const cmsCIEXYZ* xyz, unsigned* cr)
{
    static const double m[3][3] = { { 3.2406, -1.5372, -0.4986 }, { -0.9689, 1.8758, 0.0415 }, { 0.0557, -0.2040, 1.0570 } };
    if (!xyz || !cr) return 0;
    *cr = 0;
    for (int k = 0; k < 3; k++) {
        double v = (m[k][0] * xyz->X + m[k][1] * xyz->Y + m[k][2] * xyz->Z) / 100;
        v = v <= 0.0031308 ? 12.92 * v : 1.055 * pow(v, 1 / 2.4) - 0.055;
        *cr |= (unsigned)lround(255 * fmin(1, fmax(0, v))) << (8 * k);
    }
    return 1;
}

int ReflToRGB(const double* r, int io, unsigned* cr)
{
    cmsCIEXYZ xyz;
    return r && ToXYZ(r, io, &xyz) && XYZtoRGB(&xyz, cr);
}

/* Colour differences: the reference is the parameter named Standard. */
int LabToDElab(const cmsCIELab* trial, const cmsCIELab* std, double* de)
{
    if (!trial || !std || !de) return 0;
    *de = cmsDeltaE(std, trial);
    return 1;
}

int LabToDEcmc(const cmsCIELab* trial, const cmsCIELab* std, double l, double c, double* de)
{
    if (!trial || !std || !de || l <= 0 || c <= 0) return 0;
    *de = cmsCMCdeltaE(std, trial, l, c);
    return 1;
}

/* CIE 1994 with the graphic-arts constants K1 = 0.045, K2 = 0.015 and kH = 1. */
int LabToDE94(const cmsCIELab* trial, const cmsCIELab* std, double kl, double kc, double* de)
{
    if (!trial || !std || !de || kl <= 0 || kc <= 0) return 0;
    double c1 = hypot(std->a, std->b), c2 = hypot(trial->a, trial->b);
    double dl = trial->L - std->L, dc = c2 - c1, e = cmsDeltaE(std, trial);
    double dh2 = fmax(0, e * e - dl * dl - dc * dc), sc = 1 + 0.045 * c1, sh = 1 + 0.015 * c1;
    *de = sqrt(pow(dl / kl, 2) + pow(dc / (kc * sc), 2) + dh2 / (sh * sh));
    return 1;
}

int LabToDE2000(const cmsCIELab* trial, const cmsCIELab* std, double kl, double kc, double* de)
{
    if (!trial || !std || !de || kl <= 0 || kc <= 0) return 0;
    *de = cmsCIE2000DeltaE(std, trial, kl, kc, 1);
    return 1;
}

/* Signed metric hue difference of the sample from the standard. */
int LabToDH(const cmsCIELab* std, const cmsCIELab* sample, double* dh)
{
    cmsCIELCh s, t;
    if (!std || !sample || !dh) return 0;
    cmsLab2LCh(&s, std);
    cmsLab2LCh(&t, sample);
    double d = fmod(t.h - s.h + 540.0, 360.0) - 180.0;
    *dh = 2 * sqrt(s.C * t.C) * sin(d * M_PI / 360.0);
    return 1;
}

/* Special metamerism index: the sample corrected by the difference under the first by addition. */
int Metamerism(const double* std, const double* smp, int io1, int io2, double* m)
{
    cmsCIELab s1, t1, s2, t2;
    if (!m || !ToLab(std, io1, &s1) || !ToLab(smp, io1, &t1) || !ToLab(std, io2, &s2) || !ToLab(smp, io2, &t2)) return 0;
    t2.L += s1.L - t1.L;
    t2.a += s1.a - t1.a;
    t2.b += s1.b - t1.b;
    *m = cmsDeltaE(&s2, &t2);
    return 1;
}

/* DIN 6172: the sample's XYZ under the second corrected by the standard/sample ratio under the first. */
int ReflToDIN6172(const double* std, const double* smp, int io1, int io2, double* m)
{
    cmsCIEXYZ s1, t1, t2, w;
    cmsCIELab s2, c2;
    if (!m || !std || !smp || !ToXYZ(std, io1, &s1) || !ToXYZ(smp, io1, &t1) || !ToXYZ(smp, io2, &t2)) return 0;
    if (t1.X <= 0 || t1.Y <= 0 || t1.Z <= 0 || !ToLab(std, io2, &s2) || !ToXYZ(NULL, io2, &w)) return 0;
    cmsCIEXYZ c = { t2.X * s1.X / t1.X, t2.Y * s1.Y / t1.Y, t2.Z * s1.Z / t1.Z };
    cmsXYZ2Lab(&w, &c2, &c);
    *m = cmsDeltaE(&s2, &c2);
    return 1;
}

static int Chromatic(const cmsCIELab* lab)
{
    double c = hypot(lab->a, lab->b);
    return (lab->L >= AchromaticLLo && lab->L <= AchromaticLHi) ? c > AchromaticCLo : c > AchromaticCHi;
}

int IsChromatic(const double* r, signed char io)
{
    cmsCIELab lab;
    return ToLab(r, io, &lab) && Chromatic(&lab);
}

void GetAChromaticConstants(double* lhi, double* llo, double* chi, double* clo)
{
    *lhi = AchromaticLHi;
    *llo = AchromaticLLo;
    *chi = AchromaticCHi;
    *clo = AchromaticCLo;
}

void SetAChromaticConstants(const double* lhi, const double* llo, const double* chi, const double* clo)
{
    AchromaticLHi = *lhi;
    AchromaticLLo = *llo;
    AchromaticCHi = *chi;
    AchromaticCLo = *clo;
}

static double Triangle(double wl, double peak, double half) { return fmax(0, 1 - fabs(wl - peak) / half); }

int ReflToBrightness(const double* r, double* brightness)
{
    double sum = 0, norm = 0;
    if (!r || !brightness) return 0;
    for (int i = 0; i < NW; i++) {
        double w = Triangle(Wavelen(i), 457, 50);
        sum += r[i] * w;
        norm += w;
    }
    *brightness = 100 * sum / norm;
    return 1;
}

/* ASTM E313-98: W = Y + 800 (xn - x) + 1700 (yn - y). */
int ReflToWhiteE313_98(const double* r, int io, double* white)
{
    cmsCIEXYZ xyz, w;
    cmsCIExyY s, n;
    if (!r || !white || !ToXYZ(r, io, &xyz) || !ToXYZ(NULL, io, &w) || xyz.X + xyz.Y + xyz.Z <= 0) return 0;
    cmsXYZ2xyY(&s, &xyz);
    cmsXYZ2xyY(&n, &w);
    *white = xyz.Y + 800 * (n.x - s.x) + 1700 * (n.y - s.y);
    return 1;
}
