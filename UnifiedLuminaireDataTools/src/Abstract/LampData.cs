/*
 * Declares the lamp record of a light-emitting object: counts, flux and load, ballast and adaption
 * factors, colour and spectrum, pricing, pictures and maintenance curves, with links to the owning
 * light-emitting object and a photometric object. Its enum-typed members reuse the shared model
 * enums, so their numbers match the model's. ILampMaintenanceFactors keeps three parallel arrays
 * indexed by burning time.
 */
using System;
using System.Collections.Generic;
using Landeno.Ralneren.UnifiedLuminaireData;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;

namespace UnifiedLuminaireDataTools.Abstract.LampData
{
    /// <summary>
    /// The lamps of a light-emitting object: count, flux, load, colour, maintenance and spectrum.
    /// </summary>
    public interface IUldLampData
    {
        ITextContainer<ILampDataTextContainer> Texts { get; }
        int ArticleId { get; set; }
        string Manufacturer { get; set; }
        int NoLamps { get; set; }
        double TotalFlux { get; set; }
        double TotalLoad { get; set; }
        double LampLoad { get; set; }
        double CorrectionFactor { get; set; }
        int ColorIndex { get; set; }
        bool Dimmable { get; set; }
        string LampType { get; set; }
        LampDesignationType DesignationType { get; set; }
        string Socket { get; set; }
        string ControlGear { get; set; }
        double Voltage { get; set; }
        double EmergencyBallastLumenFactor { get; set; }
        double BallastLumenFactor { get; set; }
        double LampAdaptionFactor { get; set; }
        /// <summary>
        /// LAMP_UNDEF is -1, so a zero value here means LAMP_MANUF_DATA, not undefined.
        /// </summary>
        MaintenanceLampType MaintenanceType { get; set; }
        LampDataSource DataSource { get; set; }
        EvaluationPowerType EvaluationPower { get; set; }
        /// <summary>
        /// TimestampExtensions converts between this DateTime and the hexadecimal yyyymmdd integer
        /// form.
        /// </summary>
        DateTime TimeStamp { get; set; }
        double LifeTime { get; set; }
        double BeamAngle { get; set; }
        IRgbColor Color { get; set; }
        int ColorTemperature { get; set; }
        double Diameter { get; set; }
        string EuropeanArticleNo { get; set; }
        double GrossPrice { get; set; }
        string Currency { get; set; }
        ILampMaintenanceFactors MaintenanceFactors { get; }
        ISpectrumData SpectrumData { get; }
        string SpectrumName { get; set; }
        IList<IUldPicture> Pictures { get; }
        /// <summary>
        /// Link to the owning object; the interface does not tie it to that object's LampDatas
        /// list.
        /// </summary>
        IUldLightEmittingObject LightEmittingObj { get; set; }
        IUldPhotometricObject PhotometricObject { get; set; }
    }

    public interface ILampDataTextContainer
    {
        string Name { get; set; }
        string ArticleName { get; set; }
        string Description { get; set; }
        string ArticleNo { get; set; }
        string Color { get; set; }
    }

    /// <summary>
    /// Lumen maintenance and survival factors of the lamp, one per burning time (hours).
    /// </summary>
    public interface ILampMaintenanceFactors
    {
        /// <summary>
        /// BurningTimes[i] pairs with LumenFactors[i] and SurvivalFactors[i]; the interface does
        /// not enforce equal lengths, so readers should check them.
        /// </summary>
        double[] BurningTimes { get; set; }
        double[] LumenFactors { get; set; }
        double[] SurvivalFactors { get; set; }
    }
}
