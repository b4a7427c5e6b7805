/*
 * Adapts the photometry suite's static module entry points to one injectable factory interface, so
 * callers get parsers, calculators, detectors, charts, photometry data, distributions and
 * exporters without touching the modules directly. Most members forward unchanged. The parser is
 * configured before it is returned, and this library's symmetry and lamp types are translated into
 * the suite's types. No state is kept apart from the lazily created shared instance.
 */
using System.Text;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Module;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Export.Public;
using Landeno.PhotometrySuite.Import.Public;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Extensions;

namespace LuminaireDataTools.Impl
{
    public sealed class PhotometrySuiteFactory : IPhotometrySuiteFactory
    {
        private static IPhotometrySuiteFactory _defaultInstance;
        /// <summary>
        /// Created on first access and reused by every later caller.
        /// </summary>
        public static IPhotometrySuiteFactory DefaultInstance =>
            _defaultInstance ?? (_defaultInstance = new PhotometrySuiteFactory());

        public IPhotometryParser CreatePhotometryParser(LorReturnMode lorReturnMode)
        {
            var parser = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(lorReturnMode);
            // Every parser handed out here accepts data whose luminous flux is zero.
            parser.AllowLuminousFluxZero(true);
            return parser;
        }

        public ILiTGMethod CreateLiTGCalculator() =>
            Landeno.PhotometrySuite.Analytics.Module.CreateLiTGCalculator();

        public IPhotometryFileTypeDetector CreateFileTypeDetector() =>
            Landeno.PhotometrySuite.Import.Module.CreateFileTypeDetector();

        public IPolarLdcSettings CreatePolarSettings() =>
            ChartSettings.CreateForPolarLdc();

        public IPolarLdcChart CreatePolarChart(IPhotometryData photometryData,
            IPolarLdcSettings settings) =>
            Landeno.PhotometrySuite.Charts.Module.Charts.CreatePolarLdcChart(photometryData, settings);

        public IPhotometryData CreatePhotometryData(LorReturnMode lorReturnMode) =>
            Landeno.PhotometrySuite.Core.Module.CreatePhotometryData(lorReturnMode);

        public IPhotometryData CreatePhotometryData(ILightEmittingObject leo,
            LorReturnMode lorReturnMode) =>
            Landeno.PhotometrySuite.Core.Module.CreatePhotometryData(leo, lorReturnMode);

        /// <summary>
        /// The suite receives null as its first argument and the symmetry converted by
        /// ToPhotometrySuite; with the defaults, flux is 0.0 and isAbsolute is false.
        /// </summary>
        public ILightDistribution CreateLightDistribution(double[] cAngles, double[] gAngles,
            double[] intensities, UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry symmetry,
            double flux = 0.0, bool isAbsolute = false) =>
            Landeno.PhotometrySuite.Core.Module.CreateLightDistribution(null, cAngles,
                gAngles, intensities, symmetry.ToPhotometrySuite(), flux, isAbsolute);

        /// <inheritdoc />
        public ILightEmittingObject CreateLightEmittingObject(
            ILightDistribution lightDistribution) =>
            Landeno.PhotometrySuite.Core.Module.CreateLightEmittingObject(lightDistribution);

        /// <summary>
        /// Name and colour come from lampData.Texts[0], so the lamp data must hold at least one
        /// text entry; the lamp count, total flux, colour index and total load pass through
        /// unchanged.
        /// </summary>
        public IEquipmentMutable CreateEquipment(
            UnifiedLuminaireDataTools.Abstract.LampData.IUldLampData lampData) =>
            Landeno.PhotometrySuite.Core.Module.CreateEquipment(
                lampData.NoLamps,
                lampData.Texts[0].Name,
                lampData.TotalFlux,
                lampData.Texts[0].Color,
                lampData.ColorIndex,
                lampData.TotalLoad);

        public byte[] WritePhotometryDataToLdt(IPhotometryData data)
        {
            // A new exporter is made on each call, and the bytes use Encoding.Default, so their
            // text encoding follows the running process rather than a fixed code page.
            IExport export = Landeno.PhotometrySuite.Export.Module.CreateLdtExport();
            return export.ExportAsByteArray(data, Encoding.Default);
        }
    }
}
