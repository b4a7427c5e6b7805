using System.Linq;
using StructureEnums;

namespace Structure.FixTools
{
    /// <summary>
    /// Merges lamp type design criteria that carry the same default name. The parents of each
    /// duplicate are linked to the criterion with the lowest ID instead; the unlinked duplicate is
    /// then removed by the orphan clean-up.
    /// </summary>
    internal class DcLampTypeDuplicatesFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            DBA dba = new DBA(pathToDatabaseToUpdate, false);
            try
            {
                dba.OpenDBConnection();
                dba.BeginTransaction();

                var lampTypes = dba.GetSearchCriteriaList(0, (int)NodeSubTypes.LampType, true);
                foreach (var sameName in lampTypes.GroupBy(x => x.GetName(0)).Where(group => group.Count() > 1))
                {
                    var kept = sameName.OrderBy(x => x.ID).First();
                    foreach (var duplicate in sameName.Where(x => x.ID != kept.ID))
                    {
                        foreach (var parent in dba.GetParentNodes(duplicate.ID, true))
                        {
                            dba.CreateLinkIfNotExists(parent.Id, TableNames.Node, kept.ID, TableNames.Node);
                            dba.DeleteLink(parent.Id, duplicate.ID, TableNames.Node, true);
                        }
                    }
                }

                dba.EndTransaction();
            }
            catch
            {
                dba.RollBackTransaction();
                throw;
            }
            finally
            {
                dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            // Only duplicates change, so running the fixer again changes nothing.
            return true;
        }
    }
}
