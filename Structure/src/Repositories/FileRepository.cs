/*
 * Stores and loads files as a chain of rows: a file Node links through Link to a FileName row
 * (label), which points to a FileContent row holding the bytes, checksum and category. Content and
 * name rows are shared. Saving first looks for a FileContent row with the same checksum and a
 * FileName row with the same label and content ID, and inserts only when none is found. Deleting
 * removes a FileContent row only once no FileName row refers to it. Reads come in variants with or
 * without BinaryContent; the cache variants load metadata first and then fill the bytes from
 * RepositoryStorage.FileContentCache, keyed by checksum, adding any missing entry from the
 * database. RepositoryStorage flags choose between these paths, and StructureRepository, resolved
 * from Locator inside the methods, supplies IDs, links and the Information lists attached to each
 * file node.
 */
using System;
using System.Collections.Generic;
using Landeno.Data.OleDatabases;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;

namespace Structure.Repositories
{
    /// <summary>
    /// Summary description for FileRepository.
    /// </summary>
    /// <exception cref="T:System.Exception.DBConnectionException"></exception>
    /// <exception cref="T:System.Exception.DBExecutionException"></exception>
    /// <exception cref="T:System.Exception.DBNoValueException"></exception>
    /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
    class FileRepository : DataRepository
    {
        #region constructor

        /// <summary>
        /// Hands the DBI to the base repository; the SQL in this class runs through the inherited
        /// ExecuteDBQuery and ExecuteDBNonQuery, and SaveFileWithoutNode also calls the inherited
        /// RollBackTransaction.
        /// </summary>
        public FileRepository(DBI dbi)
            : base(dbi)
        {
        }

        #endregion constructor

        #region --- GetFile(s) ---

