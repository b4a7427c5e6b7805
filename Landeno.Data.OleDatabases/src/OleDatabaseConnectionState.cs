using System.Data;

namespace Landeno.Data.OleDatabases
{
    /// <summary>
    /// The states of an <see cref="OleDatabaseConnection"/>.
    /// </summary>
    public static class OleDatabaseConnectionState
    {
        public const ConnectionState Closed = ConnectionState.Closed;
    }
}
