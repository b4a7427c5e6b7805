/*
 * Copies Content for LanguageDependentInfo entries of type 8 from the row with LanguageID 2057
 * onto the row with LanguageID 0 that shares its ID, using a self-join. IDs lacking either row are
 * left unchanged, and no transaction is used.
 */
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    class LdiMountingTypeFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            using (var connectionScope = new DbaConnectionScope(new DBA(pathToDatabaseToUpdate)))
            {
                connectionScope.Dba.ExecuteDBNonQuery(
                    @"UPDATE LanguageDependentInfo AS LDI 
                    INNER JOIN LanguageDependentInfo AS NewLDI
                    ON LDI.ID = NewLDI.ID
                    SET LDI.Content = NewLDI.Content
                    WHERE LDI.LanguageID = 0
                    AND NewLDI.LanguageID = 2057
                    AND LDI.LanguageDependentInfoTypeID = 8
                    AND NewLDI.LanguageDependentInfoTypeID = 8",
                    null,
                    false);
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.11.0.0");
        }
    }
}
