using CSpectrumUtilities.Resources;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System;
using static CSpectrumUtilities.CColorTools;
using System.Drawing;

namespace CSpectrumUtilities
{
    /// <summary>
    /// This class provides a container for spectrum data. With the functions of this class, a spectrum can created, changed and saved to a file or other spectrum owner.
    /// </summary>
    public class CSpectrum : IComparable<CSpectrum>
    {
        #region Member Data

        /// <summary>
        /// The list is kept sorted by the pair ordering after Add and AddRange, and holds at most
        /// 81 entries.
        /// </summary>
        private List<CSpectrumDataPair> m_SpectrumData;
        private string m_strName;
        private double m_dMaxIntensity;
        private int m_iID;
        private SpectrumType m_Type;

        #endregion Member Data

        #region Public Static Functions

        /// <summary>
        /// Provides the A-type standard spectrum, normalized to 380 at 100. this value is rounded for maximum compatibility.
        /// </summary>
        public static CSpectrumDataPair[] SpectrumAData = new CSpectrumDataPair[] { new CSpectrumDataPair(380, 9.7951), new CSpectrumDataPair(385, 10.8996), new CSpectrumDataPair(390, 12.0853), new CSpectrumDataPair(395, 13.3543), new CSpectrumDataPair(400, 14.708), new CSpectrumDataPair(405, 16.148), new CSpectrumDataPair(410, 17.6753), new CSpectrumDataPair(415, 19.2907), new CSpectrumDataPair(420, 20.995), new CSpectrumDataPair(425, 22.7883), new CSpectrumDataPair(430, 24.6709), new CSpectrumDataPair(435, 26.6425), new CSpectrumDataPair(440, 28.7027), new CSpectrumDataPair(445, 30.8508), new CSpectrumDataPair(450, 33.0859), new CSpectrumDataPair(455, 35.4068), new CSpectrumDataPair(460, 37.8121), new CSpectrumDataPair(465, 40.3002), new CSpectrumDataPair(470, 42.8693), new CSpectrumDataPair(475, 45.5174), new CSpectrumDataPair(480, 48.2423), new CSpectrumDataPair(485, 51.0418), new CSpectrumDataPair(490, 53.9132), new CSpectrumDataPair(495, 56.8539), new CSpectrumDataPair(500, 59.8611), new CSpectrumDataPair(505, 62.932), new CSpectrumDataPair(510, 66.0635), new CSpectrumDataPair(515, 69.2525), new CSpectrumDataPair(520, 72.4959), new CSpectrumDataPair(525, 75.7903), new CSpectrumDataPair(530, 79.1326), new CSpectrumDataPair(535, 82.5193), new CSpectrumDataPair(540, 85.947), new CSpectrumDataPair(545, 89.4124), new CSpectrumDataPair(550, 92.912), new CSpectrumDataPair(555, 96.4423), new CSpectrumDataPair(560, 100), new CSpectrumDataPair(565, 103.582), new CSpectrumDataPair(570, 107.184), new CSpectrumDataPair(575, 110.803), new CSpectrumDataPair(580, 114.436), new CSpectrumDataPair(585, 118.08), new CSpectrumDataPair(590, 121.731), new CSpectrumDataPair(595, 125.386), new CSpectrumDataPair(600, 129.043), new CSpectrumDataPair(605, 132.697), new CSpectrumDataPair(610, 136.346), new CSpectrumDataPair(615, 139.988), new CSpectrumDataPair(620, 143.618), new CSpectrumDataPair(625, 147.235), new CSpectrumDataPair(630, 150.836), new CSpectrumDataPair(635, 154.418), new CSpectrumDataPair(640, 157.979), new CSpectrumDataPair(645, 161.516), new CSpectrumDataPair(650, 165.028), new CSpectrumDataPair(655, 168.51), new CSpectrumDataPair(660, 171.963), new CSpectrumDataPair(665, 175.383), new CSpectrumDataPair(670, 178.769), new CSpectrumDataPair(675, 182.118), new CSpectrumDataPair(680, 185.429), new CSpectrumDataPair(685, 188.701), new CSpectrumDataPair(690, 191.931), new CSpectrumDataPair(695, 195.118), new CSpectrumDataPair(700, 198.261), new CSpectrumDataPair(705, 201.259), new CSpectrumDataPair(710, 204.409), new CSpectrumDataPair(715, 207.411), new CSpectrumDataPair(720, 210.365), new CSpectrumDataPair(725, 213.268), new CSpectrumDataPair(730, 216.12), new CSpectrumDataPair(735, 218.92), new CSpectrumDataPair(740, 221.67), new CSpectrumDataPair(745, 224.36), new CSpectrumDataPair(750, 227), new CSpectrumDataPair(755, 229.59), new CSpectrumDataPair(760, 232.13), new CSpectrumDataPair(765, 234.59), new CSpectrumDataPair(770, 237.01), new CSpectrumDataPair(775, 239.37), new CSpectrumDataPair(780, 241.68) };

        /// <summary>
        /// Provides the D65-type standard spectrum, normalized to 560 at 100. this value is rounded for maximum compatibility.
        /// </summary>
        public static CSpectrumDataPair[] SpectrumD65Data = new CSpectrumDataPair[] { new CSpectrumDataPair(380, 49.9755), new CSpectrumDataPair(385, 52.3118), new CSpectrumDataPair(390, 54.6482), new CSpectrumDataPair(395, 68.7015), new CSpectrumDataPair(400, 82.7549), new CSpectrumDataPair(405, 87.1204), new CSpectrumDataPair(410, 91.486), new CSpectrumDataPair(415, 92.4589), new CSpectrumDataPair(420, 93.4318), new CSpectrumDataPair(425, 90.057), new CSpectrumDataPair(430, 86.6823), new CSpectrumDataPair(435, 95.7736), new CSpectrumDataPair(440, 104.865), new CSpectrumDataPair(445, 110.936), new CSpectrumDataPair(450, 117.008), new CSpectrumDataPair(455, 117.41), new CSpectrumDataPair(460, 117.812), new CSpectrumDataPair(465, 116.336), new CSpectrumDataPair(470, 114.861), new CSpectrumDataPair(475, 115.392), new CSpectrumDataPair(480, 115.923), new CSpectrumDataPair(485, 112.367), new CSpectrumDataPair(490, 108.811), new CSpectrumDataPair(495, 109.082), new CSpectrumDataPair(500, 109.354), new CSpectrumDataPair(505, 108.578), new CSpectrumDataPair(510, 107.802), new CSpectrumDataPair(515, 106.296), new CSpectrumDataPair(520, 104.79), new CSpectrumDataPair(525, 106.239), new CSpectrumDataPair(530, 107.689), new CSpectrumDataPair(535, 106.047), new CSpectrumDataPair(540, 104.405), new CSpectrumDataPair(545, 104.225), new CSpectrumDataPair(550, 104.046), new CSpectrumDataPair(555, 102.023), new CSpectrumDataPair(560, 100), new CSpectrumDataPair(565, 98.1671), new CSpectrumDataPair(570, 96.3342), new CSpectrumDataPair(575, 96.0611), new CSpectrumDataPair(580, 95.788), new CSpectrumDataPair(585, 92.2368), new CSpectrumDataPair(590, 88.6856), new CSpectrumDataPair(595, 89.3459), new CSpectrumDataPair(600, 90.0062), new CSpectrumDataPair(605, 89.8026), new CSpectrumDataPair(610, 89.5991), new CSpectrumDataPair(615, 88.6489), new CSpectrumDataPair(620, 87.6987), new CSpectrumDataPair(625, 85.4936), new CSpectrumDataPair(630, 83.2996), new CSpectrumDataPair(635, 83.4939), new CSpectrumDataPair(640, 83.6992), new CSpectrumDataPair(645, 81.863), new CSpectrumDataPair(650, 80.0268), new CSpectrumDataPair(655, 80.1207), new CSpectrumDataPair(660, 80.2146), new CSpectrumDataPair(665, 81.2462), new CSpectrumDataPair(670, 82.2778), new CSpectrumDataPair(675, 80.281), new CSpectrumDataPair(680, 78.2842), new CSpectrumDataPair(685, 74.0027), new CSpectrumDataPair(690, 69.7215), new CSpectrumDataPair(695, 70.6652), new CSpectrumDataPair(700, 71.6091), new CSpectrumDataPair(705, 72.979), new CSpectrumDataPair(710, 74.349), new CSpectrumDataPair(715, 67.9765), new CSpectrumDataPair(720, 61.604), new CSpectrumDataPair(725, 65.7448), new CSpectrumDataPair(730, 69.8856), new CSpectrumDataPair(735, 72.4863), new CSpectrumDataPair(740, 75.087), new CSpectrumDataPair(745, 69.3398), new CSpectrumDataPair(750, 63.5927), new CSpectrumDataPair(755, 55.0054), new CSpectrumDataPair(760, 46.4182), new CSpectrumDataPair(765, 56.6118), new CSpectrumDataPair(770, 66.8054), new CSpectrumDataPair(775, 65.0941), new CSpectrumDataPair(780, 63.3828) };

