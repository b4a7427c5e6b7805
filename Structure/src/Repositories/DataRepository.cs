using System.Data;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Base of the repositories: runs SQL and transactions on the DBI shared by all repositories of one DBA.
    /// </summary>
    abstract class DataRepository
    {
        protected DBI _dbi;

        protected DataRepository(DBI dbi)
        {
            _dbi = dbi;
        }

        /// <summary>
        /// Set by the locator when it creates the repository.
        /// </summary>
        public RepositoryLocator Locator { get; set; }

        public static DatabaseTypes DBMSType => (DatabaseTypes)DBI.DBType;

        public DataTable ExecuteDBQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, bool transaction)
        {
            return _dbi.ExecuteDBQuery(sqlQuery, parameters, transaction);
        }

        public int ExecuteDBNonQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, bool transaction)
        {
            return _dbi.ExecuteDBNonQuery(sqlQuery, parameters, transaction);
        }

        public void BeginTransaction() => _dbi.BeginTransaction();

        public void EndTransaction() => _dbi.EndTransaction();

        public void RollBackTransaction() => _dbi.RollBackTransaction();

        /// <summary>
        /// Saves a node with its infos, texts and files: an ID of -1 creates the node (with the
        /// object's subtype), otherwise its info and text links are replaced. Returns the node id.
        /// </summary>
        protected int SaveNodeObject(BasicFilesObject item, int nodeType, bool transaction)
        {
            var structureRepository = Locator.Resolve<StructureRepository>();
            if (item.ID == -1)
            {
                item.ID = structureRepository.CreateNewNode(nodeType, item.NodeSubType, string.Empty, transaction);
            }
            else
            {
                structureRepository.DeleteAllInfoLinks(item.ID, transaction);
                structureRepository.DeleteAllLangDepInfoLinks(item.ID, transaction);
            }
            structureRepository.SaveInformationList(item, transaction);
            structureRepository.SaveLangDepInfoList(item, transaction);
            Locator.Resolve<FileRepository>().SaveFileList(item.ID, item.Files, transaction);
            return item.ID;
        }

        /// <summary>
        /// Saves a node of the pool with its infos and its texts with their translations: an ID of
        /// -1 creates the node, otherwise only its info and text links are rebuilt. Returns the node id.
        /// </summary>
        protected int SavePoolNode(BasicObject item, int nodeType, int nodeSubType, bool transaction)
        {
            var structureRepository = Locator.Resolve<StructureRepository>();
            if (item.ID == -1)
            {
                item.ID = structureRepository.CreateNewNode(nodeType, nodeSubType, string.Empty, transaction);
            }
            else
            {
                structureRepository.DeleteAllInfoLinks(item.ID, transaction);
                structureRepository.DeleteAllLangDepInfoLinks(item.ID, transaction);
            }
            foreach (var info in item.LangDepInfos)
            {
                info.SaveTranslations = true;
            }
            structureRepository.SaveInformationList(item, transaction);
            structureRepository.SaveLangDepInfoList(item, transaction);
            structureRepository.CreateLinkIfNotExists(TopNode.Pool, TableNames.Node, item.ID, TableNames.Node, 0, transaction);
            return item.ID;
        }

        /// <summary>
        /// Fills item from the node: subtype (-1 when there is no such node), infos, texts in
        /// language 0 with their translations, and files.
        /// </summary>
        protected T LoadNodeObject<T>(T item, int nodeId, int nodeType, bool transaction) where T : BasicFilesObject
        {
            var structureRepository = Locator.Resolve<StructureRepository>();
            item.ID = nodeId;
            item.NodeType = nodeType;
            item.NodeSubType = structureRepository.GetNodeSubTypeId(nodeId, transaction);
            item.Infos = structureRepository.GetInformationList(nodeId, transaction);
            item.LangDepInfos = structureRepository.GetLanguageDependentInformationList(nodeId, 0, transaction);
            item.Files = Locator.Resolve<FileRepository>().GetFileList(nodeId, transaction);
            return item;
        }

        /// <summary>
        /// Debug events of a repository; like RepositoryStorage.OnOperationFailed they are not passed on.
        /// </summary>
        protected void OnOperationDebug(DBAEventArgs e)
        {
        }
    }
}
