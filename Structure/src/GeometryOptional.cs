using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Alternative geometries of which one is chosen.
    /// </summary>
    [Serializable]
    public class GeometryOptional : BasicFilesObject
    {
        public List<Geometry> Geometries { get; set; } = new List<Geometry>();
    }
}
