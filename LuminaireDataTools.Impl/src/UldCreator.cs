/*
 * Reads ULD product files and Eulumdat or IES photometry into ULD objects. Photometry is parsed
 * once into the suite's data model and then pushed down a chain of Enrich overloads: the data
 * item, a new light-emitting object, its lamps and photometric object, and finally a luminance
 * table computed from those. Each public method enters that chain at a different level. TryEnrich
 * turns a null parse into false before anything is changed.
 */
using System.IO;
using System.Linq;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.Ralneren.UnifiedLuminaireData;
using LuminaireDataTools.Abstracts;
using M3DToolBox.Impl;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Impl.LampData;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Fills ULD objects from ULD product files and from photometry (Eulumdat, IES). Texts go to
    /// language 0, lengths from mm to m. Each method returns false when the file can't be read.
    /// </summary>
    public sealed class UldCreator : IUldCreator
    {
        private readonly IPhotometrySuiteFactory _photometrySuiteFactory = PhotometrySuiteFactory.DefaultInstance;
        private readonly IProductFactory _productFactory = ProductFactory.DefaultInstance;
        private static IUldCreator _defaultInstance;
        public static IUldCreator DefaultInstance => _defaultInstance ?? (_defaultInstance = new UldCreator());

        /// <summary>
        /// A ULD file is loaded into the product; photometry adds a luminaire data item with one
        /// light-emitting object and marks the product as made from photometry.
        /// </summary>
        public bool TryEnrichProduct(IUldProduct product, string file)
        {
            // A ULD file is loaded as is and skips photometry parsing entirely.
            if (_productFactory.IsUldReadable(file))
            {
                product.LoadFile(file);
                return true;
            }

            var data = Parse(file);
            if (data == null)
            {
                return false;
            }

            product.Manufacturer = data.Company;
            product.Texts[0].ArticleName = data.LuminaireName;
            product.Texts[0].ArticleNo = data.LuminaireNumber;
            product.CreatorFlag = UldCreatorFlag.Photometry;
            // The data item is added to the product before it is filled, and filling it adds its
            // light-emitting object.
            var dataItem = _productFactory.CreateDataItem(product);
            product.DataItems.Add(dataItem);
            Enrich(dataItem, data);
            return true;
        }

        /// <summary>
        /// Adds a light-emitting object with the photometry to the data item.
        /// </summary>
        public bool TryEnrichDataItem(IUldDataItem dataItem, string file) =>
            TryEnrich(Parse(file), data => Enrich(dataItem, data));

        public bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, string file) =>
            TryEnrich(Parse(file), data => Enrich(leo, data));

        public bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, byte[] content) =>
            TryEnrich(Parse(content), data => Enrich(leo, data));

        public bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, string file) =>
            TryEnrich(Parse(file), data => Enrich(photometricObject, data));

        public bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, byte[] content) =>
            TryEnrich(Parse(content), data => Enrich(photometricObject, data));

        /// <summary>
        /// Nothing is changed when parsing failed, so the target keeps its old values.
        /// </summary>
        private static bool TryEnrich(IPhotometryData data, System.Action<IPhotometryData> enrich)
        {
            if (data == null)
            {
                return false;
            }

            enrich(data);
            return true;
        }

        /// <summary>
        /// A missing file gives null, which the callers report as false.
        /// </summary>
        private IPhotometryData Parse(string file) => File.Exists(file) ? Parse(File.ReadAllBytes(file)) : null;

        /// <summary>
        /// The photometry, or null when the content is not photometry or is broken.
        /// </summary>
        private IPhotometryData Parse(byte[] content)
        {
            try
            {
                // Only InvalidDataException is turned into null; any other exception from the
                // parser reaches the caller.
                return _photometrySuiteFactory.CreatePhotometryParser(LorReturnMode.FromFile).Parse(content);
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        private void Enrich(IUldDataItem dataItem, IPhotometryData data)
        {
            dataItem.Type = DataItemType.Luminaire;
            dataItem.Manufacturer = data.Company;
            dataItem.Texts[0].ArticleName = data.LuminaireName;
            dataItem.Texts[0].ArticleNo = data.LuminaireNumber;
            // File lengths are in mm and ULD sizes in metres, so a width of 600 becomes 0.6.
            // Length maps to Y and width to X, as in Exporter.
            dataItem.Size.X = data.Width / 1000;
            dataItem.Size.Y = data.Length / 1000;
            dataItem.Size.Z = data.Height / 1000;
            // Type 1 means a rotationally symmetric luminaire and becomes a vertical cylinder;
            // linear (2) and all other types become a box.
            dataItem.Shape = data.TypeIndicator == 1 ? Shape3dCodes.VerticalCylinder : Shape3dCodes.Quader;
            var leo = _productFactory.CreateLightEmittingObject(dataItem, false);
            dataItem.LightEmittingObjs.Add(leo);
            Enrich(leo, data);
        }

        /// <summary>
        /// The luminous area, the lamps, the photometry, and the luminance table (LiTG) over the
        /// photometry's angles.
        /// </summary>
        private void Enrich(IUldLightEmittingObject leo, IPhotometryData data)
        {
            var area = data.LightEmittingObject;
            leo.Name = data.LuminaireName;
            leo.Texts[0].DisplayName = data.LuminaireName;
            leo.Size.X = area.LuminousWidth / 1000;
            leo.Size.Y = area.LuminousLength / 1000;
            leo.HeightC0 = area.LuminousHeightC0 / 1000;
            leo.HeightC90 = area.LuminousHeightC90 / 1000;
            leo.HeightC180 = area.LuminousHeightC180 / 1000;
            leo.HeightC270 = area.LuminousHeightC270 / 1000;
            // No luminous length gives a point; a length without a width, such as 300 and 0, gives
            // a disc; both positive give a square.
            leo.Shape2D = area.LuminousLength <= 0 ? LightEmittingPartShape.Point
                : area.LuminousWidth <= 0 ? LightEmittingPartShape.Disc : LightEmittingPartShape.Square;
            leo.IsAbsolutePhotometry = area.LightDistribution.IsAbsolute;
            // An existing photometric object is reused and overwritten, so whatever already holds
            // it sees the new data.
            if (leo.PhotometricObject == null)
            {
                leo.PhotometricObject = _productFactory.CreatePhotometricObject();
            }

            // Old lamps are dropped so that enriching twice replaces lamps rather than appending
            // them.
            leo.LampDatas.Clear();
            foreach (var equipment in data.Equipments)
            {
                // A colour rendering index that is not a plain integer, such as "Ra80", is stored
                // as 0; each lamp links back to the object and its photometry.
                var lampData = new UldLampData
                {
                    NoLamps = equipment.NumberOfLamps,
                    LampType = equipment.LampType,
                    TotalFlux = equipment.TotalFlux,
                    TotalLoad = equipment.Wattage,
                    ColorIndex = int.TryParse(equipment.ColorRenderingIndex, out var colorIndex) ? colorIndex : 0,
                    DataSource = LampDataSource.LDS_PHOTOMETRICFILE,
                    LightEmittingObj = leo,
                    PhotometricObject = leo.PhotometricObject
                };
                lampData.Texts[0].Name = equipment.LampType;
                lampData.Texts[0].Color = equipment.ColorTemperature;
                leo.LampDatas.Add(lampData);
            }

            var photometricObject = leo.PhotometricObject;
            // The photometry must be filled before the luminance table, which reads its angles and
            // intensities, and after the lamps, whose flux the table uses.
            Enrich(photometricObject, data);

            var litg = _photometrySuiteFactory.CreateLiTGCalculator();
            var suiteLeo = SuitePhotometry.CreateLightEmittingObject(_photometrySuiteFactory, photometricObject);
            // The sum of TotalFlux over the lamps just added.
            var flux = SuitePhotometry.Flux(leo);
            var cAngles = photometricObject.CAngles;
            var gAngles = photometricObject.GAngles;
            // The table is row-major, with C outer and gamma inner, so the value for C index i and
            // gamma index j sits at i * gAngles.Length + j.
            photometricObject.LuminanceValues = cAngles
                .SelectMany(c => gAngles.Select(g => litg.GetLuminance(suiteLeo, c, g, flux, false))).ToArray();
            // Index of the largest luminance; because the comparison is strict, the first of equal
            // maxima wins.
            var max = 0;
            for (var i = 1; i < photometricObject.LuminanceValues.Length; i++)
            {
                if (photometricObject.LuminanceValues[i] > photometricObject.LuminanceValues[max]) max = i;
            }

            photometricObject.LuminanceMax = photometricObject.LuminanceValues[max];
            // The index maps back to angles: with 19 gamma angles, index 40 is C index 2 and gamma
            // index 2.
            photometricObject.CLuminanceMax = cAngles[max / gAngles.Length];
            photometricObject.GLuminanceMax = gAngles[max % gAngles.Length];
        }

        /// <summary>
        /// The angles and intensities, then the values that depend on them; the file's light output
        /// ratio, downward share and direct ratios replace the calculated ones where it states them.
        /// </summary>
        private static void Enrich(IUldPhotometricObject photometricObject, IPhotometryData data)
        {
            var distribution = data.LightEmittingObject.LightDistribution;
            photometricObject.Name = data.LuminaireName;
            photometricObject.Manufacturer = data.Company;
            photometricObject.MeasureProtocol = data.MeasurementReport;
            photometricObject.MeasureTilt = data.Tilt;
            photometricObject.CorrectionFactor = data.ConversionFactor;
            // Both symmetry enums share the numeric codes, as in LdtSymmetryExtensions.
            photometricObject.Symmetry = (LdtSymmetry) (int) distribution.Symmetry;
            photometricObject.CAngles = distribution.CAngles;
            photometricObject.GAngles = distribution.GAngles;
            photometricObject.IntensityValues = distribution.Intensities;
            photometricObject.CIncrement = Increment(distribution.CAngles);
            photometricObject.GIncrement = Increment(distribution.GAngles);
            // Derived values come from the new angles and intensities, so this runs after they are
            // set and before the file's own values below overwrite some of them.
            photometricObject.CalculateIntensitiesDependentParameters();
            // A light output ratio of 0 or less counts as not stated and leaves the calculated
            // ratios.
            if (data.LightOutputRatio > 0)
            {
                photometricObject.Eta = data.LightOutputRatio;
                photometricObject.EtaBelow = data.DownwardFluxFraction;
                photometricObject.EtaAbove = 100 - data.DownwardFluxFraction;
            }

            // Direct ratios are taken only when at least one is positive; all zeros keep the
            // calculated ones.
            if (data.DirectRatios.Any(r => r > 0))
            {
                photometricObject.DirectRatios = data.DirectRatios;
            }
        }

        /// <summary>
        /// Only the first step is taken: angles 0, 15, 30 give 15, and a single angle or none gives
        /// 0.
        /// </summary>
        private static double Increment(double[] angles) => angles.Length > 1 ? angles[1] - angles[0] : 0;
    }
}
