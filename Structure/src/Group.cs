using StructureEnums;
using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// A group node and its numbered content.
    /// </summary>
    [Serializable]
    public class Group : BasicFilesObject
    {
        public Group()
        {
            NodeType = (int)NodeTypes.Group;
        }

        public List<NumberedObject> ContentList { get; set; } = new List<NumberedObject>();

        /// <summary>
        /// True when only the link to the group is saved, not the group itself.
        /// </summary>
        public bool LinkOnly { get; set; }

        public string UpdateGUID
        {
            get => GetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, string.Empty);
            set => SetLandenoDefinedInfoValue(InfoTypes.UpdateGUID, value);
        }
    }
}
