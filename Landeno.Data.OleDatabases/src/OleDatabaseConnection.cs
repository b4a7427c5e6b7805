using System;
using System.Data;
using System.Data.OleDb;

namespace Landeno.Data.OleDatabases
{
    /// <summary>
    /// A connection to an Access database file through OLE DB.
    /// </summary>
    public class OleDatabaseConnection
    {
        private readonly string _databaseFile;
        private readonly string _password;
        private OleDbTransaction _transaction;

        public OleDatabaseConnection(string databaseFile, string password)
        {
            _databaseFile = databaseFile;
            _password = password;
        }

        /// <summary>
        /// The OLE DB connection, made by <see cref="Open"/>.
        /// </summary>
        public OleDbConnection Reference { get; private set; }

        /// <summary>
        /// The state of the OLE DB connection; Closed before <see cref="Open"/>.
        /// </summary>
        public ConnectionState State => Reference?.State ?? ConnectionState.Closed;

        /// <summary>
        /// Opens the database file. Throws <see cref="NotSupportedException"/> on a runtime without
        /// OLE DB (Mono), before any <see cref="OleDbConnection"/> is made.
        /// </summary>
        public void Open()
        {
            if (Type.GetType("Mono.Runtime") != null)
                throw new NotSupportedException("OLE DB is not available on this runtime.");
            Reference = new OleDbConnection(
                $"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={_databaseFile};Jet OLEDB:Database Password={_password};");
            Reference.Open();
        }

        public void Close() => Reference?.Close();

        public OleDbTransaction BeginTransaction() => _transaction = Reference.BeginTransaction();

        public void CommitTransaction()
        {
            _transaction.Commit();
            _transaction = null;
        }

        public void RollbackTransaction()
        {
            _transaction.Rollback();
            _transaction = null;
        }
    }
}
