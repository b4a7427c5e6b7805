/*
 * Normalises capitalisation in LumDistType.Content. Each slash-separated part is trimmed,
 * title-cased with the text rules of the culture given by the row's LanguageID, and rejoined with
 * " / ". Rows whose parts all already start upper-case are skipped. All updates share one
 * transaction that is rolled back and rethrown on any failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Structure.FixTools
{
    public class LumDistTypeFixer : IIssueFixer
    {
        private readonly DBA _dba;

        public LumDistTypeFixer(string pathToDatabaseToUpdate)
        {
            _dba = new DBA(pathToDatabaseToUpdate, false);
        }

        private static void ConvertFirstCharToUpper(IList<string> strings, TextInfo textInfo)
        {
            for (var i = 0; i < strings.Count; i++)
            {
                if (!string.IsNullOrEmpty(strings[i]))
                {
                    // ToTitleCase capitalises every word, not just the first character, and
                    // lowercases the rest of each word unless the word is entirely upper-case.
                    strings[i] = textInfo.ToTitleCase(strings[i]);
                }
            }
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                _dba.OpenDBConnection();
                using (var dataTable = _dba.ExecuteDBQuery(@"SELECT * FROM LumDistType;"))
                {
                    _dba.BeginTransaction();
                    foreach (var row in dataTable.Rows.Cast<DataRow>())
                    {
                        var lumDistTypeId = (int)row["ID"];
                        var langId = (int)row["LanguageID"];
                        var content = row["Content"].ToString();
                        // Empty entries are dropped before trimming, so "a/ /b" keeps a blank
                        // middle part, which survives the join as "a /  / b".
                        var arr = content.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();

                        // A row like "Downlight / Wall washer" is skipped, while "downlight/wall
                        // washer" becomes "Downlight / Wall Washer" under an English-language
                        // culture.
                        if (Array.TrueForAll(arr, x => string.IsNullOrEmpty(x) || char.IsUpper(x[0])))
                        {
                            continue;
                        }

                        // LanguageID is used as a culture identifier; a value GetCultureInfo does
                        // not recognise throws and rolls back every update.
                        var cultureInfo = CultureInfo.GetCultureInfo(langId);
                        ConvertFirstCharToUpper(arr, cultureInfo.TextInfo);

                        content = string.Join(" / ", arr);
                        _dba.ExecuteDBNonQuery(@"UPDATE LumDistType SET LumDistType.Content = [Content:] WHERE ID = [Id:] AND LanguageID = [LangId:];",
                            new Landeno.Data.OleDatabases.OleDatabaseCommandParameterCollection<Landeno.Data.OleDatabases.OleDatabaseCommandParameter>
                            {
                                new Landeno.Data.OleDatabases.OleDatabaseCommandParameter("Content", System.Data.OleDb.OleDbType.LongVarWChar, content),
                                new Landeno.Data.OleDatabases.OleDatabaseCommandParameter("Id", System.Data.OleDb.OleDbType.Integer, lumDistTypeId),
                                new Landeno.Data.OleDatabases.OleDatabaseCommandParameter("LangId", System.Data.OleDb.OleDbType.Integer, langId)
                            }
                            , true);
                    }
                    _dba.EndTransaction();
                }
            }
            catch
            {
                // The failure is rolled back and rethrown to the caller.
                _dba.RollBackTransaction();
                throw;
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            return Helper.PreviousDatabaseVersion < 28;
        }
    }
}
