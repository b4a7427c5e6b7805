/*
 * Finds lamp geometries with absolute photometry that are linked under more than one geometry
 * fake-lamp node, and gives each extra parent its own copy. One query returns parent and lamp
 * pairs, which are grouped by lamp geometry ID. Each group with more than one row goes to
 * FixMultipleFakeLamp. That method keeps the first parent's link and, for every other parent,
 * saves a copy of the lamp and moves the link to it. Exceptions are collected in the caller's
 * error list instead of being thrown.
 */
using Landeno.Data.OleDatabases;
using StructureEnums;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Structure.FixTools
{
    internal class MultipleUsedFakelampFixer : IIssueFixer
    {
        /// <summary>
        /// Supplied by the caller and only appended to, so the caller reads the collected failures
        /// after FixIssue returns.
        /// </summary>
        private readonly List<ErrorItem> _errors;
        private string _pathToDatabase;

        public MultipleUsedFakelampFixer(List<ErrorItem> errors)
        {
            _errors = errors;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || !File.Exists(pathToDatabaseToUpdate))
            {
                return;
            }
            _pathToDatabase = pathToDatabaseToUpdate;
            var dba = new DBA(_pathToDatabase, false);
            try
            {
                dba.OpenDBConnection();
                string query = string.Format("SELECT Node.ID AS ParentGeometry, Link.ParentID AS LampGeometry FROM Node INNER JOIN (NodeLink INNER JOIN (LampData INNER JOIN Link ON LampData.ID = Link.ChildID) ON NodeLink.ChildID = Link.ParentID) ON Node.ID = NodeLink.ParentID WHERE (((Link.ChildTableNameID)={0}) AND ((LampData.IsAbsolutePhotometry)=1) AND ((Node.NodeTypeID)={1}) AND ((Node.NodeSubTypeID)={2})) ORDER BY Link.ParentID;", (int)StructureEnums.TableNames.LampData, (int)StructureEnums.NodeTypes.Geometry, (int)StructureEnums.NodeSubTypes.GeometryFakeLamp);

                // The grouping key is the boxed LampGeometry value. Pairs are ordered by lamp ID
                // only, so within a group the parent rows come in whatever order the database
                // returns them.
                using (DataTable fakeLampsWithParentNodes = dba.ExecuteDBQuery(query))
                {
                    // group the data table rows by lamp geometry id
                    fakeLampsWithParentNodes.Rows.Cast<DataRow>().GroupBy(row => row["LampGeometry"])
                        // take all with more than one grouped row
                        .Where(group => group.Count() > 1)
                        // fix every found fakelamp node
                        .ToList().ForEach(rows => FixMultipleFakeLamp(rows, dba));
                }
            }
            catch (Exception ex)
            {
                _errors.Add(new ErrorItem(ex, "Exception occured in MultipleUsedFakelampFixer."));
            }
            finally
            {
                // Closes only an open connection, because opening itself may be the step that
                // threw.
                if (dba.State == System.Data.ConnectionState.Open)
                {
                    dba.CloseDBConnection();
                }
            }
        }

        public bool UpdateRequired()
        {
            if (Helper.IsSecondVersionBigger("3.7.99.9", Helper.LastOpenendWithDmsVersion) && !Helper.IsSecondVersionBigger("3.8.1.0", Helper.LastOpenendWithDmsVersion))
                return true;
            else
                return false;
        }

        private void FixMultipleFakeLamp(IGrouping<object, DataRow> fakeLampsWithParentNodes, DBA dba)
        {
            // Unboxing cast, so the LampGeometry column must hold an Int32.
            int lampGeometryId = (int)fakeLampsWithParentNodes.Key;
            // A lazy sequence; each ParentGeometry value is parsed through its string form when
            // the loop runs.
            var parentIds = fakeLampsWithParentNodes.ToList().Select(row => int.Parse(row["ParentGeometry"].ToString()));


            try
            {
                // One lamp object is loaded and then saved once per extra parent, so each extra
                // parent gets its own new copy.
                LampGeometry lampGeometry = dba.GetLampUsingFileCache(lampGeometryId);

                // skip first geometry which is right used and create new lamp for all other broken geomeries
                foreach (var parentId in parentIds.Skip(1))
                {
                    int newLampGeometryId = -1;
                    try
                    {
                        // The copy is saved before BeginTransaction, outside the transaction,
                        // which is why the catch deletes it when an ID was returned.
                        newLampGeometryId = dba.SaveLamp(lampGeometry);

                        dba.BeginTransaction();
                        // remove the broken link
                        dba.DeleteLink(parentId, lampGeometryId, StructureEnums.TableNames.Node, true);

                        // add new link
                        dba.CreateLink(parentId, StructureEnums.TableNames.Node, newLampGeometryId, StructureEnums.TableNames.Node);

                        dba.EndTransaction();
                    }
                    catch (Exception ex2)
                    {
                        string errorDescription = "Exception in MultipleUsedFakelampFixer. Could not fix LampNode " + lampGeometry.ID.ToString();
                        _errors.Add(new ErrorItem(ex2, errorDescription));
                        // Only the link changes are undone by the rollback; the orphan copy is
                        // removed separately below.
                        dba.RollBackTransaction();
                        if (newLampGeometryId > 0)
                        { // created but not linked lamp geometry
                            dba.DeleteLamp(newLampGeometryId);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Reached when loading the lamp fails; the whole group is then skipped and the run
                // continues with the next group.
                _errors.Add(new ErrorItem(ex, "Exception occured in MultipleUsedFakelampFixer. While transaction."));
            }
        }
    }
}
