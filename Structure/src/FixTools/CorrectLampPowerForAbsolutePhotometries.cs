using Landeno.Data.OleDatabases;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Structure.FixTools
{
	/// <summary>
	/// For lamps with absolute photometry where Load equals Flux, Load is replaced by the load
	/// stored on the linked equipment node.
	/// </summary>
	class CorrectLampPowerForAbsolutePhotometries : IIssueFixer
	{
		private readonly List<ErrorItem> _errors;

		/// <summary>
		/// Initializes a new instance of the <see cref="CorrectLampPowerForAbsolutePhotometries"/> class.
		/// </summary>
		/// <param name="errors">
		/// The errors that occured during the fix of the issue
		/// </param>
		public CorrectLampPowerForAbsolutePhotometries(List<ErrorItem> errors)
		{
			_errors = errors;
		}

		#region IIssueFixer members

		/// <summary>
		/// Fixes the issue.
		/// </summary>
		/// <param name="pathToDatabaseToUpdate">The path to database to update.</param>
		public void FixIssue(String pathToDatabaseToUpdate)
		{
			DBA productDatabaseAccess = new DBA(pathToDatabaseToUpdate);
			productDatabaseAccess.OpenDBConnection();
			
			// An exception ends the loop; lamps already updated keep their new Load. The error is
			// recorded in _errors and the connection is closed in finally either way.
			try
			{
				string sqlGetLamps = "SELECT ID, Load, Flux, IsAbsolutePhotometry FROM LampData WHERE IsAbsolutePhotometry = 1;";
				DataTable tableLamps = productDatabaseAccess.ExecuteDBQuery(sqlGetLamps, null);

				foreach (DataRow rowLamp in tableLamps.Rows)
				{
					// Load equal to Flux marks a lamp to correct; all other absolute lamps are
					// left unchanged.
					if (Convert.ToInt32(rowLamp["Load"]) == Convert.ToInt32(rowLamp["Flux"]))
					{
						int equipmentLoad = this.GetEquipmentLoad(productDatabaseAccess, Convert.ToInt32(rowLamp["ID"]));

						// Example: Load 1000, Flux 1000, equipment load 36 sets Load to 36. The >
						// 0 test skips the -1 "not found" result and also a stored 0.
						if ((Convert.ToInt32(rowLamp["Load"]) != equipmentLoad)
							&& (equipmentLoad > 0))
						{
							this.SetCorrectLampLoad(productDatabaseAccess, Convert.ToInt32(rowLamp["ID"]), equipmentLoad);
						}
					}
				}
			}
			catch (Exception ex)
			{
				_errors.Add(new ErrorItem(ex, "Error during correction of lamp power for absolute Leos"));
			}
			finally
			{
				productDatabaseAccess.CloseDBConnection();
			}
		}

		/// <summary>
		/// Determines whether [update required].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [update required]; otherwise, <c>false</c>.
		/// </returns>
		public Boolean UpdateRequired()
		{
			return Helper.IsSecondVersionBigger(Helper.LastOpenendWithDmsVersion, "3.8.6.0");
		}

		#endregion

		#region private 

		/// <summary>
		/// Gets the equipment load.
		/// </summary>
		/// <param name="dba">The dba.</param>
		/// <param name="lampDataId">The lamp data id.</param>
		/// <returns></returns>
		private int GetEquipmentLoad(DBA dba, Int32 lampDataId)
		{
			// Path: LampData, Link, lamp node (type 1, sub 2), its parent node, that parent's
			// child equipment node (type 1, sub 1), Information type 5. When several rows match,
			// the first row's value is used.
			string query = @"SELECT LampData.ID, EquipNode.ID, LampNode.ID, Information.NumericContent
                                        FROM Information INNER JOIN (InformationLink INNER JOIN ((((((LampData INNER JOIN Link ON LampData.ID = Link.ChildID) INNER JOIN Node AS LampNode ON Link.ParentID = LampNode.ID) INNER JOIN NodeLink ON LampNode.ID = NodeLink.ChildID) INNER JOIN Node ON NodeLink.ParentID = Node.ID) INNER JOIN NodeLink AS NodeLink_1 ON Node.ID = NodeLink_1.ParentID) INNER JOIN Node AS EquipNode ON NodeLink_1.ChildID = EquipNode.ID) ON InformationLink.ParentID = EquipNode.ID) ON Information.ID = InformationLink.ChildID
                                        WHERE (((LampData.ID)=[lampDataId:]) AND ((LampNode.NodeTypeID)=1) AND ((LampNode.NodeSubTypeID)=2) AND ((EquipNode.NodeTypeID)=1) AND ((EquipNode.NodeSubTypeID)=1) AND ((Information.InformationTypeID)=5));
                                        ";

			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[lampDataId:]", OleDbType.Integer, lampDataId));

			DataTable lampInformationTable = dba.ExecuteDBQuery(query, parameters);
			if (lampInformationTable.Rows.Count > 0)
			{
				return Convert.ToInt32(lampInformationTable.Rows[0]["NumericContent"]);
			}

			// -1 means no equipment load was found; the caller treats it as "leave Load as is".
			return -1;
		}

		/// <summary>
		/// Sets the correct lamp load.
		/// </summary>
		/// <param name="dba">The dba.</param>
		/// <param name="lampDataId">The lamp data id.</param>
		/// <param name="equipmentLoad">The equipment load.</param>
		private void SetCorrectLampLoad(DBA dba, int lampDataId, int equipmentLoad)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[load:]", OleDbType.Integer, equipmentLoad));
			parameters.Add(new OleDatabaseCommandParameter("[lampDataID:]", OleDbType.Integer, lampDataId));
			dba.ExecuteDBNonQuery("UPDATE LampData SET Load = [load:] WHERE ID = [lampDataID:]", parameters);
		}

		#endregion
	}
}
