/*
 * Declares the two factory contracts the tools build on, with no implementation here.
 * IProductFactory makes ULD and SLD products and the parts below them: a data item is made for a
 * given product, and a light-emitting object for a given data item. IPhotometrySuiteFactory makes
 * the photometry suite's objects; a distribution from CreateLightDistribution is wrapped by
 * CreateLightEmittingObject, and a polar chart joins photometry data with settings from
 * CreatePolarSettings.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import.Public;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Sld;

namespace LuminaireDataTools.Abstracts
{
    /// <summary>
    /// Creates products and their parts, and tells whether a file or byte array is a ULD or SLD product.
    /// </summary>
    public interface IProductFactory
    {
        ISldProduct CreateSldProduct();
        IUldProduct CreateUldProduct();
        IUldDataItem CreateDataItem(IUldProduct product);
        IUldLightEmittingObject CreateLightEmittingObject(IUldDataItem dataItem, bool isEmergency);
        IUldPhotometricObject CreatePhotometricObject();
        /// <summary>
        /// Each check has a file path overload and a byte array overload, so content held in memory
        /// can be tested without writing a file.
        /// </summary>
        bool IsSldReadable(string file);
        bool IsSldReadable(byte[] data);
        bool IsUldReadable(string file);
        bool IsUldReadable(byte[] data);
    }

    /// <summary>
    /// Creates the photometry suite's parser, calculators, charts and photometry objects.
    /// </summary>
    public interface IPhotometrySuiteFactory
    {
        IPhotometryParser CreatePhotometryParser(LorReturnMode lorReturnMode);
        ILiTGMethod CreateLiTGCalculator();
        IPhotometryFileTypeDetector CreateFileTypeDetector();
        IPolarLdcSettings CreatePolarSettings();
        IPolarLdcChart CreatePolarChart(IPhotometryData photometryData, IPolarLdcSettings settings);
        IPhotometryData CreatePhotometryData(LorReturnMode lorReturnMode);
        IPhotometryData CreatePhotometryData(ILightEmittingObject leo, LorReturnMode lorReturnMode);
        /// <summary>
        /// Flux and isAbsolute are optional; SuitePhotometry passes the lamps' summed flux (0 when
        /// there is no light-emitting object) and that object's absolute flag.
        /// </summary>
        ILightDistribution CreateLightDistribution(double[] cAngles, double[] gAngles, double[] intensities,
            LdtSymmetry symmetry, double flux = 0.0, bool isAbsolute = false);

        /// <summary>
        /// A light-emitting object of the suite around the distribution.
        /// </summary>
        ILightEmittingObject CreateLightEmittingObject(ILightDistribution lightDistribution);

        IEquipmentMutable CreateEquipment(IUldLampData lampData);
        byte[] WritePhotometryDataToLdt(IPhotometryData data);
    }
}
