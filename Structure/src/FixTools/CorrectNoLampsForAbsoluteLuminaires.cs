using Landeno.Data.OleDatabases;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Structure.FixTools
{
	/// <summary>
	/// For every absolute-photometry lamp, the equipment's Information type 4 value is set to 1
	/// where it is above 1.
	/// </summary>
	class CorrectNoLampsForAbsoluteLuminaires : IIssueFixer
	{
		private readonly List<ErrorItem> _errors;

		/// <summary>
		/// Initializes a new instance of the <see cref="CorrectNoLampsForAbsoluteLuminaires"/> class.
		/// </summary>
		/// <param name="errors">
		/// The errors that occured during the fix of the issue
		/// </param>
		public CorrectNoLampsForAbsoluteLuminaires(List<ErrorItem> errors)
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

			// An exception ends the loop; lamps already corrected stay corrected. The error is
			// recorded in _errors and finally closes the connection.
			try
			{
				string sqlGetLamps = "SELECT ID, Load, Flux, IsAbsolutePhotometry FROM LampData WHERE IsAbsolutePhotometry = 1;";
				DataTable tableLamps = productDatabaseAccess.ExecuteDBQuery(sqlGetLamps, null);

				foreach (DataRow rowLamp in tableLamps.Rows)
				{
					this.CorrectNumberOfLamps(productDatabaseAccess, Convert.ToInt32(rowLamp["ID"]));
				}
			}
			catch (Exception ex)
			{
				_errors.Add(new ErrorItem(ex, "Error during correction of number lamps for absolute luminaires"));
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
		/// Corrects the number of lamps.
		/// </summary>
		/// <param name="dba">The dba.</param>
		/// <param name="lampDataId">The lamp data id.</param>
		private void CorrectNumberOfLamps(DBA dba, Int32 lampDataId)
		{
			// Same node path as the lamp power correction but reading Information type 4. Only the
			// first matching record is checked and changed.
			string query = @"SELECT Information.ID, Information.NumericContent
                                        FROM Information INNER JOIN (InformationLink INNER JOIN ((((((LampData INNER JOIN Link ON LampData.ID = Link.ChildID) INNER JOIN Node AS LampNode ON Link.ParentID = LampNode.ID) INNER JOIN NodeLink ON LampNode.ID = NodeLink.ChildID) INNER JOIN Node ON NodeLink.ParentID = Node.ID) INNER JOIN NodeLink AS NodeLink_1 ON Node.ID = NodeLink_1.ParentID) INNER JOIN Node AS EquipNode ON NodeLink_1.ChildID = EquipNode.ID) ON InformationLink.ParentID = EquipNode.ID) ON Information.ID = InformationLink.ChildID
                                        WHERE (((LampData.ID)=[lampDataId:]) AND ((LampNode.NodeTypeID)=1) AND ((LampNode.NodeSubTypeID)=2) AND ((EquipNode.NodeTypeID)=1) AND ((EquipNode.NodeSubTypeID)=1) AND ((Information.InformationTypeID)=4));
                                        ";

			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[lampDataId:]", OleDbType.Integer, lampDataId));

			DataTable lampInformationTable = dba.ExecuteDBQuery(query, parameters);
			if (lampInformationTable.Rows.Count > 0)
			{
				// Values of 1 or less are left alone; for example 3 becomes 1.
				if (Convert.ToInt32(lampInformationTable.Rows[0]["NumericContent"]) > 1)
				{
					this.SetNumberOfLamps(dba, Convert.ToInt32(lampInformationTable.Rows[0]["ID"]));
				}
			}
		}

		/// <summary>
		/// Sets the number of lamps.
		/// </summary>
		/// <param name="dba">The dba.</param>
		/// <param name="informationId">The information id.</param>
		private void SetNumberOfLamps(DBA dba, Int32 informationId)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, informationId));
			// Changes the Information row by its own ID, so every InformationLink pointing at it
			// sees the new value.
			dba.ExecuteDBNonQuery("UPDATE Information SET NumericContent = 1 WHERE ID = [ID:]", parameters);
		}

		#endregion
	}
}