        /// <summary>
        /// get the whole Ldc Items in the database used on the tree
        /// </summary>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>a list of items containing the label and the ids of all Ldc items in the database </returns>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public List<Item> GetLDCItems(bool transaction)
        {
            // Builds one Item per row. The column aliased FileNodeID actually carries FileName.ID,
            // so each Item holds a FileName ID, the label and the FileContent ID, not a node ID.
            List<Item> ldcItems = new List<Item>();
            // Selects FileName rows reached by Link from a parent Node of the given type and
            // subtype. DISTINCT collapses duplicates because no Node column is selected: a
            // FileName linked from three such nodes comes back as a single row. ORDER BY Label
            // makes the returned list alphabetical.
            string sqlString = @"SELECT DISTINCT FileName.ID AS FileNodeID, FileName.Label, FileContent.ID AS FileContentID, FileContent.CheckSum
            FROM (Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID
            WHERE (((Node.NodeTypeID)=[NodeTypeID:]) AND ((Node.NodeSubTypeID)=[NodeSubTypeID:]) AND ((Link.ChildTableNameID)=[TableNameID:])) ORDER BY FileName.Label";
            // Each parameter name matches a [Name:] placeholder in the SQL text, and the enum
            // members are passed as their integer values.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter nodeTypeIdParameter = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            OleDatabaseCommandParameter nodeSubTypeIdParameter = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)StructureEnums.NodeSubTypes.LdcFileObject);
            OleDatabaseCommandParameter tableNameIdParameter = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
            parameterCollection.Add(nodeTypeIdParameter);
            parameterCollection.Add(nodeSubTypeIdParameter);
            parameterCollection.Add(tableNameIdParameter);
            // With no matching rows the loop below does not run and an empty list is returned.
            DataTable Alteration_AnzeigeTab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            int currentCount = Alteration_AnzeigeTab.Rows.Count;
            for (int i = 0; i < currentCount; i++)
            {
                // Convert.ToInt32 accepts whatever numeric type the provider returns. The direct
                // string cast on Label requires a non-null label, because DBNull fails that cast.
                int id = Convert.ToInt32(Alteration_AnzeigeTab.Rows[i]["FileNodeID"]);
                string label = (string)Alteration_AnzeigeTab.Rows[i]["Label"];
                int fileContentId = Convert.ToInt32(Alteration_AnzeigeTab.Rows[i]["FileContentID"]);
                Item oItem = new Item(id, label, fileContentId);
                ldcItems.Add(oItem);
            }
            return ldcItems;
        }

        /// <summary>
        /// get the whole file list with the fileContent of one node
        /// </summary>
        /// <param name="nodeId">id of the node witch have the files</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>a list of file with content</returns>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public List<File> GetFileList(int nodeId, bool transaction)
        {
            // The order of the flag checks matters. ForSearchTableBuilderOnly wins over the cache
            // flags and returns files without bytes. Otherwise the cache path is taken only when
            // UseFileContentCache is on and DeactivateFileCache is off. The full query below runs
            // in every other case.
            RepositoryStorage rs = Locator.Resolve<RepositoryStorage>();
            if (rs.ForSearchTableBuilderOnly)
            {
                return GetFileListWithoutContent(nodeId, transaction);
            }

            // GetFileListUsingCache falls back to this method only when DeactivateFileCache is
            // set, and that case never reaches this branch, so the two methods cannot call each
            // other in a loop.
            if (rs.UseFileContentCache && !rs.DeactivateFileCache)
            {
                return GetFileListUsingCache(nodeId, transaction);
            }

            StructureRepository structureRepository = Locator.Resolve<StructureRepository>(); //for linked objects

            // Result list, filled in row order. The query has no ORDER BY, so the order is
            // whatever the database returns.
            List<File> fileList = new List<File>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            parameterCollection.Add(new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName));
            parameterCollection.Add(new OleDatabaseCommandParameter("TopNodeID", OleDbType.Integer, nodeId));
            parameterCollection.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode));
            // Walks from the top node through NodeLink to its direct child Nodes of FileNode type,
            // then through Link to FileName, then to FileContent. Only FileName children count
            // (ChildTableNameID filter). BinaryContent is selected, so every file's bytes come
            // back in this one result.
            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.Label AS NodeLabel, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum, Node.ID AS FileNodeID
            FROM (NodeLink INNER JOIN Node AS TopNode ON NodeLink.ParentID = TopNode.ID) INNER JOIN ((Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON NodeLink.ChildID = Node.ID
            WHERE Link.ChildTableNameID=[FileNameTableID:] AND TopNode.ID=[TopNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";

            // Each row is one file node under nodeId. A node linked to two FileName rows would
            // produce two File objects with the same ID.
            DataTable tab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            int currentCount = tab.Rows.Count;
            for (int i = 0; i < currentCount; i++)
            {
                // FileNodeID here is Node.ID, unlike the alias of the same name in GetLDCItems.
                int fileNodeId = Convert.ToInt32(tab.Rows[i]["FileNodeID"]);
                int fileNameId = Convert.ToInt32(tab.Rows[i]["FileNameID"]);
                int fileContentId = Convert.ToInt32(tab.Rows[i]["FileContentID"]);
                string fileName = (string)tab.Rows[i]["Label"];
                int subType = Convert.ToInt32(tab.Rows[i]["NodeSubTypeID"]);
                // FileCategory defaults to 0. Convert.ToInt32 throws on DBNull, and the empty
                // catch turns a missing category, or any other conversion failure, into 0.
                int fileCategory = 0;
                try
                {
                    fileCategory = Convert.ToInt32(tab.Rows[i]["FileCategory"]);
                }
                catch
                { }
                // The byte[] cast throws if BinaryContent is DBNull, so this path expects every
                // linked content row to hold data.
                byte[] binaryContent = (byte[])tab.Rows[i]["BinaryContent"];
                string checksum = (string)tab.Rows[i]["CheckSum"];

                // ID is assigned twice below with the same value; the File ends up with ID =
                // Node.ID and FileNameID/FileContentID from the joined rows.
                File file = new File();
                file.ID = fileNodeId;
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checksum;
                file.ID = fileNodeId;
                // NodeType is a constant because the WHERE clause already limits rows to FileNode
                // nodes.
                file.NodeType = (int)StructureEnums.NodeTypes.FileNode;
                file.NodeSubType = subType;
                // Each file costs two extra queries through StructureRepository, one for its
                // Information list and one for its language-dependent list. For example, 5 files
                // mean 1 + 5 × 2 = 11 database calls.
                file.Infos = structureRepository.GetInformationList(fileNodeId, transaction);
                file.LangDepInfos = structureRepository.GetLanguageDependentInformationList(fileNodeId, 0, transaction);
                fileList.Add(file);
            }
            return fileList;
        }

        /// <summary>
        ///  get the whole file list with the fileContent of one node, but take it from the FileContentCache if possible
        /// </summary>
        /// <param name="nodeID">id of the node witch have the files</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>a list of file with content</returns>
        public List<File> GetFileListUsingCache(int nodeID, bool transaction)
        {
            // IDs of zero or below short-circuit to an empty list without touching the database.
            if (nodeID <= 0)
            {
                return new List<File>();
            }
            
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            
            // Rechecked here because this method is public and can be called directly while the
            // cache is deactivated.
            if (!repStor.DeactivateFileCache)
            {
                // Loads names, checksums, categories and Infos without bytes. Whether LangDepInfos
                // are filled depends on LoadFileContentWithoutLdi.
                List<File> fileList = GetFileListWithoutContent(nodeID, transaction);
                for (int i = 0; i < fileList.Count; i++)
                {
                    // The cache is keyed by checksum, not by node or content ID. Two files with
                    // equal checksums share one entry: the first is loaded from the database and
                    // added, and the second is a cache hit.
                    if (repStor.FileContentCache.ContainsKey(fileList[i].Checksum))
                    {
                        fileList[i].BinaryContent = repStor.FileContentCache.GetItem(fileList[i].Checksum);
                    }
                    else
                    {
                        // A miss reads the bytes by checksum and stores them before assigning
                        // them, so later files in this loop with the same checksum hit the cache.
                        // If no FileContent row matches, GetFileContent returns null and that null
                        // is what gets added.
                        byte[] dummy = GetFileContent(fileList[i].Checksum, transaction);
                        repStor.FileContentCache.Add(fileList[i].Checksum, dummy);
                        fileList[i].BinaryContent = dummy;
                    }
                }

                return fileList;
            }
            else
            {
                return GetFileList(nodeID, transaction);
            }
        }

        /// <summary>
        ///  get the whole file list with the fileContent of one node (except BinaryContent), but take it from the FileContentCache if possible
        /// </summary>
        /// <param name="nodeID">id of the node witch have the files</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>a list of file with content</returns>
        public List<File> GetFileListWithoutContent(int nodeID, bool transaction)
        {
            // Returns the same rows as GetFileList but without BinaryContent. Callers that need
            // bytes fill them afterwards, as GetFileListUsingCache does from the cache.
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>();  //for linked objects
            // Used only to read LoadFileContentWithoutLdi, which decides whether the
            // language-dependent information query runs for each file.
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();  //for linked objects
            List<File> fileList = new List<File>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableIdParameter = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
            OleDatabaseCommandParameter topNodeIdParameter = new OleDatabaseCommandParameter("TopNodeID", OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter nodeTypeIdParameter = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            parameterCollection.Add(fileNameTableIdParameter);
            parameterCollection.Add(topNodeIdParameter);
            parameterCollection.Add(nodeTypeIdParameter);
            // Identical joins and filters to GetFileList; only FileContent.BinaryContent is left
            // out of the column list, so large blobs are not transferred.
            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.Label AS NodeLabel, FileContent.FileCategory, FileContent.CheckSum, Node.ID AS FileNodeID
            FROM (NodeLink INNER JOIN Node AS TopNode ON NodeLink.ParentID = TopNode.ID) INNER JOIN ((Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON NodeLink.ChildID = Node.ID
            WHERE Link.ChildTableNameID=[FileNameTableID:] AND TopNode.ID=[TopNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";

            DataTable tab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            int currentCount = tab.Rows.Count;
            for (int i = 0; i < currentCount; i++)
            {
                int fileNodeId = Convert.ToInt32(tab.Rows[i]["FileNodeID"]);
                int fileNameId = Convert.ToInt32(tab.Rows[i]["FileNameID"]);
                int fileContentId = Convert.ToInt32(tab.Rows[i]["FileContentID"]);
                string fileName = (string)tab.Rows[i]["Label"];
                int subType = Convert.ToInt32(tab.Rows[i]["NodeSubTypeID"]);
                int fileCategory = 0;
                // A DBNull or unconvertible FileCategory leaves the value at 0.
                try
                {
                    fileCategory = Convert.ToInt32(tab.Rows[i]["FileCategory"]);
                }
                catch
                { }
                // A direct string cast; a DBNull CheckSum throws here. Callers then use the
                // checksum as the cache key.
                string checksum = (string)tab.Rows[i]["CheckSum"];

                File file = new File();
                file.ID = fileNodeId;
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.Checksum = checksum;
                file.ID = fileNodeId;
                file.NodeType = (int)StructureEnums.NodeTypes.FileNode;
                file.NodeSubType = subType;
                // One Information query per file is always made; the language-dependent query
                // below is skipped when the flag is set.
                file.Infos = structureRepository.GetInformationList(fileNodeId, transaction);
                // When LoadFileContentWithoutLdi is true, LangDepInfos keeps whatever initial
                // value the File object has, so one extra query per file is saved.
                if (!repStor.LoadFileContentWithoutLdi)
                {
                    file.LangDepInfos = structureRepository.GetLanguageDependentInformationList(fileNodeId, 0, transaction);
                }

                fileList.Add(file);
            }
            return fileList;
        }

        /// <summary>
        /// save hove many file are in the current node according the structure in database
        /// </summary>
        /// <param name="baseObjectID">id of the node</param>
        /// <param name="fileList">hove many file does the current node have before user update new files in file list</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public void SaveFileList(int baseObjectID, List<File> fileList, bool transaction)
        {
            // Reconciles the files under baseObjectID with the given list. Stored file nodes whose
            // ID is not in the list are deleted together with their links; then each list entry
            // with a FileName is saved and linked. For example, with nodes 10 and 11 stored and a
            // list holding node 10 plus a new file with ID -1: node 11 is deleted, node 10 is
            // updated, and a new node is created and linked.
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            // The stored side is read through GetFileList, so the RepositoryStorage flags decide
            // whether bytes are loaded; only the IDs are compared below.
            List<File> existingFileList = GetFileList(baseObjectID, transaction);
            foreach (File existingFile in existingFileList)
            {
                // Matching is by node ID alone. New files carry ID -1 and never match a stored
                // node, so they cannot protect an existing file from deletion.
                bool found = false;
                foreach (File oldFile in fileList)
                {
                    // Null entries in the list are ignored in both passes.
                    if (oldFile != null)
                    {
                        if (existingFile.ID == oldFile.ID)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                // No list entry has this node's ID, so the node is removed.
                if (!found)
                {
                    //delete alls links into the node to do not hove assign file
                    structureRep.DeleteLinks(existingFile.ID, transaction);
                    // Information and language-dependent links of the node are removed before the
                    // node itself, together with the node's own links from the call above.
                    structureRep.DeleteAllInfoLinks(existingFile.ID, transaction);
                    structureRep.DeleteAllLangDepInfoLinks(existingFile.ID, transaction);

                    // The node row is deleted before the parent link is checked.
                    structureRep.DeleteNode(existingFile.ID, transaction);

                    // The parent-to-file link is deleted only if it exists, so a node that was
                    // never linked under this parent does not make DeleteLink run.
                    if (structureRep.CheckLinkInDb(baseObjectID, StructureEnums.TableNames.FileNode, existingFile.ID, StructureEnums.TableNames.FileNode, transaction))
                    {
                        structureRep.DeleteLink(baseObjectID, existingFile.ID, StructureEnums.TableNames.FileNode, transaction);
                    }

                }
            }
            // Second pass: save every non-null entry that has a FileName. Entries with a null
            // FileName are skipped entirely, neither saved nor linked.
            foreach (File newFile in fileList)
            {
                if (newFile != null)
                {
                    if (newFile.FileName != null)
                    {
                        // SaveFile inserts when ID is -1 and updates otherwise; it returns the
                        // node ID either way. Note that this call passes true rather than the
                        // transaction argument.
                        int newFileId = this.SaveFile(newFile, true);
                        // CreateLinkIfNotExists keeps an already linked, updated file from getting
                        // a second parent link; only new nodes get a fresh link.
                        structureRep.CreateLinkIfNotExists(baseObjectID, StructureEnums.TableNames.FileNode, newFileId, StructureEnums.TableNames.FileNode);
                    }
                }
            }
        }

        #endregion GetFile(s)

        #region --- SaveFile ---

        /// <summary>
        /// save the node file in the database
        /// if is id is -1 save it otherwise update the file
        /// </summary>
        /// <param name="file">node file</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>the id of the file</returns>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public int SaveFile(File file, bool transaction)
        {
            // Puts the bytes in the shared cache under the checksum before any database write, but
            // only when the cache is active and the key is not already present. An existing entry
            // is never replaced, so the first bytes stored for a checksum stay.
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            if (!repStor.DeactivateFileCache && !repStor.FileContentCache.ContainsKey(file.Checksum))
            {
                repStor.FileContentCache.Add(file.Checksum, file.BinaryContent);
            }
            
            // Supplies the next free IDs, the links and the Information saving used by both
            // branches below.
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            #region file is new
            // ID -1 marks a file without a node yet. Any other value is treated as an existing
            // node ID, and control falls through to the update section further down.
            if (file.ID == -1)
            {
                // Content is shared by checksum. If a FileContent row with the same checksum
                // already exists, its ID is reused and no bytes are inserted. For example, saving
                // the same image under two names creates one FileContent row and two FileName
                // rows.
                file.FileContentID = CheckFileContentInDB(file, transaction);
                if (file.FileContentID == -1)
                {
                    // IDs are not generated by the database. GetNextFreeId picks the ID, and the
                    // INSERT writes it explicitly.
                    file.FileContentID = structureRep.GetNextFreeId("FileContent", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter idParameter = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                    OleDatabaseCommandParameter binaryContentParameter = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                    OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                    OleDatabaseCommandParameter fileCategoryParameter = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                    parameterCollection.Add(idParameter);
                    parameterCollection.Add(binaryContentParameter);
                    parameterCollection.Add(checksumParameter);
                    parameterCollection.Add(fileCategoryParameter);
                    // Exactly one row must be inserted; any other count raises a plain Exception
                    // without a message.
                    int rowsAffected = ExecuteDBNonQuery("INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])", parameterCollection, transaction);
                    if (rowsAffected != 1)
                    {
                        throw new Exception();
                    }
                }
                // A FileName row is reused only when both the label and the content ID match. The
                // same bytes under a new label get a new FileName row pointing at the shared
                // content.
                file.FileNameID = GetFileNameID(file.FileName, file.FileContentID, transaction);
                if (file.FileNameID == -1)
                {
                    file.FileNameID = structureRep.GetNextFreeId("FileName", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter idParameter = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                    // The parameter named BinaryContent carries the file name into the Label
                    // column, and the one named CheckSum carries FileContentID into the
                    // FileContentID column; only the names have to match the placeholders in the
                    // INSERT.
                    OleDatabaseCommandParameter binaryContentParameter = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                    OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);

                    parameterCollection.Add(idParameter);
                    parameterCollection.Add(binaryContentParameter);
                    parameterCollection.Add(checksumParameter);

                    int rowsAffected = ExecuteDBNonQuery("INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])", parameterCollection, transaction);
                    if (rowsAffected != 1)
                    {
                        throw new Exception();
                    }
                }
                // A new Node row is created every time, even when the FileName row was reused, so
                // several file nodes can point at one FileName. For example, two saves of "a.png"
                // with equal bytes create two nodes sharing one FileName and one FileContent.
                file.ID = structureRep.GetNextFreeId("Node", transaction);
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter id = new OleDatabaseCommandParameter("FileNodeID", OleDbType.Integer, file.ID);
                OleDatabaseCommandParameter nt = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
                OleDatabaseCommandParameter nst = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, file.NodeSubType);
                pc.Add(id);
                pc.Add(nt);
                pc.Add(nst);

                // Only ID, type and subtype are written; the node's Label column is not set here.
                int r = ExecuteDBNonQuery("INSERT INTO Node (ID, NodeTypeID, NodeSubTypeID) VALUES ([FileNodeID:], [NodeTypeID:], [NodeSubTypeID:])", pc, transaction);
                if (r != 1)
                {
                    throw new Exception();
                }
                // Connects the node to its FileName row. This is the Link that the read queries
                // follow through ChildTableNameID = FileName.
                structureRep.CreateLinkIfNotExists(file.ID, StructureEnums.TableNames.FileNode, file.FileNameID, StructureEnums.TableNames.FileName);
                // Each language-dependent entry is reused if an equal one already exists in the
                // database; otherwise it gets a new ID and is saved. Either way it is linked to
                // the new node. LangDepInfos must not be null here, because foreach throws on
                // null.
                foreach (LanguageDependentInformation dummy in file.LangDepInfos)
                {
                    int infoId = structureRep.CheckLanguageDependentInformationInDB(dummy, transaction);
                    if (infoId == -1)
                    {
                        int dummyId = structureRep.GetNextFreeId("LanguageDependentInfo", transaction);
                        // The new ID is written back into the caller's object before saving, so
                        // the caller sees the stored ID afterwards.
                        dummy.ID = dummyId;
                        structureRep.SaveLanguageDependentInformation(dummy);
                        structureRep.CreateLinkIfNotExists(file.ID, StructureEnums.TableNames.FileNode, dummy.ID, StructureEnums.TableNames.LanguageDependent);
                    }
                    else
                    {
                        structureRep.CreateLinkIfNotExists(file.ID, StructureEnums.TableNames.FileNode, infoId, StructureEnums.TableNames.LanguageDependent);
                    }
                }
                // Same reuse-or-insert-then-link rule for the plain Information entries. Infos
                // must not be null either.
                foreach (Information dummy in file.Infos)
                {
                    int infoId = structureRep.CheckInformationInDB(dummy, transaction);
                    if (infoId == -1)
                    {
                        int dummyId = structureRep.GetNextFreeId("Information", transaction);
                        dummy.ID = dummyId;
                        structureRep.SaveInformation(dummy);
                        structureRep.CreateLinkIfNotExists(file.ID, StructureEnums.TableNames.FileNode, dummy.ID, StructureEnums.TableNames.Information);
                    }
                    else
                    {
                        structureRep.CreateLinkIfNotExists(file.ID, StructureEnums.TableNames.FileNode, infoId, StructureEnums.TableNames.Information);
                    }
                }
                // The new node ID is returned and also left in file.ID, so a second SaveFile with
                // the same object takes the update path.
                return file.ID;
            }
            #endregion file is new
            #region file content update
            // Update path. The node's current link to a FileName row is removed first; the
            // FileName and FileContent rows stay in the database. The steps below then find or
            // create the right rows for the new name and content and link the node again, so
            // renaming or replacing content repoints the node without touching other nodes that
            // share the old rows.
            structureRep.DeleteLinkByChildType(file.ID, (int)StructureEnums.TableNames.FileName, transaction);

            // Same checksum lookup as for new files. Unchanged content resolves to the existing
            // FileContent ID, so no bytes are rewritten.
            file.FileContentID = CheckFileContentInDB(file, transaction);
            if (file.FileContentID == -1)
            {
                file.FileContentID = structureRep.GetNextFreeId("FileContent", transaction);
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter idParameter = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                OleDatabaseCommandParameter binaryContentParameter = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                OleDatabaseCommandParameter fileCategoryParameter = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                parameterCollection.Add(idParameter);
                parameterCollection.Add(binaryContentParameter);
                parameterCollection.Add(checksumParameter);
                parameterCollection.Add(fileCategoryParameter);
                // Inserts new content only when no row with this checksum exists; again exactly
                // one row must be affected.
                int rowsAffected = ExecuteDBNonQuery("INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])", parameterCollection, transaction);
                if (rowsAffected != 1)
                {
                    throw new Exception();
                }
            }
            // An unchanged label and content resolve to the node's previous FileName row, which is
            // simply linked again below.
            file.FileNameID = GetFileNameID(file.FileName, file.FileContentID, transaction);
            if (file.FileNameID == -1)
            {
                file.FileNameID = structureRep.GetNextFreeId("FileName", transaction);
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter idParameter = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                // As in the insert branch, the parameter names only pair with placeholders: file
                // name into Label, content ID into FileContentID.
                OleDatabaseCommandParameter binaryContentParameter = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);
                parameterCollection.Add(idParameter);
                parameterCollection.Add(binaryContentParameter);
                parameterCollection.Add(checksumParameter);

                int rowsAffected = ExecuteDBNonQuery("INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])", parameterCollection, transaction);
                if (rowsAffected != 1)
                {
                    throw new Exception();
                }
            }
            // Restores the node-to-FileName link removed at the start of this section, now
            // pointing at the resolved row.
            structureRep.CreateLinkIfNotExists(file.ID, StructureEnums.TableNames.FileNode, file.FileNameID, StructureEnums.TableNames.FileName);
            // Information links are replaced wholesale: all existing ones are dropped and the
            // current Infos and LangDepInfos lists are saved again, so entries removed from the
            // lists disappear from the node.
            structureRep.DeleteAllInfoLinks(file.ID, transaction);
            structureRep.DeleteAllLangDepInfoLinks(file.ID, transaction);
            structureRep.SaveLangDepInfoList(file, transaction);
            structureRep.SaveInformationList(file, transaction);
            #endregion file content update
            // For updates the node ID is unchanged and simply returned.
            return file.ID;
        }

        /// <summary>
        /// get the binary context according the id in database
        /// </summary>
        /// <param name="fileContentID">id of file content</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>a byte[] binary content</returns>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public byte[] GetFileContent(int fileContentID, bool transaction)
        {
            // Reads the bytes of one content row by its primary key.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentID);
            parameterCollection.Add(fileContentIdParameter);

            DataTable tab = ExecuteDBQuery("SELECT BinaryContent FROM FileContent WHERE ID = [FileContentID:]", parameterCollection, transaction);
            
            // Returns null when no row has this ID; the byte[] cast throws if the row exists but
            // its BinaryContent is DBNull.
            byte[] fileContent = null;
            if (tab.Rows.Count > 0)
            {
                fileContent = (byte[])tab.Rows[0]["BinaryContent"];
            }
            return fileContent;
        }

        /// <summary>
        /// get the file content of an image file
        /// </summary>
        /// <param name="checksum">the checksum of the content</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>binary content of a file</returns>
        public byte[] GetFileContent(string checksum, bool transaction)
        {
            // Looks content up by checksum instead of ID. Since saves in this class reuse rows
            // with equal checksums, normally one row matches; if several do, the first row
            // returned is used.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileCheckSum", OleDbType.VarChar, checksum);
            parameterCollection.Add(fileContentIdParameter);

            DataTable tab = ExecuteDBQuery("SELECT BinaryContent FROM FileContent WHERE CheckSum = [FileCheckSum:]", parameterCollection, transaction);
            
            // Null when the checksum is unknown. The cache methods store that null too.
            byte[] fileContent = null;
            if (tab.Rows.Count > 0)
            {
                fileContent = (byte[])tab.Rows[0]["BinaryContent"];
            }
            return fileContent;
        }

        /// <summary>
        /// get the reduced file content according to the checksum
        /// </summary>
        /// <param name="checksum">the checksum of the content</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>binary content of the reduced file</returns>
        public byte[] GetReducedFileContent(string checksum, bool transaction)
        {
            // Reads the separate ReducedImageFileContent column of the content row with this
            // checksum.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileCheckSum", OleDbType.VarChar, checksum);
            parameterCollection.Add(fileContentIdParameter);

            DataTable tab = ExecuteDBQuery("SELECT ReducedImageFileContent FROM FileContent WHERE CheckSum = [FileCheckSum:]", parameterCollection, transaction);

            // Null when no row matches. If the row exists but SaveReducedImageFileContent never
            // filled the column, the DBNull value fails the byte[] cast.
            byte[] fileContent = null;
            if (tab.Rows.Count > 0)
            {
                fileContent = (byte[])tab.Rows[0]["ReducedImageFileContent"];
            }
            return fileContent;
        }

        /// <summary>
        /// get the file content of an image file, but in the FileContentCache
        /// </summary>
        /// <param name="fileContentID">id of file content</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>binary content of a file</returns>
        public byte[] GetFileContentUsingFileCache(int fileContentID, bool transaction)
        {
            // With the cache deactivated this is a plain read by ID.
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            if (repStor.DeactivateFileCache)
            {
                return GetFileContent(fileContentID, transaction);
            }
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentID);
            parameterCollection.Add(fileContentIdParameter);

            // Only the checksum is read here, because the cache is keyed by checksum; the bytes
            // come from the cache or from the checksum overload.
            DataTable tab = ExecuteDBQuery("SELECT CheckSum FROM FileContent WHERE ID = [FileContentID:]", parameterCollection, transaction);
            
            if (tab.Rows.Count > 0)
            {
                // Convert.ToString turns a DBNull checksum into an empty string, which is then
                // used as the cache key.
                string fileContentChecksum = Convert.ToString(tab.Rows[0]["CheckSum"]);
                // Delegating means content rows reached by ID and by checksum share the same cache
                // entries.
                return GetFileContentUsingFileCache(fileContentChecksum, transaction);
            }
            else
            {
                // File not existing ?!
                return null;
            }
        }

        /// <summary>
        /// get the file content of an image file, but in the FileContentCache
        /// </summary>
        /// <param name="checksum">the checksum of the content</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>binary content of a file</returns>
        public byte[] GetFileContentUsingFileCache(string checksum, bool transaction)
        {
            // Checked first so that a deactivated cache is never read or written.
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            if (repStor.DeactivateFileCache)
            {
                return GetFileContent(checksum, transaction);
            }

            // A hit returns the stored bytes directly; all callers asking for the same checksum
            // receive that same entry.
            if (repStor.FileContentCache.ContainsKey(checksum))
            {
                return repStor.FileContentCache.GetItem(checksum);
            }
            else
            {
                // A miss loads the bytes by checksum, adds them under the checksum (null included
                // when no row exists) and returns them.
                byte[] dummy = GetFileContent(checksum, transaction);
                repStor.FileContentCache.Add(checksum, dummy);
                return dummy;
            }
        }

        /// <summary>
        /// Wenn wir die File kopieren und vor lauter Eile geht der B-Tree Index im Programm ganz durcheinander und es hängt.
        /// Hilft total einfach: vor dem speichern der Datei kurz in der Datenbank nachsehen, ob die Datei im Filecontent schon
        /// vorhanden ist und wenn ja dann den entsprechenden dateiinhalt verwenden
        /// </summary>
        /// <param name="file">The given file</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>the id of The ID of the existing FileContent, or -1 if this particular FileContent doesent exist</returns>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public int CheckFileContentInDB(File file, bool transaction)
        {
            // Lookup is by checksum only; equal checksums are treated as equal content, and the
            // bytes themselves are not compared.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
            parameterCollection.Add(checksumParameter);

            // If several rows share the checksum, the first row returned decides the ID.
            DataTable tab = ExecuteDBQuery("SELECT ID FROM FileContent WHERE CheckSum=[CheckSum:]", parameterCollection, transaction);
            if (tab.Rows.Count > 0)
            {
                return Convert.ToInt32(tab.Rows[0]["ID"]);
            }
            // -1 is the "not found" value that SaveFile and SaveFileWithoutNode test for before
            // inserting new content.
            return -1;
        }

        #endregion SaveFile

        #region --- new Image/File repository ---

        /// <summary>
        /// Get all Files, that are located as a child under the defined parent Node, sorted by the defined SortNo
        /// </summary>
        /// <param name="parentNodeID">ID of the parent Node</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>DataTable with the following columns: SortNo, FileNodeID, NodeSubTypeID</returns>
        public DataTable GetFileNodesWithSortNo(int parentNodeID, bool transaction)
        {
            // Returns the raw DataTable rather than File objects: one row per direct NodeLink
            // child of FileNode type, with its SortNo and subtype.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parentNodeIdParameter = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);
            OleDatabaseCommandParameter fileNodeTypeIdParameter = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            parameterCollection.Add(parentNodeIdParameter);
            parameterCollection.Add(fileNodeTypeIdParameter);

            // No FileName or FileContent join, so file nodes without a FileName link are listed
            // too. ORDER BY NodeLink.SortNo gives the rows in their stored sort order.
            string sqlString = @"SELECT NodeLink.SortNo, FileNode.ID AS FileNodeID, FileNode.NodeSubTypeID
            FROM (Node AS ParentNode INNER JOIN NodeLink ON ParentNode.ID = NodeLink.ParentID) INNER JOIN Node AS FileNode ON NodeLink.ChildID = FileNode.ID
            WHERE ParentNode.ID=[ParentNodeID:] AND FileNode.NodeTypeID=[NodeTypeID:] ORDER BY NodeLink.SortNo";

            DataTable dt = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            return dt;
        }

        /// <summary>
        /// Get the NodeIDs of all File-Nodes linked to the specified parent Node
        /// </summary>
        /// <param name="parentID">ID of the parent Node</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>List[int] of all File-Node IDs linked the specified parent Node</returns>
        public List<int> GetFileNodeIDList(int parentID, bool transaction)
        {
            // Collects the node IDs of every direct NodeLink child of FileNode type; the order is
            // whatever the database returns.
            List<int> retList = new List<int>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parentNodeIdParameter = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentID);
            OleDatabaseCommandParameter fileNodeTypeIdParameter = new OleDatabaseCommandParameter("FileNodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            parameterCollection.Add(parentNodeIdParameter);
            parameterCollection.Add(fileNodeTypeIdParameter);

            string sqlString = @"SELECT Node.ID
            FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
            WHERE NodeLink.ParentID=[ParentNodeID:] AND Node.NodeTypeID=[FileNodeTypeID:]";

            DataTable dt = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // An unboxing cast, not Convert; it requires the provider to return the ID column
                // as Int32, otherwise InvalidCastException is thrown.
                retList.Add((int)dt.Rows[i]["ID"]);
            }
            return retList;
        }

        /// <summary>
        /// Get all Files, that are located as a child under the defined parent Node, sorted by the defined SortNo
        /// </summary>
        /// <param name="parentNodeID">ID of the parent Node</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>List NumberedObjects, with File as Content</returns>
        public List<NumberedObject> GetFileListWithSortNo(int parentNodeID, bool transaction)
        {
            // Only ForSearchTableBuilderOnly is read from here; when it is set, BinaryContent is
            // left null even though the query still selects it.
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>(); //for linked objects

            // Each entry pairs a File with its NodeLink.SortNo, so callers can order or renumber
            // the files.
            List<NumberedObject> numberedFileList = new List<NumberedObject>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNodeTypeIdParameter = new OleDatabaseCommandParameter("FileNodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            OleDatabaseCommandParameter fileNameTableIdParameter = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
            OleDatabaseCommandParameter parentNodeIdParameter = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);
            parameterCollection.Add(fileNodeTypeIdParameter);
            parameterCollection.Add(fileNameTableIdParameter);
            parameterCollection.Add(parentNodeIdParameter);

            // Starts from the parent node via NodeLink to child FileNode nodes, then via Link to
            // FileName and FileContent. Only FileName children of the file node count, through the
            // ChildTableNameID filter.
            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum, FileNode.NodeSubTypeID, FileNode.Label AS NodeLabel, NodeLink.SortNo, FileNode.ID AS FileNodeID
            FROM (NodeLink INNER JOIN (Node AS FileNode INNER JOIN (Link INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON FileNode.ID = Link.ParentID) ON NodeLink.ChildID = FileNode.ID) INNER JOIN Node AS ParentNode ON NodeLink.ParentID = ParentNode.ID
            WHERE FileNode.NodeTypeID=[FileNodeTypeID:] AND Link.ChildTableNameID=[FileNameTableID:] AND ParentNode.ID=[ParentNodeID:]";

            DataTable tab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            int currentCount = tab.Rows.Count;
            for (int i = 0; i < currentCount; i++)
            {
                // SortNo comes from the NodeLink row between the parent and this file node;
                // Convert.ToInt32 throws if it is DBNull.
                int sortNo = Convert.ToInt32(tab.Rows[i]["SortNo"]);
                int fileNodeId = Convert.ToInt32(tab.Rows[i]["FileNodeID"]);
                int fileNameId = Convert.ToInt32(tab.Rows[i]["FileNameID"]);
                int fileContentId = Convert.ToInt32(tab.Rows[i]["FileContentID"]);
                string fileName = (string)tab.Rows[i]["Label"];
                int subType = Convert.ToInt32(tab.Rows[i]["NodeSubTypeID"]);
                int fileCategory = 0;
                // A DBNull or unconvertible category becomes 0.
                try
                {
                    fileCategory = Convert.ToInt32(tab.Rows[i]["FileCategory"]);
                }
                catch
                { }
                // Null unless the bytes are wanted; with ForSearchTableBuilderOnly the selected
                // blob is simply not used.
                byte[] binaryContent = null;
                if (!repStor.ForSearchTableBuilderOnly)
                {
                    binaryContent = (byte[])tab.Rows[i]["BinaryContent"];
                }
                string checksum = (string)tab.Rows[i]["CheckSum"];

                File file = new File();
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checksum;
                file.ID = fileNodeId;
                file.NodeType = (int)StructureEnums.NodeTypes.FileNode;
                file.NodeSubType = subType;
                // Two more queries per file: Information and language-dependent lists.
                file.Infos = structureRepository.GetInformationList(file.ID, transaction);
                file.LangDepInfos = structureRepository.GetLanguageDependentInformationList(file.ID, 0, transaction);

                // Wraps the File; SortNo travels alongside it rather than inside the File.
                NumberedObject numberdObject = new NumberedObject();
                numberdObject.SortNo = sortNo;
                numberdObject.Content = file;
                numberedFileList.Add(numberdObject);
            }
            return numberedFileList;
        }

        /// <summary>
        /// Get all Files, that are located as a child under the defined parent Node, sorted by the defined SortNo.
        /// Using the FileContentCache.
        /// </summary>
        /// <param name="parentNodeID">ID of the parent Node</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>List NumberedObjects, with File as Content</returns>
        public List<NumberedObject> GetFileListWithSortNoUsingCache(int parentNodeID, bool transaction)
        {
            // Uses metadata from GetIncompleteFileListWithSortNo and bytes from the cache when
            // active, otherwise falls back to the full query.
            List<NumberedObject> ret;
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            if (!repStor.DeactivateFileCache)
            {
                // Files from this branch carry Infos but no LangDepInfos, because
                // GetIncompleteFileListWithSortNo does not load them, unlike the uncached branch
                // below.
                ret = GetIncompleteFileListWithSortNo(parentNodeID, transaction);

                for (int i = 0; i < ret.Count; i++)
                {
                    // Cache keyed by checksum: a hit assigns the stored bytes, and a miss reads
                    // them from the database by checksum.
                    if (repStor.FileContentCache.ContainsKey(((File)ret[i].Content).Checksum))
                    {
                        ((File)ret[i].Content).BinaryContent = repStor.FileContentCache.GetItem(((File)ret[i].Content).Checksum);
                    }
                    else
                    {
                        ((File)ret[i].Content).BinaryContent = GetFileContent(((File)ret[i].Content).Checksum, transaction);
                        // The loaded bytes, or null for an unknown checksum, are added so later
                        // entries with the same checksum hit the cache.
                        repStor.FileContentCache.Add(((File)ret[i].Content).Checksum, ((File)ret[i].Content).BinaryContent);
                    }
                }
            }
            else
            {
                // Deactivated cache: full query including bytes and language-dependent
                // information.
                ret = GetFileListWithSortNo(parentNodeID, transaction);
            }
            return ret;
        }

        /// <summary>
        /// Get all Files, that are located as a child under the defined parent Node, sorted by the defined SortNo, WITHOUT BinaryContent
        /// </summary>
        /// <param name="parentNodeID">ID of the parent Node</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>List NumberedObjects, with File as Content</returns>
        public List<NumberedObject> GetIncompleteFileListWithSortNo(int parentNodeID, bool transaction)
        {
            // Same joins and filters as GetFileListWithSortNo but without the BinaryContent
            // column, so no blobs are transferred.
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>(); //for linked objects

            List<NumberedObject> numberedFileList = new List<NumberedObject>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNodeTypeIdParameter = new OleDatabaseCommandParameter("FileNodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            OleDatabaseCommandParameter fileNameTableIdParameter = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
            OleDatabaseCommandParameter parentNodeIdParameter = new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID);
            parameterCollection.Add(fileNodeTypeIdParameter);
            parameterCollection.Add(fileNameTableIdParameter);
            parameterCollection.Add(parentNodeIdParameter);

            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.FileCategory, FileContent.CheckSum, FileNode.NodeSubTypeID, FileNode.Label AS NodeLabel, NodeLink.SortNo, FileNode.ID AS FileNodeID
            FROM (NodeLink INNER JOIN (Node AS FileNode INNER JOIN (Link INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID) ON FileNode.ID = Link.ParentID) ON NodeLink.ChildID = FileNode.ID) INNER JOIN Node AS ParentNode ON NodeLink.ParentID = ParentNode.ID
            WHERE FileNode.NodeTypeID=[FileNodeTypeID:] AND Link.ChildTableNameID=[FileNameTableID:] AND ParentNode.ID=[ParentNodeID:]";
                
            DataTable tab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            int currentCount = tab.Rows.Count;
            for (int i = 0; i < currentCount; i++)
            {
                // SortNo and the IDs must be non-null, because Convert.ToInt32 throws on DBNull.
                int sortNo = Convert.ToInt32(tab.Rows[i]["SortNo"]);
                int fileNodeId = Convert.ToInt32(tab.Rows[i]["FileNodeID"]);
                int fileNameId = Convert.ToInt32(tab.Rows[i]["FileNameID"]);
                int fileContentId = Convert.ToInt32(tab.Rows[i]["FileContentID"]);
                string fileName = (string)tab.Rows[i]["Label"];
                int subType = Convert.ToInt32(tab.Rows[i]["NodeSubTypeID"]);
                int fileCategory = 0;
                try
                {
                    fileCategory = Convert.ToInt32(tab.Rows[i]["FileCategory"]);
                }
                catch
                { }
                string checksum = (string)tab.Rows[i]["CheckSum"];

                File file = new File();
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                // Set explicitly so callers can tell the bytes have not been loaded yet; the cache
                // variant fills them afterwards.
                file.BinaryContent = null;
                file.Checksum = checksum;
                file.ID = fileNodeId;
                file.NodeType = (int)StructureEnums.NodeTypes.FileNode;
                file.NodeSubType = subType;
                // Only the Information list is loaded; LangDepInfos keeps the File object's
                // initial value.
                file.Infos = structureRepository.GetInformationList(file.ID, transaction);

                NumberedObject numberdObject = new NumberedObject();
                numberdObject.SortNo = sortNo;
                numberdObject.Content = file;
                numberedFileList.Add(numberdObject);
            }
            return numberedFileList;
        }

        #endregion --- new Image/File repository ---

        #region --- UpdateFile ---

        /// <summary>
        /// A single file
        /// </summary>
        /// <param name="fileNodeID"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public File GetFile(int fileNodeID, bool transaction)
        {
            // Loads one file node with its bytes, or returns null when the node does not exist, is
            // not of FileNode type or has no FileName link.
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>(); //for linked objects

            File file = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableId = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
            OleDatabaseCommandParameter fileNodeId = new OleDatabaseCommandParameter("FileNodeID", OleDbType.Integer, fileNodeID);
            OleDatabaseCommandParameter nodeTypeId = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            parameterCollection.Add(fileNameTableId);
            parameterCollection.Add(fileNodeId);
            parameterCollection.Add(nodeTypeId);
            // Same joins as the list queries, but filtered on the node itself instead of a parent.
            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.[Label], FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.[Label] AS NodeLabel, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum
            FROM (Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID
            WHERE Link.ChildTableNameID=[FileNameTableID:] AND Node.ID=[FileNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";

            DataTable tab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            // Only the first row is used; a node linked to several FileName rows yields only one
            // of them.
            if (tab.Rows.Count > 0)
            {
                int fileNameId = Convert.ToInt32(tab.Rows[0]["FileNameID"]);
                int fileContentId = Convert.ToInt32(tab.Rows[0]["FileContentID"]);
                string fileName = (string)tab.Rows[0]["Label"];
                int subType = Convert.ToInt32(tab.Rows[0]["NodeSubTypeID"]);
                int fileCategory = 0;
                try
                {
                    fileCategory = Convert.ToInt32(tab.Rows[0]["FileCategory"]);
                }
                catch
                { }
                // The byte[] cast throws if BinaryContent is DBNull.
                byte[] binaryContent = (byte[])tab.Rows[0]["BinaryContent"];
                string checksum = (string)tab.Rows[0]["CheckSum"];

                file = new File();
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checksum;
                // ID comes from the argument, and only Infos are loaded; LangDepInfos are not read
                // by this overload.
                file.ID = fileNodeID;
                file.NodeType = (int)StructureEnums.NodeTypes.FileNode;
                file.NodeSubType = subType;
                file.Infos = structureRepository.GetInformationList(fileNodeID, transaction);
            }
            return file;
        }

        /// <summary>
        /// A single file
        /// </summary>
        /// <param name="fileNodeID"></param>
        /// <param name="usingCache"></param>
        /// <param name="transaction"></param>
        public File GetFile(int fileNodeID, bool usingCache, bool transaction)
        {
            // usingCache false always gives the uncached read, whatever the RepositoryStorage
            // flags are.
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            if (!usingCache)
            {
                return GetFile(fileNodeID, transaction);
            }
         
            //Caching of frequently used and large files
            if (!repStor.DeactivateFileCache)
            {
                // Metadata first, then bytes from the cache by checksum. A missing node makes
                // GetFileWithoutContent return null, and reading f.Checksum then throws.
                File f = GetFileWithoutContent(fileNodeID, transaction);
                if (repStor.FileContentCache.ContainsKey(f.Checksum))
                {
                    f.BinaryContent = repStor.FileContentCache.GetItem(f.Checksum);
                }
                else
                {
                    // A miss reads the bytes by checksum and adds them, null included when no row
                    // matches.
                    f.BinaryContent = GetFileContent(f.Checksum, transaction);
                    repStor.FileContentCache.Add(f.Checksum, f.BinaryContent);
                }
                return f;
            }
            else
            {
                // Cache deactivated: the same uncached read as usingCache false.
                return GetFile(fileNodeID,transaction);
            }
        }
        
        /// <summary>
        /// Combines the file metadata with the bytes of the ReducedImageFileContent column instead
        /// of the full content. The file lookup happens first, so the node must exist.
        /// </summary>
        public File GetReducedImageFile(int fileNodeId, bool usingCache, bool transaction)
        {
            File file = GetFileWithoutContent(fileNodeId, transaction);
            
            // Replaces the null BinaryContent from GetFileWithoutContent with the reduced bytes
            // found by checksum.
            file.BinaryContent = GetReducedFileContent(file.Checksum, transaction);

            return file;
        }

        /// <summary>
        /// A single file, but without content
        /// </summary>
        /// <param name="fileNodeID"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public File GetFileWithoutContent(int fileNodeID, bool transaction)
        {
            // Like GetFile but without BinaryContent; used wherever the bytes come from the cache
            // or from the reduced-content column.
            StructureRepository structureRepository = Locator.Resolve<StructureRepository>(); //for linked objects

            File file = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableId = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
            OleDatabaseCommandParameter fileNodeId = new OleDatabaseCommandParameter("FileNodeID", OleDbType.Integer, fileNodeID);
            OleDatabaseCommandParameter nodeTypeId = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.FileNode);
            parameterCollection.Add(fileNameTableId);
            parameterCollection.Add(fileNodeId);
            parameterCollection.Add(nodeTypeId);
            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.[Label], FileContent.ID AS FileContentID, Node.NodeSubTypeID, Node.[Label] AS NodeLabel, FileContent.FileCategory, FileContent.CheckSum
            FROM (Link INNER JOIN Node ON Link.ParentID = Node.ID) INNER JOIN (FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON Link.ChildID = FileName.ID
            WHERE Link.ChildTableNameID=[FileNameTableID:] AND Node.ID=[FileNodeID:] AND Node.NodeTypeID=[NodeTypeID:]";
                        
            DataTable tab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            // Null is returned when nothing matches, otherwise a File built from the first row.
            if (tab.Rows.Count > 0)
            {
                int fileNameId = Convert.ToInt32(tab.Rows[0]["FileNameID"]);
                int fileContentId = Convert.ToInt32(tab.Rows[0]["FileContentID"]);
                string fileName = (string)tab.Rows[0]["Label"];
                int subType = Convert.ToInt32(tab.Rows[0]["NodeSubTypeID"]);
                int fileCategory = 0;
                try
                {
                    // Missing category becomes 0.
                    fileCategory = Convert.ToInt32(tab.Rows[0]["FileCategory"]);
                }
                catch
                { }
                string checksum = (string)tab.Rows[0]["CheckSum"];

                file = new File();
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                // BinaryContent stays null; only Infos are loaded.
                file.BinaryContent = null;
                file.Checksum = checksum;
                file.ID = fileNodeID;
                file.NodeType = (int)StructureEnums.NodeTypes.FileNode;
                file.NodeSubType = subType;
                file.Infos = structureRepository.GetInformationList(fileNodeID, transaction);
                                
            }
            return file;
        }

        /// <summary>
        /// copy some informations to a new file object
        /// </summary>
        /// <param name="fileNameID"></param>
        /// <returns></returns>
        public File GetNewFileNodeByFileNameID(int fileNameID, StructureEnums.NodeSubTypes nodeSubType, bool transaction)
        {
            // Builds an unsaved File from an existing FileName/FileContent pair, copying the
            // label, category, checksum and bytes, with the given subtype. Returns null when the
            // FileName ID is unknown.
            File file = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameIdParameter = new OleDatabaseCommandParameter("FileNameID:", OleDbType.Integer, fileNameID);
            parameterCollection.Add(fileNameIdParameter);
            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.[Label], FileContent.ID AS FileContentID, FileContent.FileCategory, FileContent.BinaryContent, FileContent.CheckSum
            FROM FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID
            WHERE FileName.ID = [FileNameID:]";

            // Only FileName and FileContent are queried; no node is involved, so Infos and
            // LangDepInfos are not filled.
            DataTable tab = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            if (tab.Rows.Count > 0)
            {
                int fileNameId = Convert.ToInt32(tab.Rows[0]["FileNameID"]);
                int fileContentId = Convert.ToInt32(tab.Rows[0]["FileContentID"]);
                string fileName = (string)tab.Rows[0]["Label"];
                int fileCategory = 0;
                try
                {
                    fileCategory = Convert.ToInt32(tab.Rows[0]["FileCategory"]);
                }
                catch
                { }
                // The byte[] cast throws if the content row has no bytes.
                byte[] binaryContent = (byte[])tab.Rows[0]["BinaryContent"];
                string checksum = (string)tab.Rows[0]["CheckSum"];

                file = new File();
                file.FileNameID = fileNameId;
                file.FileContentID = fileContentId;
                file.FileName = fileName;
                file.FileCategory = fileCategory;
                file.BinaryContent = binaryContent;
                file.Checksum = checksum;
                // ID -1 makes SaveFile treat this as a new file. Its checksum and label then
                // resolve to the same FileContent and FileName rows, so saving only adds a new
                // node linked to the existing name.
                file.ID = -1;
                file.NodeType = (int)StructureEnums.NodeTypes.FileNode;
                file.NodeSubType = (int)nodeSubType;
            }
            return file;
        }

        /// <summary>
        /// get ID of a file that has the same id
        /// </summary>
        /// <param name="fileName">name of file</param>
        /// <param name="fileContentID">id of file content</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>id in highters case</returns>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public int GetFileNameID(string fileName, int fileContentID, bool transaction)
        {
            // Finds a FileName row by exact label and content ID; used to reuse name rows before
            // inserting.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameParameter = new OleDatabaseCommandParameter("FileName", OleDbType.VarWChar, fileName);
            OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentID);
            parameterCollection.Add(fileNameParameter);
            parameterCollection.Add(fileContentIdParameter);

            DataTable tab = ExecuteDBQuery(@"SELECT FileName.ID AS FileNameID
            FROM FileName INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID
            WHERE (((FileName.Label)=[FileName:]) AND ((FileContent.ID)=[FileContentID:]))", parameterCollection, transaction);
            // The first matching row decides; -1 means no such pair exists and tells the save
            // methods to insert.
            if (tab.Rows.Count > 0)
            {
                return Convert.ToInt32(tab.Rows[0]["FileNameID"]);
            }
            return -1;
        }

        #endregion UpdateFile

        #region --- DeleteFile ---

        /// <summary>
        /// get the table of all files and how many times a file was linked
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public DataTable GetFileTable(bool transaction)
        {
            // Lists each FileName with its content ID and category, one row per FileName thanks to
            // the GROUP BY; First(CheckSum) picks the checksum within the group. Rows are ordered
            // by category, then label.
            string sqlString = @"SELECT FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.FileCategory, First(FileContent.CheckSum) AS CheckSum
                                FROM FileContent INNER JOIN FileName ON FileContent.ID = FileName.FileContentID
                                GROUP BY FileName.ID, FileName.Label, FileContent.ID, FileContent.FileCategory
                                ORDER BY FileContent.FileCategory, FileName.Label;
                                ";

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            DataTable fileTable = ExecuteDBQuery( sqlString, parameterCollection, transaction);
            // Counts Link rows per child ID among those whose child is a FileName, which is how
            // many nodes reference each name row.
            sqlString = "SELECT Link.ChildID, Count(Link.ChildID) AS Used FROM Link\n            GROUP BY Link.ChildID, Link.ChildTableNameID\n            HAVING Link.ChildTableNameID=[FileNameTableID:]";
            parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameTableIdParameter = new OleDatabaseCommandParameter("FileNameTableID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
            parameterCollection.Add(fileNameTableIdParameter);

            DataTable fileLinkTable = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            // Adds a Used column to the first table and fills it from the link counts.
            fileTable.Columns.Add("Used", System.Type.GetType("System.Int32"));
            // Nested scan: each file row searches the link counts for its FileNameID. For example,
            // FileName 7 linked from three nodes gets Used = 3.
            for (int i = 0; i < fileTable.Rows.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < fileLinkTable.Rows.Count; j++)
                {
                    // Both IDs are compared as UInt32 after conversion, so differing numeric
                    // column types from the provider still compare equal.
                    if (Convert.ToUInt32(fileLinkTable.Rows[j]["ChildID"]) == Convert.ToUInt32(fileTable.Rows[i]["FileNameID"]))
                    {
                        fileTable.Rows[i]["Used"] = Convert.ToUInt32(fileLinkTable.Rows[j]["Used"]);
                        found = true;
                        break;
                    }
                }
                // A FileName with no Link rows does not appear in the count table and gets Used =
                // 0, which marks it as unreferenced.
                if (!found)
                {
                    fileTable.Rows[i]["Used"] = 0;
                }
            }

            return fileTable;
        }
        
        /// <summary>
        /// save the changed hole of binary data in the file
        /// </summary>
        /// <param name="file">the node file</param>
        /// <param name="update">true = update the file<br/>
        /// false = create a new file</param>
        /// <param name="transaction">transaction between C# and the database</param>
        /// <returns>the FileNameID</returns>
        /// <exception cref="T:System.Exception.DBConnectionException"></exception>
        /// <exception cref="T:System.Exception.DBExecutionException"></exception>
        /// <exception cref="T:System.Exception.DBNoValueException"></exception>
        /// <exception cref="T:System.Exception.DBDataAccessErrorException"></exception>
        public int SaveFileWithoutNode(File file, bool update, bool transaction)
        {
            // Saves a FileName/FileContent pair without any node and returns the FileNameID. As in
            // SaveFile, the bytes go into the cache under the checksum first, if the cache is
            // active and the key is absent.
            RepositoryStorage repStor = Locator.Resolve<RepositoryStorage>();
            if (!repStor.DeactivateFileCache && !repStor.FileContentCache.ContainsKey(file.Checksum))
            {
                repStor.FileContentCache.Add(file.Checksum, file.BinaryContent);
            }

            StructureRepository structureRep = Locator.Resolve<StructureRepository>();
            // update false: find or insert the content by checksum and the name by label plus
            // content ID, then return the name ID. No links are created or changed.
            if (!update)
            {
                file.FileContentID = CheckFileContentInDB(file, transaction);
                if (file.FileContentID == -1)
                {
                    file.FileContentID = structureRep.GetNextFreeId("FileContent", transaction);

                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter idP = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                    OleDatabaseCommandParameter binContP = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                    OleDatabaseCommandParameter checkSP = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                    OleDatabaseCommandParameter fcP = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                    pc.Add(idP);
                    pc.Add(binContP);
                    pc.Add(checkSP);
                    pc.Add(fcP);
                    // New content is inserted only when no row with this checksum exists; exactly
                    // one row must be affected.
                    int rowsAffected = ExecuteDBNonQuery("INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])", pc, transaction);
                    if (rowsAffected != 1)
                    {
                        throw new Exception();
                    }
                }
                file.FileNameID = GetFileNameID(file.FileName, file.FileContentID, transaction);
                if (file.FileNameID == -1)
                {
                    file.FileNameID = structureRep.GetNextFreeId("FileName", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter idParameter = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                    OleDatabaseCommandParameter binaryContentParameter = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                    OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);

                    parameterCollection.Add(idParameter);
                    parameterCollection.Add(binaryContentParameter);
                    parameterCollection.Add(checksumParameter);

                    // Label receives the file name and FileContentID the content ID, through the
                    // parameters named BinaryContent and CheckSum.
                    int rowsAffected = ExecuteDBNonQuery("INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])", parameterCollection, transaction);
                    if (rowsAffected != 1)
                    {
                        throw new Exception();
                    }
                }
                return file.FileNameID;
            }

            #region update input file
            #region save inputContent

            // Keeps the FileContent ID the file had before this call; after the name is repointed
            // it is checked for remaining users.
            int inputID = file.FileContentID;
            // The content is resolved by checksum again, so changed bytes with a new checksum get
            // a new content row, while unchanged bytes keep the old ID.
            file.FileContentID = CheckFileContentInDB(file, transaction);
            if (file.FileContentID == -1)
            {
                file.FileContentID = structureRep.GetNextFreeId("FileContent", transaction);

                string sqlString = "INSERT INTO FileContent (ID, BinaryContent, CheckSum, FileCategory) VALUES ([ID:], [BinaryContent:], [CheckSum:], [FileCategory:])";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter idParameter = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileContentID);
                OleDatabaseCommandParameter binaryContent = new OleDatabaseCommandParameter("BinaryContent", OleDbType.Binary, file.BinaryContent);
                OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.Checksum);
                OleDatabaseCommandParameter fileCategoryParameter = new OleDatabaseCommandParameter("FileCategory", OleDbType.Integer, file.FileCategory);
                parameterCollection.Add(idParameter);
                parameterCollection.Add(binaryContent);
                parameterCollection.Add(checksumParameter);
                parameterCollection.Add(fileCategoryParameter);
                int rowsAffected = ExecuteDBNonQuery(sqlString, parameterCollection, transaction);
                if (rowsAffected != 1)
                {
                    throw new Exception();
                }
            }
            #endregion inputFile
            #region save fileName

            // Keeps the previous FileName ID so links can be moved from it and the old row
            // removed.
            int inputFileName = file.FileNameID;
            file.FileNameID = GetFileNameID(file.FileName, file.FileContentID, transaction);
            // Nothing changed: the same label and checksum resolve to the same name and content
            // rows. For example, FileNameID 12 with FileContentID 5 resolving back to 12 and 5
            // rolls the transaction back and returns -2 instead of a FileName ID, so callers must
            // handle -2.
            if (file.FileNameID == inputFileName && file.FileContentID == inputID)
            {
                RollBackTransaction();
                return -2;
            }
            // Only a label/content pair that does not exist yet creates a FileName row; an
            // existing matching row is reused.
            if (file.FileNameID == -1)
            {
                file.FileNameID = structureRep.GetNextFreeId("FileName", transaction);
                string sqlString = "INSERT INTO FileName (ID, Label, FileContentID) VALUES ([ID:], [BinaryContent:], [CheckSum:])";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter idParameter = new OleDatabaseCommandParameter("ID", OleDbType.Integer, file.FileNameID);
                OleDatabaseCommandParameter binaryContent = new OleDatabaseCommandParameter("BinaryContent", OleDbType.VarWChar, file.FileName);
                OleDatabaseCommandParameter checksumParameter = new OleDatabaseCommandParameter("CheckSum", OleDbType.VarWChar, file.FileContentID);

                parameterCollection.Add(idParameter);
                parameterCollection.Add(binaryContent);
                parameterCollection.Add(checksumParameter);

                int rowsAffected = ExecuteDBNonQuery(sqlString, parameterCollection, transaction);
                if (rowsAffected != 1)
                {
                    throw new Exception();
                }
            }
            #endregion inputFileName

            // Repoints every Link that referenced the old FileName to the resolved one, then
            // deletes the old FileName row. For example, old 12 and new 20: links with ChildID 12
            // become 20, and row 12 is removed. With -1 there was no previous name, so nothing is
            // moved.
            if (inputFileName != -1)
            {
                string sqlString = "UPDATE Link SET ChildID=[NewChildID:] WHERE ChildTableNameID=[ChildTableNameID:] AND ChildID=[ChildID:]";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter newChildIdParameter = new OleDatabaseCommandParameter("NewChildID", OleDbType.Integer, file.FileNameID);
                OleDatabaseCommandParameter childTableNameIdParameter = new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
                OleDatabaseCommandParameter childIdParameter = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, inputFileName);
                parameterCollection.Add(newChildIdParameter);
                parameterCollection.Add(childTableNameIdParameter);
                parameterCollection.Add(childIdParameter);
                // Row counts of the repointing UPDATE and the DELETE are not checked; zero
                // affected rows are accepted.
                ExecuteDBNonQuery(sqlString, parameterCollection, transaction);

                sqlString = "DELETE FileName.* FROM FileName WHERE ID=[OldFileNameID:]";
                parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter oldFileNameIdParameter = new OleDatabaseCommandParameter("OldFileNameID", OleDbType.Integer, inputFileName);
                parameterCollection.Add(oldFileNameIdParameter);
                ExecuteDBNonQuery(sqlString, parameterCollection, transaction);
            }
            // Frees the old content row if no FileName row uses it any more. usedIW starts at 1 so
            // that a missing row counts as still used and nothing is deleted.
            if (inputID != -1)
            {
                int usedIW = 1;

                // The LEFT JOIN keeps content rows without any FileName, and Count(FileName.ID)
                // skips nulls, so such a row reports Used = 0. Content 5 still referenced by one
                // other name reports 1 and stays.
                string sqlString = @"SELECT FileContent.ID, Count(FileName.ID) AS Used FROM FileContent LEFT JOIN FileName ON FileContent.ID = FileName.FileContentID
                    GROUP BY FileContent.ID HAVING FileContent.ID=[FileContentID:]";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, inputID);
                parameterCollection.Add(fileContentIdParameter);

                DataTable test = ExecuteDBQuery(sqlString, parameterCollection, transaction);
                if (test.Rows.Count > 0)
                {
                    usedIW = Convert.ToInt32(test.Rows[0]["Used"]);
                }

                if (usedIW == 0)
                {
                    sqlString = "DELETE FileContent.* FROM FileContent WHERE FileContent.ID=[FileContentID:]";
                    parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, inputID);
                    parameterCollection.Add(fileContentIdParameter);
                    // Exactly one content row must be deleted, otherwise a plain Exception is
                    // thrown.
                    if (ExecuteDBNonQuery(sqlString, parameterCollection, transaction) != 1)
                    {
                        throw new Exception();
                    }
                }
            }
            return file.FileNameID;
            #endregion update file
        }

        /// <summary>
        /// delete a file
        /// </summary>
        /// <param name="fileNameID"></param>
        /// <param name="transaction"></param>
        public void DeleteFile(int fileNameID, bool withTopLinks, bool transaction)
        {
            // Removes one FileName row by its ID (not a node ID) and then deletes its FileContent
            // if nothing else uses it. It stays -1 when the name row does not exist.
            int fileContentId = -1;

            string sqlString = "SELECT FileName.FileContentID FROM FileName WHERE FileName.ID=[FileNameID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameIdParameter = new OleDatabaseCommandParameter("FileNameID", OleDbType.Integer, fileNameID);
            parameterCollection.Add(fileNameIdParameter);
            // The content ID has to be read before the name row is deleted, because afterwards the
            // reference is gone.
            DataTable fileTable = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            if (fileTable.Rows.Count > 0)
            {
                fileContentId = Convert.ToInt32(fileTable.Rows[0]["FileContentID"]);
            }
            // unlink the file from the file name first
            sqlString = "DELETE FileName.* FROM FileName WHERE FileName.ID=[FileNameID:]";
            parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            fileNameIdParameter = new OleDatabaseCommandParameter("FileNameID", OleDbType.Integer, fileNameID);
            parameterCollection.Add(fileNameIdParameter);
            // The affected row count is not checked; an unknown ID deletes nothing.
            ExecuteDBNonQuery(sqlString, parameterCollection, transaction);

            // if option withTopLinks is true also the Links to the File are deleted
            if (withTopLinks)
            {
                // Removes every Link pointing at this FileName, from any node. With withTopLinks
                // false, such links are left pointing at the deleted ID.
                sqlString = "DELETE FROM Link WHERE ChildID=[ChildID:] AND ChildTableNameID=[TableNameID:]";
                parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter childIdParameter = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, fileNameID);
                OleDatabaseCommandParameter tableNameIdParameter = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, (int)StructureEnums.TableNames.FileName);
                parameterCollection.Add(childIdParameter);
                parameterCollection.Add(tableNameIdParameter);
                ExecuteDBNonQuery(sqlString, parameterCollection, transaction);
            }

            // Defaults to 1 so that a content ID of -1, or a row that cannot be found, is never
            // deleted.
            int used = 1;

            // Counts the FileName rows still referencing the content; the LEFT JOIN plus
            // Count(FileName.ID) gives 0 for a content row that nothing refers to any more. For
            // example, one image shared by two names survives the deletion of one of them with
            // Used = 1.
            sqlString = @"SELECT FileContent.ID, Count(FileName.ID) AS Used FROM FileContent LEFT JOIN FileName ON FileContent.ID = FileName.FileContentID
                GROUP BY FileContent.ID HAVING FileContent.ID=[FileContentID:]";
            parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentId);
            parameterCollection.Add(fileContentIdParameter);
            fileTable = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            if (fileTable.Rows.Count > 0)
            {
                used = Convert.ToInt32(fileTable.Rows[0]["Used"]);
            }

            // Deleted only at zero users, and exactly one row must go.
            if (used == 0)
            {
                sqlString = "DELETE FileContent.* FROM FileContent WHERE FileContent.ID=[FileContentID:]";
                parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentId);
                parameterCollection.Add(fileContentIdParameter);
                if (ExecuteDBNonQuery(sqlString, parameterCollection, transaction) != 1)
                {
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// get the image from database
        /// </summary>
        /// <param name="fileContentID"></param>
        /// <param name="transaction"></param>
        public Image GetPicture(int fileContentID, bool transaction)
        {
            // Loads one content row by ID and decodes its bytes as an image.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileContentIdParameter = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentID);
            parameterCollection.Add(fileContentIdParameter);

            DataTable tab = ExecuteDBQuery("SELECT BinaryContent FROM FileContent WHERE ID=[FileContentID:]", parameterCollection, transaction);
            byte[] bContent;
            if (tab.Rows.Count > 0)
            {
                bContent = (byte[])tab.Rows[0]["BinaryContent"];
            }
            else
            {
                // No row with this ID gives null instead of an image.
                return null;
            }
            // The stream stays open for the lifetime of the image, as GDI+ reads from it lazily.
            return Image.FromStream(new MemoryStream(bContent));
        }

        /// <summary>
        /// get the list of all images in database
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public List<Item> GetPictureList(bool transaction)
        {
            // Lists every FileName whose content has the PictureFile category, sorted by label;
            // each Item holds the FileName ID, the label and the FileContent ID.
            List<Item> pictureItems = new List<Item>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileCategoryParameter = new OleDatabaseCommandParameter("FC", OleDbType.Integer, (int)StructureEnums.FileCategories.PictureFile);
            parameterCollection.Add(fileCategoryParameter);

            // A name row shared by nothing and a content row shared by several names both work
            // here: each FileName appears once, and names sharing content repeat the same FCID.
            DataTable tab = ExecuteDBQuery("SELECT [FileName].[Label], [FileName].[ID] AS [FileNameID], [FileContent].[ID] AS [FCID] FROM [FileName] INNER JOIN [FileContent] ON [FileName].[FileContentID] = [FileContent].[ID] WHERE [FileContent].[FileCategory]=[FC:] ORDER BY [FileName].[Label]", parameterCollection, transaction);
            int currentCount = tab.Rows.Count;
            for (int i = 0; i < currentCount; i++)
            {
                int id = Convert.ToInt32(tab.Rows[i]["FileNameID"]);
                string label = (string)tab.Rows[i]["Label"];
                int fileContentId = Convert.ToInt32(tab.Rows[i]["FCID"]);
                Item oItem = new Item(id, label, fileContentId);
                pictureItems.Add(oItem);
            }

            return pictureItems;
        }

        /// <summary>
        /// get a list of files for a specific file category
        /// </summary>
        /// <param name="fileCategory">file category constant</param>
        /// <returns>A list of files</returns>
        public List<Item> GetFileItemList(StructureEnums.FileCategories fileCategory, bool transaction)
        {
            // Same query and Item shape as GetPictureList, with the category passed in, so
            // GetFileItemList(PictureFile, …) returns the same list.
            List<Item> fileItems = new List<Item>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileCategoryParameter = new OleDatabaseCommandParameter("FC", OleDbType.Integer, (int)fileCategory);
            parameterCollection.Add(fileCategoryParameter);

            DataTable tab = ExecuteDBQuery("SELECT [FileName].[Label], [FileName].[ID] AS [FileNameID], [FileContent].[ID] AS [FCID] FROM [FileName] INNER JOIN [FileContent] ON [FileName].[FileContentID] = [FileContent].[ID] WHERE [FileContent].[FileCategory]=[FC:] ORDER BY [FileName].[Label]", parameterCollection, transaction);
            int currentCount = tab.Rows.Count;
            for (int i = 0; i < currentCount; i++)
            {
                // Item carries the FileName ID, not a node ID, matching what DeleteFile and
                // SaveFileWithoutNode expect.
                int id = Convert.ToInt32(tab.Rows[i]["FileNameID"]);
                string label = (string)tab.Rows[i]["Label"];
                int fileContentId = Convert.ToInt32(tab.Rows[i]["FCID"]);
                Item oItem = new Item(id, label, fileContentId);
                fileItems.Add(oItem);
            }
            return fileItems;
        }

        #endregion DeleteFile

        /// <summary>
        /// saves the reduced image file content in the database
        /// </summary>
        /// <param name="fileId">id of the original image node</param>
        /// <param name="binaryContent">byte array of the reduced image file</param>
        public void SaveReducedImageFileContent(int fileId, byte[] binaryContent, bool transaction)
        {
            // fileId is looked up as a FileName ID in the query below; its FileContent ID then
            // decides which content row receives the reduced bytes.
            int fileContentId = -1;
            string sqlString = "SELECT FileName.FileContentID FROM FileName WHERE FileName.ID=[FileNameID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameterCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter fileNameIdParameter = new OleDatabaseCommandParameter("FileNameID", OleDbType.Integer, fileId);
            parameterCollection.Add(fileNameIdParameter);
            DataTable fileTable = ExecuteDBQuery(sqlString, parameterCollection, transaction);
            if (fileTable.Rows.Count > 0)
            {
                fileContentId = Convert.ToInt32(fileTable.Rows[0]["FileContentID"]);
            }
            // If no FileName row matches, the ID stays -1 and nothing is written, without an
            // error. Because content rows are shared by checksum, every FileName pointing at this
            // content sees the same reduced bytes afterwards.
            if (fileContentId > 0)
            {
                // save reduced image content
                sqlString = "UPDATE FileContent SET ReducedImageFileContent=[ReducedContent:] WHERE ID=[FileContentID:]";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> pc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter contentP = new OleDatabaseCommandParameter("ReducedContent", OleDbType.Binary, binaryContent);
                OleDatabaseCommandParameter idP = new OleDatabaseCommandParameter("FileContentID", OleDbType.Integer, fileContentId);
                pc.Add(contentP);
                pc.Add(idP);
                // The UPDATE must touch exactly one row, otherwise a plain Exception is thrown.
                if (ExecuteDBNonQuery(sqlString, pc, transaction) != 1)
                {
                    throw new Exception();
                }
            }
        }
    }
}
