using System;
using System.Collections.Generic;

namespace Structure
{
    /// <summary>
    /// A structure node with attached files.
    /// </summary>
    [Serializable]
    public class BasicFilesObject : BasicObject
    {
        private List<File> m_Files = new List<File>();

        public List<File> Files
        {
            get => m_Files;
            set => m_Files = value;
        }
    }
}
