namespace Structure.Repositories
{
    using Landeno.Data.OleDatabases;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using OleDatabaseCommandParameterCollection = Landeno.Data.OleDatabases.OleDatabaseCommandParameterCollection<Landeno.Data.OleDatabases.OleDatabaseCommandParameter>;


    /// <summary>
    /// Declares no fields of its own. The connection (_dbi), the transaction calls and the query
    /// helpers all come from DataRepository, so every method here works on whatever connection and
    /// transaction state the base class currently holds.
    /// </summary>
    internal class StructureRepository : DataRepository
    {
        #region Constructors

        /// <summary>
        /// Only hands dbi to the base class. Nothing else is set up here, so the repository is
        /// usable as soon as the base constructor returns.
        /// </summary>
        public StructureRepository(DBI dbi) : base(dbi)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses TypeName "0" and runs with the transaction flag set. The TypeName only matters when
        /// the child is LanguageDependentInformation.
        /// </summary>
        public void CreateLink(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo)
        {
            CreateLink(parentId, parentTable, childId, childTable, sortNo, true);
        }

        /// <summary>
        /// Uses sort number 0, TypeName "0" and the transaction flag set.
        /// </summary>
        public void CreateLink(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable)
        {
            CreateLink(parentId, parentTable, childId, childTable, 0, true);
        }

        /// <summary>
        /// A null or empty typeName is turned into "0", the same default the other overloads pass.
        /// The link gets sort number 0 and runs with the transaction flag set.
        /// </summary>
        public void CreateLink(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                typeName = "0";
            }

            this.CreateLink(parentId, parentTable, childId, childTable, 0, typeName, true);
        }

        /// <summary>
        /// Links every parent in parentIDs to every child in childIDs, with the parent taken as a
        /// Node, and skips pairs that CheckLinkInDb already finds. Example: parents [1, 2] and
        /// children [5, 6] give four checks and up to four inserts. LanguageDependentInformation
        /// children are checked and linked with TypeName "0". An empty list on either side does
        /// nothing.
        /// </summary>
        public void CreateLinks(List<int> parentIDs, List<int> childIDs, StructureEnums.TableNames childTableName, bool transaction)
        {
            foreach (int parentId in parentIDs)
            {
                foreach (int childId in childIDs)
                {
                    // parentTable is fixed to Node here, which is the only parent CheckLinkInDb
                    // accepts, so the check never throws for that reason.
                    if (!this.CheckLinkInDb(parentId, StructureEnums.TableNames.Node, childId, childTableName, transaction))
                    {
                        this.CreateLink(
                            parentId,
                            StructureEnums.TableNames.Node,
                            childId,
                            childTableName,
                            0,
                            transaction);
                    }
                }
            }
        }

        public void CreateLink(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo, bool transaction)
        {
            this.CreateLink(parentId, parentTable, childId, childTable, sortNo, "0", transaction);
        }

        public void CreateLink(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo, string typeName)
        {
            this.CreateLink(parentId, parentTable, childId, childTable, sortNo, typeName, true);
        }

