using System.Collections.Generic;
using System.Data;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure
{
    /// <summary>
    /// The short forms of DBA's members that the fix tools and the structure updater call. Like the
    /// repositories' short forms they pass the transaction flag: they join a pending transaction and
    /// run without one when none is pending, except the two cleanups, which commit the pending
    /// transaction step by step and begin the next. They run on language 0 unless they say otherwise.
    /// </summary>
    public partial class DBA
    {
        public DataTable ExecuteDBQuery(string sqlQuery)
        {
            return ExecuteDBQuery(sqlQuery, null, true);
        }

        public DataTable ExecuteDBQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters)
        {
            return ExecuteDBQuery(sqlQuery, parameters, true);
        }

        public int ExecuteDBNonQuery(string sqlQuery)
        {
            return ExecuteDBNonQuery(sqlQuery, null, true);
        }

        public int ExecuteDBNonQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters)
        {
            return ExecuteDBNonQuery(sqlQuery, parameters, true);
        }

        public void SetDataBaseStatus(string property, string value)
        {
            SetDataBaseStatus(property, value, true);
        }

        public string GetDatabaseStatus(string property)
        {
            return GetDatabaseStatus(property, true);
        }

        public int GetNextFreeID(string table)
        {
            return GetNextFreeID(table, true);
        }

        public List<DesignCategory> GetSearchCriteriaList(int langId, int searchCriteriaId)
        {
            return GetSearchCriteriaList(langId, searchCriteriaId, true);
        }

        public List<Item> GetMountingTypeList(int langID)
        {
            return GetMountingTypeList(langID, true);
        }

        public LampGeometry GetLampUsingFileCache(int nodeID)
        {
            return GetLampUsingFileCache(nodeID, 0, true);
        }

        /// <summary>
        /// Saves the lamp as a new lamp node.
        /// </summary>
        public int SaveLamp(LampGeometry lamp)
        {
            return SaveLamp(lamp, true);
        }

        /// <summary>
        /// Deletes the lamp and its links, in the transaction (DeleteLamp's default).
        /// </summary>
        public bool DeleteLamp(int nodeID)
        {
            return DeleteLamp(nodeID, true);
        }

        public LanguageDependentInformation GetMountingTypeLanguageDependentInfo(int mountingTypeID, int landenoDefined)
        {
            return GetMountingTypeLanguageDependentInfo(mountingTypeID, landenoDefined, 0, true);
        }

        public LanguageDependentInformation GetLanguageDependentInformation(int ldiID)
        {
            return GetLanguageDependentInformation(ldiID, 0, true);
        }

        public int CreateNewNode(int nodeTypeId, int nodeSubTypeId, string label)
        {
            return CreateNewNode(nodeTypeId, nodeSubTypeId, label, true);
        }

        public void CleanUpUnusedInfos()
        {
            CleanUpUnusedInfos(true);
        }

        public int CleanUpDatabase()
        {
            return CleanUpDatabase(true);
        }

        public void AddLoggingInformation(LoggingEvent logEvent, string toolVersion, string manufacturer, string description)
        {
            AddLoggingInformation(logEvent, toolVersion, manufacturer, description, true);
        }
    }
}
