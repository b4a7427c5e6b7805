/*
 * Converts between color representations for display: blackbody temperature to CIE XYZ and xyY,
 * xyY through XYZ to gamma-encoded sRGB, a visible wavelength to an approximate RGB, and XYZ back
 * to a correlated color temperature. ColorFromTemperature drives the main path. It samples
 * Planck's law every 5 nm from 380 to 780 nm, weights the samples with the color matching table to
 * get XYZ, and reduces that to chromaticity with luminance fixed at 1. It then converts back to
 * XYZ, applies the sRGB matrix and transfer curve, and scales so the largest channel is 255. The
 * reverse path uses CIE 1960 u,v coordinates and the paired tables uvt and rt, which must stay
 * index-aligned. The only shared state is the static tables, which these methods read but never
 * write; the helpers rewrite a someColor in place through ref.
 */
using System;
using System.Drawing;

namespace CSpectrumUtilities
{
    /// <summary>
    /// Provide functions for color conversions.
    /// </summary>
    public class CColorTools
    {
        /// <summary>
        /// Get the xyY color representation of a blackbody radiator at the given temperature.
        /// </summary>
        private static someColor xyYfromTemperature(double fTemp)
        {
            someColor colTemp = new someColor();

            // The XYZ result replaces the default value just created; XYZtoxyY then rewrites the
            // same struct in place, so after this pair val1 and val2 hold chromaticity x and y,
            // and val3 holds Y.
            colTemp = XYZfromTemperature(fTemp);
            XYZtoxyY(ref colTemp);

            return colTemp;
        }
        /// <summary>
        /// Get the XYZ color representation of a blackbody radiator at the given temperature.
        /// Chromaticity coordinates are based on the 1931 CIE 2 degree standard observer.
        /// </summary>
        public static someColor XYZfromTemperature(double fTemp)
        {
            // for some normalizing value 
            double normalVal1 = BlackBodyEnergy(380, fTemp);
            // The spectrum is sampled at its two ends and its middle. Dividing by the largest of
            // the three keeps the summed values near a fixed scale across temperatures. Because
            // xyY uses only ratios of X, Y and Z, this scale changes luminance but never
            // chromaticity.
            double normalVal2 = BlackBodyEnergy(580, fTemp);
            double normalVal3 = BlackBodyEnergy(780, fTemp);
            // For any positive temperature every sample is positive, so normalVal is positive and
            // the division inside the loop is defined.
            double normalVal = Math.Max(normalVal1, Math.Max(normalVal2, normalVal3));

            double CIEx = 0;            // x,y,z accumulator
            double CIEy = 0;
            double CIEz = 0;
            // nColor advances once per 5 nm step, so it stays equal to (wavelen - 380) / 5. The
            // loop visits 81 wavelengths, 380 through 780 inclusive, which matches the 81 rows of
            // the table. Changing the range or the step without changing the table would read past
            // its end or misalign the rows.
            int nColor = 0;             // Color matching array index
            // A step of 5 is exact in binary floating point, so the accumulated wavelen lands
            // exactly on 780 and the last row is included.
            for (double wavelen = 380; wavelen <= 780; wavelen += 5)
            {
                // Each term is a Riemann sum of energy times the matching function. The constant 5
                // nm width is left out because it scales X, Y and Z equally.
                double wlEnergy = BlackBodyEnergy(wavelen, fTemp) / normalVal;
                CIEx += wlEnergy * CIEModifiedColorMatchTableXYZ[nColor][0];
                CIEy += wlEnergy * CIEModifiedColorMatchTableXYZ[nColor][1];
                CIEz += wlEnergy * CIEModifiedColorMatchTableXYZ[nColor][2];
                nColor++;
            }

            // Here val1, val2 and val3 hold tristimulus X, Y and Z.
            someColor col;
            col.val1 = CIEx;
            col.val2 = CIEy;
            col.val3 = CIEz;

            return col;
        }
        /// <summary>
        /// Calculates the relative amount of radiant energy emitted by a black body,
        /// given a temperature and the wavelength of light.
        /// </summary>
        public static double BlackBodyEnergy(double dWavelength, double dTemperature)
        {
            // dWavelength is in nm, convert to meters
            double dBlackbodyExponent;
            // Planck's law works in SI units, so a wavelength of 550 nm becomes 5.5e-7 m.
            double dWl = dWavelength * 1e-9;
            double dRadiatedEnergy;

            // This is the first radiation constant 2*pi*h*c^2, in W*m^2. Dividing it by lambda^5
            // gives spectral exitance per metre of wavelength, and callers use only ratios of that
            // value.
            double hc = 3.741831626167616e-16;
            // This is the second radiation constant h*c/k, in m*K, which forms the exponent c2 /
            // (lambda * T).
            double dExpConst = 0.014387863142323088;


            // The exponent shrinks as wavelength and temperature grow. At 580 nm and 6500 K it is
            // about 0.0143879 / (5.8e-7 * 6500), roughly 3.82, so exp(3.82) - 1 is about 44.5. A
            // temperature of zero makes the exponent infinite, and the result below then evaluates
            // to 0.
            dBlackbodyExponent = dExpConst / (dWl * dTemperature);
            dRadiatedEnergy = hc / (Math.Pow(dWl, 5) * (Math.Exp(dBlackbodyExponent) - 1));

            return dRadiatedEnergy;
        }
        /// <summary>
        /// Converts Tristimulus XYZ to xyY colors.
        /// </summary>
        /// <param name="col">Tristimulus color to convert</param>
        private static void XYZtoxyY(ref someColor col)
        {
            // For tristimulus values, x = X / (X+Y+Z), y = Y / (X+Y+Z), and luminance Y passes
            // through unchanged. That is why both y and Y start from val2.
            double x = col.val1, y = col.val2, Y = col.val2;
            // For the blackbody sums passed in by xyYfromTemperature this total is positive,
            // because every energy is positive and each table row has a positive entry.
            double z = col.val1 + col.val2 + col.val3;

            // Example: X=0.95, Y=1.0, Z=1.09 gives a sum of 3.04, so x is about 0.3125 and y about
            // 0.3289, with Y kept at 1.0.
            col.val1 = x / z;
            col.val2 = y / z;
            col.val3 = Y;
        }
        /// <summary>
        /// Converts xyY colors to Tristimulus XYZ.
        /// </summary>
        /// <param name="col">xyY color to convert</param>
        public static void xyYtoXYZ(ref someColor col)
        {
            double x, y, Y;

            // The inputs are copied first because the three fields are overwritten one after
            // another, and later formulas still need the original x and y.
            x = col.val1;
            y = col.val2;
            Y = col.val3;

            // Every formula below divides by y, so a zero y returns an all-zero color instead of
            // dividing by zero.
            if (col.val2 == 0.0)
            {
                col = new someColor();
                return;
            }

            // Give us predictable functionality when source xy is zero.
            col.val1 = x * Y / y;
            // The inverse of the xyY projection: X = x*Y/y and Z = (1-x-y)*Y/y, where 1-x-y is the
            // third chromaticity coordinate z. With x=0.3125, y=0.3289 and Y=1, this gives X about
            // 0.950 and Z about 1.090.
            col.val2 = Y;
            col.val3 = (1 - x - y) * Y / y;
        }
        /// <summary>
        /// Converts xyY colors to RGB
        /// </summary>
        /// <param name="col">xyY color to convert</param>
        private static void xyYtoRGB(ref someColor col)
        {
            // The order matters because XYZtoRGB expects tristimulus values. Passing it xyY
            // directly would feed chromaticity through the RGB matrix.
            xyYtoXYZ(ref col);
            XYZtoRGB(ref col);
        }
        /// <summary>
        /// Get an easily displayed RGB representation of the color of a Planckian radiator 
        /// at the specified temp in Kelvins.
        /// </summary>
        /// <param name="Temperature">Color temperature in Kelvins</param>
        public static Color ColorFromTemperature(double Temperature)
        {
            someColor col;
            col = xyYfromTemperature(Temperature);
            // Luminance is forced to 1 so every temperature gives a color of the same brightness,
            // and only the chromaticity from the blackbody curve is kept.
            col.val3 = 1.0;
            // After this call the color holds gamma-encoded sRGB channels, which can be negative
            // for chromaticities outside the sRGB gamut.
            xyYtoRGB(ref col);

            // Negative components are clamped to 0 and the largest component is scaled to 255,
            // keeping each within Color.FromArgb's 0..255 range.
            double maxVal = Math.Max(col.val1, Math.Max(col.val2, col.val3));
            return Color.FromArgb((int)(255 * Math.Max(0.0, col.val1) / maxVal), (int)(255 * Math.Max(0.0, col.val2) / maxVal), (int)(255 * Math.Max(0.0, col.val3) / maxVal));
        }
        /// <summary>
        /// Get an easily displayed RGB representation of the specified wavelength as reproduced on a typical computer monitor  
        /// </summary>
        /// <param name="wavelength">Wavelength in nanometers (nm)</param>
        public static Color ColorFromWavelength(int wavelength)
        {
            // Wavelengths outside the 380 to 780 nm range covered below return white instead of a
            // spectral color.
            if (wavelength > 780 || wavelength < 380)
            {
                return Color.White;
            }

            // The factor stays 1.0 from 420 through 700 nm and dims the two ends of the range. At
            // 400 nm it is 0.21 * 20 / 40 = 0.105, and it reaches 0 at both 380 and 780 nm.
            double factor = 1.0;

            // Rather than the average eye curve, adjust the brightness of colors for different wavelengths
            if (wavelength > 700)
            {
                factor = 0.21 * (780 - wavelength) / 80;
            }
            else if (wavelength < 420)
            {
                factor = 0.21 * (wavelength - 380) / 40;
            }

            // The fields are zeroed so the struct is definitely assigned before the branches
            // below.
            someColor textColorParts;
            textColorParts.val1 = 0;
            textColorParts.val2 = 0;
            textColorParts.val3 = 0;
            // Each range is a linear ramp between neighboring pure colors. The ranges share their
            // end points, and else-if takes the first match, so at 440 nm the first branch gives
            // (0, 0, 1) and the second would give the same. Example: 460 nm falls in the second
            // range, so green is 20 / 50 = 0.4 and blue is 1, giving RGB (0, 102, 255).
            if (wavelength >= 380 && wavelength <= 440)
            {
                // The minus sign makes red fall from 1 at 380 nm to 0 at 440 nm, leaving violet at
                // the short end.
                textColorParts.val1 = -(double)(wavelength - 440) / (440 - 380);
                textColorParts.val2 = 0.0;
                textColorParts.val3 = 1.0;

            }
            else if (wavelength >= 440 && wavelength <= 490)
            {
                textColorParts.val1 = 0.0;
                textColorParts.val2 = (double)(wavelength - 440) / (490 - 440);
                textColorParts.val3 = 1.0;
            }
            else if (wavelength >= 490 && wavelength <= 510)
            {
                textColorParts.val1 = 0.0;
                textColorParts.val2 = 1.0;
                // Blue falls from 1 at 490 nm to 0 at 510 nm while green stays full, so 500 nm
                // gives (0, 255, 127) after scaling.
                textColorParts.val3 = -(double)(wavelength - 510) / (510 - 490);
            }
            else if (wavelength >= 510 && wavelength <= 580)
            {
                textColorParts.val1 = (double)(wavelength - 510) / (580 - 510);
                textColorParts.val2 = 1.0;
                textColorParts.val3 = 0.0;
            }
            else if (wavelength >= 580 && wavelength <= 645)
            {
                textColorParts.val1 = 1.0;
                // Green falls from 1 at 580 nm to 0 at 645 nm while red stays full, moving from
                // yellow through orange to red.
                textColorParts.val2 = -(double)(wavelength - 645) / (645 - 580);
                textColorParts.val3 = 0.0;
            }
            else if (wavelength >= 645 && wavelength <= 780)
            {
                textColorParts.val1 = 1.0;
                textColorParts.val2 = 0.0;
                textColorParts.val3 = 0.0;
            }

            // Each channel is in 0..1 and the factor is at most 1, so after this multiply every
            // channel lies in 0..255. The integer casts below truncate, so 127.5 becomes 127.
            factor *= 255;
            textColorParts.val1 *= factor;
            textColorParts.val2 *= factor;
            textColorParts.val3 *= factor;

            return Color.FromArgb((int)textColorParts.val1, (int)textColorParts.val2, (int)textColorParts.val3);
        }
        /// <summary>
        /// Converts XYZ, with the white point's Y at 1, to sRGB. A linear matrix gives linear red,
        /// green and blue, and the sRGB transfer curve then encodes each channel in place. Channels
        /// are not clamped, so out-of-gamut colors leave this method negative or above 1, and
        /// ColorFromTemperature clamps them.
        /// </summary>
        private static void XYZtoRGB(ref someColor col)
        {
            // These rows form the standard XYZ-to-linear-sRGB matrix for the D65 white point. Each
            // output channel is a weighted sum of X, Y and Z, with negative weights that can push
            // a channel below zero.
            double oval1 = 3.24070846415681 * col.val1 - 1.5372591668668105 * col.val2 - 0.4985703912695685 * col.val3;
            double oval2 = -0.969257353104432 * col.val1 + 1.8759951569004292 * col.val2 + 0.041555549798501124 * col.val3;
            double oval3 = 0.05563507095221964 * col.val1 - 0.2039957973524973 * col.val2 + 1.0570695712583245 * col.val3;


            /* apply gamma correction */
            double gamma = 1.0 / 2.4;
            // Below the 0.0031308 threshold the curve is the linear segment 12.92*v. Negative
            // values also take this branch, which keeps Math.Pow away from negative bases, where
            // it would return NaN. Example: linear 0.5 becomes 1.055 * 0.5^(1/2.4) - 0.055, about
            // 0.735.
            if (oval1 <= 0.0031308)
                oval1 *= 12.92;
            else
                oval1 = 1.055 * Math.Pow(oval1, gamma) - 0.055;

            if (oval2 <= 0.0031308)
                oval2 *= 12.92;
            else
                oval2 = 1.055 * Math.Pow(oval2, gamma) - 0.055;

            if (oval3 <= 0.0031308)
                oval3 *= 12.92;
            else
                oval3 = 1.055 * Math.Pow(oval3, gamma) - 0.055;


            col.val1 = oval1;
            col.val2 = oval2;
            col.val3 = oval3;
        }
        /// <summary>
        /// Robertson's method for correlated color temperature. The color is mapped to CIE 1960
        /// u,v, the isotemperature lines in uvt are scanned for the pair whose signed distances to
        /// the point differ in sign, and the reciprocal temperatures of those lines are
        /// interpolated. It returns false for near-black input or when no bracketing pair is found,
        /// and fColorTemp is written only on success.
        /// </summary>
        public static bool ColorTemperatureFromXYZ(someColor col, ref double fColorTemp)
        {
            int i;
            bool bFound = false;
            double rt_inv;

            // Near-black input is rejected first because the u and v denominators below would then
            // be zero or close to it.
            if (col.val1 < 1e-10 && col.val2 < 1e-10 && col.val3 < 1e-10)
            {
                // Black
                return false;
            }
            // These are the CIE 1960 UCS coordinates u = 4X / (X + 15Y + 3Z) and v = 6Y / (X + 15Y
            // + 3Z), the space where the uvt lines are defined.
            double u = (4.0 * col.val1) /
                (col.val1 + 15.0 * col.val2 + 3.0 * col.val3);

            double v = (6.0 * col.val2) /
                (col.val1 + 15.0 * col.val2 + 3.0 * col.val3);

            double last_dt = 0.0;
            for (i = 0; i < uvt.Length; i++)
            {
                // dt is the signed vertical offset of (u, v) from the line through (u_i, v_i) with
                // slope t_i. Its sign tells which side of that isotemperature line the color lies
                // on.
                double dt = (v - uvt[i].v - uvt[i].t * (u - uvt[i].u));
                // The i > 0 guard skips the first entry, which has no earlier value to compare. A
                // change of sign between consecutive lines means the point lies between lines i-1
                // and i, which keeps i-1 valid below.
                if ((i > 0) && ((dt < 0.0 && last_dt >= 0.0) ||
                    (dt >= 0.0 && last_dt < 0.0)))
                {
                    bFound = true;
                    break;
                }
                last_dt = dt;
            }
            // Without a sign change across all 31 lines, the color lies outside the span the table
            // covers.
            if (!bFound)
                return false;

            double dt1, dt2;
            dt1 = last_dt;
            dt2 = v - uvt[i].v - uvt[i].t * (u - uvt[i].u);

            // Dividing by sqrt(1 + t^2) turns each vertical offset into a perpendicular distance
            // from its line, so the two distances are comparable.
            dt1 = dt1 / Math.Sqrt(1.0 + uvt[i - 1].t * uvt[i - 1].t);
            dt2 = dt2 / Math.Sqrt(1.0 + uvt[i].t * uvt[i].t);

            // The distances have opposite signs, so weight falls in 0..1 and marks where the
            // distance crosses zero. Example: dt1 = 0.002 and dt2 = -0.006 give 0.002 / 0.008 =
            // 0.25.
            double weight = dt1 / (dt1 - dt2);
            // Continuing the example, lines at 200e-6 and 225e-6 interpolate to 206.25e-6 per
            // kelvin, which gives about 4848 K. Interpolation happens in reciprocal temperature
            // because the table is evenly spaced in that quantity.
            rt_inv = LERP(rt[i - 1], rt[i], weight);
            double temprature = (1.0 / rt_inv);
            fColorTemp = temprature;

            return true;
        }
        /// <summary>
        /// One isotemperature line: the point (u, v) on the Planckian locus in CIE 1960
        /// coordinates, and t, the slope of the line through that point.
        /// </summary>
        private struct UVT
        {
            public UVT(Double x, Double y, Double z)
            {
                u = x;
                v = y;
                t = z;
            }
            public Double u, v, t;
        }
        /// <summary>
        /// A three-channel value whose meaning depends on the stage: X, Y, Z after
        /// XYZfromTemperature; x, y, Y after XYZtoxyY; and red, green, blue after XYZtoRGB.
        /// </summary>
        public struct someColor
        {
            public double val1, val2, val3;
        }

