/*
 * Marks a geometry node as a filter through its node type and subtype, and reads and writes its
 * UpdateGUID information.
 */
using StructureEnums;
using System;

namespace Structure
{
    /// <summary>
    /// A filter geometry with its spectrum.
    /// </summary>
    [Serializable]
    public class Filter : Geometry
    {
        public Filter()
        {
            // Filters are stored as geometry nodes, and only the subtype tells them apart.
            NodeType = (int)NodeTypes.Geometry;
            NodeSubType = (int)NodeSubTypes.FilterGeometry;
        }

        public string UpdateGUID
        {
            get => GetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, string.Empty);
            set => SetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, value);
        }
    }
}
