/*
 * Copies design-criteria and mounting-type names, together with their translations, from a
 * template database into a productive one. FixIssue opens both databases and runs
 * SyncDesignCriteria for eight criterion subtypes. It then adds two shape criteria when no
 * productive shape has their DxID, and finally matches mounting types by Tag and copies their
 * language-dependent texts. Design criteria are matched by DxID when the productive one has a
 * positive DxID, otherwise by default-language name. Both connections stay open for the whole run
 * and are closed together in the finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.FixTools
{
    /// <summary>
    ///     Since version 3.9.0.2 the DC translations are not saved into productive databases.
    ///     This didnt wasnt okay since few days, especially when we are in a multi language era (->
    ///     during csv export). This fixer synchronizes the used translations in the productive dbs with
    ///     the ones from DMS (English Template database).
    /// </summary>
    internal class MissingDcAndMountingTypeTranslationFixer : IIssueFixer
    {
        /// <summary>
        /// Set once per instance; the template database is opened and closed again on every
        /// FixIssue call.
        /// </summary>
        private readonly string _pathToTemplateDatabase;

        public MissingDcAndMountingTypeTranslationFixer(string pathToTemplateDatabase)
        {
            _pathToTemplateDatabase = pathToTemplateDatabase;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // Only the productive path is checked; the template path is used as given.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || !File.Exists(pathToDatabaseToUpdate))
                return;

            // open the dbas we need
            var productiveDba = new DBA(pathToDatabaseToUpdate, false);
            productiveDba.OpenDBConnection();
            var templateDba = new DBA(_pathToTemplateDatabase, false);
            templateDba.OpenDBConnection();

            try
            {
                // sync all DC types between production and template db
                SyncDesignCriteria(productiveDba, templateDba, NodeSubTypes.beanAdjustable);
                // Each call is independent, so one subtype failing throws and skips every later
                // subtype, the shape additions and the mounting-type sync.
                SyncDesignCriteria(productiveDba, templateDba, (NodeSubTypes)20);
                SyncDesignCriteria(productiveDba, templateDba, (NodeSubTypes)21);
                SyncDesignCriteria(productiveDba, templateDba, NodeSubTypes.LampType);
                SyncDesignCriteria(productiveDba, templateDba, NodeSubTypes.DCShape);
                SyncDesignCriteria(productiveDba, templateDba, (NodeSubTypes)24);
                SyncDesignCriteria(productiveDba, templateDba, NodeSubTypes.DCIP);
                SyncDesignCriteria(productiveDba, templateDba, (NodeSubTypes)26);

                // add custom shapes if missing
                var dCs = productiveDba.GetSearchCriteriaList(0, (int) NodeSubTypes.DCShape);

                // All() on an empty list is true, so a database without shape criteria receives
                // both new shapes.
                if (dCs.All(x => x.DxID != 6))
                    AddNewDcShape(productiveDba, templateDba, 547, 6);
                if (dCs.All(x => x.DxID != 7))
                    AddNewDcShape(productiveDba, templateDba, 548, 7);

                // synchronize mounting types
                var productiveMountingTypes = productiveDba.GetMountingTypeList(0);
                var templateMountingTypes = templateDba.GetMountingTypeList(0);
                foreach (var productiveMountingType in productiveMountingTypes)
                {
                    // Mounting types are matched by Tag; productive types without a counterpart in
                    // the template are left unchanged.
                    var templateMountingType = templateMountingTypes.FirstOrDefault(x => x.Tag.Equals(productiveMountingType.Tag));
                    if (templateMountingType != null)
                    {
                        // Both texts are loaded by LDI ID rather than taken from the mounting-type
                        // list, and the productive object is the one that is overwritten and
                        // written back.
                        var productionLdi = GetFullLdi(productiveDba, productiveMountingType.Key);
                        var templateLdi = GetFullLdi(templateDba, templateMountingType.Key);
                        TakeoverTranslations(productionLdi, templateLdi);
                        productiveDba.UpdateLanguageDependentInfo(productionLdi, false);
                    }
                }
            }
            finally
            {
                // close newly created dba instance again :-)
                templateDba.CloseDBConnection();
                productiveDba.CloseDBConnection();
            }
        }

        private LanguageDependentInformation GetFullLdi(DBA dba, int mountingTypeId)
        {
            // When no mounting-type LDI is found, the ID falls back to 0 and that ID is passed to
            // GetLanguageDependentInformation.
            var mountTypeLdiId = dba.GetMountingTypeLanguageDependentInfo(mountingTypeId, 1)?.ID ?? 0;
            var mountTypeLdi = dba.GetLanguageDependentInformation(mountTypeLdiId);
            return mountTypeLdi;
        }

        /// <summary>
        ///     Updates all criteria whcih matches by name or shapeId of the production database with the one
        ///     from the template param.
        /// </summary>
        private void SyncDesignCriteria(DBA productiveDba, DBA templateDba, NodeSubTypes dcType)
        {
            var productiveDcs = productiveDba.GetSearchCriteriaList(0, (int) dcType);
            var templateDcs = templateDba.GetSearchCriteriaList(0, (int) dcType);

            foreach (var productiveDc in productiveDcs)
            {
                // A positive DxID is matched by DxID only; otherwise the language-0 names are
                // compared with ==, which is ordinal and case-sensitive.
                var templateDc = productiveDc.DxID > 0
                    ? templateDcs.FirstOrDefault(x => x.DxID == productiveDc.DxID)
                    : templateDcs.FirstOrDefault(x => x.GetName(0) == productiveDc.GetName(0));

                if (templateDc != null)
                {
                    // update translations
                    var productionLdi = productiveDc.GetNameLDI();
                    var templateLdi = templateDc.GetNameLDI();
                    TakeoverTranslations(productionLdi, templateLdi);
                    // The productive LDI has been overwritten in memory by TakeoverTranslations
                    // and is written back here.
                    productiveDba.UpdateLanguageDependentInfo(productionLdi, true);

                    // add missing Info (like dxId)
                    if (productiveDc.DxID <= 0)
                    {
                        // The template's Information ID is linked directly in the productive
                        // database, so this relies on that ID naming the same Information row in
                        // both databases.
                        var dxIdInfo =
                            templateDc.Infos.FirstOrDefault(
                                x => x.InformationTypeID == (int) InformationTypes.DesigncriteriaName);
                        if (dxIdInfo != null)
                            productiveDba.CreateLinkIfNotExists(productiveDc.ID, TableNames.Node, dxIdInfo.ID, TableNames.Information);
                    }
                }
            }
        }

        /// <summary>
        ///     Takes over any translation from template param to production param.
        /// </summary>
        private static void TakeoverTranslations(LanguageDependentInformation production,
            LanguageDependentInformation template)
        {
            // Content is replaced and each template language is set or overwritten. Languages that
            // exist only in the productive entry are kept, so a production with languages 1 and 3
            // and a template with 1 and 2 ends up with 1, 2 and 3.
            production.Content = template.Content;
            foreach (var translation in template.Translations)
            {
                var languageId = translation.Key;
                var translatedContent = translation.Value;
                production.Translations[languageId] = translatedContent;
            }
            // This flag makes UpdateLanguageDependentInfo write the translation set as well as the
            // content.
            production.SaveTranslations = true;
        }

        private void AddNewDcShape(DBA productiveDba, DBA templateDba, int idWithinTemplateDatabase, int infoId)
        {
            // The LDI ID is reserved before CreateNewNode runs, and
            // SaveLanguageDependentInformation below stores the LDI under that ID.
            var ldiId = productiveDba.GetNextFreeID("LanguageDependentInfo");
            var nodeId = productiveDba.CreateNewNode((int) NodeTypes.DesignCriteria,
                (int) NodeSubTypes.DCShape, "DCShape");
            var ldi = new LanguageDependentInformation
            {
                ID = ldiId,
                InformationTypeID = (int) InformationTypes.DesigncriteriaName,
                Translations = new Dictionary<int, string>(),
                SaveTranslations = true
            };

            // get ldis of the dc shape from template db
            var query = "SELECT LanguageID, Content FROM LanguageDependentInfo WHERE ID = [DcId:]";
            // idWithinTemplateDatabase is read as a LanguageDependentInfo ID of the template, one
            // row per language.
            var ldiTable = templateDba.ExecuteDBQuery(query, new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("DcId", System.Data.OleDb.OleDbType.Integer, idWithinTemplateDatabase)
            });
            foreach (System.Data.DataRow row in ldiTable.Rows)
            {
                var languageId = Convert.ToInt32(row["LanguageID"]);
                var content = Convert.ToString(row["Content"]);

                // Language 0 becomes the default Content; every other language goes into
                // Translations, and Add throws if a language ID appears twice.
                if (languageId == 0)
                    ldi.Content = content; // default language
                else
                    ldi.Translations.Add(languageId, content);
            }

            // save all to the productive database
            productiveDba.SaveLanguageDependentInformation(ldi);
            // After the LDI is saved, the new node is linked to its name, hung under node 2, and
            // linked to the Information with ID infoId.
            productiveDba.CreateLink(nodeId, TableNames.Node, ldi.ID, TableNames.LanguageDependentInfo);
            productiveDba.CreateLink(2, TableNames.Node, nodeId, TableNames.Node);
            productiveDba.CreateLink(nodeId, TableNames.Node, infoId, TableNames.Information);
        }

        public bool UpdateRequired()
        {
            // Only the previous database version decides: values 23 and below return true, 24 and
            // above return false.
            return Helper.PreviousDatabaseVersion < 24; // pdb version containing empty dc translations 
        }
    }
}
