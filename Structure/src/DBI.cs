/*
 * Wraps one OLE database connection to a file path, plus an optional current transaction, and runs
 * SQL against it. Callers open the connection first, optionally begin a transaction, run queries
 * or non-queries that either join that transaction or run without it, then commit or roll back and
 * close.
 */
using System;
using System.Data;
using System.Data.OleDb;
using static System.String;
using Landeno.Data.OleDatabases;
namespace Structure
{
    public class DBI
    {
        private OleDatabaseConnection _connection;
        private readonly string _databaseFilePath;
        /// <summary>
        /// Set by BeginTransaction and cleared by commit or rollback; it is handed to commands only
        /// when their transaction flag is true.
        /// </summary>
        private OleDbTransaction _transaction;
        public DBI(string dbPath) => _databaseFilePath = dbPath;

        public void OpenDBConnection()
        {
            _connection = new OleDatabaseConnection(_databaseFilePath, Empty);
            _connection.Open();
        }

        public void BeginTransaction() => _transaction = _connection.BeginTransaction();
        public void EndTransaction()
        {
            _connection.CommitTransaction();
            _transaction = null;
        }
        public void RollBackTransaction()
        {
            _connection.RollbackTransaction();
            _transaction = null;
        }
        public void CloseDBConnection()
        {
            // Returning on null makes repeated closes harmless, and nulling afterwards lets State
            // report Closed.
            if (_connection == null)
                return;
            _connection.Close();
            _connection = null;
        }

        public static int DBType => 1;

        /// <summary>
        /// Before OpenDBConnection or after CloseDBConnection, the null connection reads as Closed.
        /// </summary>
        public ConnectionState State => _connection?.State ?? ConnectionState.Closed;

        public DataTable ExecuteDBQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, bool transaction)
        {
            // The cast assumes Execute returns a DataTable for this SQL; any other result throws
            // InvalidCastException.
            using (OleDatabaseCommand dbCommand = transaction ? new OleDatabaseCommand(_connection.Reference, sqlQuery, parameters, _transaction) : new OleDatabaseCommand(_connection.Reference, sqlQuery, parameters))
                return (DataTable)dbCommand.Execute();
        }

        public DataTable ExecuteDBQueryRaw(string sqlQuery, bool transaction) => ExecuteDBQuery(sqlQuery, null, transaction);
        public int ExecuteDBNonQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, bool transaction)
        {
            using (OleDatabaseCommand dbCommand = transaction ? new OleDatabaseCommand(_connection.Reference, sqlQuery, parameters, _transaction) : new OleDatabaseCommand(_connection.Reference, sqlQuery, parameters))
                return (int)dbCommand.Execute();
        }

        public int ExecuteDBNonQueryRaw(string sqlQuery, bool transaction) => ExecuteDBNonQuery(sqlQuery, null, transaction);

        public OleDbConnection OleDbConnection => _connection.Reference;
    }
}
