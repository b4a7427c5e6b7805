using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using Landeno.Data.OleDatabases;
using Landeno.Security.Cryptography;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Accessories, accessory combinations and the modifications they cause, all stored as nodes:
    /// <list type="bullet">
    /// <item>an accessory is a node below the root node, as a filter is (subtype UNSPECIFIED for
    /// luminaire accessories, ELECTRONIC_INSTRUMENT for lamp accessories);</item>
    /// <item>a combination is a node labelled with its hash whose children are its accessories,
    /// in order;</item>
    /// <item>a luminaire or lamp that offers a combination is the combination's parent;</item>
    /// <item>the modification (or modification combination) that a combination causes on an
    /// article is a child of both the article and the combination.</item>
    /// </list>
    /// </summary>
    internal class AccessoryRepository : DataRepository
    {
        /// <summary>
        /// The identifier of the root node, which accessories are linked under as filters are.
        /// </summary>
        private const int RootNodeID = 3;

        /// <summary>
        /// Luminaire nodes: node type 0, subtype 0.
        /// </summary>
        private static readonly int[] LuminaireNode = { (int)NodeTypes.Article, (int)NodeSubTypes.UNSPECIFIED };

        /// <summary>
        /// Lamp nodes: node type 1, subtype 2.
        /// </summary>
        private static readonly int[] LampNode = { (int)NodeTypes.Geometry, (int)NodeSubTypes.LampGeometry };

        public AccessoryRepository(DBI dbi)
            : base(dbi)
        {
        }

        #region Accessories

        /// <summary>
        /// An ID of -1 creates a new node with the accessory's subtype; otherwise the stored infos,
        /// texts and spectrum link are replaced. Returns the node id.
        /// </summary>
        public int SaveAccessory(Accessory accessory, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            FileRepository fileRepository = Locator.Resolve<FileRepository>();

            if (accessory.ID == -1)
            {
                accessory.ID = structureRepository.CreateNewNode((int)NodeTypes.Accessory, accessory.NodeSubType, string.Empty, transaction);
            }
            else
            {
                structureRepository.DeleteAllInfoLinks(accessory.ID, transaction);
                structureRepository.DeleteAllLangDepInfoLinks(accessory.ID, transaction);
                structureRepository.DeleteLinkByChildType(accessory.ID, (int)TableNames.Spectrum, transaction);
            }

            structureRepository.CreateLinkIfNotExists(RootNodeID, TableNames.Node, accessory.ID, TableNames.Node, 0, transaction);

            // The pictures are saved with the other files first, so that their node ids can be
            // stored in the informations below.
            fileRepository.SaveFileList(accessory.ID, accessory.Files.Concat(new[] { accessory.Picture, accessory.Picture2 }).ToList(), transaction);
            WriteAccessoryInfos(accessory);
            structureRepository.SaveLangDepInfoList(accessory, transaction);
            structureRepository.SaveInformationList(accessory, transaction);

            if (accessory.SpectrumRef != null)
            {
                structureRepository.CreateLinkIfNotExists(accessory.ID, TableNames.Node, accessory.SpectrumRef.ID, TableNames.Spectrum, 0, transaction);
            }
            return accessory.ID;
        }

        public Accessory GetAccessory(int nodeId, bool transaction)
        {
            Accessory accessory = LoadNodeObject(new Accessory(), nodeId, (int)NodeTypes.Accessory, transaction);
            accessory.SpectrumRef = Locator.Resolve<SpectrumRepository>().GetSpectrumByNodeId(nodeId, transaction);
            return ReadAccessoryInfos(accessory);
        }

        /// <summary>
        /// Stores the accessory's type, flux correction factor and the node ids of its pictures
        /// (-1 for none) as the contents of its informations.
        /// </summary>
        internal static void WriteAccessoryInfos(Accessory accessory)
        {
            accessory.SetLandenoDefinedInfoValue(InfoTypes.AccessoryType, ((int)accessory.AccessoryType).ToString(CultureInfo.InvariantCulture));
            accessory.SetLandenoDefinedInfoValue(InfoTypes.FluxCorrectionFactor, accessory.FluxCorrectionFactor.ToString("R", CultureInfo.InvariantCulture));
            accessory.SetLandenoDefinedInfoValue(InfoTypes.AccessoryPicture, (accessory.Picture?.ID ?? -1).ToString(CultureInfo.InvariantCulture));
            accessory.SetLandenoDefinedInfoValue(InfoTypes.AccessoryPicture2, (accessory.Picture2?.ID ?? -1).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the accessory's type, flux correction factor and pictures from its informations;
        /// the pictures are taken out of Files.
        /// </summary>
        internal static Accessory ReadAccessoryInfos(Accessory accessory)
        {
            accessory.AccessoryType = (AccessoryType)int.Parse(accessory.GetLandenoDefinedInfoValue(InfoTypes.AccessoryType, "0"), CultureInfo.InvariantCulture);
            accessory.FluxCorrectionFactor = double.Parse(accessory.GetLandenoDefinedInfoValue(InfoTypes.FluxCorrectionFactor, "1"), CultureInfo.InvariantCulture);
            accessory.Picture = TakeFile(accessory, InfoTypes.AccessoryPicture);
            accessory.Picture2 = TakeFile(accessory, InfoTypes.AccessoryPicture2);
            return accessory;
        }

        private static File TakeFile(Accessory accessory, InfoTypes pictureInfo)
        {
            int fileNodeId = int.Parse(accessory.GetLandenoDefinedInfoValue(pictureInfo, "-1"), CultureInfo.InvariantCulture);
            File file = accessory.Files.FirstOrDefault(item => item != null && item.ID == fileNodeId);
            accessory.Files.Remove(file);
            return file;
        }

        /// <summary>
        /// As with filters, the links to the accessory go first; the cleanup then removes the node
        /// and what only it referenced. Combinations keep their other accessories.
        /// </summary>
        public void DeleteAccessory(int nodeId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            structureRepository.DeleteNodeLinks(nodeId, transaction);
            structureRepository.CleanUpDatabase(transaction);
        }

        public List<int> GetLuminaireAccessoriesByType(AccessoryType accessoryType, bool transaction)
        {
            return GetAccessoriesByType((int)NodeSubTypes.UNSPECIFIED, accessoryType, transaction);
        }

        public List<int> GetLampAccessoriesByType(AccessoryType accessoryType, bool transaction)
        {
            return GetAccessoriesByType((int)NodeSubTypes.ELECTRONIC_INSTRUMENT, accessoryType, transaction);
        }

        /// <summary>
        /// The accessories of the subtype that are not marked deleted and are of the type.
        /// </summary>
        private List<int> GetAccessoriesByType(int nodeSubType, AccessoryType accessoryType, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Accessory),
                    new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, nodeSubType)
                };
            DataTable nodes = ExecuteDBQuery("SELECT Node.ID FROM Node WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:]", parameters, transaction);
            HashSet<int> deleted = GetDeletedIds(transaction);
            return Ids(nodes, "ID").Where(id => !deleted.Contains(id) && GetAccessory(id, transaction).AccessoryType == accessoryType).ToList();
        }

        public DataTable GetAccessoryList(int langID, bool transaction)
        {
            return GetAccessoryTable((int)NodeSubTypes.UNSPECIFIED, langID, false, transaction);
        }

        public DataTable GetLampAccessoryList(int langID, bool transaction)
        {
            return GetAccessoryTable((int)NodeSubTypes.ELECTRONIC_INSTRUMENT, langID, false, transaction);
        }

        public DataTable GetDeletedAccessoriesList(int langID, bool transaction)
        {
            return GetAccessoryTable((int)NodeSubTypes.UNSPECIFIED, langID, true, transaction);
        }

        /// <summary>
        /// Accessories of the subtype with their number in the language and Used, the count of
        /// their parent links other than the one to the root node (as FilterRepository lists
        /// filters); either only the accessories marked deleted or only the others.
        /// </summary>
        private DataTable GetAccessoryTable(int nodeSubType, int langID, bool deleted, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Accessory),
                    new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, nodeSubType),
                    new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID),
                    new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, (int)LanguageDependentInfoType.Number)
                };
            DataTable elements = ExecuteDBQuery(@"SELECT Node.ID, LEFT(LanguageDependentInfo.Content, 65000) AS [Number], Count(NodeLink.ChildID)-1 AS Used
            FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID
            GROUP BY Node.ID, LEFT(LanguageDependentInfo.Content, 65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.LanguageDependentInfoTypeID
            HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);

            HashSet<int> deletedIds = GetDeletedIds(transaction);
            return KeepRowsWithIds(elements, "ID", new HashSet<int>(Ids(elements, "ID").Where(id => deletedIds.Contains(id) == deleted)));
        }

        /// <summary>
        /// The nodes whose delete-status information is "0", which FilterRepository treats as
        /// the mark of a deleted element.
        /// </summary>
        private HashSet<int> GetDeletedIds(bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, (int)InformationType.Luminaire_DeleteStatus),
                    new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString(0))
                };
            DataTable infos = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS ID
            FROM Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE Information.LandenoDefined=1 AND Information.InformationTypeID=[InfoType:] AND Information.Content=[StatusDeleted:]", parameters, transaction);
            return new HashSet<int>(Ids(infos, "ID"));
        }

        /// <summary>
        /// The number of combinations the accessory is part of.
        /// </summary>
        public int GetUsedCountOfAccessory(int accessoryNodeId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            return structureRepository.GetParentNodes(accessoryNodeId, (int)NodeTypes.AccessoryCombination, -1, transaction).Count;
        }

        /// <summary>
        /// The luminaires and lamps that offer a combination holding the accessory.
        /// </summary>
        public List<int> GetArticlesToAccessory(int accessoryNodeId, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("AccessoryID", OleDbType.Integer, accessoryNodeId),
                    new OleDatabaseCommandParameter("CombiTypeID", OleDbType.Integer, (int)NodeTypes.AccessoryCombination)
                };
            DataTable articles = ExecuteDBQuery(@"SELECT DISTINCT ArticleLink.ParentID AS ID
            FROM (NodeLink AS CombiLink INNER JOIN Node AS Combi ON CombiLink.ParentID = Combi.ID) INNER JOIN NodeLink AS ArticleLink ON ArticleLink.ChildID = Combi.ID
            WHERE CombiLink.ChildID=[AccessoryID:] AND Combi.NodeTypeID=[CombiTypeID:]", parameters, transaction);
            return Ids(articles, "ID").ToList();
        }

        #endregion

        #region Combinations

        /// <summary>
        /// The MD5 hash of the comma-separated accessory ids; unless the order matters they are
        /// sorted first, so the same accessories in any order give the same hash.
        /// </summary>
        public string ComputeAccessoryCombinationHash(IEnumerable<int> accessoryNodeIds, bool accessoryOrderMatters)
        {
            IEnumerable<int> ids = accessoryOrderMatters ? accessoryNodeIds : accessoryNodeIds.OrderBy(id => id);
            return MD5Hash.ComputeHash(string.Join(",", ids));
        }

        /// <summary>
        /// The combination node with this hash, or 0.
        /// </summary>
        public int GetAccessoryCombination(string hash, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.AccessoryCombination),
                    new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, hash)
                };
            DataTable nodes = ExecuteDBQuery("SELECT Node.ID FROM Node WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.Label=[Label:]", parameters, transaction);
            return nodes.Rows.Count > 0 ? Convert.ToInt32(nodes.Rows[0]["ID"]) : 0;
        }

        /// <summary>
        /// Returns the existing combination of the same accessories, no longer marked deleted, or a
        /// new combination node labelled with the hash and linked to the accessories in their order.
        /// </summary>
        public int SaveAccessoryCombination(List<int> accessoryIds, bool accessoryOrderMatters, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            string hash = ComputeAccessoryCombinationHash(accessoryIds, accessoryOrderMatters);
            int combiId = GetAccessoryCombination(hash, transaction);
            if (combiId != 0)
            {
                // It may have been marked deleted in the past (isDeleted); saving it again removes
                // the mark, as SaveLamp does for a lamp marked deleted.
                if (structureRepository.IsNodeMarkedDeleted(combiId, transaction))
                    Locator.Resolve<LampRepository>().UndeleteLamp(combiId, transaction);
                return combiId;
            }

            combiId = structureRepository.CreateNewNode((int)NodeTypes.AccessoryCombination, 0, hash, transaction);
            if (combiId == -1)
                return 0;
            for (int i = 0; i < accessoryIds.Count; i++)
            {
                structureRepository.CreateLink(combiId, TableNames.Node, accessoryIds[i], TableNames.Node, i, transaction);
            }
            return combiId;
        }

        /// <summary>
        /// The accessories of the combination, in order.
        /// </summary>
        public List<int> GetAccessoriesFromCombination(int combiId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            return structureRepository.GetSubNodes(combiId, (int)NodeTypes.Accessory, transaction).Select(node => node.Id).ToList();
        }

        /// <summary>
        /// Removes the combination node and its links; the accessories stay.
        /// </summary>
        public void DeleteAccessoryCombination(int combiId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            structureRepository.DeleteAllNodeLinks(combiId, transaction);
            structureRepository.DeleteNodeLinks(combiId, transaction);
            structureRepository.DeleteNode(combiId, transaction);
        }

        public List<int> GetAccessoryCombinationsFromSelectedLuminaire(int articleNodeId, bool transaction)
        {
            return GetCombinations(new List<int> { articleNodeId }, transaction);
        }

        public List<int> GetAccessoryCombinationsFromSelectedLamp(int lampNodeId, bool transaction)
        {
            return GetCombinations(new List<int> { lampNodeId }, transaction);
        }

        public List<int> GetAccessoryCombinationsFromSelectedLuminaire(List<int> articleNodeIds, bool transaction)
        {
            return GetCombinations(articleNodeIds, transaction);
        }

        public List<int> GetAccessoryCombinationsFromSelectedLamp(List<int> lampNodeIds, bool transaction)
        {
            return GetCombinations(lampNodeIds, transaction);
        }

        /// <summary>
        /// The combinations offered by any of the nodes, each once.
        /// </summary>
        private List<int> GetCombinations(List<int> nodeIds, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            return nodeIds.SelectMany(id => structureRepository.GetSubNodes(id, (int)NodeTypes.AccessoryCombination, transaction))
                .Select(node => node.Id).Distinct().ToList();
        }

        public int GetLuminaireAccessoryCombinationUseCount(int combiId, bool transaction)
        {
            return GetUseCount(combiId, LuminaireNode, transaction);
        }

        public int GetLampAccessoryCombinationUseCount(int combiId, bool transaction)
        {
            return GetUseCount(combiId, LampNode, transaction);
        }

        private int GetUseCount(int combiId, int[] productNode, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            return structureRepository.GetParentNodes(combiId, productNode[0], productNode[1], transaction).Count;
        }

        public bool HasLuminaireAccessoryCombination(int articleNodeId, int combiId, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().CheckLinkInDb(articleNodeId, TableNames.Node, combiId, TableNames.Node, transaction);
        }

        public bool HasLampAccessoryCombination(int articleNodeId, int combiId, bool transaction)
        {
            return HasLuminaireAccessoryCombination(articleNodeId, combiId, transaction);
        }

        /// <summary>
        /// Removes the link from the article to the combination; with deleteModifications also the
        /// modifications the combination causes on the article, with deleteCombination also the
        /// combination itself.
        /// </summary>
        public void DeleteLuminaireAccessoryCombination(int articleNodeId, int combiId, bool deleteCombination, bool deleteModifications, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            if (deleteModifications)
            {
                int modificationId = GetModificationNodeIdForLuminaire(articleNodeId, combiId, transaction);
                if (modificationId > 0)
                {
                    structureRepository.DeleteLink(articleNodeId, modificationId, TableNames.Node, transaction);
                    structureRepository.DeleteLink(combiId, modificationId, TableNames.Node, transaction);
                    DeleteModification(modificationId, transaction);
                }
            }
            structureRepository.DeleteLink(articleNodeId, combiId, TableNames.Node, transaction);
            if (deleteCombination)
            {
                DeleteAccessoryCombination(combiId, transaction);
            }
        }

        public void DeleteLampAccessoryCombination(int articleNodeId, int combiId, bool deleteCombination, bool deleteModifications, bool transaction)
        {
            DeleteLuminaireAccessoryCombination(articleNodeId, combiId, deleteCombination, deleteModifications, transaction);
        }

        /// <summary>
        /// The luminaire table of ArticleRepository, reduced to the luminaires that offer at least
        /// one combination.
        /// </summary>
        public DataTable GetLuminaireWithAccessoryTableWithoutStatusOrderBy(ArticleStatus articleStatus, string orderByField, bool transaction)
        {
            DataTable luminaires = Locator.Resolve<ArticleRepository>().GetLuminaireTableWithoutStatusOrderBy(articleStatus, orderByField, transaction);
            return KeepRowsWithIds(luminaires, "ArticleNodeID", GetNodesWithCombinations(transaction));
        }

        /// <summary>
        /// The lamp table of LampRepository, reduced to the lamps that offer at least one
        /// combination.
        /// </summary>
        public DataTable GetLampWithAccessoryTableWithoutStatus()
        {
            DataTable lamps = Locator.Resolve<LampRepository>().GetLampTableWithoutStatusOrderBy(true);
            return KeepRowsWithIds(lamps, "LampNodeID", GetNodesWithCombinations(true));
        }

        private DataTable GetNodesWithCombinations(bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("CombiTypeID", OleDbType.Integer, (int)NodeTypes.AccessoryCombination)
                };
            return ExecuteDBQuery("SELECT DISTINCT NodeLink.ParentID AS ID FROM NodeLink INNER JOIN Node ON NodeLink.ChildID = Node.ID WHERE Node.NodeTypeID=[CombiTypeID:]", parameters, transaction);
        }

        /// <summary>
        /// Removes the rows whose idColumn value is not among the ids in column "ID" of idTable,
        /// and returns the table.
        /// </summary>
        internal static DataTable KeepRowsWithIds(DataTable table, string idColumn, DataTable idTable)
        {
            return KeepRowsWithIds(table, idColumn, new HashSet<int>(Ids(idTable, "ID")));
        }

        private static DataTable KeepRowsWithIds(DataTable table, string idColumn, HashSet<int> ids)
        {
            // Backwards, because rows are removed while iterating.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (!ids.Contains(Convert.ToInt32(table.Rows[i][idColumn])))
                {
                    table.Rows.RemoveAt(i);
                }
            }
            return table;
        }

        private static IEnumerable<int> Ids(DataTable table, string idColumn)
        {
            return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row[idColumn]));
        }

        #endregion

        #region Modifications

        public bool SaveLuminaireAccessoryCombiModification(int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            bool created = SaveLuminaireAccessoryCombiModification(articleNodeId, combiId, transaction);
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            structureRepository.CreateLinkIfNotExists(articleNodeId, TableNames.Node, modificationId, TableNames.Node, 0, transaction);
            structureRepository.CreateLinkIfNotExists(combiId, TableNames.Node, modificationId, TableNames.Node, 0, transaction);
            return created;
        }

        public bool SaveLampAccessoryCombiModification(int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            return SaveLuminaireAccessoryCombiModification(articleNodeId, combiId, modificationId, transaction);
        }

        /// <summary>
        /// Links the article to the combination; false when the link was there already.
        /// </summary>
        public bool SaveLuminaireAccessoryCombiModification(int articleNodeId, int combiId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            if (structureRepository.CheckLinkInDb(articleNodeId, TableNames.Node, combiId, TableNames.Node, transaction))
                return false;
            structureRepository.CreateLink(articleNodeId, TableNames.Node, combiId, TableNames.Node, 0, transaction);
            return true;
        }

        public bool SaveLampAccessoryCombiModification(int articleNodeId, int combiId, bool transaction)
        {
            return SaveLuminaireAccessoryCombiModification(articleNodeId, combiId, transaction);
        }

        /// <summary>
        /// Replaces the modification the combination causes on the article; false when the
        /// article doesn't offer the combination.
        /// </summary>
        public bool UpdateLuminaireModificationLink(int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            if (!HasLuminaireAccessoryCombination(articleNodeId, combiId, transaction))
                return false;

            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            int oldModificationId = GetModificationNodeIdForLuminaire(articleNodeId, combiId, transaction);
            if (oldModificationId > 0)
            {
                structureRepository.DeleteLink(articleNodeId, oldModificationId, TableNames.Node, transaction);
                structureRepository.DeleteLink(combiId, oldModificationId, TableNames.Node, transaction);
            }
            SaveLuminaireAccessoryCombiModification(articleNodeId, combiId, modificationId, transaction);
            return true;
        }

        public bool UpdateLampModificationLink(int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            return UpdateLuminaireModificationLink(articleNodeId, combiId, modificationId, transaction);
        }

        /// <summary>
        /// The node that is a child of both the article and the combination, or 0 when there is
        /// none.
        /// </summary>
        public int GetModificationNodeIdForLuminaire(int articleNodeId, int combiId, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("ArticleID", OleDbType.Integer, articleNodeId),
                    new OleDatabaseCommandParameter("CombiID", OleDbType.Integer, combiId)
                };
            DataTable nodes = ExecuteDBQuery(@"SELECT ArticleLink.ChildID AS ID FROM NodeLink AS ArticleLink INNER JOIN NodeLink AS CombiLink ON ArticleLink.ChildID = CombiLink.ChildID
            WHERE ArticleLink.ParentID=[ArticleID:] AND CombiLink.ParentID=[CombiID:]", parameters, transaction);
            return nodes.Rows.Count > 0 ? Convert.ToInt32(nodes.Rows[0]["ID"]) : 0;
        }

        public int GetModificationNodeIdForLamp(int articleNodeId, int combiId, bool transaction)
        {
            return GetModificationNodeIdForLuminaire(articleNodeId, combiId, transaction);
        }

        /// <summary>
        /// An ID of -1 creates a new node with the modification's subtype; otherwise the stored
        /// infos and texts are replaced. Returns the node id.
        /// </summary>
        public int SaveModification(Modification mod, bool transaction)
        {
            mod.SetLandenoDefinedInfoValue(InfoTypes.ReferenceNodeId, mod.ReferenceNodeId.ToString(CultureInfo.InvariantCulture));
            return SaveNodeObject(mod, (int)NodeTypes.Modification, transaction);
        }

        public Modification GetModification(int nodeId, bool transaction)
        {
            Modification mod = LoadNodeObject(new Modification(), nodeId, (int)NodeTypes.Modification, transaction);
            mod.ReferenceNodeId = int.Parse(mod.GetLandenoDefinedInfoValue(InfoTypes.ReferenceNodeId, "-1"), CultureInfo.InvariantCulture);
            return mod;
        }

        /// <summary>
        /// Saves each modification and links it below the combination in list order.
        /// </summary>
        public int SaveModificationCombi(ModificationCombi modCombi, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            int id = SaveNodeObject(modCombi, (int)NodeTypes.ModificationCombi, transaction);
            structureRepository.DeleteNodeLinkByChildNodeType(id, (int)NodeTypes.Modification, transaction);
            for (int i = 0; i < modCombi.Modifications.Count; i++)
            {
                structureRepository.CreateLink(id, TableNames.Node, SaveModification(modCombi.Modifications[i], transaction), TableNames.Node, i, transaction);
            }
            return id;
        }

        public ModificationCombi GetModificationCombi(int nodeId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            ModificationCombi modCombi = LoadNodeObject(new ModificationCombi(), nodeId, (int)NodeTypes.ModificationCombi, transaction);
            modCombi.Modifications = structureRepository.GetSubNodes(nodeId, (int)NodeTypes.Modification, transaction)
                .Select(node => GetModification(node.Id, transaction)).ToList();
            return modCombi;
        }

        /// <summary>
        /// Deletes the modification only when no combination links to it.
        /// </summary>
        public void DeleteModification(int nodeId, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            if (structureRepository.GetParentNodes(nodeId, (int)NodeTypes.AccessoryCombination, -1, transaction).Any())
                return;

            structureRepository.DeleteAllNodeLinks(nodeId, transaction);
            structureRepository.DeleteNodeLinks(nodeId, transaction);
            structureRepository.DeleteAllInfoLinks(nodeId, transaction);
            structureRepository.DeleteAllLangDepInfoLinks(nodeId, transaction);
            structureRepository.DeleteNode(nodeId, transaction);
            structureRepository.CleanUpDatabase(transaction);
        }

        #endregion
    }
}
