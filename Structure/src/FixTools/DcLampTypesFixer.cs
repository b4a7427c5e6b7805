using System.IO;
using System.Linq;
using StructureEnums;

namespace Structure.FixTools
{
    /// <summary>
    /// Brings the lamp type design criteria of the template database into the productive one:
    /// criteria found by default name take over the template's translations, missing ones are
    /// created with them under node 2.
    /// </summary>
    internal class DcLampTypesFixer : IIssueFixer
    {
        private readonly string _pathToTemplateDatabase;

        public DcLampTypesFixer(string pathToTemplateDatabase)
        {
            _pathToTemplateDatabase = pathToTemplateDatabase;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || !File.Exists(pathToDatabaseToUpdate))
                return;

            using (var productionDbaScope = new DbaConnectionScope(new DBA(pathToDatabaseToUpdate, false)))
            {
                using (var templateDbaScope = new DbaConnectionScope(new DBA(_pathToTemplateDatabase, false)))
                {
                    var productiveDba = productionDbaScope.Dba;
                    var templateDba = templateDbaScope.Dba;
                    var productiveLampTypes = productiveDba.GetSearchCriteriaList(0, (int)NodeSubTypes.LampType, false);

                    foreach (var templateLampType in templateDba.GetSearchCriteriaList(0, (int)NodeSubTypes.LampType, false))
                    {
                        var templateLdi = templateLampType.GetNameLDI();
                        var productiveLampType = productiveLampTypes.FirstOrDefault(x => x.GetName(0) == templateLampType.GetName(0));

                        if (productiveLampType != null)
                        {
                            var productionLdi = productiveLampType.GetNameLDI();
                            productionLdi.Content = templateLdi.Content;
                            foreach (var translation in templateLdi.Translations)
                                productionLdi.Translations[translation.Key] = translation.Value;
                            productionLdi.SaveTranslations = true;
                            productiveDba.UpdateLanguageDependentInfo(productionLdi, false);
                            continue;
                        }

                        // The new criterion gets its own name LDI, linked like the template's. Its node
                        // type is the one GetSearchCriteriaList reads, so a rerun finds it.
                        var nodeId = productiveDba.CreateNewNode((int)NodeTypes.DesignCategory, (int)NodeSubTypes.LampType, "LampType");
                        templateLdi.ID = productiveDba.GetNextFreeID("LanguageDependentInfo");
                        templateLdi.SaveTranslations = true;
                        productiveDba.SaveLanguageDependentInformation(templateLdi);
                        productiveDba.CreateLink(nodeId, TableNames.Node, templateLdi.ID, TableNames.LanguageDependentInfo);
                        // Under node 2, where MissingDcAndMountingTypeTranslationFixer puts a new DC shape.
                        productiveDba.CreateLink(2, TableNames.Node, nodeId, TableNames.Node);
                    }
                }
            }
        }

        public bool UpdateRequired()
        {
            return true;
        }
    }
}
