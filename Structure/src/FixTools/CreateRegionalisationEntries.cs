using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    /// <summary>
    /// Creates the regionalisation entries, the countries and the region templates, from the
    /// template database in a productive database that has none.
    /// </summary>
    internal class CreateRegionalisationEntries : IIssueFixer
    {
        private readonly string _pathToTemplateDatabase;

        public CreateRegionalisationEntries(string pathToTemplateDatabase)
        {
            _pathToTemplateDatabase = pathToTemplateDatabase;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || !File.Exists(pathToDatabaseToUpdate))
                return;

            using (var productionDbaScope = new DbaConnectionScope(new DBA(pathToDatabaseToUpdate)))
            {
                using (var templateDbaScope = new DbaConnectionScope(new DBA(_pathToTemplateDatabase)))
                {
                    var productionDba = productionDbaScope.Dba;
                    var templateDba = templateDbaScope.Dba;

                    // A database that already has country nodes (type 7) keeps its entries, wherever
                    // they are linked, so reruns add nothing.
                    var countryNodes = productionDba.ExecuteDBQuery("SELECT TOP 1 ID FROM Node WHERE NodeTypeID = [NodeTypeID:]",
                        new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                        {
                            new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 7)
                        }, false);
                    if (countryNodes.Rows.Count > 0)
                        return;

                    productionDba.BeginTransaction();

                    // Template country ID to the ID the country gets in the productive database.
                    var countryIds = new Dictionary<int, int>();
                    foreach (var country in templateDba.GetAllCountries(false))
                    {
                        var templateId = country.ID;
                        PrepareForInsert(country);
                        productionDba.SaveCountry(country, true);
                        countryIds[templateId] = country.ID;
                    }

                    // Region templates refer to the countries under their new IDs.
                    foreach (var region in templateDba.GetTemplateRegions(false))
                    {
                        foreach (var country in region.Countries)
                            country.ID = countryIds[country.ID];
                        PrepareForInsert(region);
                        productionDba.SaveRegion(region, true);
                    }

                    productionDba.EndTransaction();
                }
            }
        }

        /// <summary>
        /// ID -1 makes the save insert the object and its infos as new rows.
        /// </summary>
        private static void PrepareForInsert(BasicObject entry)
        {
            entry.ID = -1;
            entry.Infos.ForEach(info => info.ID = -1);
            entry.LangDepInfos.ForEach(ldi =>
            {
                ldi.ID = -1;
                ldi.SaveTranslations = true;
            });
        }

        public bool UpdateRequired()
        {
            return true;
        }
    }
}
