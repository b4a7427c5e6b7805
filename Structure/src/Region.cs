using StructureEnums;
using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// A custom region node and its countries.
    /// </summary>
    [Serializable]
    public class Region : BasicObject
    {
        public Region()
        {
            NodeType = (int)NodeTypes.CUSTOM_REGION;
        }

        public List<Country> Countries { get; set; } = new List<Country>();
    }
}
