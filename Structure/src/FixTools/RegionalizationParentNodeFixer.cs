/*
 * Moves the parent links of regionalization nodes (node types 7, 33 and 34) and of
 * GeometrySearchCriteria nodes from the Pool top node to the Assigned top node, using one UPDATE
 * statement. The fixer runs when the last-opened version is at most 3.9.0.0.
 */
using System.Linq;
using StructureEnums;

namespace Structure.FixTools
{
    internal class RegionalizationParentNodeFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            var dba = new DBA(pathToDatabaseToUpdate);
            dba.OpenDBConnection();

            // Turned into strings so that Join below produces "7, 33, 34" for the IN list.
            var regionalizationNodeTypes = new[] { 7, 33, 34 }.Select(x => x.ToString());

            // Only links whose parent is Pool are changed; links under other parents stay as they
            // are, and a second run finds nothing more to update.
            var query =
                $@"UPDATE NodeLink SET NodeLink.ParentID = {(int)TopNode.Assigned} " +
                $@"WHERE (NodeLink.ChildID IN " +
                $@"    (SELECT Node.ID FROM Node " +
                $@"        WHERE NodeTypeId IN ({string.Join(", ",
                    regionalizationNodeTypes)}) " +
                $@"        OR NodeSubTypeID = {(int)NodeSubTypes.GeometrySearchCriteria})) " +
                $@"AND NodeLink.ParentID = {(int)TopNode.Pool};";
            dba.ExecuteDBNonQuery(query);

            dba.CloseDBConnection();
        }

        public bool UpdateRequired()
        {
            return new System.Version(Helper.LastOpenendWithDmsVersion) <= new System.Version(3, 9, 0, 0);
        }
    }
}
