/*
 * Opens a DBA on an existing temporary file and expects a NotSupportedException naming OLE DB,
 * with the state left Closed. A missing file makes the constructor itself throw
 * FileNotFoundException.
 */
using System;
using System.IO;
using Structure;
using Xunit;

namespace Program.Tests.Structure
{
    /// <summary>
    /// Opening a catalogue database through DBA; the runtime has no OLE DB.
    /// </summary>
    public class DbaTests
    {
        [Fact]
        public void OpenDBConnection_StopsAtTheMissingOleDb()
        {
            // GetTempFileName creates an empty file, which gets past the constructor's check for
            // an existing file.
            string path = Path.GetTempFileName();
            try
            {
                var dba = new DBA(path);

                var ex = Assert.Throws<NotSupportedException>(() => dba.OpenDBConnection());
                Assert.Contains("OLE DB", ex.Message);
                Assert.Equal(System.Data.ConnectionState.Closed, dba.State);
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void NewDba_MissingDatabaseFile_Throws()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".accdb");

            Assert.Throws<FileNotFoundException>(() => new DBA(path));
        }
    }
}
