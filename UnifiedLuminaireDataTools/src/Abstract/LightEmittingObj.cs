/*
 * Declares a light-emitting object: its placement and tilt and rotation ranges inside a data item,
 * its lamps and lamp selection criteria, photometry, luminaire maintenance factors and power
 * figures. ILeoMaintenanceFactors keeps one array of intervals and four parallel factor arrays,
 * one per environment, and offers two validity checks; the implementation of IsFactoryValid relies
 * on IsIntervalsValid. The enums keep the model's numbers.
 */
using System.Collections.Generic;
using Landeno.Ralneren.UnifiedLuminaireData;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    /// <summary>
    /// A light-emitting part of a data item (LEO): geometry, lamps, photometry, maintenance and
    /// power figures.
    /// </summary>
    public interface IUldLightEmittingObject
    {
        int Id { get; set; }
        string Name { get; set; }
        ITextContainer<ILeoTextContainer> Texts { get; }
        bool IsEmergency { get; set; }
        bool IsAbsolutePhotometry { get; set; }
        bool LampCanOverridePhotometry { get; set; }
        double DimValue { get; set; }
        LumDistType DistType { get; set; }
        /// <summary>
        /// Point is 0, so an unset shape reads as Point.
        /// </summary>
        LightEmittingPartShape Shape2D { get; set; }

        Vector3D Size { get; }
        Vector3D Position { get; }
        Vector3D Rotation { get; }
        double HeightC0 { get; set; }
        double HeightC90 { get; set; }
        double HeightC180 { get; set; }
        double HeightC270 { get; set; }
        double LvkRotation { get; set; }
        double RotMin { get; set; }
        double RotMax { get; set; }
        double RotDist { get; set; }
        double TiltMin { get; set; }
        double TiltMax { get; set; }
        double TiltDist { get; set; }

        IList<IUldLampData> LampDatas { get; }
        IList<ILampSelectionData> LampSelectionDatas { get; }
        LampUpdate LampUpdate { get; set; }
        ILeoMaintenanceFactors MaintenanceFactors { get; }
        MaintenanceLuminaireType MaintenanceType { get; set; }
        double StandbyPower { get; set; }
        double ParasiticPower { get; set; }
        double ChargingPower { get; set; }

        /// <summary>
        /// The implementation's setter sets the assigned object's UldLightEmittingObject back to
        /// this object.
        /// </summary>
        IUldPhotometricObject PhotometricObject { get; set; }
        IUldDataItem Parent { get; set; }
    }

    public interface ILeoTextContainer
    {
        string DisplayName { get; set; }
    }

    public interface ILampSelectionData
    {
        int ParamsVersion { get; set; }
        string LampType { get; set; }
        int DesignationType { get; set; }
        string Manufacturer { get; set; }
        string Socket { get; set; }
        string ControlGear { get; set; }
        double Power { get; set; }
        double Voltage { get; set; }
    }

    /// <summary>
    /// Luminaire maintenance factors per environment, one per interval (years).
    /// </summary>
    public interface ILeoMaintenanceFactors
    {
        /// <summary>
        /// Each factor array is indexed like Intervals: factor i applies at interval i.
        /// </summary>
        double[] Intervals { get; set; }
        double[] VeryCleanFactors { get; set; }
        double[] CleanFactors { get; set; }
        double[] NormalFactors { get; set; }
        double[] DirtyFactors { get; set; }
        bool IsIntervalsValid();
        /// <summary>
        /// The implementation also requires valid intervals, so this returns false whenever
        /// IsIntervalsValid does.
        /// </summary>
        bool IsFactoryValid(EnvironmentConditions condition);
    }

    /// <summary>
    /// Same numbers as the model's EC_VERY_CLEAN ... EC_DIRTY.
    /// </summary>
    public enum EnvironmentConditions
    {
        NoPolluted = 0,
        VeryClean = 1,
        Normal = 2,
        Dirty = 3
    }

    public enum LightEmittingPartShape
    {
        Point = 0,
        Square = 1,
        Disc = 2,
        Ring = 3
    }

    /// <summary>
    /// Same numbers as the model's MaintenanceLeoType.
    /// </summary>
    public enum MaintenanceLuminaireType
    {
        /// <summary>
        /// Undefined is -1 and the rest count up from 0, so UserDefined is 7; inserting a member
        /// renumbers the later ones.
        /// </summary>
        Undefined = -1,
        ManufacturerData = 0,
        BareLampBatten,
        OpenTopReflector,
        ClosedTopReflector,
        EnclosedIp2X,
        DustproofIp5X,
        IndirectUplight,
        UserDefined
    }

    /// <summary>
    /// Same numbers as the model's LampUpdateFlags.
    /// </summary>
    public enum LampUpdate
    {
        /// <summary>
        /// Replace is 3, the same number as Add | Remove, although the enum carries no Flags
        /// attribute.
        /// </summary>
        None = 0,
        Add = 1,
        Remove = 2,
        Replace = 3
    }
}
