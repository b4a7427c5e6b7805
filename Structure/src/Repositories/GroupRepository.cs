/*
 * Reads and writes group nodes: nodes of type GroupNodeTypeID that SaveGroup links under the root
 * node and that carry linked information, language-dependent entries and file nodes, each link
 * holding a sort number. Save and delete open a transaction on this repository, then call
 * StructureRepository and FileRepository, resolved through the Locator, with their transaction
 * flag set; on any exception they roll back and return -1 or false. Reads build Group objects by
 * collecting the three content lists of a node, and the list methods pick groups either by parent
 * node or by subtype. A shared RepositoryStorage decides through its flags whether groups come
 * from an object cache and whether files are read through a file content cache, and the
 * UsingFileCache shortcuts switch that flag for one call. GetGroupAssignmentList and GetGroupTable
 * query group name entries per language directly.
 */
namespace Structure.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Landeno.Data.OleDatabases;

    /// <summary>
    /// Class GroupRepository.
    /// </summary>
    /// <seealso cref="Structure.Repositories.DataRepository" />
    internal class GroupRepository : DataRepository
    {
        /// <summary>
        /// The node type identifier of a group node.
        /// </summary>
        private const int GroupNodeTypeID = 19;

        /// <summary>
        /// The identifier of the root node.
        /// </summary>
        private const int RootNodeID = 3;

        /// <summary>
        /// The language dependent information type of a group name.
        /// </summary>
        private const int GroupNameLdiTypeID = 9;

        /// <summary>
        /// The information type of a group order number.
        /// </summary>
        private const int GroupOrderNumberInfoTypeID = 22;

        /// <summary>
        /// The information type of the group tool languages.
        /// </summary>
        private const int GroupToolLanguagesInfoTypeID = 25;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupRepository" /> class.
        /// </summary>
        /// <param name="dbi">The database interface.</param>
        public GroupRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        /// Gets the group assignment list (used for LDI that is not assigned to group yet).
        /// </summary>
        /// <param name="langID">The language identifier.</param>
        /// <param name="groupID">The group identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>List&lt;LanguageDependentInformation&gt;.</returns>
        public List<LanguageDependentInformation> GetGroupAssignmentList(int langID, int groupID, bool transaction)
        {
            // Builds one LanguageDependentInformation per matching group name row. Note that
            // groupID is compared with Node.NodeSubTypeID, not with a node ID.
            var ldiList = new List<LanguageDependentInformation>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pNodeType = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, GroupNodeTypeID);
            OleDatabaseCommandParameter pNodeSubType = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, groupID);
            OleDatabaseCommandParameter pLang = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);
            OleDatabaseCommandParameter pLdiType = new OleDatabaseCommandParameter("LDIType", System.Data.OleDb.OleDbType.Integer, GroupNameLdiTypeID);
            pc.Add(pNodeType);
            pc.Add(pNodeSubType);
            pc.Add(pLang);
            pc.Add(pLdiType);
            // Each bracketed placeholder names one of the four parameters added above. The query
            // joins each node to its language-dependent entries and to its parent links. It keeps
            // group-type nodes of the requested subtype whose group name entry is in the requested
            // language with LandenoDefined = 1, and cuts Content to its first 65000 characters.
            // Used is the parent-link count minus one, so a node with three parent links gives
            // Used = 2. Nodes with no parent link drop out because of the inner join.
            DataTable dta = this.ExecuteDBQuery("SELECT Node.ID AS NodeID, LanguageDependentInfo.ID AS LangDepInfoID, Left(LanguageDependentInfo.Content,65000) AS Content, Count(NodeLink.ParentID)-1 AS Used\n            FROM ((LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID\n            GROUP BY Node.ID, LanguageDependentInfo.ID, Left(LanguageDependentInfo.Content,65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LanguageDependentInfoTypeID\n            HAVING ((Node.NodeTypeID=[NodeTypeID:]) AND (Node.NodeSubTypeID=[NodeSubTypeID:]) AND (LanguageDependentInfo.LandenoDefined=1) AND (LanguageDependentInfo.LanguageID=[LangID:]) AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:])", pc, transaction);
            int num = dta.Rows.Count;
            for (int i = 0; i < num; i++)
            {
                int langDepInfoID = Convert.ToInt32(dta.Rows[i]["LangDepInfoID"]);
                // The direct cast expects Content to hold a string; a DBNull value in that column
                // would raise InvalidCastException.
                string content = (string)dta.Rows[i]["Content"];
                int nodeID = Convert.ToInt32(dta.Rows[i]["NodeID"]);
                int nodeSubTypeID = groupID;
                // Tag packs the node ID and the subtype into a two-element array.
                // GetIncompleteGroupList reads index 0 back as the group ID and index 1 as
                // NodeSubType, so this order must stay.
                int[] tag = new int[]
                {
                    nodeID,
                    nodeSubTypeID
                };
                var ldi = new LanguageDependentInformation();
                ldi.ID = langDepInfoID;
                ldi.Content = content;
                // LangID and InformationTypeID are taken from the query filters rather than from
                // the row, since every returned row matched them.
                ldi.LangID = langID;
                ldi.InformationTypeID = GroupNameLdiTypeID;
                // Set to match the LandenoDefined = 1 filter of the query.
                ldi.LandenoDefined = 1;
                ldi.Tag = tag;
                ldiList.Add(ldi);
            }

            return ldiList;
        }

        /// <summary>
        /// Saves the group.
        /// </summary>
        /// <param name="groupItem">The group item.</param>
        /// <param name="newGroup">if set to <c>true</c> [new group].</param>
        /// <returns>System.Int32.</returns>
        public int SaveGroup(Group groupItem, bool newGroup)
        {
            // Both repositories are resolved from the Locator, and every call to them below passes
            // true as the transaction flag while this repository's own transaction is open.
            var storeRepo = Locator.Resolve<StructureRepository>();
            var fileRepo = Locator.Resolve<FileRepository>();

            // Only an empty string is replaced with a fresh GUID; a null UpdateGUID stays null.
            // The value is set on the caller's object before either branch runs.
            if (groupItem.UpdateGUID == string.Empty)
            {
                groupItem.UpdateGUID = Guid.NewGuid().ToString();
            }

            if (newGroup)
            {
                // Any exception inside the try, including those thrown on purpose below, ends in
                // RollBackTransaction and a return of -1. Callers therefore see only -1 and never
                // the exception.
                this.BeginTransaction();
                try
                {
                    // If the group tool languages information already exists in the database, give it a new GUID.
                    foreach (NumberedObject no in groupItem.ContentList)
                    {
                        if (no.Content is Information)
                        {
                            Information inf = (Information)no.Content;
                            // Only the first landeno-defined tool-languages entry is examined. The
                            // loop stops whether or not that entry is already in the database.
                            if (inf.LandenoDefined == 1 && inf.InformationTypeID == GroupToolLanguagesInfoTypeID)
                            {
                                // CheckInformationInDB returns -1 when no matching row exists, and
                                // in that case the entry is left unchanged.
                                int idInf = storeRepo.CheckInformationInDB(inf, true);
                                if (idInf == -1)
                                {
                                    break;
                                }

                                // Content is overwritten with a new GUID string on the caller's
                                // object. That same object is what the second loop later looks up
                                // and saves.
                                inf.Content = Guid.NewGuid().ToString();
                                break;
                            }
                        }
                    }

                    // The node is created with the group's NodeSubType. A -1 result is turned into
                    // an exception so that it takes the rollback path.
                    int groupID = storeRepo.CreateNewNode(GroupNodeTypeID, groupItem.NodeSubType, string.Empty, true);
                    if (groupID == -1)
                    {
                        throw new Exception();
                    }

                    // The new group is linked as a child of the root node before any content is
                    // linked to it.
                    storeRepo.CreateLink(RootNodeID, StructureEnums.TableNames.Node, groupID, StructureEnums.TableNames.Node);
                    foreach (NumberedObject no in groupItem.ContentList)
                    {
                        // Each item's SortNo is passed to its link call, which is how the item's
                        // position inside the group is stored.
                        int sortNo = no.SortNo;

                        // The second test sends any LanguageDependentInformation to the next
                        // branch, even when it also passes the Information test.
                        if (no.Content is Information && !(no.Content is LanguageDependentInformation))
                        {
                            Information inf = (Information)no.Content;
                            // If a matching row exists, it is reused by its ID and only linked,
                            // and inf.ID is not updated. Otherwise the next free Information ID is
                            // assigned to the caller's object, the row is saved and then linked.
                            int idInf = storeRepo.CheckInformationInDB(inf, true);
                            if (idInf == -1)
                            {
                                int infID = storeRepo.GetNextFreeId("Information", true);
                                inf.ID = infID;
                                storeRepo.SaveInformation(inf);
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, inf.ID, StructureEnums.TableNames.Information, sortNo);
                            }
                            else
                            {
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, idInf, StructureEnums.TableNames.Information, sortNo);
                            }
                        }
                        else if (no.Content is LanguageDependentInformation)
                        {
                            LanguageDependentInformation ldi = (LanguageDependentInformation)no.Content;
                            // A blank or null TypeName becomes "0" on the caller's object. The
                            // value is used both in the lookup and as the extra argument of the
                            // link call.
                            if (string.IsNullOrWhiteSpace(ldi.TypeName))
                            {
                                ldi.TypeName = "0";
                            }

                            int idLDI = storeRepo.CheckLanguageDependentInformationInDB(ldi, true);
                            if (idLDI == -1)
                            {
                                int ldiID = storeRepo.GetNextFreeId("LanguageDependentInfo", true);
                                ldi.ID = ldiID;
                                storeRepo.SaveLanguageDependentInformation(ldi);
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, ldi.ID, StructureEnums.TableNames.LanguageDependentInfo, sortNo, ldi.TypeName);
                            }
                            else
                            {
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, idLDI, StructureEnums.TableNames.LanguageDependentInfo, sortNo, ldi.TypeName);
                            }
                        }
                        else if (no.Content is File)
                        {
                            File file = (File)no.Content;
                            // Files are saved through FileRepository and linked to the group as
                            // node children. A result of -1 aborts the whole group save.
                            int fileID = fileRepo.SaveFile(file, true);
                            if (fileID == -1)
                            {
                                throw new Exception("File not saved");
                            }

                            storeRepo.CreateLink(groupID, StructureEnums.TableNames.Node, fileID, StructureEnums.TableNames.Node, sortNo);
                        }
                        else
                        {
                            // Content of any other type aborts the save, and items written before
                            // it are undone by the rollback.
                            throw new Exception("Type unknown");
                        }
                    }

                    this.EndTransaction();
                    return groupID;
                }
                catch
                {
                    this.RollBackTransaction();
                    return -1;
                }
            }
            else
            {
                // An update keeps the group node and its ID. Its old file nodes and its links are
                // removed, then the links are rebuilt from ContentList, all inside one
                // transaction.
                this.BeginTransaction();
                try
                {
                    // Each file node of the group is removed completely: first its links of every
                    // kind, then the node itself.
                    List<int> nodeIDs = fileRepo.GetFileNodeIDList(groupItem.ID, true);
                    foreach (int fileID in nodeIDs)
                    {
                        storeRepo.DeleteLinks(fileID, true);
                        storeRepo.DeleteAllInfoLinks(fileID, true);
                        storeRepo.DeleteAllLangDepInfoLinks(fileID, true);
                        storeRepo.DeleteAllNodeLinks(fileID, true);
                        storeRepo.DeleteNode(fileID, true);
                    }

                    // Only link deletions are called for the group itself; the group node is not
                    // deleted, so groupID stays valid for the rebuild below.
                    storeRepo.DeleteAllInfoLinks(groupItem.ID, true);
                    storeRepo.DeleteAllLangDepInfoLinks(groupItem.ID, true);
                    storeRepo.DeleteAllNodeLinks(groupItem.ID, true);
                    int groupID = groupItem.ID;
                    // This loop mirrors the one for a new group, except in the file branch.
                    foreach (NumberedObject no in groupItem.ContentList)
                    {
                        int sortNo = no.SortNo;

                        if (no.Content is Information && !(no.Content is LanguageDependentInformation))
                        {
                            Information inf = (Information)no.Content;
                            int idInf = storeRepo.CheckInformationInDB(inf, true);
                            if (idInf == -1)
                            {
                                int infID = storeRepo.GetNextFreeId("Information", true);
                                inf.ID = infID;
                                storeRepo.SaveInformation(inf);
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, inf.ID, StructureEnums.TableNames.Information, sortNo);
                            }
                            else
                            {
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, idInf, StructureEnums.TableNames.Information, sortNo);
                            }
                        }
                        else if (no.Content is LanguageDependentInformation)
                        {
                            LanguageDependentInformation ldi = (LanguageDependentInformation)no.Content;
                            if (string.IsNullOrWhiteSpace(ldi.TypeName))
                            {
                                ldi.TypeName = "0";
                            }

                            int idLDI = storeRepo.CheckLanguageDependentInformationInDB(ldi, true);
                            if (idLDI == -1)
                            {
                                int ldiID = storeRepo.GetNextFreeId("LanguageDependentInfo", true);
                                ldi.ID = ldiID;
                                storeRepo.SaveLanguageDependentInformation(ldi);
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, ldi.ID, StructureEnums.TableNames.LanguageDependentInfo, sortNo, ldi.TypeName);
                            }
                            else
                            {
                                storeRepo.CreateLinkIfNotExists(groupID, StructureEnums.TableNames.Node, idLDI, StructureEnums.TableNames.LanguageDependentInfo, sortNo, ldi.TypeName);
                            }
                        }
                        else if (no.Content is File)
                        {
                            File file = (File)no.Content;
                            // The old file nodes were deleted above, so the file's previous ID no
                            // longer names a node. It is reset to -1 before SaveFile is called.
                            file.ID = -1;
                            int fileID = fileRepo.SaveFile(file, true);
                            if (fileID == -1)
                            {
                                throw new Exception("File not saved");
                            }

                            storeRepo.CreateLink(groupID, StructureEnums.TableNames.Node, fileID, StructureEnums.TableNames.Node, sortNo);
                        }
                        else
                        {
                            throw new Exception("Type unknown");
                        }
                    }

                    this.EndTransaction();
                    return groupID;
                }
                catch
                {
                    // As for a new group, the rollback also undoes every deletion made above, and
                    // -1 is returned.
                    this.RollBackTransaction();
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets the group list.
        /// </summary>
        /// <param name="nodeID">The node identifier.</param>
        /// <param name="langID">The language identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>List&lt;Group&gt;.</returns>
        public List<Group> GetNodeGroupList(int nodeID, int langID, bool transaction)
        {
            // RepositoryStorage is shared state from the Locator. Its flags choose between the
            // object cache, the file content cache and plain database reads.
            RepositoryStorage storage = Locator.Resolve<RepositoryStorage>();

            // When ForUldUsageOnly is set, no query runs and an empty list is returned.
            if (storage.ForUldUsageOnly)
            {
                return new List<Group>();
            }

            List<Group> groupList = new List<Group>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pNode = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter pNodeTypeGroup = new OleDatabaseCommandParameter("NodeTypeGroup", System.Data.OleDb.OleDbType.Integer, GroupNodeTypeID);
            pc.Add(pNode);
            pc.Add(pNodeTypeGroup);
            // Finds the direct children of nodeID whose node type is GroupNodeTypeID, in whatever
            // order the database returns them.
            DataTable dta = this.ExecuteDBQuery("SELECT GroupNode.ID AS GroupNodeID\n            FROM (Node INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID) INNER JOIN Node AS GroupNode ON NodeLink.ChildID = GroupNode.ID\n            WHERE Node.ID=[NodeID:] AND GroupNode.NodeTypeID=[NodeTypeGroup:]", pc, transaction);

            int num = dta.Rows.Count;
            for (int i = 0; i < num; i++)
            {
                int groupNodeID = Convert.ToInt32(dta.Rows[i]["GroupNodeID"]);
                Group currentGroup;
                // With the catalogue cache on, a cached Group is reused by its node ID, and
                // ObjectCacheStats counts hits at index 0 and misses at index 1. The key is the
                // node ID alone, so a cached group is returned for any langID. A null returned by
                // GetGroup is also cached and returned.
                if (storage.UseCatalogueCache)
                {
                    if (storage.ObjectCache.ContainsKey(groupNodeID))
                    {
                        storage.ObjectCacheStats[0]++;
                        currentGroup = (Group)storage.ObjectCache.GetItem(groupNodeID);
                    }
                    else
                    {
                        storage.ObjectCacheStats[1]++;
                        if (!storage.UseFileContentCache)
                        {
                            currentGroup = this.GetGroup(groupNodeID, langID, transaction);
                        }
                        else
                        {
                            currentGroup = this.GetGroupUsingFileCache(groupNodeID, langID, transaction);
                        }

                        storage.ObjectCache.Add(groupNodeID, currentGroup);
                    }
                }
                else
                {
                    // Without the catalogue cache, each group is built anew on every call.
                    if (!storage.UseFileContentCache)
                    {
                        currentGroup = this.GetGroup(groupNodeID, langID, transaction);
                    }
                    else
                    {
                        currentGroup = this.GetGroupUsingFileCache(groupNodeID, langID, transaction);
                    }
                }

                groupList.Add(currentGroup);
            }

            return groupList;
        }

        /// <summary>
        /// Gets the group list.
        /// </summary>
        /// <param name="groupSubTypeID">The group sub type identifier.</param>
        /// <param name="langID">The language identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>List&lt;Group&gt;.</returns>
        public List<Group> GetGroupList(int groupSubTypeID, int langID, bool transaction)
        {
            // Unlike GetNodeGroupList, this method checks neither ForUldUsageOnly nor the object
            // cache. It reads every group node of the given subtype and builds each one.
            RepositoryStorage storage = Locator.Resolve<RepositoryStorage>();

            List<Group> groupList = new List<Group>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pNodeType = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, GroupNodeTypeID);
            OleDatabaseCommandParameter pNodeSubType = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, groupSubTypeID);
            pc.Add(pNodeType);
            pc.Add(pNodeSubType);
            DataTable dta = this.ExecuteDBQuery("SELECT Node.ID FROM Node\n            WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:]", pc, transaction);

            int num = dta.Rows.Count;
            for (int i = 0; i < num; i++)
            {
                int nodeID = Convert.ToInt32(dta.Rows[i]["ID"]);
                Group currentGroup;
                if (!storage.UseFileContentCache)
                {
                    currentGroup = this.GetGroup(nodeID, langID, transaction);
                }
                else
                {
                    currentGroup = this.GetGroupUsingFileCache(nodeID, langID, transaction);
                }

                groupList.Add(currentGroup);
            }

            return groupList;
        }

        /// <summary>
        /// Gets the incomplete group list (partial Groups, to complete one or more group LDIs).
        /// </summary>
        /// <param name="groupSubTypeID">The group sub type identifier.</param>
        /// <param name="langID">The language identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>List&lt;Group&gt;.</returns>
        public List<Group> GetIncompleteGroupList(int groupSubTypeID, int langID, bool transaction)
        {
            var incGroupList = new List<Group>();
            // Each group name entry becomes a partial Group holding only that entry at SortNo 0. A
            // node with several matching name entries therefore yields several Group objects with
            // the same ID.
            List<LanguageDependentInformation> ldiList = this.GetGroupAssignmentList(langID, groupSubTypeID, transaction);
            foreach (LanguageDependentInformation ldi in ldiList)
            {
                var group = new Group();
                // Tag index 0 holds the node ID and index 1 the subtype, as packed by
                // GetGroupAssignmentList.
                group.ID = ((int[])ldi.Tag)[0];
                group.NodeSubType = ((int[])ldi.Tag)[1];
                var numberedObject = new NumberedObject();
                numberedObject.Content = ldi;
                numberedObject.SortNo = 0;
                group.ContentList.Add(numberedObject);
                incGroupList.Add(group);
            }

            return incGroupList;
        }

        /// <summary>
        /// Gets the group list using file cache. Shortcut method.
        /// </summary>
        /// <param name="groupSubTypeID">The group sub type identifier.</param>
        /// <param name="langID">The language identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>List&lt;Group&gt;.</returns>
        public List<Group> GetGroupListUsingFileCache(int groupSubTypeID, int langID, bool transaction)
        {
            var storage = Locator.Resolve<RepositoryStorage>();
            // UseFileContentCache is a flag on the shared storage. It is switched on only around
            // the GetGroupList call and then restored to its earlier value, whether that was true
            // or false.
            bool prevState = storage.UseFileContentCache;
            storage.UseFileContentCache = true;
            List<Group> groupList = this.GetGroupList(groupSubTypeID, langID, transaction);
            storage.UseFileContentCache = prevState;
            return groupList;
        }

        /// <summary>
        /// Considering the node of a group, the method returns its structure as a object. 
        /// This is a detailed description of a group maintained by the database.
        /// </summary>
        /// <param name="groupNodeID">The group's node identifier.</param>
        /// <param name="langID">The language identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>Group.</returns>
        public Group GetGroup(int groupNodeID, int langID, bool transaction)
        {
            RepositoryStorage storage = Locator.Resolve<RepositoryStorage>();
            var storeRepo = Locator.Resolve<StructureRepository>();
            var fileRepo = Locator.Resolve<FileRepository>();
            Group currentGroup = new Group();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pNode = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, groupNodeID);
            pc.Add(pNode);
            // Only the node's subtype is read and the node type is not checked, so any existing
            // node ID yields a Group whose NodeType is set to GroupNodeTypeID.
            DataTable dta = this.ExecuteDBQuery("SELECT Node.NodeSubTypeID\n            FROM Node\n            WHERE Node.ID=[NodeID:]", pc, transaction);

            int nodeSubTypeID;
            if (dta.Rows.Count > 0)
            {
                // The value is unboxed directly, which requires the column to come back as a
                // 32-bit integer.
                nodeSubTypeID = (int)dta.Rows[0]["NodeSubTypeID"];
            }
            else
            {
                // A missing node row gives null rather than an empty Group, and GetNodeGroupList
                // and GetGroupList add that null to their lists.
                return null;
            }

            currentGroup.NodeType = GroupNodeTypeID;
            currentGroup.ID = groupNodeID;
            currentGroup.NodeSubType = nodeSubTypeID;
            // Only the language-dependent entries are filtered by langID; information and files
            // are read without a language argument.
            List<NumberedObject> ldiList = storeRepo.GetLanguageDependentInformationListWithSortNo(groupNodeID, langID, transaction);
            List<NumberedObject> infoList = storeRepo.GetInformationListWithSortNo(groupNodeID, transaction);
            List<NumberedObject> fileList;

            // The shared UseFileContentCache flag picks how files are read, and
            // GetGroupUsingFileCache sets it for the duration of one call.
            if (!storage.UseFileContentCache)
            {
                fileList = fileRepo.GetFileListWithSortNo(groupNodeID, transaction);
            }
            else
            {
                fileList = fileRepo.GetFileListWithSortNoUsingCache(groupNodeID, transaction);
            }

            // Content is appended in three blocks, language-dependent entries first, then
            // information, then files, and is not re-sorted. The SortNo on each NumberedObject
            // carries the intended order.
            currentGroup.ContentList.AddRange(ldiList);
            currentGroup.ContentList.AddRange(infoList);
            currentGroup.ContentList.AddRange(fileList);

            return currentGroup;
        }

        /// <summary>
        /// Gets a group using file cache (shortcut method).
        /// </summary>
        /// <param name="groupNodeID">The group node identifier.</param>
        /// <param name="langID">The language identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>Group.</returns>
        public Group GetGroupUsingFileCache(int groupNodeID, int langID, bool transaction)
        {
            var storage = Locator.Resolve<RepositoryStorage>();
            // Same save-and-restore of the shared flag as in GetGroupListUsingFileCache, here
            // around a single GetGroup call.
            bool prevState = storage.UseFileContentCache;
            storage.UseFileContentCache = true;
            Group currentGroup = this.GetGroup(groupNodeID, langID, transaction);
            storage.UseFileContentCache = prevState;
            return currentGroup;
        }

        /// <summary>
        /// Deletes all links between a parent node and its group child nodes.
        /// </summary>
        /// <param name="parentID">The parent identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        public void DeleteAllGroupLinks(int parentID, bool transaction)
        {
            var storage = Locator.Resolve<StructureRepository>();
            // Removes only the links from parentID to children of the group node type; the group
            // nodes themselves are not deleted here.
            storage.DeleteNodeLinkByChildNodeType(parentID, GroupNodeTypeID, transaction);
        }

        /// <summary>
        /// Deletes a Group.
        /// </summary>
        /// <param name="nodeID">The group node ID.</param>
        /// <param name="removeLinks">if set to <c>true</c> [remove links].</param>
        /// <returns>Success.</returns>
        public bool DeleteGroup(int nodeID, bool removeLinks)
        {
            var storeRepo = Locator.Resolve<StructureRepository>();
            var fileRepo = Locator.Resolve<FileRepository>();

            // All deletions run in one transaction. Any exception rolls them back, and the method
            // returns false instead of throwing.
            this.BeginTransaction();
            try
            {
                // Sub nodes are read before DeleteSubNodes runs, because the list is still needed
                // below after they are gone.
                List<Node> nodes = storeRepo.GetSubNodes(nodeID, true);
                storeRepo.DeleteSubNodes(nodeID, true);

                storeRepo.DeleteLinks(nodeID, true);
                storeRepo.DeleteAllNodeLinks(nodeID, true);
                storeRepo.DeleteAllInfoLinks(nodeID, true);
                storeRepo.DeleteAllLangDepInfoLinks(nodeID, true);

                // From the sub nodes read earlier, only those of group type with the
                // EmergencyInformation subtype are selected, and only their links are removed.
                List<Node> fileNodes = nodes.Where(node => node.Type == StructureEnums.NodeTypes.Group && node.SubType == StructureEnums.NodeSubTypes.EmergencyInformation).ToList();

                foreach (Node node in fileNodes)
                {
                    storeRepo.DeleteLinks(node.Id, true);
                }

                // The node is deleted and its link under the root node is removed. DeleteNodeLinks
                // runs in addition only when removeLinks is true.
                storeRepo.DeleteNode(nodeID, true);
                storeRepo.DeleteLink(RootNodeID, nodeID, StructureEnums.TableNames.Node, true);
                if (removeLinks)
                {
                    storeRepo.DeleteNodeLinks(nodeID, true);
                }

                this.EndTransaction();
                return true;
            }
            catch
            {
                this.RollBackTransaction();
                return false;
            }
        }

        /// <summary>
        /// Gets the group table.
        /// </summary>
        /// <param name="groupID">The group identifier.</param>
        /// <param name="langID">The language identifier.</param>
        /// <param name="transaction">if set to <c>true</c> [transaction].</param>
        /// <returns>DataTable.</returns>
        public DataTable GetGroupTable(int groupID, int langID, bool transaction)
        {
            // As in GetGroupAssignmentList, groupID is compared with the subtype. The result table
            // is returned as the database produced it.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter pNodeType = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, GroupNodeTypeID);
            OleDatabaseCommandParameter pNodeSubType = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, groupID);
            OleDatabaseCommandParameter pLang = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);
            OleDatabaseCommandParameter pInfoType = new OleDatabaseCommandParameter("InfoType", System.Data.OleDb.OleDbType.Integer, GroupOrderNumberInfoTypeID);
            OleDatabaseCommandParameter pLdiType = new OleDatabaseCommandParameter("LDIType", System.Data.OleDb.OleDbType.Integer, GroupNameLdiTypeID);
            pc.Add(pNodeType);
            pc.Add(pNodeSubType);
            pc.Add(pLang);
            pc.Add(pInfoType);
            pc.Add(pLdiType);
            // Same joins as GetGroupAssignmentList, plus a left join to the node's information, so
            // each row also carries Information.NumericContent as SortNo. The Is Null alternatives
            // keep groups with no linked information, whose SortNo is then null. Linked
            // information must be LandenoDefined and of type GroupOrderNumberInfoTypeID for its
            // row to pass.
            return this.ExecuteDBQuery("SELECT Node.ID AS NodeID, LanguageDependentInfo.ID AS LangDepInfoID, Left(LanguageDependentInfo.Content,65000) AS Content, Count(NodeLink.ParentID)-1 AS Used, Information.NumericContent AS SortNo\n            FROM (((LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) LEFT JOIN (InformationLink LEFT JOIN Information ON Information.ID = InformationLink.ChildID) ON Node.ID = InformationLink.ParentID\n            GROUP BY Node.ID, LanguageDependentInfo.ID, Left(LanguageDependentInfo.Content,65000), Information.NumericContent, Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.LanguageID, Information.LandenoDefined, Information.InformationTypeID, LanguageDependentInfo.LanguageDependentInfoTypeID\n            HAVING (((Node.NodeTypeID)=[NodeTypeID:]) AND ((Node.NodeSubTypeID)=[NodeSubTypeID:]) AND ((LanguageDependentInfo.LandenoDefined)=1) AND ((LanguageDependentInfo.LanguageID)=[LangID:]) AND ((Information.LandenoDefined)=1 Or (Information.LandenoDefined) Is Null) AND ((Information.InformationTypeID)=[InfoType:] OR (Information.InformationTypeID) Is Null) AND ((LanguageDependentInfo.LanguageDependentInfoTypeID)=[LDIType:]));", pc, transaction);
        }
    }
}
