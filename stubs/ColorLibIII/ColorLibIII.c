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
 * - The red, green and blue filters (CYAN, MAGENTA and YELLOW_RESPONSE) of StatusA, E, I, T, Ex and
 *   Txp are triangles around each status's peak wavelength (table StatusBands) in place of the ISO
 *   5-3 tables; Status I is narrow. Spectral and SpectralX measure within the Status T bands.
 * - HiFi and Hexachrome responses are sums of triangles (20 nm to either side), one per
 *   EHiFiWeights / EHexachromeWeights slot, centred at that slot's centre wavelength and weighted
 *   by that slot of the response's weight array. Their starting values are HiFi* and Hex* below.
 * - SpectralX lets a density maximum through when it reaches MinTolerance / 100 and rises above the
 *   lowest spectral density by ChromaticCTolerance percent of itself.
 */
#include <lcms2.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NW 31
#define NILLUMOBS 18
#define COLORD_DIR "/usr/share/colord/"

enum { VISUAL, CYAN, MAGENTA, YELLOW, HIFI_RED, HIFI_GREEN, HIFI_BLUE, HEX_W1, HEX_W2, INVALID_RESPONSE };
enum { StatusA, StatusE, StatusI, StatusT, Spectral, SpectralX, StatusHiFi, StatusHexachrome, StatusEx, StatusTxp };
enum { NHIFI = 9, NHEX = 12, D50_2 = 4 };

typedef struct { double Value; int nReflIndex; } __attribute__((packed)) MAXDENINFO;

static double Cmf[2][3][NW];        /* [2 or 10 degree][x, y, z][sample] */
static double Illum[NILLUMOBS / 2][NW];
static int Loaded = -1;

static double AchromaticLHi = 70, AchromaticLLo = 20, AchromaticCHi = 12, AchromaticCLo = 5;
static double SpectralXMinTolerance = 40, SpectralXChromaticCTolerance = 40;
static double SpectralXBandFactor[3] = { 30, 50, 20 };

/* Peak and half-width (nm) of the red, green and blue filters of StatusA, E, I, T, Ex and Txp. */
static const double StatusBands[10][3][2] = {
    [StatusA] = { { 610, 50 }, { 540, 50 }, { 440, 50 } },
    [StatusE] = { { 610, 50 }, { 540, 50 }, { 430, 40 } },
    [StatusI] = { { 625, 20 }, { 535, 20 }, { 430, 20 } },
    [StatusT] = { { 610, 60 }, { 540, 60 }, { 440, 60 } },
    [StatusEx] = { { 620, 50 }, { 540, 50 }, { 440, 50 } },
    [StatusTxp] = { { 600, 60 }, { 540, 60 }, { 450, 60 } },
};

static double HiFiCenter[NHIFI] = { 620, 600, 640, 530, 510, 550, 450, 430, 470 };
static double HiFiRed[NHIFI] = { 1, 0.5, 0.5 };
static double HiFiGreen[NHIFI] = { 0, 0, 0, 1, 0.5, 0.5 };
static double HiFiBlue[NHIFI] = { 0, 0, 0, 0, 0, 0, 1, 0.5, 0.5 };
static double HexCenter[NHEX] = { 620, 600, 640, 530, 510, 550, 450, 430, 470, 590, 570, 610 };
static double HexWeight1[NHEX] = { 1, 0, 0, 1, 0, 0, 1, 0, 0, 1, 0, 0 };
static double HexWeight2[NHEX] = { 0, 0.5, 0.5, 0, 0.5, 0.5, 0, 0.5, 0.5, 0, 0.5, 0.5 };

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
    for (int i = 0; Loaded && i < NW; i++) Illum[8][i] = daylight[0][i] + m1 * daylight[1][i] + m2 * daylight[2][i];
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

