using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Text.RegularExpressions;

namespace Landeno.Data.OleDatabases
{
    /// <summary>
    /// An SQL command whose <c>[Name:]</c> placeholders are filled from parameters of that name.
    /// </summary>
    public class OleDatabaseCommand : IDisposable
    {
        private static readonly Regex Placeholder = new Regex(@"\[([^\[\]]+):\]");
        private readonly OleDbConnection _connection;
        private readonly OleDbTransaction _transaction;
        private OleDbCommand _command;

        public OleDatabaseCommand(OleDbConnection connection, string commandText,
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters)
            : this(connection, commandText, parameters, null)
        {
        }

        public OleDatabaseCommand(OleDbConnection connection, string commandText,
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, OleDbTransaction transaction)
        {
            _connection = connection;
            _transaction = transaction;
            // OLE DB binds by position: each placeholder becomes '?' and gets, in its order,
            // the parameter of its name (compared without brackets and trailing ':').
            CommandText = Placeholder.Replace(commandText, match =>
            {
                BoundParameters.Add(parameters.First(p =>
                    string.Equals(p.Name.Trim('[', ']').TrimEnd(':'), match.Groups[1].Value, StringComparison.OrdinalIgnoreCase)));
                return "?";
            });
        }

        /// <summary>The command text sent to OLE DB.</summary>
        internal string CommandText { get; }

        /// <summary>The parameters in the order of the placeholders.</summary>
        internal List<OleDatabaseCommandParameter> BoundParameters { get; } = new List<OleDatabaseCommandParameter>();

        /// <summary>
        /// Runs the command: a query returns its rows as a <see cref="DataTable"/>, any other
        /// command the number of rows it changed.
        /// </summary>
        public object Execute()
        {
            _command = new OleDbCommand(CommandText, _connection, _transaction);
            foreach (OleDatabaseCommandParameter parameter in BoundParameters)
                _command.Parameters.Add(new OleDbParameter(parameter.Name, parameter.Type) { Value = parameter.Value ?? DBNull.Value });
            using (OleDbDataReader reader = _command.ExecuteReader())
            {
                if (reader.FieldCount == 0)
                    return reader.RecordsAffected;
                DataTable table = new DataTable();
                table.Load(reader);
                return table;
            }
        }

        public void Dispose() => _command?.Dispose();
    }
}
