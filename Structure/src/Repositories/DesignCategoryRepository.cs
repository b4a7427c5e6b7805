/*
 * Reads design-category nodes from a node/link database schema over OLE DB and returns them as
 * full DesignCategory objects, as language-dependent entries or as Item pairs. Each query passes
 * its values as named parameters and fixes the node type to DesignCategory; the subtype, parent
 * node or RalnerenID value then narrows the result. Full objects are assembled by
 * GetDesignCategory(nodeID, ...), which resolves StructureRepository through Locator and makes
 * three further lookups per category. The transaction flag is handed unchanged to every query and
 * every StructureRepository call, so a whole lookup runs in one mode.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure.Repositories
{
    internal class DesignCategoryRepository : DataRepository
    {
        /// <summary>
        /// Hands the DBI to DataRepository, whose ExecuteDBQuery every method here uses.
        /// </summary>
        public DesignCategoryRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        /// Returns every design category linked as a child of nodeID through NodeLink, in row
        /// order, each fully loaded for langID; a node with no such links yields an empty list, not
        /// null.
        /// </summary>
        public List<DesignCategory> GetDesignCategoryList(int nodeID, int langID, bool transaction) {
            List<DesignCategory> designCategoryList = new List<DesignCategory>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> {
                    new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID),
                    new OleDatabaseCommandParameter("DCNodeTypeID", OleDbType.Integer,
                        (int) StructureEnums.NodeTypes.DesignCategory)
                };
            // Only IDs are selected here; the loop below loads each category separately, so n
            // linked categories cost one query plus n rounds of StructureRepository lookups.
            var result = ExecuteDBQuery("SELECT DCNode.ID\n" +
                                        "            FROM (Node AS ArticleNode INNER JOIN NodeLink ON ArticleNode.ID = NodeLink.ParentID) INNER JOIN Node AS DCNode ON NodeLink.ChildID = DCNode.ID\n" +
                                        "            WHERE ArticleNode.ID=[NodeID:] AND DCNode.NodeTypeID=[DCNodeTypeID:]",
                parameters, transaction);
            var len = result.Rows.Count;
            for (var index = 0; index < len; index++) {
                var rowNodeID = Convert.ToInt32(result.Rows[index]["ID"]);
                var designCategory = GetDesignCategory(rowNodeID, langID, transaction);
                designCategoryList.Add(designCategory);
            }
            return designCategoryList;
        }

        /// <summary>
        /// Builds a DesignCategory for a known node ID without checking that the node exists or
        /// really is a design category; subtype, plain informations and the langID entries come
        /// from StructureRepository.
        /// </summary>
        public DesignCategory GetDesignCategory(int nodeID, int langID, bool transaction) {
            // Resolved on each call rather than kept in a field, so every category built asks
            // Locator again.
            var structureRepository = Locator.Resolve<StructureRepository>();
            var designCategory = new DesignCategory {
                ID = nodeID,
                NodeSubType = structureRepository.GetNodeSubTypeId(nodeID, transaction),
                Infos = structureRepository.GetInformationList(nodeID, transaction),
                LangDepInfos =
                    structureRepository.GetLanguageDependentInformationList(nodeID, langID, transaction)
            };
            return designCategory;
        }

        /// <summary>
        /// Finds a design category by its subtype and by the numeric content of its Landeno-defined
        /// RalnerenID information.
        /// </summary>
        public DesignCategory GetDesignCategory(int dxID, int dcID, int langID, bool transaction) {
            var structureRepository = Locator.Resolve<StructureRepository>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> {
                    new OleDatabaseCommandParameter("InfoTypeID", OleDbType.Integer, (int) InformationTypes.RalnerenID),
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer,
                        (int) StructureEnums.NodeTypes.DesignCategory),
                    new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, dcID),
                    new OleDatabaseCommandParameter("DXID", OleDbType.Integer, dxID)
                };

            // The node must carry a Landeno-defined RalnerenID information whose NumericContent
            // equals dxID, and its NodeSubTypeID must equal dcID; for example dcID 4 and dxID 120
            // match only a subtype-4 category holding 120.
            var result = ExecuteDBQuery("SELECT Node.ID\n" +
                                        "            FROM Information INNER JOIN (Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) ON Information.ID = InformationLink.ChildID\n" +
                                        "            WHERE Information.LandenoDefined=1 AND Information.InformationTypeID=[InfoTypeID:] AND Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] \n" +
                                        "            AND Information.NumericContent=[DXID:]", parameters,
                transaction);

            // When several nodes match, only the first returned row is used; no match gives null,
            // so callers must check.
            if (result.Rows.Count > 0)
            {
                var rowNodeID = Convert.ToInt32(result.Rows[0]["ID"]);
                // Built the same way as in GetDesignCategory(nodeID, ...), but from the node ID
                // found by the query.
                DesignCategory designCategory = new DesignCategory
                {
                    ID = rowNodeID,
                    NodeSubType = structureRepository.GetNodeSubTypeId(rowNodeID, transaction),
                    Infos = structureRepository.GetInformationList(rowNodeID, transaction),
                    LangDepInfos =
                        structureRepository.GetLanguageDependentInformationList(rowNodeID, langID, transaction)
                };
                return designCategory;
            }
            return null;
        }

        /// <summary>
        /// Returns every design category whose subtype equals searchCriteriaID, regardless of
        /// links, each loaded through GetDesignCategory(nodeID, ...).
        /// </summary>
        public List<DesignCategory> GetSearchCriteriaList(int langID, int searchCriteriaID, bool transaction) {
            List<DesignCategory> designCategoryList = new List<DesignCategory>();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer,
                        (int) StructureEnums.NodeTypes.DesignCategory),
                    new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, searchCriteriaID)
                };
            // No ORDER BY is given, so the list follows whatever order the database returns.
            var result = ExecuteDBQuery("SELECT Node.ID FROM Node\n" +
                                        "            WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:]",
                parameters, transaction);
            var len = result.Rows.Count;
            for (var index = 0; index < len; index++) {
                var rowNodeID = Convert.ToInt32(result.Rows[index]["ID"]);
                var designCategory = GetDesignCategory(rowNodeID, langID, transaction);
                designCategoryList.Add(designCategory);
            }
            return designCategoryList;
        }

        /// <summary>
        /// gets all design categories (or mounting places) that are part of the desired design criterion
        /// </summary>
        /// <param name="designCriterionID">the ID of the design criterion to retrieve the design categories from</param>
        public List<LanguageDependentInformation> GetDCList(int langID, int designCriterionID, bool transaction) {
            List<LanguageDependentInformation> dCList = new List<LanguageDependentInformation>();

            // InformationTypes.RalnerenID serves both as the information type and as the
            // language-dependent info type, so both joined rows must carry that type value.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer,
                        (int) StructureEnums.NodeTypes.DesignCategory),
                    new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, designCriterionID),
                    new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer,
                        (int) StructureEnums.InformationTypes.RalnerenID),
                    new OleDatabaseCommandParameter("LDITypeID", OleDbType.Integer,
                        (int) StructureEnums.InformationTypes.RalnerenID),
                    new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID)
                };

            // Each row pairs one RalnerenID information with one language-dependent entry. A node
            // with several such entries therefore appears several times in the result.
            var result = ExecuteDBQuery("SELECT Node.ID AS NodeID, Information.ID AS InformationID, Information.Content AS RalnerenID, LanguageDependentInfo.ID AS LangDepInfoID, LanguageDependentInfo.Content AS DCName\n" +
                                        "            FROM (((Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) INNER JOIN Information ON InformationLink.ChildID = Information.ID) INNER JOIN LanguageDependentInfoLink ON Node.ID = LanguageDependentInfoLink.ParentID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID\n" +
                                        "            WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND Information.InformationTypeID=[InformationTypeID:] AND Information.LandenoDefined=1 AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDITypeID:] AND LanguageDependentInfo.LanguageID=[LangID:]",
                parameters, transaction);
            var len = result.Rows.Count;
            for (var index = 0; index < len; index++) {
                // The entry ID is the LanguageDependentInfo row ID, not the node ID; the node ID
                // is kept only in Tag.
                var rowNodeID = Convert.ToInt32(result.Rows[index]["LangDepInfoID"]);
                var dcName = (string) result.Rows[index]["DCName"];

                // Tag pairs the node ID with the requested criterion; node 15 under criterion 3
                // gives {15, 3}, which lets a consumer trace the entry back to its node.
                var tag = new[] {Convert.ToInt32(result.Rows[index]["NodeID"]), designCriterionID};
                // InformationTypeID and LandenoDefined are set from the constants the query
                // filtered on, not read from the row.
                LanguageDependentInformation langDepInfo = new LanguageDependentInformation {
                    ID = rowNodeID,
                    Content = dcName,
                    LangID = langID,
                    InformationTypeID = (int) InformationTypes.RalnerenID,
                    LandenoDefined = 1,
                    Tag = tag
                };
                dCList.Add(langDepInfo);
            }
            return dCList;
        }

        /// <summary>
        /// Same query as GetDCList with the subtype fixed to MountingPlace, but each row becomes an
        /// Item of language-dependent entry ID and name, without the node ID.
        /// </summary>
        public List<Item> GetMountingPlaceList(int langID, bool transaction) {
            const int designCriterionID = (int) NodeSubTypes.MountingPlace;

            List<Item> mountingPlaceList = new List<Item>();

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> {
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer,
                        (int) StructureEnums.NodeTypes.DesignCategory),
                    new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, designCriterionID),
                    new OleDatabaseCommandParameter("InformationTypeID", OleDbType.Integer,
                        (int) StructureEnums.InformationTypes.RalnerenID),
                    new OleDatabaseCommandParameter("LDITypeID", OleDbType.Integer,
                        (int) StructureEnums.InformationTypes.RalnerenID),
                    new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID)
                };

            var result = ExecuteDBQuery("SELECT Node.ID AS NodeID, Information.ID AS InformationID, Information.Content AS RalnerenID, LanguageDependentInfo.ID AS LangDepInfoID, LanguageDependentInfo.Content AS DCName\n" +
                                        "            FROM (((Node INNER JOIN InformationLink ON Node.ID = InformationLink.ParentID) INNER JOIN Information ON InformationLink.ChildID = Information.ID) INNER JOIN LanguageDependentInfoLink ON Node.ID = LanguageDependentInfoLink.ParentID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID\n" +
                                        "            WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND Information.InformationTypeID=[InformationTypeID:] AND Information.LandenoDefined=1 AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDITypeID:] AND LanguageDependentInfo.LanguageID=[LangID:]",
                parameters, transaction);
            var len = result.Rows.Count;
            for (var index = 0; index < len; index++) {
                var rowNodeID = Convert.ToInt32(result.Rows[index]["LangDepInfoID"]);
                var dcName = (string) result.Rows[index]["DCName"];

                // Like GetDCList, a node with several matching entries adds several Items.
                mountingPlaceList.Add(new Item(rowNodeID, dcName));
            }
            return mountingPlaceList;
        }

        /// <summary>
        /// Finds the child of nodeID that is a design category of subtype LuminaireType and returns
        /// that child's node ID, or -1 when there is none.
        /// </summary>
        public int GetLampTypeID(int nodeID, bool transaction) {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> {
                    new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID),
                    new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer,
                        (int) StructureEnums.NodeTypes.DesignCategory),
                    new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer,
                        (int) StructureEnums.NodeSubTypes.LuminaireType)
                };

            var result = ExecuteDBQuery("SELECT DCNode.ID\n" +
                                        "            FROM (Node AS LampNode INNER JOIN NodeLink ON LampNode.ID = NodeLink.ParentID) INNER JOIN Node AS DCNode ON NodeLink.ChildID = DCNode.ID\n" +
                                        "            WHERE LampNode.ID=[NodeID:] AND DCNode.NodeTypeID=[NodeTypeID:] AND DCNode.NodeSubTypeID=[NodeSubTypeID:]",
                parameters, transaction);

            var rowNodeID = -1;
            // With more than one matching child only the first row counts.
            if (result.Rows.Count > 0) {
                rowNodeID = Convert.ToInt32(result.Rows[0]["ID"]);
            }
            return rowNodeID;
        }

        /// <summary>
        /// Looks up a design category by subtype name and RalnerenID text among the categories
        /// linked to node 2, returning true and the category through the out parameter when found.
        /// </summary>
        public bool GetSearchCriterion(string criterionName, string criterionValue, int langId, bool transaction,
            out DesignCategory category) {

            // Parsing ignores case, so "mountingplace" matches MountingPlace; a name that is no
            // NodeSubTypes member makes Enum.Parse throw ArgumentException before any query runs.
            NodeSubTypes nodeSubType = (NodeSubTypes) Enum.Parse(typeof(NodeSubTypes), criterionName, true);
            // Every category linked to node 2 is fully loaded before filtering, so the cost grows
            // with that node's link count, not with the number of matches.
            var searchCriteriaList = GetDesignCategoryList(2, langId, transaction);
            category = null;
            // The first category with a matching subtype and a Landeno-defined RalnerenID entry equal
            // to the value wins, ignoring case. When none matches, category stays null and the
            // method returns false.
            foreach (DesignCategory cat in searchCriteriaList)
            {
                if (cat.NodeSubType == (int)nodeSubType)
                {
                    foreach (LanguageDependentInformation info in cat.LangDepInfos)
                    {
                        if (info.InformationTypeID == (int)InformationTypes.RalnerenID && info.LandenoDefined == 1 &&
                            string.Equals(info.Content,criterionValue,StringComparison.InvariantCultureIgnoreCase))
                        {
                            category = cat;
                            // Sets LinkOnly on the object loaded just above; it is freshly built
                            // by this call, so no other caller's copy changes.
                            category.LinkOnly = true;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every link from parentID to child nodes of the design category type, leaving
        /// other child links in place; the deletion itself is done by StructureRepository.
        /// </summary>
        public void DeleteAllDesignCategorieLinks(int parentID, bool transaction)
        {
            var structureRepository = Locator.Resolve<StructureRepository>();
            structureRepository.DeleteNodeLinkByChildNodeType(parentID, (int) NodeTypes.DesignCategory,
                transaction);
        }
    }
}
