/*
 * Supplies the in-memory light-emitting object with its texts, lamp selection data and luminaire
 * maintenance factors. The constructors store the emergency flag and parent, then attach a new
 * photometric object through the PhotometricObject setter, which makes the object and its
 * photometry point at each other. LeoMaintenanceFactors checks its arrays: IsIntervalsValid tests
 * the interval list alone, and IsFactoryValid picks one environment's factor array, runs that
 * interval check, then tests the factors.
 */
using System;
using System.Collections.Generic;
using Landeno.Ralneren.UnifiedLuminaireData;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.Photometry;

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj
{
    public class UldLightEmittingObject : IUldLightEmittingObject
    {
        /// <summary>
        /// Backing field, so the setter can link the assigned photometric object back to this
        /// object.
        /// </summary>
        private IUldPhotometricObject _photometricObject;

        /// <summary>
        /// Delegates with a null parent, so Parent must be set later if the object belongs to a
        /// data item.
        /// </summary>
        public UldLightEmittingObject(bool isEmergency) : this(isEmergency, null)
        {
        }

        /// <summary>
        /// A new object starts with an empty photometric object that points back to it.
        /// </summary>
        public UldLightEmittingObject(bool isEmergency, IUldDataItem parent)
        {
            IsEmergency = isEmergency;
            Parent = parent;
            // Assigned through the property rather than the field, so the new object's
            // UldLightEmittingObject is set to this.
            PhotometricObject = new UldPhotometricObject();
        }

        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public ITextContainer<ILeoTextContainer> Texts { get; } = new TextContainer<ILeoTextContainer, LeoTextContainer>();
        public bool IsEmergency { get; set; }
        public bool IsAbsolutePhotometry { get; set; }
        public bool LampCanOverridePhotometry { get; set; }
        /// <summary>
        /// Starts at 1.0, while the other doubles start at 0.
        /// </summary>
        public double DimValue { get; set; } = 1.0;
        public LumDistType DistType { get; set; }
        public LightEmittingPartShape Shape2D { get; set; }

        public Vector3D Size { get; } = new Vector3D();
        public Vector3D Position { get; } = new Vector3D();
        public Vector3D Rotation { get; } = new Vector3D();
        public double HeightC0 { get; set; }
        public double HeightC90 { get; set; }
        public double HeightC180 { get; set; }
        public double HeightC270 { get; set; }
        public double LvkRotation { get; set; }
        public double RotMin { get; set; }
        public double RotMax { get; set; }
        public double RotDist { get; set; }
        public double TiltMin { get; set; }
        public double TiltMax { get; set; }
        public double TiltDist { get; set; }

        public IList<IUldLampData> LampDatas { get; } = new List<IUldLampData>();
        public IList<ILampSelectionData> LampSelectionDatas { get; } = new List<ILampSelectionData>();
        public LampUpdate LampUpdate { get; set; }
        public ILeoMaintenanceFactors MaintenanceFactors { get; } = new LeoMaintenanceFactors();
        /// <summary>
        /// Set explicitly because the enum's zero value is ManufacturerData.
        /// </summary>
        public MaintenanceLuminaireType MaintenanceType { get; set; } = MaintenanceLuminaireType.Undefined;
        public double StandbyPower { get; set; }
        public double ParasiticPower { get; set; }
        public double ChargingPower { get; set; }

        public IUldPhotometricObject PhotometricObject
        {
            get => _photometricObject;
            set
            {
                _photometricObject = value;
                // Null is stored without a back-link, and the object held before keeps whatever
                // UldLightEmittingObject it had.
                if (value != null) value.UldLightEmittingObject = this;
            }
        }

        public IUldDataItem Parent { get; set; }
    }

    public class LeoTextContainer : ILeoTextContainer
    {
        public string DisplayName { get; set; } = string.Empty;
    }

    public class LampSelectionData : ILampSelectionData
    {
        public int ParamsVersion { get; set; }
        public string LampType { get; set; } = string.Empty;
        public int DesignationType { get; set; }
        public string Manufacturer { get; set; } = string.Empty;
        public string Socket { get; set; } = string.Empty;
        public string ControlGear { get; set; } = string.Empty;
        public double Power { get; set; }
        public double Voltage { get; set; }
    }

    public class LeoMaintenanceFactors : ILeoMaintenanceFactors
    {
        public double[] Intervals { get; set; } = Array.Empty<double>();
        public double[] VeryCleanFactors { get; set; } = Array.Empty<double>();
        public double[] CleanFactors { get; set; } = Array.Empty<double>();
        public double[] NormalFactors { get; set; } = Array.Empty<double>();
        public double[] DirtyFactors { get; set; } = Array.Empty<double>();

        /// <summary>
        /// Intervals are valid when there is at least one, none is negative and they rise strictly.
        /// </summary>
        public bool IsIntervalsValid()
        {
            // A null or empty interval list fails, so no environment's factors can be valid
            // without intervals.
            if (Intervals == null || Intervals.Length == 0) return false;
            for (var i = 0; i < Intervals.Length; i++)
            {
                // The rise must be strict: [0, 1, 3] passes, [1, 1] fails on the repeat and [2, 1]
                // on the drop; a negative first value fails too.
                if (Intervals[i] < 0 || (i > 0 && Intervals[i] <= Intervals[i - 1])) return false;
            }
            return true;
        }

        /// <summary>
        /// The factors of an environment are valid with valid intervals, one factor per interval,
        /// each in 0..1.
        /// </summary>
        public bool IsFactoryValid(EnvironmentConditions condition)
        {
            // Arrays are picked by position: NoPolluted takes VeryCleanFactors, VeryClean takes
            // CleanFactors, and Normal and Dirty take their namesakes; any other number, e.g. a
            // cast 4, gives null.
            var factors = condition switch
            {
                EnvironmentConditions.NoPolluted => VeryCleanFactors,
                EnvironmentConditions.VeryClean => CleanFactors,
                EnvironmentConditions.Normal => NormalFactors,
                EnvironmentConditions.Dirty => DirtyFactors,
                _ => null
            };
            // The length test comes after IsIntervalsValid, which has already ruled out a null
            // Intervals.
            if (factors == null || !IsIntervalsValid() || factors.Length != Intervals.Length) return false;
            foreach (var f in factors)
            {
                // Bounds are inclusive: with Intervals [1, 2, 3], NormalFactors [1, 0.9, 0] passes
                // and [0.9, 1.2, 0.8] fails on 1.2.
                if (f < 0 || f > 1) return false;
            }
            return true;
        }
    }
}
