using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Structure
{
    /// <summary>
    /// Serialization, string and version helpers, and the database versions the structure update found.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The editor version that last opened the database (status MinRequiredDMTVersion).
        /// </summary>
        public static string LastOpenendWithDmsVersion { get; set; }

        /// <summary>
        /// The incremental database version found before the structure update.
        /// </summary>
        public static int PreviousDatabaseVersion { get; set; }

        /// <summary>
        /// The incremental database version of the compiled template.
        /// </summary>
        public static int CurrentIncrementalDatabaseVersion => TemplateDbConstants.IncrementalDatabaseVersion;

        public static void Serialize(object obj, string fileName)
        {
            using (var stream = System.IO.File.Create(fileName))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }

        public static object Deserialize(string fileName)
        {
            using (var stream = System.IO.File.OpenRead(fileName))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// The string cut to at most maxLength characters.
        /// </summary>
        public static string ShortenString(string value, int maxLength)
        {
            return value != null && value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }

        /// <summary>
        /// True when the second version is bigger than the first. A missing or unreadable version counts
        /// as lower than any readable one.
        /// </summary>
        public static bool IsSecondVersionBigger(string firstVersion, string secondVersion)
        {
            if (!Version.TryParse(secondVersion, out var second))
            {
                return false;
            }

            return !Version.TryParse(firstVersion, out var first) || second > first;
        }
    }
}
