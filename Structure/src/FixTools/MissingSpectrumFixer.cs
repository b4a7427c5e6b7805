using System.Linq;

namespace Structure.FixTools
{
    /// <summary>
    /// The MissingSpectrumFixer fixes all existing productive databases including the problem that the Spectrum database
    /// table was not filled with the data from DMS template.
    /// It was missed once during the development of the old Lumisearch Structure 2.0.
    /// </summary>
    internal class MissingSpectrumFixer : DbSetSyncFixer
    {
        // fields
        private readonly string _pathToTemplateDatabase;

        // ctor
        public MissingSpectrumFixer(string pathToTemplateDatabase)
        {
            this._pathToTemplateDatabase = pathToTemplateDatabase;
        }

        public override void FixIssue(string pathToDatabaseToUpdate)
        {
            // The template scope is nested, so it is disposed and closed before the production
            // scope.
            using (var productionDbaScope = new DbaConnectionScope(new DBA(pathToDatabaseToUpdate)))
            {
                using (var templateDbaScope = new DbaConnectionScope(new DBA(this._pathToTemplateDatabase)))
                {
                    // The sync runs in one transaction on the production database. Rows are
                    // matched by Label and copy Label, Content and Type.
                    productionDbaScope.Dba.BeginTransaction();
                    this.SyncTableIfDbSetsAreMissing(productionDbaScope.Dba, templateDbaScope.Dba, "Spectrum", new[] { "Label" }, new[] { "Label", "Content", "Type" });
                    productionDbaScope.Dba.EndTransaction();
                }
            }
        }

        public override bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.9.0.1");
        }
    }
}
