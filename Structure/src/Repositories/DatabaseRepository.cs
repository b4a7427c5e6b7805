using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Landeno.Data.OleDatabases;

namespace Structure.Repositories
{
    /// <summary>
    /// Database-wide work: the database users, the _DatabaseStatus entries, the schema check
    /// against the template database and the clearing of an old database.
    /// </summary>
    internal class DatabaseRepository : DataRepository
    {
        /// <summary>
        /// Restrictions for GetSchema("Tables"): catalog, schema, table name and table type; "TABLE"
        /// leaves out views and system tables.
        /// </summary>
        private static readonly string[] UserTables = { null, null, null, "TABLE" };

        public DatabaseRepository(DBI dbi)
            : base(dbi)
        {
        }

        #region Users

        /// <summary>
        /// The users of the workgroup the database is opened with (MSysAccounts rows that are not
        /// groups), without the built-in accounts.
        /// </summary>
        public DataTable GetUserTable()
        {
            return ExecuteDBQuery("SELECT Name FROM MSysAccounts WHERE FGroup=0 AND Name<>'Creator' AND Name<>'Engine'", null, false);
        }

        /// <summary>
        /// User names and passwords can't be bound as parameters in Jet's user statements, so they
        /// are taken only when they consist of letters and numbers.
        /// </summary>
        public void CreateUser(string userName, string password)
        {
            ExecuteDBNonQuery("CREATE USER " + Checked(userName) + " " + Checked(password), null, false);
        }

        public void ChangeUserPassword(string userName, string password)
        {
            ExecuteDBNonQuery("ALTER USER " + Checked(userName) + " PASSWORD " + Checked(password), null, false);
        }

        public bool DeleteUser(string userName)
        {
            try
            {
                ExecuteDBNonQuery("DROP USER " + Checked(userName), null, false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Checked(string value)
        {
            if (value == null || !Regex.IsMatch(value, "^[A-Za-z0-9]+$"))
                throw new ArgumentException("Only letters and numbers are allowed.");
            return value;
        }

        #endregion

        #region Database status

        /// <summary>
        /// Updates the entry of the property, or adds it when the database has none yet.
        /// </summary>
        public void SetDataBaseStatus(string property, string value, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("Value", OleDbType.VarWChar, value),
                    new OleDatabaseCommandParameter("Property", OleDbType.VarWChar, property)
                };
            if (ExecuteDBNonQuery("UPDATE [_DatabaseStatus] SET [Value]=[Value:] WHERE [Property]=[Property:]", parameters, transaction) == 0)
            {
                parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                    {
                        new OleDatabaseCommandParameter("Property", OleDbType.VarWChar, property),
                        new OleDatabaseCommandParameter("Value", OleDbType.VarWChar, value)
                    };
                ExecuteDBNonQuery("INSERT INTO [_DatabaseStatus] ([Property], [Value]) VALUES ([Property:], [Value:])", parameters, transaction);
            }
        }

        /// <summary>
        /// Returns the value of the property, or an empty string when the database has no entry.
        /// </summary>
        public string GetDatabaseStatus(string property, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("Property", OleDbType.VarWChar, property)
                };
            DataTable table = ExecuteDBQuery("SELECT [Value] FROM [_DatabaseStatus] WHERE [Property]=[Property:]", parameters, transaction);
            if (table.Rows.Count == 0 || table.Rows[0]["Value"] == DBNull.Value)
                return string.Empty;
            return Convert.ToString(table.Rows[0]["Value"]);
        }

        #endregion

        #region Structure

        /// <summary>
        /// Compares the tables and fields of this database with those of the template database
        /// (FileResource.TemplateDatabase). Result is false when the template has a table or field
        /// this database lacks; AdditionalInfo then holds the missing "table" and "table.field"
        /// names.
        /// </summary>
        public CheckInfo CheckDBStructure(BackgroundWorker worker, DoWorkEventArgs e)
        {
            var result = new CheckInfo();
            string templatePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");
            System.IO.File.WriteAllBytes(templatePath, FileResource.TemplateDatabase);
            var template = new DBI(templatePath);
            try
            {
                template.OpenDBConnection();
                HashSet<string> present = GetSchemaNames(_dbi);
                List<string> expected = GetSchemaNames(template).OrderBy(name => name).ToList();
                var missing = new List<string>();
                for (int i = 0; i < expected.Count; i++)
                {
                    if (worker != null)
                    {
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                        worker.ReportProgress(100 * i / expected.Count);
                    }
                    if (!present.Contains(expected[i]))
                        missing.Add(expected[i]);
                }
                result.Result = missing.Count == 0;
                result.Message = result.Result ? "Database structure is complete." : "Missing in database: " + string.Join(", ", missing);
                result.AdditionalInfo = missing;
            }
            finally
            {
                template.CloseDBConnection();
                System.IO.File.Delete(templatePath);
            }
            return result;
        }

        /// <summary>
        /// The names of the user tables, and "table.field" for each of their fields.
        /// </summary>
        private static HashSet<string> GetSchemaNames(DBI dbi)
        {
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow table in dbi.OleDbConnection.GetSchema("Tables", UserTables).Rows)
            {
                string tableName = table["TABLE_NAME"].ToString();
                names.Add(tableName);
                foreach (DataRow column in dbi.OleDbConnection.GetSchema("Columns", new[] { null, null, tableName, null }).Rows)
                {
                    names.Add(tableName + "." + column["COLUMN_NAME"]);
                }
            }
            return names;
        }

        /// <summary>
        /// Deletes the rows of every user table and returns how many rows were deleted.
        /// </summary>
        public int ClearAllTablesInOldDB(bool transaction)
        {
            int deleted = 0;
            foreach (DataRow table in _dbi.OleDbConnection.GetSchema("Tables", UserTables).Rows)
            {
                // The name comes from the database's own schema, not from outside.
                deleted += ExecuteDBNonQuery("DELETE FROM [" + table["TABLE_NAME"] + "]", null, transaction);
            }
            return deleted;
        }

        #endregion
    }
}
