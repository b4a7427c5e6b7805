using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Landeno.Data.OleDatabases;

namespace DBStructureComparer
{
    /// <summary>
    /// Compares the tables and columns of a template database with those of a productive database
    /// and, on request, adds what the productive database lacks.
    /// </summary>
    public class DBStructureCompare
    {
        /// <summary>
        /// Returns <see cref="CompareResult.Different"/> when a table or column of the template is
        /// missing in the product. With <paramref name="update"/> the missing tables and columns are
        /// created in the product database.
        /// </summary>
        public CompareResult Compare(string templateDatabase, string templatePassword, string productDatabase,
            string productPassword, bool update)
        {
            var template = new OleDatabaseConnection(templateDatabase, templatePassword);
            var product = new OleDatabaseConnection(productDatabase, productPassword);
            CompareResult result = 0;
            try
            {
                template.Open();
                product.Open();
                var templateColumns = GetColumns(template);
                var productColumns = GetColumns(product);

                foreach (var table in templateColumns)
                {
                    List<DataRow> productTable;
                    if (!productColumns.TryGetValue(table.Key, out productTable))
                    {
                        result |= CompareResult.Different;
                        if (update)
                            Execute(product, $"CREATE TABLE [{table.Key}] ({string.Join(", ", table.Value.Select(ColumnDefinition))})");
                        continue;
                    }

                    foreach (var column in table.Value.Where(c => productTable.All(p => !string.Equals(
                                 (string)p["COLUMN_NAME"], (string)c["COLUMN_NAME"], System.StringComparison.OrdinalIgnoreCase))))
                    {
                        result |= CompareResult.Different;
                        if (update)
                            Execute(product, $"ALTER TABLE [{table.Key}] ADD COLUMN {ColumnDefinition(column)}");
                    }
                }
            }
            finally
            {
                template.Close();
                product.Close();
            }

            return result;
        }

        /// <summary>
        /// The columns of the user tables (system tables left out), by table name, in column order.
        /// </summary>
        private static Dictionary<string, List<DataRow>> GetColumns(OleDatabaseConnection connection)
        {
            var tables = connection.Reference.GetSchema("Tables", new[] { null, null, null, "TABLE" }).Rows
                .Cast<DataRow>().Select(row => (string)row["TABLE_NAME"]);
            var columns = connection.Reference.GetSchema("Columns").Rows.Cast<DataRow>().ToList();
            return tables.ToDictionary(table => table, table => columns
                .Where(column => (string)column["TABLE_NAME"] == table)
                .OrderBy(column => System.Convert.ToInt64(column["ORDINAL_POSITION"])).ToList(),
                System.StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The Access DDL of a column from its OLE DB schema row.
        /// </summary>
        private static string ColumnDefinition(DataRow column)
        {
            string type;
            switch ((OleDbType)System.Convert.ToInt32(column["DATA_TYPE"]))
            {
                case OleDbType.SmallInt: type = "SHORT"; break;
                case OleDbType.Integer: type = "LONG"; break;
                case OleDbType.Single: type = "SINGLE"; break;
                case OleDbType.Double: type = "DOUBLE"; break;
                case OleDbType.Currency: type = "CURRENCY"; break;
                case OleDbType.Date: type = "DATETIME"; break;
                case OleDbType.Boolean: type = "BIT"; break;
                case OleDbType.UnsignedTinyInt: type = "BYTE"; break;
                case OleDbType.Guid: type = "GUID"; break;
                case OleDbType.Binary: type = "LONGBINARY"; break;
                default:
                    // Text: up to 255 characters a TEXT field, longer (memo) a MEMO field.
                    var length = column["CHARACTER_MAXIMUM_LENGTH"] is System.DBNull ? 0 : System.Convert.ToInt64(column["CHARACTER_MAXIMUM_LENGTH"]);
                    type = length > 0 && length <= 255 ? $"TEXT({length})" : "MEMO";
                    break;
            }

            return $"[{column["COLUMN_NAME"]}] {type}";
        }

        private static void Execute(OleDatabaseConnection connection, string ddl)
        {
            using (var command = new OleDatabaseCommand(connection.Reference, ddl,
                       new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()))
            {
                command.Execute();
            }
        }
    }
}
