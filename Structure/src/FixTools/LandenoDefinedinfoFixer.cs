using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Structure.FixTools
{
    /// <summary>
    /// Fills the missing LandenoDefined flag of information and language dependent information
    /// rows with the flag of their type, as ImportEnums writes it into the type tables.
    /// </summary>
    public class LandenoDefinedinfoFixer : IIssueFixer
    {
        private DBA _dba;
        private readonly List<ErrorItem> _errors;

        public LandenoDefinedinfoFixer(List<ErrorItem> errors)
        {
            _errors = errors;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // With an empty or missing path nothing happens and no error is recorded.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || File.Exists(pathToDatabaseToUpdate) == false)
            {
                return;
            }

            _dba = new DBA(pathToDatabaseToUpdate, false);

            try
            {
                _dba.OpenDBConnection();
                // Only rows without a flag change, so running the fixer again changes nothing.
                _dba.ExecuteDBNonQuery(
                    "UPDATE Information INNER JOIN InformationType ON Information.InformationTypeID = InformationType.ID " +
                    "SET Information.LandenoDefined = InformationType.LandenoDefined WHERE Information.LandenoDefined IS NULL",
                    null, false);
                _dba.ExecuteDBNonQuery(
                    "UPDATE LanguageDependentInfo INNER JOIN LanguageDependentInfoType ON LanguageDependentInfo.LanguageDependentInfoTypeID = LanguageDependentInfoType.ID " +
                    "SET LanguageDependentInfo.LandenoDefined = LanguageDependentInfoType.LandenoDefined WHERE LanguageDependentInfo.LandenoDefined IS NULL",
                    null, false);
            }
            catch (Exception e)
            {
                _errors.Add(new ErrorItem(e, "Exception occurred in LandenoDefinedinfoFixer"));
            }
            finally
            {
                if (_dba.State == ConnectionState.Open)
                {
                    _dba.CloseDBConnection();
                }
            }
        }

        public bool UpdateRequired()
        {
            return true;
        }
    }
}
