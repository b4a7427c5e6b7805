using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// A light emitting object: its photometric surface, its lamp data and the optional lamp data.
    /// </summary>
    [Serializable]
    public class LEO
    {
        public PhotometricGeometry LightEmittingSurface { get; set; }

        public LampData LampData { get; set; }

        public IEnumerable<LampData> LampDataOptionals { get; set; } = new List<LampData>();
    }
}
