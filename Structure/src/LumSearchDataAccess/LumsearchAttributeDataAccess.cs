/*
 * Reads and writes attribute definitions, their per-language texts, per-article attribute values
 * and attribute templates through the one DBA given to the constructor. Definitions live in
 * LS_AttributeGroup and LS_Attribute, with text tables keyed by language id. Article values live
 * in LS_AttributeValues, keyed by AttributeID and ArticleNodeId, and template values in
 * LS_AttributeTemplateValues, keyed by AttributeID and TemplateId. Reads load a definition first,
 * then switch on AttributeType to a per-type reader that sets Data and DataState. Saves switch the
 * same way to per-type writers that look for an existing row and then delete, update or insert,
 * most of them inside their own transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using Landeno.Data.OleDatabases;
using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess
{
    /// <summary>
    /// Data access class for all actions related to attributes in the database
    /// </summary>
    public class LumsearchAttributeDataAccess : ILumsearchAttributeDataAccess, IDisposable, IAttributeDataAccess, ITemplateManager
    {
        /// <summary>
        /// The single connection shared by every method. Transactions are begun and ended on it by
        /// the individual methods, so a transaction opened by one method stays open across any
        /// other method it calls before EndTransaction. Dispose rolls back whatever is still open
        /// on it.
        /// </summary>
        private readonly DBA _dba;

        /// <summary>
        /// Initializes a new instance of the <see cref="LumsearchAttributeDataAccess"/> class.
        /// </summary>
        /// <param name="dba">The DBA references to the data source</param>
        /// <exception cref="FileNotFoundException">If the database file does not exist</exception>
        public LumsearchAttributeDataAccess(DBA dba)
        {
            _dba = dba;

            // Only checks that the file exists when the object is built. The check does not open
            // the connection, and later calls do not check the file again.
            if (!File.Exists(dba.PathToDatabaseFile))
            {
                throw new FileNotFoundException("Database path not found.", dba.PathToDatabaseFile);
            }
        }

        /// <summary>
        /// Save attribute data depending on what type the attribute is.
        /// If data state is unchanged, then this function will not try to save current data again.
        /// </summary>
        /// <param name="attribute">Current attribute with data</param>
        /// <param name="articleId">Associated article for current attribute data</param>
        /// <returns>False if the attribute is unknown, otherwise true.</returns>
        public bool SaveAttributeData(ArticleAttribute attribute, int articleId)
        {
            // Unchanged returns false before any database access, which is the same result as an
            // unknown type, so the return value does not tell callers which of the two happened.
            // Every other state, including Empty, goes on to a writer, and most writers treat
            // Empty as a request to remove the stored value.
            if (attribute.DataState == DataState.Unchanged)
            {
                return false;
            }

            // Each case wraps the generic attribute in its typed data class and hands it to the
            // matching writer. The writers read Id, DataState, IsDataMined, DataMinerVersion and
            // the typed value from that wrapper. articleId is written to the ArticleNodeId column
            // of LS_AttributeValues, and each writer opens and ends its own transaction.
            switch (attribute.Type)
            {
                case AttributeType.Tagged:
                    SaveTaggedAttributeData(new TaggedAttributeData(attribute), articleId);
                    break;

                case AttributeType.Numeric:
                    SaveNumericAttributeData(new NumericAttributeData(attribute), articleId);
                    break;

                case AttributeType.MultipleNumeric:
                    SaveMultipleDiscreteNumericAttributeData(new MultipleDiscreteNumericAttributeData(attribute), articleId);
                    break;

                case AttributeType.Range:
                    SaveNumericRangeAttributeData(new NumericRangeAttributeData(attribute), articleId);
                    break;

                case AttributeType.String:
                    SaveTextualAttributeData(new TextualAttributeData(attribute), articleId);
                    break;

                // An AttributeType value outside these five cases writes nothing and reports
                // false. The enum cast in the definition reader lets such values through from the
                // database.
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Cleanup and releases all resources used
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) rolls back any transaction still open on the shared DBA.
            // SuppressFinalize then tells the runtime not to run a finalizer for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets localized group and child attributes(no data) for a given attribute group
        /// </summary>
        /// <param name="attributeGroupReplicationId">The attribute group replication id</param>
        /// <returns>The complete localized group with child attributes</returns>
        public AttributeGroup GetLocalizedGroupAttributeInitData(string attributeGroupReplicationId)
        {
            // Gets the actual AttributeGroup
            string sql = "SELECT * FROM LS_AttributeGroup WHERE ReplicationID = [ReplicationID:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("ReplicationID:", OleDbType.BSTR, attributeGroupReplicationId));
            // The group is looked up by its replication id. When no row matches, the method
            // returns null before any text or attribute query runs, so callers must check for
            // null.
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, false);
            if (table.Rows.Count == 0)
            {
                return null;
            }

            // Only the first matching row is used. If several groups share a replication id, the
            // rest are ignored, and this row's AttributeGroupID drives both follow-up queries.
            DataRow row = table.Rows[0];

            // Create group attribute
            AttributeGroup attributeGroup = new AttributeGroup();
            attributeGroup.ReplicationId = attributeGroupReplicationId;
            // The display name comes from the InternalName column, and localized names exist only
            // in Translations. The string cast throws InvalidCastException if InternalName is
            // NULL.
            attributeGroup.GroupDisplayName = (string)row["InternalName"];
            // The list is created before the text query, so a group with no text rows gets an
            // empty list, never null.
            attributeGroup.Translations = new List<KeyValuePair<int, string>>();

            // Get AttributeGroup translations to match Ids with replication Ids
            string textSql = string.Format("SELECT * FROM LS_AttributeGroupText WHERE AttributeGroupID=[AttributeGroupID:];");
            oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // The group key is taken from the row just read and passed as the boxed column value.
            // The text and attribute queries therefore use the database id even though the caller
            // supplied only a replication id.
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("AttributeGroupID:", OleDbType.Integer, row["AttributeGroupID"]));
            DataTable textTable = _dba.ExecuteDBQuery(textSql, oleDatabaseCommandParameters, true);
            foreach (DataRow textRow in textTable.Rows)
            {
                // Each text row becomes a (languageId, DisplayName) pair, added in row order. A
                // NULL in either column makes the cast throw and aborts the whole load.
                int languageId = (int)textRow["languageID"];
                string text = (string)textRow["DisplayName"];
                KeyValuePair<int, string> translation = new KeyValuePair<int, string>(languageId, text);
                attributeGroup.Translations.Add(translation);
            }

            // Gets attributes
            string attributeSql = string.Format("SELECT * FROM LS_Attribute WHERE AttributeGroupID=[AttributeGroupID:];");
            oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("AttributeGroupID:", OleDbType.Integer, row["AttributeGroupID"]));
            // Only the ReplicationID of each attribute row is used here; the full definition is
            // reloaded by the call below.
            DataTable attributeTable = _dba.ExecuteDBQuery(attributeSql, oleDatabaseCommandParameters, true);
            attributeGroup.Attributes = new List<ArticleAttribute>();
            foreach (DataRow attributeRow in attributeTable.Rows)
            {
                string attributeReplicationId = (string)attributeRow["ReplicationID"];
                // Each attribute costs two more queries inside GetLocalizedAttributeInitData: its
                // LS_Attribute row and its text rows. A group with 4 attributes therefore runs 3 +
                // 2 × 4 = 11 queries. Detail attributes stored with this AttributeGroupID are
                // listed beside their parents, because the query does not filter on ParentID.
                attributeGroup.Attributes.Add(GetLocalizedAttributeInitData(attributeReplicationId));
            }

            return attributeGroup;
        }

        /// <summary>
        /// Gets localized attribute initialization data for a given attribute and its translations(no data)
        /// </summary>
        /// <param name="attributeReplicationId">The attribute replication Id</param>
        /// <returns>The attribute struture</returns>
        public ArticleAttribute GetLocalizedAttributeInitData(string attributeReplicationId)
        {
            // Gets the actual attribute
            string sql = "SELECT * FROM LS_Attribute WHERE ReplicationID = [ReplicationID:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, attributeReplicationId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            // An unknown replication id yields null. The articleId overload and LoadTemplate read
            // attribute.Type from the result without a null check, and GetAttributeList adds the
            // result to its list as it is.
            if (table.Rows.Count == 0)
            {
                return null;
            }

            DataRow row = table.Rows[0];

            // Create group attribute
            ArticleAttribute attribute = new ArticleAttribute();
            attribute.ReplicationId = attributeReplicationId;
            // LocalizedDisplayName is filled from InternalName, not from a translation, so it does
            // not depend on any language id.
            attribute.LocalizedDisplayName = (string)row["InternalName"];
            // The boxed AttributeID is unboxed as int, so the column must hold a 32-bit integer.
            // The translation query below passes the raw column value instead.
            attribute.Id = (int)row["AttributeID"];
            // A NULL AttributeType is read as Tagged. Any other value is cast directly to the
            // enum, so a stored number with no matching member still gets through and later lands
            // in the default branch of the type switches.
            if (row["AttributeType"] is DBNull)
            {
                attribute.Type = AttributeType.Tagged;
            }
            else
            {
                attribute.Type = (AttributeType)row["AttributeType"];
            }

            // Get translations to match Ids with replication Ids
            attribute.Translations = new List<KeyValuePair<int, string>>();
            string textSql = string.Format("SELECT * FROM LS_AttributeText WHERE AttributeID=[AttributeID:];");
            oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, row["AttributeID"]));
            DataTable textTable = _dba.ExecuteDBQuery(textSql, oleDatabaseCommandParameters, true);
            foreach (DataRow textRow in textTable.Rows)
            {
                // Translations are kept in query order, as for groups. A language id repeated in
                // the table gives repeated pairs.
                int languageId = (int)textRow["languageID"];
                string text = (string)textRow["DisplayName"];
                KeyValuePair<int, string> translation = new KeyValuePair<int, string>(languageId, text);
                attribute.Translations.Add(translation);
            }

            // Actual data.
            attribute.DataState = DataState.Empty;
            return attribute;
        }

        /// <summary>
        /// Save the attributes with translations
        /// </summary>
        /// <param name="attributeGroups">The attribute groups to save</param>
        public void SaveAttributeGroups(IList<AttributeGroup> attributeGroups)
        {
            // One transaction wraps the whole list and is ended after the loop. The insert branch
            // below ends and restarts it, so the work is split at every new group. If a statement
            // throws, the transaction is left open until Dispose rolls it back.
            _dba.BeginTransaction();
            foreach (AttributeGroup attributeGroup in attributeGroups)
            {
                bool rowExists = false;
                int id = 0;

                // Check if ID exist in LS_AttributeGroup
                string sql = "SELECT * FROM LS_AttributeGroup WHERE ReplicationID = [ReplicationID:];";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, attributeGroup.ReplicationId));
                // Matching uses ReplicationID alone. For an existing group, any Id the caller set
                // that differs from the stored AttributeGroupID is ignored.
                DataTable dataTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
                if (dataTable.Rows.Count > 0)
                {
                    // rowExists is set when the group row already exists, and that case takes the
                    // UPDATE branch. A missing row leads to the INSERT.
                    rowExists = true;
                    id = (int)dataTable.Rows[0]["AttributeGroupId"];
                }

                string saveSql;
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
                if (rowExists)
                {
                    // The update rewrites only InternalName; the stored AttributeGroupID and
                    // replication id stay as they are.
                    saveSql = string.Format("UPDATE LS_AttributeGroup SET InternalName = [InternalName:] WHERE ReplicationID = [ReplicationID:];");
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[InternalName:]", OleDbType.BSTR, attributeGroup.GroupDisplayName));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, attributeGroup.ReplicationId));
                }
                else
                {
                    // A new group takes the caller's attributeGroup.Id as its AttributeGroupID. No
                    // id is generated here, so the caller has to choose an unused one.
                    saveSql = string.Format("INSERT INTO LS_AttributeGroup (AttributeGroupID, ReplicationID, InternalName)" +
                                            " VALUES ([AttributeGroupID:], [ReplicationID:], [InternalName:])");
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.Integer, attributeGroup.Id));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, attributeGroup.ReplicationId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[InternalName:]", OleDbType.BSTR, attributeGroup.GroupDisplayName));

                    // At this point the primary id has been given so finish the transaction
                    // In a new Attribute we need id for other operations and we still need to continue saving
                    _dba.EndTransaction();
                    _dba.BeginTransaction();
                }

                // Runs the UPDATE or INSERT chosen above. For a new group this executes inside the
                // transaction that was just restarted.
                _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);

                // Save AttributeGroup Translations.
                if (!rowExists)
                {
                    id = attributeGroup.Id;
                }

                // Translations and attributes are keyed by the AttributeGroupId read from the
                // existing row, or by the caller's attributeGroup.Id for a new group.
                SaveAttributeGroupTranslations(attributeGroup, id);

                // Save attributes.
                SaveAttributes(attributeGroup, id);
            }

            // Ends the last transaction segment. It holds the writes of every group saved since
            // the most recent insert, or of the whole list if no group was new.
            _dba.EndTransaction();
        }

        /// <summary>
        /// Builds the group definition, then fills each attribute's Data from the article's stored
        /// value. Only Data is copied back, so the group's attributes keep the DataState Empty set
        /// by the definition load. A replication id with no group row gives null from the first
        /// call, and reading group.Attributes then throws.
        /// </summary>
        public AttributeGroup GetLocalizedGroupAttributeInitData(string attributeGroupReplicationId, int articleId)
        {
            AttributeGroup group = GetLocalizedGroupAttributeInitData(attributeGroupReplicationId);

            // Get Data
            foreach (ArticleAttribute attribute in group.Attributes)
            {
                // Each call reloads the definition and its translations before running the value
                // query, so every attribute costs three more queries. Example: a group of 4
                // attributes runs 11 queries for the definitions plus 4 × 3 = 12 here, 23 in all.
                attribute.Data = GetLocalizedAttributeInitData(attribute.ReplicationId, articleId).Data;
            }

            return group;
        }

        /// <summary>
        /// Gets localized attribute specific data and its translations
        /// </summary>
        /// <param name="attributeReplicationId">The attribute replication Id</param>
        /// <param name="articleId">The article Id</param>
        /// <returns>The attribute structure</returns>
        public ArticleAttribute GetLocalizedAttributeInitData(string attributeReplicationId, int articleId)
        {
            // The definition is loaded first, and its Type picks the reader. Each reader sets Data
            // and DataState from LS_AttributeValues for this article node.
            ArticleAttribute attribute = GetLocalizedAttributeInitData(attributeReplicationId);

            // A type outside the five cases falls through, and the definition is returned as
            // loaded, with Data untouched and DataState Empty. The numeric, multiple-numeric,
            // tagged and string readers return a new typed wrapper. The range reader returns the
            // same ArticleAttribute it was given.
            switch (attribute.Type)
            {
                case AttributeType.Tagged:
                    attribute = GetTaggedAttributeData(attribute, articleId);
                    break;

                case AttributeType.Numeric:
                    attribute = GetNumericAttributeData(attribute, articleId);
                    break;

                case AttributeType.MultipleNumeric:
                    attribute = GetMultipleNumericAttributeData(attribute, articleId);
                    break;

                case AttributeType.Range:
                    attribute = GetRangeAttributeData(attribute, articleId);
                    break;

                case AttributeType.String:
                    attribute = GetTextualAttributeData(attribute, articleId);
                    break;
            }

            return attribute;
        }

        /// <summary>
        /// Get numeric range attribute data
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        /// <returns></returns>
        private ArticleAttribute GetRangeAttributeData(ArticleAttribute attributeData, int articleNodeId)
        {
            // A range is stored as MinValue and MaxValue in one row, so only the first matching
            // row is read.
            string sql = "SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];";
            var oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("AttributeID:", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("ArticleNodeId:", OleDbType.Integer, articleNodeId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                RangeValue range = new RangeValue();
                range.Min = Convert.ToDouble(table.Rows[0]["MinValue"]);
                range.Max = Convert.ToDouble(table.Rows[0]["MaxValue"]);
                attributeData.Data = range;
                // The stored DataState integer is cast back to the enum, so callers see exactly
                // the state the writer saved.
                attributeData.DataState = (DataState)table.Rows[0]["DataState"];
            }
            else
            {
                // No row means no value: Data becomes null and the state Empty. This is the same
                // state the writers leave behind when they delete the row.
                attributeData.Data = null;
                attributeData.DataState = DataState.Empty;
            }

            // Returned unwrapped, unlike the other article readers.
            return attributeData;
        }

        /// <summary>
        /// Get textual attribute data
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        /// <returns></returns>
        private ArticleAttribute GetTextualAttributeData(ArticleAttribute attributeData, int articleNodeId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];");
            var oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                // The string cast throws on a NULL TextValue. The textual writer never inserts a
                // null or empty text, so the rows it writes always have one.
                attributeData.Data = (string)table.Rows[0]["TextValue"];
                attributeData.DataState = (DataState)table.Rows[0]["DataState"];
            }
            else
            {
                attributeData.Data = null;
                attributeData.DataState = DataState.Empty;
            }

            // The attribute is wrapped in a TextualAttributeData built from the updated Data and
            // DataState.
            return new TextualAttributeData(attributeData);
        }

        /// <summary>
        /// Get tagged attribute data
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        /// <returns></returns>
        private TaggedAttributeData GetTaggedAttributeData(ArticleAttribute attributeData, int articleNodeId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];");
            var oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                // Convert.ToBoolean turns any non-zero SingleValue into true: a stored 1 gives
                // true, and 0 gives false. The tagged writer deletes the row instead of storing 0,
                // so a row written by it reads as true.
                attributeData.Data = Convert.ToBoolean(table.Rows[0]["SingleValue"]);
                attributeData.DataState = (DataState)table.Rows[0]["DataState"];
            }
            else
            {
                // With no row, the tag value is null rather than false. DataState Empty tells
                // callers that nothing was stored.
                attributeData.Data = null;
                attributeData.DataState = DataState.Empty;
            }

            return new TaggedAttributeData(attributeData);
        }

        /// <summary>
        /// Get numeric attribute data
        /// </summary>
        /// <param name="attributeData">reference to attribute</param>
        /// <param name="articleNodeId">article id</param>
        /// <returns></returns>
        private NumericAttributeData GetNumericAttributeData(ArticleAttribute attributeData, int articleNodeId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];");
            var oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                // Both ToString and TryParse use the current culture, so a numeric column
                // round-trips. For example, 2.5 becomes "2.5" in an English culture or "2,5" in a
                // German one, and parses back to 2.5. A NULL column turns into an empty string,
                // the parse fails and Data keeps whatever it held, while DataState is still read
                // from the row.
                if (double.TryParse(table.Rows[0]["SingleValue"].ToString(), out double value))
                {
                    attributeData.Data = value;
                }

                attributeData.DataState = (DataState)table.Rows[0]["DataState"];
            }
            else
            {
                // With no row, Data becomes the boxed integer 0 and DataState Empty.
                attributeData.Data = 0;
                attributeData.DataState = DataState.Empty;
            }

            return new NumericAttributeData(attributeData);
        }

        /// <summary>
        /// Get multiple numeric attribute data
        /// </summary>
        /// <param name="attributeData">the attribute</param>
        /// <param name="articleNodeId">the article node id</param>
        /// <returns></returns>
        private MultipleDiscreteNumericAttributeData GetMultipleNumericAttributeData(ArticleAttribute attributeData, int articleNodeId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];");
            var oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            // Every matching row adds one value, in query order, and duplicates stay. DataState
            // starts at Empty and ends as the state of the last row read. Example: rows holding
            // 1.5 and 3 give the list [1.5, 3]; no rows give an empty list, never null.
            List<double> list = new List<double>();
            attributeData.DataState = DataState.Empty;
            foreach (DataRow row in table.Rows)
            {
                list.Add(Convert.ToDouble(row["SingleValue"]));
                attributeData.DataState = (DataState)row["DataState"];
            }

            attributeData.Data = list;

            return new MultipleDiscreteNumericAttributeData(attributeData);
        }

        /// <summary>
        /// Upserts one LS_AttributeGroupText row per translation, keyed by group id and language
        /// id, with a select followed by an update or insert for each pair. If Translations holds
        /// the same language twice, the second pair finds the row the first wrote and updates it,
        /// so the later text wins. Texts for languages not in the list stay in the table.
        /// </summary>
        private void SaveAttributeGroupTranslations(AttributeGroup group, int groupId)
        {
            // Save translation
            foreach (KeyValuePair<int, string> translation in group.Translations)
            {
                // Check for existing in LS_AttributeGroupText
                string sql = string.Format("SELECT * FROM LS_AttributeGroupText WHERE AttributeGroupID = [AttributeGroupID:] AND LanguageID = [LanguageID:];");
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.Integer, groupId));
                oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[LanguageID:]", OleDbType.Integer, translation.Key));
                DataTable dataTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);

                string saveSql;
                if (dataTable.Rows.Count > 0)
                {
                    // Update
                    saveSql = string.Format("UPDATE LS_AttributeGroupText SET DisplayName = [DisplayName:] WHERE AttributeGroupID = [AttributeGroupID:] AND LanguageID = [LanguageID:];");
                    oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[DisplayName:]", OleDbType.BSTR, translation.Value));
                    oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.Integer, groupId));
                    oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[LanguageID:]", OleDbType.Integer, translation.Key));
                }
                else
                {
                    // insert
                    saveSql =
                        string.Format(
                            "INSERT INTO LS_AttributeGroupText(AttributeGroupID, LanguageID, DisplayName) VALUES ([AttributeGroupID:], [LanguageID:], [DisplayName:]);");
                    oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.Integer, groupId));
                    oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[LanguageID:]", OleDbType.Integer, translation.Key));
                    oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[DisplayName:]", OleDbType.BSTR, translation.Value));
                }

                // Runs with the parameter collection built for whichever branch was taken; both
                // branches replace the collection used by the select.
                _dba.ExecuteDBNonQuery(saveSql, oleDatabaseCommandParameters, true);
            }
        }

        /// <summary>
        /// Writes every top-level attribute of the group into LS_Attribute, matched by
        /// ReplicationID, then saves its details and translations. ParentID is fixed at 0 in both
        /// the update and the insert. That is what separates these rows from the detail rows, which
        /// are written with the parent's id.
        /// </summary>
        private void SaveAttributes(AttributeGroup group, int groupId)
        {
            foreach (ArticleAttribute attribute in group.Attributes)
            {
                // Check if attribute exist
                string sql = string.Format("SELECT * FROM LS_Attribute WHERE ReplicationID = [ReplicationID:]");
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, attribute.ReplicationId));
                DataTable dataTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);

                string saveSql;
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
                if (dataTable.Rows.Count > 0)
                {
                    // An existing attribute is moved into this group, because AttributeGroupID is
                    // overwritten with groupId. Its type and keywords are replaced as well, but
                    // its AttributeID is left as it is.
                    saveSql = string.Format(
                        "UPDATE LS_Attribute SET InternalName = [InternalName:], AttributeGroupID = [AttributeGroupID:], ParentID = 0, AttributeType = [AttributeType:], DataMiningKeywords = [DataMiningKeywords:] WHERE ReplicationID = [ReplicationID:];");

                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[InternalName:]", OleDbType.BSTR, attribute.LocalizedDisplayName));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.Integer, groupId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeType:]", OleDbType.Integer, (int)attribute.Type));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataMiningKeywords:]", OleDbType.BSTR, attribute.DataMiningKeywords));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, attribute.ReplicationId));
                }
                else
                {
                    // A new attribute takes the caller's attribute.Id as its AttributeID; no id is
                    // generated here.
                    saveSql = string.Format("INSERT INTO LS_Attribute(AttributeID, InternalName, AttributeGroupID, ReplicationID, ParentID, AttributeType, DataMiningKeywords)" +
                        " VALUES ([AttributeID:], [InternalName:], [AttributeGroupID:], [ReplicationID:], 0, [AttributeType:], [DataMiningKeywords:]);");
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.BSTR, attribute.Id));
                    saveParameters.Add(new OleDatabaseCommandParameter("[InternalName:]", OleDbType.BSTR, attribute.LocalizedDisplayName));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.Integer, groupId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, attribute.ReplicationId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeType:]", OleDbType.Integer, (int)attribute.Type));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataMiningKeywords:]", OleDbType.BSTR, attribute.DataMiningKeywords));
                }

                _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);

                // The same select runs again after the write, with its original parameters, to
                // confirm the row now exists. Details and translations are saved only when it
                // does.
                dataTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
                if (dataTable.Rows.Count > 0)
                {
                    // Details and translations are keyed by the caller's attribute.Id, not by the
                    // AttributeID of the row found. They land under the stored attribute only when
                    // the two agree.
                    int id = attribute.Id;

                    SaveAttributeDetails(attribute, groupId, id);

                    SaveAttributeTranslations(attribute, id);
                }
            }
        }

        /// <summary>
        /// Writes each detail of an attribute as its own LS_Attribute row, with ParentID set to the
        /// parent's id and AttributeGroupID set to the parent's group. Details are saved one level
        /// deep: for each detail only its row and translations are written, and its own Details are
        /// not visited.
        /// </summary>
        private void SaveAttributeDetails(ArticleAttribute attribute, int groupId, int parentId)
        {
            foreach (ArticleAttribute detail in attribute.Details)
            {
                // Check if detail exist
                string sql = string.Format("SELECT * FROM LS_Attribute WHERE ReplicationID = [ReplicationID:]");
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.BSTR, detail.ReplicationId));
                DataTable dataTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);

                string saveSql;
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
                if (dataTable.Rows.Count > 0)
                {
                    // In both the update and the insert, the detail row takes the parent
                    // attribute's DataMiningKeywords rather than its own.
                    saveSql =
                        string.Format(
                            "UPDATE LS_Attribute SET InternalName = [InternalName:], AttributeGroupID = [AttributeGroupID:], ParentID = [ParentID:], AttributeType = [AttributeType:], DataMiningKeywords = [DataMiningKeywords:] WHERE ReplicationID = [ReplicationId:];");
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[InternalName:]", OleDbType.BSTR, detail.LocalizedDisplayName));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.BSTR, groupId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ParentID:]", OleDbType.BSTR, parentId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeType:]", OleDbType.BSTR, (int)detail.Type));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataMiningKeywords:]", OleDbType.BSTR, attribute.DataMiningKeywords));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ReplicationId:]", OleDbType.BSTR, detail.ReplicationId));
                }
                else
                {
                    saveSql = string.Format(
                        "INSERT INTO LS_Attribute(AttributeId, InternalName, AttributeGroupID, ReplicationID, ParentID, AttributeType, DataMiningKeywords) VALUES ([AttributeId:], [InternalName:], [AttributeGroupID:], [ReplicationId:], [ParentID:], [AttributeType:], [DataMiningKeywords:]);");
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeId:]", OleDbType.BSTR, detail.Id));
                    saveParameters.Add(new OleDatabaseCommandParameter("[InternalName:]", OleDbType.BSTR, detail.LocalizedDisplayName));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", OleDbType.BSTR, groupId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ReplicationId:]", OleDbType.BSTR, detail.ReplicationId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ParentID:]", OleDbType.BSTR, parentId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeType:]", OleDbType.BSTR, (int)detail.Type));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataMiningKeywords:]", OleDbType.BSTR, attribute.DataMiningKeywords));
                }

                _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
                // Re-reads the row by the detail's replication id to confirm the write, then saves
                // its translations under detail.Id.
                dataTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
                if (dataTable.Rows.Count > 0)
                {
                    int id = detail.Id;

                    SaveAttributeTranslations(detail, id);
                }
            }
        }

        /// <summary>
        /// Save ateribute translation.
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="attributeId"></param>
        private void SaveAttributeTranslations(ArticleAttribute attribute, int attributeId)
        {
            // Save translation
            foreach (KeyValuePair<int, string> translation in attribute.Translations)
            {
                // Check for existing in LS_AttributeText
                string sql = "SELECT * FROM LS_AttributeText WHERE AttributeID = [AttributeID:] AND LanguageID = [LanguageID:];";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeId));
                oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[LanguageID:]", OleDbType.Integer, translation.Key));
                DataTable dataTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);

                string saveSql;
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
                if (dataTable.Rows.Count > 0)
                {
                    // Update
                    saveSql = "UPDATE LS_AttributeText SET DisplayName = [DisplayName:] WHERE AttributeID = [AttributeID:] AND LanguageID = [LanguageID:];";
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[DisplayName:]", OleDbType.BSTR, translation.Value));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.BSTR, attributeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[LanguageID:]", OleDbType.Integer, translation.Key));
                }
                else
                {
                    // insert
                    saveSql = string.Format("INSERT INTO LS_AttributeText(AttributeID, LanguageID, DisplayName) VALUES ([AttributeID:], [LanguageID:], [DisplayName:]);",
                        translation.Value.Replace("'", "''"),
                        attributeId,
                        translation.Key);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.BSTR, attributeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[LanguageID:]", OleDbType.Integer, translation.Key));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DisplayName:]", OleDbType.BSTR, translation.Value));
                }

                // Executes the update or insert for this language before moving to the next pair.
                // Everything here runs inside the transaction SaveAttributeGroups has open.
                _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            }
        }

        /// <summary>
        /// Main dispose implementation
        /// </summary>
        /// <param name="disposing">Canceled if false</param>
        private void Dispose(bool disposing)
        {
            // Called with false, nothing happens. With true and a connection that is not Closed,
            // the open transaction is rolled back, discarding writes not yet ended with
            // EndTransaction. The connection is closed only when the rollback throws; after a
            // successful rollback it stays open.
            if (disposing)
            {
                if (_dba.State != ConnectionState.Closed)
                {
                    try
                    {
                        _dba.RollBackTransaction();
                    }
                    catch
                    {
                        _dba.CloseDBConnection();
                    }
                }
            }
        }

        /// <summary>
        /// Save tagged (switched) attribute data.
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        private void SaveTaggedAttributeData(TaggedAttributeData attributeData, int articleNodeId)
        {
            // Stores a tag as a row that exists only while the tag is set. There are four cases. A
            // stored row with the tag cleared or the state Empty is deleted. A stored row with the
            // tag set has SingleValue and the state fields updated. With no row, a cleared or
            // Empty tag writes nothing, and a set tag is inserted.
            _dba.BeginTransaction();

            // Check for existing data
            string sql = "SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            bool rowExists = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0;

            string saveSql = string.Empty;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
            // Convert.ToInt32 maps true to 1 and false to 0. Only 1 ever reaches the database,
            // since false always leads to the delete or to the early return.
            int switchValue = Convert.ToInt32(attributeData.IsTagged);

            // Check for insert or update
            if (rowExists)
            {
                if (attributeData.IsTagged == false || attributeData.DataState == DataState.Empty)
                {
                    // Delete all data from the row
                    saveSql = string.Format("DELETE FROM LS_AttributeValues WHERE AttributeID = {0} AND ArticleNodeId = {1};",
                        attributeData.Id,
                        articleNodeId);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
                else
                {
                    // Update
                    saveSql = "UPDATE LS_AttributeValues SET SingleValue = [SingleValue:], DataState = [DataState:], IsDataMined = [IsDataMined:], DataMinerVersion = [DataMinerVersion:] WHERE ArticleNodeId = [ArticleNodeId:] AND AttributeID = [AttributeID:];";
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Integer, switchValue));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
                    saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
            }
            else
            {
                if (attributeData.IsTagged == false || attributeData.DataState == DataState.Empty)
                {
                    // With nothing to store and nothing to remove, the transaction is ended
                    // without any write.
                    _dba.EndTransaction();
                    return;
                }

                saveSql = "INSERT INTO LS_AttributeValues (ArticleNodeId, AttributeID, SingleValue, DataState, IsDataMined, DataMinerVersion) VALUES ([ArticleNodeId:],[AttributeID:],[SingleValue:],[DataState:],[IsDataMined:],[DataMinerVersion:]);";
                saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Integer, switchValue));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
                saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
            }

            // Runs the delete, update or insert chosen above, then ends the transaction opened at
            // the start.
            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// Save numeric attribute
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        private void SaveNumericAttributeData(NumericAttributeData attributeData, int articleNodeId)
        {
            // Makes the same four-way choice as the tagged writer, driven only by DataState. Empty
            // deletes a stored row, or does nothing when there is none; any other state updates or
            // inserts. Example: ConfirmedChange with no row inserts SingleValue = Value, and Empty
            // with a row deletes it.
            _dba.BeginTransaction();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            string sql = "SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];";
            bool rowExists = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0;

            // The value is read before branching, so the wrapper's Value getter runs even when the
            // row is about to be deleted.
            double doubleValue = attributeData.Value;
            string saveSql;
            if (rowExists)
            {
                if (attributeData.DataState == DataState.Empty)
                {
                    saveSql = string.Format("DELETE FROM LS_AttributeValues WHERE AttributeID = {0} AND ArticleNodeId = {1};",
                        attributeData.Id,
                        articleNodeId);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
                else
                {
                    saveSql =
                        string.Format(
                            "UPDATE LS_AttributeValues SET SingleValue = [SingleValue:], DataState = [DataState:], IsDataMined = [IsDataMined:], DataMinerVersion = [DataMinerVersion:] WHERE ArticleNodeId = [ArticleNodeId:] AND AttributeID = [AttributeID:];");
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    // The value is passed as a Double parameter, so no culture formatting is
                    // involved in this path.
                    saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Double, doubleValue));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
                    saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
            }
            else
            {
                if (attributeData.DataState == DataState.Empty)
                {
                    _dba.EndTransaction();
                    return;
                }

                saveSql = "INSERT INTO LS_AttributeValues (ArticleNodeId, AttributeID, SingleValue, DataState, IsDataMined, DataMinerVersion) VALUES ([ArticleNodeId:], [AttributeID:], [SingleValue:], [DataState:], [IsDataMined:], [DataMinerVersion:]);";
                saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Double, doubleValue));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
                saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
            }

            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// Save multiple discrete numeric attribute
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        private void SaveMultipleDiscreteNumericAttributeData(MultipleDiscreteNumericAttributeData attributeData, int articleNodeId)
        {
            // Replaces the whole value set. Every row for the attribute and article is deleted,
            // then one row is inserted per value, each sharing the attribute's DataState and miner
            // fields. DataState is not checked: an empty Values list leaves no rows, while Empty
            // with values still inserts rows that carry Empty.
            _dba.BeginTransaction();

            // First delete ALL data previously.
            string sql = "DELETE FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            _dba.ExecuteDBNonQuery(sql, oleDatabaseCommandParameters, true);

            // Insert all data anew.
            foreach (double doubleValue in attributeData.Values)
            {
                // Each value is written as an invariant-culture string, so the decimal separator
                // is always a dot: 2.5 becomes "2.5" even where the current culture writes "2,5".
                string saveDoubleValue = Convert.ToString(doubleValue, CultureInfo.InvariantCulture.NumberFormat);
                string saveSql = "INSERT INTO LS_AttributeValues (ArticleNodeId, AttributeID, SingleValue, DataState, IsDataMined, DataMinerVersion) VALUES ([ArticleNodeId:], [AttributeID:], [SingleValue:], [DataState:], [IsDataMined:], [DataMinerVersion:]);";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.BSTR, saveDoubleValue));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
                saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
                _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            }

            // Ends the one transaction that covers the delete and all the inserts.
            _dba.EndTransaction();
        }

        /// <summary>
        /// Save numeric range attribute
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        private void SaveNumericRangeAttributeData(NumericRangeAttributeData attributeData, int articleNodeId)
        {
            // The range is put in order before saving, so that Min ≤ Max is what gets written.
            // Example: Min 10 and Max 2 are stored as Min 2 and Max 10.
            RangeValue range = attributeData.Value;

            // Swap if reversed
            if (range.Min > range.Max)
            {
                double minValue = range.Min;
                range.Min = range.Max;
                range.Max = minValue;
            }

            _dba.BeginTransaction();

            // Check for existing row.
            string sql = "SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            bool rowExists = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0;

            // Make sure we are storing values with a conserving dot as decuimal.
            string saveMinValue = Convert.ToString(range.Min, CultureInfo.InvariantCulture.NumberFormat);
            string saveMaxValue = Convert.ToString(range.Max, CultureInfo.InvariantCulture.NumberFormat);

            string saveSql;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
            if (rowExists)
            {
                // Empty with a stored row deletes it; any other state updates both bounds and the
                // state fields.
                if (attributeData.DataState == DataState.Empty)
                {
                    saveSql =
                        string.Format("DELETE FROM LS_AttributeValues WHERE AttributeID = {0} AND ArticleNodeId = {1};",
                            attributeData.Id,
                            articleNodeId);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
                else
                {
                    saveSql =
                        string.Format(
                            "UPDATE LS_AttributeValues SET MinValue = [MinValue:], MaxValue = [MaxValue:], DataState = [DataState:], IsDataMined = [IsDataMined:], DataMinerVersion = [DataMinerVersion:] WHERE ArticleNodeID = [ArticleNodeID:] AND AttributeID = [AttributeID:];"
                            , range.Min, range.Max, (int)attributeData.DataState, attributeData.IsDataMined ? 1 : 0, attributeData.DataMinerVersion, articleNodeId, attributeData.Id);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[MinValue:]", OleDbType.Double, range.Min));
                    saveParameters.Add(new OleDatabaseCommandParameter("[MaxValue:]", OleDbType.Double, range.Max));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
                    saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
                    saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
                    saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeID:]", OleDbType.Integer, articleNodeId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
            }
            else
            {
                // Empty with no stored row writes nothing and only ends the transaction.
                if (attributeData.DataState == DataState.Empty)
                {
                    _dba.EndTransaction();
                    return;
                }

                // The VALUES list is built with string.Format, so the bounds must be invariant
                // strings. A culture that writes 2,5 would otherwise split one bound into two list
                // items. Example: Min 2.5 and Max 10 format as …,2.5,10,…
                saveSql = string.Format(
                    "INSERT INTO LS_AttributeValues (ArticleNodeId, AttributeID, MinValue, MaxValue, DataState, IsDataMined, DataMinerVersion) VALUES ({0},{1},{2},{3},{4},{5},{6});",
                    articleNodeId, attributeData.Id, saveMinValue, saveMaxValue, (int)attributeData.DataState, attributeData.IsDataMined ? 1 : 0, attributeData.DataMinerVersion);
                saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                saveParameters.Add(new OleDatabaseCommandParameter("[MinValue:]", OleDbType.Double, range.Min));
                saveParameters.Add(new OleDatabaseCommandParameter("[MaxValue:]", OleDbType.Double, range.Max));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
                saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
            }

            // Executes the chosen statement, then ends the transaction opened before the lookup.
            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// Save textual attribute
        /// </summary>
        /// <param name="attributeData"></param>
        /// <param name="articleNodeId"></param>
        private void SaveTextualAttributeData(TextualAttributeData attributeData, int articleNodeId)
        {
            // Text is replaced rather than updated: any stored row is deleted, then a new one is
            // inserted only when Value is non-empty. DataState is not consulted, so null or ""
            // always ends with no row, and non-empty text is stored with whatever state it
            // carries, Empty included.
            _dba.BeginTransaction();

            // Check for existing row.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            string sql = "SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];";
            if (_dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0)
            {
                string deleteSql =
                    "DELETE FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:] ;";
                // The delete reuses the select's parameter collection, since both statements
                // filter on the same two values.
                _dba.ExecuteDBNonQuery(deleteSql, oleDatabaseCommandParameters, true);
            }

            if (string.IsNullOrEmpty(attributeData.Value))
            {
                _dba.EndTransaction();
                return;
            }

            string saveSql =
                "INSERT INTO LS_AttributeValues (ArticleNodeId, AttributeID, TextValue, DataState, IsDataMined, DataMinerVersion) VALUES ([ArticleNodeId:],[AttributeID:],[TextValue:],[DataState:],[IsDataMined:],[DataMinerVersion:]);";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            saveParameters.Add(new OleDatabaseCommandParameter("[TextValue:]", OleDbType.BSTR, attributeData.Value));
            saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, (int)attributeData.DataState));
            saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, attributeData.IsDataMined ? 1 : 0));
            saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, attributeData.DataMinerVersion));
            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// GetAttributeDataState
        /// </summary>
        /// <param name="attribute">The attribute to source from</param>
        /// <param name="articleNodeId">The ArticleNode.ArticleNodeId of the product</param>
        /// <returns></returns>
        public DataState GetAttributeDateState(ArticleAttribute attribute, int articleNodeId)
        {
            // Reads the stored DataState for one attribute of one article, inside a transaction
            // that is ended before the result is examined. No row gives Empty. A multiple-numeric
            // attribute has several matching rows and the first row's state is returned; its
            // writer gives all of them the same state.
            _dba.BeginTransaction();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attribute.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            string sql = "SELECT * FROM LS_AttributeValues WHERE AttributeID = [AttributeID:] AND ArticleNodeId = [ArticleNodeId:];";
            DataTable dataTableToReturn = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            _dba.EndTransaction();

            if (dataTableToReturn.Rows.Count == 0)
            {
                return DataState.Empty;
            }

            return (DataState)dataTableToReturn.Rows[0]["DataState"];
        }

        /// <summary>
        /// Returns the definition of every LS_Attribute row, details included, without values. Each
        /// row costs two more queries through GetLocalizedAttributeInitData, so 10 attributes take
        /// 1 + 2 × 10 = 21 queries.
        /// </summary>
        public List<ArticleAttribute> GetAttributeList()
        {
            List<ArticleAttribute> attributeList = new List<ArticleAttribute>();

            string sql = "SELECT * FROM LS_Attribute;";
            DataTable attributeTable = _dba.ExecuteDBQuery(sql, null, true);
            foreach (DataRow attributeRow in attributeTable.Rows)
            {
                attributeList.Add(GetLocalizedAttributeInitData(attributeRow["ReplicationId"].ToString()));
            }

            return attributeList;
        }

        /// <summary>
        /// Returns the same list, but each attribute comes with its value for the given article
        /// through the articleId overload, which adds a value query per attribute: 10 attributes
        /// take 1 + 3 × 10 = 31 queries. Attributes with no stored value are still listed, with
        /// DataState Empty.
        /// </summary>
        public List<ArticleAttribute> GetAttributeList(int articleId)
        {
            List<ArticleAttribute> attributeList = new List<ArticleAttribute>();

            string sql = "SELECT * FROM LS_Attribute;";
            DataTable attributeTable = _dba.ExecuteDBQuery(sql, null, true);
            foreach (DataRow attributeRow in attributeTable.Rows)
            {
                attributeList.Add(GetLocalizedAttributeInitData(attributeRow["ReplicationId"].ToString(), articleId));
            }

            return attributeList;
        }

        public List<ArticleAttribute> GetAttributesByArticleId(int articleId)
        {
            List<ArticleAttribute> attributeList = new List<ArticleAttribute>();

            // An attribute with several value rows for the article matches once per row. Only
            // the first row of each attribute is loaded, with the full value list.
            string sql = "SELECT a.*, v.ArticleNodeID FROM LS_Attribute AS a INNER JOIN LS_AttributeValues AS v ON a.AttributeID = v.AttributeID WHERE v.ArticleNodeID = [ArticleNodeId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleId));
            DataTable attributeTable = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            // Tracks the replication ids already loaded, since HashSet.Add returns false for a
            // repeat. Example: a multiple-numeric attribute with three value rows appears three
            // times in the join but is loaded once, with all three values.
            HashSet<string> loadedReplicationIds = new HashSet<string>();
            foreach (DataRow attributeRow in attributeTable.Rows)
            {
                if (loadedReplicationIds.Add(attributeRow["ReplicationId"].ToString()))
                {
                    // The articleId overload reloads the definition by replication id and reads
                    // every value row itself. The join only decides which attributes have values
                    // for this article.
                    attributeList.Add(GetLocalizedAttributeInitData(attributeRow["ReplicationId"].ToString(), articleId));
                }
            }

            return attributeList;
        }

        /// <summary>
        /// Duplicates every LS_AttributeValues row of one article node onto another, column by
        /// column. Rows the target already has are not removed. No transaction is begun here, so
        /// the inserts run under whatever state the DBA is in at the time.
        /// </summary>
        public void CopyAttributes(int oldArticleId, int newArticleId)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, oldArticleId));
            string sql = "SELECT * FROM LS_AttributeValues WHERE ArticleNodeID = [ArticleNodeID:]";

            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            foreach (DataRow row in table.Rows)
            {
                string saveSql = string.Format("INSERT INTO LS_AttributeValues (ArticleNodeId, AttributeID, TextValue, MinValue, MaxValue, SingleValue, DataState, IsDataMined, DataMinerVersion) VALUES ([ArticleNodeId:],[AttributeID:],[TextValue:],[MinValue:],[MaxValue:],[SingleValue:],[DataState:],[IsDataMined:],[DataMinerVersion:]);");
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, newArticleId));
                // Values are copied as the boxed column objects, so NULL columns go across as
                // DBNull and the new row has the same empty columns as the source.
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, row["AttributeID"]));
                saveParameters.Add(new OleDatabaseCommandParameter("[TextValue:]", OleDbType.BSTR, row["TextValue"]));
                saveParameters.Add(new OleDatabaseCommandParameter("[MinValue:]", OleDbType.Double, row["MinValue"]));
                saveParameters.Add(new OleDatabaseCommandParameter("[MaxValue:]", OleDbType.Double, row["MaxValue"]));
                saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Double, row["SingleValue"]));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataState:]", OleDbType.Integer, row["DataState"]));
                saveParameters.Add(new OleDatabaseCommandParameter("[IsDataMined:]", OleDbType.Integer, row["IsDataMined"]));
                saveParameters.Add(new OleDatabaseCommandParameter("[DataMinerVersion:]", OleDbType.Integer, row["DataMinerVersion"]));
                _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            }
        }

        /// <summary>
        /// Removes every stored value of the article node, for all attribute types at once.
        /// Attribute definitions and templates are untouched, and no transaction is begun here.
        /// </summary>
        public void DeleteAttributes(int articleNodeId)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
            string sql = "DELETE FROM LS_AttributeValues WHERE ArticleNodeID = [ArticleNodeId:]";

            _dba.ExecuteDBNonQuery(sql, oleDatabaseCommandParameters, true);
        }

        /// <summary>
        /// Creates a template row and returns an AttributeTemplate carrying its database-generated
        /// id.
        /// </summary>
        public AttributeTemplate CreateTemplate()
        {
            _dba.BeginTransaction();
            string createSql = "INSERT INTO LS_AttributeTemplate (Name) values ('');";
            // The row is inserted with an empty name so the template exists, and has an id, before
            // the caller names it; SaveTemplate writes the name later.
            _dba.ExecuteDBNonQuery(createSql, null, true);

            // @@IDENTITY returns the last identity value produced on this connection. It therefore
            // has to run on the same DBA right after the insert, and the surrounding transaction
            // keeps the two statements together.
            string retrieveID = "SELECT @@IDENTITY;";
            // The single result cell is unboxed as int, which requires the generated id to come
            // back as a 32-bit integer.
            int id = (int)_dba.ExecuteDBQuery(retrieveID, null, true).Rows[0][0];
            _dba.EndTransaction();

            return new AttributeTemplate(id);
        }

        public Dictionary<int, string> GetTemplateHeaderList()
        {
            // Maps each TemplateId to its Name. A NULL name becomes an empty string through
            // ToString, and Dictionary.Add throws ArgumentException on a repeated id.
            Dictionary<int, string> headerList = new Dictionary<int, string>();
            string sql = "SELECT * FROM LS_AttributeTemplate;";

            _dba.BeginTransaction();
            foreach (DataRow row in _dba.ExecuteDBQuery(sql, null, true).Rows)
            {
                int id = (int)row["TemplateId"];
                string name = row["Name"].ToString();
                headerList.Add(id, name);
            }
            _dba.EndTransaction();

            return headerList;
        }

        public KeyValuePair<int, string> GetTemplateHeader(int id)
        {
            // The id is formatted into the SQL as an integer. If no row matches, Rows[0] throws
            // IndexOutOfRangeException instead of returning a default pair.
            string sql = string.Format("SELECT * FROM LS_AttributeTemplate WHERE TemplateId = {0};",
                id);
            DataRow row = _dba.ExecuteDBQuery(sql, null, true).Rows[0];
            return new KeyValuePair<int, string>((int)row["TemplateId"], row["Name"].ToString());
        }

        /// <summary>
        /// Builds a template from its header, then loads every attribute definition in LS_Attribute
        /// and fills each one from the template's values. The result holds one entry per attribute
        /// row, including attributes the template has no value for, which come back with DataState
        /// Empty.
        /// </summary>
        public AttributeTemplate LoadTemplate(int id)
        {
            KeyValuePair<int, string> template = this.GetTemplateHeader(id);
            AttributeTemplate AttributeTemplate = new AttributeTemplate(template.Key);
            AttributeTemplate.Name = template.Value;
            // Saved is set to true because the header and every value here are read from the
            // stored template.
            AttributeTemplate.Saved = true;

            string sql = "SELECT * FROM LS_Attribute;";
            foreach (DataRow row in _dba.ExecuteDBQuery(sql, null, true).Rows)
            {
                ArticleAttribute attribute = GetLocalizedAttributeInitData(row["ReplicationId"].ToString());

                // The same dispatch as the article reader, but run against
                // LS_AttributeTemplateValues keyed by template id. An unknown type is added with
                // its definition only.
                switch (attribute.Type)
                {
                    case AttributeType.Tagged:
                        attribute = GetTaggedAttributeTemplateData(attribute, AttributeTemplate.Id);
                        break;

                    case AttributeType.Numeric:
                        attribute = GetNumericAttributeTemplateData(attribute, AttributeTemplate.Id);
                        break;

                    case AttributeType.MultipleNumeric:
                        attribute = GetMultipleNumericAttributeTemplateData(attribute, AttributeTemplate.Id);
                        break;

                    case AttributeType.Range:
                        attribute = GetRangeAttributeTemplateData(attribute, AttributeTemplate.Id);
                        break;

                    case AttributeType.String:
                        attribute = GetTextualAttributeTemplateData(attribute, AttributeTemplate.Id);
                        break;

                    default:
                        break;
                }

                // Every attribute is added, whichever branch ran, so the list follows the query
                // order of LS_Attribute.
                AttributeTemplate.Attributes.Add(attribute);
            }

            return AttributeTemplate;
        }

        private ArticleAttribute GetTextualAttributeTemplateData(ArticleAttribute attribute, int templateId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];");
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attribute.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                attribute.Data = (string)table.Rows[0]["TextValue"];
                // Template rows carry no DataState column, so a value that is found is marked
                // ConfirmedChange. That state is not Unchanged, so AssignTemplate's calls to
                // SaveAttributeData write the value instead of skipping it.
                attribute.DataState = DataState.ConfirmedChange;
            }
            else
            {
                attribute.Data = null;
                attribute.DataState = DataState.Empty;
            }

            return new TextualAttributeData(attribute);
        }

        private ArticleAttribute GetMultipleNumericAttributeTemplateData(ArticleAttribute attribute, int templateId)
        {
            string sql = "SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attribute.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            List<double> list = new List<double>();
            // Starts Empty and becomes ConfirmedChange once any row is read, with values collected
            // in query order. Example: rows holding 4 and 8 give [4, 8] with ConfirmedChange; no
            // rows give an empty list with Empty.
            attribute.DataState = DataState.Empty;
            foreach (DataRow row in table.Rows)
            {
                list.Add(Convert.ToDouble(row["SingleValue"]));
                attribute.DataState = DataState.ConfirmedChange;
            }

            attribute.Data = list;

            return new MultipleDiscreteNumericAttributeData(attribute);
        }

        private ArticleAttribute GetNumericAttributeTemplateData(ArticleAttribute attribute, int templateId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];");
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attribute.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                attribute.Data = Convert.ToDouble(table.Rows[0]["SingleValue"]);
                attribute.DataState = DataState.ConfirmedChange;
            }
            else
            {
                attribute.Data = 0;
                attribute.DataState = DataState.Empty;
            }

            return new NumericAttributeData(attribute);
        }

        private ArticleAttribute GetTaggedAttributeTemplateData(ArticleAttribute attribute, int templateId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];");
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attribute.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                // Non-zero means tagged. The tagged template writer only ever stores 1.
                attribute.Data = Convert.ToBoolean(table.Rows[0]["SingleValue"]);
                attribute.DataState = DataState.ConfirmedChange;
            }
            else
            {
                attribute.Data = null;
                attribute.DataState = DataState.Empty;
            }

            return new TaggedAttributeData(attribute);
        }

        private ArticleAttribute GetRangeAttributeTemplateData(ArticleAttribute attribute, int templateId)
        {
            string sql = string.Format("SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];");
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("AttributeID:", OleDbType.Integer, attribute.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("TemplateId:", OleDbType.Integer, templateId));
            DataTable table = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true);
            if (table.Rows.Count > 0)
            {
                RangeValue range = new RangeValue();
                range.Min = Convert.ToDouble(table.Rows[0]["MinValue"]);
                range.Max = Convert.ToDouble(table.Rows[0]["MaxValue"]);
                attribute.Data = range;
                attribute.DataState = DataState.ConfirmedChange;
            }
            else
            {
                attribute.Data = null;
                attribute.DataState = DataState.Empty;
            }

            // Returned unwrapped, as in the article range reader.
            return attribute;
        }

        /// <summary>
        /// Writes the header, then every attribute of the template; a null Name is stored as an
        /// empty string. The header update has its own transaction, ended before the attributes are
        /// saved, and each attribute's writer opens and ends its own, so they form separate
        /// transactions.
        /// </summary>
        public void SaveTemplate(AttributeTemplate template)
        {
            string sql = "UPDATE LS_AttributeTemplate SET Name = [Name:] WHERE TemplateID = [TemplateID:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[Name:]", OleDbType.BSTR, template.Name ?? string.Empty));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateID:]", OleDbType.Integer, template.Id));

            _dba.BeginTransaction();
            _dba.ExecuteDBNonQuery(sql, oleDatabaseCommandParameters, true);
            _dba.EndTransaction();

            foreach (ArticleAttribute attribute in template.Attributes)
            {
                SaveAttributeTemplateData(attribute, template.Id);
            }
        }

        public void DeleteTemplate(AttributeTemplate template)
        {
            DeleteTemplate(template.Id);
        }

        /// <summary>
        /// Deletes the template's value rows first and the header row second, both in one
        /// transaction. Once it ends, no value rows remain for the removed template id. The id is
        /// formatted into both statements as an integer.
        /// </summary>
        public void DeleteTemplate(int id)
        {
            string sql = string.Format("DELETE FROM LS_AttributeTemplate WHERE TemplateID={0};",
                id);
            string sql2 = string.Format("DELETE FROM LS_AttributeTemplateValues WHERE TemplateID={0};",
                id);

            _dba.BeginTransaction();
            _dba.ExecuteDBNonQuery(sql2, null, true);
            _dba.ExecuteDBNonQuery(sql, null, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// The same dispatch as SaveAttributeData but without the Unchanged check, so every
        /// attribute passed in is written whatever its state. Only TemplateId, AttributeID and the
        /// value columns are stored; DataState, IsDataMined and DataMinerVersion are not. Returns
        /// false only for a type outside the five cases.
        /// </summary>
        public bool SaveAttributeTemplateData(ArticleAttribute attribute, int templateId)
        {
            switch (attribute.Type)
            {
                case AttributeType.Tagged:
                    SaveTaggedAttributeTemplateData(new TaggedAttributeData(attribute), templateId);
                    break;

                case AttributeType.Numeric:
                    SaveNumericAttributeTemplateData(new NumericAttributeData(attribute), templateId);
                    break;

                case AttributeType.MultipleNumeric:
                    SaveMultipleDiscreteNumericAttributeTemplateData(new MultipleDiscreteNumericAttributeData(attribute), templateId);
                    break;

                case AttributeType.Range:
                    SaveNumericRangeAttributeTemplateData(new NumericRangeAttributeData(attribute), templateId);
                    break;

                case AttributeType.String:
                    SaveTextualAttributeTemplateData(new TextualAttributeData(attribute), templateId);
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The same delete-then-insert as the article text writer, storing only TemplateId,
        /// AttributeID and TextValue. Null or empty text leaves no row.
        /// </summary>
        private void SaveTextualAttributeTemplateData(TextualAttributeData attributeData, int templateId)
        {
            _dba.BeginTransaction();

            // Check for existing row.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            string sql = "SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];";
            if (_dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0)
            {
                string deleteSql =
                    "DELETE FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:] ;";
                _dba.ExecuteDBNonQuery(deleteSql, oleDatabaseCommandParameters, true);
            }

            if (string.IsNullOrEmpty(attributeData.Value))
            {
                _dba.EndTransaction();
                return;
            }

            string saveSql =
                "INSERT INTO LS_AttributeTemplateValues (TemplateId, AttributeID, TextValue) VALUES ([TemplateId:],[AttributeID:],[TextValue:]);";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            saveParameters.Add(new OleDatabaseCommandParameter("[TextValue:]", OleDbType.BSTR, attributeData.Value));
            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// The same four-way choice on DataState as the article numeric writer. The update rewrites
        /// only SingleValue.
        /// </summary>
        private void SaveNumericAttributeTemplateData(NumericAttributeData attributeData, int templateId)
        {
            _dba.BeginTransaction();
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            string sql = "SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];";
            bool rowExists = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0;

            double doubleValue = attributeData.Value;
            string saveSql;
            if (rowExists)
            {
                if (attributeData.DataState == DataState.Empty)
                {
                    saveSql = string.Format("DELETE FROM LS_AttributeTemplateValues WHERE AttributeID = {0} AND TemplateId = {1};",
                        attributeData.Id,
                        templateId);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
                else
                {
                    saveSql = "UPDATE LS_AttributeTemplateValues SET SingleValue = [SingleValue:] WHERE TemplateId = [TemplateId:] AND AttributeID = [AttributeID:];";
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Double, doubleValue));
                    saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
            }
            else
            {
                if (attributeData.DataState == DataState.Empty)
                {
                    _dba.EndTransaction();
                    return;
                }

                saveSql = "INSERT INTO LS_AttributeTemplateValues (TemplateId, AttributeID, SingleValue) VALUES ([TemplateId:], [AttributeID:], [SingleValue:]);";
                saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Double, doubleValue));
            }

            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// The same ordering and branching as the article range writer. Example: Min 7 and Max 3
        /// are saved as 3 and 7, and the INSERT text carries them as invariant strings at the end
        /// of its VALUES list.
        /// </summary>
        private void SaveNumericRangeAttributeTemplateData(NumericRangeAttributeData attributeData, int templateId)
        {
            RangeValue range = attributeData.Value;

            // Swap if reversed
            if (range.Min > range.Max)
            {
                double minValue = range.Min;
                range.Min = range.Max;
                range.Max = minValue;
            }

            _dba.BeginTransaction();

            // Check for existing row.
            string sql = "SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            bool rowExists = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0;

            // Make sure we are storing values with a conserving dot as decuimal.
            string saveMinValue = Convert.ToString(range.Min, CultureInfo.InvariantCulture.NumberFormat);
            string saveMaxValue = Convert.ToString(range.Max, CultureInfo.InvariantCulture.NumberFormat);

            string saveSql;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
            if (rowExists)
            {
                if (attributeData.DataState == DataState.Empty)
                {
                    saveSql =
                        string.Format("DELETE FROM LS_AttributeTemplateValues WHERE AttributeID = {0} AND TemplateId = {1};",
                            attributeData.Id,
                            templateId);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
                else
                {
                    saveSql = "UPDATE LS_AttributeTemplateValues SET MinValue = [MinValue:], MaxValue = [MaxValue:] WHERE TemplateId = [TemplateId:]  AND AttributeID = [AttributeID:] ;";
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[MinValue:]", OleDbType.Double, range.Min));
                    saveParameters.Add(new OleDatabaseCommandParameter("[MaxValue:]", OleDbType.Double, range.Max));
                    saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
            }
            else
            {
                if (attributeData.DataState == DataState.Empty)
                {
                    _dba.EndTransaction();
                    return;
                }

                saveSql = string.Format(
                    "INSERT INTO LS_AttributeTemplateValues (TemplateId, AttributeID, MinValue, MaxValue) VALUES ({0},{1},{2},{3});",
                    templateId, attributeData.Id, saveMinValue, saveMaxValue);
                saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                saveParameters.Add(new OleDatabaseCommandParameter("[MinValue:]", OleDbType.Double, range.Min));
                saveParameters.Add(new OleDatabaseCommandParameter("[MaxValue:]", OleDbType.Double, range.Max));
            }

            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// Unlike the article version, DataState is checked for each value. With Empty the old rows
        /// are deleted and no new ones are written, so saving an Empty attribute clears it from the
        /// template. Example: Values [1, 2] with ConfirmedChange give two rows, and with Empty,
        /// none.
        /// </summary>
        private void SaveMultipleDiscreteNumericAttributeTemplateData(MultipleDiscreteNumericAttributeData attributeData, int templateId)
        {
            _dba.BeginTransaction();

            // First delete ALL data previously.
            string sql = "DELETE FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            _dba.ExecuteDBNonQuery(sql, oleDatabaseCommandParameters, true);

            // Insert all data anew.
            foreach (double doubleValue in attributeData.Values)
            {
                if (attributeData.DataState != DataState.Empty)
                {
                    string saveDoubleValue = Convert.ToString(doubleValue, CultureInfo.InvariantCulture.NumberFormat);
                    string saveSql = "INSERT INTO LS_AttributeTemplateValues (TemplateId, AttributeID, SingleValue) VALUES ([TemplateId:], [AttributeID:], [SingleValue:]);";
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                    saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.BSTR, saveDoubleValue));
                    _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
                }
            }

            _dba.EndTransaction();
        }

        /// <summary>
        /// The same four cases as the article tagged writer: only set tags keep a row, and it holds
        /// SingleValue 1.
        /// </summary>
        private void SaveTaggedAttributeTemplateData(TaggedAttributeData attributeData, int templateId)
        {
            _dba.BeginTransaction();

            // Check for existing data
            string sql = "SELECT * FROM LS_AttributeTemplateValues WHERE AttributeID = [AttributeID:] AND TemplateId = [TemplateId:];";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> oleDatabaseCommandParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
            oleDatabaseCommandParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
            bool rowExists = _dba.ExecuteDBQuery(sql, oleDatabaseCommandParameters, true).Rows.Count > 0;

            string saveSql = string.Empty;
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> saveParameters;
            int switchValue = Convert.ToInt32(attributeData.IsTagged);

            // Check for insert or update
            if (rowExists)
            {
                if (attributeData.IsTagged == false || attributeData.DataState == DataState.Empty)
                {
                    // Delete all data from the row
                    saveSql = string.Format("DELETE FROM LS_AttributeTemplateValues WHERE AttributeID = {0} AND TemplateId = {1};",
                        attributeData.Id,
                        templateId);
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
                else
                {
                    // Update
                    saveSql = "UPDATE LS_AttributeTemplateValues SET SingleValue = [SingleValue:] WHERE TemplateID = [TemplateID:] AND AttributeID = [AttributeID:];";
                    saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Integer, switchValue));
                    saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                    saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                }
            }
            else
            {
                if (attributeData.IsTagged == false || attributeData.DataState == DataState.Empty)
                {
                    _dba.EndTransaction();
                    return;
                }

                saveSql = "INSERT INTO LS_AttributeTemplateValues (TemplateId, AttributeID, SingleValue) VALUES ([TemplateId:],[AttributeID:],[SingleValue:]);";
                saveParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                saveParameters.Add(new OleDatabaseCommandParameter("[TemplateId:]", OleDbType.Integer, templateId));
                saveParameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeData.Id));
                saveParameters.Add(new OleDatabaseCommandParameter("[SingleValue:]", OleDbType.Integer, switchValue));
            }

            _dba.ExecuteDBNonQuery(saveSql, saveParameters, true);
            _dba.EndTransaction();
        }

        /// <summary>
        /// Writes each template attribute onto the article through SaveAttributeData, one
        /// transaction per attribute, and ignores the results. Template values load as
        /// ConfirmedChange and are stored. Attributes the template had no value for load as Empty,
        /// which the article writers mostly treat as removing any stored value.
        /// </summary>
        public void AssignTemplate(AttributeTemplate template, int articleId)
        {
            foreach (ArticleAttribute attribute in template.Attributes)
            {
                this.SaveAttributeData(attribute, articleId);
            }
        }
    }
}
