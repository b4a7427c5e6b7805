/*
 * Rewrites legacy LS_AttributeValues data in a product database into other structures, as an
 * IIssueFixer. FixIssue opens one DBA connection, runs three passes in a fixed order over it, and
 * then closes it. The first pass links article nodes to fixed target node IDs chosen by attribute
 * ID. The second and third passes turn flagged attributes into Information rows joined to the
 * article through InformationLink, and delete the LS_AttributeValues rows they consumed. No state
 * is kept on the instance; the DBA object is passed to every helper.
 */
using Landeno.Data.OleDatabases;
using StructureEnums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Structure.FixTools
{
	/// <summary>
	/// Holds no fields, so an instance can be reused; everything it touches lives in the database
	/// behind the DBA passed to each method.
	/// </summary>
	class CleanUpLumSearchAttributes:IIssueFixer
	{
		#region IIssueFixer members

		/// <summary>
		/// Fixes the issue.
		/// </summary>
		/// <param name="pathToDatabaseToUpdate">The path to database to update.</param>
		public void FixIssue(String pathToDatabaseToUpdate)
		{
			// The single DBA instance created here is the only connection used; every private
			// method receives it rather than opening its own.
			DBA productDatabaseAccess = new DBA(pathToDatabaseToUpdate);
			
			// The connection must be open before any pass runs, because the helpers call
			// ExecuteDBQuery and ExecuteDBNonQuery on it directly.
			productDatabaseAccess.OpenDBConnection();

			// Mapping runs first and only reads LS_AttributeValues; the two move passes that
			// follow delete the rows they process.
			MapOldLumSearchValues(productDatabaseAccess);			
			MovePowerSupplyAttributesToInfoTable(productDatabaseAccess);
			MoveElectricCurrentAttributesToInfoTable(productDatabaseAccess);

			// Reached only when all three passes return without throwing.
			productDatabaseAccess.CloseDBConnection();
		}


		/// <summary>
		/// Determines whether [update required].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [update required]; otherwise, <c>false</c>.
		/// </returns>
		public Boolean UpdateRequired()
		{
			return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.8.3.1");
		}

		#endregion

		#region private 
		/// <summary>
		/// Maps the old lum search values to optic dc or adjustabilities.
		/// </summary>
		/// <param name="dba">The dba.</param>
		private void MapOldLumSearchValues(DBA dba)
        {
			//Workaround for dt4MGM-2500 -> Shape
			string query = @"SELECT DISTINCT LS_AttributeValues.ArticleNodeId FROM LS_AttributeValues WHERE LS_AttributeValues.AttributeID IN (1099,1100,1101,1102,1103,1104,1105)";
			
			// DISTINCT gives one row per article node, so an article carrying several of the
			// listed attributes is handled once here; MapShapesToDc then reads its individual
			// values.
			DataTable distinctArticleNodeIdEntries =dba.ExecuteDBQuery(query);
			foreach (DataRow currArticleNodeId in distinctArticleNodeIdEntries.Rows)
			{
				Int32 nodeId = Convert.ToInt32(currArticleNodeId["ArticleNodeId"]);
				// Articles that already have a linked node of type 20 with the spot subtype are
				// skipped, so running the fix again does not add a second shape link.
				if (!IsDcSet(dba,nodeId,NodeSubTypes.spot))
				{
					MapShapesToDc(dba, nodeId);				
				}
			}
			//Workaround for dt4MGM-3387 -> Adjustable beam angle
			query = @"SELECT DISTINCT LS_AttributeValues.ArticleNodeId FROM LS_AttributeValues WHERE LS_AttributeValues.AttributeID IN (849,850,851,852,853,854)";
			// Same pattern as the shape pass, but for attributes 849 to 854, checked against the
			// beanAdjustable subtype.
			distinctArticleNodeIdEntries = dba.ExecuteDBQuery(query);
			foreach (DataRow currArticleNodeId in distinctArticleNodeIdEntries.Rows)
			{
				Int32 nodeId = Convert.ToInt32(currArticleNodeId["ArticleNodeId"]);
				if (!IsDcSet(dba, nodeId, NodeSubTypes.beanAdjustable))
				{
					MapAdjustabilityToDc(dba, nodeId);
				}
			}
        }

		/// <summary>
		/// Moves the power supply attributes to information table.
		/// </summary>
		/// <param name="productDatabaseAccess">The product database access.</param>
		private void MovePowerSupplyAttributesToInfoTable(DBA productDatabaseAccess)
		{
			// Each entry must also appear in the switch below; an entry with no case there would
			// produce an Information row with empty content.
			List<string> attributeGuids = new List<string> { "93bb104944544ba9a3c6fa5005ed1ad0", "48a7143df8f341d59039b04b2ed10fc8", "63119281b7344ddca6cbd8506ba37442" };
			foreach (string guid in attributeGuids)
			{
				// The join resolves the replication id to its numeric AttributeID and returns one
				// row per article value of that attribute, so a single guid can yield many
				// articles.
				string query = @"SELECT LS_Attribute.ReplicationId, LS_Attribute.AttributeID, LS_AttributeValues.ArticleNodeId, LS_AttributeValues.SingleValue FROM LS_Attribute INNER JOIN LS_AttributeValues ON LS_Attribute.AttributeID = LS_AttributeValues.AttributeID WHERE LS_Attribute.ReplicationId = [ReplicationId:]";
				OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
				parameters.Add(new OleDatabaseCommandParameter("[ReplicationId:]", OleDbType.VarWChar, guid));
				DataTable powerSupplyValues = productDatabaseAccess.ExecuteDBQuery(query, parameters);
				foreach (DataRow attribute in powerSupplyValues.Rows)
				{
					Int32 articleId = Convert.ToInt32(attribute["ArticleNodeId"]);
					Int32 value = Convert.ToInt32(attribute["SingleValue"]);
					Int32 attributeId = Convert.ToInt32(attribute["AttributeID"]);
					// Only a value of 1 creates an Information row; rows with any other value skip
					// this block but are still deleted at the end of the loop.
					if (value == 1)
					{
						// For example, a row matched through the second list entry gets the
						// content "Single;1h".
						string componentLabel = string.Empty;
						switch (guid)
						{
							case "93bb104944544ba9a3c6fa5005ed1ad0": componentLabel = "Central"; break;
							case "48a7143df8f341d59039b04b2ed10fc8": componentLabel = "Single;1h"; break;
							case "63119281b7344ddca6cbd8506ba37442": componentLabel = "Single;3h"; break;
							default: break;
						}
						Int32 componentConnectorInfoTypeId = 59; // corresponds to ComponentConnector in t_InfoType
						// The ID is fetched right before the insert and is reused as ChildID in
						// the link row, so both inserts have to use this same value.
						Int32 newId = productDatabaseAccess.GetNextFreeID("Information");
						// The insert is positional, so the parameter order must match the column
						// order of the Information table; the literal 1, 0 and 0 fill the
						// remaining columns.
						string insertStatement = "INSERT INTO Information VALUES ([ID:], 1, 0, [InformationTypeId:], [Content:], 0)";
						OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> infoParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
						infoParameter.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, newId));
						infoParameter.Add(new OleDatabaseCommandParameter("[InformationTypeId:]", OleDbType.Integer, componentConnectorInfoTypeId));
						infoParameter.Add(new OleDatabaseCommandParameter("[Content:]", OleDbType.VarWChar, componentLabel));
						productDatabaseAccess.ExecuteDBNonQuery(insertStatement, infoParameter);
						// Makes the article node the parent of the new Information row.
						string insertInfoLinkStatement = "INSERT INTO InformationLink VALUES ([ParentID:], [ChildID:], 0)";
						OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
						parameters2.Add(new OleDatabaseCommandParameter("[ParentID:]", OleDbType.Integer, articleId));
						parameters2.Add(new OleDatabaseCommandParameter("[ChildID:]", OleDbType.Integer, newId));
						productDatabaseAccess.ExecuteDBNonQuery(insertInfoLinkStatement, parameters2);
					}
					// Runs for every returned row, whatever its value, so flags that are not 1 are
					// dropped without any replacement.
					DeleteLumSearchAttributes(productDatabaseAccess, articleId, attributeId);
				}
			}
		}
		/// <summary>
		/// Works in two phases. The first turns each AC or DC flag set to 1 into one PowerSupply
		/// Information row, merged with the article's supply voltage values. The second builds one
		/// such row per article from the values of attribute 1286. Each phase deletes the
		/// LS_AttributeValues rows it consumed.
		/// </summary>
		private void MoveElectricCurrentAttributesToInfoTable(DBA productDatabaseAccess)
		{
			List<string> attributeGuids = new List<string> { "f50a97bfcb194781a21b682e292d6ee0", "7078e301e24645488e8e28d04956b950" };
			foreach (string guid in attributeGuids)
			{
				string query = @"SELECT LS_Attribute.ReplicationId, LS_Attribute.AttributeID, LS_AttributeValues.ArticleNodeId, LS_AttributeValues.SingleValue FROM LS_Attribute INNER JOIN LS_AttributeValues ON LS_Attribute.AttributeID = LS_AttributeValues.AttributeID WHERE LS_Attribute.ReplicationId = [ReplicationId:]";
				OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
				parameters.Add(new OleDatabaseCommandParameter("[ReplicationId:]", OleDbType.VarWChar, guid));
				DataTable powerSupplyValues = productDatabaseAccess.ExecuteDBQuery(query, parameters);
				foreach (DataRow attribute in powerSupplyValues.Rows)
				{
					Int32 articleId = Convert.ToInt32(attribute["ArticleNodeId"]);
					Int32 value = Convert.ToInt32(attribute["SingleValue"]);
					Int32 attributeId = Convert.ToInt32(attribute["AttributeID"]);
					if (value == 1)
					{
						// merge supply voltage values
						string voltageReplicationId = "6eb6c2b34e7142909cf6a487cea8f87d";
						// Unlike the flag query, this one is also limited to the current article,
						// so it returns only that article's voltage values.
						string voltageAttributeQuery = @"SELECT LS_Attribute.ReplicationId, LS_Attribute.AttributeID, LS_AttributeValues.ArticleNodeId, LS_AttributeValues.SingleValue FROM LS_Attribute INNER JOIN LS_AttributeValues ON LS_Attribute.AttributeID = LS_AttributeValues.AttributeID WHERE LS_Attribute.ReplicationId = [ReplicationId:] AND LS_AttributeValues.ArticleNodeId = [ArticleNodeId:]";
						OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
						parameters2.Add(new OleDatabaseCommandParameter("[ReplicationId:]", OleDbType.VarWChar, voltageReplicationId));
						parameters2.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleId));
						DataTable currVoltageValues = productDatabaseAccess.ExecuteDBQuery(voltageAttributeQuery, parameters2);
						// The prefix comes from whichever flag guid matched: the first list entry
						// gives "AC", the second "DC".
						string currentTypePrefix = string.Empty;
						switch (guid)
						{
							case "f50a97bfcb194781a21b682e292d6ee0": currentTypePrefix = "AC"; break;
							case "7078e301e24645488e8e28d04956b950": currentTypePrefix = "DC"; break;
							default: break;
						}
						string voltConcatString = string.Empty;
						foreach (DataRow currVoltage in currVoltageValues.Rows)
						{
							// Example: prefix "AC" with voltage values 230 and 110 builds
							// "AC230;AC110;", and the TrimEnd below turns it into "AC230;AC110".
							voltConcatString = voltConcatString + currentTypePrefix + currVoltage["SingleValue"]?.ToString() + ";";
						}
						voltConcatString = voltConcatString.TrimEnd(';');
						// When the article has no voltage values, or all of them are blank, the
						// content becomes just the prefix, such as "DC".
						if (string.IsNullOrWhiteSpace(voltConcatString))
						{
							voltConcatString = currentTypePrefix;
						}
						Int32 powerSupplyInfoTypeId = 60; // corresponds to PowerSupply in t_InfoType
						Int32 newId = productDatabaseAccess.GetNextFreeID("Information");
						string insertStatement = "INSERT INTO Information VALUES ([ID:], 1, 0, [InformationTypeId:], [Content:], 0)";
						OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> infoParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
						infoParameter.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, newId));
						infoParameter.Add(new OleDatabaseCommandParameter("[InformationTypeId:]", OleDbType.Integer, powerSupplyInfoTypeId));
						infoParameter.Add(new OleDatabaseCommandParameter("[Content:]", OleDbType.VarWChar, voltConcatString));
						productDatabaseAccess.ExecuteDBNonQuery(insertStatement, infoParameter);
						string insertInfoLinkStatement = "INSERT INTO InformationLink VALUES ([ParentID:], [ChildID:], 0)";
						OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters3 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
						parameters3.Add(new OleDatabaseCommandParameter("[ParentID:]", OleDbType.Integer, articleId));
						parameters3.Add(new OleDatabaseCommandParameter("[ChildID:]", OleDbType.Integer, newId));
						productDatabaseAccess.ExecuteDBNonQuery(insertInfoLinkStatement, parameters3);
						// The voltage values are deleted only by the AttributeID of the first
						// returned row, and only after the merged Information row has been
						// written.
						if (currVoltageValues.Rows.Count > 0) // some supply voltage values were found (information item was created)
						{
							Int32 voltageAttributeId = Convert.ToInt32(currVoltageValues.Rows[0]["AttributeID"]);
							DeleteLumSearchAttributes(productDatabaseAccess, articleId, voltageAttributeId);
						}
					}
					// The AC or DC flag row is removed whether or not it was 1.
					DeleteLumSearchAttributes(productDatabaseAccess, articleId, attributeId);
				}
			}
			// merge current from attribute 1286
			Int32 valuesAttributeId = 1286;
			// DISTINCT yields one row per article, so each article gets exactly one Information
			// row in this phase, however many values it has.
			string currValuesQuery = @"SELECT DISTINCT LS_AttributeValues.ArticleNodeId FROM LS_AttributeValues WHERE LS_AttributeValues.AttributeID = [ValuesAttributeId:]";
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters4 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters4.Add(new OleDatabaseCommandParameter("[ValuesAttributeId:]", OleDbType.VarWChar, valuesAttributeId));
			DataTable supplyCurrentValues = productDatabaseAccess.ExecuteDBQuery(currValuesQuery, parameters4);
			foreach (DataRow currAricleNode in supplyCurrentValues.Rows)
			{
				Int32 currArticleId = Convert.ToInt32(currAricleNode["ArticleNodeId"]);
				// Fetches every value of attribute 1286 for this one article so they can be joined
				// into one string.
				string currValueQuery = @"SELECT LS_AttributeValues.SingleValue, LS_AttributeValues.AttributeID FROM LS_AttributeValues WHERE LS_AttributeValues.AttributeID = [ValuesAttributeId:] AND LS_AttributeValues.ArticleNodeId = [ArticleNodeId:]";
				OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters5 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
				parameters5.Add(new OleDatabaseCommandParameter("[ValuesAttributeId:]", OleDbType.VarWChar, valuesAttributeId));
				parameters5.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.VarWChar, currArticleId));
				DataTable supplyCurrentValuesForArticleNode = productDatabaseAccess.ExecuteDBQuery(currValueQuery, parameters5);
				// Example: values 350 and 500 become "--350;--500" after trimming; if every value
				// is blank, the content is just "--".
				string valuePrefix = "--";
				string valConcatString = string.Empty;
				foreach (DataRow currValue in supplyCurrentValuesForArticleNode.Rows)
				{
					valConcatString = valConcatString + valuePrefix + currValue["SingleValue"]?.ToString() + ";";
				}
				valConcatString = valConcatString.TrimEnd(';');
				if (string.IsNullOrWhiteSpace(valConcatString))
				{
					valConcatString = valuePrefix;
				}
				// Uses the same type 60 as the voltage entries, so an article that had both an AC
				// or DC flag and attribute 1286 values ends up with two type-60 Information rows.
				Int32 elecCurrentInfoTypeId = 60; // corresponds to PowerSupply in t_InfoType
				Int32 newId = productDatabaseAccess.GetNextFreeID("Information");
				string insertStatement = "INSERT INTO Information VALUES ([ID:], 1, 0, [InformationTypeId:], [Content:], 0)";
				OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> infoParameter = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
				infoParameter.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, newId));
				infoParameter.Add(new OleDatabaseCommandParameter("[InformationTypeId:]", OleDbType.Integer, elecCurrentInfoTypeId));
				infoParameter.Add(new OleDatabaseCommandParameter("[Content:]", OleDbType.VarWChar, valConcatString));
				productDatabaseAccess.ExecuteDBNonQuery(insertStatement, infoParameter);
				string insertInfoLinkStatement = "INSERT INTO InformationLink VALUES ([ParentID:], [ChildID:], 0)";
				OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters6 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
				parameters6.Add(new OleDatabaseCommandParameter("[ParentID:]", OleDbType.Integer, currArticleId));
				parameters6.Add(new OleDatabaseCommandParameter("[ChildID:]", OleDbType.Integer, newId));
				productDatabaseAccess.ExecuteDBNonQuery(insertInfoLinkStatement, parameters6);
				// Rows for this article came from the DISTINCT query, so this check normally
				// passes, and the article's attribute 1286 values are then deleted.
				if (supplyCurrentValuesForArticleNode.Rows.Count > 0) // supplyCurrentValues were found (information item was created)
				{
					Int32 attributeId = Convert.ToInt32(supplyCurrentValuesForArticleNode.Rows[0]["AttributeID"]);
					DeleteLumSearchAttributes(productDatabaseAccess, currArticleId, attributeId);
				}

			}
		}

		/// <summary>
		/// Determines whether [is DC set] [the specified article node identifier].
		/// </summary>
		/// <param name="dba">The dba.</param>
		/// <param name="articleNodeId">The article node identifier.</param>
		/// <param name="nodeSubTypeOfDc">The node sub type of dc.</param>
		/// <returns>
		///   <c>true</c> if [is DC set] [the specified article node identifier]; otherwise, <c>false</c>.
		/// </returns>
		private Boolean IsDcSet(DBA dba,Int32 articleNodeId, NodeSubTypes nodeSubTypeOfDc)
		{
			// Get all distribution curves
			Int32 distributionNodeType = 20;
			// Looks for NodeLink rows whose parent is the article and whose child is a node of
			// type 20 with the requested subtype.
			string queryDistributionCurveNodes = @"SELECT * FROM NodeLink WHERE ChildID IN (SELECT ID FROM Node WHERE NodeTypeID = [NodeType:] AND NodeSubTypeID = [NodeSubType:]) AND ParentID = [ArticleNodeId:]";
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			
			parameters.Add(new OleDatabaseCommandParameter("[NodeType:]", OleDbType.Integer, distributionNodeType));
			// The enum value is passed as the parameter value for the subtype column.
			parameters.Add(new OleDatabaseCommandParameter("[NodeSubType:]", OleDbType.Integer, nodeSubTypeOfDc));
			parameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
			DataTable nodeLinkTable = dba.ExecuteDBQuery(queryDistributionCurveNodes, parameters);
			// Any matching link, even one, counts as set; the result does not depend on which
			// curve node is linked.
			if (nodeLinkTable.Rows.Count > 0)
			{
				return true;
			} 
			return false;
		}

		/// <summary>
		/// Maps the shapes to dc.
		/// </summary>
		/// <param name="dba">The dba.</param>
		/// <param name="articleNodeId">The article node identifier.</param>
		private void MapShapesToDc(DBA dba,Int32 articleNodeId)
		{
			// Callers only reach this for articles returned by the DISTINCT query in
			// MapOldLumSearchValues, so at least one row comes back and Rows[0] exists.
			string query = @"SELECT * FROM LS_AttributeValues WHERE LS_AttributeValues.ArticleNodeId = [ArticleNodeId:] AND LS_AttributeValues.AttributeID IN (1099,1100,1101,1102,1103,1104,1105)";
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
			DataTable lumSearchValues = dba.ExecuteDBQuery(query, parameters);

			Int32 successorDcId = 0;
			Int32 currRowIndex = 0;

			//Workaround for very special cases with "Shape" column instead distribution curve ID
			if (lumSearchValues.Rows.Count > 1 && Convert.ToInt16(lumSearchValues.Rows[0]["IsDataMined"]) == 1)
			{
				// When there are several rows and the first has IsDataMined equal to 1, the second
				// row decides instead. In either case only one row is used and the rest are
				// ignored.
				currRowIndex = 1;
			}

			// Attributes 1099 and 1105, and any unlisted ID, leave successorDcId at 0, so no link
			// is created for them.
			switch (Convert.ToInt32(lumSearchValues.Rows[currRowIndex]["AttributeID"]))
			{				
				case 1100: successorDcId = 52; break;//9519f619fd0b4c489c0eb13b12e1b198 (NP)
				case 1101: successorDcId = 50; break;//d44c64298e9143b4aa6ec9d80fe44aa1 (Linear beam)
				case 1102: successorDcId = 54; break;//7c1c1ab804ea444b82d44f694d84f0c9 (Symmetric)
				case 1103: successorDcId = 53; break;//4ba033b793cc4859a05c35fcabd4ee51 (Rotationsymm.)
				case 1104: successorDcId = 51; break;//ae47494ef44348b6b30df845c119b178 (Beam)
				case 1099: break;//4a66a2dad8f34dae8182f5ff990ebe15 (AS)
				case 1105: break;//e7f2effcef8841468ed14c5fead5d06c (scallop)
				default: break;
			}

			// Zero is the "no mapping" marker, so a valid target ID must never be 0.
			if (successorDcId != 0)
			{
				try
				{
					// Any exception from CreateLink is discarded and the loop in the caller moves
					// on to the next article; that article simply stays unlinked.
					dba.CreateLink(articleNodeId, TableNames.node, successorDcId, TableNames.node);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Maps the adjustability to dc.
		/// </summary>
		/// <param name="dba">The dba.</param>
		/// <param name="articleNodeId">The article node identifier.</param>
		private void MapAdjustabilityToDc(DBA dba, Int32 articleNodeId)
		{
			string query = @"SELECT * FROM LS_AttributeValues WHERE LS_AttributeValues.ArticleNodeId = [ArticleNodeId:] AND LS_AttributeValues.AttributeID IN (849,850,851,852,853,854)";
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
			DataTable lumSearchValues = dba.ExecuteDBQuery(query, parameters);

			// Unlike MapShapesToDc, every row is mapped, so an article with several adjustability
			// attributes gets one link per attribute.
			for (Int32 i = 0; i < lumSearchValues.Rows.Count; i++)
			{
				Int32 successorDcId = 0;

				// Each of 849 to 854 maps to its own fixed target node ID; any other ID yields 0
				// and is skipped.
				switch (Convert.ToInt32(lumSearchValues.Rows[i]["AttributeID"]))
				{
					case 849: successorDcId = 32; break;
					case 850: successorDcId = 27; break;
					case 851: successorDcId = 31; break;
					case 852: successorDcId = 33; break;
					case 853: successorDcId = 28; break;
					case 854: successorDcId = 29; break;
					default: break;
				}

				if (successorDcId != 0)
				{
					try
					{
						// A failed link is ignored the same way as in MapShapesToDc, and the loop
						// continues with the next row.
						dba.CreateLink(articleNodeId, TableNames.node, successorDcId, TableNames.node);
					}
					catch (Exception)
					{
					}
				}
			}
		}		

		/// <summary>
		/// Deletes the old LumSearch entries.
		/// </summary>
		/// <param name="productDatabaseAccess">The product database access.</param>
		/// <param name="articleNodeId">The article node identifier.</param>
		/// <param name="attributeId">The attribute identifier.</param>
		private void DeleteLumSearchAttributes(DBA productDatabaseAccess, Int32 articleNodeId, Int32 attributeId)
		{
			// Removes every row for the given article and attribute pair, so it deletes all of
			// that article's values for the attribute, not just the row being processed.
			string deleteQuery = "DELETE FROM LS_AttributeValues WHERE ArticleNodeID=[ArticleNodeId:] AND AttributeID=[AttributeId:]";
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> deleteParameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			deleteParameters.Add(new OleDatabaseCommandParameter("[ArticleNodeId:]", OleDbType.Integer, articleNodeId));
			deleteParameters.Add(new OleDatabaseCommandParameter("[AttributeId:]", OleDbType.Integer, attributeId));
			productDatabaseAccess.ExecuteDBNonQuery(deleteQuery, deleteParameters);
		}


		#endregion
	}
}
