/*
 * Writes three fixed translation texts into the LanguageDependentInfo table of a product database,
 * inserting each row that is missing and overwriting the Content of each row that already exists.
 * FixIssue creates and opens a connection on the given file, runs Upsert for IDs 136, 138 and 141
 * with language ID 1053, and adds any exception to the shared error list instead of throwing.
 * UpdateRequired compares a fixed version number with Helper.PreviousDatabaseVersion to decide
 * whether the fix runs at all. Upsert uses the _dba field, so it relies on FixIssue having opened
 * that connection first.
 */
namespace Structure.FixTools
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Landeno.Data.OleDatabases;

    /// <summary>
    /// This translation file corrects the missing Swedish translations:
    /// Swedish for "None" 136
    /// Swedish for "Ceiling" 138
    /// Swedish for "Suspended" 141
    /// </summary>
    public class SwedishTranslationsFixer : IIssueFixer
    {
        private DBA _dba;
        /// <summary>
        /// The caller owns this list and shares it; this class only appends to it.
        /// </summary>
        private readonly List<ErrorItem> _errors;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwedishTranslationsFixer"/> class.
        /// </summary>
        public SwedishTranslationsFixer(List<ErrorItem> errors)
        {
            _errors = errors;
        }

        /// <summary>
        /// Adds or updates the missing Swedish translations in the database.
        /// </summary>
        /// <param name="pathToDatabaseToUpdate">The path to database to update.</param>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // A null, empty or missing path returns without doing any work and without recording
            // an error.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || !System.IO.File.Exists(pathToDatabaseToUpdate))
            {
                return;
            }

            // A new DBA is created on each call, so repeated FixIssue calls do not share a
            // connection.
            _dba = new DBA(pathToDatabaseToUpdate, false);

            try
            {
                _dba.OpenDBConnection();

                // The three upserts run in order on one connection. If one throws, the later ones
                // are skipped and the earlier writes stay in the database.
                Upsert("LanguageDependentInfo", "Ingen", "136", "1053");
                Upsert("LanguageDependentInfo", "Stående", "138", "1053");
                Upsert("LanguageDependentInfo", "Pendlat montage", "141", "1053");
            }

            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
               _errors.Add(new ErrorItem(ex, $"Exception occurred in {nameof(SwedishTranslationsFixer)}"));
            }
            finally
            {
                // Closing happens only when the connection reached the Open state, so nothing is
                // closed when opening failed.
                if (_dba.State == ConnectionState.Open)
                {
                    _dba.CloseDBConnection();
                }
            }
        }

        public bool UpdateRequired()
        {
            const int additianSwedishTranslationsFilePublishedVersion = 25;
            // True for a previous database version of 24 or lower: 25 > 24 holds, while 25 > 25
            // does not.
            return additianSwedishTranslationsFilePublishedVersion > Helper.PreviousDatabaseVersion;
        }

        /// <summary>
        /// id and languageId must be integer strings, because Convert.ToInt32 throws
        /// FormatException otherwise, which FixIssue records as an error. New rows get LandenoDefined
        /// 1 and SortNo 0, while existing rows only get new Content.
        /// </summary>
        private void Upsert(string dataTable, string value, string id, string languageId)
        {
            // Bracketed placeholders are bound from the parameter collections below. Only the
            // table name goes into the text directly, and every caller in this class passes the
            // constant LanguageDependentInfo.
            var checkDataQuery = $"Select * from {dataTable} where ID = [Id:] and LanguageID = [LanguageId:]";
            var updateQuery = $"UPDATE {dataTable} SET Content = [Content:] WHERE ID = [Id:] AND LanguageID = [LanguageId:]";
            var insertRow = $"Insert into {dataTable} (ID, LanguageID, LandenoDefined, SortNo, Content) values ([Id:], [LanguageId:], 1, 0, [Content:]) ";

            var checkParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            checkParameters.Add(new OleDatabaseCommandParameter("[Id:]", System.Data.OleDb.OleDbType.Integer, Convert.ToInt32(id)));
            checkParameters.Add(new OleDatabaseCommandParameter("[LanguageId:]", System.Data.OleDb.OleDbType.Integer, Convert.ToInt32(languageId)));

            var dataTable1 = _dba.ExecuteDBQuery(checkDataQuery, checkParameters);
            // One or more matching rows selects the update branch, and that update rewrites
            // Content on every row that matches ID and LanguageID.
            if (dataTable1.Rows.Count > 0)
            {
                // Each collection lists its parameters in the same order as the placeholders
                // appear in its SQL text.
                var updateParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                updateParameters.Add(new OleDatabaseCommandParameter("[Content:]", System.Data.OleDb.OleDbType.VarChar, value));
                updateParameters.Add(new OleDatabaseCommandParameter("[Id:]", System.Data.OleDb.OleDbType.Integer, Convert.ToInt32(id)));
                updateParameters.Add(new OleDatabaseCommandParameter("[LanguageId:]", System.Data.OleDb.OleDbType.Integer, Convert.ToInt32(languageId)));
                _dba.ExecuteDBNonQuery(updateQuery, updateParameters);
            }
            else
            {
                var insertParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                insertParameters.Add(new OleDatabaseCommandParameter("[Id:]", System.Data.OleDb.OleDbType.Integer, Convert.ToInt32(id)));
                insertParameters.Add(new OleDatabaseCommandParameter("[LanguageId:]", System.Data.OleDb.OleDbType.Integer, Convert.ToInt32(languageId)));
                insertParameters.Add(new OleDatabaseCommandParameter("[Content:]", System.Data.OleDb.OleDbType.VarChar, value));
                _dba.ExecuteDBNonQuery(insertRow, insertParameters);
            }
        }
    }
}
