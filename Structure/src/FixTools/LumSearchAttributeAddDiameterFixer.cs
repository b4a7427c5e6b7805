/*
 * Adds a Diameter attribute to the search tables when LS_Attribute has no row with the attribute's
 * fixed ReplicationID. The insert writes one LS_Attribute row and six LS_AttributeText rows that
 * share AttributeID 1300, each text row with its own LanguageID and display name. The statements
 * run on one open connection without a transaction. An exception is recorded in the shared error
 * list instead of being thrown, and rows inserted before the failure remain.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Landeno.Data.OleDatabases;

namespace Structure.FixTools
{
    class LumSearchAttributeAddDiameterFixer : IIssueFixer
    {
        /// <summary>
        /// Set by FixIssue and used by both helper methods, which run only after it has been
        /// opened.
        /// </summary>
        private DBA _dba;
        private readonly List<ErrorItem> _errors;

        /// <summary>
        /// The list is shared with the caller and receives any exception the fix raises.
        /// </summary>
        public LumSearchAttributeAddDiameterFixer(List<ErrorItem> errors)
        {
            _errors = errors;
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
            // An empty or nonexistent path returns without adding anything to the error list.
            if (string.IsNullOrEmpty(pathToDatabaseToUpdate) || File.Exists(pathToDatabaseToUpdate) == false)
            {
                return;
            }

            _dba = new DBA(pathToDatabaseToUpdate, false);

            try
            {
                _dba.OpenDBConnection();

                // Presence is judged by the LS_Attribute row alone; existing LS_AttributeText rows
                // for 1300 are not checked and do not prevent the insert.
                if (IsDiameterAttributeMissing())
                {
                    InsertDiameterAttribute();
                }
            }
            catch (Exception e)
            {
                _errors.Add(new ErrorItem(e, "Exception ocurred in LumSearchAttributeAddDiameterFixer"));
            }
            finally
            {
                // Closing is guarded because OpenDBConnection may have thrown and left the
                // connection unopened.
                if (_dba.State == ConnectionState.Open)
                {
                    _dba.CloseDBConnection();
                }
            }
        }

        private bool IsDiameterAttributeMissing()
        {
            // Zero matching rows means missing; one or more rows, duplicates included, count as
            // present and skip the insert.
            string selectString = "SELECT * FROM LS_Attribute WHERE ReplicationID = '9e40b171b6f840afa4bb35c3de401aa3'";
            var amount = _dba.ExecuteDBQuery(selectString, null, false).Rows.Count;
            return amount == 0;
        }

        private void InsertDiameterAttribute()
        {
            // Values for the LS_Attribute row are AttributeID 1300, group 74, ParentID 0 and
            // AttributeType 1, plus the same ReplicationID the presence check searches for, so a
            // later run finds this row and does nothing.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> attributeParameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                {
                    new OleDatabaseCommandParameter("[attributeID:]", System.Data.OleDb.OleDbType.Integer, (int) 1300),
                    new OleDatabaseCommandParameter("[attributeGroupID:]", System.Data.OleDb.OleDbType.Integer, (int) 74),
                    new OleDatabaseCommandParameter("[replicationID:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "9e40b171b6f840afa4bb35c3de401aa3"),
                    new OleDatabaseCommandParameter("[internalName:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "Diameter"),
                    new OleDatabaseCommandParameter("[parentID:]", System.Data.OleDb.OleDbType.Integer, (int) 0),
                    new OleDatabaseCommandParameter("[attributeType:]", System.Data.OleDb.OleDbType.Integer, (int) 1),
                };
            // Each bracketed placeholder in this command text has the same name as one parameter
            // in attributeParameters.
            var attributeInsertCommandString = "INSERT INTO LS_Attribute (AttributeID, AttributeGroupID, ReplicationID, InternalName, ParentID, AttributeType) VALUES ([attributeID:], [attributeGroupID:],[replicationID:], [internalName:], [parentID:], [attributeType:])";

            // The six text parameter sets differ only in LanguageID and DisplayName; all reuse
            // AttributeID 1300, so they attach to the attribute row inserted first.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> attributeTextEnglishParameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                {
                    new OleDatabaseCommandParameter("[attributeID:]", System.Data.OleDb.OleDbType.Integer, (int) 1300),
                    new OleDatabaseCommandParameter("[languageID:]", System.Data.OleDb.OleDbType.Integer, (int) 0),
                    new OleDatabaseCommandParameter("[displayName:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "Diameter")
                };

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> attributeTextDeutschParameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                {
                    new OleDatabaseCommandParameter("[attributeID:]", System.Data.OleDb.OleDbType.Integer, (int) 1300),
                    new OleDatabaseCommandParameter("[languageID:]", System.Data.OleDb.OleDbType.Integer, (int) 1031),
                    new OleDatabaseCommandParameter("[displayName:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "Durchmesser")
                };
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> attributeTextUSAEnglishParameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                {
                    new OleDatabaseCommandParameter("[attributeID:]", System.Data.OleDb.OleDbType.Integer, (int) 1300),
                    new OleDatabaseCommandParameter("[languageID:]", System.Data.OleDb.OleDbType.Integer, (int) 2057),
                    new OleDatabaseCommandParameter("[displayName:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "Diameter")
                };

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> attributeTextItalianParameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                {
                    new OleDatabaseCommandParameter("[attributeID:]", System.Data.OleDb.OleDbType.Integer, (int) 1300),
                    new OleDatabaseCommandParameter("[languageID:]", System.Data.OleDb.OleDbType.Integer, (int) 1040),
                    new OleDatabaseCommandParameter("[displayName:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "Diametro")
                };

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> attributeTextRusianParameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                {
                    new OleDatabaseCommandParameter("[attributeID:]", System.Data.OleDb.OleDbType.Integer, (int) 1300),
                    new OleDatabaseCommandParameter("[languageID:]", System.Data.OleDb.OleDbType.Integer, (int) 1049),
                    new OleDatabaseCommandParameter("[displayName:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "диаметр")
                };

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> attributeTextTurkishParameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                {
                    new OleDatabaseCommandParameter("[attributeID:]", System.Data.OleDb.OleDbType.Integer, (int) 1300),
                    new OleDatabaseCommandParameter("[languageID:]", System.Data.OleDb.OleDbType.Integer, (int) 1055),
                    new OleDatabaseCommandParameter("[displayName:]", System.Data.OleDb.OleDbType.LongVarChar, (string) "çap")
                };

            // One command text serves all six text rows; only the parameter collection changes
            // from call to call.
            var attributeTextInsertCommandString = "INSERT INTO LS_AttributeText (AttributeID, LanguageID, DisplayName) VALUES ([attributeID:], [languageID:], [displayName:])";

            // The attribute row goes in before its text rows, so a failure here stops the method
            // before any text row is written.
            _dba.ExecuteDBNonQuery(attributeInsertCommandString, attributeParameters, false);
            _dba.ExecuteDBNonQuery(attributeTextInsertCommandString, attributeTextEnglishParameters, false);
            _dba.ExecuteDBNonQuery(attributeTextInsertCommandString, attributeTextDeutschParameters, false);
            _dba.ExecuteDBNonQuery(attributeTextInsertCommandString, attributeTextUSAEnglishParameters, false);
            _dba.ExecuteDBNonQuery(attributeTextInsertCommandString, attributeTextItalianParameters, false);
            _dba.ExecuteDBNonQuery(attributeTextInsertCommandString, attributeTextRusianParameters, false);
            // If an insert in this sequence fails, the attribute row and earlier text rows stay,
            // and later runs skip the whole insert because the attribute row now exists.
            _dba.ExecuteDBNonQuery(attributeTextInsertCommandString, attributeTextTurkishParameters, false);
        }

        public bool UpdateRequired()
        {
            return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.10.3.0");
        }
    }
}
