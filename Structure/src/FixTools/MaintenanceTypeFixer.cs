using System;
using System.Linq;

namespace Structure.FixTools
{
    /// <summary>
    /// Fixes all old mistakes with the MaintenanceType within old Databases.
    /// MaintenanceType was not correctly string formated within some databases which leads to an exception
    /// within some results.
    /// </summary>
    internal class MaintenanceTypeFixer : IIssueFixer
    {
        private DBA _dba;

        /// <summary>
        /// Adds the MaintenanceType column only when it is missing, so running the fixer again does
        /// not fail on a duplicate column.
        /// </summary>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            using (var connectionScope = new DbaConnectionScope(new DBA(pathToDatabaseToUpdate)))
            {
                // The helper methods below use this field, so it must be set before the column
                // check.
                _dba = connectionScope.Dba;
                // check if we have the column "MaintenanceType" within the lamp data table
                if (!IsMaintainanceTypeColumnExists())
                    // add column
                    connectionScope.Dba.ExecuteDBNonQuery("ALTER TABLE LampData ADD COLUMN `MaintenanceType` INTEGER");
            }
        }

        public bool UpdateRequired()
        {
            // since this version old databases produce an invalid LampData table which leads to an exception within
            // lumsearch pdf and stl création
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.9.1.0");
        }


        private bool IsMaintainanceTypeColumnExists()
        {
            return IsColumnExistsWithinTable("MaintenanceType");
        }

        private bool IsColumnExistsWithinTable(string columnName)
        {
            // Only the column schema is needed. An empty LampData table still yields its columns.
            return _dba.ExecuteDBQuery("SELECT TOP 1 * FROM LampData").Columns.Contains(columnName);
        }
    }
}
