/*
 * Repairs Geometry sizes for four Shape3DID values with four UPDATE statements in one transaction,
 * so either all changes land or, on an exception, all are rolled back and the exception is
 * rethrown. The first three statements each copy one size into another for a single shape ID, and
 * they touch disjoint rows, so their order does not matter.
 */
namespace Structure.FixTools
{
    class GeometryFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            DBA dba = new DBA(pathToDatabaseToUpdate);
            try
            {
                dba.OpenDBConnection();
                dba.BeginTransaction();

                dba.ExecuteDBNonQuery(@"UPDATE Geometry SET Geometry.SizeZ = Geometry.SizeY
                                        WHERE (((Geometry.Shape3DID)=32));", null, true);

                dba.ExecuteDBNonQuery(@"UPDATE Geometry SET Geometry.SizeZ = Geometry.SizeX
                                        WHERE (((Geometry.Shape3DID)=4));", null, true);

                dba.ExecuteDBNonQuery(@"UPDATE Geometry SET Geometry.SizeX = Geometry.SizeY
                                        WHERE (((Geometry.Shape3DID)=2));", null, true);

                // Each SWITCH picks SizeX if positive, else SizeY if positive, else SizeZ, so all
                // three sizes end equal; for X = 0, Y = 5, Z = 7, every size becomes 5.
                dba.ExecuteDBNonQuery(@"UPDATE Geometry SET 
                                        Geometry.SizeX = SWITCH(Geometry.SizeX > 0, Geometry.SizeX, Geometry.SizeY > 0, Geometry.SizeY, true, Geometry.SizeZ),
                                        Geometry.SizeY = SWITCH(Geometry.SizeX > 0, Geometry.SizeX, Geometry.SizeY > 0, Geometry.SizeY, true, Geometry.SizeZ),
                                        Geometry.SizeZ = SWITCH(Geometry.SizeX > 0, Geometry.SizeX, Geometry.SizeY > 0, Geometry.SizeY, true, Geometry.SizeZ)
                                        WHERE (((Geometry.Shape3DID)=8));", null, true);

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
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.11.2.0");
        }
    }
}
