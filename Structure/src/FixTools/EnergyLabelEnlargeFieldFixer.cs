using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Structure.FixTools
{
    /// <summary>
    /// Enlarges the text field LampData.EnergyLabel to 255 characters where it is shorter.
    /// </summary>
    public class EnergyLabelEnlargeFieldFixer : IIssueFixer
    {
        private DBA _dba;
        private readonly List<ErrorItem> _errors;

        public EnergyLabelEnlargeFieldFixer(List<ErrorItem> errors)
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

                // The OLE DB Columns restrictions are catalog, schema, table name and column name.
                string[] restrictions = { null, null, "LampData", "EnergyLabel" };
                DataTable column = _dba.OleDbConnection.GetSchema("Columns", restrictions);

                if (column.Rows.Count > 0 && Convert.ToInt32(column.Rows[0]["CHARACTER_MAXIMUM_LENGTH"]) < 255)
                {
                    _dba.ExecuteDBNonQuery("ALTER TABLE LampData ALTER COLUMN `EnergyLabel` VarChar(255)", null, false);
                }
            }
            catch (Exception e)
            {
                _errors.Add(new ErrorItem(e, "Exception occurred in EnergyLabelEnlargeFieldFixer"));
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
            // The field size decides, so the check in FixIssue runs on every start.
            return true;
        }
    }
}