        /// <summary>
        /// Chooses the target table from the pair of table types. With a Node parent, the child
        /// type selects InformationLink, LanguageDependentInfoLink or NodeLink, and any other child
        /// type falls to the generic Link table, which stores the child's table as an integer. With
        /// any other parent, only a LanguageDependentInformation child is accepted, and it is
        /// stored in PropertyTranslation. Every other combination throws.
        /// </summary>
        public void CreateLink(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo, string typeName, bool transaction)
        {
            // The enum's integer value is what the generic Link table stores in ChildTableNameID.
            // CheckLinkInDb, DeleteLink and GetOrphans read that column back with the same
            // integers.
            int childTableId = (int)childTable;

            String query;

            if (parentTable == StructureEnums.TableNames.Node)
            {
                OleDatabaseCommandParameterCollection parametersNode;

                switch (childTable)
                {
                    // Information and Node children have link tables of their own with no table ID
                    // column, so only parent, child and sort number are written.
                    case StructureEnums.TableNames.Information:
                        query = "INSERT INTO InformationLink (ParentID, ChildID, SortNo) VALUES ([ParentID:], [ChildID:], [SortNo:])";
                        parametersNode = new OleDatabaseCommandParameterCollection();
                        parametersNode.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parametersNode.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        parametersNode.Add(new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, sortNo));
                        break;
                    // This is the only branch that writes typeName. The other link tables have no
                    // TypeName column, so the argument is ignored for them.
                    case StructureEnums.TableNames.LanguageDependentInformation:
                        query = "INSERT INTO LanguageDependentInfoLink (ParentID, ChildID, SortNo, TypeName) VALUES ([ParentID:], [ChildID:], [SortNo:], [TypeName:])";
                        parametersNode = new OleDatabaseCommandParameterCollection();
                        parametersNode.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parametersNode.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        parametersNode.Add(new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, sortNo));
                        parametersNode.Add(new OleDatabaseCommandParameter("TypeName", OleDbType.Char, typeName));
                        break;
                    case StructureEnums.TableNames.Node:
                        query = "INSERT INTO NodeLink (ParentID, ChildID, SortNo) VALUES ([ParentID:], [ChildID:], [SortNo:])";
                        parametersNode = new OleDatabaseCommandParameterCollection();
                        parametersNode.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parametersNode.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        parametersNode.Add(new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, sortNo));
                        break;
                    // Any child type without a dedicated link table ends up here. The child's
                    // table is kept in ChildTableNameID, so one Link table serves many child
                    // tables and the same ChildID can appear once per table.
                    default:
                        query = "INSERT INTO Link (ParentID, ChildID, ChildTableNameID, SortNo) VALUES ([ParentID:], [ChildID:], [ChildTableID:], [SortNo:])";
                        parametersNode = new OleDatabaseCommandParameterCollection();
                        parametersNode.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parametersNode.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        parametersNode.Add(new OleDatabaseCommandParameter("ChildTableID", OleDbType.Integer, childTableId));
                        parametersNode.Add(new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, sortNo));
                        break;
                }

                // Exactly one affected row is required. A count of 0 or more than one throws, and
                // nothing written earlier is rolled back inside this method.
                if (this.ExecuteDBNonQuery(query, parametersNode, transaction) != 1)
                {
                    throw new Exception("Failed to create link.");
                }
            }
            else if (childTable == StructureEnums.TableNames.LanguageDependentInformation)
            {
                // The parent here is any table other than Node. Its enum integer goes into
                // ParentTableID, so the same ParentID can appear for different parent tables
                // without clashing.
                query = "INSERT INTO PropertyTranslation (ParentTableID, ParentID, LanguageDependentInfoID, SortNo) VALUES ([ParentTable:], [ParentID:], [ChildID:], [SortNo:])";
                OleDatabaseCommandParameterCollection parametersLanguageDependentInformation = new OleDatabaseCommandParameterCollection();
                parametersLanguageDependentInformation.Add(new OleDatabaseCommandParameter("ParentTable", OleDbType.Integer, (int)parentTable));
                parametersLanguageDependentInformation.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                parametersLanguageDependentInformation.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                parametersLanguageDependentInformation.Add(new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, sortNo));

                if (this.ExecuteDBNonQuery(query, parametersLanguageDependentInformation, transaction) != 1)
                {
                    throw new Exception("Failed to create link.");
                }
            }
            else
            {
                // Reached for a non-Node parent with any child type other than
                // LanguageDependentInformation.
                throw new Exception("Invalid parent table.");
            }
        }

        /// <summary>
        /// Uses TypeName "0", which only affects the lookup for LanguageDependentInformation
        /// children.
        /// </summary>
        public bool CheckLinkInDb(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, bool transaction)
        {
            return this.CheckLinkInDb(parentId, parentTable, childId, childTable, "0", transaction);
        }

        /// <summary>
        /// Uses the same table choice as CreateLink for a Node parent but accepts only Node
        /// parents, so PropertyTranslation rows can't be checked here. The result is true only when
        /// exactly one row matches: no row gives false, and two duplicate rows also give false.
        /// </summary>
        public bool CheckLinkInDb(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, string typeName, bool transaction)
        {
            if (parentTable != StructureEnums.TableNames.Node)
            {
                throw new Exception("Invalid parent table.");
            }
            else
            {
                #region Check if typeName is null or empty and set it to "0" if this is the case
                if (string.IsNullOrEmpty(typeName))
                {
                    typeName = "0";
                }
                #endregion

                string query;
                int childTableId = (int)childTable;
                OleDatabaseCommandParameterCollection parameters;

                switch (childTable)
                {
                    case StructureEnums.TableNames.Information:
                        query = "SELECT ParentID FROM InformationLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        break;
                    case StructureEnums.TableNames.LanguageDependentInformation:
                        // TypeName is part of the match for this table, so the same node and text
                        // linked under another type name count as a different link.
                        query = "SELECT ParentID FROM  LanguageDependentInfoLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:] AND TypeName=[typeName:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        parameters.Add(new OleDatabaseCommandParameter("TypeName", OleDbType.Char, typeName));
                        break;
                    case StructureEnums.TableNames.Node:
                        query = "SELECT ParentID FROM  NodeLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        break;
                    default:
                        query = "SELECT ParentID FROM Link WHERE ChildTableNameID=[ChildTableNameID:] AND ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, childTableId));
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentId));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
                        break;
                }

                return (this.ExecuteDBQuery(query, parameters, transaction).Rows.Count == 1);
            }
        }

        /// <summary>
        /// Runs the existence check and then the insert as two statements. CheckLinkInDb throws for
        /// any parent other than Node, so this method rejects non-Node parents, even though
        /// CreateLink alone could write a PropertyTranslation row.
        /// </summary>
        public void CreateLinkIfNotExists(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo, string typeName, bool transaction)
        {
            if (!this.CheckLinkInDb(parentId, parentTable, childId, childTable, typeName, transaction))
            {
                this.CreateLink(parentId, parentTable, childId, childTable, sortNo, typeName, transaction);
            }
        }

        /// <summary>
        /// Uses sort number 0, TypeName "0" and the transaction flag set.
        /// </summary>
        public void CreateLinkIfNotExists(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable)
        {
            this.CreateLinkIfNotExists(parentId, parentTable, childId, childTable, 0, true);
        }

        /// <summary>
        /// Uses sort number 0 with the given type name, and runs with the transaction flag set.
        /// </summary>
        public void CreateLinkIfNotExists(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, string typeName)
        {
            this.CreateLinkIfNotExists(parentId, parentTable, childId, childTable, 0, typeName, true);
        }

        /// <summary>
        /// Uses TypeName "0" with the given sort number and transaction flag.
        /// </summary>
        public void CreateLinkIfNotExists(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo, bool transaction)
        {
            this.CreateLinkIfNotExists(parentId, parentTable, childId, childTable, sortNo, "0", transaction);
        }

        /// <summary>
        /// Uses TypeName "0" and the transaction flag set.
        /// </summary>
        public void CreateLinkIfNotExists(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo)
        {
            this.CreateLinkIfNotExists(parentId, parentTable, childId, childTable, sortNo, true);
        }

        /// <summary>
        /// Uses the given sort number and type name, and runs with the transaction flag set.
        /// </summary>
        public void CreateLinkIfNotExists(int parentId, StructureEnums.TableNames parentTable, int childId, StructureEnums.TableNames childTable, int sortNo, string typeName)
        {
            this.CreateLinkIfNotExists(parentId, parentTable, childId, childTable, sortNo, typeName, true);
        }

        /// <summary>
        /// Reads the column named ID.
        /// </summary>
        public int GetNextFreeId(string table, bool transaction)
        {
            return this.GetNextFreeId(table, "ID", transaction);
        }

        /// <summary>
        /// Returns one more than the largest value in idField, or 1 when the table is empty and MAX
        /// yields NULL. Example: IDs 3, 8 and 41 give 42. Nothing is reserved, so two calls before
        /// an insert return the same number, and callers insert one row before asking for the next
        /// ID. table and idField go into the SQL text as given.
        /// </summary>
        public int GetNextFreeId(string table, string idField, bool transaction)
        {
            int nextFreeId = 1;

            string query = "SELECT MAX(" + idField + ") AS MaxID FROM " + table;

            DataTable queryResult = this.ExecuteDBQuery(query, null, transaction);
            if (queryResult.Rows.Count > 0)
            {
                if (queryResult.Rows[0]["MaxID"] != DBNull.Value)
                {
                    nextFreeId = (Convert.ToInt32(queryResult.Rows[0]["MaxID"]) + 1);
                }
            }

            return nextFreeId;
        }

        /// <summary>
        /// Gets the next free ID for rows of the specified table with the specified value for LandenoDefined.
        /// </summary>
        /// <param name="table">Name of table from which the next free ID should be retrieved.</param>
        /// <param name="landenoDefined">The landeno defined value for which the next free ID should be retrieved.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>The next free ID.</returns>
        public int GetNextFreeId(string table, int landenoDefined, bool transaction)
        {
            // The maximum is taken only over rows with this LandenoDefined value. The result is
            // therefore only unique among those rows, not across the whole table.
            int nextFreeId = 1;

            // Example: rows with LandenoDefined 1 have IDs 5 and 9, and a row with LandenoDefined
            // 0 has ID 20. For landenoDefined 1 the result is 10, although ID 20 is already taken
            // in the table.
            string query = "SELECT MAX(ID) AS MaxID FROM " + table + " WHERE LandenoDefined=[LandenoDefined:]";

            var parameters = new OleDatabaseCommandParameterCollection()
                {
                    new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, landenoDefined)
                };

            DataTable queryResult = this.ExecuteDBQuery(query, parameters, transaction);
            if (queryResult.Rows.Count > 0)
            {
                if (queryResult.Rows[0]["MaxID"] != DBNull.Value)
                {
                    nextFreeId = (Convert.ToInt32(queryResult.Rows[0]["MaxID"]) + 1);
                }
            }

            return nextFreeId;
        }
        
        /// <summary>
        /// Return ID of a node's type.        
        /// </summary>
        /// <param name="nodeId">ID of node in question.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>ID of given node's type or -1 if node was not found.</returns>
        public int GetNodeTypeId(int nodeId, bool transaction)
        {
            // Stays -1 when no Node row has this ID. A NULL NodeTypeID makes Convert.ToInt32 throw
            // InvalidCastException.
            int nodeTypeI = -1;

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId));

            DataTable queryResult = this.ExecuteDBQuery("SELECT Node.ID, Node.NodeTypeID FROM Node WHERE Node.ID=[NodeID:]", parameters, transaction);
            if (queryResult.Rows.Count > 0)
            {
                nodeTypeI = Convert.ToInt32(queryResult.Rows[0]["NodeTypeID"]);
            }

            return nodeTypeI;
        }

        /// <summary>
        /// Return ID of a node's subtype. 
        /// </summary>
        /// <param name="nodeId">ID of node in question.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>ID of given node's subtype or -1 if node was not found.</returns>
        public int GetNodeSubTypeId(int nodeId, bool transaction)
        {
            // Stays -1 when no Node row has this ID. A NULL NodeSubTypeID makes Convert.ToInt32
            // throw InvalidCastException.
            int nodeSubTypeId = -1;

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId));

            DataTable queryResult = this.ExecuteDBQuery("SELECT Node.ID, Node.NodeSubTypeID FROM Node WHERE Node.ID=[NodeID:]", parameters, transaction);
            if (queryResult.Rows.Count > 0)
            {
                nodeSubTypeId = Convert.ToInt32(queryResult.Rows[0]["NodeSubTypeID"]);
            }

            return nodeSubTypeId;
        }

        /// <summary>
        /// Cleans unused nodes from the database.
        /// </summary>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>Number of removed nodes.</returns>
        public int CleanUpDatabase(bool transaction)
        {
            // Counts the nodes handed to DeleteNode over all passes. The affected-row count of
            // each delete is not checked.
            int result = 0;

            bool bFinish = false;

            // Deleting a node's outgoing NodeLink rows can leave its children with no parent, so
            // the search repeats until a pass finds no unused node. Example: node 20 is unused and
            // has child 21. Pass one deletes 20 and its link to 21, pass two finds and deletes 21,
            // and pass three finds nothing and ends the loop.
            while (bFinish == false)
            {
                // CheckUnusedNodes assigns AdditionalInfo only when the connection state is Open.
                // The cast to List<int> below depends on that assignment.
                var checkResult = this.CheckUnusedNodes(null, transaction);

                // With the flag set, ending and restarting the transaction after each step keeps
                // every step in a transaction of its own, instead of one transaction spanning the
                // whole cleanup.
                if (transaction)
                {
                    this._dbi.EndTransaction();
                    this._dbi.BeginTransaction();
                }

                if (((List<int>)checkResult.AdditionalInfo).Count == 0)
                {
                    bFinish = true;
                }
                else
                {

                    // The node's rows are removed in a fixed order: outgoing NodeLink,
                    // InformationLink, LanguageDependentInfoLink and Link rows, then the Node row
                    // itself. Only links where the node is the parent are touched. No NodeLink
                    // names it as a child, which is what made it unused.
                    foreach (int id in (List<int>)checkResult.AdditionalInfo)
                    {
                        // delete all links

                        // Delete nodelinks
                        this.DeleteAllNodeLinks(id, transaction);

                        if (transaction)
                        {
                            this._dbi.EndTransaction();
                            this._dbi.BeginTransaction();
                        }

                        // Delete information which is not linked anymore.
                        this.DeleteAllInfoLinks(id, transaction);

                        if (transaction)
                        {
                            this._dbi.EndTransaction();
                            this._dbi.BeginTransaction();
                        }

                        // Delete language dependent information which is not linked anymore.
                        this.DeleteAllLangDepInfoLinks(id, transaction);

                        if (transaction)
                        {
                            this._dbi.EndTransaction();
                            this._dbi.BeginTransaction();
                        }

                        // delete normal links
                        this.DeleteLinks(id, transaction);

                        if (transaction)
                        {
                            this._dbi.EndTransaction();
                            this._dbi.BeginTransaction();
                        }

                        // Delete node
                        this.DeleteNode(id, transaction);
                        // The counter rises even if the Node row was already gone.
                        result++;
                    }
                }

                if (transaction)
                {
                    this._dbi.EndTransaction();
                    this._dbi.BeginTransaction();
                }
            }

            // Runs after the node passes have finished. Article rows with no Link pointing at them
            // are removed first, then rows that no Link references in the tables listed by
            // DeleteOrphans.
            this.CleanUpArticleInfos(transaction);

            if (transaction)
            {
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }

            this.DeleteOrphans(transaction);

            return result;
        }

        /// <summary>
        /// Deletes obsolete information.
        /// </summary>
        /// <returns>Number of deleted information.</returns>
        public int CleanUpArticleInfos(bool transaction)
        {
            // Selects Article rows that no Link row references, using the LEFT JOIN ... IS NULL
            // pattern. The table ID is part of the join condition, so a Link row to another table
            // that happens to carry the same ChildID does not keep an article.
            string query = @"SELECT Article.ID
            FROM Article LEFT JOIN Link ON (Article.ID = Link.ChildID AND Link.ChildTableNameID=[TableNameID:]) 
            WHERE Link.ChildID Is Null";

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            // The query pairs Article IDs only with Link rows whose ChildTableNameID is 0.
            parameters.Add(new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, 0));

            DataTable dt = this.ExecuteDBQuery(query, parameters, transaction);
            int iRowCount = dt.Rows.Count;
            List<int> obsoleteInfos = new List<int>();

            for (int i = 0; i < iRowCount; i++)
            {
                obsoleteInfos.Add(Convert.ToInt32(dt.Rows[i]["ID"]));
            }
                
            int affectedRows = 0;

            if (obsoleteInfos.Count > 0)
            {
                // Each ID is followed by a comma and the last comma is trimmed: [3, 8, 15] becomes
                // "3,8,15". All IDs go into one statement, unlike DeleteInformation, which splits
                // them into groups of 1000.
                string strInfosToDelete = obsoleteInfos.Aggregate(string.Empty, (current, num) => current + num.ToString() + ",");

                strInfosToDelete = strInfosToDelete.TrimEnd(',');

                query = "DELETE * FROM Article WHERE Article.ID in (" + strInfosToDelete + ")";
                // Returns the affected-row count reported by the provider, or 0 when no article
                // was found.
                affectedRows = this.ExecuteDBNonQuery(query, null, transaction);
            }

            return affectedRows;
        }

        /// <summary>
        /// Checks if all nodes in the database are linked with at least one other node
        /// </summary>
        /// <returns>'true' if all nodes are or 'false' if at least one node isn't linked</returns>
        public CheckInfo CheckUnusedNodes(BackgroundWorker worker, bool transaction)
        {
            // When the connection is not open, no query runs and the returned CheckInfo keeps its
            // defaults, with Result and AdditionalInfo unassigned.
            var result = new CheckInfo();

            if (this._dbi.State == ConnectionState.Open)
            {
                // A node counts as unused when no NodeLink names it as a child. Nodes with ID 10
                // or below are never reported. The inner join with NodeType also leaves out nodes
                // whose NodeTypeID has no NodeType row.
                string query = "SELECT Node.ID AS NodeID, NodeType.[Label] AS NodeType FROM NodeType INNER JOIN (Node LEFT JOIN NodeLink ON Node.[ID] = NodeLink.[ChildID]) ON NodeType.ID = Node.NodeTypeID WHERE (((Node.ID)>10) AND ((NodeLink.ChildID) Is Null))";

                DataTable dt = this.ExecuteDBQuery(query, null, transaction);

                int iRowCount = dt.Rows.Count;

                List<int> unusedNodeIds = new List<int>();

                if (iRowCount > 0)
                {
                    for (int i = 0; i < iRowCount; i++)
                    {
                        int nodeId = Convert.ToInt32(dt.Rows[i]["NodeID"]);
                        unusedNodeIds.Add(nodeId);
                    }
                }

                // Result is true only for an empty list. AdditionalInfo holds the list in both
                // branches, so callers such as CleanUpDatabase read it without looking at Result.
                if (iRowCount == 0)
                {
                    result.AdditionalInfo = unusedNodeIds;
                    result.Result = true;   
                }
                else
                {
                    result.AdditionalInfo = unusedNodeIds;
                    result.Result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes a node by searching for its id.
        /// </summary>
        public void DeleteNode(int nodeId, bool transaction)
        {
            // Removes only the Node row. Its links and information are left alone, and
            // CleanUpDatabase deletes those before calling this.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, nodeId));
            this.ExecuteDBNonQuery("DELETE FROM Node WHERE ID=[ID:]", parameters, transaction);
        }

        /// <summary>
        /// Deletes all nodelinks where the param is a parent node.
        /// </summary>
        public void DeleteAllNodeLinks(int parentId, bool transaction)
        {
            // Removes the node's outgoing NodeLink rows, so its former children can become unused
            // and show up in the next CheckUnusedNodes pass.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentId));
            this.ExecuteDBNonQuery("DELETE FROM NodeLink WHERE ParentID=[ID:]", parameters, transaction);
        }

        /// <summary>
        /// Deletes all the links which use the same id as their parent.
        /// </summary>
        public void DeleteLinks(int parentId, bool transaction)
        {
            // Touches only the generic Link table. InformationLink, LanguageDependentInfoLink and
            // NodeLink rows stay.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentId));
            this.ExecuteDBNonQuery("DELETE FROM Link WHERE ParentID=[ID:]", parameters, transaction);
        }

        /// <summary>
        /// Deletes all infolinks where the param is a parent node.
        /// </summary>
        public void DeleteAllInfoLinks(int nodeId, bool transaction)
        {
            // Only the InformationLink rows go. The Information rows they pointed to stay until
            // CheckInformationOrphans and DeleteInformation remove them.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId));
            this.ExecuteDBNonQuery("DELETE FROM InformationLink WHERE ParentID=[NodeID:]", parameters, transaction);
        }

        /// <summary>
        /// Deletes all InfoLinks where the param is a parent node.
        /// </summary>
        public void DeleteAllLangDepInfoLinks(int nodeId, bool transaction)
        {
            // Only the LanguageDependentInfoLink rows go. The text rows stay until
            // CheckLangDepInfoOrphans and DeleteLangDepInformation remove them.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId));
            this.ExecuteDBNonQuery("DELETE FROM LanguageDependentInfoLink WHERE ParentID=[NodeID:]", parameters, transaction);
        }

        /// <summary>
        /// Deletes all node links of a given child.
        /// </summary>
        /// <param name="childId">The child ID.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        public void DeleteNodeLinks(int childId, bool transaction)
        {
            // Removes incoming links, where the node is the child. This is the opposite direction
            // from DeleteAllNodeLinks.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
            this.ExecuteDBNonQuery("DELETE FROM NodeLink WHERE ChildID=[ChildID:]", parameters, transaction);
        }
        
        /// <summary>
        /// Deletes all node links of a given child exept for some specific parents.
        /// </summary>
        /// <param name="childId">The child ID.</param>
        /// <param name="parentIds">The specified parent IDs.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        public void DeleteNodeLinksExceptFor(int childId, List<int> parentIds, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childId));
            // Aggregate without a seed throws on an empty list, so parentIds must hold at least
            // one ID.
            // Each parent ID is bound as its own parameter.
            for (int i = 0; i < parentIds.Count; i++)
                parameters.Add(new OleDatabaseCommandParameter("ParentID" + i, OleDbType.Integer, parentIds[i]));
            // Example: parentIds [4, 9] yields "[ParentID0:],[ParentID1:]". The statement then
            // removes every link to childId except those from 4 and 9.
            string parentIdList = parentIds.Select((x, i) => "[ParentID" + i + ":]").Aggregate<string>((cur, next) => cur + "," + next);
            this.ExecuteDBNonQuery("DELETE FROM NodeLink WHERE ChildID=[ChildID:] AND ParentID NOT IN (" + parentIdList + ")", parameters, transaction);
        }
        
        /// <summary>
        /// Gets all language-dependent information associated with a specific node.
        /// </summary>
        /// <param name="nodeId">The id of the node.</param>
        /// <param name="langId">The id of the language requested.</param>
        /// <param name="transaction">If true the underlying query will be performed in a transaction.</param>
        public List<LanguageDependentInformation> GetLanguageDependentInformationList(int nodeId, int langId, bool transaction)
        {
            // Build the list of information IDs (instead of rely on DataView) because the underlying
            // DB provider might be case-sensitive!
            List<string> infoIDList = new List<string>();

            // A non-positive nodeId returns this empty list without a query.
            List<LanguageDependentInformation> result = new List<LanguageDependentInformation>();

            if (nodeId <= 0)
            {
                return result;
            }

            // nodeId is formatted into the SQL with the invariant culture instead of being bound
            // as a parameter. As an int it can only produce digits and a minus sign, and
            // non-positive values have already returned.
            string query = string.Format(CultureInfo.InvariantCulture,
                "SELECT ID, LandenoDefined, LanguageDependentInfoTypeID, LanguageID, Content, LanguageDependentInfoLink.TypeName" +
           @"
            FROM LanguageDependentInfoLink INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID
            WHERE LanguageDependentInfoLink.ParentID={0}",
                nodeId);

            DataTable dt = this.ExecuteDBQuery(query, null, transaction);
            int iRowCount = dt.Rows.Count;

            for (int i = 0; i < iRowCount; i++)
            {
                // Rows are merged by the key LandenoDefined_ID_TypeName, for example "1_57_0". The
                // first row for a key creates the entry. If that row is in the requested language
                // it fills Content. Otherwise its text goes into Translations, and LangID is still
                // set to the requested language. Later rows with the requested language overwrite
                // Content. Rows in other languages are added to Translations only when that
                // language is not already there, so the first text seen for a language wins.
                int infoItemId = Convert.ToInt32(dt.Rows[i]["ID"]);
                int infoItemLandenoDefined = Convert.ToInt32(dt.Rows[i]["LandenoDefined"]);
                int currentInfoItemTypeId = Convert.ToInt32(dt.Rows[i]["LanguageDependentInfoTypeID"]);
                int currentInfoItemLangId = Convert.ToInt32(dt.Rows[i]["LanguageID"]);
                // Content is cast directly to string, so a NULL Content throws
                // InvalidCastException, and the text is trimmed. TypeName goes through ToString,
                // so a NULL TypeName becomes an empty string and forms its own key, separate from
                // "0".
                string infoItemContent = ((string)dt.Rows[i]["Content"]).Trim();
                string infoItemTypeName = dt.Rows[i]["TypeName"].ToString();

                // Check if ID is already in the ID List
                if (!infoIDList.Contains(infoItemLandenoDefined.ToString() + "_" + infoItemId.ToString() + "_" + infoItemTypeName))
                {
                    // ID not yet in the List
                    if (currentInfoItemLangId == langId)
                    {
                        // Add new Information ID to the info ID list                        
                        result.Add(new LanguageDependentInformation { ID = infoItemId, Content = infoItemContent, InformationTypeID = currentInfoItemTypeId, LandenoDefined = infoItemLandenoDefined, LangID = currentInfoItemLangId, TypeName = infoItemTypeName });
                        infoIDList.Add(infoItemLandenoDefined.ToString() + "_" + infoItemId.ToString() + "_" + infoItemTypeName);
                    }
                    else
                    {
                        // Language of the Text id different that the requested Language
                        // so get the Label in the choosen language           
                        // Add new Information ID to the info ID list
                        LanguageDependentInformation LangDepInfo = new LanguageDependentInformation { ID = infoItemId, InformationTypeID = currentInfoItemTypeId, LandenoDefined = infoItemLandenoDefined, LangID = langId, TypeName = infoItemTypeName };
                        LangDepInfo.Translations.Add(currentInfoItemLangId, infoItemContent);
                        result.Add(LangDepInfo);
                        infoIDList.Add(infoItemLandenoDefined.ToString() + "_" + infoItemId.ToString() + "_" + infoItemTypeName);
                    }
                }
                else
                {
                    // Looks up the entry by the same three fields that make up the key, ID,
                    // LandenoDefined and TypeName, so it finds the object created by the first row
                    // for that key.
                    LanguageDependentInformation LangDepInfo = null;

                    foreach (LanguageDependentInformation langDepInfo in result)
                    {
                        if (langDepInfo.ID == infoItemId && langDepInfo.LandenoDefined == infoItemLandenoDefined && langDepInfo.TypeName == infoItemTypeName)
                        {
                            LangDepInfo = langDepInfo;
                            break;
                        }
                    }

                    if (LangDepInfo == null)
                    {
                        throw new NullReferenceException("LanguageDependentInformation is null");
                    }

                    if (currentInfoItemLangId == langId)
                    {
                        LangDepInfo.Content = infoItemContent;
                    }
                    else if (!LangDepInfo.Translations.ContainsKey(currentInfoItemLangId))
                    {
                        LangDepInfo.Translations.Add(currentInfoItemLangId, infoItemContent);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For each text of baseObj, reuses a stored row with the same type, LandenoDefined,
        /// language and exact Content, or inserts a new one, then makes sure baseObj's node links
        /// to it under the text's TypeName. A blank TypeName is set to "0" on the object itself
        /// first, so the caller's objects are changed by this call.
        /// </summary>
        public void SaveLangDepInfoList(BasicObject baseObj, bool transaction)
        {
            foreach (LanguageDependentInformation langDepInfo in baseObj.LangDepInfos)
            {
                if (string.IsNullOrWhiteSpace(langDepInfo.TypeName))
                {
                    langDepInfo.TypeName = "0";
                }

                // The lookup ignores TypeName, so one stored text can be shared by several links
                // that use different type names.
                int iInfoId = this.CheckLanguageDependentInformationInDB(langDepInfo, transaction);
                if (iInfoId == -1)
                {
                    // The new ID is read with the transaction flag passed in. The insert and the
                    // link below always run with the flag set.
                    int newId = this.GetNextFreeId("LanguageDependentInfo", transaction);
                    langDepInfo.ID = newId;

                    // Also writes the translations when SaveTranslations is set. Its return value
                    // is not checked, and the link is created either way.
                    this.SaveLanguageDependentInformation(langDepInfo);
                    this.CreateLinkIfNotExists(baseObj.ID, StructureEnums.TableNames.Node, langDepInfo.ID, StructureEnums.TableNames.LanguageDependentInformation, langDepInfo.TypeName);
                }
                else
                {
                    this.CreateLinkIfNotExists(baseObj.ID, StructureEnums.TableNames.Node , iInfoId, StructureEnums.TableNames.LanguageDependentInformation, langDepInfo.TypeName);

                    // An ID the caller had already set is kept, even when the matching stored row
                    // has a different ID.
                    if (langDepInfo.ID < 1)
                    {
                        langDepInfo.ID = iInfoId;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the main text as one row and, when SaveTranslations is set, one more row per
        /// translation. All rows share info.ID and differ in LanguageID. Example: ID 42, LangID 0
        /// and Translations {1: "a", 2: "b"} write three rows with ID 42. Only the first insert
        /// decides the result, and failed translation inserts are not reported. Always runs with
        /// the transaction flag set.
        /// </summary>
        public bool SaveLanguageDependentInformation(LanguageDependentInformation info)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID));
            parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content));
            parameters.Add(new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID));
            parameters.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, info.LandenoDefined));
            parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, info.LangID));

            bool bSuccess = (this.ExecuteDBNonQuery("INSERT INTO LanguageDependentInfo (ID, Content, LanguageDependentInfoTypeID, LandenoDefined, LanguageID ) VALUES ([ID:], [Content:], [InformationTypeID:], [LandenoDefined:], [LangID:])", parameters, true) == 1);

            // Translations are written only after the main row went in, so a failed first insert
            // leaves no translation rows behind.
            if (bSuccess && info.SaveTranslations)
            {
                foreach (int langID in info.Translations.Keys)
                {
                    parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID));
                    parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Translations[langID]));
                    parameters.Add(new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID));
                    parameters.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, info.LandenoDefined));
                    parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID));

                    this.ExecuteDBNonQuery("INSERT INTO LanguageDependentInfo (ID, Content, LanguageDependentInfoTypeID, LandenoDefined, LanguageID ) VALUES ([ID:], [Content:], [InformationTypeID:], [LandenoDefined:], [LangID:])", parameters, true);
                }
            }

            return bSuccess;
        }

        public int CheckLanguageDependentInformationInDB(LanguageDependentInformation info, bool transaction)
        {
            // Returns the ID of a stored row with the same type, LandenoDefined, language and
            // Content, or -1 when there is none.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, info.InformationTypeID));
            parameters.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, info.LandenoDefined));
            parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, info.LangID));

            DataTable dt = this.ExecuteDBQuery("SELECT ID, Content FROM LanguageDependentInfo WHERE LanguageDependentInfoTypeID=[InfoTypeID:] AND LandenoDefined=[LandenoDefined:] AND LanguageID=[LangID:]", parameters, transaction);

            // The SQL only filters by type, LandenoDefined and language. Content is then compared in
            // memory with string.Equals, which is ordinal and case-sensitive, so the match does
            // not depend on how the provider compares text. The first matching row wins. A null
            // info.Content never matches, and the method returns -1.
            var foundItem = dt.Rows.OfType<DataRow>().FirstOrDefault(row => row["Content"].ToString().Equals(info.Content));

            if (foundItem == null)
            {
                return -1;
            }
            else
            {
            return Convert.ToInt32(foundItem["ID"]);
            }
        }

        /// <summary>
        /// Reads the Information rows linked from nodeID and wraps each in a NumberedObject
        /// carrying the SortNo of its InformationLink row, with a NULL SortNo read as 0. There is
        /// no guard for nodeID &lt;= 0 here, and no ORDER BY, so rows come in provider order.
        /// </summary>
        public List<NumberedObject> GetInformationListWithSortNo(int nodeID, bool transaction)
        {
            List<NumberedObject> result = new List<NumberedObject>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID));

            DataTable dt = this.ExecuteDBQuery(@"SELECT Information.ID, Information.LandenoDefined, InformationLink.SortNo, Information.InformationTypeID, Information.Content, Information.NumericContent
            FROM Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((InformationLink.ParentID)=[NodeID:]))", parameters, transaction);

            int iRowCount = dt.Rows.Count;

            for (int i = 0; i < iRowCount; i++)
            {
                int itemID = Convert.ToInt32(dt.Rows[i]["ID"]);
                int landenoDef = Convert.ToInt32(dt.Rows[i]["LandenoDefined"]);
                int itemSortNo = 0;
                if (dt.Rows[i]["SortNo"] != DBNull.Value)
                {
                    itemSortNo = Convert.ToInt32(dt.Rows[i]["SortNo"]);
                }

                int itemTypeID = Convert.ToInt32(dt.Rows[i]["InformationTypeID"]);
                string itemContent = (string)dt.Rows[i]["Content"];
                double itemNumContent = Convert.ToDouble(dt.Rows[i]["NumericContent"]);

                NumberedObject numInfo = new NumberedObject { SortNo = itemSortNo, Content = new Information(itemContent) { ID = itemID, InformationTypeID = itemTypeID, LandenoDefined = landenoDef, NumericContent = itemNumContent } };
                result.Add(numInfo);
            }

            return result;
        }

        /// <summary>
        /// Performs the same merge as GetLanguageDependentInformationList, but binds the node ID as
        /// a parameter and wraps each result in a NumberedObject. SortNo is read from
        /// LanguageDependentInfo.SortNo, not from the link row. A non-positive nodeID returns an
        /// empty list.
        /// </summary>
        public List<NumberedObject> GetLanguageDependentInformationListWithSortNo(int nodeID, int langID, bool transaction)
        {
            if (nodeID <= 0)
            {
                return new List<NumberedObject>();
            }

            // Temporary ID list
            List<string> infoIDList = new List<string>();

            // Final result list
            List<NumberedObject> result = new List<NumberedObject>();

            // buffered infos list to prevent opening the result reader multiple times (casue it can cause problems)
            List<LangDepInfoPlain> bufferedInfos = new List<LangDepInfoPlain>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID));

            DataTable dt = this.ExecuteDBQuery(@"SELECT LanguageDependentInfo.ID, LanguageDependentInfo.LanguageID, LanguageDependentInfo.LandenoDefined, LanguageDependentInfo.SortNo, LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.Content, LanguageDependentInfoLink.TypeName
                            FROM LanguageDependentInfoLink INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID
                            WHERE LanguageDependentInfoLink.ParentID=[NodeID:]", parameters, transaction);

            // TypeName is part of the SELECT, so this is true whenever the provider returns the
            // column under that name. Otherwise every row gets an empty type name.
            bool typeNames = dt.Columns.IndexOf("TypeName") >= 0;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dtr = dt.Rows[i];

                int itemID = Convert.ToInt32(dtr["ID"]);
                int landenoDef = Convert.ToInt32(dtr["LandenoDefined"]);
                int itemSortNo = 0;

                if (dtr["SortNo"] != DBNull.Value)
                {
                    itemSortNo = Convert.ToInt32(dtr["SortNo"]);
                }

                int itemTypeID = Convert.ToInt32(dtr["LanguageDependentInfoTypeID"]);
                int itemLangId = Convert.ToInt32(dtr["LanguageID"]);
                string itemContent = ((string)dtr["Content"]).Trim();

                string typeName = string.Empty;
                // Any error while reading TypeName is swallowed, and the empty string is kept.
                try 
                {
                    if (typeNames)
                    {
                        typeName = dt.Rows[i]["TypeName"].ToString();
                    }
                }
                catch
                {
                    // nothing to do here. no TypeName existing
                }

                // All rows are copied into plain objects first, so the merge loop below does not
                // go back to the DataTable.
                bufferedInfos.Add(new LangDepInfoPlain { ID = itemID, LandenoDefined = landenoDef, SortNo = itemSortNo, TypeID = itemTypeID, TypeName = typeName, LanguageId = itemLangId, Content = itemContent });
            }

            // Get the other available LangDepInfos            
            int count = bufferedInfos.Count;
            // The rows are merged as in GetLanguageDependentInformationList, keyed by
            // LandenoDefined_ID_TypeName. Each NumberedObject keeps the SortNo of the first row seen
            // for its key.
            for (int i = 0; i < count; i++)
            {
                    int itemID = bufferedInfos[i].ID;
                    int landenoDef = bufferedInfos[i].LandenoDefined;
                    int itemSortNo = bufferedInfos[i].SortNo;
                    int itemTypeID = bufferedInfos[i].TypeID;
                    int itemLangId = bufferedInfos[i].LanguageId;
                    string itemContent = bufferedInfos[i].Content;
                    string itemTypeName = bufferedInfos[i].TypeName;

                    // Builds the same key as the concatenation in
                    // GetLanguageDependentInformationList: LandenoDefined 1, ID 57 and TypeName
                    // "0" give "1_57_0".
                    string langDepInfoIdentifier = string.Format("{0}_{1}_{2}", landenoDef, itemID, itemTypeName);

                    // Check if ID is already in the ID List
                    if (!infoIDList.Contains(langDepInfoIdentifier))
                    {
                        // ID not yet in the List
                        if (itemLangId == langID)
                        {
                            // Add new Information ID to the info ID list
                            NumberedObject numLangDepInfo = new NumberedObject { SortNo = itemSortNo, Content = new LanguageDependentInformation { ID = itemID, Content = itemContent, InformationTypeID = itemTypeID, LandenoDefined = landenoDef, LangID = itemLangId, TypeName = itemTypeName } };
                            result.Add(numLangDepInfo);
                            infoIDList.Add(langDepInfoIdentifier);
                        }
                        else
                        {
                            // Language of the Text id different that the requested Language
                            // so get the Label in the choosen language           
                            // Add new Information ID to the info ID list
                            LanguageDependentInformation langDepInfo = new LanguageDependentInformation { ID = itemID, InformationTypeID = itemTypeID, LandenoDefined = landenoDef, LangID = langID, TypeName = itemTypeName };
                            langDepInfo.Translations.Add(itemLangId, itemContent);
                            NumberedObject numLangDepInfo = new NumberedObject { SortNo = itemSortNo, Content = langDepInfo };
                            result.Add(numLangDepInfo);
                            infoIDList.Add(langDepInfoIdentifier);
                        }
                    }
                    else
                    {
                        LanguageDependentInformation langDepInfo = null;

                        foreach (NumberedObject info in result)
                        {
                            // Every NumberedObject in result holds a LanguageDependentInformation,
                            // because only those are added above, so these casts hold.
                            if (((LanguageDependentInformation)info.Content).ID == itemID && ((LanguageDependentInformation)info.Content).LandenoDefined == landenoDef && ((LanguageDependentInformation)info.Content).TypeName == itemTypeName)
                            {
                                langDepInfo = (LanguageDependentInformation)info.Content;
                                break;
                            }
                        }

                        if (langDepInfo == null)
                        {
                            throw new NullReferenceException("LanguageDependentInformation is null");
                        }

                        if (itemLangId == langID)
                        {
                            langDepInfo.Content = itemContent;
                        }
                        else if (!langDepInfo.Translations.ContainsKey(itemLangId))
                        {
                            langDepInfo.Translations.Add(itemLangId, itemContent);
                        }
                    }
                }

            return result;
        }
        
        /// <summary>
        /// Performs the same read as GetInformationListWithSortNo without the sort number. A
        /// non-positive nodeID returns an empty list without a query.
        /// </summary>
        public List<Information> GetInformationList(int nodeID, bool transaction)
        {
            List<Information> result = new List<Information>();

            if (nodeID <= 0)
            {
                return result;
            }

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID));

            DataTable dt = this.ExecuteDBQuery(@"SELECT Information.ID, Information.LandenoDefined, Information.SortNo, Information.InformationTypeID, Information.Content, Information.NumericContent
            FROM Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((InformationLink.ParentID)=[NodeID:]))", parameters, transaction);

            int iRowCount = dt.Rows.Count;

            for (int i = 0; i < iRowCount; i++)
            {
                int itemID = Convert.ToInt32(dt.Rows[i]["ID"]);
                int landenoDef = Convert.ToInt32(dt.Rows[i]["LandenoDefined"]);

                int itemTypeID = Convert.ToInt32(dt.Rows[i]["InformationTypeID"]);
                string itemContent = (string)dt.Rows[i]["Content"];
                double itemNumContent = Convert.ToDouble(dt.Rows[i]["NumericContent"]);

                Information info = new Information(itemContent) { ID = itemID, InformationTypeID = itemTypeID, LandenoDefined = landenoDef, NumericContent = itemNumContent };
                result.Add(info);
            }

            return result;
        }

        /// <summary>
        /// For each Information of baseObj, reuses a stored row with identical type,
        /// LandenoDefined, Content and NumericContent, or inserts a new one, then makes sure
        /// baseObj's node links to it. Unlike SaveLangDepInfoList, info.ID is not updated when an
        /// existing row is reused. The insert and the link always run with the transaction flag
        /// set, while the lookups use the flag passed in.
        /// </summary>
        public void SaveInformationList(BasicObject baseObj, bool transaction)
        {
            foreach (Information info in baseObj.Infos)
            {
                int iInfoId = this.CheckInformationInDB(info, transaction);
                if (iInfoId == -1)
                {
                    int newId = this.GetNextFreeId("Information", transaction);
                    info.ID = newId;

                    this.SaveInformation(info);
                    this.CreateLinkIfNotExists(baseObj.ID, StructureEnums.TableNames.Node, info.ID, StructureEnums.TableNames.Information);
                }
                else
                {
                    this.CreateLinkIfNotExists(baseObj.ID, StructureEnums.TableNames.Node, iInfoId, StructureEnums.TableNames.Information);
                }
            }
        }

        public int CheckInformationInDB(Information info, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, info.InformationTypeID));
            parameters.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, info.LandenoDefined));
            parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content));
            parameters.Add(new OleDatabaseCommandParameter("NumericContent", OleDbType.Double, info.NumericContent));

            // StrComp with mode 0 compares Content in binary mode, so "ABC" and "abc" are
            // different texts. NumericContent must match exactly as a double, and only the first
            // matching row's ID is returned.
            DataTable dt = this.ExecuteDBQuery("SELECT ID FROM Information WHERE InformationTypeID=[InfoTypeID:] AND LandenoDefined=[LandenoDefined:] AND StrComp(Content, [Content:], 0)= 0 AND NumericContent = [NumericContent:]", parameters, transaction);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["ID"]);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Always runs with the transaction flag set. The overload further down takes the flag as
        /// an argument.
        /// </summary>
        public bool SaveInformation(Information info)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID));
            parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content));
            parameters.Add(new OleDatabaseCommandParameter("NumericContent", OleDbType.Double, info.NumericContent));
            parameters.Add(new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID));
            parameters.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, info.LandenoDefined));

            return (this.ExecuteDBNonQuery("INSERT INTO Information (ID, Content, NumericContent, InformationTypeID, LandenoDefined) VALUES ([ID:], [Content:], [NumericContent:], [InformationTypeID:], [LandenoDefined:])", parameters, true) == 1);
        }

        /// <summary>
        /// Returns the children of parentNodeId through NodeLink, ordered by the link's SortNo. The
        /// inner joins with NodeType and NodeSubType leave out children whose type or subtype ID
        /// has no row in those tables. The integers are cast to the enums without a range check.
        /// </summary>
        public List<Node> GetSubNodes(int parentNodeId, bool transaction)
        {
            List<Node> result = new List<Node>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID:", OleDbType.Integer, parentNodeId));

            DataTable resultsTable = this.ExecuteDBQuery(@"SELECT Node.ID AS ChildID, Node.NodeTypeID, Node.NodeSubTypeID FROM NodeLink INNER JOIN ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) ON NodeLink.ChildID = Node.ID WHERE (((NodeLink.ParentID)=[NodeID:])) ORDER BY NodeLink.SortNo", parameters, transaction);

            foreach (DataRow currentResultRow in resultsTable.Rows)
            {
                int childIdInt = Convert.ToInt32(currentResultRow["ChildID"]);
                int childNodeTypeInt = Convert.ToInt32(currentResultRow["NodeTypeID"]);
                int childNodeSubTypeInt = Convert.ToInt32(currentResultRow["NodeSubTypeID"]);
                StructureEnums.NodeTypes childNodeType = (StructureEnums.NodeTypes)childNodeTypeInt;
                StructureEnums.NodeSubTypes childNodeSubType = (StructureEnums.NodeSubTypes)childNodeSubTypeInt;

                result.Add(new Node(childIdInt, childNodeType, childNodeSubType));
            }

            return result;
        }

        /// <summary>
        /// Performs the same read limited to children with one NodeTypeID, in SortNo order.
        /// </summary>
        public List<Node> GetSubNodes(int parentNodeId, int nodeType, bool transaction)
        {
            List<Node> result = new List<Node>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentNodeId));
            parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, nodeType));
            DataTable resultsTable = this.ExecuteDBQuery(@"SELECT Node.ID AS ChildID, Node.NodeTypeID, Node.NodeSubTypeID FROM NodeLink INNER JOIN ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) ON NodeLink.ChildID = Node.ID WHERE NodeLink.ParentID=[NodeID:] AND Node.NodeTypeID=[NodeTypeID:] ORDER BY NodeLink.SortNo", parameters, transaction);

            foreach (DataRow currentResultRow in resultsTable.Rows)
            {
                int childIdInt = Convert.ToInt32(currentResultRow["ChildID"]);
                int childNodeTypeInt = Convert.ToInt32(currentResultRow["NodeTypeID"]);
                int childNodeSubTypeInt = Convert.ToInt32(currentResultRow["NodeSubTypeID"]);
                StructureEnums.NodeTypes childNodeType = (StructureEnums.NodeTypes)childNodeTypeInt;
                StructureEnums.NodeSubTypes childNodeSubType = (StructureEnums.NodeSubTypes)childNodeSubTypeInt;

                result.Add(new Node(childIdInt, childNodeType, childNodeSubType));
            }

            return result;
        }

        /// <summary>
        /// Performs the same read limited to children with one NodeTypeID and one NodeSubTypeID, in
        /// SortNo order.
        /// </summary>
        public List<Node> GetSubNodes(int parentNodeId, int nodeType, int nodeSubType, bool transaction)
        {
            List<Node> result = new List<Node>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentNodeId));
            parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, nodeType));
            parameters.Add(new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, nodeSubType));
            DataTable resultsTable = this.ExecuteDBQuery(@"SELECT Node.ID AS ChildID, Node.NodeTypeID, Node.NodeSubTypeID FROM NodeLink INNER JOIN ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) ON NodeLink.ChildID = Node.ID WHERE NodeLink.ParentID=[NodeID:] AND Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] ORDER BY NodeLink.SortNo", parameters, transaction);

            foreach (DataRow currentResultRow in resultsTable.Rows)
            {
                int childIdInt = Convert.ToInt32(currentResultRow["ChildID"]);
                int childNodeTypeInt = Convert.ToInt32(currentResultRow["NodeTypeID"]);
                int childNodeSubTypeInt = Convert.ToInt32(currentResultRow["NodeSubTypeID"]);
                StructureEnums.NodeTypes childNodeType = (StructureEnums.NodeTypes)childNodeTypeInt;
                StructureEnums.NodeSubTypes childNodeSubType = (StructureEnums.NodeSubTypes)childNodeSubTypeInt;

                result.Add(new Node(childIdInt, childNodeType, childNodeSubType));
            }

            return result;
        }

        /// <summary>
        /// The ID is computed with the transaction flag set, while the insert uses the flag passed
        /// in. Returns the new ID, or -1 when the insert did not affect exactly one row.
        /// </summary>
        public int CreateNewNode(int nodeTypeID, int nodeSubTypeID, string label, bool transaction)
        {
            int newNodeID = this.GetNextFreeId("Node", true);

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, newNodeID));
            parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, nodeTypeID));
            parameters.Add(new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, nodeSubTypeID));
            parameters.Add(new OleDatabaseCommandParameter("Label", OleDbType.VarWChar, label));

            if (this.ExecuteDBNonQuery("INSERT INTO Node (ID, NodeTypeID, NodeSubTypeID, Label) VALUES ([NodeID:], [NodeTypeID:], [NodeSubTypeID:], [Label:])", parameters, transaction) != 1)
            {
                return -1;
            }

            return newNodeID;
        }

        /// <summary>
        /// Deletes the link from parent item (identified by parentNodeID) to child node (identified by NodeType)
        /// </summary>
        /// <param name="parentNodeID">Parent node ID</param>
        /// <param name="childNodeType">Child node type</param>
        public void DeleteNodeLinkByChildNodeType(int parentNodeID, int childNodeType, int childNodeSubType, bool transaction)
        {
            // The default statement uses the multi-table DELETE with joins. MySQL gets a DELETE
            // ... USING form instead. Both remove only the NodeLink rows from the parent to
            // children of the given type and subtype, and the child nodes themselves stay.
            string query = @"DELETE NodeLink.*
            FROM (Node AS ParentNode INNER JOIN NodeLink ON ParentNode.ID = NodeLink.ParentID) INNER JOIN Node AS ChildNode ON NodeLink.ChildID = ChildNode.ID
            WHERE ChildNode.NodeTypeID=[NodeTypeID:] AND ChildNode.NodeSubTypeID=[NodeSubTypeID:] AND ParentNode.ID=[ParentNodeID:]";

                // Every DBMS type other than MySQL keeps the join form above.
                if (DataRepository.DBMSType == StructureEnums.DatabaseTypes.MySQL)
                {
                    query = @"DELETE FROM NodeLink
                USING Node AS ParentNode, Node AS ChildNode
                WHERE ParentNode.ID = NodeLink.ParentID AND NodeLink.ChildID = ChildNode.ID AND
                ChildNode.NodeTypeID=[NodeTypeID:] AND ChildNode.NodeSubTypeID=[NodeSubTypeID:] AND ParentNode.ID=[ParentNodeID:]";
                }

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, childNodeType));
            parameters.Add(new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, childNodeSubType));
            parameters.Add(new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID));
            this.ExecuteDBNonQuery(query, parameters, transaction);
        }

        /// <summary>
        /// Deletes the link from parent item (identified by parentNodeID) to child node (identified by NodeType)
        /// </summary>
        /// <param name="parentNodeID">Parent node ID</param>
        /// <param name="childNodeType">Child node type</param>
        public void DeleteNodeLinkByChildNodeType(int parentNodeID, int childNodeType, bool transaction)
        {
                // Works like the overload above without the subtype condition, so links to
                // children of that type with any subtype are removed.
                string query = @"DELETE NodeLink.*
            FROM (Node AS ParentNode INNER JOIN NodeLink ON ParentNode.ID = NodeLink.ParentID) INNER JOIN Node AS ChildNode ON NodeLink.ChildID = ChildNode.ID
            WHERE ChildNode.NodeTypeID=[NodeTypeID:] AND ParentNode.ID=[ParentNodeID:]";

                if (DataRepository.DBMSType == StructureEnums.DatabaseTypes.MySQL)
                {
                    query = @"DELETE FROM NodeLink
                USING Node AS ParentNode, Node AS ChildNode
                WHERE ParentNode.ID = NodeLink.ParentID AND NodeLink.ChildID = ChildNode.ID AND
                ChildNode.NodeTypeID=[NodeTypeID:] AND ParentNode.ID=[ParentNodeID:]";
            }

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, childNodeType));
            parameters.Add(new OleDatabaseCommandParameter("ParentNodeID", OleDbType.Integer, parentNodeID));
            this.ExecuteDBNonQuery(query, parameters, transaction);
        }

        /// <summary>
        /// Deletes links from parent item (identified by parentNodeID) to child (identified by NodeType)
        /// </summary>
        /// <param name="parentID">ParentID</param>
        /// <param name="childTableNameID">Child node type name ID</param>      
        public void DeleteLinkByChildType(int parentID, int childTableNameID, bool transaction)
        {
            // Removes all generic Link rows from parentID into one child table, whatever the child
            // IDs are.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, parentID));
            parameters.Add(new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, childTableNameID));
            this.ExecuteDBNonQuery("DELETE FROM Link WHERE ParentID=[NodeID:] AND ChildTableNameID=[ChildTableNameID:]", parameters, transaction);
        }

        /// <summary>
        /// Performs the same insert as SaveInformation(Information) with the transaction flag
        /// passed through. Returns true when exactly one row was inserted.
        /// </summary>
        public bool SaveInformation(Information info, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, info.ID));
            parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, info.Content));
            parameters.Add(new OleDatabaseCommandParameter("NumericContent", OleDbType.Double, info.NumericContent));
            parameters.Add(new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer, info.InformationTypeID));
            parameters.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, info.LandenoDefined));

            return (this.ExecuteDBNonQuery("INSERT INTO Information (ID, Content, NumericContent, InformationTypeID, LandenoDefined) VALUES ([ID:], [Content:], [NumericContent:], [InformationTypeID:], [LandenoDefined:])", parameters, transaction) == 1);
        }

        /// <summary>
        /// For every parent and child pair, with the parent taken as a Node, deletes the link when
        /// CheckLinkInDb finds exactly one matching row. Pairs with no link, or with duplicate
        /// rows, are skipped. Two statements run per pair, so the cost grows with the product of
        /// the list sizes.
        /// </summary>
        public void DeleteLinks(List<int> parentIDs, List<int> childIDs, StructureEnums.TableNames childTableNameID, bool transaction)
        {
            // delete all links

            foreach (int parentId in parentIDs)
            {
                foreach (int childId in childIDs)
                {
                    if (this.CheckLinkInDb(parentId, StructureEnums.TableNames.Node, childId, childTableNameID, transaction))
                    {
                        this.DeleteLink(parentId, childId, childTableNameID, transaction);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the link table the way CreateLink does for a Node parent and deletes the
        /// matching rows. The affected count is not checked, so a missing link is not an error
        /// here.
        /// </summary>
        public void DeleteLink(int parentID, int childID, StructureEnums.TableNames childTableNameID, bool transaction)
        {
            String query;
            OleDatabaseCommandParameterCollection parameters;

            switch (childTableNameID)
            {
                case StructureEnums.TableNames.Information:
                    query = "DELETE FROM InformationLink WHERE ParentID=[ID:] AND ChildID=[ChildID:]";

                    parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID));
                    parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                    break;
                case StructureEnums.TableNames.LanguageDependentInformation:
                    query = "DELETE FROM LanguageDependentInfoLink WHERE ParentID=[ID:] AND ChildID=[ChildID:]";

                    parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID));
                    parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                    break;
                case StructureEnums.TableNames.Node:
                    query = "DELETE FROM NodeLink WHERE ParentID=[ID:] AND ChildID=[ChildID:]";

                    parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID));
                    parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                    break;
                default:
                    query = "DELETE FROM Link WHERE ParentID=[ID:] AND ChildTableNameID=[ChildTableNameID:] AND ChildID=[ChildID:]";

                    parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID));
                    parameters.Add(new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, (int)childTableNameID));
                    parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                    break;
            }

            this.ExecuteDBNonQuery(query, parameters, transaction);
        }

        /// <summary>
        /// Deletes the child Node rows of parentID, not the NodeLink rows that point to them.
        /// DeleteSubNodeLinks removes those links, and it has to run after this method, because
        /// this statement finds the children through the very links DeleteSubNodeLinks deletes.
        /// </summary>
        public void DeleteSubNodes(int parentID, bool transaction)
        {
            string query;

            // DELETE DISTINCTROW is MS Access specific
            if (DataRepository.DBMSType == StructureEnums.DatabaseTypes.Access || DataRepository.DBMSType == StructureEnums.DatabaseTypes.MSSQL)
            {
                query = "DELETE DISTINCTROW Node.* FROM NodeLink INNER JOIN Node ON NodeLink.ChildID = Node.ID WHERE NodeLink.ParentID=[ParentID:]";
            }
            else
            {
                // Every other DBMS type uses DELETE ... USING to join Node with NodeLink.
                query = "DELETE FROM Node USING NodeLink WHERE Node.ID = NodeLink.ChildID AND NodeLink.ParentID=[ParentID:]";
            }

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID));
            this.ExecuteDBNonQuery(query, parameters, transaction);
        }

        /// <summary>
        /// Chooses the table the same way as the four-argument DeleteLink, but accepts only Node
        /// parents and requires an exact count. Anything other than one deleted row throws,
        /// including a link that does not exist and duplicate rows.
        /// </summary>
        public void DeleteLink(int parentID, StructureEnums.TableNames parentTable, int childID, StructureEnums.TableNames childTable, bool transaction)
        {
            if (parentTable != StructureEnums.TableNames.Node)
            {
                throw new Exception("Invalid parent table.");
            }
            else
            {
                string query;
                int childTableId = (int)childTable;
                OleDatabaseCommandParameterCollection parameters;

                switch (childTable)
                {
                    case StructureEnums.TableNames.Information:
                        query = @"DELETE FROM InformationLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                        break;

                    case StructureEnums.TableNames.LanguageDependentInformation:
                        query = @"DELETE FROM LanguageDependentInfoLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                        break;

                    case StructureEnums.TableNames.Node:
                        query = @"DELETE FROM NodeLink WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                        break;

                    default:
                        query = "DELETE FROM Link WHERE ChildTableNameID=[ChildTableNameID:] AND ParentID=[ParentID:] AND ChildID=[ChildID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, childTableId));
                        parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID));
                        parameters.Add(new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, childID));
                        break;
                }

                if (this.ExecuteDBNonQuery(query, parameters, transaction) != 1)
                {
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Returns the nodes that link to the given text ID through LanguageDependentInfoLink.
        /// DISTINCT is needed because LanguageDependentInfo holds one row per language for an ID,
        /// so the join yields each node once per language.
        /// </summary>
        public DataTable GetLangDepInfoTopNodes(int langDepInfoID, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("LangDepInfoID", OleDbType.Integer, langDepInfoID));

            return this.ExecuteDBQuery(@"SELECT DISTINCT Node.ID, Node.NodeTypeID, Node.NodeSubTypeID
            FROM LanguageDependentInfo INNER JOIN (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID
            WHERE LanguageDependentInfo.ID=[LangDepInfoID:]", parameters, transaction);
        }

        /// <summary>
        /// Performs the same query, keeping only links whose SortNo equals sortNo.
        /// </summary>
        public DataTable GetLangDepInfoTopNodes(int langDepInfoID, int sortNo, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("LangDepInfoID", OleDbType.Integer, langDepInfoID));
            parameters.Add(new OleDatabaseCommandParameter("SortNo", OleDbType.Integer, sortNo));

            return this.ExecuteDBQuery(@"SELECT DISTINCT Node.ID, Node.NodeTypeID, Node.NodeSubTypeID
            FROM LanguageDependentInfo INNER JOIN (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID
            WHERE LanguageDependentInfo.ID=[LangDepInfoID:] AND LanguageDependentInfoLink.SortNo=[SortNo:]", parameters, transaction);
        }

        /// <summary>
        /// Writes one _Logging row stamped with the current UTC time and the integer value of
        /// logEvent. Throws unless exactly one row was inserted.
        /// </summary>
        public void AddLoggingInformation(StructureEnums.LoggingEvent logEvent, string toolVersion, string manufacturer, string description, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("TimeStamp", OleDbType.Date, DateTime.UtcNow));
            parameters.Add(new OleDatabaseCommandParameter("Action", OleDbType.Integer, (int)logEvent));
            parameters.Add(new OleDatabaseCommandParameter("ToolVersion", OleDbType.VarWChar, toolVersion));
            parameters.Add(new OleDatabaseCommandParameter("Manufacturer", OleDbType.VarWChar, manufacturer));
            parameters.Add(new OleDatabaseCommandParameter("Description", OleDbType.VarWChar, description));

            if (this.ExecuteDBNonQuery("INSERT INTO _Logging ([TimeStamp], [Action], [ToolVersion], [Manufacturer], [Description]) VALUES ([TimeStamp:], [Action:], [ToolVersion:], [Manufacturer:], [Description:])", parameters, transaction) != 1)
            {
                throw new Exception("Adding log entry failed");
            }
        }

        /// <summary>
        /// Collects the language dependent texts of nodeID and of every node below it through
        /// NodeLink, and tags each with the type and subtype of the node it was read from, or -1
        /// when that node was not found. Subtrees are walked recursively with no record of visited
        /// nodes, so NodeLink must hold no cycle below nodeID.
        /// </summary>
        public List<LanguageDependentInformationInstance> GetAllLDI(int nodeID, bool transaction)
        {
            List<LanguageDependentInformationInstance> result = new List<LanguageDependentInformationInstance>();

            // Asks for language 0, so rows in language 0 fill Content and rows in every other
            // language become translations.
            List<LanguageDependentInformation> ldis = GetLanguageDependentInformationList(nodeID, 0, transaction);
            int nodeTypeId = GetNodeTypeId(nodeID, transaction);
            int nodeSubTypeId = GetNodeSubTypeId(nodeID, transaction);

            foreach (LanguageDependentInformation ldi in ldis)
            {
                LanguageDependentInformationInstance ldiInstance = new LanguageDependentInformationInstance();
                ldiInstance.FillFromObject(ldi);
                ldiInstance.NodeType = nodeTypeId;
                ldiInstance.NodeSubType = nodeSubTypeId;
                result.Add(ldiInstance);
            }

            List<Node> subnodes = GetSubNodes(nodeID, transaction);
            foreach (Node subnode in subnodes)
            {
                // Results from the children are appended after the node's own. With the backward
                // removal of duplicates below, a text found deeper in the tree wins over the same
                // ID on a higher node, together with its NodeType and NodeSubType.
                result.AddRange(GetAllLDI(subnode.Id, transaction));
            }

            // Remove possible duplicates.
            List<int> ids = new List<int>();
            // The loop walks backwards, so removing at i does not shift the indexes still to
            // visit. The last occurrence of each ID is kept and earlier ones are dropped. Example:
            // IDs [5, 7, 5] become [7, 5]. Only ID is compared, so entries that differ only in
            // LandenoDefined or TypeName also count as duplicates.
            for (int i = result.Count - 1; i >= 0; i--)
            {
                bool bDuplicate = ids.Contains(result[i].ID);
                if (bDuplicate)
                {
                    result.RemoveAt(i);
                }
                else
                {
                    ids.Add(result[i].ID);
                }
            }

            return result;
        }

        /// <summary>
        /// Loads every LanguageDependentInfo row except four file and image types and folds them
        /// into one object per ID. The object uses LangID 0: the language 0 row fills Content, and
        /// other languages go into Translations, where a later row for the same language replaces
        /// an earlier one. LandenoDefined, type and TypeName come from the first row seen for the
        /// ID.
        /// </summary>
        public List<LanguageDependentInformation> GetAllLDI(bool transaction)
        {
            Dictionary<int, LanguageDependentInformation> resultDictionary = new Dictionary<int, LanguageDependentInformation>();
            var idsForExclusion = new List<string>
                                      {
                                          //PDF
                                          ((int)StructureEnums.LanguageDependentInfoTypes.PDFChartFile).ToString(CultureInfo.InvariantCulture), 
                                          //LampImage
                                          ((int)StructureEnums.LanguageDependentInfoTypes.LampImage).ToString(CultureInfo.InvariantCulture), 
                                          //LuminaireImage
                                          ((int)StructureEnums.LanguageDependentInfoTypes.LuminaireImage).ToString(CultureInfo.InvariantCulture),
                                          //GEOrefImage
                                          ((int)StructureEnums.LanguageDependentInfoTypes.GeoReferencingImage).ToString(CultureInfo.InvariantCulture)
                                      };
                // The excluded type values are joined with commas for the NOT IN list, for example
                // values a, b, c and d become "a,b,c,d".
                string idsForExclutionString = idsForExclusion.Aggregate((cur, nxt) => cur + "," + nxt);

            string queryLDI = "SELECT * FROM LanguageDependentInfo WHERE " +
            String.Format(" LanguageDependentInfoTypeID NOT in ({0})", idsForExclutionString);

            var LdiData = ExecuteDBQuery(queryLDI, null, transaction);
            foreach (var row in LdiData.Rows.Cast<DataRow>())
            {
                // These are direct unboxing casts. ID, LanguageID, LandenoDefined and
                // LanguageDependentInfoTypeID must be stored as 32-bit integers, or the cast
                // throws InvalidCastException.
                var id = (int)row["ID"];
                var langId = (int)row["LanguageID"];
                var landenoDefined = (int)row["LandenoDefined"];
                var langInfoType = (int)row["LanguageDependentInfoTypeID"];
                var content = (string)row["Content"];
                // TypeName is read from the LanguageDependentInfo table itself here, so the column
                // must exist there or the indexer throws. A NULL value becomes null, not "0".
                var typeName = row["TypeName"] is DBNull ? null : (string)row["TypeName"];
                if (!resultDictionary.ContainsKey(id))
                {
                    resultDictionary[id] = new LanguageDependentInformation
                    {
                        LandenoDefined = landenoDefined,
                        ID = id,
                        InformationTypeID = langInfoType,
                        LangID = 0,
                        TypeName = typeName
                    };
                }
                if (langId == 0)
                {
                    resultDictionary[id].Content = content;
                }
                else
                {
                    resultDictionary[id].Translations[langId] = content;
                }
            }
            return resultDictionary.Values.ToList();
        }

        /// <summary>
        /// Finds UpdateGuid Information rows with LandenoDefined 1 that are linked from more than
        /// one parent, and gives every such parent a new GUID row of its own. Returns the number of
        /// links moved, or -1 if anything throws. Changes made before an exception are not undone
        /// here. Example: GUID row 57 linked from nodes 3 and 9 has ItemCount 2, so both nodes get
        /// new rows and 57 ends up unlinked, which CleanUpUnusedInfos later removes.
        /// </summary>
        public int CheckAndCorrectUpdateGUIDs(bool transaction)
        {
            try
            {
                int correctedGuids = 0;

                // The LEFT JOIN counts the parents of each row, and a row with no link counts 0.
                // HAVING filters on LandenoDefined and type after grouping, which is why both
                // columns are in the GROUP BY.
                string query = @"SELECT Information.ID, Count(InformationLink.ParentID) AS ItemCount
                FROM Information LEFT JOIN InformationLink ON Information.ID = InformationLink.ChildID
                GROUP BY Information.ID, Information.LandenoDefined, Information.InformationTypeID
                HAVING (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoTypeID:]));";

                OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
                parameters.Add(new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, (int)StructureEnums.InfoTypes.UpdateGuid));

                DataTable dt = this.ExecuteDBQuery(query, parameters, transaction);

                List<int> duplicateGuidIds = new List<int>();

                foreach (DataRow row in dt.Rows)
                {
                    int id = Convert.ToInt32(row["ID"]);
                    if (Convert.ToInt32(row["ItemCount"]) > 1)
                    {
                        duplicateGuidIds.Add(id);
                    }
                }

                foreach (int oldGuidId in duplicateGuidIds)
                {
                    // Lists every node linked to the shared row, including the first one, so all
                    // of them are moved to new rows.
                    query = @"SELECT Node.ID
                    FROM Information INNER JOIN (Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) ON Information.ID = InformationLink.ChildID
                    WHERE (((Information.ID)=[ID:]));";

                    parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, oldGuidId));
                    dt = this.ExecuteDBQuery(query, parameters, transaction);

                    List<int> nodeIds = new List<int>();
                    foreach (DataRow row in dt.Rows)
                    {
                        int id = Convert.ToInt32(row["ID"]);
                        nodeIds.Add(id);
                    }

                    correctedGuids += nodeIds.Count;

                    this.CorrectUpdatedGuidsForNodes(nodeIds, oldGuidId, transaction);
                }

                return correctedGuids;
            }
            catch
            {

                return -1;
            }
        }

        /// <summary>
        /// For each node, creates and saves a new UpdateGuid Information row, then moves that
        /// node's InformationLink from oldGuidId to the new row. Saving before the next
        /// CreateUpdateGuid call matters: the next ID is MAX(ID)+1, so two rows built before either
        /// is saved would get the same ID. A null list does nothing.
        /// </summary>
        private void CorrectUpdatedGuidsForNodes(IEnumerable<int> nodeIds, int oldGuidId, bool useTransaction)
        {
            if (nodeIds == null)
            {
                return;
            }

            foreach (int nodeId in nodeIds)
            {
                Information updateGuid = this.CreateUpdateGuid(useTransaction);

                if (!this.SaveInformation(updateGuid, useTransaction))
                {
                    throw new Exception("Failed to save new UpdateGUID.");
                }

                OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
                var newChildIdParameter = new OleDatabaseCommandParameter("NewChildID", OleDbType.Integer, updateGuid.ID);
                var parentIdParameter = new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, nodeId);
                var childIdParameter = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, oldGuidId);

                parameters.Add(newChildIdParameter);
                parameters.Add(parentIdParameter);
                parameters.Add(childIdParameter);

                // The update count is not checked. If the link was already gone, the new
                // Information row stays without a link.
                this.ExecuteDBNonQuery("UPDATE InformationLink SET ChildID=[NewChildID:] WHERE ParentID=[ParentID:] AND ChildID=[ChildID:]", parameters, useTransaction);
            }
        }

        /// <summary>
        /// Builds the row but does not store it. The ID is MAX(ID)+1 of Information at the time of
        /// the call, and Content is a new GUID in its default 36-character hyphenated text form.
        /// </summary>
        public Information CreateUpdateGuid(bool useTransaction)
        {
            return new Information()
            {
                ID = this.GetNextFreeId("Information", useTransaction),
                LandenoDefined = Const.iTRUE,
                InformationTypeID = (int)StructureEnums.InfoTypes.UpdateGuid,
                Content = Guid.NewGuid().ToString()
            };
        }

        /// <summary>
        /// Asserts that a Node exists in the DB.
        /// </summary>
        /// <param name="nodeID">Node ID.</param>
        /// <param name="nodeType">Expected type.</param>
        /// <param name="nodeSubType">Expected subtype.</param>
        /// <param name="checkDeleted">If true also check for deletion marker.</param>
        /// <param name="transaction">If true the underlying query will be performed in a transaction.</param>
        /// <returns>The result for this check.</returns>
        public DBA.NodeResult AssertNodeInDB(int nodeID, int nodeType, int nodeSubType, bool checkDeleted, bool transaction)
        {
            // Problems are combined into one DBA.NodeResult with |, so one call can report several
            // of them. Success is returned only when no flag was set.
            string query = "SELECT ID, NodeTypeID, NodeSubTypeID FROM Node WHERE ID=[NodeID:]";

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID));
            DataTable dt = this.ExecuteDBQuery(query, parameters, transaction);

            if (dt.Rows.Count == 1)
            {
                DBA.NodeResult checkResult = DBA.NodeResult.None;

                // With a NULL NodeTypeID this keeps the value -2, and then only the nodeType
                // argument can select the article status check below.
                int currentNodeType = -2;

                if (dt.Rows[0]["NodeTypeID"] != DBNull.Value)
                {
                    currentNodeType = Convert.ToInt32(dt.Rows[0]["NodeTypeID"]);
                    // A nodeType of -1 skips the type comparison. nodeSubType works the same way
                    // below.
                    if (nodeType != -1 && currentNodeType != nodeType)
                    {
                        checkResult |= DBA.NodeResult.NodeTypeMismatch;
                    }
                }
                else
                {
                    checkResult |= DBA.NodeResult.NodeTypeNull;
                }

                if (dt.Rows[0]["NodeSubTypeID"] != DBNull.Value)
                {
                    int currentNodeSubType = Convert.ToInt32(dt.Rows[0]["NodeSubTypeID"]);
                    if (nodeSubType != -1 && currentNodeSubType != nodeSubType)
                    {
                        checkResult |= DBA.NodeResult.NodeSubTypeMismatch;
                    }
                }
                else
                {
                    checkResult |= DBA.NodeResult.NodeSubTypeNull;
                }

                // Check article status
                if (checkDeleted)
                {
                    // The article status check runs when either the expected type or the stored
                    // type is Article.
                    if (nodeType == (int)StructureEnums.NodeTypes.Article || currentNodeType == (int)StructureEnums.NodeTypes.Article)
                    {
                        query = "SELECT ArticleID, ArticleStatusID FROM _ArticleStatus WHERE ArticleID=[ArticleNodeID:]";
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ArticleNodeID", OleDbType.Integer, nodeID));
                        dt = this.ExecuteDBQuery(query, parameters, transaction);

                        if (dt.Rows.Count == 0)
                        {
                            checkResult |= DBA.NodeResult.ArticleStatusMissing;
                        }
                        else if (dt.Rows[0]["ArticleStatusID"] != DBNull.Value)
                        {
                            int articleStatus = Convert.ToInt32(dt.Rows[0]["ArticleStatusID"]);
                            // Bit 16 of ArticleStatusID is read as the deletion mark. For example,
                            // status 18 (16 + 2) sets NodeMarkedDeleted, and status 15 does not.
                            if ((articleStatus & 16) == 16)
                            {
                                checkResult |= DBA.NodeResult.NodeMarkedDeleted;
                            }
                        }
                        else
                        {
                            checkResult |= DBA.NodeResult.ArticleStatusNull;
                        }
                    }

                    // check for delete flag in infos
                    if (this.IsNodeMarkedDeleted(nodeID, transaction))
                    {
                        checkResult |= DBA.NodeResult.NodeMarkedDeleted;
                    }
                }

                if (checkResult == DBA.NodeResult.None)
                {
                    checkResult = DBA.NodeResult.Success;
                }

                return checkResult;
            }
            else
            {
                // No row means the node was not found, and more than one row means the ID is not
                // unique. No type or deletion checks run in either case.
                if (dt.Rows.Count > 1)
                {
                    return DBA.NodeResult.NodeIDNotUnique;
                }
                else
                {
                    return DBA.NodeResult.NodeNotFound;
                }
            }
        }

        /// <summary>
        /// Runs four orphan passes in order: Information, language dependent texts, LampMF and
        /// geometry height LEO rows. Each check returns the orphan IDs in AdditionalInfo. That
        /// value is tested for null because the checks do not assign it when the connection is not
        /// open.
        /// </summary>
        public void CleanUpUnusedInfos(bool transaction)
        {
            // Check for obsolete information            
            CheckInfo checkResult = this.CheckInformationOrphans(transaction);

            if (transaction)
            {
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }

            // The cast expects a List<int>, which is the only type the check methods assign.
            List<int> obsoleteInfos = (List<int>)checkResult.AdditionalInfo;

            if (obsoleteInfos != null)
            {
                this.DeleteInformation(obsoleteInfos, transaction);
            }

            if (transaction)
            {
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }

            // Check for obsolete language dependent information
            checkResult = this.CheckLangDepInfoOrphans(transaction);

            if (transaction)
            {                
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }

            List<int> obsoleteLangDepInfos = (List<int>)checkResult.AdditionalInfo;

            if (obsoleteLangDepInfos != null)
            {
                this.DeleteLangDepInformation(obsoleteLangDepInfos, transaction);
            }

            if (transaction)
            {
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }


            // check all unlinked lamp mf
            checkResult = this.CheckLampMFOrphans(transaction);
            if (transaction)
            {
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }

            List<int> obsoleteLampMf = (List<int>)checkResult.AdditionalInfo;

            if (obsoleteLampMf != null)
            {
                // LampMF rows are deleted by their own repository, resolved from Locator, as are
                // the geometry rows below.
                Locator.Resolve<LampRepository>().DeleteLampMF(obsoleteLampMf, transaction);
            }

            if (transaction)
            {
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }

            // check all geometry height leos
            checkResult = this.CheckGeoHeightLEOOrphans(transaction);
            if (transaction)
            {
                this._dbi.EndTransaction();
                this._dbi.BeginTransaction();
            }

            List<int> obsoleteGeometryHeightLeos = (List<int>)checkResult.AdditionalInfo;

            if (obsoleteGeometryHeightLeos != null)
            {
                Locator.Resolve<GeometryRepository>().DeleteGeometryHeightLEO(obsoleteGeometryHeightLeos, transaction);
            }
        }

        /// <summary>
        /// Rebuilds five lookup tables from the enums. &amp;= on bool does not short-circuit, so
        /// every import runs even after one has failed, and the result is false if any of them
        /// failed.
        /// </summary>
        public bool ImportEnums()
        {
            bool result = true;

            result &= this.ImportTableNames();

            result &= this.ImportEnum(Enum.GetValues(typeof(StructureEnums.NodeTypes)), "NodeType");

            result &= this.ImportEnum(Enum.GetValues(typeof(StructureEnums.NodeSubTypes)), "NodeSubType");

            result &= this.ImportEnum(Enum.GetValues(typeof(StructureEnums.LanguageDependentInfoTypes)), "LanguageDependentInfoType", true);

            result &= this.ImportEnum(Enum.GetValues(typeof(StructureEnums.InfoTypes)), "InformationType", true);

            return result;
        }

        private bool ImportTableNames()
        {
            bool result = true;

            try
            {
                this.BeginTransaction();

                // The table is emptied and refilled from the enum, one row per value. The ID is the
                // numeric value and Content is the first member name declared for it. On any
                // exception the transaction is rolled back, which restores the old rows.
                this.ExecuteDBNonQuery("DELETE FROM TableName", null, true);

                // Distinct keeps aliases that share one value from producing two rows with the
                // same ID.
                foreach (StructureEnums.TableNames currentValue in Enum.GetValues(typeof(StructureEnums.TableNames)).Cast<StructureEnums.TableNames>().Distinct())
                {
                    OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, (int)currentValue));
                    parameters.Add(new OleDatabaseCommandParameter("[Content:]", OleDbType.VarWChar, FirstName(currentValue)));
                    // PrimaryKeyName is written as an empty string for every row.
                    parameters.Add(new OleDatabaseCommandParameter("[PrimaryKeyName:]", OleDbType.VarWChar, string.Empty));
                    this.ExecuteDBNonQuery("INSERT INTO TableName ([ID], [Content], [PrimaryKeyName]) VALUES ([ID:], [Content:], [PrimaryKeyName:])", parameters, true);
                }
            }
            catch
            {
                result = false;
            }

            if (result)
            {
                this.EndTransaction();
            }
            else
            {
                this.RollBackTransaction();
            }

            return result;
        }

        /// <summary>
        /// The first declared name of an enum value; aliases share one value, and the SQL finds
        /// rows by these names (e.g. NodeType "Geometry", NodeSubType "Lamp").
        /// </summary>
        private static string FirstName(object value)
        {
            // Searches the enum's public static fields, which are its members, for the first one
            // whose value equals the argument. First would throw if none matched, but the callers
            // here only pass values taken from the same enum.
            return value.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(field => field.GetValue(null).Equals(value)).Name;
        }

        private bool ImportEnum(Array enumValues, string tableName)
        {
            // Each lookup table is rebuilt from the enum, one row per value. The numeric value
            // becomes ID and the first member name declared for it becomes Label. Any exception
            // rolls back both the delete and the inserts.
            string queryDel = string.Format("DELETE FROM [{0}]", tableName);
            string queryIns = string.Format("INSERT INTO [{0}] (ID, [Label]) VALUES ([ID:], [Label:])", tableName);

            bool result = true;

            // BeginTransaction is called before the try block, so an exception from it propagates
            // to the caller instead of turning into a false result.
            this.BeginTransaction();
            
            try
            {
                this.ExecuteDBNonQuery(queryDel, null, true);

                foreach (object currentValue in enumValues.Cast<object>().Distinct())
                {
                    OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
                    // (int) on the boxed enum value is an unboxing cast, so each enum passed in
                    // must have int as its underlying type, or InvalidCastException ends the
                    // import with a rollback.
                    parameters.Add(new OleDatabaseCommandParameter("ID:", OleDbType.Integer, (int)currentValue));
                    parameters.Add(new OleDatabaseCommandParameter("Label:", OleDbType.VarWChar, FirstName(currentValue)));
                    
                    this.ExecuteDBNonQuery(queryIns, parameters, true);
                }
            }
            catch
            {
                result = false;
            }

            if (result)
            {
                this.EndTransaction();
            }
            else
            {
                this.RollBackTransaction();
            }

            return result;
        }

        /// <summary>
        /// Works like the two-argument ImportEnum with one more column, LandenoDefined, set from
        /// the flag through Const.iTRUE or Const.iFALSE.
        /// </summary>
        private bool ImportEnum(Array enumValues, string tableName, bool landenoDefined)
        {
            string queryDel = string.Format("DELETE FROM [{0}]", tableName);
            string queryIns = string.Format("INSERT INTO [{0}] (ID, [Label], [LandenoDefined]) VALUES ([ID:], [Label:], [LandenoDefined:])", tableName);

            bool result = true;

            this.BeginTransaction();

            try
            {
                this.ExecuteDBNonQuery(queryDel, null, true);

                foreach (object currentValue in enumValues.Cast<object>().Distinct())
                {
                    OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("ID:", OleDbType.Integer, (int)currentValue));
                    parameters.Add(new OleDatabaseCommandParameter("Label:", OleDbType.VarWChar, FirstName(currentValue)));
                    // The same LandenoDefined value is written to every row of the table.
                    parameters.Add(new OleDatabaseCommandParameter("LandenoDefined:", OleDbType.Integer, (landenoDefined ? Const.iTRUE : Const.iFALSE)));

                    this.ExecuteDBNonQuery(queryIns, parameters, true);
                }
            }
            catch
            {
                result = false;
            }

            if (result)
            {
                this.EndTransaction();
            }
            else
            {
                this.RollBackTransaction();
            }

            return result;
        }

        /// <summary>
        /// Returns the IDs of LanguageDependentInfo rows that no LanguageDependentInfoLink row
        /// points to. DISTINCT is needed because one ID has a row per language. With the connection
        /// closed, Result is false and AdditionalInfo is not assigned.
        /// </summary>
        public CheckInfo CheckLangDepInfoOrphans(bool transaction)
        {
            CheckInfo result = new CheckInfo();

            if (this._dbi.State == ConnectionState.Open)
            {
                string query = @"SELECT DISTINCT LanguageDependentInfo.ID
                FROM LanguageDependentInfo LEFT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID
                WHERE (((LanguageDependentInfoLink.ChildID) Is Null));";

                DataTable dt = this.ExecuteDBQuery(query, null, transaction);

                int iRowCount = dt.Rows.Count;

                List<int> orphanedInfoIds = new List<int>();
                if (iRowCount > 0)
                {
                    for (int i = 0; i < iRowCount; i++)
                    {
                        int itemID = Convert.ToInt32(dt.Rows[i]["ID"]);
                        orphanedInfoIds.Add(itemID);
                    }
                }

                if (iRowCount == 0)
                {
                    result.Result = true;
                    result.AdditionalInfo = orphanedInfoIds;
                }
                else
                {
                    result.Message = "Some language dependent information are unlinked!";
                    result.Result = false;
                    result.AdditionalInfo = orphanedInfoIds;
                }
            }
            else
            {
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Performs the same check for Information rows without an InformationLink. A false Result
        /// with no AdditionalInfo means the check did not run at all.
        /// </summary>
        public CheckInfo CheckInformationOrphans(bool transaction)
        {
            CheckInfo result = new CheckInfo();

            if (this._dbi.State == ConnectionState.Open)
            {
                string query = @"SELECT DISTINCT Information.ID AS ID
                FROM Information LEFT JOIN InformationLink ON Information.ID = InformationLink.ChildID
                WHERE (((InformationLink.ChildID) Is Null));";

                DataTable dt = this.ExecuteDBQuery(query, null, transaction);

                int iRowCount = dt.Rows.Count;

                List<int> orphanedInfoIds = new List<int>();
                if (iRowCount > 0)
                {
                    for (int i = 0; i < iRowCount; i++)
                    {
                        int itemID = Convert.ToInt32(dt.Rows[i]["ID"]);
                        orphanedInfoIds.Add(itemID);
                    }
                }

                if (iRowCount == 0)
                {
                    result.Result = true;
                    result.AdditionalInfo = orphanedInfoIds;
                }
                else
                {
                    result.Message = "Not all information are linked.!";
                    result.Result = false;
                    result.AdditionalInfo = orphanedInfoIds;
                }
            }
            else
            {
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Finds LampMF rows in two steps. It first collects the IDs that Link references with
        /// ChildTableNameID 19, then selects the LampMF rows outside that list. Result is true when
        /// none are orphaned.
        /// </summary>
        public CheckInfo CheckLampMFOrphans(bool transaction)
        {
            CheckInfo result = new CheckInfo();

            if (this._dbi.State == ConnectionState.Open)
            {
                // Select all LampMFIDs currently in use
                string query = "SELECT DISTINCT ChildID FROM Link WHERE Link.ChildTableNameID = [ChildTable:];";

                OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
                parameters.Add(new OleDatabaseCommandParameter("ChildTable", OleDbType.Integer, 19));
                DataTable dt = this.ExecuteDBQuery(query, parameters, transaction);

                int resultCount = dt.Rows.Count;

                // Used IDs 4, 7 and 12 build "(4,7,12)". The trailing comma is removed before the
                // closing parenthesis is added.
                StringBuilder usedIDs = new StringBuilder("(");

                if (resultCount > 0)
                {
                    for (int i = 0; i < resultCount; ++i)
                    {
                        usedIDs.Append(Convert.ToInt32(dt.Rows[i]["ChildID"]).ToString() + ",");
                    }

                    // Delete last order-separator
                    usedIDs.Remove(usedIDs.Length - 1, 1);
                    usedIDs.Append(")");
                }
                else
                {
                    // With no used IDs the list becomes "(-1)", because an empty NOT IN () is not
                    // valid SQL. Every LampMF row whose ID is not -1 then counts as orphaned.
                    usedIDs.Append("-1)");
                }

                // Select all LampMFs that are not in use.
                query = "SELECT ID FROM LampMF WHERE LampMF.ID NOT IN " + usedIDs;
                dt = this.ExecuteDBQuery(query, null, transaction);

                resultCount = dt.Rows.Count;

                List<int> orphanedInfoIds = new List<int>();
                if (resultCount > 0)
                {
                    for (int i = 0; i < resultCount; ++i)
                    {
                        int itemID = Convert.ToInt32(dt.Rows[i]["ID"]);
                        orphanedInfoIds.Add(itemID);
                    }
                }

                if (resultCount == 0)
                {
                    result.Result = true;
                    result.AdditionalInfo = orphanedInfoIds;
                }
                else
                {
                    result.Message = "Not all lamp MF are linked.!";
                    result.Result = false;
                    result.AdditionalInfo = orphanedInfoIds;
                }
            }
            else
            {
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// Performs the same two-step check as CheckLampMFOrphans against
        /// GeometryHeightLightEmittingObject, using ChildTableNameID 18. DeleteOrphans lists the
        /// same table under key 18.
        /// </summary>
        public CheckInfo CheckGeoHeightLEOOrphans(bool transaction)
        {
            CheckInfo result = new CheckInfo();

            if (this._dbi.State == ConnectionState.Open)
            {
                // Select all GeometryHeightLEOIDs currently in use
                string query = "SELECT DISTINCT ChildID FROM Link WHERE Link.ChildTableNameID = [ChildTable:];";

                OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
                parameters.Add(new OleDatabaseCommandParameter("ChildTable", OleDbType.Integer, 18));
                DataTable dt = this.ExecuteDBQuery(query, parameters, transaction);

                int resultCount = dt.Rows.Count;

                StringBuilder usedIDs = new StringBuilder("(");

                if (resultCount > 0)
                {
                    for (int i = 0; i < resultCount; ++i)
                    {
                        usedIDs.Append(Convert.ToInt32(dt.Rows[i]["ChildID"]).ToString() + ",");
                    }

                    // Delete last order-separator
                    usedIDs.Remove(usedIDs.Length - 1, 1);
                    usedIDs.Append(")");
                }
                else
                {
                    usedIDs.Append("-1)");
                }

                // Select all geometry height LEOs that are not in use.
                query = "SELECT ID FROM GeometryHeightLightEmittingObject WHERE ID NOT IN " + usedIDs;
                dt = this.ExecuteDBQuery(query, null, transaction);

                resultCount = dt.Rows.Count;

                List<int> orphanedInfoIds = new List<int>();
                if (resultCount > 0)
                {
                    for (int i = 0; i < resultCount; ++i)
                    {
                        int itemID = Convert.ToInt32(dt.Rows[i]["ID"]);
                        orphanedInfoIds.Add(itemID);
                    }
                }

                if (resultCount == 0)
                {
                    result.Result = true;
                    result.AdditionalInfo = orphanedInfoIds;
                }
                else
                {
                    result.Message = "Not all geometry height leo entries are linked.!";
                    result.Result = false;
                    result.AdditionalInfo = orphanedInfoIds;
                }
            }
            else
            {
                result.Result = false;
            }

            return result;
        }
        
        /// <summary>
        /// Gets a list of IDs of the nodes containing the given Information.
        /// </summary>
        /// <param name="information">The Information to look for.</param>
        /// <param name="useTransaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>List of node IDs.</returns>
        public List<int> GetNodeIdsWithInformation(Information information, bool useTransaction)
        {
            // Content is compared with Like, so wildcard characters in information.Content act as
            // a pattern, while the other three fields must match exactly. A node appears once per
            // matching row, so the list can contain duplicates.
            List<int> result = new List<int>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection
                {
                    new OleDatabaseCommandParameter("InformationTypeID:", OleDbType.Integer, information.InformationTypeID),
                    new OleDatabaseCommandParameter("LandenoDefined:", OleDbType.Integer, information.LandenoDefined),
                    new OleDatabaseCommandParameter("Content:", OleDbType.VarWChar, information.Content),
                    new OleDatabaseCommandParameter("NumericContent:", OleDbType.Double, information.NumericContent)
                };
            // using disposes the DataTable once the IDs have been copied out.
            using (DataTable dt = ExecuteDBQuery(@"SELECT InformationLink.ParentID AS NodeID FROM Information INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID WHERE (((Information.InformationTypeID)=[InformationTypeID:]) AND ((Information.LandenoDefined)=[LandenoDefined:]) AND ((Information.Content) Like [Content:]) AND ((Information.NumericContent)=[NumericContent:]));", parameters, useTransaction))
            {
                foreach (DataRow row in dt.Rows)
                {
                    if (row[0] != DBNull.Value)
                    {
                        // (int) is an unboxing cast, so ParentID must come back as a 32-bit
                        // integer or InvalidCastException is thrown.
                        result.Add((int)row[0]);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Gets the number of nodes in database.
        /// </summary>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>The number of nodes in database.</returns>
        public int GetNoNodes(bool transaction)
        {
            // COUNT returns a row even for an empty table, so -1 comes back only if the provider
            // returns no row at all.
            string query = "SELECT count(ID) AS NoNodes FROM Node";

            var queryResult = this.ExecuteDBQuery(query, null, transaction);

            if (queryResult.Rows.Count > 0)
            {
                return Convert.ToInt32(queryResult.Rows[0]["NoNodes"]);
            }

            return -1;
        }

        /// <summary>
        /// Compacts the Access file through the JRO Jet engine into a .BAK file next to it, then
        /// puts the compacted file in place of the original. If compaction throws, the original is
        /// left as it was. Nothing happens when DbPath does not exist.
        /// </summary>
        public void RepairAndCompactDatabase()
        {
            var repository = (RepositoryStorage)Locator.Resolve<RepositoryStorage>();
            if (File.Exists(repository.DbPath))
            {
                JRO.JetEngineClass jetEngine = new JRO.JetEngineClass();
                string databaseName = repository.DbPath;

                jetEngine.CompactDatabase("Data Source=" + databaseName,
                    "Data Source=" + databaseName + ".BAK");

                if (File.Exists(databaseName + ".BAK"))
                {
                    // The original is deleted before the move. A failure between the two steps
                    // leaves only the .BAK copy on disk.
                    File.Delete(databaseName);
                    File.Move(databaseName + ".BAK", databaseName);
                }
            }
        }

        /// <summary>
        /// Gets the number of nodes of the given type in database.
        /// </summary>
        /// <param name="nodeType">Type of nodes to count.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>The number of nodes in database with the given type.</returns>
        public int GetNoNodesByType(StructureEnums.NodeTypes nodeType, bool transaction)
        {
            string query = @"SELECT count(ID) AS NoNodes FROM Node WHERE NodeTypeID=[NodeTypeID:]";

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)nodeType));

            var queryResult = this.ExecuteDBQuery(query, parameters, transaction);

            if (queryResult.Rows.Count > 0)
            {
                return Convert.ToInt32(queryResult.Rows[0]["NoNodes"]);
            }

            return -1;
        }

        /// <summary>
        /// Gets the number of nodes of the given type and sub-type in database.
        /// </summary>
        /// <param name="nodeType">Type of nodes to count.</param>
        /// <param name="nodeSubType">Subtype of nodes to count.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>The number of nodes in database with the given type and subtype.</returns>
        public int GetNoNodesByType(StructureEnums.NodeTypes nodeType, StructureEnums.NodeSubTypes nodeSubType, bool transaction)
        {
            string query = @"SELECT count(ID) AS NoNodes FROM Node WHERE NodeTypeID=[NodeTypeID:] AND NodeSubTypeID=[NodeSubTypeID:]";

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)nodeType));
            parameters.Add(new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)nodeSubType));

            var queryResult = this.ExecuteDBQuery(query, parameters, transaction);

            if (queryResult.Rows.Count > 0)
            {
                return Convert.ToInt32(queryResult.Rows[0]["NoNodes"]);
            }

            return -1;
        }

        /// <summary>
        /// Gets the number of entries in the given table.
        /// </summary>
        /// <param name="tableName">The table to run the query on.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>The number of entries in the given table.</returns>
        public int GetNoEntries(string tableName, bool transaction)
        {
            // tableName is put into the SQL as given. The empty parameter collection binds
            // nothing.
            string query = "SELECT count(*) AS NoEntries FROM " + tableName;

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            var queryResult = this.ExecuteDBQuery(query, parameters, transaction);

            if (queryResult.Rows.Count > 0)
            {
                return Convert.ToInt32(queryResult.Rows[0]["NoEntries"]);
            }

            return -1;
        }

        /// <summary>
        /// Removes the outgoing NodeLink rows of parentID. It runs the same statement as
        /// DeleteAllNodeLinks.
        /// </summary>
        public void DeleteSubNodeLinks(int parentID, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ParentID", OleDbType.Integer, parentID));
            this.ExecuteDBNonQuery("DELETE FROM NodeLink WHERE ParentID=[ParentID:]", parameters, transaction);
        }

        /// <summary>
        /// Deletes in groups of 1000 IDs. The loop runs Count/1000 + 1 times: 2500 IDs give groups
        /// of 1000, 1000 and 500, while exactly 2000 IDs produce a third, empty group that returns
        /// early. An empty list returns on the first pass without a statement.
        /// </summary>
        public void DeleteInformation(List<int> infoIDs, bool transaction)
        {
            for (int iter = 0; iter <= infoIDs.Count / 1000; ++iter)
            {
                string strInfosToDelete = infoIDs.Skip(iter * 1000).Take(1000).
                    Aggregate(string.Empty, (current, num) => current + num.ToString() + ",");

                strInfosToDelete = strInfosToDelete.TrimEnd(',');

                if (strInfosToDelete == string.Empty)
                {
                    //// No infos to delete
                    return;
                }
                string query = "DELETE FROM Information WHERE ID In (" + strInfosToDelete + ")";
                this.ExecuteDBNonQuery(query, null, transaction);
            }
        }

        /// <summary>
        /// Uses the same grouping as DeleteInformation. The condition is on ID alone, so every
        /// language row of each ID is removed.
        /// </summary>
        public void DeleteLangDepInformation(List<int> infoIDs, bool transaction)
        {
            for (int iter = 0; iter <= infoIDs.Count / 1000; ++iter)
            {
                string strInfosToDelete = infoIDs.Skip(iter * 1000).Take(1000).
                    Aggregate(string.Empty, (current, num) => current + num.ToString() + ",");

                strInfosToDelete = strInfosToDelete.TrimEnd(',');

                if (strInfosToDelete == string.Empty)
                {
                    //// No infos to delete
                    return;
                }
                string query = "DELETE FROM LanguageDependentInfo WHERE ID In (" + strInfosToDelete + ")";
                this.ExecuteDBNonQuery(query, null, transaction);
            }
        }

        /// <summary>
        /// Merges all language rows of one ID into one object for langID. The row in that language
        /// fills Content, and the others go into Translations. Returns null when the ID has no
        /// rows.
        /// </summary>
        public LanguageDependentInformation GetLanguageDependentInformation(int ldiID, int langID, bool transaction)
        {
            LanguageDependentInformation LangDepInfo = null;

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, ldiID));

            DataTable dt = this.ExecuteDBQuery("SELECT * FROM LanguageDependentInfo WHERE ID=[ID:]", parameters, transaction);
            int iRowCount = dt.Rows.Count;

            for (int i = 0; i < iRowCount; i++)
            {
                int itemID = Convert.ToInt32(dt.Rows[i]["ID"]);
                int landenoDef = Convert.ToInt32(dt.Rows[i]["LandenoDefined"]);
                int informationTypeID = Convert.ToInt32(dt.Rows[i]["LanguageDependentInfoTypeID"]);
                int informationLangID = Convert.ToInt32(dt.Rows[i]["LanguageID"]);
                string informationContent = ((string)dt.Rows[i]["Content"]).Trim();

                string informationTypeName = string.Empty;
                try
                {
                    // The result of SELECT * from LanguageDependentInfo is searched for a column
                    // with this qualified name. When there is none, TypeName stays empty.
                    if (dt.Columns.IndexOf("LanguageDependentInfoLink.TypeName") >= 0)
                    {
                        informationTypeName = dt.Rows[i]["LanguageDependentInfoLink.TypeName"].ToString();
                    }
                }
                catch
                {
                }

                if (LangDepInfo == null)
                {
                    // ID not yet in the List
                    if (informationLangID == langID)
                    {
                        // Add new Information ID to the info ID list                        
                        LangDepInfo = new LanguageDependentInformation { ID = itemID, Content = informationContent, InformationTypeID = informationTypeID, LandenoDefined = landenoDef, LangID = informationLangID, TypeName = informationTypeName };
                    }
                    else
                    {
                        // Language of the Text id different that the requested Language
                        // so get the Label in the choosen language           
                        // Add new Information ID to the info ID list
                        LangDepInfo = new LanguageDependentInformation { ID = itemID, InformationTypeID = informationTypeID, LandenoDefined = landenoDef, LangID = langID, TypeName = informationTypeName };
                        LangDepInfo.Translations.Add(informationLangID, informationContent);
                    }
                }
                else if (informationLangID == langID)
                {
                    LangDepInfo.Content = informationContent;
                }
                else
                {
                    LangDepInfo.Translations.Add(informationLangID, informationContent);
                }
            }

            return LangDepInfo;
        }

        /// <summary>
        /// Updates the text for langDepInfo.LangID and, when SaveTranslations is set, each
        /// translation, inserting a row for any language that has none yet. Returns false, without
        /// touching translations, when the main update does not change exactly one row. Otherwise
        /// it returns false only if one of the fallback inserts fails.
        /// </summary>
        public bool UpdateLanguageDependentInfo(LanguageDependentInformation langDepInfo, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, langDepInfo.Content));
            parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, langDepInfo.ID));
            parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langDepInfo.LangID));

            if (this.ExecuteDBNonQuery("UPDATE LanguageDependentInfo SET Content=[Content:] WHERE ID=[ID:] AND LanguageID=[LangID:]", parameters, transaction) != 1)
            {
                return false;
            }

            bool success = true;

            if (langDepInfo.SaveTranslations)
            {
                foreach (KeyValuePair<int, string> kvp in langDepInfo.Translations)
                {
                    parameters = new OleDatabaseCommandParameterCollection();
                    parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, kvp.Value));
                    parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, langDepInfo.ID));
                    parameters.Add(new OleDatabaseCommandParameter("LangID", OleDbType.Integer, kvp.Key));

                    // Any count other than 1 is taken to mean the language row is missing, and an
                    // insert follows. The inserted row gets no SortNo value.
                    if (this.ExecuteDBNonQuery("UPDATE LanguageDependentInfo SET Content=[Content:] WHERE ID=[ID:] AND LanguageID=[LangID:]", parameters, transaction) != 1)
                    {
                        parameters = new OleDatabaseCommandParameterCollection();
                        parameters.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, langDepInfo.ID));
                        parameters.Add(new OleDatabaseCommandParameter("LanguageID", OleDbType.Integer, kvp.Key));
                        parameters.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, langDepInfo.LandenoDefined));
                        parameters.Add(new OleDatabaseCommandParameter("LanguageDependentInfoTypeID", OleDbType.Integer, langDepInfo.InformationTypeID));
                        parameters.Add(new OleDatabaseCommandParameter("Content", OleDbType.VarWChar, kvp.Value));

                        // &= goes on after a failed insert and keeps the failure for the return
                        // value.
                        success &= (this.ExecuteDBNonQuery("INSERT INTO LanguageDependentInfo (ID, LanguageID, LandenoDefined, LanguageDependentInfoTypeID, Content) VALUES ([ID:], [LanguageID:], [LandenoDefined:], [LanguageDependentInfoTypeID:], [Content:])", parameters, transaction) == 1);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Checks if a given node is marked as deleted either by an information
        /// flag or by the ArticleStatus table.
        /// </summary>
        /// <param name="nodeId">The node ID of the node to check.</param>
        /// <returns>True if the node is to be considered deleted or else False.</returns>
        public bool IsNodeMarkedDeleted(int nodeId, bool transaction)
        {
            // A node counts as deleted when it links an Information row with type 8, LandenoDefined 1
            // and the text "0". Content is compared as text, so the value is passed as the string
            // "0".
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeId));
            parameters.Add(new OleDatabaseCommandParameter("Status", OleDbType.VarWChar, Convert.ToString(0)));
            parameters.Add(new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8));

            DataTable dt = this.ExecuteDBQuery(@"SELECT Node.ID, Node.NodeTypeID
            FROM Information INNER JOIN (Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) ON Information.ID = InformationLink.ChildID
            WHERE Node.ID=[NodeID:] AND Information.Content=[Status:] AND Information.LandenoDefined=1 AND Information.InformationTypeID=[InfoType:]", parameters, transaction);

            if (dt.Rows.Count > 0)
            {
                return true;
            }

            // When no flag row exists, the article status decides. Bit 16 set means the node is
            // deleted, as in AssertNodeInDB.
            ArticleRepository articleRepository = (ArticleRepository)Locator.Resolve<ArticleRepository>();
            int status = articleRepository.GetArticleStatus(nodeId, transaction);

            if ((status & 16) == 16)
            {
                return true;
            }

            return false;
        }
                
        /// <summary>
        /// Return all nodes associated with a given node.
        /// </summary>
        /// <param name="nodeId">ID of node in question.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>List with all nodes associated with given node.</returns>
        public List<Node> GetTopNodes(int nodeId, bool transaction)
        {
            // Returns the parents of nodeId through NodeLink, ordered by the link's SortNo. The
            // inner joins leave out parents whose type or subtype has no lookup row.
            List<Node> result = new List<Node>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID:", OleDbType.Integer, nodeId));

            DataTable resultsTable = this.ExecuteDBQuery(
                @"SELECT Node.ID AS ParentID, Node.NodeTypeID, Node.NodeSubTypeID
            FROM ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID
            WHERE NodeLink.ChildID=[NodeID:]
            ORDER BY NodeLink.SortNo",
            parameters, transaction);

            foreach (DataRow currentResultRow in resultsTable.Rows)
            {
                int parentIdInt = Convert.ToInt32(currentResultRow["ParentID"]);
                int parentNodeTypeInt = Convert.ToInt32(currentResultRow["NodeTypeID"]);
                int parentNodeSubTypeInt = Convert.ToInt32(currentResultRow["NodeSubTypeID"]);
                StructureEnums.NodeTypes parentNodeType = (StructureEnums.NodeTypes)parentNodeTypeInt;
                StructureEnums.NodeSubTypes parentNodeSubType = (StructureEnums.NodeSubTypes)parentNodeSubTypeInt;

                result.Add(new Node(parentIdInt, parentNodeType, parentNodeSubType));
            }

            return result;
        }

        /// <summary>
        /// Return all top nodes for a given node.
        /// </summary>
        /// <param name="id">ID of node in question.</param>
        /// <param name="tableId">ID of the "table" as Linktype.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>List with all top nodes for a given node.</returns>
        public List<Node> GetTopNodes(int id, int tableId, bool transaction)
        {
            // Returns the parents of a child in any table, found through the generic Link table
            // with the given ChildTableNameID and ordered by the link's SortNo.
            List<Node> result = new List<Node>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("NodeID:", OleDbType.Integer, id));
            parameters.Add(new OleDatabaseCommandParameter("TableNameID:", OleDbType.Integer, tableId));

            DataTable resultsTable = this.ExecuteDBQuery(
                @"SELECT Node.ID AS ParentID, Node.NodeTypeID, Node.NodeSubTypeID
            FROM ((NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) INNER JOIN NodeSubType ON Node.NodeSubTypeID = NodeSubType.ID) INNER JOIN [Link] ON Node.ID = [Link].ParentID
            WHERE [Link].ChildID=[NodeID:] AND [Link].ChildTableNameID=[TableNameID:]
            ORDER BY [Link].SortNo",
            parameters, transaction);

            foreach (DataRow currentResultRow in resultsTable.Rows)
            {
                int parentIdInt = Convert.ToInt32(currentResultRow["ParentID"]);
                int parentNodeTypeInt = Convert.ToInt32(currentResultRow["NodeTypeID"]);
                int parentNodeSubTypeInt = Convert.ToInt32(currentResultRow["NodeSubTypeID"]);
                StructureEnums.NodeTypes parentNodeType = (StructureEnums.NodeTypes)parentNodeTypeInt;
                StructureEnums.NodeSubTypes parentNodeSubType = (StructureEnums.NodeSubTypes)parentNodeSubTypeInt;

                result.Add(new Node(parentIdInt, parentNodeType, parentNodeSubType));
            }

            return result;
        }

        public List<Node> GetNodeListByType(int nodeType, int nodeSubType, bool transaction)
        {
            // Returns all nodes with exactly this type and subtype, in provider order. There is no
            // -1 wildcard here, unlike GetParentNodes.
            List<Node> result = new List<Node>();

            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("nodeType:", OleDbType.Integer, nodeType));
            parameters.Add(new OleDatabaseCommandParameter("nodeSubType:", OleDbType.Integer, nodeSubType));

            DataTable resultsTable = this.ExecuteDBQuery(
                @"SELECT ID, NodeTypeID, NodeSubTypeID FROM Node 
                WHERE NodeTypeID = [nodeType:] AND NodeSubTypeID = [nodeSubType:];",
            parameters, transaction);

            foreach (DataRow currentResultRow in resultsTable.Rows)
            {
                int parentIdInt = Convert.ToInt32(currentResultRow["ID"]);
                int parentNodeTypeInt = Convert.ToInt32(currentResultRow["NodeTypeID"]);
                int parentNodeSubTypeInt = Convert.ToInt32(currentResultRow["NodeSubTypeID"]);
                StructureEnums.NodeTypes parentNodeType = (StructureEnums.NodeTypes)parentNodeTypeInt;
                StructureEnums.NodeSubTypes parentNodeSubType = (StructureEnums.NodeSubTypes)parentNodeSubTypeInt;

                result.Add(new Node(parentIdInt, parentNodeType, parentNodeSubType));
            }

            return result;
        }

        /// <summary>
        /// Finds the first node linked to an Information row whose Content equals updateGuid,
        /// whatever that row's type. Returns null when there is none. When several nodes share the
        /// value, the order the provider returns decides which one comes back.
        /// </summary>
        public Node GetNodeByUpdateGUID(string updateGuid, bool transaction)
        {
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection();
            parameters.Add(new OleDatabaseCommandParameter("GUID", OleDbType.VarWChar, updateGuid));

            DataTable resultsTable = ExecuteDBQuery(
                @"SELECT  Node.ID AS NodeID, Node.NodeTypeID, Node.NodeSubTypeID FROM Information INNER JOIN (Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) ON Information.ID = InformationLink.ChildID WHERE (((Information.Content)=[GUID:]));",
            parameters, transaction);

            if (resultsTable.Rows.Count > 0)
            {
                int nodeID = Convert.ToInt32(resultsTable.Rows[0]["NodeID"].ToString());
                int nodeType = Convert.ToInt32(resultsTable.Rows[0]["NodeTypeID"].ToString());
                int nodeSubType = Convert.ToInt32(resultsTable.Rows[0]["NodeSubTypeID"].ToString());

                return new Node(nodeID, (StructureEnums.NodeTypes)nodeType, (StructureEnums.NodeSubTypes)nodeSubType);
            }

            return null;
        }
        
        /// <summary>
        /// Returns a list of parents a particular node is linked in.
        /// </summary>
        /// <param name="childNodeId">The ID of the child node.</param>
        /// <param name="nodeType">Filter. Nodetype which must be included. Use -1 to get all.</param>
        /// <param name="nodeSubType">Filter. Nodesubtype which must be included. Use -1 to get all.</param>
        /// <param name="transaction">If true the underlying query will be performed within a transaction.</param>
        /// <returns>List with the parental nodes.</returns>
        public List<Node> GetParentNodes(int childNodeId, int nodeType, int nodeSubType, bool transaction)
        {
            // A negative nodeType or nodeSubType makes its OR term true, which turns that filter
            // off. Parents with ID 10 or below are left out, the same cut-off CheckUnusedNodes
            // uses. The chain of Select calls reads ParentID, type and subtype from each row and
            // builds a Node, keeping SortNo order.
            OleDatabaseCommandParameterCollection parameters = new OleDatabaseCommandParameterCollection
            {
                new OleDatabaseCommandParameter("id", OleDbType.Integer, childNodeId), 
                new OleDatabaseCommandParameter("nodeType", OleDbType.Integer, nodeType), 
                new OleDatabaseCommandParameter("nodeSubType", OleDbType.Integer, nodeSubType)
            };
            var result =
                ExecuteDBQuery(
                    @"SELECT l.ParentID, l.ChildID, n.NodeTypeID, n.NodeSubTypeID FROM NodeLink as l INNER JOIN Node as n ON l.ParentID = n.ID WHERE l.ChildID = [id:] AND 
	([nodeType:] < 0 OR n.NodeTypeID = [nodeType:]) AND 
	([nodeSubType:] < 0 OR n.NodeSubTypeID = [nodeSubType:]) AND 
    l.ParentID > 10 ORDER BY l.SortNo;",
                    parameters, transaction).Rows.Cast<DataRow>().Select(row => new { row, parentId = Convert.ToInt32(row["ParentID"]) }).Select(a => new { a, typeId = Convert.ToInt32(a.row["NodeTypeID"]) }).Select(a2 => new { a2, subTypeId = Convert.ToInt32(a2.a.row["NodeSubTypeID"]) }).Select(a3 => new { a3, type = (StructureEnums.NodeTypes)a3.a2.typeId }).Select(a4 => new { a4, subType = (StructureEnums.NodeSubTypes)a4.a3.subTypeId }).Select(a5 => new Node(a5.a4.a3.a2.a.parentId, a5.a4.type, a5.subType));
            return result.ToList();
        }

        /// <summary>
        /// Built with yield return, so the query runs when enumeration starts, not at the call, and
        /// with the transaction state of that moment. Yields parents with type 0 and subtype 0 that
        /// have a NodeLink child with type 33 and subtype 0. A parent with two such children
        /// appears twice.
        /// </summary>
        public IEnumerable<int> GetAllRegionalizedArticleNodeIds(bool transaction)
        {
            DataTable dataTable =
                this.ExecuteDBQuery(
                    @"SELECT ArticleNode.ID
            FROM Node AS ArticleNode INNER JOIN (Node AS RegionNode INNER JOIN NodeLink ON RegionNode.ID = NodeLink.ChildID) ON
            ArticleNode.ID = NodeLink.ParentID
            WHERE (((ArticleNode.NodeTypeID)=0) AND ((ArticleNode.NodeSubTypeID)=0) AND 
            ((RegionNode.NodeTypeID)=33) AND ((RegionNode.NodeSubTypeID)=0))", null, transaction);

            foreach (DataRow row in dataTable.Rows)
            {
                yield return Convert.ToInt32(row[0]);
            }
        }

        /// <summary>
        /// Moves parentId from currentLdiId to a text holding newValue. The old link is removed
        /// first, then a language 0 row with the same type and content is reused, or a new one is
        /// created. Returns the ID that is now linked. The old LanguageDependentInfo row stays even
        /// if nothing links to it anymore.
        /// </summary>
        public int ChangeLanguageDependentInfo(int parentId, int currentLdiId, string newValue, int ldiInfoType, bool useTransaction)
        {
            this.DeleteLdiLink(parentId, currentLdiId, useTransaction);
            var ldiDataTable = this.GetLdiByContent(ldiInfoType, newValue, useTransaction);
            // Example: if a language 0 row of this type already holds newValue with ID 57, the
            // node is linked to 57 and no new row is created.
            if (ldiDataTable.Rows.Count <= 0)
            {
                var newId = this.GetNextFreeId("LanguageDependentInfo", useTransaction);
                this.CreateLangDepInfo(newId, ldiInfoType, newValue, useTransaction);
                // The new link gets SortNo 0 and no TypeName.
                this.CreateLangDepLink(parentId, newId, useTransaction);
                return newId;
            }

                int id = Convert.ToInt32(ldiDataTable.Rows[0]["ID"]);
                this.CreateLangDepLink(parentId, id, useTransaction);

                return id;
        }

        private void DeleteLdiLink(int articleNodeId, int langDepInfoId, bool useTransaction)
        {
            string deletionQuery = "DELETE FROM LanguageDependentInfoLink WHERE ParentID = [ArticleNodeId:] AND ChildID = [LangDepId:];";
            var deletionParameters = new OleDatabaseCommandParameterCollection
            {
                new OleDatabaseCommandParameter("ArticleNodeId", OleDbType.Integer, articleNodeId),
                new OleDatabaseCommandParameter("LangDepId", OleDbType.Integer, langDepInfoId)
            };
            this.ExecuteDBNonQuery(deletionQuery, deletionParameters, useTransaction);
        }

        private DataTable GetLdiByContent(int type, string text, bool useTransaction)
        {
            // Only language 0 rows are searched. Content is compared with = by the provider, so
            // its case handling depends on that provider, unlike the binary comparison in
            // CheckInformationInDB.
            string ldiExistingQuery = @"SELECT ID FROM LanguageDependentInfo WHERE LanguageID = 0 AND LanguageDependentInfoTypeID = [TypeId:] AND Content = [LangDepText:];";
            var parameters = new OleDatabaseCommandParameterCollection
            {
                new OleDatabaseCommandParameter("TypeId", OleDbType.Integer, type),
                new OleDatabaseCommandParameter("LangDepText", OleDbType.VarWChar, text)
            };
            return this.ExecuteDBQuery(ldiExistingQuery, parameters, useTransaction);
        }

        private void CreateLangDepInfo(int id, int type, string text, bool useTransaction)
        {
            // New rows are always written in language 0 with LandenoDefined 1 and SortNo 0.
            string createLangDepInfo =
                @"INSERT INTO LanguageDependentInfo ( 
	ID, 
	LanguageID, 
	LandenoDefined, 
	SortNo, 
	LanguageDependentInfoTypeID, 
	Content
) VALUES ( 
	[LdiId:], 
	0, 
	1, 
	0, 
	[TypeId:], 
	[LangDepText:]
);";

            var insertLangDepInfoParameters = new OleDatabaseCommandParameterCollection
            {
                new OleDatabaseCommandParameter("LdiId", OleDbType.Integer, id),
                new OleDatabaseCommandParameter("TypeId", OleDbType.Integer, type),
                new OleDatabaseCommandParameter("LangDepText", OleDbType.VarWChar, text)
            };
            this.ExecuteDBNonQuery(createLangDepInfo, insertLangDepInfoParameters, useTransaction);
        }

        private void CreateLangDepLink(int articleNodeId, int langDepId, bool useTransaction)
        {
            string createLangDepLink =
                @"INSERT INTO LanguageDependentInfoLink ( 
	ParentID, 
	ChildID, 
	SortNo
) VALUES ( 
	[ArticleNodeId:], 
	[LangDepId:],
	0
);";
            var insertLangDepLinkParameters = new OleDatabaseCommandParameterCollection
            {
                new OleDatabaseCommandParameter("ArticleNodeId", OleDbType.Integer, articleNodeId),
                new OleDatabaseCommandParameter("LangDepId", OleDbType.Integer, langDepId)
            };
            this.ExecuteDBNonQuery(createLangDepLink, insertLangDepLinkParameters, useTransaction);
        }

        /// <summary>
        /// For each listed table, finds the IDs that no Link row references under that table's
        /// ChildTableNameID and deletes them in chunks of 500. Example: 1200 orphans give chunks of
        /// 500, 500 and 200 for i = 0, 1 and 2. Tables with no orphans run no delete.
        /// </summary>
        private void DeleteOrphans(bool transaction)
        {
            // Key is index of the table, value is the table name.
            var tinyTableDict = new Dictionary<int, string>() 
            { 
                { 9, "PhotometryData" }, 
                { 12, "LampData" }, 
                { 13, "Geometry" }, 
                { 14, "GeometryModification" }, 
                { 16, "MountingInformation" }, 
                { 18, "GeometryHeightLightEmittingObject" } 
            };

            int deleteSize = 500;
            foreach (var dictionaryEntry in tinyTableDict)
            {
                var orphans = this.GetOrphans(dictionaryEntry.Key, dictionaryEntry.Value, transaction);
                if (orphans.Any())
                {
                    for (int i = 0; i * deleteSize < orphans.Count; ++i)
                    {
                        // With the flag set, the current transaction is ended before each chunk
                        // and a new one is begun after it, so each chunk's delete runs between the
                        // two calls.
                        if (transaction)
                        {
                            this._dbi.EndTransaction();
                        }

                        var chunk = orphans.Skip(i * deleteSize).Take(deleteSize);
                        // string.Join turns a chunk such as [4, 7, 12] into "4,7,12". The IDs are
                        // ints, so only digits and signs enter the SQL.
                        string query = "DELETE FROM " + dictionaryEntry.Value + " WHERE ID IN (" + string.Join(",", chunk)  + ");";
                        this.ExecuteDBNonQuery(query, null, transaction);

                        if (transaction)
                        {
                            this._dbi.BeginTransaction();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First reads one row of FileContent to learn its columns, because TOP 1 * returns the
        /// column list even when the table has no rows. Only if ReducedImageFileContent exists is
        /// that column read for the first row with FileCategory 1. The result is true when that
        /// value is not NULL.
        /// </summary>
        public bool AreReducedImagesAvailable()
        {
            string queryPatch = "SELECT TOP 1 * FROM FileContent";
            var testData = this.ExecuteDBQuery(queryPatch, null, false);
            var cols = testData.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToList();
            if (cols.Contains("ReducedImageFileContent") &&
                !(this.ExecuteDBQuery("SELECT Top 1 ReducedImageFileContent FROM FileContent WHERE FileCategory = 1", null, false).Rows[0][0] is DBNull))
            {
                return true; // Columns and Images Exist! 
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the IDs in tableName that no Link row lists as a ChildID with ChildTableNameID
        /// tableId. Both ID sets are read in full and compared in memory through a HashSet, so the
        /// order of the result follows the HashSet.
        /// </summary>
        public List<int> GetOrphans(int tableId, string tableName, bool transaction)
        {
            var validIdTableResult = this.ExecuteDBQuery($"SELECT DISTINCT ChildID FROM Link WHERE ChildTableNameID = {tableId};", null, transaction);
            var dataTableToCleanResult = this.ExecuteDBQuery("SELECT DISTINCT ID FROM " + tableName + ";", null, transaction);
            var validChildTables = new HashSet<int>();
            foreach (DataRow row in validIdTableResult.Rows)
            {
                var id = Convert.ToInt32(row[0]);
                validChildTables.Add(id);
            }
            var orphanedChildTables = new HashSet<int>();
            foreach (DataRow row in dataTableToCleanResult.Rows)
            {
                var id = Convert.ToInt32(row[0]);
                if (!validChildTables.Contains(id))
                {
                    orphanedChildTables.Add(id);
                }
            }
            return new List<int>(orphanedChildTables);
        }

        #endregion

        /// <summary>
        /// A plain copy of one query row. GetLanguageDependentInformationListWithSortNo merges
        /// these objects instead of reading the DataTable during the merge.
        /// </summary>
        private class LangDepInfoPlain
        {
            public int ID { get; set; }

            public int LanguageId { get; set; }

            public int LandenoDefined { get; set; }

            public string Content { get; set; }

            public int TypeID { get; set; }

            public int SortNo { get; set; }

            public string TypeName { get; set; }
        }
    }
}
