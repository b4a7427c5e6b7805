/*
 * Plain data holder pairing an internal name with integer-keyed labels.
 */
using System.Collections.Generic;

namespace SearchTableWorksModel
{
    public class DatabaseInfo
    {
        public string InternalName { get; set; }
        /// <summary>
        /// Starts null until assigned.
        /// </summary>
        public Dictionary<int, string> DatabaseLabel { get; set; }
    }
}
