/*
 * Writes two French-language entries into LanguageDependentInfo through Upsert, so each ID and
 * language pair ends up with the given Content whether or not a row existed. Errors are added to
 * the shared error list instead of being thrown. There is no transaction, so a failure in the
 * second Upsert leaves the first in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Structure.FixTools
{
    public class FrenchTranslationsFixer : IIssueFixer
    {
        private DBA _dba;
        private readonly List<ErrorItem> _errors;

        public FrenchTranslationsFixer(List<ErrorItem> errors)
        {
            _errors = errors;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // A missing or empty path makes the fix a no-op rather than an error.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || File.Exists(pathToDatabaseToUpdate) == false)
            {
                return;
            }

            _dba = new DBA(pathToDatabaseToUpdate, false);

            try
            {
                _dba.OpenDBConnection();
                Upsert("LanguageDependentInfo", "Encastré", "140", "1036");
                Upsert("LanguageDependentInfo", "Plafonnier", "137", "1036");
            }
            catch (Exception e)
            {
                _errors.Add(new ErrorItem(e, "Exception occurred in FrenchTranslationsFixer"));
            }
            finally
            {
                // The state check avoids closing a connection that OpenDBConnection failed to
                // open.
                if (_dba.State == ConnectionState.Open)
                {
                    _dba.CloseDBConnection();
                }
            }
        }

        /// <summary>
        /// Updates Content for this ID and language. If no such row exists, inserts one with
        /// LandenoDefined = 1 and SortNo = 0.
        /// </summary>
        private void Upsert(string dataTable, string value, string id, string languageId)
        {
            var selectString = "Select * from " + dataTable + " where ID = " + id + " and LanguageID = " + languageId;
            var updateString = "UPDATE " + dataTable + " SET Content = '" + value + "' WHERE ID = " + id + " AND LanguageID = " + languageId;
            var insertString = "Insert into " + dataTable + " (ID, LanguageID, LandenoDefined, SortNo, Content) values (" + id + ", " + languageId + ", 1, 0, '" + value + "') ";

            // Only the row count matters: one or more matching rows selects the UPDATE, and zero
            // selects the INSERT.
            var amount = _dba.ExecuteDBQuery(selectString, null, false).Rows.Count;

            if (amount > 0)
            {
                _dba.ExecuteDBNonQuery(updateString, null, false);
            }
            else
            {
                _dba.ExecuteDBNonQuery(insertString, null, false);
            }
        }

        public bool UpdateRequired()
        {
            // Runs only for databases whose previous version number is below 27, for example 26
            // but not 27.
            return Helper.PreviousDatabaseVersion < 27;
        }
    }
}
