// Stand-in for the COM Jet and Replication Objects engine (JRO.JetEngineClass), which can't be had here.
// CompactDatabase copies the source database file to the destination file without compacting it.
using System.IO;

namespace JRO
{
    public class JetEngineClass
    {
        /// <summary>
        /// Writes the database named in the source connection string ("Data Source=path") to the destination's path.
        /// </summary>
        public void CompactDatabase(string sourceConnection, string destConnection)
        {
            File.Copy(DataSource(sourceConnection), DataSource(destConnection));
        }

        private static string DataSource(string connection) => connection.Substring(connection.IndexOf('=') + 1);
    }
}
