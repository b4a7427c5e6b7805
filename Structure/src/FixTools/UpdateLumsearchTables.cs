/*
 * Rebuilds the LUMsearch attribute tables of a product database from a template database, while
 * keeping existing attribute values attached to the right attributes. FixIssue runs the steps in a
 * fixed order on one open product connection. It first records the ReplicationID of each value
 * row's attribute, then drops and recreates the attribute, group and text tables, and copies their
 * rows from the template. It then rewrites the AttributeID of value rows through those
 * ReplicationIDs, and finally ensures an index on LS_AttributeValues.ArticleNodeID. Each step
 * catches its own exceptions, so later steps still run after an earlier one fails.
 */
namespace Structure.FixTools
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Landeno.Data.OleDatabases;

    /// <summary>Update the lum search tables to mirror the situation from the current package.</summary>
    // ReSharper disable once InconsistentNaming
    internal class UpdateLumsearchTables : IIssueFixer
    {
        /// <summary>
        /// The caller's list; the steps append an ErrorItem here instead of throwing.
        /// </summary>
        private readonly List<ErrorItem> _errors;
        /// <summary>
        /// Database whose LS_AttributeGroup, LS_Attribute and text tables are copied into the
        /// product database. It is opened only while FillLumSearchTables runs.
        /// </summary>
        private readonly string _pathToTemplateDatabase;

        /// <summary>Initializes a new instance of the <see cref="UpdateLumsearchTables" /> class.</summary>
        /// <param name="pathToTemplateDatabase">The path to the template database.</param>
        /// <param name="errors">the reference to the errors</param>
        public UpdateLumsearchTables(string pathToTemplateDatabase, List<ErrorItem> errors)
        {
            _pathToTemplateDatabase = pathToTemplateDatabase;
            _errors = errors;
        }

        /// <summary>Exec the fixing action, the method will create the tables LUMsearch needs in the product database.</summary>
        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // This connection is opened once and passed to every step, so all steps share it. The
            // template gets its own connection inside FillLumSearchTables.
            var productDba = new DBA(pathToDatabaseToUpdate);
            productDba.OpenDBConnection();
            List<Tuple<int, int, string>> lsAttributeValues;
            // This must run before CreateLumSearchTables, because it looks up ReplicationIDs in
            // the old LS_Attribute table, which the next call drops.
            ReadOldLsAttributeValues(productDba, out lsAttributeValues);
            CreateLumSearchTables(productDba);
            FillLumSearchTables(productDba, _pathToTemplateDatabase);
            // This must run after the fill, because the new AttributeIDs are looked up in the
            // freshly filled LS_Attribute table.
            MapLsAttributeValues(productDba, lsAttributeValues);
            SetIndexForLumsearchValues(productDba);

            productDba.CloseDBConnection();
        }

        public bool UpdateRequired()
        {
            // True for a previous database version of 22 or lower; for example, 22 gives true and
            // 23 gives false.
            return 22 >= Helper.PreviousDatabaseVersion;
        }

        private void ReadOldLsAttributeValues(DBA productDba, out List<Tuple<int, int, string>> lsAttributeValues)
        {
            // Each tuple holds (ArticleNodeID, old AttributeID, old ReplicationID).
            var list = new List<Tuple<int, int, string>>();
            try
            {
                // saving the old values to be able to map the existing values to their corresponding attributes
                var tableData =
                    productDba.ExecuteDBQuery("SELECT ArticleNodeID, AttributeID FROM LS_AttributeValues;");

                // A value row whose AttributeID has no match in the old LS_Attribute gets no
                // tuple, so MapLsAttributeValues leaves it unchanged. A value row that appears
                // twice yields two identical tuples.
                foreach (DataRow row in tableData.Rows)
                {
                    var articleNodeId = Convert.ToInt32(row[0]);
                    var attributeId = Convert.ToInt32(row[1]);
                    var getItemForAttributeIdCommand = "SELECT ReplicationID FROM LS_Attribute WHERE AttributeID = [AttributeID:];";
                    var parms = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    parms.Add(new OleDatabaseCommandParameter("[AttributeID:]", System.Data.OleDb.OleDbType.Integer, attributeId));
                    var parmValidate = productDba.ExecuteDBQuery(getItemForAttributeIdCommand, parms);
                    if (parmValidate.Rows.Count > 0)
                    {
                        // When several attribute rows share the AttributeID, only the first one is
                        // used.
                        var oldAttributeReplicationID = parmValidate.Rows[0][0].ToString();
                        list.Add(new Tuple<int, int, string>(articleNodeId, attributeId, oldAttributeReplicationID));
                    }
                }
            }

            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
               _errors.Add(new ErrorItem(ex, "Exception occured in ReadOldLsAttributeValues()."));
            }

            // The list is assigned after the catch, so after an exception the caller gets the
            // tuples collected up to that point. When LS_AttributeValues does not exist yet, the
            // first query throws and the list is empty.
            lsAttributeValues = list;
        }

        private void CreateLumSearchTables(DBA dba)
        {
            try
            {
                var existingTableList = new List<string>();
                // The restriction order is catalog, schema, table name, table type, so only tables
                // of type TABLE are listed.
                var schemaFilter = new[] { null, null, null, "TABLE" };
                var tables = dba.OleDbConnection.GetSchema("Tables", schemaFilter);
                // Column 2 of a Tables schema row holds the table name.
                existingTableList.AddRange(tables.Rows.Cast<DataRow>().Select(row => row.ItemArray[2].ToString()));

                // delete the tables to ensure fresh creation.
                if (existingTableList.Contains("LS_Attribute"))
                {
                    dba.ExecuteDBNonQuery("DROP TABLE LS_Attribute;");
                }

                if (existingTableList.Contains("LS_AttributeText"))
                {
                    dba.ExecuteDBNonQuery("DROP TABLE LS_AttributeText;");
                }

                if (existingTableList.Contains("LS_AttributeGroup"))
                {
                    dba.ExecuteDBNonQuery("DROP TABLE LS_AttributeGroup;");
                }

                if (existingTableList.Contains("LS_AttributeGroupText"))
                {
                    dba.ExecuteDBNonQuery("DROP TABLE LS_AttributeGroupText;");
                }

                // LS_AttributeTemplate and LS_AttributeTemplateValues are dropped here, but the
                // code below does not create them again.
                if (existingTableList.Contains("LS_AttributeTemplate"))
                {
                    dba.ExecuteDBNonQuery("DROP TABLE LS_AttributeTemplate;");
                }

                if (existingTableList.Contains("LS_AttributeTemplateValues"))
                {
                    dba.ExecuteDBNonQuery("DROP TABLE LS_AttributeTemplateValues;");
                }

                // create the tables again
                dba.ExecuteDBNonQuery("CREATE TABLE LS_Attribute (AttributeID Long, AttributeGroupId Long, ReplicationId VarChar(255), InternalName VarChar(255), ParentId Long, AttributeType Long, DataMiningKeywords VarChar(255));");
                dba.ExecuteDBNonQuery("CREATE TABLE LS_AttributeText (AttributeID Long, LanguageID Long, DisplayName VarChar(255));");
                dba.ExecuteDBNonQuery("CREATE TABLE LS_AttributeGroup (AttributeGroupID Long, ReplicationId VarChar(255), InternalName VarChar(255));");
                dba.ExecuteDBNonQuery("CREATE TABLE LS_AttributeGroupText (AttributeGroupID Long, LanguageID Long, DisplayName VarChar(255));");

                // only create if it doesn't exist to have a chance to restore data added for testing
                if (!existingTableList.Contains("LS_AttributeValues"))
                {
                    // LS_AttributeValues is never dropped, so its rows survive for
                    // MapLsAttributeValues. The table list was read before the drops, which does
                    // not matter here because this table is not among the dropped ones.
                    dba.ExecuteDBNonQuery("CREATE TABLE LS_AttributeValues (ArticleNodeId Long, AttributeID Long, TextValue Text, MinValue Double, MaxValue Double, SingleValue Double, DataState Long, IsDataMined Long, DataMinerVersion Long);");
                }

                try
                {
                    // This select throws when either column is missing, and the catch then adds
                    // both columns.
                    dba.ExecuteDBQuery("SELECT IsDataMined, DataMinerVersion FROM LS_AttributeValues;");
                }
                catch (Exception)
                {
                    dba.ExecuteDBNonQuery("ALTER TABLE LS_AttributeValues ADD IsDataMined long, DataMinerVersion long;");
                }
            }

            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
               _errors.Add(new ErrorItem(ex, "Exception occured in CreateLumSearchTables()."));
            }
        }

        private void FillLumSearchTables(DBA productDba, string templateDatabase)
        {
            // A separate connection on the template database, closed in the finally block even
            // when copying fails.
            var templateDba = new DBA(templateDatabase);
            templateDba.OpenDBConnection();

            try
            {
                // Groups are copied before attributes. Both helpers catch their own exceptions, so
                // a failed group copy does not stop the attribute copy.
                UpdateLsGroupsTable(productDba, templateDba);
                UpdateLsAttributesTable(productDba, templateDba);
            }

            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
               _errors.Add(new ErrorItem(ex, "Exception occured in FillLumSearchTables()."));
            }
            finally
            {
                templateDba.CloseDBConnection();
            }
        }

        private void UpdateLsGroupsTable(DBA productDatabaseAccess, DBA templateDba)
        {
            var currentProductIds = new List<string>();

            try
            {
                var getAllGroupIdsCommand = "SELECT * FROM LS_AttributeGroup";
                // The same SELECT runs against both databases, but only the template result is
                // copied.
                var templateTable = templateDba.ExecuteDBQuery(getAllGroupIdsCommand);
                foreach (DataRow row in productDatabaseAccess.ExecuteDBQuery(getAllGroupIdsCommand).Rows)
                {
                    currentProductIds.Add((Convert.ToString(row["ReplicationID"])));
                }

                // Each template group is inserted with its template AttributeGroupID, followed by
                // that group's texts from the template. Any exception stops the loop, rows already
                // inserted stay, and the error is recorded.
                foreach (DataRow row in templateTable.Rows)
                {
                    // save the AttributeGroup to the lum search database
                    var insertStatementForAttributeGroups =
                        "INSERT INTO LS_AttributeGroup (AttributeGroupID, ReplicationID, InternalName) VALUES ([AttributeGroupID:], [ReplicationID:], [InternalName:]);";
                    var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    // The template AttributeGroupID is inserted unchanged, so group IDs in the
                    // product database equal those in the template.
                    parameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", System.Data.OleDb.OleDbType.Integer, row["AttributeGroupID"]));
                    parameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", System.Data.OleDb.OleDbType.VarChar, row["ReplicationID"]));
                    parameters.Add(new OleDatabaseCommandParameter("[InternalName:]", System.Data.OleDb.OleDbType.VarChar, row["InternalName"]));
                    productDatabaseAccess.ExecuteDBNonQuery(insertStatementForAttributeGroups, parameters);

                    // save the AttributeGroup texts to the lum search database
                    var getAttributeGroupTexts = "SELECT * FROM LS_AttributeGroupText WHERE AttributeGroupID = [AttributeGroupId:];";
                    var insertStatementForAttributeGroupTexts =
                        "INSERT INTO LS_AttributeGroupText (AttributeGroupID, LanguageID, DisplayName) VALUES ([AttributeGroupID:], [LanguageID:], [DisplayName:]);";
                    var groupTextTemp = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    groupTextTemp.Add(new OleDatabaseCommandParameter("[AttributeGroupId:]", System.Data.OleDb.OleDbType.Integer, row["AttributeGroupID"]));
                    // Texts are read from the template with one query per group.
                    foreach (DataRow innerRow in templateDba.ExecuteDBQuery(getAttributeGroupTexts, groupTextTemp).Rows)
                    {
                        var innerParm = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                        // The WHERE filter makes innerRow's AttributeGroupID equal the current
                        // group's ID, so the copied texts stay linked to the copied group.
                        innerParm.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", System.Data.OleDb.OleDbType.Integer, innerRow["AttributeGroupID"]));
                        innerParm.Add(new OleDatabaseCommandParameter("[LanguageID:]", System.Data.OleDb.OleDbType.Integer, innerRow["LanguageID"]));
                        innerParm.Add(new OleDatabaseCommandParameter("[DisplayName:]", System.Data.OleDb.OleDbType.VarChar, innerRow["DisplayName"]));
                        productDatabaseAccess.ExecuteDBNonQuery(insertStatementForAttributeGroupTexts, innerParm);
                    }
                }
            }

            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
               _errors.Add(new ErrorItem(ex, "Exception occured in UpdateLsGroupsTable()."));
            }
        }

        private void UpdateLsAttributesTable(DBA productDatabaseAccess, DBA templateDba)
        {
            var currentProductIds = new List<string>();

            try
            {
                var getAllLsAttributesCommand = "SELECT * FROM LS_Attribute;";
                var insertStatementForLsAttributes =
                    "INSERT INTO LS_Attribute (AttributeID, AttributeGroupID, ReplicationID, InternalName, ParentID, AttributeType, DataMiningKeywords) VALUES ([AttributeID:], [AttributeGroupID:], [ReplicationID:], [InternalName:], [ParentID:], [AttributeType:], [DataMiningKeywords:]);";
                var templateTable = templateDba.ExecuteDBQuery(getAllLsAttributesCommand);
                foreach (DataRow row in productDatabaseAccess.ExecuteDBQuery(getAllLsAttributesCommand).Rows)
                {
                    currentProductIds.Add((Convert.ToString(row["ReplicationID"])));
                }

                // AttributeID, AttributeGroupID and ParentID are copied unchanged from the
                // template; any exception stops the loop and is recorded.
                foreach (DataRow row in templateTable.Rows)
                {
                    // save the Attribute to the lum search database
                    var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    parameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", System.Data.OleDb.OleDbType.Integer, row["AttributeID"]));
                    parameters.Add(new OleDatabaseCommandParameter("[AttributeGroupID:]", System.Data.OleDb.OleDbType.Integer, row["AttributeGroupID"]));
                    parameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", System.Data.OleDb.OleDbType.VarChar, row["ReplicationID"]));
                    parameters.Add(new OleDatabaseCommandParameter("[InternalName:]", System.Data.OleDb.OleDbType.VarChar, row["InternalName"]));
                    parameters.Add(new OleDatabaseCommandParameter("[ParentID:]", System.Data.OleDb.OleDbType.Integer, row["ParentID"]));
                    parameters.Add(new OleDatabaseCommandParameter("[AttributeType:]", System.Data.OleDb.OleDbType.Integer, row["AttributeType"]));
                    parameters.Add(new OleDatabaseCommandParameter("[DataMiningKeywords:]", System.Data.OleDb.OleDbType.VarChar, row["DataMiningKeywords"]));
                    productDatabaseAccess.ExecuteDBNonQuery(insertStatementForLsAttributes, parameters);

                    // The template AttributeID is reused for the text lookup and for the text
                    // insert, so the texts point at the same ID the attribute was inserted with.
                    var oldAttributeId = Convert.ToInt32(row["AttributeID"]);

                    // save the Attribute texts to the lum search database
                    var getAttributeTexts = "SELECT * FROM LS_AttributeText WHERE AttributeID = [AttributeId:];";
                    var attributeTextParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    attributeTextParam.Add(new OleDatabaseCommandParameter("[AttributeId:]", System.Data.OleDb.OleDbType.Integer, oldAttributeId));
                    var attributeTextTemplate = templateDba.ExecuteDBQuery(getAttributeTexts, attributeTextParam);
                    // In this text table the column order puts DisplayName before LanguageID, and
                    // the parameters below follow that order.
                    var insertStatementForLSAttributeTexts =
                        "INSERT INTO LS_AttributeText (AttributeID, DisplayName, LanguageID) VALUES ([AttributeID:], [DisplayName:], [LanguageID:]);";
                    foreach (DataRow innerRow in attributeTextTemplate.Rows)
                    {
                        var attributeTextInsertParam = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                        attributeTextInsertParam.Add(new OleDatabaseCommandParameter("[AttributeID:]", System.Data.OleDb.OleDbType.Integer, oldAttributeId));
                        attributeTextInsertParam.Add(new OleDatabaseCommandParameter("[DisplayName:]", System.Data.OleDb.OleDbType.VarChar, innerRow["DisplayName"]));
                        attributeTextInsertParam.Add(new OleDatabaseCommandParameter("[LanguageID:]", System.Data.OleDb.OleDbType.Integer, innerRow["LanguageID"]));
                        productDatabaseAccess.ExecuteDBNonQuery(insertStatementForLSAttributeTexts, attributeTextInsertParam);
                    }
                }
            }

            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
               _errors.Add(new ErrorItem(ex, "Exception occured in UpdateLsAttributesTable()."));
            }
        }

        private void MapLsAttributeValues(DBA productDba, List<Tuple<int, int, string>> lsAttributeValues)
        {
            try
            {
                // New IDs are first written as temporary negative IDs so that later updates do not
                // match rows that were already remapped; they are then set to their final values.
                var remappedIds = new HashSet<int>();
                foreach (var lsAttributeValue in lsAttributeValues)
                {
                    var articleNodeId = lsAttributeValue.Item1;
                    var oldAttributeId = lsAttributeValue.Item2;
                    var attributeReplicationId = lsAttributeValue.Item3;
                    var oldAttributeIdCommand = "SELECT AttributeID FROM LS_Attribute WHERE ReplicationID = [ReplicationID:];";
                    var parms = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    parms.Add(new OleDatabaseCommandParameter("[ReplicationID:]", System.Data.OleDb.OleDbType.VarChar, attributeReplicationId));
                    var oldAttributeParam = productDba.ExecuteDBQuery(oldAttributeIdCommand, parms);
                    // When no attribute carries this ReplicationID after the refill, the value
                    // rows keep their old AttributeID.
                    if (oldAttributeParam.Rows.Count > 0)
                    {
                        var newAttributeId = Convert.ToInt32(oldAttributeParam.Rows[0][0]);
                        // An unchanged ID needs no rewrite and is not added to remappedIds.
                        if (newAttributeId != oldAttributeId)
                        {
                            var updateOldAttributeIdCommand =
                                "UPDATE LS_AttributeValues SET AttributeID = [NewAttributeId:] WHERE ArticleNodeID = [ArticleNodeID:] AND AttributeID = [OldAttributeID:];";
                            var parmsForNewId = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                            // The expression -newAttributeId - 1 maps 0 to -1 and 5 to -6, so each
                            // non-negative ID gets its own negative temporary. Example: rows using
                            // 3 now belong to 5, and rows using 5 now belong to 3. Updating
                            // directly (3 to 5, then 5 to 3) would leave both sets on 3. With
                            // temporaries, 3 becomes -6 and 5 becomes -4, and the second pass
                            // turns -6 into 5 and -4 into 3.
                            parmsForNewId.Add(new OleDatabaseCommandParameter("[NewAttributeId:]", System.Data.OleDb.OleDbType.Integer, -newAttributeId - 1));
                            parmsForNewId.Add(new OleDatabaseCommandParameter("[ArticleNodeID:]", System.Data.OleDb.OleDbType.Integer, articleNodeId));
                            parmsForNewId.Add(new OleDatabaseCommandParameter("[OldAttributeID:]", System.Data.OleDb.OleDbType.Integer, oldAttributeId));
                            productDba.ExecuteDBNonQuery(updateOldAttributeIdCommand, parmsForNewId);
                            // The HashSet keeps one entry per new ID even when several articles or
                            // old IDs map to it, so the second pass runs one update per target ID.
                            remappedIds.Add(newAttributeId);
                        }
                    }
                }

                foreach (var mappedId in remappedIds)
                {
                    // This update is not limited by ArticleNodeID, so every row still holding the
                    // temporary gets the final ID.
                    var finalAttributeIdCommand =
                        "UPDATE LS_AttributeValues SET AttributeID = [NewAttributeId:] WHERE AttributeID = [TempAttributeId:];";
                    var parmsForFinalId = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    parmsForFinalId.Add(new OleDatabaseCommandParameter("[NewAttributeId:]", System.Data.OleDb.OleDbType.Integer, mappedId));
                    parmsForFinalId.Add(new OleDatabaseCommandParameter("[TempAttributeId:]", System.Data.OleDb.OleDbType.Integer, -mappedId - 1));
                    productDba.ExecuteDBNonQuery(finalAttributeIdCommand, parmsForFinalId);
                }
            }

            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
               _errors.Add(new ErrorItem(ex, "Exception occured in MapLsAttributeValues()."));
            }
        }

        /// <summary>
        /// Returns true when the index already exists or when the CREATE reports more than zero
        /// affected rows. Any exception gives false, and nothing is added to the error list.
        /// </summary>
        private bool SetIndexForLumsearchValues(DBA productDatabaseAccess)
        {
            bool success = false;
            try
            {
                // The index is named after its column, so the check searches for the index name
                // ArticleNodeID on LS_AttributeValues.
                if (!CheckIfIndexExists(productDatabaseAccess, "ArticleNodeID", "LS_AttributeValues"))
                {
                    var createDataFieldIndexCommand = "CREATE INDEX ArticleNodeID ON LS_AttributeValues (ArticleNodeID);";
                    success = 0 < productDatabaseAccess.ExecuteDBNonQuery(createDataFieldIndexCommand);
                }
                else
                {
                    success = true;
                }
            }

            // ReSharper disable once EmptyGeneralCatchClause
            catch (Exception)
            {
            }

            return success;
        }

        /// <summary>Checks if the unique index has already been created.</summary>
        /// <returns>Boolean if the unique index has already been created.</returns>
        private bool CheckIfIndexExists(DBA productDatabaseAccess, string indexName, string tableName)
        {
            // https://docs.microsoft.com/en-us/sql/ado/reference/ado-schema-rowsets/indexes-rowset?view=sql-server-ver15
            var restrictions = new string[] { null, null, indexName, null, tableName };
            // The restrictions follow the order catalog, schema, index name, type, table name. The
            // connection must already be open, as it is throughout FixIssue.
            return productDatabaseAccess.OleDbConnection.GetSchema("Indexes", restrictions).Rows.Count > 0;
        }
    }
}