int XYZToCIELab(const cmsCIEXYZ* xyz, int io, cmsCIELab* lab)
{
    cmsCIEXYZ white;
    if (!xyz || !lab || !ToXYZ(NULL, io, &white)) return 0;
    cmsXYZ2Lab(&white, lab, xyz);
    return 1;
}

static int ToLab(const double* r, int io, cmsCIELab* lab)
{
    cmsCIEXYZ xyz;
    return r && ToXYZ(r, io, &xyz) && XYZToCIELab(&xyz, io, lab);
}

int ReflToXYZ(const double* r, int io, cmsCIEXYZ* xyz) { return r && xyz && ToXYZ(r, io, xyz); }

int ReflToCIELAB(const double* r, int io, cmsCIELab* lab) { return ToLab(r, io, lab); }

int CIELabToCIELCH(const cmsCIELab* lab, cmsCIELCh* lch)
{
    if (!lab || !lch) return 0;
    cmsLab2LCh(lch, lab);
    return 1;
}

int ReflToCIELCH(const double* r, int io, cmsCIELCh* lch)
{
    cmsCIELab lab;
    return ToLab(r, io, &lab) && CIELabToCIELCH(&lab, lch);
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

int XYZToCIELCH(const cmsCIEXYZ* xyz, int io, cmsCIELCh* lch)
{
    cmsCIELab lab;
    return XYZToCIELab(xyz, io, &lab) && CIELabToCIELCH(&lab, lch);
}

int LabToXYZ(const cmsCIELab* lab, int io, cmsCIEXYZ* xyz)
{
    cmsCIEXYZ white;
    if (!lab || !xyz || !ToXYZ(NULL, io, &white)) return 0;
    cmsLab2XYZ(&white, xyz, lab);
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

/* The 31 weights of a status and response; 0 for a response that the status does not have. */
static int Response(int status, int resp, double w[NW])
{
    const double *centre, *weight;
    int n = NHIFI;
    double sum = 0;
    if (status < StatusA || status > StatusTxp || !LoadData()) return 0;
    if (resp == VISUAL) {
        memcpy(w, Cmf[0][1], sizeof(double) * NW);
        return 1;
    }
    if (resp >= CYAN && resp <= YELLOW && status != StatusHiFi && status != StatusHexachrome) {
        const double* band = StatusBands[status == Spectral || status == SpectralX ? StatusT : status][resp - CYAN];
        for (int i = 0; i < NW; i++) w[i] = Triangle(Wavelen(i), band[0], band[1]);
        return 1;
    }
    if (status == StatusHiFi && resp >= HIFI_RED && resp <= HIFI_BLUE) {
        centre = HiFiCenter;
        weight = resp == HIFI_RED ? HiFiRed : resp == HIFI_GREEN ? HiFiGreen : HiFiBlue;
    } else if (status == StatusHexachrome && (resp == HEX_W1 || resp == HEX_W2)) {
        centre = HexCenter;
        weight = resp == HEX_W1 ? HexWeight1 : HexWeight2;
        n = NHEX;
    } else {
        return 0;
    }
    for (int i = 0; i < NW; i++) {
        w[i] = 0;
        for (int k = 0; k < n; k++) w[i] += centre[k] > 0 ? weight[k] * Triangle(Wavelen(i), centre[k], 20) : 0;
        sum += w[i];
    }
    return sum > 0;
}

static int CompareMaxima(const void* a, const void* b)
{
    double d = ((const MAXDENINFO*)b)->Value - ((const MAXDENINFO*)a)->Value;
    return (d > 0) - (d < 0);
}

/* Spectral density maxima, highest first; -1 for a reflectance that is not above 0. */
static int MaxDensityPoints(const double* r, MAXDENINFO out[NW])
{
    double d[NW];
    int n = 0;
    for (int i = 0; i < NW; i++) {
        if (!(r[i] > 0)) return -1;
        d[i] = -log10(r[i]);
    }
    /* A run of equal densities, both of whose neighbours are lower, is one maximum at its start. */
    for (int i = 0, j; i < NW; i = j + 1) {
        for (j = i; j + 1 < NW && d[j + 1] == d[i]; j++) {}
        if ((i == 0 || d[i - 1] < d[i]) && (j == NW - 1 || d[j + 1] < d[i])) out[n++] = (MAXDENINFO){ d[i], i };
    }
    qsort(out, n, sizeof *out, CompareMaxima);
    return n;
}

/* The reflectance index of the strongest maximum that the tolerances let through, or -1. */
static int ChooseBP(const double* r, const MAXDENINFO* infos, int n)
{
    double dmin = INFINITY;
    int best = -1;
    for (int i = 0; i < NW; i++) dmin = fmin(dmin, -log10(r[i]));
    for (int k = 0; k < n; k++) {
        double v = infos[k].Value;
        if (v >= SpectralXMinTolerance / 100 && (v - dmin) / v * 100 >= SpectralXChromaticCTolerance
            && (best < 0 || v > infos[best].Value))
            best = k;
    }
    return best < 0 ? -1 : infos[best].nReflIndex;
}

/* SpectralX: the density at the chosen wavelength of the band, weighted over its neighbours. */
static int SpectralXDensity(const double* r, const double* paper, const double w[NW], double* d, int* idx)
{
    MAXDENINFO peaks[NW];
    double sum = 0, psum = 0, norm = 0;
    int n = MaxDensityPoints(r, peaks), inband = 0;
    if (n < 0) return 0;
    for (int k = 0; k < n; k++)
        if (w[peaks[k].nReflIndex] > 0) peaks[inband++] = peaks[k];
    /* No maximum let through: the lowest reflectance in the band, as Spectral measures. */
    if ((*idx = ChooseBP(r, peaks, inband)) < 0)
        for (int i = 0; i < NW; i++)
            if (w[i] > 0 && (*idx < 0 || r[i] < r[*idx])) *idx = i;
    for (int k = -1; k <= 1; k++) {
        int j = *idx + k;
        if (j < 0 || j >= NW) continue;
        sum += SpectralXBandFactor[k + 1] * r[j];
        psum += SpectralXBandFactor[k + 1] * (paper ? paper[j] : 1.0);
        norm += SpectralXBandFactor[k + 1];
    }
    if (!(norm > 0 && sum > 0 && psum > 0)) return 0;
    *d = log10(psum / sum);
    return 1;
}

/* D = -log10(sum R W / sum W), or of the lowest reflectance in the band for Spectral. */
static int AbsDensity(const double* r, const double w[NW], int status, double* d)
{
    double sum = 0, norm = 0, min = INFINITY;
    for (int i = 0; i < NW; i++) {
        if (w[i] > 0) min = fmin(min, r[i]);
        sum += r[i] * w[i];
        norm += w[i];
    }
    double refl = status == Spectral ? min : sum / norm;
    if (!(refl > 0)) return 0;
    *d = -log10(refl);
    return 1;
}

/* The density less the paper's; a null paper gives the absolute density. */
static int Density(const double* r, const double* paper, int status, int resp, double* d)
{
    double w[NW], p = 0;
    int idx;
    if (!r || !Response(status, resp, w)) return 0;
    if (status == SpectralX) return SpectralXDensity(r, paper, w, d, &idx);
    if (!AbsDensity(r, w, status, d) || (paper && !AbsDensity(paper, w, status, &p))) return 0;
    *d -= p;
    return 1;
}

int ReflToReflDensity(const double* r, int status, int filter, double* d) { return d && Density(r, NULL, status, filter, d); }

int ReflToDensity(const double* r, const double* paper, int status, int filter, double* d)
{
    return d && Density(r, paper, status, filter, d);
}

/* VISUAL_RESPONSE for an achromatic colour, else the C, M or Y filter with the highest density. */
int DetermineDensityResponse(const double* r, int status, const double* paper)
{
    cmsCIELab lab;
    double best = -INFINITY, d;
    int resp = INVALID_RESPONSE;
    if (!ToLab(r, D50_2, &lab)) return INVALID_RESPONSE;
    if (!Chromatic(&lab)) return VISUAL;
    for (int f = CYAN; f <= YELLOW; f++) {
        if (!Density(r, paper, status, f, &d)) return INVALID_RESPONSE;
        if (d > best) {
            best = d;
            resp = f;
        }
    }
    return resp;
}

int DensitytoIntegratedRefl(double den, int status, int filter, double* refl)
{
    double w[NW];
    if (!refl || !Response(status, filter, w)) return 0;
    *refl = pow(10, -den);
    return 1;
}

int GetNormalizedDensityWeights(int status, int resp, double* w, double* start, double* peak, double* end)
{
    double sum = 0;
    int first = -1, last = 0, top = 0;
    if (!w || !start || !peak || !end || !Response(status, resp, w)) return 0;
    for (int i = 0; i < NW; i++) sum += w[i];
    for (int i = 0; i < NW; i++) {
        w[i] /= sum;
        if (w[i] == 0) continue;
        if (first < 0) first = i;
        last = i;
        if (w[i] > w[top]) top = i;
    }
    *start = Wavelen(first);
    *peak = Wavelen(top);
    *end = Wavelen(last);
    return 1;
}

static void CopyIfGiven(double* to, const double* from, int n)
{
    if (to && from) memcpy(to, from, sizeof(double) * n);
}

void SetHiFiConstants(const double* centre, const double* red, const double* green, const double* blue)
{
    CopyIfGiven(HiFiCenter, centre, NHIFI);
    CopyIfGiven(HiFiRed, red, NHIFI);
    CopyIfGiven(HiFiGreen, green, NHIFI);
    CopyIfGiven(HiFiBlue, blue, NHIFI);
}

/* The getters take the address of each array (ref double[] in .NET). */
void GetHiFiConstants(double** centre, double** red, double** green, double** blue)
{
    CopyIfGiven(*centre, HiFiCenter, NHIFI);
    CopyIfGiven(*red, HiFiRed, NHIFI);
    CopyIfGiven(*green, HiFiGreen, NHIFI);
    CopyIfGiven(*blue, HiFiBlue, NHIFI);
}

void SetHexachromeConstants(const double* centre, const double* weight1, const double* weight2)
{
    CopyIfGiven(HexCenter, centre, NHEX);
    CopyIfGiven(HexWeight1, weight1, NHEX);
    CopyIfGiven(HexWeight2, weight2, NHEX);
}

void GetHexachromeConstants(double** centre, double** weight1, double** weight2)
{
    CopyIfGiven(*centre, HexCenter, NHEX);
    CopyIfGiven(*weight1, HexWeight1, NHEX);
    CopyIfGiven(*weight2, HexWeight2, NHEX);
}

void GetSpectralXConstants(double* minTol, double* chromaticTol, double* band0, double* band1, double* band2)
{
    *minTol = SpectralXMinTolerance;
    *chromaticTol = SpectralXChromaticCTolerance;
    *band0 = SpectralXBandFactor[0];
    *band1 = SpectralXBandFactor[1];
    *band2 = SpectralXBandFactor[2];
}

void SetSpectralXConstants(double minTol, double chromaticTol, double band0, double band1, double band2)
{
    SpectralXMinTolerance = minTol;
    SpectralXChromaticCTolerance = chromaticTol;
    SpectralXBandFactor[0] = band0;
    SpectralXBandFactor[1] = band1;
    SpectralXBandFactor[2] = band2;
}

/* The address of a MAXDENINFO array (ref in .NET) that gets n entries, zero past the last maximum. */
int FindMaxDensityPoints(const double* r, MAXDENINFO** infos, int n)
{
    MAXDENINFO peaks[NW];
    int count;
    if (!r || !infos || !*infos || n <= 0 || (count = MaxDensityPoints(r, peaks)) < 0) return 0;
    for (int k = 0; k < n; k++) (*infos)[k] = k < count ? peaks[k] : (MAXDENINFO){ 0, 0 };
    return 1;
}

int ChooseBPWavelen(const double* r, const MAXDENINFO* infos, int n)
{
    for (int i = 0; r && i < NW; i++)
        if (!(r[i] > 0)) return -1;
    return r && infos && n >= 0 ? ChooseBP(r, infos, n) : -1;
}

int CalculateSpectralXDensity(const double* r, const double* paper, int filter, double* d, int* idx)
{
    double w[NW];
    return r && d && idx && Response(SpectralX, filter, w) && SpectralXDensity(r, paper, w, d, idx);
}

/* The sample raised to the power k (R' = R^k) for which its density equals the standard's. */
int ColorAtEquivalentDensity(const double* std, const double* smp, int type, double* adj)
{
    int f = DetermineDensityResponse(std, type, NULL);
    double ds, dm, k = 1, tmp[NW];
    if (!smp || !adj || !Density(std, NULL, type, f, &ds) || !Density(smp, NULL, type, f, &dm) || ds <= 0) return 0;
    memcpy(tmp, smp, sizeof tmp);
    for (int it = 0; it < 100 && fabs(dm - ds) > 1e-12; it++) {
        if (dm <= 0) return 0;
        k *= ds / dm;
        for (int i = 0; i < NW; i++) tmp[i] = pow(smp[i], k);
        if (!Density(tmp, NULL, type, f, &dm)) return 0;
    }
    memcpy(adj, tmp, sizeof tmp);
    return 1;
}

/* Intercept of the least-squares line through (Status T density, polarised value) of R, G and B. */
int ReflToPolIntercept(const double* r, double red, double green, double blue, double* intercept)
{
    double x[3], y[3] = { red, green, blue }, mx = 0, my = 0, sxy = 0, sxx = 0;
    if (!intercept) return 0;
    for (int k = 0; k < 3; k++) {
        if (!Density(r, NULL, StatusT, CYAN + k, &x[k])) return 0;
        mx += x[k] / 3;
        my += y[k] / 3;
    }
    for (int k = 0; k < 3; k++) {
        sxy += (x[k] - mx) * (y[k] - my);
        sxx += (x[k] - mx) * (x[k] - mx);
    }
    if (sxx <= 0) return 0;
    *intercept = my - sxy / sxx * mx;
    return 1;
}

/* Murray-Davies dot area, with the compensation factor as the Yule-Nielsen n (1: Murray-Davies). */
int DensityToDotArea(double ds, double dt, double n, double* area)
{
    if (!area || n <= 0 || ds <= 0) return 0;
    *area = (1 - pow(10, -dt / n)) / (1 - pow(10, -ds / n)) * 100;
    return 1;
}

int DensityFromDotArea(double ds, double area, double n, double* dt)
{
    double t = 1 - area / 100 * (1 - pow(10, -ds / n));
    if (!dt || n <= 0 || ds <= 0 || t <= 0) return 0;
    *dt = -n * log10(t);
    return 1;
}

int ReflToDotArea(const double* solid, const double* tint, const double* paper, int status, int filter, double n, double* area)
{
    double ds, dt;
    return Density(solid, paper, status, filter, &ds) && Density(tint, paper, status, filter, &dt) && DensityToDotArea(ds, dt, n, area);
}

int ReflToDotGain(const double* solid, const double* tint, const double* paper, int status, int filter, double n, int screen, double* gain)
{
    if (!gain || !ReflToDotArea(solid, tint, paper, status, filter, n, gain)) return 0;
    *gain -= screen;
    return 1;
}

int DensityToPrintContrast(double ds, double dt, double* contrast)
{
    if (!contrast || ds == 0) return 0;
    *contrast = (ds - dt) / ds * 100;
    return 1;
}

int ReflToPrintContrast(const double* solid, const double* tint, const double* paper, int status, int filter, double* contrast)
{
    double ds, dt;
    return Density(solid, paper, status, filter, &ds) && Density(tint, paper, status, filter, &dt) && DensityToPrintContrast(ds, dt, contrast);
}

/* Preucil: (Dop - D of the ink under) / D of the ink over x 100. */
int DensityToTrap(double dop, double dover, double dunder, double* trap)
{
    if (!trap || dover == 0) return 0;
    *trap = (dop - dunder) / dover * 100;
    return 1;
}

int ReflToTrap(const double* top, const double* bottom, const double* overprint, const double* paper, int status, int filter, double* trap)
{
    double dover, dunder, dop;
    return Density(top, paper, status, filter, &dover) && Density(bottom, paper, status, filter, &dunder)
        && Density(overprint, paper, status, filter, &dop) && DensityToTrap(dop, dover, dunder, trap);
}

/* With H, M and L the highest, middle and lowest density: hue error (M - L) / (H - L), grayness L / H. */
int DensityToHueGray(double c, double m, double y, double* gray, double* hue)
{
    double h = fmax(c, fmax(m, y)), l = fmin(c, fmin(m, y)), mid = c + m + y - h - l;
    if (!gray || !hue || h <= 0) return 0;
    *hue = h > l ? (mid - l) / (h - l) * 100 : 0;
    *gray = l / h * 100;
    return 1;
}

int ReflToHueGray(const double* r, const double* paper, int status, double* gray, double* hue)
{
    double d[3];
    for (int k = 0; k < 3; k++)
        if (!Density(r, paper, status, CYAN + k, &d[k])) return 0;
    return DensityToHueGray(d[0], d[1], d[2], gray, hue);
}

/* The overprint of transparent inks: the product of their reflectances. */
int Combine3InkColors(const double* ink1, const double* ink2, const double* ink3, double* out)
{
    if (!ink1 || !ink2 || !out) return 0;
    for (int i = 0; i < NW; i++) out[i] = ink1[i] * ink2[i] * (ink3 ? ink3[i] : 1.0);
    return 1;
}

int CombineInkColors(const double* ink1, const double* ink2, double* out) { return Combine3InkColors(ink1, ink2, NULL, out); }

/* Spectral Neugebauer tint of 1 to 3 inks on the paper, Demichel weights, in the Yule-Nielsen form. */
static int Estimate(int n, const double* inks[3], const int* percent, const double* paper, double* out, double yn)
{
    if (n < 1 || n > 3 || !percent || !paper || !out) return 0;
    for (int k = 0; k < n; k++)
        if (!inks[k] || percent[k] < 0 || percent[k] > 100) return 0;
    for (int i = 0; i < NW; i++) {
        double sum = 0;
        /* Each subset of the inks is one Neugebauer primary: the paper times each ink relative to it. */
        for (int set = 0; set < 1 << n; set++) {
            double weight = 1, primary = paper[i];
            for (int k = 0; k < n; k++) {
                double a = percent[k] / 100.0;
                weight *= set & 1 << k ? a : 1 - a;
                if (set & 1 << k) primary = paper[i] > 0 ? primary * inks[k][i] / paper[i] : 0;
            }
            sum += weight * pow(primary, 1 / yn);
        }
        out[i] = pow(sum, yn);
    }
    return 1;
}

int EstimateReflsEx(int n, const double* ink0, const double* ink1, const double* ink2, const int* percent, const double* paper, double* out)
{
    const double* inks[3] = { ink0, ink1, ink2 };
    return Estimate(n, inks, percent, paper, out, 1);
}

int EstimateReflsExForBestVisualColor(int n, const double* ink0, const double* ink1, const double* ink2, const int* percent, const double* paper, double* out)
{
    const double* inks[3] = { ink0, ink1, ink2 };
    return Estimate(n, inks, percent, paper, out, 2);
}
