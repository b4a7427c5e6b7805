using StructureEnums;
using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// A module geometry: its channels, its own geometries and its total load.
    /// </summary>
    [Serializable]
    public class Module : Geometry
    {
        public List<Channel> Channels { get; set; } = new List<Channel>();

        public List<Geometry> Geometries { get; set; } = new List<Geometry>();

        /// <summary>
        /// Total load of the module in W.
        /// </summary>
        public double TotalLoad { get; set; }

        public string GetName(int langID)
        {
            return GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }
    }
}
