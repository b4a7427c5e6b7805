/*
 * Stores hierarchies as rows of the HierarchyNode table, together with the nodes, infos, files and
 * links it creates through StructureRepository and FileRepository, which each method resolves from
 * Locator when it needs them. Saving runs depth-first: SaveHierarchy creates the hierarchy node,
 * SaveHierarchyItemList inserts each top-level row with PreviousNodeID set to the hierarchy ID,
 * and SaveHierarchyItem recurses with PreviousNodeID set to the parent item's new ID. Only after
 * those rows exist does SaveHierarchy link the hierarchy to its top-level items. Loading goes the
 * other way: GetHierarchy finds top-level rows through those links, and GetHierarchyItemChildren
 * follows PreviousNodeID downward. Deletion removes rows children first, then the hierarchy's
 * links, infos and node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Landeno.Data.OleDatabases;

using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Reads and writes hierarchy trees, passing the same transaction flag to every database call
    /// it makes, so a save or delete can take part in one caller-controlled transaction.
    /// </summary>
    internal class HierarchyRepository : DataRepository
    {
        public HierarchyRepository(DBI dbi) : base(dbi) { }

        /// <summary>
        /// Saves only a hierarchy that is not yet stored (ID -1) and returns its new node ID; any
        /// other ID throws NotImplementedException. Every item in the tree must also be new, since
        /// the item savers throw on an ItemID other than -1.
        /// </summary>
        public int SaveHierarchy(Hierarchy hierarchy, NodeSubTypes hierarchyType, bool transaction)
        {
            StructureRepository repo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();
            // The ID is assigned here before the items are saved, because SaveHierarchyItemList
            // writes hierarchy.ID into each top-level row's PreviousNodeID.
            if (hierarchy.ID == -1) //New Hierarchy
            {
                hierarchy.ID = repo.CreateNewNode((int)NodeTypes.Hierarchy, (int)hierarchyType, String.Empty, transaction);
                repo.SaveInformationList(hierarchy, transaction);
                repo.SaveLangDepInfoList(hierarchy, transaction);
                fileRepo.SaveFileList(hierarchy.ID, hierarchy.Files, transaction);
                repo.CreateLinkIfNotExists(1, TableNames.Filesets, hierarchy.ID, TableNames.Filesets, 0, transaction);
                // Items are saved before the links below are made, because ItemID is -1 until
                // SaveHierarchyItemList assigns it; linking first would write -1 as each link's
                // child.
                SaveHierarchyItemList(hierarchy, hierarchyType, transaction);
                // GetHierarchy finds top-level items only through these PreviousNode links, so
                // without them the saved hierarchy would load with no items, and DeleteHierarchy
                // would fall back to its level-0 delete.
                foreach (HierarchyItem item in hierarchy.HierarchyTopLevelItems)
                {
                    repo.CreateLinkIfNotExists(hierarchy.ID, TableNames.Filesets, item.ItemID, TableNames.PreviousNode, 0, transaction);
                }
                return hierarchy.ID;
            }
            else
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Inserts one HierarchyNode row for each top-level item, with PreviousNodeID set to the
        /// hierarchy ID, then hands each item's children to SaveHierarchyItem. SaveHierarchyItem
        /// repeats these steps for deeper levels.
        /// </summary>
        private void SaveHierarchyItemList(Hierarchy hierarchy, NodeSubTypes hierarchyType, bool transaction)
        {
            StructureRepository repo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();
            // Item ID, Level and SortNo are written as the item holds them; nothing here works out
            // a level or a sort order.
            foreach (HierarchyItem item in hierarchy.HierarchyTopLevelItems)
            {
                if (item.ItemID == -1) //New Item
                {
                    // An item may have no info node; the info node is created first so that its
                    // new ID can go into the row's NodePresentationTypeID column.
                    if (item.ItemNode != null)
                    {
                        if (item.ItemNode.ID == -1) //new Node
                        {
                            item.ItemNode.ID = repo.CreateNewNode((int)NodeTypes.HierarchyItem, (int)hierarchyType, String.Empty, transaction);   
                            repo.SaveInformationList(item.ItemNode, transaction);
                            repo.SaveLangDepInfoList(item.ItemNode, transaction);
                            fileRepo.SaveFileList(item.ItemNode.ID, item.ItemNode.Files, transaction);
                            repo.CreateLinkIfNotExists(3, TableNames.Filesets, item.ItemNode.ID, TableNames.Filesets, 0, transaction);
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
                    // The group must already exist as a Group node; otherwise this throws
                    // ArgumentException before any HierarchyNode row is written for the item.
                    // Earlier items, and this item's info node, stay written.
                    if (repo.AssertNodeInDB(item.GroupID, (int)NodeTypes.Group, -1, false, transaction) != DBA.NodeResult.Success)
                    {
                        throw new ArgumentException("The group node is missing in the database");
                    }
                    int nextId = repo.GetNextFreeId("HierarchyNode", "NodeID", transaction);
                    // GetNextFreeId looks only at HierarchyNode, so it can return the hierarchy's
                    // own node ID. An item with that ID would collide with the top-level rows,
                    // whose PreviousNodeID is the hierarchy ID: loading would read them as that
                    // item's children. The bump avoids that.
                    while (nextId == hierarchy.ID || GetHierarchyChildIds(nextId, transaction) != null)
                    {
                        nextId += 1;
                    }
                    // Example: GetNextFreeId returns 42 while the hierarchy ID is 42, so the loop
                    // moves to 43; if rows already have PreviousNodeID 43, it moves to 44, and so
                    // on, until no row would load as the new item's child.
                    item.ItemID = nextId;
                    // The LanguageID column holds the item's GroupID, and NodePresentationTypeID
                    // holds the info node's ID.
                    string query = @"INSERT INTO HierarchyNode (NodeID, LanguageID, PreviousNodeID, HierarchyLevel, SortNo, NodePresentationTypeID)
                       VALUES ([ItemID:], [GroupID:], [PrevNodeID:], [Level:], [SortNo:], [InfoNodeID:])";
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter itemIDParam = new OleDatabaseCommandParameter("ItemID", System.Data.OleDb.OleDbType.Integer, item.ItemID);
                    OleDatabaseCommandParameter groupIDParam = new OleDatabaseCommandParameter("GroupID", System.Data.OleDb.OleDbType.Integer, item.GroupID);
                    OleDatabaseCommandParameter prevNodeIDParam = new OleDatabaseCommandParameter("PrevNodeID", System.Data.OleDb.OleDbType.Integer, hierarchy.ID);
                    OleDatabaseCommandParameter levelParam = new OleDatabaseCommandParameter("Level", System.Data.OleDb.OleDbType.Integer, item.Level);
                    OleDatabaseCommandParameter sortNoParam = new OleDatabaseCommandParameter("SortNo", System.Data.OleDb.OleDbType.Integer, item.SortNo);
                    OleDatabaseCommandParameter infoNodeIDParam;
                    if (item.ItemNode != null)
                    {
                        infoNodeIDParam = new OleDatabaseCommandParameter("InfoNodeID", System.Data.OleDb.OleDbType.Integer, item.ItemNode.ID);
                    }
                    else
                    {
                        // -1 marks an item that has no info node.
                        infoNodeIDParam = new OleDatabaseCommandParameter("InfoNodeID", System.Data.OleDb.OleDbType.Integer, -1);
                    }
                     
                    parameters.Add(itemIDParam);
                    parameters.Add(groupIDParam);
                    parameters.Add(prevNodeIDParam);
                    parameters.Add(levelParam);
                    parameters.Add(sortNoParam);
                    parameters.Add(infoNodeIDParam);
                    ExecuteDBNonQuery(query, parameters, transaction);
                    // Children are saved only after this row is inserted, because each child row
                    // takes this item's new ItemID as its PreviousNodeID.
                    foreach (HierarchyItem child in item.HierarchyChildItems)
                    {
                        SaveHierarchyItem(child, hierarchyType, transaction, hierarchy);
                    }
                }
                else
                {
                    throw new System.NotImplementedException();
                }                
            }
        }

        /// <summary>
        /// Saves a below-top-level item and, recursively, its subtree, using the same steps as
        /// SaveHierarchyItemList but with the parent item's ID as PreviousNodeID. The hierarchy is
        /// passed only so that the ID search can skip the hierarchy's own ID.
        /// </summary>
        private void SaveHierarchyItem(HierarchyItem item, NodeSubTypes hierarchyType, bool transaction, Hierarchy hierarchy)
        {
            StructureRepository repo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();

            if (item.ItemID == -1) //New Item
            {
                if (item.ItemNode != null)
                {
                    if (item.ItemNode.ID == -1) //new Node
                    {
                        item.ItemNode.ID = repo.CreateNewNode((int)NodeTypes.HierarchyItem, (int)hierarchyType, String.Empty, transaction);
                        repo.SaveInformationList(item.ItemNode, transaction);
                        repo.SaveLangDepInfoList(item.ItemNode, transaction);
                        fileRepo.SaveFileList(item.ItemNode.ID, item.ItemNode.Files, transaction);
                        repo.CreateLinkIfNotExists(3, TableNames.Filesets, item.ItemNode.ID, TableNames.Filesets, 0, transaction);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                }
                if (repo.AssertNodeInDB(item.GroupID, (int)NodeTypes.Group, -1, false, transaction) != DBA.NodeResult.Success)
                {
                    throw new ArgumentException("The group node is missing in the database");
                }
                int nextId = repo.GetNextFreeId("HierarchyNode", "NodeID", transaction);
                // Same ID bump as in SaveHierarchyItemList: it skips the hierarchy ID and any ID
                // that rows already name as their parent.
                while (nextId == hierarchy.ID || GetHierarchyChildIds(nextId, transaction) != null)
                {
                    nextId += 1;
                }
                item.ItemID = nextId;
                string query = @"INSERT INTO HierarchyNode (NodeID, LanguageID, PreviousNodeID, HierarchyLevel, SortNo, NodePresentationTypeID)
                   VALUES ([ItemID:], [GroupID:], [PrevNodeID:], [Level:], [SortNo:], [InfoNodeID:])";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter itemIDParam = new OleDatabaseCommandParameter("ItemID", System.Data.OleDb.OleDbType.Integer, item.ItemID);
                OleDatabaseCommandParameter groupIDParam = new OleDatabaseCommandParameter("GroupID", System.Data.OleDb.OleDbType.Integer, item.GroupID);
                // ParentItem must be set and already saved. The parent's insert runs before its
                // child loop, so by then its ItemID is no longer -1.
                OleDatabaseCommandParameter prevNodeIDParam = new OleDatabaseCommandParameter("PrevNodeID", System.Data.OleDb.OleDbType.Integer, item.ParentItem.ItemID);
                OleDatabaseCommandParameter levelParam = new OleDatabaseCommandParameter("Level", System.Data.OleDb.OleDbType.Integer, item.Level);
                OleDatabaseCommandParameter sortNoParam = new OleDatabaseCommandParameter("SortNo", System.Data.OleDb.OleDbType.Integer, item.SortNo);
                OleDatabaseCommandParameter infoNodeIDParam;
                if (item.ItemNode != null)
                {
                    infoNodeIDParam = new OleDatabaseCommandParameter("InfoNodeID", System.Data.OleDb.OleDbType.Integer, item.ItemNode.ID);
                }
                else
                {
                    infoNodeIDParam = new OleDatabaseCommandParameter("InfoNodeID", System.Data.OleDb.OleDbType.Integer, -1);
                }
                
                parameters.Add(itemIDParam);
                parameters.Add(groupIDParam);
                parameters.Add(prevNodeIDParam);
                parameters.Add(levelParam);
                parameters.Add(sortNoParam);
                parameters.Add(infoNodeIDParam);
                ExecuteDBNonQuery(query, parameters, transaction);
                foreach (HierarchyItem child in item.HierarchyChildItems)
                {
                    SaveHierarchyItem(child, hierarchyType, transaction, hierarchy);
                }
            }
            else
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Finds the hierarchy node of the given type whose NodeName information has NumericContent
        /// equal to langID, and loads it fully through GetHierarchy. Returns null when no node
        /// matches.
        /// </summary>
        public Hierarchy GetHierarchyByLangID(int langID, NodeSubTypes hierarchyType, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter infoTypeIDParam = new OleDatabaseCommandParameter("InfoTypeID", System.Data.OleDb.OleDbType.Integer, (int)InformationType.NodeName);
            OleDatabaseCommandParameter langIDParam = new OleDatabaseCommandParameter("LangID", System.Data.OleDb.OleDbType.Integer, langID);
            OleDatabaseCommandParameter nodeTypeIDParam = new OleDatabaseCommandParameter("NodeTypeID", System.Data.OleDb.OleDbType.Integer, (int)NodeTypes.Hierarchy);
            OleDatabaseCommandParameter nodeSubTypeIDParam = new OleDatabaseCommandParameter("NodeSubTypeID", System.Data.OleDb.OleDbType.Integer, (int)hierarchyType);
            parameters.Add(infoTypeIDParam);
            parameters.Add(langIDParam);
            parameters.Add(nodeTypeIDParam);
            parameters.Add(nodeSubTypeIDParam);
            // Only information rows with the flag column LandenoDefined = 1 count; a node name
            // entered any other way does not match.
            DataTable dt = ExecuteDBQuery("SELECT Node.ID FROM Node INNER JOIN (InformationLink INNER JOIN Information ON InformationLink.ChildID = Information.ID) ON InformationLink.ParentID = Node.ID WHERE Information.LandenoDefined = 1 AND Information.InformationTypeID = [InfoTypeID:] AND Information.NumericContent = [LangID:] AND Node.NodeTypeID = [NodeTypeID:] AND Node.NodeSubTypeID = [NodeSubTypeID:]", parameters, transaction);
            if(dt.Rows.Count > 0)
            {
                // When several nodes match, only the first row returned is used, and the query
                // sets no order.
                return GetHierarchy(Convert.ToInt32(dt.Rows[0]["ID"]), transaction);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Removes a hierarchy's HierarchyNode rows, its PreviousNode links, its info and
        /// language-dependent info links, and its node. The info nodes that items point to through
        /// NodePresentationTypeID are not removed here.
        /// </summary>
        public void DeleteHierarchy(int hierarchyNodeID, bool transaction)
        {
            StructureRepository repo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();
            // The hierarchy is loaded first so that its item tree, found through links and
            // PreviousNodeID, tells which rows to delete.
            Hierarchy toDelete = GetHierarchy(hierarchyNodeID, transaction);
            // Zero top-level items means none were found through links. That is also the case when
            // the links are missing but level-0 rows still point at the hierarchy.
            if (toDelete.HierarchyTopLevelItems.Count > 0) //Hierarchy from database
            {
                foreach (HierarchyItem item in toDelete.HierarchyTopLevelItems)
                {
                    DeleteHierarchyItems(item, transaction);
                }
            }
            else //When the hierarchy is containing some invalid data, a simpler function is used
            {
                // Its own rows are the level 0 rows that point at it, also where their links are
                // gone. A row whose NodeID equals the hierarchy's node ID is another hierarchy's item.
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                parameters.Add(new OleDatabaseCommandParameter("ID", System.Data.OleDb.OleDbType.Integer, hierarchyNodeID));
                ExecuteDBNonQuery(@"DELETE FROM HierarchyNode WHERE PreviousNodeID = [ID:] AND HierarchyLevel = 0", parameters, transaction);
            }
            
            // Links are removed only after the rows, because the item branch above finds the rows
            // through these links when it loads the hierarchy.
            repo.DeleteLinkByChildType(hierarchyNodeID, (int)TableNames.PreviousNode, transaction);
            repo.DeleteAllInfoLinks(hierarchyNodeID, transaction);
            repo.DeleteAllLangDepInfoLinks(hierarchyNodeID, transaction);
            repo.DeleteNode(hierarchyNodeID, transaction);                        
        }

        /// <summary>
        /// Deletes an item's row after deleting all its descendants' rows, as a post-order walk of
        /// the loaded tree. Only items present in the in-memory tree are deleted.
        /// </summary>
        private void DeleteHierarchyItems(HierarchyItem item, bool transaction)
        {
            // A null child list is treated as a leaf.
            if (item.HierarchyChildItems != null)
            {
                foreach (HierarchyItem subItem in item.HierarchyChildItems)
                {
                    DeleteHierarchyItems(subItem, transaction);
                }
            }
            // Deletes by NodeID alone, so any row sharing this ID goes as well.
            string query = @"DELETE FROM HierarchyNode WHERE NodeID = [ID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter idParam = new OleDatabaseCommandParameter("ID", System.Data.OleDb.OleDbType.Integer, item.ItemID);
            parameters.Add(idParam);
            ExecuteDBNonQuery(query, parameters, transaction);
        }

        /// <summary>
        /// Deletes rows by item ID without loading them first. A null list does nothing.
        /// </summary>
        public void DeleteHierarchyItemsByID(List<int> hierarchyItemIDs, bool transaction)
        {
            if (hierarchyItemIDs != null)
            {
                foreach (int i in hierarchyItemIDs)
                {
                    // Only ItemID is set on this stub and no children are loaded for it, so each
                    // call removes the rows with that NodeID but not rows that point to it.
                    HierarchyItem toDelete = new HierarchyItem();
                    toDelete.ItemID = i;
                    DeleteHierarchyItems(toDelete, transaction);
                }
            }
        }

        /// <summary>
        /// Builds a Hierarchy with its infos, language-dependent infos and files, then its item
        /// tree. It does not check that a node with this ID exists.
        /// </summary>
        public Hierarchy GetHierarchy(int hierarchyNodeID, bool transaction)
        {
            StructureRepository repo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();
            Hierarchy result = new Hierarchy();
            result.ID = hierarchyNodeID;
            result.Infos = repo.GetInformationList(hierarchyNodeID, transaction);
            result.LangDepInfos = repo.GetLanguageDependentInformationList(hierarchyNodeID, 0, transaction);
            // Files come from the cached file list, unlike the save path, which writes through
            // SaveFileList.
            result.Files = fileRepo.GetFileListUsingCache(hierarchyNodeID, transaction);

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter idParam = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, hierarchyNodeID);
            OleDatabaseCommandParameter tableNameIDParam = new OleDatabaseCommandParameter("TableNameID", System.Data.OleDb.OleDbType.Integer, (int)TableNames.PreviousNode);
            parameters.Add(idParam);
            parameters.Add(tableNameIDParam);
            // Top-level rows are found through the Link table (parent = hierarchy, child table =
            // PreviousNode), not through PreviousNodeID. A row whose link is missing is therefore
            // not loaded.
            DataTable topItems = ExecuteDBQuery("SELECT NodeID, LanguageID, PreviousNodeID, HierarchyLevel, HierarchyNode.SortNo, NodePresentationTypeID FROM HierarchyNode INNER JOIN Link ON HierarchyNode.NodeID = Link.ChildID WHERE Link.ParentID = [NodeID:] AND Link.ChildTableNameID = [TableNameID:]", parameters, transaction);
            foreach (DataRow topItem in topItems.Rows)
            {
                HierarchyItem item = new HierarchyItem();
                if (topItem["NodeID"] != System.DBNull.Value)
                {
                    item.ItemID = Convert.ToInt32(topItem["NodeID"]);
                }
                if (topItem["LanguageID"] != System.DBNull.Value)
                {
                    item.GroupID = Convert.ToInt32(topItem["LanguageID"]);
                }
                // ParentNode and Level are set only when both PreviousNodeID and HierarchyLevel
                // are present; otherwise the item keeps the values it was created with.
                if (topItem["PreviousNodeID"] != System.DBNull.Value && topItem["HierarchyLevel"] != System.DBNull.Value)
                {
                    // A linked row with a non-zero level throws and aborts the whole load.
                    if (Convert.ToInt32(topItem["HierarchyLevel"]) != 0)
                    {
                        throw new Exception("Hierarchy-Item TopNodes must have Level 0");
                    }
                    else
                    {
                        item.ParentNode = result;
                        item.Level = 0;
                    }
                }
                if (topItem["SortNo"] != System.DBNull.Value)
                {
                    item.SortNo = Convert.ToInt32(topItem["SortNo"]);
                }
                if (topItem["NodePresentationTypeID"] != System.DBNull.Value)
                {
                    // The stored info node ID is loaded into a full HierarchyItemNode.
                    item.ItemNode = GetHierarchyItemInfoNode(Convert.ToInt32(topItem["NodePresentationTypeID"]), transaction);
                }
                // The whole subtree is loaded before the item is added, so the item list fills in
                // link-query order, each with its complete descendants.
                GetHierarchyItemChildren(item, transaction);
                result.HierarchyTopLevelItems.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Loads the infos, language-dependent infos and cached files of the given node ID. It does
        /// not check the node's type or whether it exists.
        /// </summary>
        private HierarchyItemNode GetHierarchyItemInfoNode(int hierarchyItemNodeID, bool transaction)
        {
            StructureRepository repo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();
            HierarchyItemNode item = new HierarchyItemNode();
            item.ID = hierarchyItemNodeID;
            item.Infos = repo.GetInformationList(hierarchyItemNodeID, transaction);
            item.LangDepInfos = repo.GetLanguageDependentInformationList(hierarchyItemNodeID, 0, transaction);
            item.Files = fileRepo.GetFileListUsingCache(hierarchyItemNodeID, transaction);
            return item;
        }

        /// <summary>
        /// Adds to parentItem every row whose PreviousNodeID equals parentItem's ItemID, recursing
        /// depth-first. The recursion stops at items that no row names as parent.
        /// </summary>
        private void GetHierarchyItemChildren(HierarchyItem parentItem, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter idParam = new OleDatabaseCommandParameter("NodeID", System.Data.OleDb.OleDbType.Integer, parentItem.ItemID);            
            parameters.Add(idParam);           
            // Children are matched by PreviousNodeID only; the query sets no sort order, so the
            // order of HierarchyChildItems follows the row order returned.
            DataTable topItems = ExecuteDBQuery("SELECT NodeID, LanguageID, PreviousNodeID, HierarchyLevel, SortNo, NodePresentationTypeID FROM HierarchyNode WHERE PreviousNodeID = [NodeID:]", parameters, transaction);
            foreach (DataRow topItem in topItems.Rows)
            {
                HierarchyItem item = new HierarchyItem();
                if (topItem["NodeID"] != System.DBNull.Value)
                {
                    item.ItemID = Convert.ToInt32(topItem["NodeID"]);
                }
                if (topItem["LanguageID"] != System.DBNull.Value)
                {
                    item.GroupID = Convert.ToInt32(topItem["LanguageID"]);
                }
                if (topItem["PreviousNodeID"] != System.DBNull.Value && topItem["HierarchyLevel"] != System.DBNull.Value)
                {
                    // A level-0 row here throws. For example, if an item's ID equalled the
                    // hierarchy ID, the hierarchy's top-level rows would be read as its children
                    // and land here; the ID bump in the save methods prevents that.
                    if (Convert.ToInt32(topItem["HierarchyLevel"]) == 0)
                    {
                        throw new Exception("Hierarchy-Item TopNodes must have Level 0");
                    }
                    else
                    {
                        item.ParentItem = parentItem;
                        item.Level = Convert.ToInt32(topItem["HierarchyLevel"]);
                    }
                }
                if (topItem["SortNo"] != System.DBNull.Value)
                {
                    item.SortNo = Convert.ToInt32(topItem["SortNo"]);
                }
                if (topItem["NodePresentationTypeID"] != System.DBNull.Value)
                {
                    item.ItemNode = GetHierarchyItemInfoNode(Convert.ToInt32(topItem["NodePresentationTypeID"]), transaction);
                }
                // Recursion goes as deep as the stored tree. A stored cycle in PreviousNodeID
                // would recurse until the stack runs out.
                GetHierarchyItemChildren(item, transaction);
                parentItem.HierarchyChildItems.Add(item);
            }
            
        }

        /// <summary>
        /// Returns the IDs of rows above level 0 whose PreviousNodeID matches no NodeID in
        /// HierarchyNode, that is, items whose parent row is gone. Returns null rather than an
        /// empty list when there are none.
        /// </summary>
        public List<int> GetUnassignedHierarchyItems(bool transaction)
        {
            List<int> result = new List<int>();
            // The subquery collects every row that does have a parent row. The outer query keeps
            // the level > 0 rows outside that set.
            DataTable dt = ExecuteDBQuery("SELECT HierarchyNode.NodeID FROM HierarchyNode WHERE (HierarchyNode.NodeID NOT IN (SELECT DISTINCT H2.NodeID FROM HierarchyNode AS H1 Left JOIN HierarchyNode AS H2 ON H2.PreviousNodeID = H1.NodeID WHERE H2.NodeID Is Not Null) AND HierarchyNode.HierarchyLevel > 0);", null, transaction);
            if(dt.Rows.Count > 0)
            {   
                foreach(DataRow item in dt.Rows)
                {
                    result.Add(Convert.ToInt32(item[0].ToString()));
                }               
            }
            else
            {
                // Callers must check for null; this list is never returned empty.
                return null;
            }
            return result;
        }
        /// <summary>
        /// Returns the IDs of level-0 rows whose PreviousNodeID matches no Node.ID, that is,
        /// top-level items whose hierarchy node is gone. Returns null when there are none.
        /// </summary>
        public List<int> GetUnassignedTopHierarchyItems(bool transaction)
        {
            List<int> result = new List<int>();
            // The LEFT JOIN with the IS NOT NULL filter keeps level-0 rows whose PreviousNodeID
            // names an existing Node; the outer NOT IN then keeps the level-0 rows left over.
            DataTable dt = ExecuteDBQuery("SELECT HierarchyNode.NodeID FROM HierarchyNode WHERE (HierarchyNode.NodeID NOT IN (SELECT DISTINCT HierarchyNode.NodeID FROM HierarchyNode LEFT JOIN Node ON HierarchyNode.PreviousNodeID = Node.ID WHERE HierarchyNode.HierarchyLevel = 0 AND Node.ID IS NOT NULL) AND HierarchyNode.HierarchyLevel = 0);", null, transaction);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    result.Add(Convert.ToInt32(item[0].ToString()));
                }
            }
            else
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Returns the distinct IDs of rows whose PreviousNodeID equals parentId. The save methods
        /// use the null result, returned when no row matches, to mean that an ID is free to use as
        /// a new item's ID.
        /// </summary>
        public List<int> GetHierarchyChildIds(int parentId, bool transaction)
        {
            List<int> result = new List<int>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter prevNodeID = new OleDatabaseCommandParameter("PreviousNodeID", System.Data.OleDb.OleDbType.Integer, parentId);
            parameters.Add(prevNodeID);
            DataTable dt = ExecuteDBQuery("SELECT DISTINCT HierarchyNode.NodeID FROM HierarchyNode WHERE PreviousNodeID = [PreviousNodeID:];", parameters, transaction);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    result.Add(Convert.ToInt32(item[0].ToString()));
                }
            }
            else
            {
                // Null, never an empty list, signals that the ID has no child rows.
                return null;
            }
            return result;
        }
        /// <summary>
        /// Returns the distinct group IDs stored in the LanguageID column across all hierarchies,
        /// skipping nulls. Unlike the lookups above, it returns an empty list when none exist.
        /// </summary>
        public List<int> GetGroupsUsedInHierarchies(bool transaction)
        {
            List<int> usedGroupIDs = new List<int>();
            DataTable dt = ExecuteDBQuery("SELECT DISTINCT LanguageID FROM HierarchyNode", null, transaction);
            for(int i = 0; i < dt.Rows.Count; i++)
            {
                if(dt.Rows[i][0] != System.DBNull.Value)
                {
                    int groupID = Convert.ToInt32(dt.Rows[i][0]);
                    // The query is already DISTINCT; this check also keeps the list free of
                    // duplicates after conversion to int.
                    if (!usedGroupIDs.Contains(groupID))
                    {
                        usedGroupIDs.Add(groupID);
                    }
                }
            }
            return usedGroupIDs;
        }
    }
}
