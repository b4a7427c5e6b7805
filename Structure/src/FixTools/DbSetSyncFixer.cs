using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    /// <summary>
    /// Base of the fixers that copy data sets (rows) which the productive database lacks from the
    /// template database.
    /// </summary>
    internal abstract class DbSetSyncFixer : IIssueFixer
    {
        public abstract void FixIssue(string pathToDatabaseToUpdate);

        public abstract bool UpdateRequired();

        /// <summary>
        /// Inserts every template row whose key columns match no productive row, with the given
        /// columns and the next free ID of the productive table. The productive side runs in the
        /// caller's transaction.
        /// </summary>
        protected void SyncTableIfDbSetsAreMissing(DBA productionDba, DBA templateDba, string tableName, string[] keyColumns, string[] columns)
        {
            var productionRows = productionDba.ExecuteDBQuery(
                $"SELECT {string.Join(", ", keyColumns.Select(c => $"[{c}]"))} FROM [{tableName}]", null, true).Rows.Cast<DataRow>().ToList();
            var templateRows = templateDba.ExecuteDBQuery(
                $"SELECT {string.Join(", ", columns.Union(keyColumns).Select(c => $"[{c}]"))} FROM [{tableName}]", null, false).Rows.Cast<DataRow>();
            var insert = $"INSERT INTO [{tableName}] ([ID], {string.Join(", ", columns.Select(c => $"[{c}]"))}) " +
                         $"VALUES ([ID:], {string.Join(", ", columns.Select(c => $"[{c}:]"))})";

            foreach (var templateRow in templateRows)
            {
                if (productionRows.Any(row => keyColumns.All(key => Equals(row[key], templateRow[key]))))
                    continue;

                var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("ID", OleDbType.Integer, productionDba.GetNextFreeID(tableName, true))
                };
                parameters.AddRange(columns.Select(c =>
                    new OleDatabaseCommandParameter(c, GetOleDbType(templateRow.Table.Columns[c].DataType), templateRow[c])));
                productionDba.ExecuteDBNonQuery(insert, parameters, true);
            }
        }

        private static OleDbType GetOleDbType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Int32: return OleDbType.Integer;
                case TypeCode.Double: return OleDbType.Double;
                case TypeCode.String: return OleDbType.VarWChar;
                default: return OleDbType.Variant;
            }
        }
    }
}
