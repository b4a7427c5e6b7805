using System.Collections.Generic;
using System.Data;
using Landeno.Data.OleDatabases;
using StructureEnums;

namespace Structure
{
    /// <summary>
    /// The short forms of DBA's members that the fix tools and the structure updater call: they run
    /// without a transaction and on language 0 unless they say otherwise.
    /// </summary>
    public partial class DBA
    {
        public DataTable ExecuteDBQuery(string sqlQuery)
        {
            return ExecuteDBQuery(sqlQuery, null, false);
        }

        public DataTable ExecuteDBQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters)
        {
            return ExecuteDBQuery(sqlQuery, parameters, false);
        }

        public int ExecuteDBNonQuery(string sqlQuery)
        {
            return ExecuteDBNonQuery(sqlQuery, null, false);
        }

        public int ExecuteDBNonQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters)
        {
            return ExecuteDBNonQuery(sqlQuery, parameters, false);
        }

        public void SetDataBaseStatus(string property, string value)
        {
            SetDataBaseStatus(property, value, false);
        }

        public string GetDatabaseStatus(string property)
        {
            return GetDatabaseStatus(property, false);
        }

        public int GetNextFreeID(string table)
        {
            return GetNextFreeID(table, false);
        }

        public List<DesignCategory> GetSearchCriteriaList(int langId, int searchCriteriaId)
        {
            return GetSearchCriteriaList(langId, searchCriteriaId, false);
        }

        public List<Item> GetMountingTypeList(int langID)
        {
            return GetMountingTypeList(langID, false);
        }

        public LampGeometry GetLampUsingFileCache(int nodeID)
        {
            return GetLampUsingFileCache(nodeID, 0, false);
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
            return GetMountingTypeLanguageDependentInfo(mountingTypeID, landenoDefined, 0, false);
        }

        public LanguageDependentInformation GetLanguageDependentInformation(int ldiID)
        {
            return GetLanguageDependentInformation(ldiID, 0, false);
        }

        public int CreateNewNode(int nodeTypeId, int nodeSubTypeId, string label)
        {
            return CreateNewNode(nodeTypeId, nodeSubTypeId, label, false);
        }

        public void CleanUpUnusedInfos()
        {
            CleanUpUnusedInfos(false);
        }

        public int CleanUpDatabase()
        {
            return CleanUpDatabase(false);
        }

        public void AddLoggingInformation(LoggingEvent logEvent, string toolVersion, string manufacturer, string description)
        {
            AddLoggingInformation(logEvent, toolVersion, manufacturer, description, false);
        }
    }
}
