/*
 * Moves a photometry link from a drawing node to its lamp, for databases whose recorded version
 * passes the UpdateRequired test. FixIssue queries drawing nodes (NodeTypeID 1, NodeSubTypeID 1)
 * linked to LanguageDependentInfo rows of type 7 with LandenoDefined set. For each drawing with
 * exactly one equipment lamp that has absolute photometry, it relinks that info row to the lamp
 * inside a transaction. Failures are recorded in the error list passed to the constructor rather
 * than thrown, and the connection is closed in finally if it is still open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using StructureEnums;

namespace Structure.FixTools
{
    class AbsolutePhotometryFixer : IIssueFixer
    {
        /// <summary>
        /// Shared with the caller; exceptions are appended here instead of propagating.
        /// </summary>
        readonly List<ErrorItem> _errors;
        private string _pathToDatabase;

        public AbsolutePhotometryFixer(List<ErrorItem> errors)
        {
            _errors = errors;
        }

        /// <summary>
        /// Converts drawings with a lamp to a true absolute drawing if applicable
        /// Since DMS 3.7.99.10
        /// </summary>
        /// <param name="pathToDatabaseToUpdate"></param>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // A null, empty or missing path returns without touching any database.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || !File.Exists(pathToDatabaseToUpdate))
            {
                return;
            }

            _pathToDatabase = pathToDatabaseToUpdate;

            if (!UpdateRequired())
            {
                return;
            }

            DBA dba = new DBA(_pathToDatabase, false);
            try
            {
                dba.OpenDBConnection();

                using (DataTable drawingTable = dba.ExecuteDBQuery(
                           "SELECT LanguageDependentInfoLink.ParentID, LanguageDependentInfoLink.ChildID FROM LanguageDependentInfo INNER JOIN (Node INNER JOIN LanguageDependentInfoLink ON Node.ID = LanguageDependentInfoLink.ParentID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID WHERE (((Node.NodeTypeID)=1) AND ((Node.NodeSubTypeID)=1) AND ((LanguageDependentInfo.LandenoDefined)=1) AND ((LanguageDependentInfo.LanguageDependentInfoTypeID)=7));",
                           null, false))
                {
                    foreach (DataRow dataRow in drawingTable.Rows)
                    {
                        // The direct casts need both columns to come back as Int32. Any other type
                        // throws, which the outer catch logs, and that ends the loop.
                        int drawingdodelId = (int)dataRow["ParentID"];
                        int polarIesId = (int)dataRow["ChildID"];

                        var lamps = dba.GetEquipmentLamps(drawingdodelId, false);

                        // Drawings with no lamp, with several lamps, or with a lamp lacking
                        // absolute photometry are left unchanged.
                        if (lamps.Count != 1 || !lamps[0].LampData.IsAbsolutePhotometry) continue;

                        try
                        {
                            // Link creation and removal share one transaction, so a failure in
                            // either rolls both back, and the loop moves on to the next drawing.
                            dba.BeginTransaction();
                            dba.CreateLink(lamps[0].ID, TableNames.Node, polarIesId, TableNames.LDID, 0, true);
                            dba.DeleteLink(drawingdodelId, TableNames.Node, polarIesId, TableNames.LDID, true);
                            dba.EndTransaction();
                        }
                        catch (Exception e)
                        {
                            _errors.Add(new ErrorItem(e, "Exception occured in AbsolutePhotometryFixer. While transaction."));
                            dba.RollBackTransaction();
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                _errors.Add(new ErrorItem(e, "Exception occured in AbsolutePhotometryFixer."));
            }
            finally
            {
                // Checked because OpenDBConnection itself may have thrown before the connection
                // opened.
                if (dba.State == ConnectionState.Open)
                {
                    dba.CloseDBConnection();
                }
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger("3.7.99.9", Helper.LastOpenendWithDmsVersion) && !Helper.IsSecondVersionBigger("3.8.1.0", Helper.LastOpenendWithDmsVersion);
        }
    }
}
