/*
 * Reads and writes mountings, groups of optional mountings, and mounting-type mappings in an OLE
 * DB database through parameterized queries. A mounting is a Mounting node linked to one
 * MountingInformation row that holds its distance, height and type. An optional group is a node
 * that links its mountings as child nodes in list order. Each method resolves a
 * StructureRepository from Locator to create nodes, handle links, allocate free IDs and store info
 * lists. Lookups, updates and deletes of a single mapping row key on the pair of ID and
 * LandenoDefined. Type names come from LanguageDependentInfo, and the merged lists fall back to
 * language 0 text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.Repositories
{
    /// <summary>
    /// Stores mountings as nodes linked to MountingInformation rows, and stores mounting types as
    /// MountingTypeMapping rows, each identified by ID and LandenoDefined. LandenoDefined 0 marks
    /// user-defined types and 1 marks the types listed as Ralneren types. Names are
    /// LanguageDependentInfo entries, and language 0 serves as the base language.
    /// </summary>
    internal class MountingRepository : DataRepository
    {
        public MountingRepository(DBI dbi) : base(dbi)
        {

        }

        /// <summary>
        /// Returns the IDs of every mapping row whose name entry is the given LanguageDependentInfo
        /// ID, or an empty list when none refer to it. The result carries no LandenoDefined, so two
        /// rows that share an ID but differ in that value give the same number twice.
        /// </summary>
        public List<int> GetMountingTypeIDs(int langDepInfoId, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("LDIID", OleDbType.Integer, langDepInfoId)
            };

            // The direct (int) cast needs the ID column to come back as a boxed 32-bit integer.
            // Unlike Convert.ToInt32, used elsewhere in this class, it throws InvalidCastException
            // for any other numeric type.
            return ExecuteDBQuery("SELECT MountingTypeMapping.ID\n            FROM MountingTypeMapping\n            WHERE MountingTypeMapping.LanguageDependentInfoID=[LDIID:]", cmdParameter, transaction).Rows.Cast<DataRow>().Select(row => (int)row["ID"]).ToList();
        }

        /// <summary>
        /// An ID of -1 marks an unsaved group. The method then creates a Mounting_Optional node;
        /// for an existing group it reuses the stored node. Each mounting in the list is saved
        /// through SaveMounting, which inserts or updates it, and is linked under the group with
        /// its list index as the last link argument. Info and language lists are then written, and
        /// the method returns the group's node ID in both cases.
        /// </summary>
        public int SaveMountingOptionals(MountingOptional mountOpt, bool transaction)
        {
            StructureRepository structRep = Locator.Resolve<StructureRepository>();
            if (mountOpt.ID == -1)
            {
                int nodeID = structRep.CreateNewNode((int)StructureEnums.NodeTypes.Mounting_Optional, 0, string.Empty, transaction);
                // Mountings are saved before they are linked, so each one has a node ID to link
                // to. An unsaved mounting gets its new ID written back by SaveMounting.
                for (int i = 0; i < mountOpt.Mountings.Count; i++)
                {
                    int id = SaveMounting(mountOpt.Mountings[i], transaction);
                    structRep.CreateLinkIfNotExists(nodeID, StructureEnums.TableNames.Node, id, StructureEnums.TableNames.Node, i, transaction);
                }
                // The ID is assigned before the info lists are saved, so the object passed to
                // those calls carries the new node ID instead of -1.
                mountOpt.ID = nodeID;
                structRep.SaveInformationList(mountOpt, transaction);
                structRep.SaveLangDepInfoList(mountOpt, transaction);
                return nodeID;
            }
            // For an existing group, all of the group's node links are dropped and then rebuilt
            // from the current list. The stored links then follow the list's present contents and
            // positions. The mounting nodes themselves are only saved here and are never deleted.
            structRep.DeleteAllNodeLinks(mountOpt.ID, transaction);
            for (int i = 0; i < mountOpt.Mountings.Count; i++)
            {
                int id = SaveMounting(mountOpt.Mountings[i], transaction);
                structRep.CreateLinkIfNotExists(mountOpt.ID, StructureEnums.TableNames.Node, id, StructureEnums.TableNames.Node, i, transaction);
            }
            // Info and language links are cleared and then written again from the object's lists.
            // Earlier entries are replaced, not merged.
            structRep.DeleteAllInfoLinks(mountOpt.ID, transaction);
            structRep.DeleteAllLangDepInfoLinks(mountOpt.ID, transaction);
            structRep.SaveInformationList(mountOpt, transaction);
            structRep.SaveLangDepInfoList(mountOpt, transaction);
            return mountOpt.ID;
        }

        /// <summary>
        /// An ID of -1 means a new mounting. The method creates a Mounting node, inserts a
        /// MountingInformation row under the next free ID, links the row to the node, and writes
        /// both IDs back into the object. Otherwise it updates the row found by MountingInfoID and
        /// keeps the node ID. Both paths rewrite the info lists and return the node ID. An
        /// Exception is thrown when node creation returns -1 or when the insert or update does not
        /// affect exactly one row.
        /// </summary>
        public int SaveMounting(Mounting mount, bool transaction)
        {
            StructureRepository structRep = Locator.Resolve<StructureRepository>();
            string query = string.Empty;
            if (mount.ID == -1)
            {
                int tempMountingID = structRep.CreateNewNode((int)StructureEnums.NodeTypes.Mounting, 0, "Mounting", transaction);
                // CreateNewNode reports failure as -1. That case ends in the exception below
                // instead of writing an information row with no node to own it.
                if (tempMountingID != -1)
                {
                    // The row's ID comes from GetNextFreeId for the MountingInformation table, not
                    // from the database. The ID is therefore known before the insert and can be
                    // linked afterwards.
                    int newMountingInfoID = structRep.GetNextFreeId("MountingInformation", transaction);
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    cmdParam.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, newMountingInfoID));
                    cmdParam.Add(new OleDatabaseCommandParameter("DefaultDistance", OleDbType.Double, mount.DefaultDistance));
                    cmdParam.Add(new OleDatabaseCommandParameter("MountingHeight", OleDbType.Double, mount.MountingHeight));
                    // MountingType goes into the MountingTypeMappingID column. Together with
                    // LandenoDefined it names one MountingTypeMapping row, and GetMounting uses
                    // that pair to find the RalnerenID.
                    cmdParam.Add(new OleDatabaseCommandParameter("MountingTypeMappingID", OleDbType.Integer, mount.MountingType));
                    cmdParam.Add(new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, mount.LandenoDefined));
                    query = "INSERT INTO MountingInformation (ID, DefaultDistance, MountingHeight, MountingTypeMappingID, LandenoDefined) VALUES ([ID:], [DefaultDistance:], [MountingHeight:], [MountingTypeMappingID:], [LandenoDefined:])";
                    // If the row count is not 1, the method throws before any ID is written back,
                    // so the object keeps ID -1 and MountingInfoID unchanged.
                    if (ExecuteDBNonQuery(query, cmdParam, transaction) != 1)
                        throw new Exception("Cannot save Mounting-Information");

                    // Both IDs are written back only after the insert succeeds. The update path
                    // later needs MountingInfoID to find this row again.
                    mount.MountingInfoID = newMountingInfoID;
                    mount.ID = tempMountingID;
                    // This link from the mounting node to its information row is the one
                    // GetMounting follows, by node ID and child table, to read the values back.
                    structRep.CreateLinkIfNotExists(tempMountingID, StructureEnums.TableNames.Node, newMountingInfoID, StructureEnums.TableNames.MountingInformation);
                    structRep.SaveInformationList(mount, transaction);
                    structRep.SaveLangDepInfoList(mount, transaction);
                    return tempMountingID;
                }
                throw new Exception("Mounting-Node-Creation failed");
            }
            // The update finds the row by MountingInfoID, not by the node ID. The object must
            // therefore carry the information row's ID, as it does after GetMounting or after this
            // method's insert path.
            query = "UPDATE MountingInformation SET DefaultDistance=[DefaultDistance:], MountingHeight=[MountingHeight:], MountingTypeMappingID=[MountingTypeMappingID:], LandenoDefined=[LandenoDefined:] WHERE ID=[ID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramDefaultDistance = new OleDatabaseCommandParameter("DefaultDistance", OleDbType.Double, mount.DefaultDistance);
            OleDatabaseCommandParameter paramMountingHeight = new OleDatabaseCommandParameter("MountingHeight", OleDbType.Double, mount.MountingHeight);
            OleDatabaseCommandParameter paramMountingTypeID = new OleDatabaseCommandParameter("MountingTypeMappingID", OleDbType.Integer, mount.MountingType);
            OleDatabaseCommandParameter paramLandenoDefined = new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, mount.LandenoDefined);
            // Throughout this class, parameters are added in the order their placeholders appear
            // in the query text. That order is kept here too, with ID last as in the WHERE clause.
            OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, mount.MountingInfoID);
            cmdParam2.Add(paramDefaultDistance);
            cmdParam2.Add(paramMountingHeight);
            cmdParam2.Add(paramMountingTypeID);
            cmdParam2.Add(paramLandenoDefined);
            cmdParam2.Add(paramID);
            if (ExecuteDBNonQuery(query, cmdParam2, transaction) != 1)
                throw new Exception("Update Article-Information failed");
            // After a successful update, info and language links are cleared and saved again from
            // the object. The result is replacement rather than a merge.
            structRep.DeleteAllInfoLinks(mount.ID, transaction);
            structRep.DeleteAllLangDepInfoLinks(mount.ID, transaction);
            structRep.SaveInformationList(mount, transaction);
            structRep.SaveLangDepInfoList(mount, transaction);
            return mount.ID;
        }

        /// <summary>
        /// Joins Node to Link to MountingInformation, keeping only links whose child table is
        /// MountingInformation. It builds a Mounting from the first matching row and returns null
        /// when the node has no such link. langID only selects which language-dependent entries are
        /// loaded.
        /// </summary>
        public Mounting GetMounting(int nodeID, int langID, bool transaction)
        {
            StructureRepository structRep = Locator.Resolve<StructureRepository>();
            Mounting mount = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param1 = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            // The table filter is passed as the TableNames enum's integer value, because the query
            // compares it with the numeric Link.ChildTableNameID column.
            OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("MountingInfoTable", OleDbType.Integer, (int)StructureEnums.TableNames.MountingInformation);
            cmdParam.Add(param1);
            cmdParam.Add(param2);

            string query = "SELECT MountingInformation.ID, MountingInformation.DefaultDistance, MountingInformation.MountingHeight, MountingInformation.MountingTypeMappingID, MountingInformation.LandenoDefined\n            FROM (Node INNER JOIN Link ON Node.ID = Link.ParentID) INNER JOIN MountingInformation ON Link.ChildID = MountingInformation.ID\n            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[MountingInfoTable:]";
            DataTable myResults = ExecuteDBQuery(query, cmdParam, true);
            if (myResults.Rows.Count > 0)
            {
                // Only the first row is read, so any further MountingInformation links on the same
                // node are ignored. The object's ID is the node ID, while MountingInfoID is the
                // row's own ID.
                int id = Convert.ToInt32(myResults.Rows[0]["ID"]);
                double defaultDistance = Convert.ToDouble(myResults.Rows[0]["DefaultDistance"]);
                double mountHeight = Convert.ToDouble(myResults.Rows[0]["MountingHeight"]);
                int mountingType = Convert.ToInt32(myResults.Rows[0]["MountingTypeMappingID"]);
                int landenoDefined = Convert.ToInt32(myResults.Rows[0]["LandenoDefined"]);
                mount = new Mounting();
                mount.ID = nodeID;
                mount.MountingHeight = mountHeight;
                mount.MountingInfoID = id;
                mount.DefaultDistance = defaultDistance;
                mount.MountingType = mountingType;
                mount.Infos = structRep.GetInformationList(nodeID, transaction);
                mount.LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction);
                // LandenoDefined has to be set before the next line, because the Ralneren lookup keys
                // on MountingType and LandenoDefined.
                mount.LandenoDefined = landenoDefined;
                // RalnerenMountingType becomes -1 when no mapping row matches the MountingType and
                // LandenoDefined pair.
                mount.RalnerenMountingType = this.GetRalnerenMountingTypeID(mount.MountingType, mount.LandenoDefined, transaction);
            }
            return mount;
        }

        /// <summary>
        /// Always returns an object with the given ID, even when the node has no Mounting
        /// sub-nodes. In that case nothing is added to Mountings. Each Mounting-type sub-node is
        /// loaded through GetMounting, in the order GetSubNodes returns them.
        /// </summary>
        public MountingOptional GetMountingOptionals(int nodeID, int langID, bool transaction)
        {
            StructureRepository structRep = Locator.Resolve<StructureRepository>();
            MountingOptional mountOpt = new MountingOptional();
            mountOpt.ID = nodeID;

            List<Node> subNodes = structRep.GetSubNodes(nodeID, (int)StructureEnums.NodeTypes.Mounting, transaction);
            if (subNodes.Count > 0)
            {
                foreach (Node node in subNodes)
                {
                    // GetMounting returns null for a sub-node that has no MountingInformation
                    // link, and that null is added to the list as it is.
                    mountOpt.Mountings.Add(GetMounting(node.Id, langID, transaction));
                }
            }

            mountOpt.LangDepInfos = structRep.GetLanguageDependentInformationList(nodeID, langID, transaction);
            mountOpt.Infos = structRep.GetInformationList(nodeID, transaction);
            return mountOpt;
        }

        /// <summary>
        /// Returns rows of every LandenoDefined value for the language. The Item holds only the
        /// mapping ID, so two rows that share an ID but differ in LandenoDefined cannot be told apart
        /// here.
        /// </summary>
        public List<Item> GetMountingTypeList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            cmdParam.Add(param);

            // The inner join filtered on LanguageID leaves out every mapping that has no name in
            // the requested language. There is no fallback to language 0 here.
            DataTable myResults = ExecuteDBQuery("SELECT MountingTypeMapping.ID, Content, RalnerenID FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:]", cmdParam, transaction);
            List<Item> items = new List<Item>();
            int numbRows = myResults.Rows.Count;
            for (int i = 0; i < numbRows; i++)
            {
                int id = Convert.ToInt32(myResults.Rows[i]["ID"]);
                // The direct string cast needs Content to be non-null. A DBNull value throws
                // InvalidCastException.
                string val = (string)myResults.Rows[i]["Content"];
                int ralnerenMountingTypeID = Convert.ToInt32(myResults.Rows[i]["RalnerenID"]);
                Item item = new Item(id, val, ralnerenMountingTypeID);
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Returns the raw DataTable with the columns No, Name, RalnerenMT and Used. For example, a
        /// type with LandenoDefined 0 that two mountings refer to gives Used 2, and an unused type
        /// gives Used 0.
        /// </summary>
        public DataTable GetUserDefinedMountingTypes(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            cmdParam.Add(param);

            // The RIGHT JOIN keeps types that no mounting uses, and Count over the
            // MountingInformation column then yields 0 for them. Usage is counted only where both
            // the mapping ID and LandenoDefined match. HAVING limits the result to the requested
            // language and LandenoDefined = 0.
            string query = "SELECT MountingTypeMapping.ID AS [No], LanguageDependentInfo.[Content] AS Name, MountingTypeMapping.RalnerenID AS RalnerenMT, Count(MountingInformation.MountingTypeMappingID) AS Used\n            FROM MountingInformation RIGHT JOIN (MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID = LanguageDependentInfo.ID) ON (MountingInformation.MountingTypeMappingID = MountingTypeMapping.ID AND MountingInformation.LandenoDefined = MountingTypeMapping.LandenoDefined)\n            GROUP BY MountingTypeMapping.ID, LanguageDependentInfo.[Content], MountingTypeMapping.RalnerenID, LanguageDependentInfo.LanguageID, MountingTypeMapping.LandenoDefined\n            HAVING (((LanguageDependentInfo.LanguageID)=[LangID:]) AND ((MountingTypeMapping.LandenoDefined)=0))";
            return ExecuteDBQuery(query, cmdParam, transaction);
        }

        /// <summary>
        /// Returns null when there is no row for this ID, LandenoDefined and language. Content is
        /// trimmed, and TypeName becomes an empty string when it is DBNull.
        /// </summary>
        public LanguageDependentInformation GetMountingTypeLanguageDependentInfo(int mountingTypeID, int landenoDefined, int langID, bool transaction)
        {
            LanguageDependentInformation ldi = null;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, mountingTypeID);
            OleDatabaseCommandParameter paramLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter paramLandenoDefined = new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, landenoDefined);
            cmdParam.Add(paramID);
            cmdParam.Add(paramLangID);
            cmdParam.Add(paramLandenoDefined);

            // The name is matched only in the exact language requested, with no fallback to
            // language 0.
            string query = "SELECT LanguageDependentInfo.ID, LanguageDependentInfo.Content, LanguageDependentInfo.TypeName, LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.SortNo, LanguageDependentInfo.LandenoDefined FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE MountingTypeMapping.ID = [ID:] AND LanguageDependentInfo.LanguageID = [LangID:] AND MountingTypeMapping.LandenoDefined=[LandenoDefined:]";
            DataTable myResults = ExecuteDBQuery(query, cmdParam, transaction);
            if (myResults.Rows.Count > 0)
            {
                int id = Convert.ToInt32(myResults.Rows[0]["ID"]);
                // The direct cast needs a non-null Content. Trimming removes padding that a
                // fixed-width or hand-edited value may carry.
                string content = ((string)myResults.Rows[0]["Content"]).Trim();
                string typeName = myResults.Rows[0]["TypeName"].ToString();
                int infoTypeID = Convert.ToInt32(myResults.Rows[0]["LanguageDependentInfoTypeID"]);
                int landenoDefin = Convert.ToInt32(myResults.Rows[0]["LandenoDefined"]);
                ldi = new LanguageDependentInformation();
                // LangID is copied from the argument rather than read from the row; the WHERE
                // clause guarantees the two are equal.
                ldi.LangID = langID;
                ldi.InformationTypeID = infoTypeID;
                ldi.ID = id;
                ldi.Content = content;
                ldi.TypeName = typeName;
                // This LandenoDefined is the LanguageDependentInfo row's own column. The mapping's
                // LandenoDefined was used only as a filter.
                ldi.LandenoDefined = landenoDefin;
            }
            return ldi;
        }

        /// <summary>
        /// Deletes the mapping rows matching the ID and LandenoDefined pair. The affected count is
        /// ignored, so a missing pair deletes nothing and raises no error. The name entry and any
        /// MountingInformation rows that refer to this type are left untouched.
        /// </summary>
        public void DeleteMountingTypeMappingEntry(int mountingTypeID, int landenoDefined, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, mountingTypeID);
            OleDatabaseCommandParameter paramdialDefined = new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, landenoDefined);
            cmdParam.Add(paramID);
            cmdParam.Add(paramdialDefined);

            string query = "DELETE FROM MountingTypeMapping WHERE ID=[ID:] AND LandenoDefined=[LandenoDefined:]";
            ExecuteDBNonQuery(query, cmdParam, transaction);
        }

        /// <summary>
        /// Only the LandenoDefined 0 row with this ID is removed. The order is: read the name's ID,
        /// delete the mapping row, delete the name entry, then delete the name's link.
        /// </summary>
        public void DeleteUserDefinedMountingType(int mountingTypeID, bool transaction)
        {
            StructureRepository structRep = Locator.Resolve<StructureRepository>();
            // The name's ID must be read before the mapping row is deleted, because the lookup
            // joins through MountingTypeMapping. It uses LandenoDefined 0 and language 0, and it
            // needs a language-0 name to exist, because a null result leaves no ID to read.
            int langDepInfoID = GetMountingTypeLanguageDependentInfo(mountingTypeID, 0, 0, transaction).ID;
            DeleteMountingTypeMappingEntry(mountingTypeID, 0, transaction);
            List<int> ldiIDList = new List<int>();
            // DeleteLangDepInformation takes a list, so the single ID is wrapped in a one-element
            // list.
            ldiIDList.Add(langDepInfoID);
            structRep.DeleteLangDepInformation(ldiIDList, transaction);
            // Removes the link that SaveNewMountingType creates for a name entry, addressed here
            // by the name's ID and the LanguageDependentInfo table.
            structRep.DeleteLink(3, langDepInfoID, TableNames.LanguageDependentInfo, transaction);
        }

        /// <summary>
        /// Returns true only when exactly one row was changed, so a missing ID and LandenoDefined pair
        /// gives false.
        /// </summary>
        public bool UpdateMountingTypeMapping(int userDefinedMountingTypeID, int ralnerenMountingTypeID, int landenoDefined, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramRalnerenMountingID = new OleDatabaseCommandParameter("RalnerenID", OleDbType.Integer, ralnerenMountingTypeID);
            OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, userDefinedMountingTypeID);
            OleDatabaseCommandParameter paramLandenoDefined = new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, landenoDefined);
            cmdParam.Add(paramRalnerenMountingID);
            cmdParam.Add(paramID);
            cmdParam.Add(paramLandenoDefined);

            // Only RalnerenID changes; the name and LandenoDefined stay as they are. For example,
            // with rows (ID 7, LandenoDefined 0) and (ID 7, LandenoDefined 1), a call with
            // landenoDefined 0 changes only the first.
            string query = "UPDATE MountingTypeMapping SET RalnerenID=[RalnerenID:] WHERE ID=[ID:] AND LandenoDefined=[LandenoDefined:]";
            int retVal = ExecuteDBNonQuery(query, cmdParam, transaction);
            if (retVal != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets all ralneren mounting types as a List of Items
        /// </summary>
        /// <param name="langID">Language ID</param>
        /// <param name="transaction">Create transaction</param>
        /// <returns>List of Items containing the infos</returns>
        public List<Item> GetRalnerenMountingTypeList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            cmdParam.Add(param);

            // Only LandenoDefined = 1 rows are returned, and each Item's ID is the RalnerenID, not the
            // mapping ID.
            DataTable myResults = ExecuteDBQuery("SELECT Content, RalnerenID FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageID = [LangID:] AND MountingTypeMapping.LandenoDefined=1", cmdParam, transaction);
            List<Item> items = new List<Item>();
            int numbRows = myResults.Rows.Count;
            for (int i = 0; i < numbRows; i++)
            {
                // There is no DISTINCT, so two Ralneren-type rows with the same RalnerenID give
                // two Items with equal IDs.
                string val = (string)myResults.Rows[i]["Content"];
                Item item = new Item(Convert.ToInt32(myResults.Rows[i]["RalnerenID"]), val);
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Returns -1 when no row matches the ID and LandenoDefined pair.
        /// </summary>
        public int GetRalnerenMountingTypeID(int mountingTypeID, int landenoDefined, bool transaction)
        {
            int id = -1;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("MTID", OleDbType.Integer, mountingTypeID);
            OleDatabaseCommandParameter paramLandenoDefined = new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, landenoDefined);
            cmdParam.Add(param);
            cmdParam.Add(paramLandenoDefined);

            DataTable myResults = ExecuteDBQuery("SELECT MountingTypeMapping.RalnerenID\n            FROM MountingTypeMapping\n            WHERE MountingTypeMapping.ID=[MTID:] AND MountingTypeMapping.LandenoDefined=[LandenoDefined:]", cmdParam, transaction);
            if (myResults.Rows.Count > 0)
                id = (int)myResults.Rows[0]["RalnerenID"];
            return id;
        }

        /// <summary>
        /// Reads the distinct MountingType values that LuminaireTypeInformation holds for one
        /// GUIShapeID. The list is empty when the shape has none. MountingTypeMapping is not
        /// involved.
        /// </summary>
        public List<int> GetRalnerenMountingTypeIDs(int guiShapeID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("guiShapeID", OleDbType.Integer, guiShapeID);
            cmdParam.Add(param);

            DataTable myResults = ExecuteDBQuery("SELECT DISTINCT LuminaireTypeInformation.MountingType\n                                 FROM LuminaireTypeInformation\n                                 WHERE (((LuminaireTypeInformation.GUIShapeID)=[guiShapeID:]))", cmdParam, transaction);
            List<int> mountingTypes = new List<int>();
            int numbRows = myResults.Rows.Count;
            for (int i = 0; i < numbRows; i++)
            {
                int mountingType = Convert.ToInt32(myResults.Rows[i]["MountingType"]);
                mountingTypes.Add(mountingType);
            }

            return mountingTypes;
        }

        /// <summary>
        /// Returns an empty string when no name exists for this language, ID and LandenoDefined.
        /// </summary>
        public string GetMountingTypeName(int mountingType, int landenoDefined, int langID, bool transaction)
        {
            string ret = string.Empty;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter paramMTID = new OleDatabaseCommandParameter("MTID", OleDbType.Integer, mountingType);
            OleDatabaseCommandParameter paramLandenoDefined = new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, landenoDefined);
            cmdParam.Add(paramLangID);
            cmdParam.Add(paramMTID);
            cmdParam.Add(paramLandenoDefined);

            DataTable myResults = ExecuteDBQuery("SELECT LanguageDependentInfo.[Content] FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID=[LangID:] AND MountingTypeMapping.ID=[MTID:] AND MountingTypeMapping.LandenoDefined=[LandenoDefined:]", cmdParam, transaction);

            if (myResults.Rows.Count > 0)
            {
                // Unlike GetMountingTypeLanguageDependentInfo, the content is not trimmed, so any
                // stored padding is returned as it is. The cast also needs a non-null value.
                ret = (string)myResults.Rows[0]["Content"];
            }

            return ret;
        }

        /// <summary>
        /// Builds the list from the language-0 rows and swaps in the requested language's text
        /// wherever a usable one exists. A mapping with no language-0 name is left out even if it
        /// has a translation. Each Item carries the mapping ID, the name and args { RalnerenID,
        /// LandenoDefined }. For example, base row (ID 4, LandenoDefined 0, "Pendant") plus translated
        /// row (ID 4, LandenoDefined 0, "Pendel") gives Item(4, "Pendel", { RalnerenID, 0 }).
        /// </summary>
        public List<Item> GetMountingTypesByRalnerenID(int langID, List<int> ralnerenMountingTypes, bool transaction)
        {
            List<Item> items = new List<Item>();

            // An empty filter list returns an empty list without querying. This also avoids
            // building an empty IN () clause.
            if (ralnerenMountingTypes.Count > 0)
            {
                string types = string.Empty;
                foreach (int mountType in ralnerenMountingTypes)
                {
                    // For example, [2, 5, 9] builds "2,5,9,", and TrimEnd then gives IN (2,5,9).
                    // The values are ints formatted by ToString, so only digits and minus signs
                    // enter the query text.
                    types = types + mountType.ToString() + ",";
                }

                types = types.TrimEnd(',');

                string query = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.LandenoDefined FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:] AND RalnerenID in (" + types + ")";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter paramLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
                cmdParam.Add(paramLangID);
                DataTable myResults = ExecuteDBQuery(query, cmdParam, transaction);

                query = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.LandenoDefined FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:] AND RalnerenID in (" + types + ")";
                cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                // Same query text as above, but with language 0. These base rows decide which
                // Items exist, while the rows above only supply replacement text.
                paramLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, 0);
                cmdParam.Add(paramLangID);
                DataTable baseResults = ExecuteDBQuery(query, cmdParam, transaction);

                int numbRows = myResults.Rows.Count;
                int numbRowsBase = baseResults.Rows.Count;
                // For each base row, all translated rows are scanned for the same pair, so the
                // work grows with base count times translated count. The first non-empty match
                // wins and ends the scan.
                for (int i = 0; i < numbRowsBase; i++)
                {
                    int baseID = Convert.ToInt32(baseResults.Rows[i]["ID"]);
                    // The direct cast needs a non-null base Content. A base row with DBNull throws
                    // here, even when a translation exists.
                    string baseVal = (string)baseResults.Rows[i]["Content"];
                    int baseLandenoDefined = Convert.ToInt32(baseResults.Rows[i]["LandenoDefined"]);
                    for (int j = 0; j < numbRows; j++)
                    {
                        int id = Convert.ToInt32(myResults.Rows[j]["ID"]);
                        int landenoDefined = Convert.ToInt32(myResults.Rows[j]["LandenoDefined"]);
                        // Rows match only on ID and LandenoDefined together, because everywhere in
                        // this class a mapping row is addressed by that pair.
                        if (id == baseID && landenoDefined == baseLandenoDefined)
                        {
                            // A DBNull or empty translation is skipped and the base name stays.
                            // For example, base (4, 0, "Pendant") with a translated (4, 1, "X")
                            // keeps "Pendant", because LandenoDefined differs.
                            if (myResults.Rows[j]["Content"] != DBNull.Value)
                            {
                                string val = (string)myResults.Rows[j]["Content"];
                                if (!string.IsNullOrEmpty(val))
                                {
                                    baseVal = val;
                                    break;
                                }
                            }
                        }
                    }

                    int ralnerenMountingTypeID = Convert.ToInt32(baseResults.Rows[i]["RalnerenID"]);
                    // RalnerenID and LandenoDefined are both taken from the base row. Together
                    // with the Item's ID, they give the pair that the pair-keyed methods of this
                    // class expect.
                    int[] args = new int[] { ralnerenMountingTypeID, baseLandenoDefined };
                    Item item = new Item(baseID, baseVal, args);
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Uses the same base/translation merge as GetMountingTypesByRalnerenID, but over every
        /// mapping row regardless of RalnerenID.
        /// </summary>
        public List<Item> GetAllMountingTypes(int langID, bool transaction)
        {
            List<Item> items = new List<Item>();
            // No RalnerenID filter is applied. When langID is 0, this query and the base query
            // below return the same rows, and each name is replaced by itself.
            string query = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.LandenoDefined FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            cmdParam.Add(paramLangID);
            DataTable myResults = ExecuteDBQuery(query, cmdParam, transaction);

            query = "SELECT MountingTypeMapping.ID, Content, RalnerenID, MountingTypeMapping.LandenoDefined FROM MountingTypeMapping INNER JOIN LanguageDependentInfo ON MountingTypeMapping.LanguageDependentInfoID=LanguageDependentInfo.ID WHERE LanguageDependentInfo.LanguageID = [LangID:]";
            cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            paramLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, 0);
            cmdParam.Add(paramLangID);
            DataTable baseResults = ExecuteDBQuery(query, cmdParam, transaction);

            int numbRows = myResults.Rows.Count;

            int numbRowsBase = baseResults.Rows.Count;
            // Same merge as GetMountingTypesByRalnerenID. For example, base rows (1, 0, "A") and
            // (1, 1, "B") with the translated row (1, 1, "b") give Item(1, "A", {RalnerenID, 0})
            // and Item(1, "b", {RalnerenID, 1}).
            for (int i = 0; i < numbRowsBase; i++)
            {
                int baseID = Convert.ToInt32(baseResults.Rows[i]["ID"]);
                string baseVal = (string)baseResults.Rows[i]["Content"];
                int baseLandenoDefined = Convert.ToInt32(baseResults.Rows[i]["LandenoDefined"]);
                for (int j = 0; j < numbRows; j++)
                {
                    int id = Convert.ToInt32(myResults.Rows[j]["ID"]);
                    int landenoDefined = Convert.ToInt32(myResults.Rows[j]["LandenoDefined"]);
                    if (id == baseID && landenoDefined == baseLandenoDefined)
                    {
                        if (myResults.Rows[j]["Content"] != DBNull.Value)
                        {
                            string val = (string)myResults.Rows[j]["Content"];
                            if (!string.IsNullOrEmpty(val))
                            {
                                baseVal = val;
                                break;
                            }
                        }
                    }
                }

                int ralnerenMountingTypeID = Convert.ToInt32(baseResults.Rows[i]["RalnerenID"]);
                int[] args = new int[] { ralnerenMountingTypeID, baseLandenoDefined };
                Item item = new Item(baseID, baseVal, args);
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Writes a name entry and then a mapping row that points to it. Returns false when the
        /// name check finds an existing entry or when the insert does not affect one row, and true
        /// otherwise. With transaction true, the method opens its own transaction, rolls it back on
        /// either false path, and ends it on success.
        /// </summary>
        public bool SaveNewMountingType(string mountingTypeName, int ralnerenMountingType, int landenoDefined, int langID, bool transaction)
        {
            StructureRepository structRep = Locator.Resolve<StructureRepository>();
            if (transaction)
                BeginTransaction();

            LanguageDependentInformation ldi = new LanguageDependentInformation();
            ldi.Content = mountingTypeName;
            ldi.InformationTypeID = (int)StructureEnums.LanguageDependentInformationTypes.MountingType;
            // The name entry's LandenoDefined is set to 1 whatever landenoDefined is passed; the
            // argument only goes onto the mapping row.
            ldi.LandenoDefined = 1;
            ldi.LangID = langID;
            // Any result other than -1 ends the method with false before anything is written, so a
            // repeated call with the same name leaves the data unchanged.
            int retVal = structRep.CheckLanguageDependentInformationInDB(ldi, transaction);
            if (retVal == -1)
            {
                retVal = structRep.GetNextFreeId("LanguageDependentInfo", transaction);
                ldi.ID = retVal;
                structRep.SaveLanguageDependentInformation(ldi);
            }
            else
            {
                if (transaction)
                    RollBackTransaction();
                return false;
            }

            // The fixed first argument 3 is the same value DeleteUserDefinedMountingType uses when
            // it removes this link, so the two stay paired.
            structRep.CreateLinkIfNotExists(3, StructureEnums.TableNames.Node, ldi.ID, StructureEnums.TableNames.LanguageDependentInfo);

            // The free ID is requested together with the LandenoDefined value, matching the pairwise
            // key used by the other mapping queries.
            int newMountTypeID = structRep.GetNextFreeId("MountingTypeMapping", landenoDefined, transaction);
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter paramID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, newMountTypeID);
            OleDatabaseCommandParameter paramRalnerenID = new OleDatabaseCommandParameter("RalnerenID", OleDbType.Integer, ralnerenMountingType);
            OleDatabaseCommandParameter paramLDIID = new OleDatabaseCommandParameter("LanguageDependentInfoID", OleDbType.Integer, ldi.ID);
            OleDatabaseCommandParameter paramLandenoDefined = new OleDatabaseCommandParameter("LandenoDefined", OleDbType.Integer, landenoDefined);

            cmdParam.Add(paramID);
            cmdParam.Add(paramRalnerenID);
            cmdParam.Add(paramLDIID);
            cmdParam.Add(paramLandenoDefined);

            // If this insert fails, the name entry written above is undone only when this method
            // opened a transaction. Without one, the entry and its link remain.
            if (ExecuteDBNonQuery("INSERT INTO MountingTypeMapping (ID, RalnerenID, LanguageDependentInfoID, LandenoDefined ) VALUES ([ID:], [RalnerenID:], [LanguageDependentInfoID:], [LandenoDefined:])", cmdParam, true) != 1)
            {
                if (transaction)
                    RollBackTransaction();
                return false;
            }

            if (transaction)
                EndTransaction();

            return true;
        }
    }
}
