using System;
using M3DToolBox.Impl;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts
{
    public interface IPluginHelper : IDisposable
    {
        /// <summary>Whether a design application is connected.</summary>
        bool IsRalnerenRunning();

        /// <summary>The manufacturer name the design application knows.</summary>
        string GetCorrectManufacturerName(string name);
    }

    public interface IProductValidator : IDisposable
    {
        bool IsProductValidToSaveFile(IUldProduct uldProduct);
        bool IsProductValid(IUldProduct uldProduct);
    }

    public interface IRegistryAccess
    {
        int? GetInt(string key, string value, int? fallback = null);
    }

    /// <summary>
    /// The settings of the design application's user profile.
    /// </summary>
    public interface IRalnerenProfile
    {
        bool IsUldExportEnabled();
    }

    public enum FileType
    {
        None,
        Ldt,
        Ies,
        Uld
    }

    public interface IFileHelper
    {
        /// <summary>The kind of product or photometry file, <see cref="FileType.None"/> when it is none of them.</summary>
        FileType GetFileType(string file);

        /// <summary>Whether the text is an http(s) or ftp URL, and the URL.</summary>
        bool TryGetUrl(string text, out string url);
    }

    public interface IDownloader
    {
        byte[] Download(string url);
    }

    /// <summary>
    /// Fills ULD objects from files: ULD products, and photometry (LDT, IES).
    /// </summary>
    public interface IUldCreator
    {
        bool TryEnrichProduct(IUldProduct product, string file);
        bool TryEnrichDataItem(IUldDataItem dataItem, string file);
        bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, string file);
        bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, byte[] data);
        bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, string file);
        bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, byte[] data);
    }

    /// <summary>
    /// Puts a 3D model onto a data item.
    /// </summary>
    public interface IUldObjectEnricher
    {
        void Enrich(IUldDataItem dataItem, M3dDescr model);
    }

    public interface IPhotometryCalculatorLegacy
    {
        /// <summary>The intensity in cd/klm at C and gamma given in radians.</summary>
        double GetIntensityRadianLegacy(IUldPhotometricObject photometricObject, double c, double g, InterpolationType interpolation);

        /// <summary>The luminance in cd/m² at C and gamma given in radians.</summary>
        double GetLuminanceRadianLegacy(IUldPhotometricObject photometricObject, double c, double g, InterpolationType interpolation);
    }

    public interface ILeoCalculatorLegacy
    {
        /// <summary>The luminance in cd/m² at C and gamma given in degrees, for the lamps' flux in lm.</summary>
        double CalculateLuminanceDegreeLegacy(IUldLightEmittingObject leo, double c, double g, double flux);
    }
}
