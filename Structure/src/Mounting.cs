/*
 * Mounting node whose constructor sets its node type to Mounting. The other properties hold its
 * mounting information record, with MountingInfoID defaulting to -1 and LandenoDefined defaulting
 * to 1.
 */
using StructureEnums;
using System;

namespace Structure
{
    /// <summary>
    /// A mounting node and its mounting information record.
    /// </summary>
    [Serializable]
    public class Mounting : BasicFilesObject
    {
        public Mounting()
        {
            NodeType = (int)NodeTypes.Mounting;
        }

        public int MountingInfoID { get; set; } = -1;

        public int MountingType { get; set; }

        public int RalnerenMountingType { get; set; }

        public double DefaultDistance { get; set; }

        public double MountingHeight { get; set; }

        public int LandenoDefined { get; set; } = 1;
    }
}
