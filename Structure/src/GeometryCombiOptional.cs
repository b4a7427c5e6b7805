using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// Alternative geometry combinations of which one is chosen.
    /// </summary>
    [Serializable]
    public class GeometryCombiOptional : BasicFilesObject
    {
        public List<GeometryCombi> GeometryCombis { get; set; } = new List<GeometryCombi>();
    }
}
