/*
 * Holds a node's integer id together with its type and sub type, taken from StructureEnums. All
 * three values are set in the constructor and can be changed later through the properties.
 */
using System;


namespace Structure
{
    [Serializable()]
    public class Node
    {
        private int m_Id;
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        private StructureEnums.NodeTypes m_Type;
        public StructureEnums.NodeTypes Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        private StructureEnums.NodeSubTypes m_SubType;
        public StructureEnums.NodeSubTypes SubType
        {
            get { return m_SubType; }
            set { m_SubType = value; }
        }
        /// <summary>
        /// No checks are made: any id and any enum value, even one outside the defined names, are
        /// stored as given.
        /// </summary>
        public Node(int id, StructureEnums.NodeTypes type, StructureEnums.NodeSubTypes subType)
        {
            m_Id = id;
            m_Type = type;
            m_SubType = subType;
        }
    }
}