        /// <summary>
        /// Linear interpolation from a to b by fraction c: c = 0 gives a, c = 1 gives b, and c =
        /// 0.5 gives the midpoint.
        /// </summary>
        static double LERP(double a, double b, double c)
        {
            return (b - a) * c + a;
        }
        /// <summary>
        /// Each entry pairs with the rt entry at the same index. The slopes grow steeper down the
        /// list, and the scan in ColorTemperatureFromXYZ relies on this order to find a bracketing
        /// pair of neighbors.
        /// </summary>
        private static UVT[] uvt = new UVT[31]{
        new UVT (.18006, .26352, -.24341),	
	    new UVT (.18066, .26589, -.25479),	
	    new UVT (.18133, .26846, -.26876),	
	    new UVT (.18208, .27119, -.28539),	
	    new UVT (.18293, .27407, -.30470),	
	    new UVT (.18388, .27709, -.32675),	
	    new UVT (.18494, .28021, -.35156),	
	    new UVT (.18611, .28342, -.37915),	
	    new UVT (.18740, .28668, -.40955),	
	    new UVT (.18880, .28997, -.44278),	
	    new UVT (.19032, .29326, -.47888),	
	    new UVT (.19462, .30141, -.58204),	
	    new UVT (.19962, .30921, -.70471),	
	    new UVT (.20525, .31647, -.84901),	
	    new UVT (.21142, .32312, -1.0182),	
	    new UVT (.21807, .32909, -1.2168),	
	    new UVT (.22511, .33439, -1.4512),	
	    new UVT (.23247, .33904, -1.7298),	
	    new UVT (.24010, .34308, -2.0637),	
	    new UVT (.24792, .34655, -2.4681),
	    new UVT (.25591, .34951, -2.9641),
	    new UVT (.26400, .35200, -3.5814),
	    new UVT (.27218, .35407, -4.3633),
	    new UVT (.28039, .35577, -5.3762),
	    new UVT (.28863, .35714, -6.7262),
	    new UVT (.29685, .35823, -8.5955),
	    new UVT (.30505, .35907, -11.324),
	    new UVT (.31320, .35968, -15.628),
	    new UVT (.32129, .36011, -23.325),
	    new UVT (.32931, .36038, -40.77),
	    new UVT (.33724, .36051, -116.45)
        };
        /// <summary>
        /// Reciprocal temperatures in 1/K for the uvt lines, in the same order. For example,
        /// 100.0e-6 is 10000 K and 500.0e-6 is 2000 K. The first entry is double.Epsilon rather
        /// than zero.
        /// </summary>
        private static double[] rt = new double[31]{
        double.Epsilon,  10.0e-6,  20.0e-6,  30.0e-6,
	    40.0e-6,  50.0e-6,  60.0e-6,  70.0e-6,
	    80.0e-6,  90.0e-6, 100.0e-6, 125.0e-6,
	    150.0e-6, 175.0e-6, 200.0e-6, 225.0e-6,
	    250.0e-6, 275.0e-6, 300.0e-6, 325.0e-6,
	    350.0e-6, 375.0e-6, 400.0e-6, 425.0e-6,
	    450.0e-6, 475.0e-6, 500.0e-6, 525.0e-6,
	    550.0e-6, 575.0e-6, 600.0e-6
    };
        // Table of color matching functions CIE 1931 Standard 2-degree Observer 
        public static double[][] CIEOriginalColorMatchTableXYZ = new double[81][]{
            new double[3]{ 0.0013680 , 3.9000e-05,  6.450001e-03},
            new double[3]{ 0.0022360 , 6.4000e-05,  1.054999e-02},
            new double[3]{ 0.0042430 , 1.2000e-04,  2.005001e-02},
            new double[3]{ 0.0076500 , 2.1700e-04,  3.6210e-02},
            new double[3]{ 0.0143100 , 3.9600e-04,  6.785001e-02},
            new double[3]{ 0.0231900 , 6.4000e-04,  1.1020e-01},
            new double[3]{ 0.0435100 , 1.2100e-03,  2.0740e-01},
            new double[3]{ 0.0776300 , 2.1800e-03,  3.7130e-01},
            new double[3]{ 0.1343800 , 4.0000e-03,  6.4560e-01},
            new double[3]{ 0.2147700 , 7.3000e-03,  1.0390501},
            new double[3]{ 0.2839000 , 1.1600e-02,  1.3856000},
            new double[3]{ 0.3285000 , 1.6840e-02,  1.6229600},
            new double[3]{ 0.3482800 , 2.3000e-02,  1.7470600},
            new double[3]{ 0.3480600 , 2.9800e-02,  1.7826000},
            new double[3]{ 0.3362000 , 3.8000e-02,  1.7721100},
            new double[3]{ 0.3187000 , 4.8000e-02,  1.7441000},
            new double[3]{ 0.2908000 , 6.0000e-02,  1.6692000},
            new double[3]{ 0.2511000 , 7.3900e-02,  1.5281000},
            new double[3]{ 0.1953600 , 9.0980e-02,  1.2876400},
            new double[3]{ 0.1421000 , 0.1126000,  1.0419000},
            new double[3]{ 0.0956400 , 0.1390200,  0.8129501},
            new double[3]{ 0.05795001 , 0.1693000,  0.6162000},
            new double[3]{ 0.0320100 , 0.2080200,  0.4651800},
            new double[3]{ 0.0147000 , 0.2586000,  0.3533000},
            new double[3]{ 0.0049000 , 0.3230000,  0.2720000},
            new double[3]{ 0.0024000 , 0.4073000,  0.2123000},
            new double[3]{ 0.0093000 , 0.5030000,  0.1582000},
            new double[3]{ 0.0291000 , 0.6082000,  0.1117000},
            new double[3]{ 0.0632700 , 0.7100000,  0.07824999},
            new double[3]{ 0.1096000 , 0.7932000,  0.05725001},
            new double[3]{ 0.1655000 , 0.8620000,  0.0421600},
            new double[3]{ 0.2257499 , 0.9148501,  0.0298400},
            new double[3]{ 0.2904000 , 0.9540000,  0.0203000},
            new double[3]{ 0.3597000 , 0.9803000,  0.0134000},
            new double[3]{ 0.4334499 , 0.9949501,  0.008749999},
            new double[3]{ 0.5120501 , 1.0000000,  0.005749999},
            new double[3]{ 0.5945000 , 0.9950000,  0.0039000},
            new double[3]{ 0.6784000 , 0.9786000,  0.002749999},
            new double[3]{ 0.7621000 , 0.9520000,  0.0021000},
            new double[3]{ 0.8425000 , 0.9154000,  0.0018000},
            new double[3]{ 0.9163000 , 0.8700000,  0.001650001},
            new double[3]{ 0.9786000 , 0.8163000,  0.0014000},
            new double[3]{ 1.0263000 , 0.7570000,  0.0011000},
            new double[3]{ 1.0567000 , 0.6949000,  0.0010000},
            new double[3]{ 1.0622000 , 0.6310000,  0.0008000},
            new double[3]{ 1.0456000 , 0.5668000,  0.0006000},
            new double[3]{ 1.0026000 , 0.5030000,  0.0003400},
            new double[3]{ 0.9384000 , 0.4412000,  0.0002400},
            new double[3]{ 0.8544499 , 0.3810000,  0.0001900},
            new double[3]{ 0.7514000 , 0.3210000,  0.0001000},
            new double[3]{ 0.6424000 , 0.2650000,  4.999999e-05},
            new double[3]{ 0.5419000 , 0.2170000,  0.0000300},
            new double[3]{ 0.4479000 , 0.1750000,  0.0000200},
            new double[3]{ 0.3608000 , 0.1382000,  0.0000100},
            new double[3]{ 0.2835000 , 0.1070000,  0.0000000},
            new double[3]{ 0.2187000 , 0.0816000,  0.0000000},
            new double[3]{ 0.1649000 , 0.0610000,  0.0000000},
            new double[3]{ 0.1212000 , 0.0445800,  0.0000000},
            new double[3]{ 0.0874000 , 0.0320000,  0.0000000},
            new double[3]{ 0.0636000 , 0.0232000,  0.0000000},
            new double[3]{ 0.0467700 , 0.0170000,  0.0000000},
            new double[3]{ 0.0329000 , 0.0119200,  0.0000000},
            new double[3]{ 0.0227000 , 0.0082100,  0.0000000},
            new double[3]{ 0.0158400 , 0.0057230,  0.0000000},
            new double[3]{ 0.01135916 ,0.0041020,  0.0000000},
            new double[3]{ 0.008110916 ,0.0029290,  0.0000000},
            new double[3]{ 0.005790346 ,0.0020910,  0.0000000},
            new double[3]{ 0.004109457 ,0.0014840,  0.0000000},
            new double[3]{ 0.002899327 ,0.0010470,  0.0000000},
            new double[3]{ 0.00204919 ,0.0007400,  0.0000000},
            new double[3]{ 0.001439971 ,0.0005200,  0.0000000},
            new double[3]{ 0.0009999493 ,0.0003611,  0.0000000},
            new double[3]{ 0.0006900786 ,0.0002492,  0.0000000},
            new double[3]{ 0.0004760213 ,0.0001719,  0.0000000},
            new double[3]{ 0.0003323011 ,0.0001200,  0.0000000},
            new double[3]{ 0.0002348261 ,0.0000848,  0.0000000},
            new double[3]{ 0.0001661505 ,0.0000600,  0.0000000},
            new double[3]{ 0.000117413 ,0.0000424,  0.0000000},
            new double[3]{ 8.307527e-05 ,0.0000300,  0.0000000},
            new double[3]{ 5.870652e-05 ,0.0000212,  0.0000000},
            new double[3]{ 4.150994e-05 ,1.499e-05,  0.0000000}
        };
        /// <summary>
        /// This is the table XYZfromTemperature reads. It has 81 rows at 5 nm steps from 380 to 780
        /// nm, so the row for wavelength w is (w - 380) / 5, and the columns are x-bar, y-bar and
        /// z-bar. Row 35, at 555 nm, holds the peak y-bar of 1.0.
        /// </summary>
        public static double[][] CIEModifiedColorMatchTableXYZ = new double[81][]{
            new double[3]{ 0.0013680 , 3.9000e-05,  6.450001e-03},
            new double[3]{ 0.0022360 , 6.4000e-05,  1.054999e-02},
            new double[3]{ 0.0042430 , 1.2000e-04,  2.005001e-02},
            new double[3]{ 0.0076500 , 2.1700e-04,  3.6210e-02},
            new double[3]{ 0.0143100 , 3.9600e-04,  6.785001e-02},
            new double[3]{ 0.0231900 , 6.4000e-04,  1.1020e-01},
            new double[3]{ 0.0435100 , 1.2100e-03,  2.0740e-01},
            new double[3]{ 0.0776300 , 2.1800e-03,  3.7130e-01},
            new double[3]{ 0.1343800 , 4.0000e-03,  6.4560e-01},
            new double[3]{ 0.2147700 , 7.3000e-03,  1.0390501},
            new double[3]{ 0.2839000 , 1.1600e-02,  1.3856000},
            new double[3]{ 0.3285000 , 1.6840e-02,  1.6229600},
            new double[3]{ 0.3482800 , 2.3000e-02,  1.7470600},
            new double[3]{ 0.3480600 , 2.9800e-02,  1.7826000},
            new double[3]{ 0.3362000 , 3.8000e-02,  1.7721100},
            new double[3]{ 0.3187000 , 4.8000e-02,  1.7441000},
            new double[3]{ 0.2908000 , 6.0000e-02,  1.6692000},
            new double[3]{ 0.2511000 , 7.3900e-02,  1.5281000},
            new double[3]{ 0.1953600 , 9.0980e-02,  1.2876400},
            new double[3]{ 0.1421000 , 0.1126000,  1.0419000},
            new double[3]{ 0.0956400 , 0.1390200,  0.8129501},
            new double[3]{ 0.05795001 , 0.1693000,  0.6162000},
            new double[3]{ 0.0320100 , 0.2080200,  0.4651800},
            new double[3]{ 0.0147000 , 0.2586000,  0.3533000},
            new double[3]{ 0.0049000 , 0.3230000,  0.2720000},
            new double[3]{ 0.0024000 , 0.4073000,  0.2123000},
            new double[3]{ 0.0093000 , 0.5030000,  0.1582000},
            new double[3]{ 0.0291000 , 0.6082000,  0.1117000},
            new double[3]{ 0.0632700 , 0.7100000,  0.07824999},
            new double[3]{ 0.1096000 , 0.7932000,  0.05725001},
            new double[3]{ 0.1655000 , 0.8620000,  0.0421600},
            new double[3]{ 0.2257499 , 0.9148501,  0.0298400},
            new double[3]{ 0.2904000 , 0.9540000,  0.0203000},
            new double[3]{ 0.3597000 , 0.9803000,  0.0134000},
            new double[3]{ 0.4334499 , 0.9949501,  0.008749999},
            new double[3]{ 0.5120501 , 1.0000000,  0.005749999},
            new double[3]{ 0.5945000 , 0.9950000,  0.0039000},
            new double[3]{ 0.6784000 , 0.9786000,  0.002749999},
            new double[3]{ 0.7621000 , 0.9520000,  0.0021000},
            new double[3]{ 0.8425000 , 0.9154000,  0.0018000},
            new double[3]{ 0.9163000 , 0.8700000,  0.001650001},
            new double[3]{ 0.9786000 , 0.8163000,  0.0014000},
            new double[3]{ 1.0263000 , 0.7570000,  0.0011000},
            new double[3]{ 1.0567000 , 0.6949000,  0.0010000},
            new double[3]{ 1.0622000 , 0.6310000,  0.0008000},
            new double[3]{ 1.0456000 , 0.5668000,  0.0006000},
            new double[3]{ 1.0026000 , 0.5030000,  0.0003400},
            new double[3]{ 0.9384000 , 0.4412000,  0.0002400},
            new double[3]{ 0.8544499 , 0.3810000,  0.0001900},
            new double[3]{ 0.7514000 , 0.3210000,  0.0001000},
            new double[3]{ 0.6424000 , 0.2650000,  4.999999e-05},
            new double[3]{ 0.5419000 , 0.2170000,  0.0000300},
            new double[3]{ 0.4479000 , 0.1750000,  0.0000200},
            new double[3]{ 0.3608000 , 0.1382000,  0.0000100},
            new double[3]{ 0.2835000 , 0.1070000,  0.0000000},
            new double[3]{ 0.2187000 , 0.0816000,  0.0000000},
            new double[3]{ 0.1649000 , 0.0610000,  0.0000000},
            new double[3]{ 0.1212000 , 0.0445800,  0.0000000},
            new double[3]{ 0.0874000 , 0.0320000,  0.0000000},
            new double[3]{ 0.0636000 , 0.0232000,  0.0000000},
            new double[3]{ 0.0467700 , 0.0170000,  0.0000000},
            new double[3]{ 0.0329000 , 0.0119200,  0.0000000},
            new double[3]{ 0.0227000 , 0.0082100,  0.0000000},
            new double[3]{ 0.0158400 , 0.0057230,  0.0000000},
            new double[3]{ 0.01135916 , 0.0041020,  0.0000000},
            new double[3]{ 0.008110916 , 0.0029290,  0.0000000},
            new double[3]{ 0.005790346 , 0.0020910,  0.0000000},
            new double[3]{ 0.004109457 , 0.0014840,  0.0000000},
            new double[3]{ 0.002899327 , 0.0010470,  0.0000000},
            new double[3]{ 0.00204919 , 0.0007400,  0.0000000},
            new double[3]{ 0.001439971 , 0.0005200,  0.0000000},
            new double[3]{ 0.0009999493 , 0.0003611,  0.0000000},
            new double[3]{ 0.0006900786 , 0.0002492,  0.0000000},
            new double[3]{ 0.0004760213 , 0.0001719,  0.0000000},
            new double[3]{ 0.0003323011 , 0.0001200,  0.0000000},
            new double[3]{ 0.0002348261 , 0.0000848,  0.0000000},
            new double[3]{ 0.0001661505 , 0.0000600,  0.0000000},
            new double[3]{ 0.000117413 , 0.0000424,  0.0000000},
            new double[3]{ 8.307527e-05 , 0.0000300,  0.0000000},
            new double[3]{ 5.870652e-05 , 0.0000212,  0.0000000},
            new double[3]{ 4.150994e-05 , 1.499e-05,  0.0000000}
        };
    }
}
