/*
 * Serializable record that places a light emitting object by position and rotation on three axes
 * and carries its photometric settings, such as flux correction, dimming, emergency use, parasitic
 * power and lamp override flags. ID defaults to -1.
 */
using System;

namespace Structure
{
    /// <summary>
    /// Position, rotation and photometric settings of a light emitting object.
    /// </summary>
    [Serializable]
    public class PhotometryData
    {
        public int ID { get; set; } = -1;

        public double PosX { get; set; }

        public double PosY { get; set; }

        public double PosZ { get; set; }

        public double RotX { get; set; }

        public double RotY { get; set; }

        public double RotZ { get; set; }

        public double FluxCorrectionFactor { get; set; }

        public int LDTInsertionSide { get; set; }

        public int LumDistType { get; set; }

        public double DimValue { get; set; }

        public bool Emergency { get; set; }

        public int CIELightEmittingObjTypeID { get; set; }

        public double ParasiticPower { get; set; }

        public bool LampCanOverridePhotometry { get; set; }

        public int LampUpdateFlag { get; set; }
    }
}
