using System;

namespace Structure
{
    /// <summary>
    /// Opens the connection of a DBA and closes it when disposed.
    /// </summary>
    public class DbaConnectionScope : IDisposable
    {
        public DbaConnectionScope(DBA dba)
        {
            Dba = dba;
            Dba.OpenDBConnection();
        }

        public DBA Dba { get; }

        public void Dispose()
        {
            Dba.CloseDBConnection();
        }
    }
}
