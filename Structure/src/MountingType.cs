using System;
using Landeno.Security.Cryptography;

namespace Structure
{
    [Serializable()]
    public class MountingType : BasicObject
    {
        private int m_MountingTypeID = 0 ;
        private double m_DefaultDistance = 0 ;
        private double m_MountingHeight = 0;
        public int MountingTypeID
        {
            get { return m_MountingTypeID; }
            set { m_MountingTypeID = value; }
        }
        public double DefaultDistance
        {
            get { return m_DefaultDistance; }
            set { m_DefaultDistance = value; }
        }
        public double MountingHeight
        {
            get { return m_MountingHeight; }
            set { m_MountingHeight = value; }
        }
        /// <summary>
        /// This constructor sets NodeType. The two overloads below call it to set the same
        /// value.
        /// </summary>
        public MountingType()
        {
            this.NodeType = 9;
        }
        public MountingType(int mountingTypeID) : this()
        {
            m_MountingTypeID = mountingTypeID;
        }
        public MountingType(int mountingTypeID, double defaultDistance, double mountingHeight) : this()
        {
            m_MountingTypeID = mountingTypeID;
            m_MountingHeight = mountingHeight;
            m_DefaultDistance = defaultDistance;
        }

//Checks the Input of this Class
//<returns>Returns if Data is Valid</returns>


        public bool Check()
        {
            // Valid when height and type ID are zero or positive. DefaultDistance is not checked,
            // so a negative distance still passes.
            if (m_MountingHeight >= 0 && m_MountingTypeID >= 0)
                return true;
            else
                return false;
        }

//Creates a Hash Value out of the Input
//<returns>Returns a Hash-Value (String)</returns>
//<remarks>Use this Function to Create HashValues</remarks>



                  public string CreateHash()
        {
             // The values are joined with no separator and formatted with the current culture. ID
             // 1, distance 23, height 4 gives the same input string, "1234", as ID 12, distance 3,
             // height 4. A distance of 1.5 becomes "1,5" under a comma-decimal culture, which
             // changes the hash.
             return MD5Hash.ComputeHash(m_MountingTypeID.ToString() +   m_DefaultDistance.ToString() + m_MountingHeight.ToString());
        }

    }
}
