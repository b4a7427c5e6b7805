using System;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.FixTools
{
    /// <summary>
    /// Every node is connected to a parent node expect the root node user right now (id=10).
    /// Sometimes there is some sort of bug during update where the parent node links are ignored
    /// and so the result are orphan nodes. This structure issue fixer should clear this.
    /// </summary>
    /// <remarks>This fixer could never rescue orphan projects, because they can be orphans by structure.</remarks>
    internal class OrphansFixer : IIssueFixer
    {
        #region Fields

        private DBA _dba;

        #endregion Fields

        #region Methods

        /// <summary>
        /// All repairs run in the transaction begun here; the cleanup commits it step by step. On any
        /// error the open step is rolled back and the exception is rethrown to the caller.
        /// </summary>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            try
            {
                this._dba = new DBA(pathToDatabaseToUpdate);
                this._dba.OpenDBConnection();
                this._dba.BeginTransaction();

                // Selects nodes with ID above 10 that have no parent link. IDs up to 10 are left
                // out as top-level nodes.
                string getNodesWithoutParent = "SELECT Node.ID AS NodeID, NodeType.[Label] AS NodeType FROM NodeType INNER JOIN (Node LEFT JOIN NodeLink ON Node.[ID] = NodeLink.[ChildID]) ON NodeType.ID = Node.NodeTypeID WHERE (((Node.ID)>10) AND ((NodeLink.ChildID) Is Null))";
                var cmd = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                var table = this._dba.ExecuteDBQuery(getNodesWithoutParent, cmd, true);
                // The row count is read once, before the table is disposed.
                var temp = table.Rows.Count;
                if (table.Rows.Count != 0)
                { // fix all nodes with ghost id
                    for (int i = 0; i < temp; i++)
                    {
                        var node = Convert.ToInt32(table.Rows[i]["NodeID"]);
                        _dba.DeleteLink(TopNode.All, node, TableNames.Node, true);
                    }
                }
                table.Dispose();

                var articles = this._dba.GetSubNodes(0, true);
                foreach (var article in articles)
                {
                    _dba.DeleteLink(TopNode.All, article.Id, TableNames.Node, true);
                }

                // The cleanup joins the pending transaction: each of its steps ends it (committing the
                // relinking too) and begins the next, which EndTransaction below commits.
                _dba.CleanUpUnusedInfos();
                _dba.CleanUpDatabase();
                this._dba.EndTransaction();
            }
            catch
            {
                this._dba.RollBackTransaction();
                throw;
            }
            finally
            {
                this._dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            return true;
        }

        #endregion Methods
    }
}
