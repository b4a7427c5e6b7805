/*
 * Collects display data for one node: its id, type and sub type as strings, tooltip text and icon,
 * plus open lists of ancestor ids and error messages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Structure
{
    class NodeInfo
    {
        public List<int> Ancestors = new List<int>();
        public List<string> ErrorList = new List<string>();

        /// <summary>
        /// Type and SubType stay null here, and ToolTipText stays null in both constructors.
        /// </summary>
        public NodeInfo(int id)
        {
            TTIcon = ToolTipIcon.None;
            ID = id;
        }

        public NodeInfo(int id, string type)
        {
            TTIcon = ToolTipIcon.None;
            ID = id;
            Type = type;
        }

        public int ID { get; set; }

        public string Type { get; set; }

        public string SubType { get; set; }

        public string ToolTipText { get; set; }

        public ToolTipIcon TTIcon { get; set; }
    }
}
