/*
 * Adds a new-style 3D preview setting (Information type 69) to every node that has an old-style
 * one (type 32) but no new one. One query reads all type 32 and type 69 Information rows with
 * their parent node, and the rows are grouped by parent. For each parent that has a type 32 row
 * and no type 69 row, a new Information is created from the old value and linked to the parent.
 */
using Landeno.Data.OleDatabases;
using System;
using System.Data;
using System.Linq;

namespace Structure.FixTools
{
    /// <summary>
    /// We had to do an enum correction for the 3D Preview overridemodelgeometry setting,
    /// as this fixer does
    /// </summary>
    internal class OverrideModelGeometryEnumFixer : IIssueFixer
    {
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // The scope keeps the connection open for both the read and every insert.
            using (var connectionScope = new DbaConnectionScope(new DBA(pathToDatabaseToUpdate)))
            {
                var sourceDataTable = GetCurrentInfoFromDbs(connectionScope.Dba);
                ConvertOverrideInfosToNewEnumInfos(connectionScope.Dba, sourceDataTable);
            }
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.9.0.1");
        }

        private DataTable GetCurrentInfoFromDbs(DBA dba)
        {
            return dba.ExecuteDBQuery("SELECT Info.Id, InfoLink.ParentId, Info.NumericContent, Info.InformationTypeID " +
                                   "FROM Information AS Info INNER JOIN InformationLink AS InfoLink ON Info.Id = InfoLink.ChildId " +
                                   "WHERE Info.InformationTypeID = 32 OR Info.InformationTypeID = 69");
        }

        private void ConvertOverrideInfosToNewEnumInfos(DBA dba, DataTable dt)
        {
            // Field<int> throws when ParentId is null or not an Int32.
            var linkedRowsByParent = dt.Rows.Cast<DataRow>().GroupBy(row => row.Field<int>("ParentId"));

            int oldEnumInfoTypeId = 32; //hardcoded old id in database
            int newEnumInfoTypeId = 69; //hardcoded new id in database

            foreach (var group in linkedRowsByParent)
            {
                var infoTypes = group.Select(row => row.Field<int>("InformationTypeID"));
                var oldEnumInfoRow = group.FirstOrDefault(row => row.Field<int>("InformationTypeID") == oldEnumInfoTypeId);

                // Parents that already have a type 69 row are skipped, so a second run adds
                // nothing. The old type 32 row is never removed.
                if (oldEnumInfoRow != null && !infoTypes.Contains(newEnumInfoTypeId))
                {
                    var parentId = group.Key;
                    var numericContent = oldEnumInfoRow.Field<Double>("NumericContent");
                    // NumericContent 0 gives ShowAll; any other value, e.g. 1 or 2, gives
                    // ShowOnlyPhotometricShape.
                    var newEnumType = numericContent.Equals(0) ? StructureEnums.OverrideModelGeometryEnum.ShowAll 
                                                        : StructureEnums.OverrideModelGeometryEnum.ShowOnlyPhotometricShape;
                    // A fresh ID is requested for every parent; SaveInformation below stores it
                    // before the next request is made.
                    int id = dba.GetNextFreeID(StructureEnums.TableNames.Information.ToString());

                    var information = new Information()
                    {
                        ID = id,
                        InformationTypeID = newEnumInfoTypeId,
                        NumericContent = (int)newEnumType,
                        Content = string.Empty
                    };

                    dba.SaveInformation(information);
                    dba.CreateLink(parentId, StructureEnums.TableNames.Node, information.ID, StructureEnums.TableNames.Information);
                }
            }
        }
    }


}
