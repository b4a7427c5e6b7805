using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// A combination of accessory modifications.
    /// </summary>
    [Serializable]
    public class ModificationCombi : BasicFilesObject
    {
        public List<Modification> Modifications { get; set; } = new List<Modification>();
    }
}