        /// <summary>
        /// Provides a spectrum where wavelengths from 380 to 780 with size 5 are filled with the number one.
        /// </summary>
        public static CSpectrumDataPair[] SpectrumOneData = new CSpectrumDataPair[] { new CSpectrumDataPair(380, 1), new CSpectrumDataPair(385, 1), new CSpectrumDataPair(390, 1), new CSpectrumDataPair(395, 1), new CSpectrumDataPair(400, 1), new CSpectrumDataPair(405, 1), new CSpectrumDataPair(410, 1), new CSpectrumDataPair(415, 1), new CSpectrumDataPair(420, 1), new CSpectrumDataPair(425, 1), new CSpectrumDataPair(430, 1), new CSpectrumDataPair(435, 1), new CSpectrumDataPair(440, 1), new CSpectrumDataPair(445, 1), new CSpectrumDataPair(450, 1), new CSpectrumDataPair(455, 1), new CSpectrumDataPair(460, 1), new CSpectrumDataPair(465, 1), new CSpectrumDataPair(470, 1), new CSpectrumDataPair(475, 1), new CSpectrumDataPair(480, 1), new CSpectrumDataPair(485, 1), new CSpectrumDataPair(490, 1), new CSpectrumDataPair(495, 1), new CSpectrumDataPair(500, 1), new CSpectrumDataPair(505, 1), new CSpectrumDataPair(510, 1), new CSpectrumDataPair(515, 1), new CSpectrumDataPair(520, 1), new CSpectrumDataPair(525, 1), new CSpectrumDataPair(530, 1), new CSpectrumDataPair(535, 1), new CSpectrumDataPair(540, 1), new CSpectrumDataPair(545, 1), new CSpectrumDataPair(550, 1), new CSpectrumDataPair(555, 1), new CSpectrumDataPair(560, 1), new CSpectrumDataPair(565, 1), new CSpectrumDataPair(570, 1), new CSpectrumDataPair(575, 1), new CSpectrumDataPair(580, 1), new CSpectrumDataPair(585, 1), new CSpectrumDataPair(590, 1), new CSpectrumDataPair(595, 1), new CSpectrumDataPair(600, 1), new CSpectrumDataPair(605, 1), new CSpectrumDataPair(610, 1), new CSpectrumDataPair(615, 1), new CSpectrumDataPair(620, 1), new CSpectrumDataPair(625, 1), new CSpectrumDataPair(630, 1), new CSpectrumDataPair(635, 1), new CSpectrumDataPair(640, 1), new CSpectrumDataPair(645, 1), new CSpectrumDataPair(650, 1), new CSpectrumDataPair(655, 1), new CSpectrumDataPair(660, 1), new CSpectrumDataPair(665, 1), new CSpectrumDataPair(670, 1), new CSpectrumDataPair(675, 1), new CSpectrumDataPair(680, 1), new CSpectrumDataPair(685, 1), new CSpectrumDataPair(690, 1), new CSpectrumDataPair(695, 1), new CSpectrumDataPair(700, 1), new CSpectrumDataPair(705, 1), new CSpectrumDataPair(710, 1), new CSpectrumDataPair(715, 1), new CSpectrumDataPair(720, 1), new CSpectrumDataPair(725, 1), new CSpectrumDataPair(730, 1), new CSpectrumDataPair(735, 1), new CSpectrumDataPair(740, 1), new CSpectrumDataPair(745, 1), new CSpectrumDataPair(750, 1), new CSpectrumDataPair(755, 1), new CSpectrumDataPair(760, 1), new CSpectrumDataPair(765, 1), new CSpectrumDataPair(770, 1), new CSpectrumDataPair(775, 1), new CSpectrumDataPair(780, 1) };

        #endregion Public Static Functions

        #region Public Data

        /// <summary>
        /// Provides an event that is raised, if some value in the spectrum data has changed. Is not raised, if AddRange/Sort is called.
        /// </summary>
        public event SpectrumDataChangedEventHandler OnSpectrumDataChanged;

        public int DataPairCount
        {
            get { return m_SpectrumData.Count; }
        }

        /// <summary>
        /// Provides the norm spectrum, actually, this is a standard A50 spectrum.
        /// </summary>
        public static CSpectrum NormSpectrum
        {
            get
            {
                // A new instance is built on every call, so callers may change it freely.
                CSpectrum spectrum = new CSpectrum();
                spectrum.AddRange(Resource1.Norm);
                spectrum.Name = "Norm Spectrum";
                return spectrum;
            }
        }

