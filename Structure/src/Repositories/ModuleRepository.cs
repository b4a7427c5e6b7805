/*
 * Reads and writes module nodes and their channel children in a node-and-link database, using the
 * DataRepository base for transactions and queries and sibling repositories resolved from Locator.
 * Saving creates or rewrites a module node, its language-dependent and general information, its
 * geometry links and each channel, and each channel in turn stores its own geometries and files;
 * GetModule rebuilds the same object graph from the stored links. The list methods run one SQL
 * query with fixed node-type parameters and then post-process the DataTable: rows linked under
 * node 3 get their Used count reset, and rows carrying a status information entry are dropped or,
 * for the deleted list, kept alone. SearchModuleNodes walks the node tree recursively to collect
 * module IDs.
 */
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
    /// Relies on DataRepository for BeginTransaction, EndTransaction and ExecuteDBQuery; methods
    /// that need other repositories resolve them from Locator on each call instead of keeping them
    /// in fields.
    /// </summary>
    class ModuleRepository : DataRepository
    {
        public ModuleRepository(DBI dbi)
            : base(dbi)
        {
        }

        #region CRUD

        /// <summary>
        /// Saves a module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>ID of the module</returns>
        public int SaveModule(Module module)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            FileRepository fileRepository = Locator.Resolve<FileRepository>();
            GeometryRepository geometryRepository = Locator.Resolve<GeometryRepository>();

            //check if module already exists
            if (module.ID == -1)
            {
                // An ID of -1 marks a module that is not stored yet; the new node ID is written
                // back into module.ID before anything else, because every following info and link
                // call is keyed by it and the caller reads it from the object as well as from the
                // return value.
                BeginTransaction();
                module.ID = structureRepository.CreateNewNode(module.NodeType, module.NodeSubType, string.Empty, true);
                // Links the new module as a child of node 3, both ends in the Node table;
                // GetModuleList later looks for exactly this parent link when it resets the Used
                // column.
                structureRepository.CreateLinkIfNotExists(3, StructureEnums.TableNames.Node, module.ID, StructureEnums.TableNames.Node);

                // The information lists can only be saved after CreateNewNode, since they are
                // attached to the module's new ID.
                structureRepository.SaveLangDepInfoList(module, true);
                structureRepository.SaveInformationList(module, true);

                foreach (Geometry geometry in module.Geometries)
                {
                    // A geometry with LinkOnly set is already stored, so its existing ID is linked
                    // without saving it again; otherwise SaveGeometry writes it and the ID it
                    // returns is the one linked.
                    int geometryId = geometry.ID;
                    if (!geometry.LinkOnly)
                    {
                        geometryId = geometryRepository.SaveGeometry(geometry, true);
                    }
                    structureRepository.CreateLinkIfNotExists(module.ID, StructureEnums.TableNames.Node, geometryId, StructureEnums.TableNames.Node);
                }
                foreach (Channel channel in module.Channels)
                {
                    // SaveChannel stores the channel (new or existing) with its geometries and
                    // files and returns its ID; only after that is the channel linked under this
                    // module.
                    int channelId = SaveChannel(channel, true);
                    structureRepository.CreateLinkIfNotExists(module.ID, StructureEnums.TableNames.Node, channelId, StructureEnums.TableNames.Node);
                }

                // Closes the transaction opened at the start of this branch; for a new module the
                // returned value is the ID CreateNewNode produced.
                EndTransaction();
                return module.ID;

            }
            else
            {
                // For an existing module the stored links are thrown away and rebuilt from the
                // object's current lists, so entries removed from the object disappear from the
                // database. Example: a module saved with geometries A and B and then with only A
                // ends with a single link to A.
                BeginTransaction();

                //lang dep info
                structureRepository.DeleteAllLangDepInfoLinks(module.ID, true);
                structureRepository.SaveLangDepInfoList(module, true);

                //informaiton
                structureRepository.DeleteAllInfoLinks(module.ID, true);
                structureRepository.SaveInformationList(module, true);

                // Removes the module's child node links, geometries and channels alike, so the two
                // loops below recreate exactly the current set of children.
                structureRepository.DeleteAllNodeLinks(module.ID, true);

                foreach (Geometry geometry in module.Geometries)
                {
                    int geometryId = geometry.ID;
                    if (!geometry.LinkOnly)
                    {
                        geometryId = geometryRepository.SaveGeometry(geometry, true);
                    }
                    structureRepository.CreateLinkIfNotExists(module.ID, StructureEnums.TableNames.Node, geometryId, StructureEnums.TableNames.Node);
                }
                foreach (Channel channel in module.Channels)
                {
                    int channelId = SaveChannel(channel, true);
                    structureRepository.CreateLinkIfNotExists(module.ID, StructureEnums.TableNames.Node, channelId, StructureEnums.TableNames.Node);
                }

                // Delete unused nodes.
                structureRepository.CleanUpDatabase(true);

                // Closes the transaction after CleanUpDatabase, so cleanup runs within the same
                // unit of work as the rewrite.
                EndTransaction();
                return module.ID;
            }
        }

        /// <summary>
        /// deletes a module.
        /// </summary>
        /// <param name="moduleID">The module ID.</param>
        /// <param name="transaction">if set to <c>true</c> transaction support is enabled.</param>
        public void DeleteModule(int moduleID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            FileRepository fileRepository = Locator.Resolve<FileRepository>();
            GeometryRepository geometryRepository = Locator.Resolve<GeometryRepository>();

            // Only the module's node links are removed here; the transaction flag is passed
            // through to both calls and this method neither begins nor ends a transaction itself.
            structureRepository.DeleteNodeLinks(moduleID, transaction);
            // Delete unused nodes.
            structureRepository.CleanUpDatabase(transaction);
        }

        /// <summary>
        /// Gets a module.
        /// </summary>
        /// <param name="moduleID">The module ID.</param>
        /// <param name="langID">The Language ID.</param>
        /// <param name="transaction">if set to <c>true</c> transaction support is enabled.</param>
        /// <returns></returns>
        public Module GetModule(int moduleID, int langID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            GeometryRepository geometryRepository = Locator.Resolve<GeometryRepository>();

            // Each property comes from a separate read keyed by moduleID; language-dependent info
            // and geometries are read for langID only, and Channels is filled by GetChannelList,
            // which loads each channel in full.
            Module result = new Module()
            {
                NodeSubType = structureRepository.GetNodeSubTypeId(moduleID, transaction),
                ID = moduleID,
                Infos = structureRepository.GetInformationList(moduleID, transaction),
                LangDepInfos = structureRepository.GetLanguageDependentInformationList(moduleID, langID, transaction),
                Geometries = geometryRepository.GetGeometryList(moduleID, langID, transaction),
                Channels = GetChannelList(moduleID, langID, transaction),
            };

            return result;

        }

        #endregion

        private Channel GetChannel(int channelID, int langID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            FileRepository fileRepository = Locator.Resolve<FileRepository>();
            GeometryRepository geometryRepository = Locator.Resolve<GeometryRepository>();

            // Mirrors GetModule for a single channel, but reads the channel's files instead of
            // sub-channels.
            Channel result = new Channel()
            {
                NodeSubType = structureRepository.GetNodeSubTypeId(channelID, transaction),
                ID = channelID,
                Infos = structureRepository.GetInformationList(channelID, transaction),
                LangDepInfos = structureRepository.GetLanguageDependentInformationList(channelID, langID, transaction),
                Geometries = geometryRepository.GetGeometryList(channelID, langID, transaction),
                Files = fileRepository.GetFileList(channelID, transaction),
            };

            return result;
        }

        /// <summary>
        /// Unlike SaveModule, this opens no transaction and uses the caller's flag for every call;
        /// it also does not link the channel to a parent, which SaveModule does with the returned
        /// ID.
        /// </summary>
        private int SaveChannel(Channel channel, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();
            FileRepository fileRepository = Locator.Resolve<FileRepository>();
            GeometryRepository geometryRepository = Locator.Resolve<GeometryRepository>();

            if (channel.ID == -1)
            {
                // A new channel (ID -1) gets its node first and the ID is written back, so the
                // info, geometry and file saves below attach to it.
                channel.ID = structureRepository.CreateNewNode(channel.NodeType, channel.NodeSubType, string.Empty, transaction);
                structureRepository.SaveLangDepInfoList(channel, transaction);
                structureRepository.SaveInformationList(channel, transaction);
                foreach (Geometry geometry in channel.Geometries )
                {
                    int geometryId = geometry.ID;
                    if (!geometry.LinkOnly)
                    {
                        geometryId = geometryRepository.SaveGeometry(geometry, transaction);
                    }
                    structureRepository.CreateLinkIfNotExists(channel.ID, StructureEnums.TableNames.Node, geometryId, StructureEnums.TableNames.Node);
                }
                // Files are handed to SaveFileList together with the channel ID, after all
                // geometry links exist.
                fileRepository.SaveFileList(channel.ID, channel.Files, transaction);
                return channel.ID;
            }
            else
            {
                // An existing channel has its info links and child node links cleared and
                // rewritten from the object, the same rebuild pattern as SaveModule's update
                // branch.
                structureRepository.DeleteAllLangDepInfoLinks(channel.ID, transaction);
                structureRepository.SaveLangDepInfoList(channel, transaction);
                structureRepository.DeleteAllInfoLinks(channel.ID, transaction);
                structureRepository.SaveInformationList(channel, transaction);
                structureRepository.DeleteAllNodeLinks(channel.ID, transaction);

                foreach (Geometry geometry in channel.Geometries)
                {
                    int geometryId = geometry.ID;
                    if (!geometry.LinkOnly)
                    {
                        geometryId = geometryRepository.SaveGeometry(geometry, transaction);
                    }
                    structureRepository.CreateLinkIfNotExists(channel.ID, StructureEnums.TableNames.Node, geometryId, StructureEnums.TableNames.Node);   
                }
                // Unlike the info and node links, the file list gets no delete call here before
                // SaveFileList.
                fileRepository.SaveFileList(channel.ID, channel.Files, transaction);
                return channel.ID;
            }
        }

        public List<Channel> GetChannelList(int nodeID, int langID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();          

            List<Channel> result = new List<Channel>();

            // Only direct sub nodes of the Channel node type are taken; each one is loaded in full
            // by GetChannel, and a node with no channels yields an empty list.
            foreach (Node node in structureRepository.GetSubNodes(nodeID, (int)StructureEnums.NodeTypes.Channel, transaction))
            {
                result.Add(GetChannel(node.Id, langID, transaction));
            }

            return result;
        }

        public DataTable GetModuleList(int langID, List<int> nodeIds, bool transaction)
        {
            // Runs the full module list once and then picks rows from it in memory.
            DataTable list = GetModuleList(langID, transaction);

            // Clone copies only the schema, so result starts empty with the same columns; an empty
            // nodeIds list returns this empty table.
            DataTable result = list.Clone();

            if (nodeIds.Count > 0)
            {
                // Rows are copied in the order of nodeIds, not of the query. Example: nodeIds [7,
                // 3] gives the row for 7 then the row for 3; an ID listed twice is copied twice,
                // and an ID with no row adds nothing.
                foreach (int nodeId in nodeIds)
                {
                    foreach (DataRow row in list.Rows)
                    {
                         if(Convert.ToInt32(row["ID"]) == nodeId)
                         {
                             result.Rows.Add(row.ItemArray);
                         }
                    }
                }
            }

            return result;
        }

        public DataTable GetAbsoluteModules(int langID, bool transaction)
        {                    
            // Joins each module node to a subquery over its channel children (node type 24,
            // subtype 0) and their lamp children (node type 1, subtype 2) with linked LampData
            // rows in table 12, grouped per module and IsAbsolutePhotometry value; this query
            // keeps only groups where that value is 1. Modules with no such channel and lamp chain
            // drop out through the inner join.
            return this.GetModuleList(langID, transaction,
                @"SELECT DISTINCT Node.ID, Left(NameInfo.Content,65000) AS Name, Count(NodeLink.ChildID) AS Used
                FROM (NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo AS NameInfo INNER JOIN LanguageDependentInfoLink AS NameLink ON NameInfo.ID = NameLink.ChildID) ON Node.ID = NameLink.ParentID) ON NodeLink.ChildID = Node.ID) INNER JOIN (SELECT LampData.IsAbsolutePhotometry, Count(ChannelNode.ID) AS ChannelCount, ChannelLink.ParentID
                FROM (NodeLink AS ChannelLink INNER JOIN Node AS ChannelNode ON ChannelLink.ChildID = ChannelNode.ID) INNER JOIN (((NodeLink AS LampLink INNER JOIN Node AS LampNode ON LampLink.ChildID = LampNode.ID) INNER JOIN Link AS LampDataRef ON LampNode.ID = LampDataRef.ParentID) INNER JOIN LampData ON LampDataRef.ChildID = LampData.ID) ON ChannelNode.ID = LampLink.ParentID
                GROUP BY LampData.IsAbsolutePhotometry, LampNode.NodeTypeID, LampNode.NodeSubTypeID, LampDataRef.ChildTableNameID, ChannelNode.NodeTypeID, ChannelNode.NodeSubTypeID, ChannelLink.ParentID
                HAVING (((LampNode.NodeTypeID)=1) AND ((LampNode.NodeSubTypeID)=2) AND ((LampDataRef.ChildTableNameID)=12) AND ((ChannelNode.NodeTypeID)=24) AND ((ChannelNode.NodeSubTypeID)=0))
                )  AS Channels ON Node.ID = Channels.ParentID
                GROUP BY Node.ID, Left(NameInfo.Content,65000), Channels.IsAbsolutePhotometry, Channels.ChannelCount, Node.NodeTypeID, Node.NodeSubTypeID, NameInfo.LanguageID, NameInfo.LandenoDefined, NameInfo.LanguageDependentInfoTypeID
                HAVING (((Channels.IsAbsolutePhotometry)=1) AND ((Node.NodeTypeID)=[NodeTypeID:]) AND ((Node.NodeSubTypeID)=[NodeSubTypeID:]) AND ((NameInfo.LanguageID)=[LangID:]) AND ((NameInfo.LandenoDefined)=1) AND ((NameInfo.LanguageDependentInfoTypeID)=[LDIType:]))");           

        }

        public DataTable GetRelativeModules(int langID, bool transaction)
        {
            // Same query as GetAbsoluteModules except for the final HAVING, which keeps
            // IsAbsolutePhotometry equal to 0 or null.
            return this.GetModuleList(langID, transaction,
                @"SELECT DISTINCT Node.ID, Left(NameInfo.Content,65000) AS Name, Count(NodeLink.ChildID) AS Used
                FROM (NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo AS NameInfo INNER JOIN LanguageDependentInfoLink AS NameLink ON NameInfo.ID = NameLink.ChildID) ON Node.ID = NameLink.ParentID) ON NodeLink.ChildID = Node.ID) INNER JOIN (SELECT LampData.IsAbsolutePhotometry, Count(ChannelNode.ID) AS ChannelCount, ChannelLink.ParentID
                FROM (NodeLink AS ChannelLink INNER JOIN Node AS ChannelNode ON ChannelLink.ChildID = ChannelNode.ID) INNER JOIN (((NodeLink AS LampLink INNER JOIN Node AS LampNode ON LampLink.ChildID = LampNode.ID) INNER JOIN Link AS LampDataRef ON LampNode.ID = LampDataRef.ParentID) INNER JOIN LampData ON LampDataRef.ChildID = LampData.ID) ON ChannelNode.ID = LampLink.ParentID
                GROUP BY LampData.IsAbsolutePhotometry, LampNode.NodeTypeID, LampNode.NodeSubTypeID, LampDataRef.ChildTableNameID, ChannelNode.NodeTypeID, ChannelNode.NodeSubTypeID, ChannelLink.ParentID
                HAVING (((LampNode.NodeTypeID)=1) AND ((LampNode.NodeSubTypeID)=2) AND ((LampDataRef.ChildTableNameID)=12) AND ((ChannelNode.NodeTypeID)=24) AND ((ChannelNode.NodeSubTypeID)=0))
                )  AS Channels ON Node.ID = Channels.ParentID
                GROUP BY Node.ID, Left(NameInfo.Content,65000), Channels.IsAbsolutePhotometry, Channels.ChannelCount, Node.NodeTypeID, Node.NodeSubTypeID, NameInfo.LanguageID, NameInfo.LandenoDefined, NameInfo.LanguageDependentInfoTypeID
                HAVING (((Channels.IsAbsolutePhotometry)=0) AND ((Node.NodeTypeID)=[NodeTypeID:]) AND ((Node.NodeSubTypeID)=[NodeSubTypeID:]) AND ((NameInfo.LanguageID)=[LangID:]) AND ((NameInfo.LandenoDefined)=1) AND ((NameInfo.LanguageDependentInfoTypeID)=[LDIType:])) OR (((Channels.IsAbsolutePhotometry) Is Null))");
        }
        
        /// <summary>
        /// The plain list: every node matching the fixed type parameters with a name in langID,
        /// without any channel or lamp join.
        /// </summary>
        public DataTable GetModuleList(int langID, bool transaction)
        {
            return this.GetModuleList(langID, transaction,
                @"SELECT DISTINCT Node.ID, LEFT(LanguageDependentInfo.Content, 65000) AS Name, Count(NodeLink.ChildID) AS Used
            FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID
            GROUP BY Node.ID, LEFT(LanguageDependentInfo.Content, 65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.LanguageDependentInfoTypeID
            HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]");     
        }

        /// <summary>
        /// Shared by the three public list queries: the query text uses [Name:] placeholders,
        /// filled here with fixed values for NodeTypeID, NodeSubTypeID and LDIType and with langID
        /// for LangID.
        /// </summary>
        private DataTable GetModuleList(int langID, bool transaction, string query)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeTypeId = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 23);
            OleDatabaseCommandParameter nodeSubTypeId = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, 32);
            OleDatabaseCommandParameter langId = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter ldiTypeId = new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, 0);
            parameters.Add(nodeTypeId);
            parameters.Add(nodeSubTypeId);
            parameters.Add(langId);
            parameters.Add(ldiTypeId);          

            DataTable result = ExecuteDBQuery(query, parameters, transaction);           

            // Used is the count of NodeLink rows naming the node as child, so 0 means no parent
            // link at all; rows with exactly 1 are gathered as candidates whose single link may
            // come from node 3.
            int rowCount = result.Rows.Count;
            System.Collections.Generic.List<int> usedIDs = new System.Collections.Generic.List<int>();
            for (int i = 0; i < rowCount; i++)
            {
                int ID = Convert.ToInt32(result.Rows[i]["ID"]);
                if (Convert.ToInt32(result.Rows[i]["Used"]) == 1)
                {
                    usedIDs.Add(ID);
                }
            }

            if (usedIDs.Count>0)
            {
                // Builds the IN list, for example IDs 4 and 9 give "4,9," and then "4,9"; the
                // surrounding check ensures the list is never empty.
                string nodeIDs = string.Empty;
                foreach (int ID in usedIDs)
                {
                    nodeIDs += ID.ToString() + ",";
                }
                nodeIDs = nodeIDs.TrimEnd(new char[] { ',' });

                string queryUsed = @"SELECT NodeLink.ChildID AS ID
                        FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
                        WHERE ((NodeLink.ParentID=3) AND (NodeLink.ChildID In (" + nodeIDs + ")))";
                // Returns those candidate IDs whose link comes from parent 3, the link SaveModule
                // creates for every new module.
                DataTable resultUsed = ExecuteDBQuery(queryUsed, null, transaction);

                int countUsed = resultUsed.Rows.Count;
                for (int i = 0; i < countUsed; i++)
                {
                    int ID = Convert.ToInt32(resultUsed.Rows[i]["ID"]);

                    // Example: module 15 whose only parent link is from node 3 has Used 1, is
                    // found by the query above and gets Used 0, while a module also linked from
                    // another parent keeps Used 2.
                    foreach (DataRow resultRow in result.Rows)
                    {
                        if (Convert.ToInt32(resultRow["ID"]) == ID)
                        {
                            // ItemArray returns a copy, so the array is edited and assigned back
                            // to change the row; index 2 is Used, the third column in the SELECT
                            // order.
                            object[] items = resultRow.ItemArray;
                            items[2] = 0;
                            resultRow.ItemArray = items;
                        }
                    }
                }
            }


            // The second query returns the parent ID of every information entry of type 8 whose
            // content is the string "0".
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter infoTypeId = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
            OleDatabaseCommandParameter StatusDeleted = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString(0));
            parameters2.Add(infoTypeId);
            parameters2.Add(StatusDeleted);

            DataTable resultDeleted = ExecuteDBQuery(
                @"SELECT InformationLink.ParentID AS ID
            FROM (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))", parameters2, transaction);

            // Matching rows are collected first and removed afterwards, because removing from
            // result.Rows while enumerating it throws an InvalidOperationException.
            System.Collections.Generic.List<DataRow> rowsToRemove = new System.Collections.Generic.List<DataRow>();
            foreach (DataRow row in result.Rows)
            {
                foreach (DataRow rowDeleted in resultDeleted.Rows)
                {
                    // The inner loop stops at the first match, so an ID listed several times in
                    // resultDeleted still adds its row only once.
                    if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(rowDeleted["ID"]))
                    {
                        rowsToRemove.Add(row);
                        break;
                    }
                }
            }

            foreach (DataRow row in rowsToRemove)
            {
                result.Rows.Remove(row);
            }

            return result;
        }

        /// <summary>
        /// Uses the same base query as the plain list but without DISTINCT and without the Used
        /// correction, then applies the opposite filter to GetModuleList.
        /// </summary>
        public DataTable GetDeletedModuleList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeTypeId = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, 23);
            OleDatabaseCommandParameter nodeSubTypeId = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, 32);
            OleDatabaseCommandParameter langId = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter ldiTypeId = new OleDatabaseCommandParameter("LDIType", OleDbType.Integer, 0);
            parameters.Add(nodeTypeId);
            parameters.Add(nodeSubTypeId);
            parameters.Add(langId);
            parameters.Add(ldiTypeId);

            DataTable result = ExecuteDBQuery(@"SELECT Node.ID, Left(LanguageDependentInfo.Content,65000) AS Name, Count(NodeLink.ChildID) AS Used
            FROM NodeLink RIGHT JOIN (Node INNER JOIN (LanguageDependentInfo INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) ON NodeLink.ChildID = Node.ID
            GROUP BY Node.ID, Left(LanguageDependentInfo.Content,65000), Node.NodeTypeID, Node.NodeSubTypeID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.LanguageDependentInfoTypeID
            HAVING Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDIType:]", parameters, transaction);

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // Same status lookup as in GetModuleList: parent IDs of type 8 information entries
            // whose content is "0".
            OleDatabaseCommandParameter infoTypeId = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
            OleDatabaseCommandParameter StatusDeleted = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, Convert.ToString(0));
            parameters2.Add(infoTypeId);
            parameters2.Add(StatusDeleted);

            DataTable resultDeleted = ExecuteDBQuery(
                @"SELECT InformationLink.ParentID AS ID
            FROM (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))", parameters2, transaction);

            System.Collections.Generic.List<DataRow> rowsToRemove = new System.Collections.Generic.List<DataRow>();
            foreach (DataRow row in result.Rows)
            {
                // A row survives only if its ID appears in resultDeleted; all others are collected
                // for removal, so an empty resultDeleted leaves an empty table.
                bool existsInDeleted = false;
                foreach (DataRow rowDeleted in resultDeleted.Rows)
                {
                    if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(rowDeleted["ID"]))
                    {
                        existsInDeleted = true;
                        break;
                    }
                }

                if (!existsInDeleted)
                {
                    rowsToRemove.Add(row);
                }
            }

            // Rows are removed after enumeration for the same reason as in GetModuleList.
            foreach (DataRow row in rowsToRemove)
            {
                result.Rows.Remove(row);
            }

            return result;
        }


        /// <summary>
        /// Depth-first search below NodeID: a module node is collected and not descended into, any
        /// other node is searched recursively. Contains keeps each ID once in first-found order.
        /// Example: root with group G (holding modules 5 and 6) before module 5 gives [5, 6].
        /// </summary>
        public List<int> SearchModuleNodes(int NodeID, bool transaction)
        {
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();

            List<int> result = new List<int>();

            foreach (Node node in structureRepository.GetSubNodes(NodeID, transaction))
            {
                // if node is not a Module continue
                if (node.Type != NodeTypes.Module)
                {
                    // Merges the IDs found under a non-module child, skipping any already
                    // collected from an earlier branch.
                    foreach (int moduleId in SearchModuleNodes(node.Id, transaction))
                    {
                        if (!result.Contains(moduleId))
                            result.Add(moduleId);
                    }
                }
                else if (node.Type == NodeTypes.Module && !result.Contains(node.Id))
                {
                    // A module reached directly is added once; its own children are never
                    // searched.
                    result.Add(node.Id);
                }
            }

            return result;
        }
    }
}
