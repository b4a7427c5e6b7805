using System;

namespace Structure
{
    /// <summary>
    /// A geometry node: its geometry data, rotations about the three axes, parent, sort number and spectrum.
    /// </summary>
    [Serializable]
    public class Geometry : BasicFilesObject
    {
        public GeometryData GeoData { get; set; }

        public GeometryModification ModX { get; set; }

        public GeometryModification ModY { get; set; }

        public GeometryModification ModZ { get; set; }

        public Geometry Parent { get; set; }

        public int SortNo { get; set; }

        /// <summary>
        /// True when only the link to the node is saved, not the node itself.
        /// </summary>
        public bool LinkOnly { get; set; }

        public Spectrum SpectrumRef { get; set; }
    }
}
