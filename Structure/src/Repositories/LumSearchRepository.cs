using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// LUMsearch applications (nodes below the root node that articles link to, named by
    /// language-dependent texts) and the luminaire table for the LUMsearch import.
    /// </summary>
    internal class LumSearchRepository : DataRepository
    {
        /// <summary>
        /// The identifier of the root node, which new applications are linked under as new groups
        /// are.
        /// </summary>
        private const int RootNodeID = 3;

        public LumSearchRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        /// A new application gets its own node even when another one has the same name; otherwise
        /// the stored infos and texts are replaced. Returns the node id.
        /// </summary>
        public int SaveLUMsearchApplication(LUMsearchApplication lumsearchApplication, bool newApplication, bool transaction)
        {
            if (newApplication)
            {
                lumsearchApplication.ID = -1;
            }
            SaveNodeObject(lumsearchApplication, (int)NodeTypes.LUMsearchApplication, transaction);
            if (newApplication)
            {
                Locator.Resolve<StructureRepository>().CreateLink(RootNodeID, TableNames.Node, lumsearchApplication.ID, TableNames.Node, 0, transaction);
            }
            return lumsearchApplication.ID;
        }

        /// <summary>
        /// Links the article to its applications, saving new ones (ID -1) first. Links to
        /// applications the article no longer has are removed.
        /// </summary>
        public void SaveLUMsearchApplicationForArticle(Article article, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            structureRepository.DeleteNodeLinkByChildNodeType(article.ID, (int)NodeTypes.LUMsearchApplication, transaction);

            for (int i = 0; i < article.LUMSearchApplications.Count; i++)
            {
                LUMsearchApplication application = article.LUMSearchApplications[i];
                if (application.ID == -1)
                {
                    SaveLUMsearchApplication(application, true, transaction);
                }
                structureRepository.CreateLinkIfNotExists(article.ID, TableNames.Node, application.ID, TableNames.Node, i, transaction);
            }
        }

        /// <summary>
        /// Deletes the node with its links in one transaction; with removeLinks the links from
        /// articles to it go as well. False when anything failed (and was rolled back).
        /// </summary>
        public bool DeleteLUMsearchApplication(int nodeID, bool removeLinks)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();

            BeginTransaction();
            try
            {
                structureRepository.DeleteLinks(nodeID, true);
                structureRepository.DeleteAllNodeLinks(nodeID, true);
                structureRepository.DeleteAllInfoLinks(nodeID, true);
                structureRepository.DeleteAllLangDepInfoLinks(nodeID, true);
                structureRepository.DeleteNode(nodeID, true);
                structureRepository.DeleteLink(RootNodeID, nodeID, TableNames.Node, true);
                if (removeLinks)
                {
                    structureRepository.DeleteNodeLinks(nodeID, true);
                }

                EndTransaction();
                return true;
            }
            catch
            {
                RollBackTransaction();
                return false;
            }
        }

        /// <summary>
        /// The applications linked below nodeID, in link order.
        /// </summary>
        public List<LUMsearchApplication> GetNodeLUMsearchApplicationList(int nodeID, int langID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            return structureRepository.GetSubNodes(nodeID, (int)NodeTypes.LUMsearchApplication, transaction)
                .Select(node => GetLUMseachApplication(node.Id, langID, transaction)).ToList();
        }

        public LUMsearchApplication GetLUMseachApplication(int applicationNodeID, int langID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            return new LUMsearchApplication
                {
                    ID = applicationNodeID,
                    NodeType = (int)NodeTypes.LUMsearchApplication,
                    NodeSubType = structureRepository.GetNodeSubTypeId(applicationNodeID, transaction),
                    Infos = structureRepository.GetInformationList(applicationNodeID, transaction),
                    LangDepInfos = structureRepository.GetLanguageDependentInformationList(applicationNodeID, langID, transaction)
                };
        }

        /// <summary>
        /// The names of all applications in the language, for assigning them to articles. Each
        /// entry's Tag holds the application's node id.
        /// </summary>
        public List<LanguageDependentInformation> GetLUMseachApplicationsAsAssignmentList(int langID, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.LUMsearchApplication),
                    new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID),
                    new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, (int)LanguageDependentInfoTypes.Name)
                };
            DataTable table = ExecuteDBQuery(@"SELECT Node.ID AS NodeID, LanguageDependentInfo.ID AS LangDepInfoID, LanguageDependentInfo.Content
            FROM (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);

            return ToAssignmentList(table, langID);
        }

        /// <summary>
        /// One name entry for each row of the assignment query (NodeID, LangDepInfoID, Content).
        /// </summary>
        internal static List<LanguageDependentInformation> ToAssignmentList(DataTable table, int langID)
        {
            return table.Rows.Cast<DataRow>().Select(row => new LanguageDependentInformation
                {
                    ID = Convert.ToInt32(row["LangDepInfoID"]),
                    Content = Convert.ToString(row["Content"]),
                    LangID = langID,
                    InformationTypeID = (int)LanguageDependentInfoTypes.Name,
                    LandenoDefined = 1,
                    Tag = Convert.ToInt32(row["NodeID"])
                }).ToList();
        }

        /// <summary>
        /// The luminaire table (ArticleNodeID, InternalIdentifier, Content, ArticleNumber). With
        /// removeUnusedArticles only luminaires that are linked below some node other than the
        /// root stay, i.e. those placed in the catalogue.
        /// </summary>
        public DataTable GetLuminaireTableForLumSearchImport(bool removeUnusedArticles, bool useTransaction)
        {
            DataTable luminaires = Locator.Resolve<ArticleRepository>().GetLuminaireTable(useTransaction);
            if (!removeUnusedArticles)
                return luminaires;

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypeEnum.Article),
                    new OleDatabaseCommandParameter("RootID", OleDbType.Integer, (int)GlobalIDs.RootID)
                };
            DataTable used = ExecuteDBQuery(@"SELECT DISTINCT NodeLink.ChildID AS ID FROM NodeLink INNER JOIN Node ON NodeLink.ChildID = Node.ID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND NodeLink.ParentID>[RootID:]", parameters, useTransaction);

            return AccessoryRepository.KeepRowsWithIds(luminaires, "ArticleNodeID", used);
        }
    }
}