        public string Name
        {
            get { return m_strName; }
            set
            {
                string str = m_strName;
                m_strName = value;
                // -2 in both fields marks a name change, raised only when the name really differs.
                // The other codes in this class are -1 for clear, -4 for ID, -8 for a spectrum
                // built from a colour temperature, -16 for a range add and -32 for a null
                // spectrum.
                if (OnSpectrumDataChanged != null && m_strName != str)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-2, -2));
            }
        }

        /// <summary>
        /// Provides an ID for the spectrum. This ID has to be unique in the context its used.
        /// </summary>
        public int ID
        {
            get { return m_iID; }
            set
            {
                m_iID = value;
                // Unlike Name, this raises the event even when the value is unchanged.
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-4, -4));
            }
        }

        public CSpectrumDataPair this[CSpectrumDataPair pair]
        {
            get
            {
                int idx = 0;
                idx = m_SpectrumData.IndexOf(pair);
                if (idx != -1)
                    return m_SpectrumData[idx];
                else
                    return null;
            }

            set
            {
                int idx = 0;
                idx = m_SpectrumData.IndexOf(pair);
                if (idx != -1)
                {
                    // The maximum only grows here. Overwriting a pair with a lower value leaves
                    // the old peak in m_dMaxIntensity.
                    m_dMaxIntensity = m_dMaxIntensity < value.Intensity ? value.Intensity : m_dMaxIntensity;
                    // The stored pair object is modified in place. If its wavelength changes, the
                    // list is not re-sorted.
                    m_SpectrumData[idx].Intensity = value.Intensity;
                    m_SpectrumData[idx].Wavelength = value.Wavelength;
                    if (OnSpectrumDataChanged != null)
                        OnSpectrumDataChanged(this, new SpectrumEventArgs(value.Wavelength, value.Intensity));
                }
                else if (m_SpectrumData.Count < 81)
                {
                    // Add enforces the cap, the duplicate check and the -1 rejection. When it
                    // accepts the pair it already notifies subscribers, and they are notified
                    // again just below.
                    Add(value);
                    m_SpectrumData.Sort();
                    if (OnSpectrumDataChanged != null)
                        OnSpectrumDataChanged(this, new SpectrumEventArgs(value.Wavelength, value.Intensity));
                }
            }
        }

        public CSpectrumDataPair this[int idx]
        {
            get
            {
                if (idx < 0 || idx >= m_SpectrumData.Count)
                    throw new ArgumentOutOfRangeException("idx", (object)idx, "This index is not in the range of the spectrumdata list");
                return m_SpectrumData[idx];
            }
            set
            {
                if (idx < 0 || idx >= m_SpectrumData.Count)
                    throw new ArgumentOutOfRangeException("idx", (object)idx, "This index is not in the range of the spectrumdata list");
                m_dMaxIntensity = m_dMaxIntensity < value.Intensity ? value.Intensity : m_dMaxIntensity;
                // The stored reference is replaced by value itself, without re-sorting. A changed
                // wavelength stays out of order until Sort or the next enumeration.
                m_SpectrumData[idx] = value;
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(value.Wavelength, value.Intensity));
            }
        }

        public CSpectrumDataPair this[int wave, double intens]
        {
            get
            {
                return this[new CSpectrumDataPair(wave, intens)];
            }
            set
            {
                this[new CSpectrumDataPair(wave, intens)] = value;
            }
        }

        public CSpectrumDataPair this[DataGridViewRow row]
        {
            get
            {
                int idx = 0;
                idx = m_SpectrumData.IndexOf(new CSpectrumDataPair(row));
                if (idx != -1)
                    return m_SpectrumData[idx];
                else
                    return null;
            }

            set
            {
                int idx = 0;
                idx = m_SpectrumData.IndexOf(new CSpectrumDataPair(row));
                if (idx != -1)
                {
                    m_dMaxIntensity = m_dMaxIntensity < value.Intensity ? value.Intensity : m_dMaxIntensity;
                    m_SpectrumData[idx].Intensity = value.Intensity;
                    m_SpectrumData[idx].Wavelength = value.Wavelength;
                    if (OnSpectrumDataChanged != null)
                        OnSpectrumDataChanged(this, new SpectrumEventArgs(value.Wavelength, value.Intensity));
                }
                else if (m_SpectrumData.Count < 81)
                {
                    Add(value);
                    m_SpectrumData.Sort();
                    if (OnSpectrumDataChanged != null)
                        OnSpectrumDataChanged(this, new SpectrumEventArgs(value.Wavelength, value.Intensity));
                }
            }
        }

        public SpectrumType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        #endregion Public Data

        #region Private Functions

        /// <summary>
        /// Provides a method for solving linear equation systems of pattern ax=b through gaussian division.
        /// </summary>
        /// <param name="A">Matrix a</param>
        /// <param name="b">Vector b</param>
        /// <param name="x">Vector x</param>
        private static void GaussElimination(double[][] A, double[] b, ref double[] x)
        {
            // The system size is fixed at 3, to match the 3x3 system built in
            // SpectrumFromColorTemperature. A and b are overwritten in place, and x must already
            // hold at least three elements. A zero pivot is not detected: the double division
            // yields infinity or NaN instead of throwing.
            int n = 3;
            int i, j;
            double dTemp;
            //Gauss elemination
            for (i = 0; i < n - 1; i++)
            {
                // Search for maximum in this column
                double dMax = Math.Abs(A[i][i]);
                int iMaxIndex = i;
                for (j = i + 1; j < n; j++)
                {
                    if (Math.Abs(A[j][i]) > dMax)
                    {
                        dMax = Math.Abs(A[j][i]);
                        iMaxIndex = j;
                    }
                }

                // swap maximum row with current row
                if (iMaxIndex != i)
                {
                    int k;

                    for (k = i; k < n; k++)
                    {
                        dTemp = A[i][k];
                        A[i][k] = A[iMaxIndex][k];
                        A[iMaxIndex][k] = dTemp;
                    }
                    dTemp = b[i];
                    b[i] = b[iMaxIndex];
                    b[iMaxIndex] = dTemp;
                }

                // Make all rows below this one 0 in current column
                dMax = A[i][i];
                for (j = i + 1; j < n; j++)
                {
                    // k starts at i + 1, so A[j][i] keeps its original value while row j and b[j]
                    // are reduced with it. Starting at i would zero the factor before b[j] uses
                    // it. The entries below the diagonal are left stale, which does no harm
                    // because back substitution reads only k > i.
                    int k;

                    // Make all rows below current this by adding it multiplied by the current factor.
                    for (k = i + 1; k < n; k++)
                        A[j][k] -= A[j][i] * A[i][k] / dMax;

                    // do the same with the result vector.
                    b[j] -= A[j][i] * b[i] / dMax;
                }
            }

            // backward insertion
            for (i = n - 1; i >= 0; --i)
            {
                int k;

                for (k = i + 1; k < n; k++)
                    b[i] -= A[i][k] * x[k];
                // Rows are solved from the bottom up, so every x[k] with k > i is already final
                // here.
                x[i] = b[i] / A[i][i];
            }
        }

        /// <summary>
        /// This Function creates a modified spectrum based on one spectrum with another spectrum as the vehicle of modification.
        /// The function multiplicates each intensity value of one spectrum with the intensity of the other spectrum.  <para />
        /// Usefull for calculating the CRI of a partially modified output spectrum of a solid state source,
        /// e.g. a LED with a filter and a remission spectrum.
        /// </summary>
        /// <param name="toModify">This spectrum will provide the intensity values of the returned spectrum.</param>
        /// <param name="emission">This is the media with modifies the emission spectrum.</param>
        /// <returns>Returns a new spectrum with the function described above. The size of the returned spectrum is based on toModify.DataPairCount.</returns>
        public static CSpectrum Multiplicate(CSpectrum toModify, CSpectrum emission)
        {
            // GetCopy copies every pair, so scaling the result leaves toModify untouched. The type
            // is not copied: the result is an emission spectrum.
            CSpectrum outSpectrum = toModify.GetCopy();
            for (int i = 0; i < outSpectrum.DataPairCount; i++)
            {
                // Pairs are matched by index, not by wavelength. Entries beyond emission's count
                // keep their original intensity.
                if (i < emission.DataPairCount)
                {
                    outSpectrum[i].Intensity *= emission[i].Intensity;
                }
            }
            return outSpectrum;
        }

        /// <summary>
        /// This is a Gaussian equal to 1 at the peak. The width is the distance between the points
        /// where it drops to exp(-0.5). Example: peak 550, width 100, at 600 nm gives exponent
        /// 2·50/100 = 1, so the result is e^-0.5 ≈ 0.607.
        /// </summary>
        private static double SpectrumBasisFunction(double dLambda, double dPeak, double dPeakWidth)
        {
            double exp = ((2D * (dLambda - dPeak)) / dPeakWidth);
            return Math.Exp(-0.5 * exp * exp);
        }

        #endregion Private Functions

        #region Public Functions

        /// <summary>
        /// Creates a spectrum with the given ID and name from a list of spectrumdatapairs.
        /// </summary>
        /// <param name="ID">The ID of the spectrum.</param>
        /// <param name="list">A list of spectrumdatapairs where each element is a L-Value-Pair.</param>
        /// <param name="Name">The name of the spectrum.</param>
        public CSpectrum(int ID, List<CSpectrumDataPair> list, string Name)
        {
            // The defaults are set before AddRange runs. Inside a constructor no handler can be
            // subscribed yet, so the -16 event reaches nobody.
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_iID = ID;
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// Creates a spectrum with the given ID and name from a list of splitted strings.
        /// </summary>
        /// <param name="ID">The ID of the spectrum.</param>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        /// <param name="Name">The name of the spectrum.</param>
        public CSpectrum(int ID, List<string[]> list, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_iID = ID;
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// Creates a spectrum with the given ID and name from a list of strings.
        /// </summary>
        /// <param name="ID">The ID of the spectrum.</param>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        /// <param name="Name">The name of the spectrum.</param>
        public CSpectrum(int ID, List<string> list, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_iID = ID;
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// Creates a spectrum with the given ID and name from an array of strings.
        /// </summary>
        /// <param name="ID">The ID of the spectrum.</param>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        /// <param name="Name">The name of the spectrum.</param>
        public CSpectrum(int ID, string[] list, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_iID = ID;
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// Creates a spectrum with the given ID and name from a data string.
        /// </summary>
        /// <param name="ID">The ID of the spectrum.</param>
        /// <param name="strData">A list of lm-values and potentially a y-axis value.</param>
        /// <param name="Name">The name of the spectrum.</param>
        public CSpectrum(int ID, string strData, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_iID = ID;
            m_strName = Name;
            AddRange(strData);
        }

        /// <summary>
        /// This function takes all given spectrumdatapairs in the list an converts them into a CSpectrum Instance.
        /// </summary>
        /// <param name="list">A list of spectrumdatapairs where each element is a L-Value-Pair.</param>
        public CSpectrum(List<CSpectrumDataPair> list, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// This function takes a list of splitted strings. These arrays containing a lm and potentially a value for the y-axis.
        /// </summary>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(List<string[]> list, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// This function takes a list of splitted strings. These arrays containing a lm and potentially a value for the y-axis.
        /// </summary>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(List<string> list, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// This function takes a list of strings. These strings containing a lm and potentially a value for the y-axis.
        /// </summary>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(string[] list, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_strName = Name;
            AddRange(list);
        }

        /// <summary>
        /// This function takes a string containing lm and potentially a value for the y-axis separated by a space symbol.
        /// </summary>
        /// <param name="strData">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(string strData, string Name)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            m_strName = Name;
            AddRange(strData);
        }

        /// <summary>
        /// This function takes all given spectrumdatapairs in the list an converts them into a CSpectrum Instance.
        /// </summary>
        /// <param name="list">A list of spectrumdatapairs where each element is a L-Value-Pair.</param>
        public CSpectrum(List<CSpectrumDataPair> list)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            AddRange(list);
        }

        /// <summary>
        /// This function takes a list of splitted strings. These arrays containing a lm and potentially a value for the y-axis.
        /// </summary>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(List<string[]> list)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            AddRange(list);
        }

        /// <summary>
        /// This function takes a list of splitted strings. These arrays containing a lm and potentially a value for the y-axis.
        /// </summary>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(List<string> list)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            AddRange(list);
        }
        /// <summary>
        /// Creates a CSpectrum from an array of values where värt value is an intensity value at wavelength 380 to 780.
        /// </summary>
        /// <param name="list">List containing an intensity value per Wavelength from 380 to 780.</param>
        public CSpectrum(double[] listIntensities)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            // This constructor bypasses Add. There is no 81-entry cap, no duplicate or -1 filter,
            // no maximum tracking and no event. Example: 81 values map to 380 through 780 nm.
            int wavelength = 380;
            for (int i = 0; i < listIntensities.Length; ++i) {
                m_SpectrumData.Add(new CSpectrumDataPair(wavelength, listIntensities[i]));
                wavelength += 5;
            }
        }

        /// <summary>
        /// This function takes a string containing lm and potentially a value for the y-axis separated by a space symbol.
        /// </summary>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(string strData)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            AddRange(strData);
        }

        /// <summary>
        /// This function takes a list of strings. These strings containing a lm and potentially a value for the y-axis.
        /// </summary>
        /// <param name="list">A list of lm-values and potentially a y-axis value.</param>
        public CSpectrum(string[] list)
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
            AddRange(list);
        }

        /// <summary>
        /// Creates an empty spectrum.
        /// </summary>
        public CSpectrum()
        {
            m_strName = "";
            m_iID = -1;
            m_Type = SpectrumType.EmissionSpectrum;
            m_SpectrumData = new List<CSpectrumDataPair>();
        }

        #region Serialization

        private void ConvertFile()
        {
            // Only lines starting with "E" are used. Field 1 names the output file in the working
            // directory, and fields 2 onward are written as intensities from 380 nm in 5 nm steps.
            string[] lines = Resource1.LightColors_en_gb.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            List<string[]> listLines = new List<string[]>();
            foreach (string line in lines)
            {
                if (line.StartsWith("E"))
                {
                    string[] tmp = line.Replace("\r", "").Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                    listLines.Add(tmp);
                }
            }
            foreach (string[] ret in listLines)
            {
                int wavelength = 380;
                StreamWriter writer = new StreamWriter(ret[1] + ".txt");
                for (int i = 2; i < ret.GetLength(0); ++i)
                {
                    writer.WriteLine(wavelength.ToString() + "\t" + ret[i].Trim());
                    wavelength += 5;
                }
                writer.Close();
                writer.Dispose();
            }
        }

        #endregion Serialization
        /// <summary>
        /// This function interpolates the data between two values in the datalist. It takes the Start and End-Value (380 to 780) and
        /// increments the Start-Value by 5.  <para />
        /// It reads the x-coordinates of Value 1 and Value 2 and takes the y-values of the two points.
        /// It then iterates in 5th-steps between the x-values of those points and draws arithmetic points onto the spectraldatalist.
        /// </summary>
        public CSpectrum Interpolate()
        {
            #region MEMBERS AND DATAPAIRLIST.
            int ENDVAL = 81;
            int STARTVAL = 380;
            int WAVELENGTH = 5;
            CSpectrum NuSpec = new CSpectrum();
            // The work is done on copies of the pairs, so this spectrum is never modified. The
            // result is a fresh spectrum with an empty name and ID -1.
            List<CSpectrumDataPair> helper = new List<CSpectrumDataPair>();
            foreach (CSpectrumDataPair pair in m_SpectrumData)
            {
                helper.Add(new CSpectrumDataPair(pair.Wavelength, pair.Intensity));
            }
            #endregion

            if (m_SpectrumData.Count < 1)
            {
                return NuSpec;
            }
            else
            {//Set interpolation data and position of point on spectrum.
                bool bNull = false;
                bool bLast = false;
                for (int i = 0; i < helper.Count; i++)
                {
                    if (helper[i].Wavelength == 380)
                        bNull = true;
                    if (helper[i].Wavelength == 780)
                        bLast = true;
                }

                // Missing ends are anchored with zero intensity. This guarantees at least two
                // entries, so helper[1] below exists, and every grid point from 380 to 780 lies
                // inside some segment.
                if (!bNull)
                    helper.Add(new CSpectrumDataPair(380, 0));
                if (!bLast)
                    helper.Add(new CSpectrumDataPair(780, 0));
                helper.Sort();

                for (int i = 0; i < ENDVAL; i++)
                {
                    //position of the point on the spectrum:
                    int dPos = STARTVAL + i * WAVELENGTH;

                    #region HEAVYPART
                    int dXstart = helper[0].Wavelength;
                    int dXend = helper[1].Wavelength;
                    double dYstart = helper[0].Intensity;
                    double dYend = helper[1].Intensity;

                    for (int j = 0; j < helper.Count - 1; j++)
                    {
                        // The scan keeps the last segment whose start lies below dPos, so the grid
                        // point falls in (start, end]. At dPos = 380 no start is below it, and the
                        // first segment from the defaults above is used.
                        if (helper[j].Wavelength < dPos)
                        {
                            dXstart = helper[j].Wavelength;
                            dXend = helper[j + 1].Wavelength;
                            dYstart = helper[j].Intensity;
                            dYend = helper[j + 1].Intensity;
                        }
                    }
                    #endregion

                    int diffX = dXend - dXstart;
                    double dIntensity;
                    //neighbouring values, no interpolation needed
                    if (diffX <= WAVELENGTH)
                    {
                        // Points no more than 5 nm apart are not blended. A grid point equal to
                        // the segment end takes the end value; any other point takes the start
                        // value.
                        dIntensity = dPos == dXend ? dYend : dYstart;
                        // Adding without sorting raises no events. The grid is produced in
                        // ascending order, so the result holds 81 sorted points.
                        NuSpec.Add(dPos, dIntensity, false);
                    }
                    else
                    {
                        // This is a linear blend. Example: (400, 10) and (420, 30) give 10 +
                        // (10/20)·20 = 20 at 410 nm.
                        int temp = dPos - dXstart;
                        dIntensity = (((double)temp / (double)diffX) * (dYend - dYstart) + dYstart);
                        NuSpec.Add(dPos, dIntensity, false);
                    }
                }
            }
            return NuSpec;
        }

        /// <summary>
        /// This function adds a new L-Value-Pair to the list.
        /// </summary>
        /// <param name="pair">A CSpectrumDataPair.</param>
        /// <returns>Returns true, if the pair was not in the list and has been added.</returns>
        public bool Add(CSpectrumDataPair pair)
        {
            return Add(pair, true);
        }

        /// <summary>
        /// This function adds a new L-Value-Pair to the list.
        /// </summary>
        /// <param name="pair">A CSpectrumDataPair.</param>
        /// <param name="bSort">False, if no sorting should be done (For example if AddRange is used, which sorts the list)</param>
        /// <returns>Returns true, if the pair was not in the list and has been added.</returns>
        public bool Add(CSpectrumDataPair pair, bool bSort)
        {
            bool bResult = false;
            // The list holds at most 81 pairs, the 5 nm grid from 380 to 780. Once it is full,
            // every further Add returns false.
            if (m_SpectrumData.Count >= 81)
                return bResult;
            else if (!m_SpectrumData.Contains(pair) && pair.Intensity != -1 && pair.Wavelength != -1 && m_SpectrumData.Count < 81)
            {
                // m_dMaxIntensity is a high-water mark. It rises here and in the indexers, and
                // only Clear resets it. Del, Scale and direct intensity writes never lower it,
                // which is why GetMaxIntensity rescans the list.
                if (pair.Intensity > m_dMaxIntensity)
                    m_dMaxIntensity = pair.Intensity;
                m_SpectrumData.Add(pair);
                if (bSort)
                    m_SpectrumData.Sort();
                bResult = true;
            }
            // The event is raised only on the sorting path. The AddRange overloads pass false and
            // raise one summary event after their own sort.
            if (bResult && OnSpectrumDataChanged != null && bSort)
                OnSpectrumDataChanged(this, new SpectrumEventArgs(pair.Wavelength, pair.Intensity));
            return bResult;
        }

        /// <summary>
        /// This function takes one string of two values, for example "380 43.2".value [0] is its own pair-wavelength and [1] is its own pair-intens. After it has converted both to doubles, the function checks if the conversion did not happen
        /// and creates a new CSpectrumDataPair instance, if the constraint is true.
        /// (If it the doubles are -1 which means if converting failed or the doubles i mean by the way are lower than (300 / 0))
        /// </summary>
        /// <param name="vals">A string with values pairs (separated by a tab-sign in a form like "380 10.0".</param>
        /// <returns>Returns true, if the given values are not already existent.</returns>
        public bool Add(string vals, bool bSort)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(vals);
            return Add(pair, bSort);
        }

        /// <summary>
        /// This function takes an array of strings which are in pattern: array[0] = lm-value and array[1] = y-value (those y-values are potentially existent).
        /// The array is split again based on their lm-description. It is split once again with their array[0] and array[1] area.It then checks their range.
        /// If it fails, the lm- and y-value mustn`t be in the range of the spectral datalist which means its out of vispersion. If its not failing, the array-pair adds
        /// a new CSpectrumDataPair at the end of the arraylist.
        /// </summary>
        /// <param name="vals">An string array in pattern array[0] = lm-value and array[1] = y-value.</param>
        /// <returns>Returns true, if given values are not already existent.</returns>
        public bool Add(string[] vals, bool bSort)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(vals);
            return Add(pair, bSort);
        }

        public bool Add(DataGridViewRow row, bool bSort)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(row);
            return Add(pair, bSort);
        }

        public bool Add(int wavelength, double intensity, bool bSort)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(wavelength, intensity);
            return Add(pair, bSort);
        }

        /// <summary>
        /// This function takes a list of spectrumdatapairs and sorts them into the list of spectrumdatapair. This values are at the end of the current values.
        /// </summary>
        /// <param name="list">A list of `L - Value-Pairs`.</param>
        /// <returns></returns>
        public int AddRange(List<CSpectrumDataPair> list)
        {
            // Duplicates, pairs carrying -1 and pairs beyond the 81-entry cap are skipped without
            // error. The -16 event carries the number actually added in its intensity slot.
            int count = 0;
            foreach (CSpectrumDataPair temp in list)
            {
                if (Add(temp, false))
                    ++count;
            }
            if (count > 0)
            {
                m_SpectrumData.Sort();
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-16, count));
            }

            return count;
        }

        /// <summary>
        /// This function takes a list of string arrays and sorts them into the list of spectrumdatapairs. This values are at the end of the current values.
        /// </summary>
        /// <param name="list">A list of arrays. The array is split in two parts array[0], array[1].</param>
        /// <returns>number of added items</returns>
        public int AddRange(List<string[]> list)
        {
            int count = 0;
            foreach (string[] temp in list)
            {
                if (Add(temp, false))
                    ++count;
            }
            if (count > 0)
            {
                m_SpectrumData.Sort();
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-16, count));
            }
            return count;
        }

        /// <summary>
        /// This function takes a array of strings and sorts them into the list of spectrumdatapairs. This values are at the end of the current values.
        /// </summary>
        /// <param name="list">A list strings. Each string contains a L-Value-Pair in pattern "else. " array[].</param>
        /// /// <returns>number of added items</returns>
        public int AddRange(string[] list)
        {
            int count = 0;
            foreach (string temp in list)
            {
                if (Add(temp, false))
                    ++count;
            }
            if (count > 0)
            {
                m_SpectrumData.Sort();
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-16, count));
            }
            return count;
        }

        /// <summary>
        /// This function takes a list of strings and sorts them into the list of spectrumdatapairs. This values are at the end of the current values.
        /// </summary>
        /// <param name="list">A list strings. Each string contains a L-Value-Pair in pattern "else. " array[].</param>
        /// /// <returns>number of added items</returns>
        public int AddRange(List<string> list)
        {
            int count = 0;
            foreach (string temp in list)
            {
                if (Add(temp, false))
                    ++count;
            }
            if (count > 0)
            {
                m_SpectrumData.Sort();
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-16, count));
            }
            return count;
        }

        /// <summary>
        /// Converts a string containing all needed value and converts them into CSpectrumDataPairs.
        /// </summary>
        /// <param name="StrData">The data string.</param>
        /// /// <returns>number of added items</returns>
        public int AddRange(string StrData)
        {
            // The text is split on "\n" only, and empty lines are dropped.
            string[] str = StrData.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            int count = 0;

            foreach (string temp in str)
            {
                if (Add(temp, false))
                    ++count;
            }
            if (count > 0)
            {
                m_SpectrumData.Sort();
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-16, count));
            }
            return count;
        }

        /// <summary>
        /// Deletes the spectrum data list and resets the maximum intensity.
        /// </summary>
        public void Clear()
        {
            // Clear is the only place where the running maximum goes back to 0.
            m_dMaxIntensity = 0;
            m_SpectrumData.Clear();
            if (OnSpectrumDataChanged != null)
                OnSpectrumDataChanged(this, new SpectrumEventArgs(-1, -1));
        }

        /// <summary>
        /// Calculates a CRI after the CIE-Standard 135/1-1999 between 1 and 100 (1 lowest, 100 highest).
        /// </summary>
        /// <returns>Returns the CRI or -1 if a error occurred.</returns>
        public int ColorRenderingIndex()
        {
            using (ColorRenderingCalculator calc = new ColorRenderingCalculator(this))
            {
                return calc.Calculate();
            }
        }

        /// <summary>
        /// Calculates the TCP of this spectrum.
        /// </summary>
        /// <returns>Returns the TCP or 0 for undefined.</returns>
        public double ColorTemperatureFromSpectrum()
        {
            // The spectrum is interpolated first because xyYfromSpectrum reads the match table by
            // position. The conversion to XYZ works in place through ref.
            someColor col = this.Interpolate().xyYfromSpectrum(true);
            xyYtoXYZ(ref col);
            double TCP = 0;
            // The temperature is rounded to whole kelvin. 0 stands for an undefined temperature.
            if (ColorTemperatureFromXYZ(col, ref TCP))
                return Math.Round(TCP, 0);
            return 0;
        }

        /// <summary>
        /// Provides an easy way to compare two CSpectrums. See CSpectrum.IsEqual.
        /// </summary>
        /// <param name="other">Some other CSpectrum.</param>
        /// <returns></returns>
        public int CompareTo(CSpectrum other)
        {
            // Only 0 or -1 is returned, so this reports equality rather than an order.
            if (this.IsEqual(other))
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Converts the CSpectrum instance into a ULD spectrum information.
        /// </summary>
        /// <returns>An ULD _Spectrum.</returns>
        public Landeno.Ralneren.UnifiedLuminaireData._SPECTRUM ConvertToULDSpectrum()
        {
            // The exported values always form the 81-point grid from 380 to 780 nm, whatever
            // points this spectrum holds.
            CSpectrum spec = Interpolate();
            Landeno.Ralneren.UnifiedLuminaireData._SPECTRUM Spectrum = new Landeno.Ralneren.UnifiedLuminaireData._SPECTRUM();
            Spectrum.ColorTemperature = spec.ColorTemperatureFromSpectrum();
            // The type is always written as LED, independent of m_Type.
            Spectrum.Type = Landeno.Ralneren.UnifiedLuminaireData.tagSpectrumType.SPECTRUMTYPE_LED;
            List<double> spectralvalues = new List<double>();
            for (int i = 0; i < spec.DataPairCount; i++)
            {
                spectralvalues.Add(spec[i].Intensity);
            }
            Spectrum.Values = spectralvalues.ToArray();
            return Spectrum;
        }

        public ULDValues ConvertToULDValues()
        {
            ULDValues retVals = new ULDValues();
            // These are the raw pairs in the current list order, without interpolation.
            retVals.m_iEntryCount = m_SpectrumData.Count;
            retVals.m_arriWavelengthes = new int[m_SpectrumData.Count];
            retVals.m_arrdIntensities = new double[m_SpectrumData.Count];
            for (int i = 0; i < m_SpectrumData.Count; i++)
            {
                retVals.m_arriWavelengthes[i] = m_SpectrumData[i].Wavelength;
                retVals.m_arrdIntensities[i] = m_SpectrumData[i].Intensity;
            }
            return retVals;
        }

        /// <summary>
        /// Calculates the spectrum of a black body radiator.
        /// </summary>
        /// <param name="colorTemperature">The color temperature of the black body in Kelvin.</param>
        public void CreateBlackBodySpectrum(double colorTemperature)
        {
            int wavelength = 5;
            // Only existing pairs are overwritten. An empty spectrum stays empty, since start and
            // end then default but the loop does not run.
            double start = m_SpectrumData.Count > 0 ? m_SpectrumData[0].Wavelength : 380;
            double end = m_SpectrumData.Count > 0 ? m_SpectrumData[m_SpectrumData.Count - 1].Wavelength : 780;
            double norm1 = BlackBodyEnergy(start, colorTemperature);
            double norm2 = BlackBodyEnergy(end, colorTemperature);
            // The curve is divided by the larger of the two end energies, so that end becomes 1.
            double norm = Math.Max(norm1, norm2);
            for (int i = 0; i < m_SpectrumData.Count; i++)
            {
                // The wavelength is computed as start + 5i rather than read from the pair. The
                // stored pairs are therefore assumed to lie on consecutive 5 nm steps.
                double result = BlackBodyEnergy(start + (i * wavelength), colorTemperature) / norm;
                m_SpectrumData[i].Intensity = result;
            }
        }

        /// <summary>
        /// Creates a daylight spectrum for the given color temperature.
        /// </summary>
        /// <param name="colorTemperature">Temperature in Kelvin.</param>
        public void CreateDaylightSpectrum(double colorTemperature)
        {
            // The temperature is clamped rather than rejected, so any input below 4000 K or above
            // 25000 K yields the spectrum of the nearest limit.
            if (colorTemperature < 4000)
                colorTemperature = 4000;
            if (colorTemperature > 25000)
                colorTemperature = 25000;

            m_Type = SpectrumType.EmissionSpectrum;

            double xD;
            // The locus formula switches at 7000 K. Example: at 6500 K, xD = -0.016776 + 0.070244
            // + 0.015248 + 0.244063 ≈ 0.31278.
            if (colorTemperature < 7000)
                xD = (-4.607e+009 / Math.Pow(colorTemperature, 3)) +
                     (2.9678e+006 / Math.Pow(colorTemperature, 2)) +
                     (99.11 / colorTemperature) + 0.244063;
            else
                xD = (-2.0064e+009 / Math.Pow(colorTemperature, 3)) +
                     (1.9018e+006 / Math.Pow(colorTemperature, 2)) +
                     (247.48 / colorTemperature) + 0.23704;

            // The shared sub-expression -3xD² + 2.87xD - 0.275 is the y chromaticity on the
            // daylight locus. Note that M2 is the weight applied to vals1 and M1 the weight
            // applied to vals2 in the loop below.
            double M2 = (-1.3515 - 1.7703 * xD + 5.9114 * (-3 * (xD * xD) + 2.87 * xD - 0.275)) / (0.0241 + 0.2562 * xD - 0.7341 * (-3 * (xD * xD) + 2.87 * xD - 0.275));
            double M1 = (0.03 - 31.4424 * xD + 30.0717 * (-3 * (xD * xD) + 2.87 * xD - 0.275)) / (0.0241 + 0.2562 * xD - 0.7341 * (-3 * (xD * xD) + 2.87 * xD - 0.275));

            //Daylight basis functions S0, S1 and S2 in steps of 10nm.
            double[] vals0 = { 63.4, 65.8, 94.8, 104.8, 105.9, 96.8, 113.9, 125.6, 125.5, 121.3, 121.3, 113.5, 113.1, 110.8, 106.5, 108.8, 105.3, 104.4, 100, 96, 95.1, 89.1, 90.5, 90.3, 88.4, 84, 85.1, 81.9, 82.6, 84.9, 81.3, 71.9, 74.3, 76.4, 63.3, 71.7, 77, 65.2, 47.7, 68.6, 65 };
            double[] vals1 = { 38.5, 35, 43.4, 46.3, 43.9, 37.1, 36.7, 35.9, 32.6, 27.9, 24.3, 20.1, 16.2, 13.2, 8.6, 6.1, 4.2, 1.9, 0, -1.6, -3.5, -3.5, -5.8, -7.2, -8.6, -9.5, -10.9, -10.7, -12, -14, -13.6, -12, -13.3, -12.9, -10.6, -11.6, -12.2, -10.2, -7.8, -11.2, -10.4 };
            double[] vals2 = { 2, 1.2, -1.1, -0.5, -0.7, -1.2, -2.6, -2.9, -2.8, -2.6, -2.6, -1.8, -1.5, -1.3, -1.2, -1, -0.5, -0.3, 0, 0.2, 0.5, 2.1, 3.2, 4.1, 4.7, 5.1, 6.7, 7.3, 8.6, 9.8, 10.2, 8.3, 9.6, 8.5, 7, 7.6, 8, 6.7, 5.2, 7.4, 6.8 };

            //Temperature  amplitude
            for (int i = 0; i < 41; i++)
            {
                // The basis tables are in 10 nm steps, so basis entry i is written to list index
                // 2i. Indices 0 to 80 are written, which is 380 to 780 nm on a 5 nm grid. The list
                // must already hold that grid, for example from MakeNullSpectrum, or the writes
                // throw.
                double dIntensity = vals0[i] + M2 * vals1[i] + M1 * vals2[i];
                m_SpectrumData[i * 2].Intensity = dIntensity;
            }

            // The odd indices fall between two 10 nm samples and get their mean. This step reads
            // index i + 1, so the list must have an odd count such as 81. No change event is
            // raised and the running maximum is not updated.
            for (int i = 1; i < m_SpectrumData.Count; i += 2)
            {
                m_SpectrumData[i].Intensity = (m_SpectrumData[i - 1].Intensity + m_SpectrumData[i + 1].Intensity) / 2;
            }
        }

        /// <summary>
        /// Deletes a CSpectrumDataPair from the list.
        /// </summary>
        /// <param name="pair">The pair which should be deleted.</param>
        /// <returns>Returns true, if the given value was deleted.</returns>
        public bool Del(CSpectrumDataPair pair)
        {
            return Del(pair, true);
        }

        /// <summary>
        /// Deletes a CSpectrumDataPair from the list.
        /// </summary>
        /// <param name="values">The pair which should be deleted (In the form: "Wavelength Intensity").</param>
        /// <returns>Returns true, if the given value was deleted.</returns>
        public bool Del(string vals)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(vals);
            return Del(pair);
        }

        public bool Del(DataGridViewRow row)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(row);
            return Del(pair);
        }

        /// <summary>
        /// Deletes a CSpectrumDataPair from the list.
        /// </summary>
        /// <param name="values">The pair which should be deleted (In the form: string[] vals; vals[0]=wavelength; vals[1]=intensity;).</param>
        /// <returns>Returns true, if the given value was deleted.</returns>
        public bool Del(string[] vals)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(vals);
            return Del(pair);
        }

        /// <summary>
        /// Deletes a CSpectrumDataPair from the list.
        /// </summary>
        /// <param name="pair">The pair which should be deleted.</param>
        /// <returns>Returns true, if the given value was deleted.</returns>
        public bool Del(CSpectrumDataPair pair, bool bRaiseEvent)
        {
            // Removal relies on the pair's own equality. The parameterless overloads raise the
            // event.
            bool bResult = m_SpectrumData.Remove(pair);
            if (bResult && OnSpectrumDataChanged != null && bRaiseEvent)
                OnSpectrumDataChanged(this, new SpectrumEventArgs(pair.Wavelength, pair.Intensity));
            return bResult;
        }

        /// <summary>
        /// Deletes a CSpectrumDataPair from the list.
        /// </summary>
        /// <param name="wavelength">The wavelength</param>
        /// <param name="intensity">The intensity.</param>
        /// <returns>Returns true, if the given value was deleted.</returns>
        public bool Del(int wavelength, double intensity)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(wavelength, intensity);
            return Del(pair);
        }

        public bool Del(string vals, bool bRaiseEvent)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(vals);
            return Del(pair, bRaiseEvent);
        }

        public bool Del(DataGridViewRow row, bool bRaiseEvent)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(row);
            return Del(pair, bRaiseEvent);
        }

        public bool Del(string[] vals, bool bRaiseEvent)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(vals);
            return Del(pair, bRaiseEvent);
        }

        /// <summary>
        /// Deletes a CSpectrumDataPair from the list.
        /// </summary>
        /// <param name="wavelength">The wavelength</param>
        /// <param name="intensity">The intensity.</param>
        /// <returns>Returns true, if the given value was deleted.</returns>
        public bool Del(int wavelength, double intensity, bool bRaiseEvent)
        {
            CSpectrumDataPair pair = new CSpectrumDataPair(wavelength, intensity);
            return Del(pair, bRaiseEvent);
        }

        public CSpectrum GetCopy()
        {
            // The new instance has no subscribers, so the ID setter's event goes nowhere. The
            // pairs are copied one by one, so the copy and the original never share pair objects.
            CSpectrum spectrum = new CSpectrum();
            spectrum.ID = this.ID;
            spectrum.m_dMaxIntensity = this.m_dMaxIntensity;
            spectrum.m_iID = this.m_iID;
            spectrum.m_strName = this.m_strName;
            spectrum.m_SpectrumData = new List<CSpectrumDataPair>();
            foreach (CSpectrumDataPair pair in m_SpectrumData)
            {
                CSpectrumDataPair newPair = new CSpectrumDataPair();
                newPair.Intensity = pair.Intensity;
                newPair.Wavelength = pair.Wavelength;
                spectrum.m_SpectrumData.Add(newPair);
            }
            return spectrum;
        }

        public int GetIdx(CSpectrumDataPair pair)
        {
            return m_SpectrumData.IndexOf(pair);
        }

        public int GetIdx(int wavelength, double intensity)
        {
            return GetIdx(new CSpectrumDataPair(wavelength, intensity));
        }

        /// <summary>
        /// Provides the highest found intensity value.
        /// </summary>
        /// <returns>The highest found intensity value.</returns>
        public double GetMaxIntensity()
        {
            // The scan starts at 0, so an empty or all-negative spectrum reports 0.
            double retVal = 0;
            for (int i = 0; i < m_SpectrumData.Count; i++)
            {
                CSpectrumDataPair pair = m_SpectrumData[i];
                retVal = retVal < pair.Intensity ? pair.Intensity : retVal;
            }
            return retVal;
        }

        /// <summary>
        /// Provides information if this spectrumdatalist is empty.
        /// </summary>
        /// <returns>Returns true, if there is no element in the spectrumdatalist.</returns>
        public bool IsEmpty()
        {
            if ((m_SpectrumData.Count) != 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Checks if this spectrum is equal to another spectrum by comparing their names and SpectrumData pairs.
        /// </summary>
        /// <param name="other">The other spectrum.</param>
        /// <returns>Returns true, if this spectrum equals the other spectrum.</returns>
        public bool IsEqual(CSpectrum other)
        {
            // Names must match, and every pair of this spectrum must occur in other. Extra pairs
            // in other are ignored, so a.IsEqual(b) can be true while b.IsEqual(a) is false. A
            // null argument throws.
            if (this.m_strName == other.m_strName)
            {
                int found = 0;
                foreach (CSpectrumDataPair pair in this.m_SpectrumData)
                {
                    if (!other.m_SpectrumData.Contains(pair))
                        break;
                    found++;
                }
                if (found == m_SpectrumData.Count)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Loads a given spectrum file.
        /// </summary>
        /// <param name="path">The file path where the spectrum is located.</param>
        /// <returns>Returns true, if the file was found and loaded without any errors.</returns>
        public bool LoadFromFile(string path)
        {
            bool bResult = false;
            // The spectrum is cleared and renamed before the file check. A missing file therefore
            // leaves it empty with an empty name, and two change events have already been raised.
            this.Clear();
            Name = "";
            if (File.Exists(path))
            {
                StreamReader file = new StreamReader(path);
                string strText = file.ReadToEnd();
                // Line breaks become '#' and carriage returns are removed, so LF and CRLF files
                // split alike. A literal '#' in the file also starts a new line.
                strText = strText.Replace("\n", "#").Replace("\r", "");
                string[] values = strText.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                this.AddRange(values);
                Name = System.IO.Path.GetFileNameWithoutExtension(path);
                file.Close();
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// The normal spectrum based on the resource value. The true norm spectrum can be obtained through CSpectrum.NormSpectrum which returns the same spectrum whenever called. Uses the statically included Spectrum data.
        /// </summary>
        public void MakeNormSpectrum()
        {
            this.Clear();
            this.AddRange(Resource1.Norm);
        }

        /// <summary>
        /// Creates spectrum object, where each wavelength from 380nm to 780 with a Step of 5 is initialized with 0.
        /// </summary>
        public void MakeNullSpectrum()
        {
            this.Clear();
            // The list is filled directly after Clear, giving exactly 81 zero pairs. A single -32
            // event follows.
            for (int i = 380; i <= 780; i += 5)
            {
                m_SpectrumData.Add(new CSpectrumDataPair(i, 0));
            }
            if (OnSpectrumDataChanged != null)
                OnSpectrumDataChanged(this, new SpectrumEventArgs(-32, -32));
        }

        /// <summary>
        /// Saves the current spectrum data set to given path.
        /// </summary>
        /// <param name="path">The path of destination.</param>
        /// <param name="bOverwrite">Should existing files be overwritten by a new file?</param>
        /// <returns>Returns true, if the spectrum file could be saved.</returns>
        public bool SaveToFile(string path, bool bOverwrite)
        {
            if (!bOverwrite && File.Exists(path))
                return false;

            // The file is written as ASCII, with one pair per line from ToString using the
            // platform line break. LoadFromFile accepts this format.
            StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.ASCII);
            sw.Write(this.ToString());
            sw.Close();
            return true;
        }

        /// <summary>
        /// This function set all spectrumdatapair values in the list in "relativity"/proportionally to a factor given. If its the factor = 2, all values are doubled, if its 1, no change happens
        /// But if its 0.5, all values are make in half.
        /// </summary>
        /// <param name="value"> The factor for the new "level" of the spectrum</param>
        public void Scale(double factor)
        {
            // No event is raised and the running maximum is not rescaled.
            for (int i = 0; i < m_SpectrumData.Count; i++)
                m_SpectrumData[i].Intensity *= factor;
        }

        /// <summary>
        /// This function splits a string and takes the id and a name value.
        /// </summary>
        /// <param name="vals">The string containing both values in pattern "id" + whitespace + "name"</param>
        /// <returns></returns>
        public void SetNameAndID(string vals)
        {
            string[] splitVals = vals.Split(new[] { "\t" }, StringSplitOptions.None);
            if (splitVals.GetLength(0) == 2)
            {
                // TryParse leaves m_iID at 0 when the first field is not a number. Both fields are
                // written directly, so no change event is raised.
                Int32.TryParse(splitVals[0], out m_iID);
                m_strName = splitVals[1];
            }
        }

        /// <summary>
        /// This function sorts the current spectrumdatalist (380-780).
        /// </summary>
        public void Sort()
        {
            m_SpectrumData.Sort();
        }

        /// <summary>
        /// Calculates a spectrum based on the given temperatur using a combination of three basis functions.
        /// </summary>
        /// <param name="temperature">The target temperature.</param>
        /// <returns>Returns true, if the spectrum was build.</returns>
        public bool SpectrumFromColorTemperature(double temperature)
        {
            // Temperatures outside 1667 to 25000 K are clamped to the nearest limit.
            if (temperature < 1667)
                temperature = 1667;
            if (temperature > 25000)
                temperature = 25000;

            bool bResult = false;
            // The list is replaced directly instead of being cleared, so the 81-entry cap and the
            // running maximum are bypassed, and no clear event is sent.
            this.m_SpectrumData = new List<CSpectrumDataPair>();
            someColor Y = XYZfromTemperature(temperature);
            // K[i][j] is the sum, over the 81 grid wavelengths, of match-table column i (X, Y, Z)
            // times basis j (red 680, green 550, blue 429). Solving K·x = XYZ gives the three
            // basis weights whose mixture has the target tristimulus values.
            double[][] K = { new double[3], new double[3], new double[3] };

            // Fill the K matrix with the basis functions of X, Y and Z for each basic color.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    K[i][j] = 0;
                    //calculation of wavelengths from 380 to 780
                    for (int iPos = 380, index = 0; iPos <= 780; iPos += 5, ++index)
                    {
                        double dBasisResult = 0;
                        switch (j)
                        {
                            #region Case 0, 680.
                            case 0: // Red light
                                dBasisResult = SpectrumBasisFunction(iPos, 680, 100);
                                break;

                            #endregion Case 0, 680.
                            #region Case 1, 550.
                            case 1: // Green light
                                dBasisResult = SpectrumBasisFunction(iPos, 550, 100);
                                break;

                            #endregion Case 1, 550.
                            #region Case 2, 429.
                            case 2: // Blue light
                                dBasisResult = SpectrumBasisFunction(iPos, 429, 100);
                                break;

                            #endregion Case 2, 429.
                        }
                        K[i][j] += CIEModifiedColorMatchTableXYZ[index][i] * dBasisResult;
                    }
                }
            }
            //for correct functioning of the gauss elimination method there again needs to be another valuearray.
            double[] b = { Y.val1, Y.val2, Y.val3 };
            double[] x = { 0, 0, 0 };

            // K and b are changed by the elimination. They are local, so nothing outside this
            // method sees the change.
            GaussElimination(K, b, ref x);

            for (int i = 380, index = 0; i <= 780; i += 5, ++index)
            {
                m_SpectrumData.Add(new CSpectrumDataPair(i, 0));
                int x_index = m_SpectrumData.Count - 1;
                for (int j = 0; j < 3; ++j)
                {
                    double lambdaValue = 0;
                    switch (j)
                    {
                        case 0: // Red light
                            lambdaValue = SpectrumBasisFunction(i, 680, 100);
                            break;

                        case 1: // Green light
                            lambdaValue = SpectrumBasisFunction(i, 550, 100);
                            break;

                        case 2: // Blue light
                            lambdaValue = SpectrumBasisFunction(i, 429, 100);
                            break;
                    }
                    m_SpectrumData[x_index].Intensity += x[j] * lambdaValue;
                }
                // Negative sums are clipped to zero. When a weight comes out negative, this means
                // the resulting spectrum no longer reproduces the target XYZ exactly.
                if (m_SpectrumData[x_index].Intensity < 0)
                    m_SpectrumData[x_index].Intensity = 0;
            }
            if (m_SpectrumData.Count > 0)
            {
                m_SpectrumData.Sort();
                if (OnSpectrumDataChanged != null)
                    OnSpectrumDataChanged(this, new SpectrumEventArgs(-8, -8));
                return true;
            }
            return bResult;
        }

        /// <summary>
        /// Converts the spectrum to a list of datagridviewrows.
        /// </summary>
        /// <param name="dgv">The DataGridView the rows will be added to. This is needed for an automatisation within the process.</param>
        /// <returns>Returns a list of DataGridViewRows.</returns>
        public List<DataGridViewRow> ToRows(ref DataGridView dgv)
        {
            List<DataGridViewRow> list = new List<DataGridViewRow>();
            int index = 1;
            DataGridViewRow template = new DataGridViewRow();
            // The grid needs at least three columns: a running 1-based index, the wavelength and
            // the intensity. The rows are returned, not added to dgv.
            template.CreateCells(dgv);
            for (int i = 0; i < m_SpectrumData.Count; i++)
            {
                CSpectrumDataPair pair = m_SpectrumData[i];
                DataGridViewRow row = (DataGridViewRow)template.Clone();
                row.Cells[0].Value = index;
                row.Cells[1].Value = pair.Wavelength;
                row.Cells[2].Value = pair.Intensity;
                list.Add(row);
                index++;
            }
            return list;
        }

        /// <summary>
        /// Converts a spectrum into a CIE xyY value based on one of the two color match tables. Based upon "The first two color-matching tables for
        /// use in determining the values of the CIE 1931 Standard Colorimetric Observer, starting in 1924" - The First quote you can find, the second, although both in work for
        /// converting a spectrum into a color, is wrong in comparison to the chart provided ;). By this, i mean, that the second approximation isnt that precise as the first one,
        /// where I got my formulas for a non even spectrum from.
        /// </summary>
        /// <param name="useLandenoModifiedTable">Choose the modified table in this case.</param>
        /// <returns>Return a CIE xyY value.</returns>
        public someColor xyYfromSpectrum(bool useLandenoModifiedTable)
        {
            double z = 0;
            double y;
            double x = z;
            y = z;
            double dPointX = z;
            int valueCounter = 0;
            // dPointX, x and y hold the X, Y and Z tristimulus sums, in that order. The match
            // table is read by position rather than by wavelength, so entry k is taken as 380 + 5k
            // nm. The spectrum must therefore already sit on that grid, starting at 380.
            if (useLandenoModifiedTable)
            {
                for (int i = 0; i < m_SpectrumData.Count; i++)
                {
                    CSpectrumDataPair pair = m_SpectrumData[i];
                    double dIntens = pair.Intensity;
                    dPointX += dIntens * CIEModifiedColorMatchTableXYZ[valueCounter][0];
                    x += dIntens * CIEModifiedColorMatchTableXYZ[valueCounter][1];
                    y += dIntens * CIEModifiedColorMatchTableXYZ[valueCounter][2];
                    valueCounter++;
                }
            }
            else
            {
                for (int i = 0; i < m_SpectrumData.Count; i++)
                {
                    CSpectrumDataPair pair = m_SpectrumData[i];
                    double dIntens = pair.Intensity;
                    dPointX += dIntens * CIEOriginalColorMatchTableXYZ[valueCounter][0];
                    x += dIntens * CIEOriginalColorMatchTableXYZ[valueCounter][1];
                    y += dIntens * CIEOriginalColorMatchTableXYZ[valueCounter][2];
                    valueCounter++;
                }
            }
            // temp is X + Y + Z. For an empty or all-zero spectrum it is zero, and both
            // chromaticity values come out NaN. Example: X = 95, Y = 100, Z = 109 gives x = 95/304
            // ≈ 0.3125, y ≈ 0.3289 and luminance 100.
            double temp = dPointX + x + y;
            var val = new CColorTools.someColor();
            //Ternary<dPointX / temp> x-value from the spectral curve.
            val.val1 = dPointX / temp;
            //Ternary<x / temp> y-value from spectral curve.
            val.val2 = x / temp;
            //Luminance Y from spectral curve.
            val.val3 = x;
            return val;
        }

        #region UI-related functionality
        /// <summary>
        /// Render spectrum into bitmap.
        /// </summary>
        /// <param name="width">Width of the new bitmap.</param>
        /// <param name="height">Height of the new bitmap.</param>
        /// <returns>The rendered spectrum image.</returns>
        public Bitmap DrawSpectrumToBitmap(int width, int height)
        {
            // The bitmap is cleared to black and the background is then drawn scaled to the
            // requested size.
            Bitmap bmWork = new Bitmap(Resource.SpectrumBackground, width, height);
            Graphics gBm = Graphics.FromImage(bmWork);

            gBm.Clear(Color.Black);

            // So that the image's full area is copied to the temp-bitmap where can be manipulated
            GraphicsUnit unit = GraphicsUnit.Pixel;
            RectangleF rect = new RectangleF(0, 0, width, height);

            // Draws the background image scaled onto the bitmap that will be returned
            gBm.DrawImage(Resource.SpectrumBackground, rect, Resource.SpectrumBackground.GetBounds(ref unit), unit);

            // Draw data into the background bitmap if there is any data.
            float dMaximum = (float)GetMaxIntensity();

            // If there is any data and the highest value is above zero, draw
            if (!IsEmpty() && dMaximum > 0)
            {
                //The value range is between 380 and 780 and interval steps are 5.
                float dStepX = (rect.Width / 400f);
                // This division is reached only when the maximum is above zero. The peak maps to
                // the top edge and zero maps to the bottom.
                float dStepIntens = rect.Height / dMaximum;
                List<PointF> points = new List<PointF>();

                // Go though the spectrum and add all the nodes to a path.
                foreach (CSpectrumDataPair pair in this)
                {
                    // The x position is (λ - 380)·width/400. Example: at width 800, 550 nm lands
                    // at x = 340.
                    points.Add(new PointF((pair.Wavelength - 380f) * dStepX + rect.X, (float)(rect.Height - (pair.Intensity * dStepIntens))));
                }
                //Draws line of the spectrum and sets its outer border.
                Pen myPen = new Pen(new SolidBrush(Color.Blue), 1f) { Color = Color.Blue };

                // feed it into a function that colors all pixels the Surface color
                // BEGIN: FORMULA IS NOT EFFICIENT -> BUT IT WORKS
                PointF LeftOuterBorder = new PointF(rect.X - .1f, 00); // -.1 due to the GDI, which creates white lines otherwise
                // The two left border points are inserted before the curve and the two right ones
                // appended after it. This closes the outline along both image edges for the fill.
                PointF RightOuterBorder = new PointF(rect.X - .1f, rect.Height);
                PointF OutTmp = new PointF(rect.Width + .1f - rect.X, rect.Height);
                PointF InTmp = new PointF(rect.Width + .1f - rect.X, 00);

                points.Insert(0, LeftOuterBorder);
                points.Insert(1, RightOuterBorder);
                points.Add(OutTmp);
                points.Add(InTmp);

                // draw the actual curve
                gBm.DrawLines(myPen, points.ToArray());

                // feed the points into the function that colors all points inside
                gBm.FillPolygon(new SolidBrush(Color.FromArgb(200, Color.FromKnownColor(KnownColor.Control))), points.ToArray());
                // END: EFFICIENCY ISSUE
            }
            return bmWork;
        }
        #endregion
        /// <summary>
        /// Provides an enumerator for the internal spectrum data list.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        public List<CSpectrumDataPair>.Enumerator GetEnumerator()
        {
            // Every enumeration sorts the list first, so a foreach over this spectrum always runs
            // in ascending order. Changing the list inside such a loop throws.
            m_SpectrumData.Sort();
            return m_SpectrumData.GetEnumerator();
        }

        public override bool Equals(object obj)
        {
            return (obj is CSpectrum) && this.IsEqual((CSpectrum)obj);
        }

        /// <summary>
        /// Converts the spectrum values to a standard string where each data pair is separated with \n.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            foreach (CSpectrumDataPair pair in m_SpectrumData)
            {
                temp.AppendLine(pair.ToString());
            }
            return temp.ToString();
        }

        #endregion Public Functions
    }
}
