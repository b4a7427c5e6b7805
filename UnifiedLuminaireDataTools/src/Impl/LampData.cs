/*
 * Supplies the default in-memory lamp record, its texts and its maintenance curves. Numeric fields
 * start at zero, except the lamp count and the four factors, which start at one. Strings start
 * empty and reference members get fresh objects, while the links to a light-emitting object and a
 * photometric object stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Landeno.Ralneren.UnifiedLuminaireData;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.MathTypes;

namespace UnifiedLuminaireDataTools.Impl.LampData
{
    public class UldLampData : IUldLampData
    {
        public ITextContainer<ILampDataTextContainer> Texts { get; } = new TextContainer<ILampDataTextContainer, LampDataTextContainer>();
        public int ArticleId { get; set; }
        public string Manufacturer { get; set; } = string.Empty;
        /// <summary>
        /// A new record counts one lamp rather than zero.
        /// </summary>
        public int NoLamps { get; set; } = 1;
        public double TotalFlux { get; set; }
        public double TotalLoad { get; set; }
        public double LampLoad { get; set; }
        public double CorrectionFactor { get; set; } = 1.0;
        public int ColorIndex { get; set; }
        public bool Dimmable { get; set; }
        public string LampType { get; set; } = string.Empty;
        public LampDesignationType DesignationType { get; set; }
        public string Socket { get; set; } = string.Empty;
        public string ControlGear { get; set; } = string.Empty;
        public double Voltage { get; set; }
        public double EmergencyBallastLumenFactor { get; set; } = 1.0;
        public double BallastLumenFactor { get; set; } = 1.0;
        public double LampAdaptionFactor { get; set; } = 1.0;
        /// <summary>
        /// Set explicitly because the enum's zero value is LAMP_MANUF_DATA, not undefined.
        /// </summary>
        public MaintenanceLampType MaintenanceType { get; set; } = MaintenanceLampType.LAMP_UNDEF;
        public LampDataSource DataSource { get; set; }
        public EvaluationPowerType EvaluationPower { get; set; }
        /// <summary>
        /// Midnight on 1 January 2000; ToRalnerenTimestamp turns it into "20000101" read as hex,
        /// 0x20000101, the model's default timestamp.
        /// </summary>
        public DateTime TimeStamp { get; set; } = new DateTime(2000, 1, 1);
        public double LifeTime { get; set; }
        public double BeamAngle { get; set; }
        /// <summary>
        /// Settable here, unlike the get-only colour of a data item, so a caller can replace the
        /// whole colour object.
        /// </summary>
        public IRgbColor Color { get; set; } = new RgbColor();
        public int ColorTemperature { get; set; }
        public double Diameter { get; set; }
        public string EuropeanArticleNo { get; set; } = string.Empty;
        public double GrossPrice { get; set; }
        public string Currency { get; set; } = string.Empty;
        public ILampMaintenanceFactors MaintenanceFactors { get; } = new LampMaintenanceFactors();
        public ISpectrumData SpectrumData { get; } = new SpectrumData();
        public string SpectrumName { get; set; } = string.Empty;
        public IList<IUldPicture> Pictures { get; } = new List<IUldPicture>();
        /// <summary>
        /// Plain auto-properties: assigning either link sets no back-reference, unlike the
        /// PhotometricObject setter of the light-emitting object.
        /// </summary>
        public IUldLightEmittingObject LightEmittingObj { get; set; }
        public IUldPhotometricObject PhotometricObject { get; set; }
    }

    public class LampDataTextContainer : ILampDataTextContainer
    {
        public string Name { get; set; } = string.Empty;
        public string ArticleName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string ArticleNo { get; set; } = string.Empty;
        public string Color { get; set; } = string.Empty;
    }

    public class LampMaintenanceFactors : ILampMaintenanceFactors
    {
        /// <summary>
        /// The settable arrays start empty rather than null; arrays of different lengths are not
        /// checked here.
        /// </summary>
        public double[] BurningTimes { get; set; } = Array.Empty<double>();
        public double[] LumenFactors { get; set; } = Array.Empty<double>();
        public double[] SurvivalFactors { get; set; } = Array.Empty<double>();
    }
}
