/*
 * Serializable record of a geometry's type, its 2D and 3D shape codes, its extent on the three
 * axes, its colour and two flags. It has no behaviour, and ID defaults to -1.
 */
using System;

namespace Structure
{
    /// <summary>
    /// Shape, size and colour of a geometry (table Geometry).
    /// </summary>
    [Serializable]
    public class GeometryData
    {
        public int ID { get; set; } = -1;

        public int GeometryTypeID { get; set; }

        public int Shape2D { get; set; }

        public int Shape3D { get; set; }

        public double SizeX { get; set; }

        public double SizeY { get; set; }

        public double SizeZ { get; set; }

        public int Color { get; set; }

        public bool IncludedInMeasurement { get; set; }

        public bool Rotatable { get; set; }
    }
}
