/*
 * Shifts the LUMsearchPDF content values of InformationTypeID 19 in the Information table down by
 * one step, from PDF1..PDF5 to PDF0..PDF4, through five UPDATE statements run on one connection.
 * The fixer is selected by the version comparison against 3.9.1.0.
 */
using System.Windows.Forms;

namespace Structure.FixTools
{
    /// <summary>
    /// We made a mistake in type numeration which is fixed with this fixer classes.
    /// </summary>
    internal class LumSearchPdfTypeFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // setup SQL command to update
            DBA dba = new DBA(pathToDatabaseToUpdate, false);
            // No transaction is begun here, so a failure part way through leaves some values
            // shifted and others not; the finally block still closes the connection.
            try
            {
                dba.OpenDBConnection();
                // The order is ascending on purpose. PDF1 becomes PDF0 before PDF2 becomes PDF1,
                // so the freshly renamed rows are not caught by an earlier statement. Run in
                // reverse order, a PDF5 row would cascade all the way down to PDF0.
                string fixQuery = "UPDATE Information SET Content = 'LUMsearchPDF0' WHERE InformationTypeID = 19 AND Content = 'LUMsearchPDF1'";
                dba.ExecuteDBNonQuery(fixQuery, null, false);
                fixQuery = "UPDATE Information SET Content = 'LUMsearchPDF1' WHERE InformationTypeID = 19 AND Content = 'LUMsearchPDF2'";
                dba.ExecuteDBNonQuery(fixQuery, null, false);
                fixQuery = "UPDATE Information SET Content = 'LUMsearchPDF2' WHERE InformationTypeID = 19 AND Content = 'LUMsearchPDF3'";
                dba.ExecuteDBNonQuery(fixQuery, null, false);
                fixQuery = "UPDATE Information SET Content = 'LUMsearchPDF3' WHERE InformationTypeID = 19 AND Content = 'LUMsearchPDF4'";
                dba.ExecuteDBNonQuery(fixQuery, null, false);
                fixQuery = "UPDATE Information SET Content = 'LUMsearchPDF4' WHERE InformationTypeID = 19 AND Content = 'LUMsearchPDF5'";
                dba.ExecuteDBNonQuery(fixQuery, null, false);
            }
            finally
            {
                dba.CloseDBConnection();
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.9.1.0");
        }
    }
}
