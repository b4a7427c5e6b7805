/*
 * Holds a list of Mounting objects under node type 11, sub type 0. The list starts empty, and the
 * setter replaces it as a whole.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    [Serializable()]
    public class MountingOptional : BasicObject
    {
        private List<Mounting> m_Mountings = new List<Mounting>();
        public MountingOptional()
        {
            this.NodeSubType = 0;
            this.NodeType = 11;

        }
        public List<Mounting> Mountings
        {
            get { return m_Mountings; }
            set { m_Mountings = value; }
        }

    }
}
