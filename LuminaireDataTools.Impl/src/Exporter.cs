/*
 * Turns ULD photometry into the photometry suite's data model and hands it to the suite, either to
 * write an Eulumdat file or to render a polar chart. Both public paths go through
 * CreatePhotometryData. It copies the photometric object's values, then adds lamps, the article
 * number and dimensions when the photometry belongs to a light-emitting object and that object to
 * a data item. The single factory field is the suite entry point that all calls share.
 */
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using LuminaireDataTools.Abstracts;
using M3DToolBox.Impl;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Writes ULD photometry as an Eulumdat file and draws its polar diagram.
    /// </summary>
    public sealed class Exporter
    {
        private readonly IPhotometrySuiteFactory _photometrySuiteFactory = PhotometrySuiteFactory.DefaultInstance;
        private static Exporter _defaultInstance;
        public static Exporter DefaultInstance => _defaultInstance ?? (_defaultInstance = new Exporter());

        public byte[] CreateLdtFile(IUldPhotometricObject photometricObject)
        {
            return _photometrySuiteFactory.WritePhotometryDataToLdt(CreatePhotometryData(photometricObject));
        }

        /// <summary>
        /// A square picture of the given size in pixels; 0 takes the chart's default size.
        /// </summary>
        public byte[] CreatePolarDiagram(IUldPhotometricObject photometricObject, int size, GfxFormat format)
        {
            var settings = _photometrySuiteFactory.CreatePolarSettings();
            // Sizes of 0 or below leave the settings' own size in place.
            if (size > 0)
            {
                settings.Size = size;
            }

            return _photometrySuiteFactory.CreatePolarChart(CreatePhotometryData(photometricObject), settings).Render(format);
        }

        public byte[] CreatePolarDiagram(IUldLightEmittingObject leo, int size, GfxFormat format)
        {
            return CreatePolarDiagram(leo.PhotometricObject, size, format);
        }

        /// <summary>
        /// The photometry with the lamps of its light-emitting object and the size, numbers and type of
        /// that object's data item (lengths in mm).
        /// </summary>
        private IPhotometryData CreatePhotometryData(IUldPhotometricObject photometricObject)
        {
            var data = _photometrySuiteFactory.CreatePhotometryData(
                SuitePhotometry.CreateLightEmittingObject(_photometrySuiteFactory, photometricObject), LorReturnMode.FromFile);
            data.Company = photometricObject.Manufacturer;
            data.LuminaireName = photometricObject.Name;
            data.MeasurementReport = photometricObject.MeasureProtocol;
            data.Tilt = photometricObject.MeasureTilt;
            data.ConversionFactor = photometricObject.CorrectionFactor;
            data.DownwardFluxFraction = photometricObject.EtaBelow;
            data.LightOutputRatio = photometricObject.Eta;
            data.DirectRatios = photometricObject.DirectRatios;
            // 1 for rotational symmetry, otherwise 3 until the box check below may change it to 2.
            data.TypeIndicator = photometricObject.Symmetry == LdtSymmetry.RotationalSymmetry ? 1 : 3;

            var leo = photometricObject.UldLightEmittingObject;
            // Photometry without a light-emitting object exports without lamps, luminaire number
            // or dimensions.
            if (leo == null)
            {
                return data;
            }

            foreach (var lampData in leo.LampDatas)
            {
                data.Equipments.Add(_photometrySuiteFactory.CreateEquipment(lampData));
            }

            var dataItem = leo.Parent;
            if (dataItem != null)
            {
                // When TryGetContainerOrFallback finds no texts, the luminaire number stays unset.
                if (dataItem.Texts.TryGetContainerOrFallback(0, out var texts))
                {
                    data.LuminaireNumber = texts.ArticleNo;
                }

                // Sizes are in metres on the data item and in mm in the file, so Size.Y 1.2
                // becomes Length 1200; UldCreator divides by 1000 along the same axes on import.
                data.Length = dataItem.Size.Y * 1000;
                data.Width = dataItem.Size.X * 1000;
                data.Height = dataItem.Size.Z * 1000;
                // Rotationally symmetric photometry stays 1 whatever the shape; only a box whose X
                // and Y differ, such as 1.2 by 0.1, becomes 2, while a square box keeps 3.
                if (data.TypeIndicator != 1 && dataItem.Shape == Shape3dCodes.Quader && dataItem.Size.X != dataItem.Size.Y)
                {
                    // A long box: a linear luminaire.
                    data.TypeIndicator = 2;
                }
            }

            return data;
        }
    }
}
