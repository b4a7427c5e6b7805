using StructureEnums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// A channel of a module: its geometries (the equipment and the lamp) and files.
    /// </summary>
    [Serializable]
    public class Channel : BasicFilesObject
    {
        public List<Geometry> Geometries { get; set; } = new List<Geometry>();

        /// <summary>
        /// The channel's lamp: the first lamp geometry of the channel.
        /// </summary>
        public LampGeometry Lamp => Geometries.OfType<LampGeometry>().FirstOrDefault();

        /// <summary>
        /// The channel's equipment: the first equipment of the channel.
        /// </summary>
        public Equipment Equipment => Geometries.OfType<Equipment>().FirstOrDefault();

        /// <summary>
        /// The channel's name in the language; the lamp's name when the channel has none.
        /// </summary>
        public string GetDisplayName(int langID)
        {
            var name = GetLandenoDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
            return string.IsNullOrEmpty(name) && Lamp != null ? Lamp.GetName(langID) : name;
        }
    }
}
