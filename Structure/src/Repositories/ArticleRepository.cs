/*
 * Reads and writes articles stored as Node rows with linked Article, _ArticleStatus, information
 * and language-dependent rows, plus geometries, mountings, files, groups, design categories and
 * regions. Statements go through the inherited ExecuteDBQuery and ExecuteDBNonQuery, with [Name:]
 * placeholders filled from parameter collections. Saving or loading a whole luminaire hands parts
 * to other repositories taken from Locator, and these share one RepositoryStorage. Its TempIdTable
 * gathers geometry parent references that are resolved after the geometries are written or read.
 * Its flags are switched on around a GetSimpleLuminaire call and reset in finally blocks. Status
 * values are bit masks, and several table queries filter rows in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Landeno.Data.OleDatabases;
using StructureEnums;
using ToolLicensePublicLegacyDll;
using ToolSettingsAccessLegacy;

namespace Structure.Repositories
{
    /// <summary>
    /// Has no fields of its own. Every statement runs through the DataRepository base built from
    /// the DBI given to the constructor, and each method resolves the other repositories it needs
    /// from Locator instead of keeping them as members.
    /// </summary>
    internal class ArticleRepository : DataRepository
    {
        #region constructors

        /// <summary>
        /// Hands the DBI to DataRepository, which executes every query and non-query this class
        /// issues.
        /// </summary>
        public ArticleRepository(DBI dbi)
            : base(dbi)
        {
        }

        #endregion

        /// <summary>
        /// Returns true when no Article row has exactly this InternalIdentifier, so true means the
        /// identifier is still free and one or more matches give false. In every parameterised
        /// statement in this class, the collection lists its parameters in the same order as their
        /// placeholders appear in the SQL text.
        /// </summary>
        public bool CheckIdentifier(string identifier, bool transaction)
        {
            var parametersIdentifier = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("Identifier", OleDbType.WChar, identifier),
                };

            DataTable dtIdentifier = ExecuteDBQuery("SELECT Article.InternalIdentifier FROM Article " +
                                                      "WHERE Article.InternalIdentifier=[Identifier:]", parametersIdentifier, transaction);
            return dtIdentifier.Rows.Count <= 0;
        }

        /// <summary>
        /// Returns the Article.ID of the first row with this InternalIdentifier, or -1 when there
        /// is none. The query has no ORDER BY, so when two rows share an identifier the database
        /// decides which ID comes back.
        /// </summary>
        public int GetArticleIDByIdentifier(string identifier, bool transaction)
        {
            var parametersIdentifier = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("Identifier", OleDbType.WChar, identifier),
                };

            DataTable dtIdentifier = ExecuteDBQuery("SELECT Article.ID FROM Article " +
                                                      "WHERE Article.InternalIdentifier=[Identifier:]",
                                                      parametersIdentifier, transaction);
            if (dtIdentifier.Rows.Count > 0)
                return Convert.ToInt32(dtIdentifier.Rows[0]["ID"]);
            return -1;
        }

        /// <summary>
        /// Builds Items from rows that join a node's language-dependent entry to its linked Article
        /// row and its _ArticleStatus row. The rows are limited to the given language, info type 2,
        /// the Article child table and the Article node type, and only entries whose defined flag
        /// is 1 are kept. The loop below then filters the rows on their status bits.
        /// </summary>
        public List<Item> GetArticleDescriptionList(int langID, bool transaction)
        {
            var result = new List<Item>();

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID),
                    new OleDatabaseCommandParameter("LangDepInfoType", OleDbType.Integer, 2),
                    new OleDatabaseCommandParameter("TableName", OleDbType.Integer, (int)StructureEnums.TableNames.Article),
                    new OleDatabaseCommandParameter("NodeType", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article)
                };
            DataTable dtDescriptions = ExecuteDBQuery(@"SELECT LanguageDependentInfo.Content, Article.InternalIdentifier, [_ArticleStatus].ArticleStatusID
            FROM _ArticleStatus INNER JOIN ((Link INNER JOIN ((LanguageDependentInfoLink INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON Link.ParentID = Node.ID) INNER JOIN Article ON Link.ChildID = Article.ID) ON [_ArticleStatus].ArticleID = Node.ID
            WHERE LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoType:] AND Link.ChildTableNameID=[TableName:] AND Node.NodeTypeID=[NodeType:]",
                                                      parameters, transaction);

            for (int dtLineCount = dtDescriptions.Rows.Count, dtLines = 0; dtLines < dtLineCount; dtLines++)
            {
                // A row is kept when its status is NULL or does not have the bit with value 16
                // set. For example, status 17 (16 + 1) is dropped, while status 3 and a NULL
                // status are kept. Convert.ToUInt64 lets the mask work on the full 64-bit value.
                if (dtDescriptions.Rows[dtLines]["ArticleStatusID"] == DBNull.Value || (Convert.ToUInt64(dtDescriptions.Rows[dtLines]["ArticleStatusID"]) & 16UL) != 16UL)
                {
                    // itemID is the row's position in this query result, starting at 0, and is not
                    // a node or Article ID. Skipped rows leave gaps, so keeping rows 0 and 2 gives
                    // IDs 0 and 2.
                    int itemID = dtLines;
                    // The identifier becomes the Item's description and the language-dependent
                    // Content becomes its item description. Either string cast throws if its
                    // column is NULL.
                    string description = (string)dtDescriptions.Rows[dtLines]["InternalIdentifier"];
                    string itemDescription = (string)dtDescriptions.Rows[dtLines]["Content"];
                    result.Add(new Item(itemID, description, itemDescription));
                }
            }
            return result;
        }

        /// <summary>
        /// Looks for a LuminaireTypeInformation row that matches MountingType, LumDistType and
        /// Shape3D together and returns its ID, or -1 when no row matches. With several matches,
        /// the first row the database returns is used.
        /// </summary>
        public int GetLuminaireInfoID(int mountingTypeId, int shape3dId, int lumDistTypeId, bool transaction)
        {
            int returnValue = -1;
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("MountingTypeID", OleDbType.Integer, mountingTypeId),
                    new OleDatabaseCommandParameter("LumDistTypeID", OleDbType.Integer, lumDistTypeId),
                    new OleDatabaseCommandParameter("Shape3DID", OleDbType.Integer, shape3dId)
                };
            DataTable dtLuminaire = ExecuteDBQuery(@"SELECT ID FROM LuminaireTypeInformation 
            WHERE MountingType=[MountingTypeID:] AND LumDistType=[LumDistTypeID:] AND Shape3D=[Shape3DID:]",
                                                      parameters, transaction);

            if (dtLuminaire.Rows.Count > 0)
            {
                returnValue = Convert.ToInt32(dtLuminaire.Rows[0]["ID"]);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns ArticleNodeID, InternalIdentifier, Content and ArticleNumber for nodes of the
        /// Article node type, with no in-memory filtering. Content comes from language-dependent
        /// info type 0 and ArticleNumber from ArticleNumberInfo, both in language 0 with the
        /// defined flag set. These conditions sit in the WHERE clause on outer-joined tables, so a
        /// node lacking either entry drops out instead of appearing with NULLs.
        /// </summary>
        public DataTable GetLuminaireTable(bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article),
                    new OleDatabaseCommandParameter("LangDepInfoTypeID", OleDbType.Integer, 0),
                    new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", OleDbType.Integer, (int)StructureEnums.LanguageDependentInformationTypes.ArticleNumberInfo)
                };
            DataTable dt = ExecuteDBQuery(@"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.[Content], LanguageDependentInfoNum.[Content] AS ArticleNumber
            FROM ((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.LandenoDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]",
                                                parameters, transaction);
            return dt;
        }

        /// <summary>
        /// Uses the same query and parameters as the parameterless overload, narrowed by an IN list
        /// of node IDs appended to the SQL text. The list is written from ints, so that text holds
        /// only digits, minus signs, commas, spaces and parentheses.
        /// </summary>
        public DataTable GetLuminaireTable(List<int> articleNodeIDs, bool transaction)
        {
            // An empty list would give an empty IN ( ), so -1 is appended to keep at least one
            // value. The entry goes into the list the caller passed, which still holds it after
            // the call.
            if (articleNodeIDs.Count == 0)
            {
                articleNodeIDs.Add(-1);
            }
            var sb = new StringBuilder("( ");
            foreach (int node in articleNodeIDs)
            {
                sb.Append(node.ToString() + ", ");
            }
            string nodeList = sb.ToString();
            // Trims the separator left after the last value. For [5, 9] the builder holds "( 5, 9,
            // ", trimming gives "( 5, 9", and the next line closes it to "( 5, 9 )".
            nodeList = nodeList.TrimEnd(',',' ');
            nodeList += " )";
            string selectStatement = @"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.[Content], LanguageDependentInfoNum.[Content] AS ArticleNumber
            FROM ((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.LandenoDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:] AND Node.ID IN " + nodeList;
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int) StructureEnums.NodeTypeEnum.Article),
                    new OleDatabaseCommandParameter("LangDepInfoTypeID", OleDbType.Integer, 0),
                    new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", OleDbType.Integer, (int) StructureEnums.LanguageDependentInformationTypes.ArticleNumberInfo)
                };
            return ExecuteDBQuery(selectStatement, parameters, transaction);
        }

        /// <summary>
        /// Finds nodes of type 0 that have no linked information of type 25 and gives each one a
        /// new entry. Both lookups run with the transaction flag off, and only the writes run
        /// inside a transaction. Returns TracingStoppedWithoutErrors when nothing is missing and
        /// FunctionCompleted after a committed write; any exception rolls back this call's writes
        /// and is rethrown.
        /// </summary>
        public LoggingEvent SetMissingArticleUpdateGuids()
        {
            LoggingEvent result = LoggingEvent.TracingStoppedWithoutErrors;

            IEnumerable<int> allArticleIds = GetAllArticleIds(false);
            IEnumerable<int> articleIdsWithUpdateGuid = GetArticleIdsWithUpdateGuid(false);

            // Except yields the distinct IDs of the first sequence that are absent from the
            // second, so a node listed twice by the second query does no harm. For example, all
            // IDs {1, 2, 3} with {2} already covered leave [1, 3].
            List<int> nodeIdsWithoutUpdateGuid = allArticleIds.Except(articleIdsWithUpdateGuid).ToList();

            if (nodeIdsWithoutUpdateGuid.Any())
            {
                BeginTransaction();

                try
                {
                    AddUpdateGuidsToNodeIds(nodeIdsWithoutUpdateGuid, true);

                    EndTransaction();
                    result = LoggingEvent.FunctionCompleted;
                }
                catch
                {
                    RollBackTransaction();
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// For each node ID, creates an information object through
        /// StructureRepository.CreateUpdateGuid, saves it and links the node to it. A failed save
        /// throws and ends the loop, leaving the caller's catch to roll back the entries already
        /// made in this call. A null sequence returns before any work.
        /// </summary>
        private void AddUpdateGuidsToNodeIds(IEnumerable<int> nodeIdsWithoutUpdateGuid, bool useTransaction)
        {
            var structRepo = Locator.Resolve<StructureRepository>();

            if (nodeIdsWithoutUpdateGuid == null)
            {
                return;
            }

            foreach (int id in nodeIdsWithoutUpdateGuid)
            {
                Information updateGuidInfo = structRepo.CreateUpdateGuid(useTransaction);
                if (!structRepo.SaveInformation(updateGuidInfo, useTransaction))
                {
                    throw new Exception("Failed to save new UpdateGUID.");
                }
                // The link uses the ID the information object holds once SaveInformation has
                // reported success, with the node as parent and the Information table as child.
                structRepo.CreateLink(id, TableNames.Node, updateGuidInfo.ID, TableNames.Information);
            }
        }

        /// <summary>
        /// Returns node IDs as a materialised list. A node with more than one matching information
        /// entry appears once per match, which the Except in SetMissingArticleUpdateGuids absorbs.
        /// </summary>
        private IEnumerable<int> GetArticleIdsWithUpdateGuid(bool useTransaction)
        {
            List<int> result = new List<int>();

            // Collects article nodes that already have a LandenoDefined update-identifier information
            // linked. The result is compared against GetAllArticleIds.
            string sql = "SELECT Node.ID FROM Node INNER JOIN (Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID) ON Node.ID = InformationLink.ParentID WHERE (((Information.[LandenoDefined])=1) AND ((Information.[InformationTypeID])=25) AND ((Node.[NodeTypeID])=0));";

            // The using block disposes the DataTable once its first column, Node.ID, has been
            // copied into the list.
            using (DataTable idTable = base.ExecuteDBQuery(sql, null, useTransaction))
            {
                foreach (DataRow row in idTable.Rows)
                {
                    result.Add(Convert.ToInt32(row[0]));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the ID of every Node row whose NodeTypeID is 0, as a list that
        /// SetMissingArticleUpdateGuids reads with the transaction flag off.
        /// </summary>
        private IEnumerable<int> GetAllArticleIds(bool useTransaction)
        {
            List<int> result = new List<int>();

            using (DataTable idTable = ExecuteDBQuery("SELECT ID FROM Node WHERE NodeTypeID=0", null, useTransaction))
            {
                foreach (DataRow row in idTable.Rows)
                {
                    result.Add(Convert.ToInt32(row[0]));
                }
            }

            return result;
        }

        /// <summary>
        /// Writes a whole luminaire and returns its node ID. With newNode true, it creates the node
        /// and all its rows and links from scratch. With newNode false, it rewrites the existing
        /// node's status, information, Article row and links. Each branch runs its writes in one
        /// transaction and, on any exception, rolls back and rethrows. Lamps with absolute
        /// photometry are saved before that transaction is opened.
        /// </summary>
        public int SaveSimpleLuminaire(Article luminaire, bool newNode)
        {
            var reposStorage = Locator.Resolve<RepositoryStorage>();
            var lampRepostitory = Locator.Resolve<LampRepository>();
            var structureRepository = Locator.Resolve<StructureRepository>();
            var lumSearchRepository = Locator.Resolve<LumSearchRepository>();
            var mountingRepository = Locator.Resolve<MountingRepository>();
            var geometryRepository = Locator.Resolve<GeometryRepository>();
            var filesRepository = Locator.Resolve<FileRepository>();
            var groupsRepository = Locator.Resolve<GroupRepository>();
            var designCategoryRepository = Locator.Resolve<DesignCategoryRepository>();

            // TempIdTable starts empty for this save. This method only reads it, so any
            // geometry-to-parent entries found by the parent-reference blocks come from the
            // repository calls made in between, such as the geometry saves.
            reposStorage.TempIdTable = new Dictionary<Geometry, object>();

            // A null or empty UpdateGUID is replaced on the luminaire object before any repository
            // call receives it.
            if (string.IsNullOrEmpty(luminaire.UpdateGUID))
            {
                luminaire.UpdateGUID = Guid.NewGuid().ToString();
            }

            // Only lamps whose LampData reports absolute photometry are saved. The second argument
            // is true when the lamp's ID is -1, meaning it has no stored row yet. These calls come
            // before BeginTransaction below.
            foreach (LampGeometry lamp in luminaire.GetLamps().Where(lampGeometry => lampGeometry.LampData.IsAbsolutePhotometry))
            {
                lampRepostitory.SaveLamp(lamp, (lamp.ID == -1));
            }

            if (newNode)
            {
                BeginTransaction();

                try
                {
                    // When a new node is created from an article whose ARTICLEUGUID information is
                    // already stored, the content gets a fresh GUID so the two articles do not share
                    // it. If the check returns -1, the content is kept. Only the first LandenoDefined
                    // ARTICLEUGUID entry is looked at.
                    foreach (Information curInfo in luminaire.Infos)
                    {
                        if (curInfo.LandenoDefined == 1 && curInfo.InformationTypeID == (int)StructureEnums.InformationTypes.ARTICLEUGUID)
                        {
                            if (structureRepository.CheckInformationInDB(curInfo, true) == -1)
                            {
                                break;
                            }
                            curInfo.Content = Guid.NewGuid().ToString();
                            break;
                        }
                    }

                    // CreateNewNode receives the Article table, the Article node type and an empty
                    // string. Its result is copied to luminaire.ID even when it is -1; in that
                    // case the throw after this block leads to a rollback.
                    int newNodeID = structureRepository.CreateNewNode((int)StructureEnums.TableNames.Article, (int)NodeTypeEnum.Article, string.Empty, true);
                    luminaire.ID = newNodeID;
                    if (newNodeID != -1)
                    {
                        // Writes the status first, then hooks the node under GlobalIDs.RootID,
                        // then saves the information lists, language-dependent lists and search
                        // applications, which all see the new luminaire.ID.
                        SaveArticleStatus(newNodeID, luminaire.Status, true);
                        structureRepository.CreateLinkIfNotExists((int)StructureEnums.GlobalIDs.RootID, TableNames.Node, newNodeID, TableNames.Node);
                        structureRepository.SaveInformationList(luminaire, true);
                        structureRepository.SaveLangDepInfoList(luminaire, true);
                        lumSearchRepository.SaveLUMsearchApplicationForArticle(luminaire, true);

                        //Groups
                        foreach (Group luminaireGroup in luminaire.Groups)
                        {
                            // Only groups marked LinkOnly are accepted; they get a node link and
                            // are not themselves written. Any other group throws, which rolls back
                            // the whole new article. GetSimpleLuminaire sets LinkOnly on each
                            // group it loads, so an article read that way passes here.
                            if (luminaireGroup.LinkOnly)
                            {
                                structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, luminaireGroup.ID, TableNames.Node);
                            }
                            else
                            {
                                throw new Exception("Groups should not be saved while luminaire is saved. Groups should be linked");
                            }
                        }

                        //Design Criteria
                        foreach (DesignCategory designCategory in luminaire.DesignCategories)
                        {
                            // Design categories follow the same rule: each must be LinkOnly, which
                            // GetSimpleLuminaire sets on every category it loads, and anything
                            // else throws and rolls back.
                            if (designCategory.LinkOnly)
                            {
                                structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, designCategory.ID, TableNames.Node);
                            }
                            else
                            {
                                throw new Exception("Design criteria should not be saved while luminaire is saved. Design criteria should be linked");
                            }
                        }

                    
                        // Setting -1 makes the following block run for every new node. A new node
                        // therefore gets a fresh Article row from GetNextFreeId instead of sharing
                        // the row whose ID the object arrived with.
                        luminaire.ArticleInfoID = -1;
                        if (luminaire.ArticleInfoID == -1)
                        // This is the article-info which might be connected to the article node via link.
                        {
                            int newArticleID = structureRepository.GetNextFreeId("Article", true);
                            luminaire.ArticleInfoID = newArticleID;
                            // Both timestamps are sent as text produced by
                            // GetDateTimeAsOleCompatibleString, typed as DBTimeStamp.
                            string sqlInsertFormat = "INSERT INTO Article (ID, InternalIdentifier, [TimeStamp], Manufacturer, LastModified) VALUES ([ID:], [InternalIdentifier:], [TimeStamp:], [Manufacturer:], [LastModified:])";
                            var insertQueryParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                {
                                    new OleDatabaseCommandParameter("ID", OleDbType.Integer, newArticleID),
                                    new OleDatabaseCommandParameter("InternalIdentifier", OleDbType.WChar, luminaire.InternalIdentifier),
                                    new OleDatabaseCommandParameter("TimeStamp", OleDbType.DBTimeStamp, GetDateTimeAsOleCompatibleString(luminaire.TimeStamp)),
                                    new OleDatabaseCommandParameter("Manufacturer", OleDbType.WChar, luminaire.Manufacturer),
                                    new OleDatabaseCommandParameter("LastModified", OleDbType.DBTimeStamp, GetDateTimeAsOleCompatibleString(luminaire.LastModified))
                                };

                            // The insert must report exactly one affected row. Any other count
                            // throws, and the catch rolls back the node and everything written so
                            // far.
                            if (ExecuteDBNonQuery(sqlInsertFormat, insertQueryParams, true) != 1)
                            {
                                throw new Exception(
                                    "Save Article-Information failed");
                            }

                            // The link names TableNames.Article as its child table, which is the
                            // condition GetSimpleLuminaire and GetLdcInformation use to find this
                            // row again.
                            structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, newArticleID,
                                                         TableNames.Article);
                        }

                        // Mounting and optional-mounting nodes are saved through
                        // MountingRepository, and the node IDs it returns are linked under the
                        // article. A null node is skipped.
                        if (luminaire.MountingNode != null)
                        {
                            int newMountingNodeID = mountingRepository.SaveMounting(luminaire.MountingNode, true);
                            structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, newMountingNodeID, TableNames.Node);
                        }
                        if (luminaire.MountingOptionalsNode != null)
                        {
                            int newMountingOptionalsNodeID = mountingRepository.SaveMountingOptionals(luminaire.MountingOptionalsNode, true);
                            structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, newMountingOptionalsNodeID, TableNames.Node);
                        }

                        // A LinkOnly geometry keeps its current ID and is only linked. Other
                        // geometries are saved and linked under the ID SaveGeometry returns. If
                        // either source gives -1, no link is made.
                        foreach (Geometry curGeo in luminaire.Geometries)
                        {
                            int geoID = curGeo.ID;
                            if (!curGeo.LinkOnly)
                            {
                                geoID = geometryRepository.SaveGeometry(curGeo, true);
                            }
                            if (geoID != -1)
                            {
                                structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, geoID, TableNames.Node);
                            }
                        }

                        // Geometry combinations are saved each time, with no LinkOnly distinction,
                        // and linked under the ID that SaveGeometryCombi returns.
                        foreach (GeometryCombi curGeoCombi in luminaire.GeometryCombis)
                        {
                            int geoCombiID = geometryRepository.SaveGeometryCombi(curGeoCombi, true);
                            structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, geoCombiID, TableNames.Node);
                        }

                        // Each file's ID is set to -1 before SaveFile, and the ID SaveFile returns
                        // is the one that gets linked. The update branch passes the whole list to
                        // SaveFileList instead.
                        foreach (File curFile in luminaire.Files)
                        {
                            curFile.ID = -1;
                            int newFileID = filesRepository.SaveFile(curFile, true);
                            structureRepository.CreateLinkIfNotExists(newNodeID, TableNames.Node, newFileID, TableNames.Node);
                        }

                        #region Save Geometry Parent References

                        // Resolves the parent references collected during the geometry saves. Here
                        // a TempIdTable value that is a Geometry is the parent object, whose ID is
                        // its saved one by this point. While loading, GetSimpleLuminaire and
                        // GetLdcInformation store int parent IDs in the same table, and the type
                        // check passes over those. A parent whose ID is still -1 throws.
                        foreach (Geometry geo in reposStorage.TempIdTable.Keys)
                        {
                            if (reposStorage.TempIdTable[geo] != null && reposStorage.TempIdTable[geo] is Geometry)
                            {
                                var parentGeo = (Geometry) reposStorage.TempIdTable[geo];
                                int parentID = parentGeo.ID;
                                if (parentID == -1)
                                {
                                    throw new NotSupportedException("ParentID must not be -1");
                                }

                                // Reads the geometry's information list back from the database
                                // under its saved ID. Its defined GEOMETRYTEMP entry then gets the
                                // parent's ID as NumericContent; for example, a parent saved as
                                // 812 gives NumericContent 812.
                                List<Information> infos = structureRepository.GetInformationList(geo.ID, true);
                                bool parentRefInfoFound = false;
                                for (int i = 0; i < infos.Count; i++)
                                {
                                    if (infos[i].InformationTypeID == (int)InformationTypes.GEOMETRYTEMP &&
                                        infos[i].LandenoDefined == 1)
                                    {
                                            // Setting the ID to -1 makes the existing parent-reference
                                            // info be written as a new record when the list is saved
                                            // again below. Only the first LandenoDefined GEOMETRYTEMP
                                            // entry is reused and the loop stops there.
                                            infos[i].ID = -1;
                                            infos[i].NumericContent = parentID;
                                            parentRefInfoFound = true;
                                            break;
                                    }
                                }

                                // When there is no such entry, a new defined GEOMETRYTEMP
                                // information with empty Content and the parent ID as
                                // NumericContent is appended to the list.
                                if (!parentRefInfoFound)
                                {
                                    var info = new Information
                                                   {
                                                       ID = -1,
                                                       LandenoDefined = 1,
                                                       Content = string.Empty,
                                                       InformationTypeID = (int)InformationTypes.GEOMETRYTEMP,
                                                       NumericContent = parentID
                                                   };
                                    infos.Add(info);
                                }

                                // All information links of the geometry are deleted before the
                                // list is saved again, so the rewritten list replaces the old
                                // links instead of adding to them.
                                geo.Infos = infos;
                                structureRepository.DeleteAllInfoLinks(geo.ID, true);
                                structureRepository.SaveInformationList(geo, true);
                            }
                        }

                        #endregion

                        //Save Regions
                        SaveAssignedRegions(newNodeID, luminaire.Regions);
                    
                        // Commits only after every part, including parent references and regions,
                        // has been written. The return that follows is still inside the try.
                        EndTransaction();

                        return newNodeID;
                    }
                    // Reached only when CreateNewNode returned -1. The throw lands in the catch
                    // below, which rolls back.
                    throw new Exception("Article-Node-Creation failed");
                }
                catch
                {
                    RollBackTransaction();
                    throw;
                }
            }
            else
            {
                // The update branch needs a non-negative node ID. A negative ID throws before
                // BeginTransaction, so there is nothing to roll back.
                if (luminaire.ID < 0)
                {
                    throw new Exception("Update failed: Invalid node id " + luminaire.ID);
                } 
                BeginTransaction();
                           
                try
                {
                    // Updates or inserts the status, then sets LastModified on the Article row
                    // named by ArticleInfoID to the current UTC time. The affected-row count of
                    // that statement is not checked, so an ArticleInfoID with no row changes
                    // nothing at this step.
                    SaveArticleStatus(luminaire.ID, luminaire.Status, true);
                    UpdateArticleLastModified(luminaire.ArticleInfoID, true);

                    // Information and language-dependent links are deleted before the lists are
                    // saved again. Entries dropped from the object therefore leave the node
                    // instead of staying linked beside the new ones.
                    structureRepository.DeleteAllInfoLinks(luminaire.ID, true);
                    structureRepository.DeleteAllLangDepInfoLinks(luminaire.ID, true);
                    structureRepository.SaveInformationList(luminaire, true);
                    structureRepository.SaveLangDepInfoList(luminaire, true);

                    // Group, design-category and node links are deleted here, so the links made
                    // further down in this branch come from the object's current lists and
                    // mountings.
                    groupsRepository.DeleteAllGroupLinks(luminaire.ID, true);

                    designCategoryRepository.DeleteAllDesignCategorieLinks(luminaire.ID, true);

                    structureRepository.DeleteAllNodeLinks(luminaire.ID, true);

                    lumSearchRepository.SaveLUMsearchApplicationForArticle(luminaire, true);

                    #region Save Groups
                    // Uses the same LinkOnly rule as the new-node branch: linked groups are
                    // re-linked, and anything else throws and rolls back the update.
                    foreach (Group article in luminaire.Groups)
                    {
                        if (article.LinkOnly)
                        {
                            structureRepository.CreateLinkIfNotExists(luminaire.ID, TableNames.Node, article.ID, TableNames.Node);
                        }
                        else
                        {
                            throw new Exception("Groups should not be saved while luminaire is saved. Groups should be linked");
                        }
                    }
                    #endregion

                    #region Save Design Criteria
                    foreach (DesignCategory designCategory in luminaire.DesignCategories)
                    {
                        if (designCategory.LinkOnly)
                        {
                            structureRepository.CreateLinkIfNotExists(luminaire.ID, TableNames.Node, designCategory.ID, TableNames.Node);
                        }
                        else
                        {
                            throw new Exception("Design criteria should not be saved while luminaire is saved. Design criteria should be linked");
                        }
                    }
                    #endregion
                  
                    // With ArticleInfoID at -1, the node's existing link to an Article row is
                    // removed by child type. A new row is then inserted and linked, with the
                    // identifier passed through Helper.ShortenString with a limit of 255.
                    if (luminaire.ArticleInfoID == -1)
                    {
                        structureRepository.DeleteLinkByChildType(luminaire.ID, (int)TableNames.Article, true);

                        int newArticleID = structureRepository.GetNextFreeId("Article", true);
                        luminaire.ArticleInfoID = newArticleID;
                        var insertQueryParams = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                            {
                                new OleDatabaseCommandParameter("ID", OleDbType.Integer, newArticleID),
                                new OleDatabaseCommandParameter("InternalIdentifier", OleDbType.WChar, Helper.ShortenString(luminaire.InternalIdentifier, 255)),
                                new OleDatabaseCommandParameter("TimeStamp", OleDbType.DBTimeStamp, GetDateTimeAsOleCompatibleString(luminaire.TimeStamp)),
                                new OleDatabaseCommandParameter("Manufacturer", OleDbType.WChar, luminaire.Manufacturer),
                                new OleDatabaseCommandParameter("LastModified", OleDbType.DBTimeStamp, GetDateTimeAsOleCompatibleString(luminaire.LastModified))
                            };
                        const string SQLInsertFormat = "INSERT INTO Article (ID, InternalIdentifier, [TimeStamp], Manufacturer, LastModified) VALUES ([ID:], [InternalIdentifier:], [TimeStamp:], [Manufacturer:], [LastModified:])";

                        if (ExecuteDBNonQuery(SQLInsertFormat, insertQueryParams, true) != 1)
                        {
                            throw new Exception(
                                "Save Article-Information failed");
                        }

                        structureRepository.CreateLinkIfNotExists(luminaire.ID, TableNames.Node, newArticleID, TableNames.Article);
                    }
                    else
                    {
                        // An existing Article row gets only InternalIdentifier and Manufacturer
                        // rewritten, and its TimeStamp is left as stored. The update must hit
                        // exactly one row, so an ArticleInfoID with no row throws and rolls back.
                        var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                             {
                                                 new OleDatabaseCommandParameter("InternalIdentifier", OleDbType.WChar, Helper.ShortenString(luminaire.InternalIdentifier, 255)),
                                                 new OleDatabaseCommandParameter("Manufacturer", OleDbType.WChar, luminaire.Manufacturer),
                                                 new OleDatabaseCommandParameter("ID", OleDbType.Integer, luminaire.ArticleInfoID)
                                             };
                        const string SQLUpdateFormat = "UPDATE Article SET InternalIdentifier=[InternalIdentifier:], Manufacturer=[Manufacturer:] WHERE ID=[ID:]";

                        if (ExecuteDBNonQuery(SQLUpdateFormat, parameters, true) != 1)
                        {
                            throw new Exception(
                                "Update Article-Information failed");
                        }
                    }

                    // Mountings are saved and linked as in the new-node branch, re-creating links
                    // for the IDs returned after the node links were deleted above.
                    if (luminaire.MountingNode != null)
                    {
                        int newMountingNodeID = mountingRepository.SaveMounting(luminaire.MountingNode, true)
                        ;
                        structureRepository.CreateLinkIfNotExists(luminaire.ID, TableNames.Node, newMountingNodeID, TableNames.Node);
                    }
                    if (luminaire.MountingOptionalsNode != null)
                    {
                        int newMountingOptionalsNodeID = mountingRepository.SaveMountingOptionals(luminaire.MountingOptionalsNode, true);
                        structureRepository.CreateLinkIfNotExists(luminaire.ID, TableNames.Node, newMountingOptionalsNodeID, TableNames.Node);
                    }

                    // Geometry handling matches the new-node branch: a LinkOnly geometry keeps its
                    // ID, others are saved, and -1 skips the link.
                    foreach (Geometry curGeo in luminaire.Geometries)
                    {
                        int geoID = curGeo.ID;
                        if (!curGeo.LinkOnly)
                        {
                            geoID = geometryRepository.SaveGeometry(curGeo, true);
                        }
                    
                        if (geoID != -1)
                        {
                            structureRepository.CreateLinkIfNotExists(luminaire.ID, TableNames.Node, geoID, TableNames.Node);
                        }
                    }

                    foreach (GeometryCombi curGeoCombi in luminaire.GeometryCombis)
                    {
                        int geoCombiID = geometryRepository.SaveGeometryCombi(curGeoCombi, true);
                        structureRepository.CreateLinkIfNotExists(luminaire.ID, TableNames.Node, geoCombiID, TableNames.Node);
                    }

                    // Files go through SaveFileList with the node ID, rather than being saved one
                    // by one with reset IDs as in the new-node branch.
                    filesRepository.SaveFileList(luminaire.ID, luminaire.Files, true);

                    #region Save Geometry Parent References

                    // Runs the same parent-reference pass as the new-node branch, over the entries
                    // the geometry saves of this update placed in TempIdTable.
                    foreach (Geometry geo in reposStorage.TempIdTable.Keys)
                    {
                        if (reposStorage.TempIdTable[geo] != null && reposStorage.TempIdTable[geo] is Geometry)
                        {
                            var parentGeo = (Geometry) reposStorage.TempIdTable[geo];
                            int parentID = parentGeo.ID;
                            if (parentID == -1)
                            {
                                throw new NotSupportedException("ParentID must not be -1");
                            }

                            List<Information> infos = structureRepository.GetInformationList(geo.ID, true);
                            bool parentRefInfoFound = false;
                            for (int i = 0; i < infos.Count; i++)
                            {
                                if (infos[i].InformationTypeID == (int) InformationTypes.GEOMETRYTEMP &&
                                    infos[i].LandenoDefined == 1)
                                {
                                    infos[i].ID = -1;
                                    infos[i].NumericContent = parentID;
                                    parentRefInfoFound = true;
                                    break;
                                }
                            }

                            if (!parentRefInfoFound)
                            {
                                var info = new Information
                                               {
                                                   ID = -1,
                                                   LandenoDefined = 1,
                                                   InformationTypeID = (int)InformationTypes.GEOMETRYTEMP,
                                                   Content = string.Empty,
                                                   NumericContent = parentID
                                               };
                                infos.Add(info);
                            }

                            geo.Infos = infos;
                            structureRepository.DeleteAllInfoLinks(geo.ID, true);
                            structureRepository.SaveInformationList(geo, true);
                        }
                    }

                    #endregion

                    //Save Regions
                    ClearAssignedRegions(luminaire.ID, true);
                    // ClearAssignedRegions deletes the node's links to region-type children before
                    // the current Regions are linked, so a region removed from the list loses its
                    // link.
                    SaveAssignedRegions(luminaire.ID, luminaire.Regions);
                
                    EndTransaction();

                    return luminaire.ID;
                }
                catch
                {
                    RollBackTransaction();
                    throw;
                }
            }
        }  

        /// <summary>
        /// Formats a DateTime as year-month-day with 24-hour time to the second, for the
        /// DBTimeStamp parameters of the Article inserts. Fractions of a second are dropped, and
        /// DateTime.Kind is ignored, so the value is written as given without any time-zone
        /// conversion.
        /// </summary>
        private string GetDateTimeAsOleCompatibleString (DateTime date)
		{
            return date.ToString("yyyy-MM-dd HH:mm:ss");
		}

        /// <summary>
        /// Deletes the article node's links to child nodes of the Region node type, passing the
        /// transaction flag through.
        /// </summary>
        private void ClearAssignedRegions(int articleId, bool transaction)
        {
            var structureRepo = Locator.Resolve<StructureRepository>();

            structureRepo.DeleteNodeLinkByChildNodeType(articleId, (int) NodeTypeEnum.Region, transaction);
        }

        /// <summary>
        /// Links the article node to each region's ID. CreateLinkIfNotExists stops a region listed
        /// twice from getting a second link, and a null list throws in the foreach.
        /// </summary>
        private void SaveAssignedRegions(int articleId, List<Region> assignedRegions)
        {
            var structureRepo = Locator.Resolve<StructureRepository>();

            foreach (var articleRegion in assignedRegions)
            {
                structureRepo.CreateLinkIfNotExists(articleId, TableNames.Node, articleRegion.ID, TableNames.Node);
            }
        }

        /// <summary>
        /// Writes the status as an upsert, with HasArticleStatus choosing between UPDATE and INSERT
        /// on _ArticleStatus. Both statements must report exactly one affected row or the method
        /// throws; if two status rows existed for the same article, the UPDATE would report 2 and
        /// throw.
        /// </summary>
        public void SaveArticleStatus(int articleID, int status, bool transaction)
        {
            if (HasArticleStatus(articleID, transaction))
            {
                var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                     {
                                         new OleDatabaseCommandParameter("ArticleStatusID", OleDbType.Integer, status),
                                         new OleDatabaseCommandParameter("ArticleID", OleDbType.Integer, articleID),
                                     };
                if (ExecuteDBNonQuery("UPDATE _ArticleStatus SET ArticleStatusID=[ArticleStatusID:] WHERE ArticleID=[ArticleID:]",
                                      parameters, transaction) != 1)
                {
                    throw new Exception("Save Article-Status-Information failed");
                }
            }
            else
            {
                var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                     {
                                         new OleDatabaseCommandParameter("ArticleID", OleDbType.Integer, articleID),
                                         new OleDatabaseCommandParameter("ArticleStatusID", OleDbType.Integer, status),
                                     };
                if (ExecuteDBNonQuery("INSERT INTO _ArticleStatus (ArticleID, ArticleStatusID) VALUES ([ArticleID:], [ArticleStatusID:])",
                                      parameters,
                                      transaction) != 1)
                {
                    throw new Exception("Save Article-Status-Information failed");
                }
            }
        }

        /// <summary>
        /// Sets Article.LastModified to DateTime.UtcNow, passed as a DateTime typed Date rather
        /// than as the formatted text the inserts use. The affected-row count is ignored, so an
        /// unknown ID makes no change and raises no error.
        /// </summary>
        public void UpdateArticleLastModified(int articleId, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                         {
                                             new OleDatabaseCommandParameter("LastModified", OleDbType.Date, DateTime.UtcNow),
                                             new OleDatabaseCommandParameter("ArticleID", OleDbType.Integer, articleId),
                                         };
            ExecuteDBNonQuery("UPDATE Article SET LastModified=[LastModified:] WHERE ID=[ArticleID:]",
                                                      parameters, transaction);
        }

        /// <summary>
        /// Returns the ChildID of the first Link row from this node with child table 0, or 0 when
        /// there is none. Several other lookups in this class return -1 for a miss instead.
        /// </summary>
        public int GetArticleInfoId(int articleId, bool transaction)
        {
            string format = "SELECT ChildID FROM Link WHERE ChildTableNameID = 0 AND ParentID=[ParentID:]";
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                 {
                                     new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, articleId),
                                 };
            DataTable infoTable = ExecuteDBQuery(format, parameters, false);
            if (infoTable.Rows.Count > 0)
             {
                 return Convert.ToInt32(infoTable.Rows[0][0]);
            }
            return 0;
        }

        /// <summary>
        /// Works in the opposite direction to GetArticleInfoId, returning the ParentID of the first
        /// Link row whose child in table 0 is this ID, or 0 when there is none.
        /// </summary>
        public int GetArticleNodeId(int articleInfoId, bool transaction)
        {
            const string format = "SELECT ParentID FROM Link WHERE ChildTableNameID = 0 AND ChildID=[ChildId:]";
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                 {
                                     new OleDatabaseCommandParameter("ChildId", OleDbType.Integer, articleInfoId),
                                 };
            DataTable infoTable = ExecuteDBQuery(format, parameters, false);
            if (infoTable.Rows.Count > 0)
            {
                return Convert.ToInt32(infoTable.Rows[0][0]);
            }
            return 0;
        }

        /// <summary>
        /// Returns true when at least one _ArticleStatus row exists for the ID. SaveArticleStatus
        /// uses this to choose between UPDATE and INSERT.
        /// </summary>
        public bool HasArticleStatus(int articleID, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("ArticleID", OleDbType.Integer, articleID),
                };

            DataTable articleTable = ExecuteDBQuery(@"SELECT [_ArticleStatus].ArticleStatusID FROM _ArticleStatus
            WHERE [_ArticleStatus].ArticleID=[ArticleID:]", parameters,
                                                      transaction);
            return articleTable.Rows.Count > 0;
        }

        /// <summary>
        /// Returns the status from the first _ArticleStatus row for the ID, or 0 when there is
        /// none. GetSimpleLuminaire uses this for Article.Status, so a missing row and a zero
        /// status look the same. A NULL status column makes Convert.ToInt32 throw.
        /// </summary>
        public int GetArticleStatus(int articleID, bool transaction)
        {
            int result = 0;

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("ArticleID", OleDbType.Integer, articleID),
                };

            DataTable articleTable = ExecuteDBQuery(@"SELECT [_ArticleStatus].ArticleStatusID FROM _ArticleStatus
            WHERE [_ArticleStatus].ArticleID=[ArticleID:]",
                                                      parameters, transaction);

            if (articleTable.Rows.Count > 0)
            {
                result = Convert.ToInt32(articleTable.Rows[0]["ArticleStatusID"]);
            }

            return result;
        }

        /// <summary>
        /// Returns an Item for each article node whose status has every bit of articleStatus set,
        /// carrying the node ID, an empty string and the status. The LEFT JOIN keeps nodes without
        /// a status row, and their NULL is then skipped.
        /// </summary>
        public List<Item> GetArticlesByStatus(ArticleStatus articleStatus, bool transaction)
        {
            var result = new List<Item>();

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeType", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article),
                };
            DataTable dt = ExecuteDBQuery(@"SELECT Node.ID, [_ArticleStatus].ArticleStatusID
            FROM Node LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeType:]",
                                                parameters, transaction);
            foreach (DataRow dr in dt.Rows)
            {
                // With mask 2, status 6 gives 6 & 2 = 2 and is kept, while status 4 gives 0 and is
                // dropped. A mask of 0 keeps every non-NULL status.
                if (dr[1] != DBNull.Value && ((long)Convert.ToUInt64(dr[1]) & (int)articleStatus) == (int)articleStatus)
                {
                    var item = new Item(Convert.ToInt32(dr[0]), string.Empty, Convert.ToUInt64(dr[1]));
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the GetLuminaireTable query with _ArticleStatus joined as a fifth column at index
        /// 4. It then removes, in memory, rows whose status is NULL or is missing any bit of
        /// articleStatus.
        /// </summary>
        public DataTable GetLuminaireTableByStatus(ArticleStatus articleStatus, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article),
                    new OleDatabaseCommandParameter("LangDepInfoTypeID", OleDbType.Integer, 0),
                    new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", OleDbType.Integer, (int)StructureEnums.LanguageDependentInformationTypes.ArticleNumberInfo)
                };
            const string Query =
                @"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.LandenoDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]";
            DataTable dt = ExecuteDBQuery(Query,
                                                parameters, transaction);

            // Walking from the last row down stops RemoveAt from shifting rows that have not been
            // checked yet.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (dt.Rows[i][4] == DBNull.Value || ((long)Convert.ToUInt64(dt.Rows[i][4]) & (int)articleStatus) != (int)articleStatus)
                {
                    dt.Rows.RemoveAt(i);
                }
            }

            return dt;
        }

        /// <summary>
        /// Included statuses are OR-ed into one mask that a row must contain in full. Excluded
        /// statuses are OR-ed into a mask that removes a row only when all of its bits are present.
        /// A NULL status survives only when the inclusion list is empty. With flags 1, 2 and 4,
        /// including 1 and excluding 2 and 4 gives inAll 1 and exAll 6: status 3 stays because 3
        /// &amp; 6 = 2, and status 7 goes.
        /// </summary>
        public DataTable GetLuminaireTableByStatus(List<ArticleStatus> articleStatiIncluded, List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article),
                    new OleDatabaseCommandParameter("LangDepInfoTypeID", OleDbType.Integer, 0),
                    new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", OleDbType.Integer, (int)StructureEnums.LanguageDependentInformationTypes.ArticleNumberInfo)
                };
            const string Query =
                @"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.LandenoDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]";
            int inAll = articleStatiIncluded.Aggregate(0,
                                             (current, status) => current | (int) status);
            int exAll = articleStatiExcluded.Aggregate(0,
                                                       (current, status) => current | (int) status);
            DataTable dt = ExecuteDBQuery(Query,
                                                parameters, transaction);

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if ((dt.Rows[i][4] == DBNull.Value && inAll != 0) || (dt.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dt.Rows[i][4]) & inAll) != inAll))
                {
                    dt.Rows.RemoveAt(i);
                    continue;
                }
                if (exAll != 0 && dt.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dt.Rows[i][4]) & exAll) == exAll)
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            sw.Stop();
            // Writes the elapsed milliseconds of the query and filtering to the console on every
            // call.
            Console.WriteLine("ArticleRepository::GetLuminaireTableByStatus: " + sw.ElapsedMilliseconds + " ms");
            return dt;
        }

        /// <summary>
        /// Inclusion works as in GetLuminaireTableByStatus, with every included bit required, but
        /// exclusion removes a row when any excluded bit is present. With inAll 1 and exAll 6,
        /// status 3 is removed because 3 &amp; 6 = 2 is above 0, and status 1 stays. An empty
        /// exclusion list removes nothing.
        /// </summary>
        public DataTable GetLuminaireTableByStatusIncANDExcOR(List<ArticleStatus> articleStatiIncluded, List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article),
                    new OleDatabaseCommandParameter("LangDepInfoTypeID", OleDbType.Integer, 0),
                    new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", OleDbType.Integer, (int)StructureEnums.LanguageDependentInformationTypes.ArticleNumberInfo)
                };
            const string Query =
                @"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.LandenoDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]";
            int inAll = articleStatiIncluded.Aggregate(0,
                                             (current, status) => current | (int)status);
            int exAll = articleStatiExcluded.Aggregate(0,
                                                       (current, status) => current | (int)status);
            DataTable dt = ExecuteDBQuery(Query,
                                                parameters, transaction);

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if ((dt.Rows[i][4] == DBNull.Value && inAll != 0) || (dt.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dt.Rows[i][4]) & inAll) != inAll))
                {
                    dt.Rows.RemoveAt(i);
                    continue;
                }
                if (dt.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dt.Rows[i][4]) & exAll) > 0)
                {
                    dt.Rows.RemoveAt(i);
                }
            }

            return dt;
        }

        /// <summary>
        /// A row needs at least one included bit and is removed for any excluded bit. With inAll 5
        /// (flags 1 and 4), status 4 stays because 4 &amp; 5 = 4, and status 2 goes because 2 &amp;
        /// 5 = 0. An empty inclusion list lets every row, including those with a NULL status,
        /// through to the exclusion test.
        /// </summary>
        public DataTable GetLuminaireTableByStatusOR(List<ArticleStatus> articleStatiIncluded , List<ArticleStatus> articleStatiExcluded , bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article),
                    new OleDatabaseCommandParameter("LangDepInfoTypeID", OleDbType.Integer, 0),
                    new OleDatabaseCommandParameter("LangDepInfoTypeIDNum", OleDbType.Integer, (int)StructureEnums.LanguageDependentInformationTypes.ArticleNumberInfo)
                };
            const string Query =
                @"SELECT Node.ID AS ArticleNodeID, Article.InternalIdentifier, LanguageDependentInfo.Content, LanguageDependentInfoNum.Content AS ArticleNumber, [_ArticleStatus].ArticleStatusID
            FROM (((((Node LEFT JOIN (LanguageDependentInfo RIGHT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) ON Node.ID = LanguageDependentInfoLink.ParentID) LEFT JOIN Link ON Node.ID = Link.ParentID) LEFT JOIN Article ON Link.ChildID = Article.ID) LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLinkNum ON Node.ID = LanguageDependentInfoLinkNum.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfoNum ON LanguageDependentInfoLinkNum.ChildID = LanguageDependentInfoNum.ID) LEFT JOIN _ArticleStatus ON Node.ID = [_ArticleStatus].ArticleID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LangDepInfoTypeID:] AND LanguageDependentInfo.LanguageID=0 AND LanguageDependentInfoNum.LandenoDefined=1 AND LanguageDependentInfoNum.LanguageID=0 AND LanguageDependentInfoNum.LanguageDependentInfoTypeID=[LangDepInfoTypeIDNum:]";
            int inAll = articleStatiIncluded.Aggregate(0,
                                             (current, status) => current | (int)status);
            int exAll = articleStatiExcluded.Aggregate(0,
                                                       (current, status) => current | (int)status);
            DataTable dt = ExecuteDBQuery(Query,
                                                parameters, transaction);

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if ((dt.Rows[i][4] == DBNull.Value && inAll != 0) || (dt.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dt.Rows[i][4]) & inAll) == 0 && inAll != 0))
                {
                    dt.Rows.RemoveAt(i);
                    continue;
                }
                if (dt.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dt.Rows[i][4]) & exAll) > 0)
                {
                    dt.Rows.RemoveAt(i);
                }
            }

            return dt;
        }

        /// <summary>
        /// Uses a separately built query. It selects nodes of type 0 and subtype 0 that have a
        /// defined language-0 entry of info type 0 (inner join), optionally one of type 1 as
        /// ArticleNumber (left join), an Article row linked with child table 0, and a status row
        /// (inner join). The columns match the other luminaire tables, with status at index 4. Rows
        /// whose status contains every bit of articleStatus are then removed.
        /// </summary>
        public DataTable GetLuminaireTableWithoutStatus(ArticleStatus articleStatus, bool transaction)
        {
            const string Query = @"
                SELECT articleNode.ID AS ArticleNodeID, idf.InternalIdentifier, 
                    name.Content, num.Content as ArticleNumber,
                    ast.ArticleStatusID

                FROM (((((
                    SELECT *
                    FROM Node
                    WHERE NodeTypeID = 0 AND NodeSubTypeID = 0
                ) as articleNode

                INNER JOIN (
                    SELECT link.ParentID AS ID, ldi.Content
                    FROM ((
                        SELECT *
                        FROM LanguageDependentInfo as info
                        WHERE info.LandenoDefined = 1 
                        AND info.LanguageDependentInfoTypeID = 0 
                        AND info.LanguageID = 0
                    ) as ldi
                    INNER JOIN LanguageDependentInfoLink as link ON
                        link.ChildID = ldi.ID)) as name ON
                    name.ID = articleNode.ID)

                LEFT JOIN (
                    SELECT link.ParentID AS ID, ldi.Content
                    FROM ((
                        SELECT *
                        FROM LanguageDependentInfo as info
                        WHERE info.LandenoDefined = 1 
                        AND info.LanguageDependentInfoTypeID = 1
                        AND info.LanguageID = 0
                    ) as ldi
                    INNER JOIN LanguageDependentInfoLink as link ON
                        link.ChildID = ldi.ID)) as num on
                    num.ID = articleNode.ID)

                INNER JOIN (
                    SELECT link.ParentID as id, p.InternalIdentifier
                    FROM Link
                    INNER JOIN Article as p ON
                        p.ID = link.ChildID
                    WHERE link.ChildTableNameID=0) as idf on
                    idf.id = articleNode.id
                )

                INNER JOIN _ArticleStatus as ast on
                    ast.ArticleID = articleNode.ID)";

            DataTable dataTable = ExecuteDBQuery(Query, null, transaction);

            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                // With articleStatus 2, status 6 is removed and status 4 stays. With 0, every row
                // whose status is not NULL is removed, because x & 0 always equals 0.
                if (dataTable.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dataTable.Rows[i][4]) & (int)articleStatus) == (int)articleStatus)
                {
                    dataTable.Rows.RemoveAt(i);
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Uses the same query and filter as GetLuminaireTableWithoutStatus, with the rows sorted
        /// by InternalIdentifier in SQL. Removing rows afterwards keeps that order, and the elapsed
        /// time is written to the console.
        /// </summary>
        public DataTable GetLuminaireTableWithoutStatusOrderBy(ArticleStatus articleStatus, string orderByField, bool transaction)
        {
            const string Query = @"
                SELECT articleNode.ID AS ArticleNodeID, idf.InternalIdentifier, 
                    name.Content, num.Content as ArticleNumber,
                    ast.ArticleStatusID

                FROM (((((
                    SELECT *
                    FROM Node
                    WHERE NodeTypeID = 0 AND NodeSubTypeID = 0
                ) as articleNode

                INNER JOIN (
                    SELECT link.ParentID AS ID, ldi.Content
                    FROM ((
                        SELECT *
                        FROM LanguageDependentInfo as info
                        WHERE info.LandenoDefined = 1 
                        AND info.LanguageDependentInfoTypeID = 0 
                        AND info.LanguageID = 0
                    ) as ldi
                    INNER JOIN LanguageDependentInfoLink as link ON
                        link.ChildID = ldi.ID)) as name ON
                    name.ID = articleNode.ID)

                LEFT JOIN (
                    SELECT link.ParentID AS ID, ldi.Content
                    FROM ((
                        SELECT *
                        FROM LanguageDependentInfo as info
                        WHERE info.LandenoDefined = 1 
                        AND info.LanguageDependentInfoTypeID = 1
                        AND info.LanguageID = 0
                    ) as ldi
                    INNER JOIN LanguageDependentInfoLink as link ON
                        link.ChildID = ldi.ID)) as num on
                    num.ID = articleNode.ID)

                INNER JOIN (
                    SELECT link.ParentID as id, p.InternalIdentifier
                    FROM Link
                    INNER JOIN Article as p ON
                        p.ID = link.ChildID
                    WHERE link.ChildTableNameID=0) as idf on
                    idf.id = articleNode.id
                )

                INNER JOIN _ArticleStatus as ast on
                    ast.ArticleID = articleNode.ID)
                
                ORDER BY idf.InternalIdentifier;";
            var sw = Stopwatch.StartNew();
            DataTable dataTable = ExecuteDBQuery(Query, null, transaction);

            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                if (dataTable.Rows[i][4] != DBNull.Value && (Convert.ToInt32(dataTable.Rows[i][4]) & (int)articleStatus) == (int)articleStatus)
                {
                    dataTable.Rows.RemoveAt(i);
                }
            }

            sw.Stop();
            Console.WriteLine("ArticleRepository::GetLuminaireTableWithoutStatusOrderBy" + sw.ElapsedMilliseconds + " ms");
            return dataTable;
        }

        /// <summary>
        /// Liest alle Infos aus der DB ohne sich um korrekte Geometrische Abhängigkeiten zu kümmern
        /// und um die Dateien zu lesen. Für den SearchTableBuilder.
        /// </summary>
        public Article GetIncompleteLuminaire(int nodeID, int langID)
        {
            // Sets ForSearchTableBuilderOnly around GetSimpleLuminaire and sets it back to false
            // in finally, including when the read throws. A catalogue-cache hit returns the cached
            // article before the flag can affect anything.
            var reposStorage = Locator.Resolve<RepositoryStorage>();

            try
            {
                reposStorage.ForSearchTableBuilderOnly = true;
                return GetSimpleLuminaire(nodeID, langID);
            }
            finally
            {
                reposStorage.ForSearchTableBuilderOnly = false;
            }
        }

        public Article GetLuminaireUsingFileCache(int nodeID, int langID, bool includeRegions = true)
        {
            // Follows the same pattern with UseFileContentCache. includeRegions is passed through,
            // and the flag is set to false afterwards whatever it held before.
            var reposStorage = Locator.Resolve<RepositoryStorage>();

            try
            {
                reposStorage.UseFileContentCache = true;
                return GetSimpleLuminaire(nodeID, langID, includeRegions);
            }
            finally
            {
                reposStorage.UseFileContentCache = false;
            }
        }

        public Article GetUldReadyLuminaire(int nodeID, int langID)
        {
            // Turns on both the file content cache and ForUldUsageOnly, which makes
            // GetSimpleLuminaire skip groups, search applications, design categories and regions.
            // Both flags are reset to false in finally.
            var reposStorage = Locator.Resolve<RepositoryStorage>();

            try
            {
                reposStorage.UseFileContentCache = true;
                reposStorage.ForUldUsageOnly = true;
                return GetSimpleLuminaire(nodeID, langID);
            }
            finally
            {
                reposStorage.UseFileContentCache = false;
                reposStorage.ForUldUsageOnly = false;
            }
        }

        /// <summary>
        /// Loads a reduced article: language-0 language-dependent entries, the Article row,
        /// geometries and geometry combinations, with geometries then linked to their parents.
        /// Status, information, mountings, files and the catalogue cache are left alone.
        /// ForSearchTableBuilderOnly and GetOnlyLdcInfos are set for the duration and reset to
        /// false in finally, while the filled TempIdTable stays in place.
        /// </summary>
        public Article GetLdcInformation(int nodeID)
        {
            var reposStorage = Locator.Resolve<RepositoryStorage>();
            var structureRepo = Locator.Resolve<StructureRepository>();
            var geoRepo = Locator.Resolve<GeometryRepository>();

            reposStorage.ForSearchTableBuilderOnly = true;
            reposStorage.GetOnlyLdcInfos = true;
            reposStorage.TempIdTable = new Dictionary<Geometry, object>();

            Article result;
            try
            {
                result = new Article {ID = nodeID};

                result.LangDepInfos = structureRepo.GetLanguageDependentInformationList(nodeID, 0, false);

                var parametersArticleInfo = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                                                {
                                                    new OleDatabaseCommandParameter("ArticleTableName", OleDbType.Integer, (int)StructureEnums.TableNames.Article),
                                                    new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID),
                                                };
                DataTable dtArticleInfo = ExecuteDBQuery(@"SELECT Article.ID AS ArticleID, Article.InternalIdentifier, Article.TimeStamp, Article.Manufacturer, Article.LastModified
                FROM Node INNER JOIN (Article INNER JOIN Link ON Article.ID = Link.ChildID) ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)
                WHERE Link.ChildTableNameID=[ArticleTableName:] AND Node.ID=[NodeID:]",
                                                          parametersArticleInfo, false);
                // Without a linked Article row, the fields keep the values of a new Article. With
                // several linked rows, the first row returned is used.
                if (dtArticleInfo.Rows.Count > 0)
                {
                    result.ArticleInfoID = Convert.ToInt32(dtArticleInfo.Rows[0]["ArticleID"]);
                    result.InternalIdentifier = (string)dtArticleInfo.Rows[0]["InternalIdentifier"];

                    DateTime dateResult;
                    // TimeStamp is parsed only when the column value is a string. A value of
                    // another type becomes null under as, TryParse then fails, and DateTime.UtcNow
                    // is used, as it is for text that does not parse.
                    result.TimeStamp = DateTime.TryParse(dtArticleInfo.Rows[0]["TimeStamp"] as string, out dateResult)
                                           ? dateResult
                                           : DateTime.UtcNow;
                    // A NULL LastModified also falls back to the current UTC time.
                    // InternalIdentifier and Manufacturer have no fallback, and their casts throw
                    // on NULL.
                    if (dtArticleInfo.Rows[0]["LastModified"] is DBNull)
                    {
                        result.LastModified = DateTime.UtcNow;
                    }
                    else
                    {
                        result.LastModified = Convert.ToDateTime(dtArticleInfo.Rows[0]["LastModified"]);
                    }

                    result.Manufacturer = (string)dtArticleInfo.Rows[0]["Manufacturer"];
                }

                result.Geometries = geoRepo.GetGeometryList(nodeID, 0, true);
                result.GeometryCombis = geoRepo.GetGeometryCombiList(nodeID, 0, false);

                // Here the TempIdTable values are int parent IDs recorded while the geometry lists
                // were read. Each one is matched against the IDs of the table's keys, and the
                // first match wins; for example, geometry 12 mapped to 7 gets the key whose ID is
                // 7 as its Parent. A -1 ID, or a parent outside this article's geometries, throws
                // NotSupportedException.
                foreach (Geometry geo in reposStorage.TempIdTable.Keys)
                {
                    if (reposStorage.TempIdTable[geo] != null && reposStorage.TempIdTable[geo] is int)
                    {
                        int parentID = (int)reposStorage.TempIdTable[geo];
                        if (parentID == -1)
                        {
                            throw new NotSupportedException("ParentID of geometry with ID " + geo.ID + " must not be -1");
                        }

                        Geometry parent = null;
                        foreach (Geometry curGeo in reposStorage.TempIdTable.Keys)
                        {
                            if (curGeo.ID == parentID)
                            {
                                parent = curGeo;
                                break;
                            }
                        }

                        if (parent == null)
                        {
                            throw new NotSupportedException("Unable to locate parent geometry in current article.");
                        }

                        geo.Parent = parent;
                    }
                }
            }
            finally
            {
                reposStorage.ForSearchTableBuilderOnly = false;
                reposStorage.GetOnlyLdcInfos = false;
            }

            return result;
        }

        /// <summary>
        /// Joins the IDs into the IN list, so [3, 8] becomes 3, 8, and returns the distinct
        /// Link.ChildID values of type-0 nodes linked to those language-dependent entries. The
        /// method is an iterator, so the query runs only when the result is first enumerated and
        /// runs again on each later enumeration.
        /// </summary>
        public IEnumerable<int> GetArticleIdsByLangDepInfoIds(IEnumerable<int> langDepInfoIds, bool transaction)
        {
            string langDepInfoCommaSeported = String.Join(", ", langDepInfoIds);
            DataTable result = ExecuteDBQuery(@"SELECT DISTINCT Link.ChildID
                                      FROM (LanguageDependentInfo INNER JOIN (Node INNER JOIN LanguageDependentInfoLink ON Node.ID = LanguageDependentInfoLink.ParentID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID) INNER JOIN Link ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)
                                      WHERE (((LanguageDependentInfo.ID) In (%IDS%)) AND ((Node.NodeTypeID)=0));".Replace("%IDS%", langDepInfoCommaSeported), new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>(), transaction);

            foreach (DataRow row in result.Rows)
            {
                yield return Convert.ToInt32(row["ChildID"]);
            }
        }

        /// <summary>
        /// Shorthand that always includes regions.
        /// </summary>
        public Article GetSimpleLuminaire(int nodeID, int langID)
        {
            return GetSimpleLuminaire(nodeID, langID, true);
        }

        /// <summary>
        /// Builds a full Article for a node: status, information, language-dependent entries in
        /// langID, the Article row, geometries with their optionals and combinations, mountings and
        /// files. Unless ForUldUsageOnly is set, it also loads groups, search applications, design
        /// categories and regions. Geometry parents are resolved from TempIdTable at the end, and
        /// with UseCatalogueCache the result is served from and stored in ArticleCache by node ID.
        /// </summary>
        public Article GetSimpleLuminaire(int nodeID, int langID, bool includeRegions)
        {
            var reposStorage = Locator.Resolve<RepositoryStorage>();
            var structureRepository = Locator.Resolve<StructureRepository>();
            var lumSearchRepository = Locator.Resolve<LumSearchRepository>();
            var mountingRepository = Locator.Resolve<MountingRepository>();
            var geometryRepository = Locator.Resolve<GeometryRepository>();
            var filesRepository = Locator.Resolve<FileRepository>();
            var groupsRepository = Locator.Resolve<GroupRepository>();
            var designCategoryRepository = Locator.Resolve<DesignCategoryRepository>();
            var regions = Locator.Resolve<RegionRepository>();

            #region prüft den Cache, wenn der Cache verwendet werden soll

            // A cache hit is counted in ArticleCacheStats slot 0 and returns what ArticleCache
            // holds, skipping every query below and ignoring whatever flags the caller has set.
            // Misses are counted in slot 1 when the loaded article is stored.
            if (reposStorage.UseCatalogueCache && reposStorage.ArticleCache.ContainsKey(nodeID))
            {
                reposStorage.ArticleCacheStats[0]++;
                return (Article) reposStorage.ArticleCache.GetItem(nodeID);
            }

            #endregion

            // A fresh TempIdTable lets the geometry reads below record parent IDs for this article
            // only, which the resolution loop at the end depends on.
            reposStorage.TempIdTable = new Dictionary<Geometry, object>();

            var result = new Article {ID = nodeID};
            result.Status = GetArticleStatus(nodeID, true);
            result.Infos = structureRepository.GetInformationList(nodeID, true);
            result.LangDepInfos = structureRepository.GetLanguageDependentInformationList(nodeID, langID, true);

            var parametersArticleInfo = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("ArticleTableName", OleDbType.Integer, (int)TableNames.Article),
                    new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID),
                };
            
            DataTable dtArticleInfo = ExecuteDBQuery(@"SELECT Article.ID AS ArticleID, Article.InternalIdentifier, Article.TimeStamp, Article.Manufacturer, Article.LastModified
                FROM Node INNER JOIN (Article INNER JOIN Link ON Article.ID = Link.ChildID) ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)
                WHERE Link.ChildTableNameID=[ArticleTableName:] AND Node.ID=[NodeID:]",
                                                          parametersArticleInfo, true);
            // Without a linked Article row, ArticleInfoID and the other Article fields keep their
            // defaults. The timestamp and NULL fallbacks are the same as in GetLdcInformation.
            if (dtArticleInfo.Rows.Count > 0)
            {
                result.ArticleInfoID = Convert.ToInt32(dtArticleInfo.Rows[0]["ArticleID"]);
                result.InternalIdentifier = (string)dtArticleInfo.Rows[0]["InternalIdentifier"];

                DateTime dateResult;
                result.TimeStamp = DateTime.TryParse(dtArticleInfo.Rows[0]["TimeStamp"] as string, out dateResult)
                                       ? dateResult
                                       : DateTime.UtcNow;
                if (dtArticleInfo.Rows[0]["LastModified"] is DBNull)
                {
                    result.LastModified = DateTime.UtcNow;
                }
                else
                {
                    result.LastModified = Convert.ToDateTime(dtArticleInfo.Rows[0]["LastModified"]);
                }

                result.Manufacturer = (string)dtArticleInfo.Rows[0]["Manufacturer"];
            }

            result.Geometries = geometryRepository.GetGeometryList(nodeID, langID, true);
            result.GeometryCombis = geometryRepository.GetGeometryCombiList(nodeID, langID, true);
            result.GeometryCombiOptionals = geometryRepository.GetGeometryCombiOptionalList(nodeID, langID, true);
            result.GeometryOptionals = geometryRepository.GetGeometryOptionalList(nodeID, langID, true);

            // Only the first mounting sub-node is read, and any exception from GetMounting leaves
            // MountingNode null instead of failing the load. Optional mountings below follow the
            // same rule.
            List<Node> tempMountingNodes = structureRepository.GetSubNodes(nodeID, (int)NodeTypes.Mounting, true);
            try
            {
                if (tempMountingNodes.Count > 0)
                {
                    result.MountingNode = mountingRepository.GetMounting(tempMountingNodes[0].Id, langID, true);
                }
                else
                {
                    result.MountingNode = null;
                }
            }
            catch
            {
                result.MountingNode = null;
            }
            List<Node> tempMountingOptionalsNodes = structureRepository.GetSubNodes(nodeID, (int)NodeTypes.Mounting_Optional, true);
            try
            {
                if (tempMountingOptionalsNodes.Count > 0)
                {
                    result.MountingOptionalsNode = mountingRepository.GetMountingOptionals(tempMountingOptionalsNodes[0].Id, langID, true);
                }
                else
                {
                    result.MountingOptionalsNode = null;
                }
            }
            catch
            {
                result.MountingOptionalsNode = null;
            }

            result.Files = filesRepository.GetFileList(nodeID, true);

            // When ForUldUsageOnly is set, this block is skipped, leaving Groups,
            // LUMSearchApplications, DesignCategories and Regions at whatever a new Article holds.
            if (!reposStorage.ForUldUsageOnly)
            {
                result.Groups = groupsRepository.GetNodeGroupList(nodeID, langID, true);
                foreach (Group gp in result.Groups)
                {
                    // LinkOnly is set so that saving this article through SaveSimpleLuminaire
                    // links the groups instead of throwing. The same is done for design categories
                    // below.
                    gp.LinkOnly = true;
                }
                result.LUMSearchApplications = lumSearchRepository.GetNodeLUMsearchApplicationList(nodeID, langID, true);

                result.DesignCategories = designCategoryRepository.GetDesignCategoryList(nodeID, langID, true);
                foreach (DesignCategory category in result.DesignCategories)
                {
                    category.LinkOnly = true;
                }

                if (includeRegions)
                {
                    // Each region-type sub-node is turned into a region object through
                    // RegionRepository.GetById.
                    result.Regions = structureRepository.GetSubNodes(nodeID, (int) NodeTypeEnum.Region, true)
                        .Select(x => regions.GetById(x.Id)).ToList();
                }
            }
            
            // Uses the same parent resolution as GetLdcInformation, over the geometries read for
            // this article.
            foreach (Geometry geo in reposStorage.TempIdTable.Keys)
            {
                if (reposStorage.TempIdTable[geo] != null && reposStorage.TempIdTable[geo] is int)
                {
                    int parentID = (int) reposStorage.TempIdTable[geo];
                    if (parentID == -1)
                    {
                        throw new NotSupportedException("ParentID of geometry with ID " + geo.ID + " must not be -1");
                    }

                    Geometry parent = null;
                    foreach (Geometry curGeo in reposStorage.TempIdTable.Keys)
                    {
                        if (curGeo.ID == parentID)
                        {
                            parent = curGeo;
                            break;
                        }
                    }

                    if (parent == null)
                    {
                        throw new NotSupportedException("Unable to locate parent geometry in current article.");
                    }

                    geo.Parent = parent;
                }
            }

            // Only a fully loaded article, with parents resolved, is stored. The earlier
            // ContainsKey check returned for nodes already cached, so Add receives a node ID that
            // was not in the cache at that check.
            if (reposStorage.UseCatalogueCache)
            {
                reposStorage.ArticleCacheStats[1]++;
                reposStorage.ArticleCache.Add(nodeID, result);
            }

            return result;
        }

        /// <summary>
        /// Returns the first GUIShapeID among the distinct values for this Shape3D, or -1 when
        /// there is none. With several distinct values, the database order decides which comes
        /// back.
        /// </summary>
        public int GetGUIShapeID(int dxShape3DID, bool transaction)
        {
            int result = -1;

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("dxShape3DID", OleDbType.Integer, dxShape3DID)
                };
            DataTable dtGUIShape = ExecuteDBQuery(
                                                      @"SELECT DISTINCT LuminaireTypeInformation.GUIShapeID
                                 FROM LuminaireTypeInformation
                                 WHERE LuminaireTypeInformation.Shape3D=[dxShape3DID:]",
                                                      parameters, transaction);

            if (dtGUIShape.Rows.Count > 0)
            {
                result = Convert.ToInt32(dtGUIShape.Rows[0]["GUIShapeID"]);
            }
            return result;
        }

        /// <summary>
        /// Returns the picture row's BinaryContent decoded by Image.FromStream, or null when no row
        /// has the ID. The MemoryStream is left open, which Image.FromStream needs for as long as
        /// the image is in use.
        /// </summary>
        public Image GetLuminairePicture(int pictureID, bool transaction)
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("pictureID", OleDbType.Integer, pictureID)
                };

            DataTable dt = ExecuteDBQuery(@"SELECT BinaryContent FROM LuminairePictures WHERE ID=[pictureID:]", parameters, transaction);

            byte[] bitmapData;
            if (dt.Rows.Count > 0)
            {
                bitmapData = (byte[])dt.Rows[0]["BinaryContent"];
            }
            else
            {
                return null;
            }

            return Image.FromStream(new MemoryStream(bitmapData));
        }

        /// <summary>
        /// Returns the distinct IDs of article-type nodes that are NodeLink parents of the given
        /// group node. No match gives an empty list.
        /// </summary>
        public List<int> GetLuminaireIDsByGroupNode(int groupNodeID, bool transaction)
        {
            var result = new List<int>();

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
                {
                    new OleDatabaseCommandParameter("GroupNodeID", OleDbType.Integer, groupNodeID),
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypeEnum.Article),
                };

            DataTable idTable = ExecuteDBQuery(@"SELECT DISTINCT Node.ID FROM (NodeLink INNER JOIN Node ON NodeLink.ParentID = Node.ID) INNER JOIN Node AS Node_1 ON NodeLink.ChildID = Node_1.ID WHERE Node_1.ID=[GroupNodeID:] AND Node.NodeTypeID=[NodeTypeID:]", parameters, transaction);
            for (int i = 0, j = idTable.Rows.Count; i < j; i++)
            {
                int curID = Convert.ToInt32(idTable.Rows[i]["ID"]);
                result.Add(curID);
            }
            return result;
        }

        /// <summary>
        /// Reads the LicenseKey option through ToolSettingsAccess and returns the licensee that
        /// ToolLicense.GetLicensee gives for it. This value is independent of the Manufacturer
        /// column on Article rows.
        /// </summary>
        public string GetManufacturerName()
        {
            return ToolLicense.GetLicensee((string)ToolSettingsAccess.GetOption("LicenseKey"));
        }
    }
}
