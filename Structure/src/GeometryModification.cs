using StructureEnums;
using System;

namespace Structure
{
    /// <summary>
    /// Rotation and displacement range of a geometry about one axis (table GeometryModification).
    /// </summary>
    [Serializable]
    public class GeometryModification
    {
        public int ID { get; set; } = -1;

        /// <summary>
        /// The axis (<see cref="Axises"/>) as stored in the database.
        /// </summary>
        public int Axis { get; set; }

        public double MinAngle { get; set; }

        public double MaxAngle { get; set; }

        public double DefaultAngle { get; set; }

        public double BasicAngle { get; set; }

        public double Step { get; set; }

        public double Displacement { get; set; }

        public double MinDisplacement { get; set; }

        public double MaxDisplacement { get; set; }
    }
}
