/*
 * Wraps one unified luminaire filter record (UldFilter) behind the filter dispatch interfaces, so
 * every property read or write goes straight to that shared object. Equality and hashing also
 * defer to it. Localized texts are read and written per language id through three index properties
 * built in the constructor. Spectrum data can be exchanged either as two parallel object arrays or
 * as a _SPECTRUM value, and the second path may derive a colour temperature from the static tables
 * at the end of the class. Picture members work on the first entry of UldFilter.Pictures: they
 * load it from a URL or file and return raw or re-encoded bytes.
 */
using System;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;
using M3DToolBoxLegacy.Impl.Exceptions;
using M3DToolBoxLegacy.Impl.Utils;
using SixLabors.ImageSharp;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Picture;
using File = System.IO.File;
using MemoryStream = System.IO.MemoryStream;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.Picture;
using Filter = UnifiedLuminaireDataTools.Impl.Filter.Filter;
using System.Linq;

// ReSharper disable CheckNamespace
namespace Landeno.Ralneren.UnifiedLuminaireData
// ReSharper restore CheckNamespace
{
    public class FilterObj : EulumdatBase, IFilterObj, IFilterObjDisp2, IFilterObjDisp, IEquatable<FilterObj>
    {
        /// <summary>
        /// Two instances are equal when UldFilter.Equals says their wrapped filters are equal. The
        /// parent controller, file helper, downloader and index play no part in the comparison.
        /// </summary>
        public bool Equals(FilterObj other)
        {
            if (other is null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return UldFilter.Equals(other.UldFilter);
        }

        /// <summary>
        /// The as cast turns an argument that is not a FilterObj into null, which the typed
        /// overload rejects. Subclasses such as FilterObjClass pass the cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as FilterObj);
        }

        /// <summary>
        /// Hashes the wrapped filter, so equal instances under Equals produce the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return UldFilter.GetHashCode();
        }

        /// <summary>
        /// Two nulls compare equal through ReferenceEquals, while a single null compares unequal.
        /// </summary>
        public static bool operator ==(FilterObj left, FilterObj right)
        {
            if (ReferenceEquals(left, right)) {
                return true;
            }
            if (left is null) {
                return false;
            }
            if (right is null) {
                return false;
            }
            return left.Equals(right);
        }

        public static bool operator !=(FilterObj left, FilterObj right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Fetches the picture bytes when SetPicture receives something the file helper treats as a
        /// URL.
        /// </summary>
        private readonly IDownloader _downloader;
        /// <summary>
        /// SetPicture uses it to decide whether its argument is a URL.
        /// </summary>
        private readonly IFileHelper _fileHelper;
        /// <summary>
        /// Owning controller. It may stay null, and then the FilterController getter throws.
        /// </summary>
        private IFilterControllerDisp _parent;
        /// <summary>
        /// The wrapped filter that every member reads and writes. The constructor makes sure it is
        /// never null.
        /// </summary>
        internal readonly UnifiedLuminaireDataTools.Abstract.Filter.IFilter UldFilter;

        /// <summary>
        /// Passes nulls, so a new Filter, default helpers and no parent are created.
        /// FilterController then throws until a parent is assigned.
        /// </summary>
        public FilterObj() : this(null, null)
        {
        }

        /// <summary>
        /// Each null optional argument is replaced with a default instance. The parent is the
        /// exception and may stay null.
        /// </summary>
        internal FilterObj(UnifiedLuminaireDataTools.Abstract.Filter.IFilter filter, IFilterControllerDisp parent, IFileHelper fileHelper = null, IDownloader downloader = null)
        {
            UldFilter = filter ?? new Filter();
            _parent = parent;
            _fileHelper = fileHelper ?? new FileHelper(PhotometrySuiteFactory.DefaultInstance, ProductFactory.DefaultInstance);
            _downloader = downloader ?? new Downloader();
            // Must run after UldFilter is assigned, because it reads UldFilter.Texts. Each text
            // property gets a getter, a setter that first passes the value through
            // RemoveInvalidUldChars, and a factory returning string.Empty.
            Description = new StringIndexProperty<UnifiedLuminaireDataTools.Abstract.Filter.IFilterTextContainer, string>(UldFilter.Texts,
                x => x.Description, (x, y) => x.Description = y.RemoveInvalidUldChars(), () => string.Empty);

            ArticleNo = new StringIndexProperty<UnifiedLuminaireDataTools.Abstract.Filter.IFilterTextContainer, string>(
                UldFilter.Texts,
                x => x.ArticleNo, (x, y) => x.ArticleNo = y.RemoveInvalidUldChars(), () => string.Empty);

            ArticleName = new StringIndexProperty<UnifiedLuminaireDataTools.Abstract.Filter.IFilterTextContainer, string>(
                UldFilter.Texts,
                x => x.ArticleName, (x, y) => x.ArticleName = y.RemoveInvalidUldChars(), () => string.Empty);
        }

        /// <summary>
        /// Stores the given Filter reference itself, so later writes through the wrapper change
        /// that Filter. There is no parent, so FilterController throws on the result until it is
        /// set.
        /// </summary>
        public static implicit operator FilterObj(Filter filter)
        {
            return new FilterObj(filter, null);
        }

        public int ID
        {
            get => UldFilter.Id;
            set => UldFilter.Id = value;
        }

        public object ExportXML(object pXMLDoc, object pNodeParent)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void ImportXML(object pNode)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void SaveXMLFile(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        public void LoadXMLFile(string bstrFilename)
        {
            throw new WrappedCOMException("Not implemented", new NotImplementedException());
        }

        #region FilterObjDisp implementation

        /// <summary>
        /// Casts the untyped property to FilterController. It therefore throws when no parent is
        /// set, and throws InvalidCastException when the parent is a different
        /// IFilterControllerDisp type.
        /// </summary>
        FilterController IFilterObj.FilterController
        {
            get => (FilterController)this.FilterController;

            set => this.FilterController = value;
        }

        #endregion

        #region IFilterObjDisp implementation

        public IIndexProperty<short, string> ArticleNo { get; private set; }

        /// <summary>
        /// The setter casts to FilterController, so a value of any other type throws
        /// InvalidCastException. A null passes the cast, but the getter then throws again.
        /// </summary>
        public object FilterController
        {
            get => _parent ?? throw new WrappedCOMException("FilterController is NULL", new NullReferenceException());
            internal set => _parent = (FilterController)value;
        }

        public string get_ArticleNo(short langid)
        {
            return ArticleNo[langid];
        }

        public IIndexProperty<short, string> ArticleName { get; private set; }

        /// <summary>
        /// A null value is rejected with a WrappedCOMException before the index property is
        /// touched, so the stored text stays unchanged.
        /// </summary>
        public void set_ArticleNo(short langid, string pVal)
        {
            ArticleNo[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());

        }

        public string get_ArticleName(short langid)
        {
            return ArticleName[langid];
        }

        public IIndexProperty<short, string> Description { get; private set; }

        public void set_ArticleName(short langid, string pVal)
        {
            // Same null rule as set_ArticleNo.
            ArticleName[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        }

        public string get_Description(short langid)
        {
            return Description[langid];
        }

        public void set_Description(short langid, string pVal)
        {
            // Same null rule as set_ArticleNo.
            Description[langid] = pVal ?? throw new WrappedCOMException("Argument is null", new ArgumentNullException());
        }

        public void SetFilterController(object newVal)
        {
            // do nothing
        }

        public int index { get; set; }

        /// <summary>
        /// Boxes each element into a new object array, so callers can modify the results without
        /// touching the stored spectrum.
        /// </summary>
        public void get_Spectrum(out object pWaveLengths, out object pIntensities)
        {
            pWaveLengths = UldFilter.SpectrumData.WaveLengths.Cast<object>().ToArray();
            pIntensities = UldFilter.SpectrumData.Intensities.Cast<object>().ToArray();
        }

        /// <summary>
        /// Delegates to the by-value overload. The ref arguments are never reassigned.
        /// </summary>
        public void put_Spectrum(ref object pWaveLengths, ref object pIntensities)
        {
            put_Spectrum(pWaveLengths, pIntensities);
        }

        /// <summary>
        /// Both arguments must implement ICollection, or the cast throws. Cast&lt;int&gt; and
        /// Cast&lt;double&gt; unbox, so the wavelengths must be boxed ints and the intensities
        /// boxed doubles. For example, a boxed double among the wavelengths throws
        /// InvalidCastException.
        /// </summary>
        public void put_Spectrum(object pWaveLengths, object pIntensities)
        {
            var wl = new StaticCollection((System.Collections.ICollection)pWaveLengths);
            var intensities = new StaticCollection((System.Collections.ICollection)pIntensities);

            UldFilter.SpectrumData.WaveLengths = wl.Cast<int>().ToArray();
            // The conversion runs here through ToArray. If it throws, the new wavelengths have
            // already been stored.
            UldFilter.SpectrumData.Intensities = intensities.Cast<double>().ToArray();
        }

        /// <summary>
        /// Type is always ModifyingSpectrum. Values is a fresh copy of the stored intensities, and
        /// wavelengths are not carried in this form.
        /// </summary>
        public void get_Spectrum(out _SPECTRUM pVal)
        {
            pVal = new _SPECTRUM
            {
                Type = tagSpectrumType.ModifyingSpectrum,
                ColorTemperature = UldFilter.SpectrumColorTemperature,
                Values = UldFilter.SpectrumData.Intensities.ToArray()
            };
        }

        /// <summary>
        /// Stores the values against DefaultWaveLengths, so the intensities are taken to sit on
        /// that 380–780 grid.
        /// </summary>
        public void put_Spectrum(_SPECTRUM newVal)
        {
            UldFilter.SpectrumColorTemperature = newVal.ColorTemperature;
            UldFilter.SpectrumData.Intensities = newVal.Values.ToArray();
            UldFilter.SpectrumData.WaveLengths = DefaultWaveLengths.ToArray();

            // Runs after the assignment above, so the temperature the caller supplied decides this
            // check. A positive value is kept, while zero or a negative value triggers
            // CalcColorTemperature.
            if (UldFilter.SpectrumColorTemperature <= 0)
            {
                UldFilter.SpectrumColorTemperature = CalcColorTemperature(newVal);
            }
        }

        /// <summary>
        /// Weights the first 81 values, one per DefaultWaveLengths entry, by the three table
        /// columns to get X, Y and Z. Fewer than 81 values throw IndexOutOfRangeException.
        /// </summary>
        private double CalcColorTemperature(_SPECTRUM spectrum)
        {
            double X = 0, Y = 0, Z = 0;
            for (var i = 0; i < 81; i++)
            {
                var value = spectrum.Values[i];
                Z += value * CIEColorMatchTableXYZ[i, 2];
                Y += value * CIEColorMatchTableXYZ[i, 1];
                X += value * CIEColorMatchTableXYZ[i, 0];
            }
            // x1 and y1 are chromaticity coordinates. The arguments below rebuild X and Z from
            // them and Y, which for a nonzero y1 reproduces the sums above.
            double xyz = X + Y + Z;
            double x1 = X / xyz;
            double y1 = Y / xyz;
            // A zero y1 falls through to ColorFromXYZ(0, 0, 0), which its near-zero guard turns
            // into 0.
            if (y1 != 0)
            {
                return ColorFromXYZ(x1 * Y / y1, Y, (1.0 - x1 - y1) * Y / y1);
            }
            return ColorFromXYZ(0, 0, 0);
        }

        /// <summary>
        /// Converts X, Y, Z to u, v with the CIE 1960 formulas. It then walks the 31 Uvt entries,
        /// taking each one's signed distance from (u, v) along slope T. The first sign change
        /// between neighbours brackets the point. Both distances are normalised by sqrt(1 + T²),
        /// the fraction is interpolated in Rt, and the reciprocal is returned.
        /// </summary>
        private double ColorFromXYZ(double x, double y, double z)
        {
            double distance = 0.0;
            // Near-black input returns 0 instead of dividing by a vanishing denominator.
            if (x < 1E-10 && y < 1E-10 && z < 1E-10)
            {
                return 0.0;
            }
            double u = 4.0 * x / (x + 15.0 * y + 3.0 * z);
            double v = 6.0 * y / (x + 15.0 * y + 3.0 * z);
            double previousDistance = 0.0;
            int index;
            for (index = 0; index < 31; index++)
            {
                UVT entry = Uvt[index];
                distance = v - entry.V - entry.T * (u - entry.U);
                // A sign flip between entries index-1 and index means (u, v) lies between those
                // two entries. Entry 0 has no predecessor, so it is never a break point.
                if (index > 0 && ((distance < 0.0 && previousDistance >= 0.0) || (distance >= 0.0 && previousDistance < 0.0)))
                {
                    break;
                }
                previousDistance = distance;
            }
            // No flip anywhere in the table puts the point outside its range, and 0 is returned.
            if (index == 31)
            {
                return 0.0;
            }
            distance /= Math.Sqrt(1.0 + Uvt[index].T * Uvt[index].T);
            previousDistance /= Math.Sqrt(1.0 + Uvt[index - 1].T * Uvt[index - 1].T);
            // Example: a normalised previous distance of 0.01 and a current one of -0.03 at index
            // 5 give 0.01 / 0.04 = 0.25. Then Lerp(Rt[4], Rt[5], 0.25) = 4E-05 + 0.25 × 1E-05 =
            // 4.25E-05, and 1 / 4.25E-05 ≈ 23529.
            double result = previousDistance / (previousDistance - distance);
            result = 1.0 / Lerp(Rt[index - 1], Rt[index], result);
            return result;
        }

        /// <summary>
        /// Linear interpolation: c = 0 yields a and c = 1 yields b.
        /// </summary>
        private double Lerp(double a, double b, double c)
        {
            return (b - a) * c + a;
        }

        /// <summary>
        /// 81 wavelengths from 380 to 780 in steps of 5. put_Spectrum(_SPECTRUM) stores these for
        /// every spectrum written that way, and the count matches the 81 rows read by
        /// CalcColorTemperature.
        /// </summary>
        private static readonly int[] DefaultWaveLengths = {
            380,
            385,
            390,
            395,
            400,
            405,
            410,
            415,
            420,
            425,
            430,
            435,
            440,
            445,
            450,
            455,
            460,
            465,
            470,
            475,
            480,
            485,
            490,
            495,
            500,
            505,
            510,
            515,
            520,
            525,
            530,
            535,
            540,
            545,
            550,
            555,
            560,
            565,
            570,
            575,
            580,
            585,
            590,
            595,
            600,
            605,
            610,
            615,
            620,
            625,
            630,
            635,
            640,
            645,
            650,
            655,
            660,
            665,
            670,
            675,
            680,
            685,
            690,
            695,
            700,
            705,
            710,
            715,
            720,
            725,
            730,
            735,
            740,
            745,
            750,
            755,
            760,
            765,
            770,
            775,
            780
        };

        public string SpectrumName
        {
            get => UldFilter.SpectrumName;
            set => UldFilter.SpectrumName = value;
        }

        /// <summary>
        /// 81 rows, one per DefaultWaveLengths entry. CalcColorTemperature sums columns 0, 1 and 2
        /// into X, Y and Z.
        /// </summary>
        private static readonly double[,] CIEColorMatchTableXYZ = new double[,]
        {
            {
                0.001368,
                3.9E-05,
                0.006450001
            },
            {
                0.002236,
                6.4E-05,
                0.01054999
            },
            {
                0.004243,
                0.00012,
                0.02005001
            },
            {
                0.00765,
                0.000217,
                0.03621
            },
            {
                0.01431,
                0.000396,
                0.06785001
            },
            {
                0.02319,
                0.00064,
                0.1102
            },
            {
                0.04351,
                0.00121,
                0.2074
            },
            {
                0.07763,
                0.00218,
                0.3713
            },
            {
                0.13438,
                0.004,
                0.6456
            },
            {
                0.21477,
                0.0073,
                1.03905010
            },
            {
                0.2839,
                0.0116,
                1.3856
            },
            {
                0.3285,
                0.01684,
                1.62296
            },
            {
                0.34828,
                0.023,
                1.74706
            },
            {
                0.34806,
                0.0298,
                1.7826
            },
            {
                0.3362,
                0.038,
                1.77211
            },
            {
                0.3187,
                0.048,
                1.7441
            },
            {
                0.2908,
                0.06,
                1.6692
            },
            {
                0.2511,
                0.0739,
                1.5281
            },
            {
                0.19536,
                0.09098,
                1.28764
            },
            {
                0.1421,
                0.1126,
                1.0419
            },
            {
                0.09564,
                0.13902,
                0.8129501
            },
            {
                0.05795001,
                0.1693,
                0.6162
            },
            {
                0.03201,
                0.20802,
                0.46518
            },
            {
                0.0147,
                0.2586,
                0.3533
            },
            {
                0.0049,
                0.323,
                0.272
            },
            {
                0.0024,
                0.4073,
                0.2123
            },
            {
                0.0093,
                0.503,
                0.1582
            },
            {
                0.0291,
                0.6082,
                0.1117
            },
            {
                0.06327,
                0.71,
                0.07824999
            },
            {
                0.1096,
                0.7932,
                0.05725001
            },
            {
                0.1655,
                0.862,
                0.04216
            },
            {
                0.2257499,
                0.9148501,
                0.02984
            },
            {
                0.2904,
                0.954,
                0.0203
            },
            {
                0.3597,
                0.9803,
                0.0134
            },
            {
                0.4334499,
                0.9949501,
                0.008749999
            },
            {
                0.5120501,
                1,
                0.005749999
            },
            {
                0.5945,
                0.995,
                0.0039
            },
            {
                0.6784,
                0.9786,
                0.002749999
            },
            {
                0.7621,
                0.952,
                0.0021
            },
            {
                0.8425,
                0.9154,
                0.0018
            },
            {
                0.9163,
                0.87,
                0.001650001
            },
            {
                0.9786,
                0.8163,
                0.0014
            },
            {
                1.0263,
                0.757,
                0.0011
            },
            {
                1.0567,
                0.6949,
                0.001
            },
            {
                1.0622,
                0.631,
                0.0008
            },
            {
                1.0456,
                0.5668,
                0.0006
            },
            {
                1.0026,
                0.503,
                0.00034
            },
            {
                0.9384,
                0.4412,
                0.00024
            },
            {
                0.8544499,
                0.381,
                0.00019
            },
            {
                0.7514,
                0.321,
                0.0001
            },
            {
                0.6424,
                0.265,
                4.999999E-05
            },
            {
                0.5419,
                0.217,
                0.00003
            },
            {
                0.4479,
                0.175,
                0.00002
            },
            {
                0.3608,
                0.1382,
                0.00001
            },
            {
                0.2835,
                0.107,
                0
            },
            {
                0.2187,
                0.0816,
                0
            },
            {
                0.1649,
                0.061,
                0
            },
            {
                0.1212,
                0.04458,
                0
            },
            {
                0.0874,
                0.032,
                0
            },
            {
                0.0636,
                0.0232,
                0
            },
            {
                0.04677,
                0.017,
                0
            },
            {
                0.0329,
                0.01192,
                0
            },
            {
                0.0227,
                0.00821,
                0
            },
            {
                0.01584,
                0.005723,
                0
            },
            {
                0.01135916,
                0.004102,
                0
            },
            {
                0.008110916,
                0.002929,
                0
            },
            {
                0.005790346,
                0.002091,
                0
            },
            {
                0.004109457,
                0.001484,
                0
            },
            {
                0.002899327,
                0.001047,
                0
            },
            {
                0.00204919,
                0.00074,
                0
            },
            {
                0.001439971,
                0.00052,
                0
            },
            {
                0.0009999493,
                0.0003611,
                0
            },
            {
                0.0006900786,
                0.0002492,
                0
            },
            {
                0.0004760213,
                0.0001719,
                0
            },
            {
                0.0003323011,
                0.00012,
                0
            },
            {
                0.0002348261,
                8.48E-05,
                0
            },
            {
                0.0001661505,
                6E-05,
                0
            },
            {
                0.000117413,
                4.24E-05,
                0
            },
            {
                8.307527E-05,
                3E-05,
                0
            },
            {
                5.870652E-05,
                2.12E-05,
                0
            },
            {
                4.150994E-05,
                1.499E-05,
                0
            }
        };

        /// <summary>
        /// 31 (U, V, T) entries read by ColorFromXYZ, paired index for index with Rt. T is the
        /// slope used in the signed distance.
        /// </summary>
        private static readonly UVT[] Uvt = {
            new UVT(0.18006, 0.26352, -0.24341),
            new UVT(0.18066, 0.26589, -0.25479),
            new UVT(0.18133, 0.26846, -0.26876),
            new UVT(0.18208, 0.27119, -0.28539),
            new UVT(0.18293, 0.27407, -0.3047),
            new UVT(0.18388, 0.27709, -0.32675),
            new UVT(0.18494, 0.28021, -0.35156),
            new UVT(0.18611, 0.28342, -0.37915),
            new UVT(0.1874, 0.28668, -0.40955),
            new UVT(0.1888, 0.28997, -0.44278),
            new UVT(0.19032, 0.29326, -0.47888),
            new UVT(0.19462, 0.30141, -0.58204),
            new UVT(0.19962, 0.30921, -0.70471),
            new UVT(0.20525, 0.31647, -0.84901),
            new UVT(0.21142, 0.32312, -1.0182),
            new UVT(0.21807, 0.32909, -1.2168),
            new UVT(0.22511, 0.33439, -1.4512),
            new UVT(0.23247, 0.33904, -1.7298),
            new UVT(0.2401, 0.34308, -2.0637),
            new UVT(0.24792, 0.34655, -2.4681),
            new UVT(0.25591, 0.34951, -2.9641),
            new UVT(0.264, 0.352, -3.5814),
            new UVT(0.27218, 0.35407, -4.3633),
            new UVT(0.28039, 0.35577, -5.3762),
            new UVT(0.28863, 0.35714, -6.7262),
            new UVT(0.29685, 0.35823, -8.5955),
            new UVT(0.30505, 0.35907, -11.324),
            new UVT(0.3132, 0.35968, -15.628),
            new UVT(0.32129, 0.36011, -23.325),
            new UVT(0.32931, 0.36038, -40.77),
            new UVT(0.33724, 0.36051, -116.45)
        };

        /// <summary>
        /// 31 values that ColorFromXYZ interpolates and then inverts. With the tiny first value, a
        /// fraction of exactly 0 at index 1 inverts to a very large finite number instead of
        /// infinity.
        /// </summary>
        private static readonly double[] Rt = {
            2.2250738585072014E-308,
            1E-05,
            2E-05,
            3E-05,
            4E-05,
            5E-05,
            6E-05,
            7E-05,
            8E-05,
            9E-05,
            0.0001,
            0.000125,
            0.00015,
            0.000175,
            0.0002,
            0.000225,
            0.00025,
            0.000275,
            0.0003,
            0.000325,
            0.00035,
            0.000375,
            0.0004,
            0.000425,
            0.00045,
            0.000475,
            0.0005,
            0.000525,
            0.00055,
            0.000575,
            0.0006
        };

        #endregion

        /// <summary>
        /// Treats the argument as a URL when the file helper accepts it, otherwise as a local path,
        /// and throws if neither applies.
        /// </summary>
        public void SetPicture(string bstrURL)
        {
            byte[] img;
            if (_fileHelper.TryGetUrl(bstrURL, out var url))
            {
                img = _downloader.Download(url);
            }
            else if (File.Exists(bstrURL))
            {
                img = File.ReadAllBytes(bstrURL);
            }
            else
            {
                throw new WrappedCOMException("File cannot be found", new ArgumentException());
            }

            var newPicture = new UldPicture
            {
                PictureData = new BinaryDataContainer(img)
            };

            // Clearing first leaves exactly one picture, the one every picture getter reads
            // through FirstOrDefault.
            UldFilter.Pictures.Clear();
            UldFilter.Pictures.Add(newPicture);
        }

        public void RemovePicture()
        {
            UldFilter.Pictures.Clear();
        }

        /// <summary>
        /// Writes the first picture's PictureData.Data to the path, replacing any existing file.
        /// </summary>
        public void SavePicture(string bstrFilename)
        {
            var picture = UldFilter.Pictures.FirstOrDefault();
            if (picture == null) {
                throw new WrappedCOMException("No image available");
            }
            File.WriteAllBytes(bstrFilename, picture.PictureData.Data);
        }

        /// <summary>
        /// Accepts 50 to 1024 inclusive, then returns the stored bytes only if the picture's Size
        /// differs by less than 50. Example: a request of 200 against Size 240 gives 40 and returns
        /// the bytes, while Size 260 gives 60 and throws. No resizing happens.
        /// </summary>
        public byte[] get_PictureFromSize(int ulSize)
        {
            if (ulSize < 50 || ulSize > 1024)
            {
                throw new WrappedCOMException("Size must lie between 50 and 1024", new ArgumentException());
            }

            var picture = UldFilter.Pictures.FirstOrDefault();
            if (picture == null) {
                throw new WrappedCOMException("No image available");
            }

            var diffToRequested = Math.Abs(ulSize - picture.Size);

            if (diffToRequested >= 0 && diffToRequested < 50) {
                return picture.PictureData.Data;
            }

            throw new WrappedCOMException("File with the given size could not be found", new ArgumentException());
        }

        /// <summary>
        /// Throws when there is no picture; otherwise returns PictureData.Data of the first one.
        /// </summary>
        public byte[] Picture =>
            (UldFilter.Pictures.FirstOrDefault() ??
            throw new WrappedCOMException("No image available")).PictureData.Data;

        /// <summary>
        /// Also throws when a picture exists but its Url is null, because the ?? covers both cases.
        /// </summary>
        public string PictureURL => UldFilter.Pictures.FirstOrDefault()?.Url ?? throw new WrappedCOMException("No image available");

        /// <summary>
        /// The ?. turns Size into a nullable int, so a missing picture reaches the throw.
        /// </summary>
        public int PictureSize => UldFilter.Pictures.FirstOrDefault()?.Size ??
                                  throw new WrappedCOMException("No image available");

        /// <summary>
        /// Reports presence as 1 or 0 instead of a bool.
        /// </summary>
        public int HasPicture()
        {
            return UldFilter.Pictures.FirstOrDefault() != null ? 1 : 0;
        }

        /// <summary>
        /// Uses the same range and tolerance checks as get_PictureFromSize. The bytes are then
        /// decoded with ImageSharp and re-encoded in the requested format at their stored
        /// dimensions.
        /// </summary>
        public object GetPictureFromSizeAsSafearray(PictureFormat format, int ulSize)
        {
            if (ulSize < 50 || ulSize > 1024)
            {
                throw new WrappedCOMException("Size must lie between 50 and 1024", new ArgumentException());
            }

            var picture = UldFilter.Pictures.FirstOrDefault();
            if (picture == null) {
                throw new WrappedCOMException("No image available");
            }

            var diffToRequested = Math.Abs(ulSize - picture.Size);

            if (diffToRequested < 0 || diffToRequested >= 50) {
                throw new WrappedCOMException("File with the given size could not be found", new ArgumentException());
            }

            // The image and the stream are both disposed on exit. ToArray copies the encoded bytes
            // out first.
            using (var image = Image.Load(picture.PictureData.Data))
            using (var stream = new MemoryStream()) {
                image.Save(stream, format.ToImageFormat());
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Re-encodes the first picture into the requested format with no size check.
        /// </summary>
        public object GetPictureAsSafearray(PictureFormat format)
        {
            var picture = UldFilter.Pictures.FirstOrDefault();
            if (picture == null) {
                throw new WrappedCOMException("No image available");
            }

            using (var image = Image.Load(picture.PictureData.Data))
            using (var stream = new MemoryStream()) {
                image.Save(stream, format.ToImageFormat());
                return stream.ToArray();
            }
        }
        /// <summary>
        /// Maps the integer to PictureFormat through EnumExtensions.ToEnum, then uses the enum
        /// overload.
        /// </summary>
        public object GetPictureFromSizeAsSafearray(int format, int ulSize)
        {
            return GetPictureFromSizeAsSafearray(EnumExtensions.ToEnum<PictureFormat, int>(format), ulSize);
        }

        /// <summary>
        /// Same integer-to-PictureFormat mapping as the sized overload.
        /// </summary>
        public object GetPictureAsSafearray(int format)
        {
            return GetPictureAsSafearray(EnumExtensions.ToEnum<PictureFormat, int>(format));
        }
    }
}
