/*
 * Reads and writes lamp nodes and the records linked to them (LampData, LampMF rows, Information
 * and LanguageDependentInfo entries, spectrum, files, groups) through the base repository's
 * ExecuteDBQuery and ExecuteDBNonQuery, whose bool argument selects the open transaction. SaveLamp
 * opens a transaction, creates or revives the node, relinks everything through StructureRepository
 * and other repositories resolved from Locator, then inserts or updates LampData, rolling back to
 * -1 on any exception. GetLamp assembles a LampGeometry from the same repositories, steered by
 * flags on the shared RepositoryStorage. DeleteLamp links a StatusFlags Information with content
 * "0", and the list queries filter nodes against a type-8 Information holding "0".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Landeno.Data.OleDatabases;
using StructureEnums;
using Structure.Repositories;

namespace Structure.Repositories
{
    /// <summary>
    /// Holds no fields of its own: every query goes through the DataRepository base, and
    /// collaborating repositories such as StructureRepository are resolved from Locator inside each
    /// method rather than stored, so each call uses whatever instance Locator returns at that
    /// moment.
    /// </summary>
    internal class LampRepository : DataRepository
    {
        #region constructors

        /// <summary>
        /// Only forwards the DBI to the DataRepository base, which supplies the query, non-query
        /// and transaction methods used throughout this class.
        /// </summary>
        public LampRepository(DBI dbi) : base(dbi)
        {
        }

        #endregion constructors

        #region MemberFunctions

        #region GetComment

        /// <summary>
        /// Returns the landeno-defined "Comment" Information of the node, or an empty string when
        /// there is none. This query always runs outside a transaction. A NULL Content makes the
        /// string cast throw.
        /// </summary>
        public string GetComment(int nodeID)
        {
            // create parameters:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // The parameter name "NodeID" pairs with the [NodeID:] placeholder in the SQL text;
            // the same name-plus-colon convention runs through the queries here, so renaming one
            // side without the other breaks the binding.
            OleDatabaseCommandParameter parameterNodeID = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            parameters.Add(parameterNodeID);

            // create sql query string
            string sqlString = @"SELECT Information.Content AS LampComment
            FROM (InformationLink INNER JOIN Node ON InformationLink.ParentID = Node.ID) INNER JOIN (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) ON InformationLink.ChildID = Information.ID
            WHERE (((InformationType.[Label])=""Comment"") AND ((InformationType.LandenoDefined)=1) AND ((Node.ID)=[NodeID:]))";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, false);

            // Starting from string.Empty means a node with no matching Information gives the same
            // result as one whose comment text is empty; callers cannot tell the two apart.
            string lampComment = string.Empty;
            if (table.Rows.Count > 0)
            {
                // The query has no ORDER BY, so when several LandenoDefined Comment entries are
                // linked to one node, whichever row the provider returns first is used.
                lampComment = (string)table.Rows[0]["LampComment"];
            }
            return lampComment;
        }

        #endregion GetComment

        #region CheckLampMFInDB

        /// <summary>
        /// Looks up an existing LampMF row whose BurningTime, LumenMaintenanceFactor and
        /// SurvivalFactor all equal the object's values, returning its ID or -1. SaveLamp calls it
        /// before inserting, so lamps with an identical factor triple share one row. The comparison
        /// is exact double equality, so 0.8 and 0.80000001 count as different rows.
        /// </summary>
        public int CheckLampMFInDB(LampMF lampMF, bool transaction)
        {
            // create parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // All three values are bound as Double to match the columns they are compared against;
            // the object's own ID plays no part in the lookup.
            OleDatabaseCommandParameter parameterBurningTime = new OleDatabaseCommandParameter("BurningTime", OleDbType.Double, lampMF.BurningTime);
            OleDatabaseCommandParameter parameterLMF = new OleDatabaseCommandParameter("LMF", OleDbType.Double, lampMF.LumenMaintenanceFactor);
            OleDatabaseCommandParameter parameterSurvivalFactor = new OleDatabaseCommandParameter("SurvivalFactor", OleDbType.Double, lampMF.SurvivalFactor);

            parameters.Add(parameterBurningTime);
            parameters.Add(parameterLMF);
            parameters.Add(parameterSurvivalFactor);

            // create sql query string
            string sqlString = "SELECT ID FROM LampMF WHERE BurningTime=[BurningTime:] AND LumenMaintenanceFactor=[LMF:] AND SurvivalFactor = [SurvivalFactor:]";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            // If duplicate triples already exist in the table, the ID of the first returned row is
            // used; no ordering is requested.
            if (table.Rows.Count > 0)
            {
                // the lamp is already in the database, return its ID
                return Convert.ToInt32(table.Rows[0]["ID"]);
            }
            // -1 is the not-found value that SaveLamp tests before allocating a new ID with
            // GetNextFreeId.
            return -1;
        }

        #endregion CheckLampMFInDB

        #region SaveLampMF

        /// <summary>
        /// Inserts one LampMF row under the ID already on the object; SaveLamp fills it from
        /// GetNextFreeId("LampMF", true) just before. The insert always runs inside the current
        /// transaction, so it disappears if SaveLamp later rolls back.
        /// </summary>
        public bool SaveLampMF(LampMF lampMF)
        {
            // create parameters:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // The ID is not generated here; whatever the caller set is sent to the database
            // unchanged.
            OleDatabaseCommandParameter parameterLampMFID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampMF.ID);
            OleDatabaseCommandParameter parameterLampMFBurningTime = new OleDatabaseCommandParameter("BurningTime", OleDbType.Double, lampMF.BurningTime);
            OleDatabaseCommandParameter parameterLampMFLumenMF = new OleDatabaseCommandParameter("LumenMF", OleDbType.Double, lampMF.LumenMaintenanceFactor);
            OleDatabaseCommandParameter parameterLampMFSurvivalMF = new OleDatabaseCommandParameter("SurvivalFactor", OleDbType.Double, lampMF.SurvivalFactor);

            parameters.Add(parameterLampMFID);
            parameters.Add(parameterLampMFBurningTime);
            parameters.Add(parameterLampMFLumenMF);
            parameters.Add(parameterLampMFSurvivalMF);

            // create sql query string
            string sqlString = @"INSERT INTO LampMF (ID, BurningTime, LumenMaintenanceFactor, SurvivalFactor) VALUES ([ID:], [BurningTime:], [LumenMF:], [SurvivalFactor:])";

            //execute the query
            int result = this.ExecuteDBNonQuery(sqlString, parameters, true);
            // True only when exactly one row was affected; any other count, including zero,
            // reports failure, and SaveLamp then skips creating the link for this LampMF.
            if (result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion SaveLampMF

        #region SaveLampData

        /// <summary>
        /// Inserts a complete LampData row under the ID already set on lampData, always inside the
        /// current transaction. SaveLamp calls it with a fresh ID for new lamps, and UpdateLampData
        /// calls it when a shared row has to be copied instead of overwritten. Returns true only
        /// when exactly one row was inserted.
        /// </summary>
        public bool SaveLampData(LampDataObj lampData)
        {
            // create parameters:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // null captures
            string controlGearType = lampData.ControlGearType ?? string.Empty;
            // Nullable string properties become empty strings so that every VarWChar parameter
            // below carries a value; a lamp with no socket type, for example, stores "" rather
            // than NULL.
            string socketType = lampData.SocketType ?? string.Empty;
            string manufacturer = lampData.Manufacturer ?? string.Empty;
            string iLCOS = lampData.ILCOS ?? string.Empty;
            string zvei = lampData.Zvei ?? string.Empty;
            // The integer-coded fields are copied into int locals next to the strings; as value
            // types they need no null substitution.
            int integratedBallast = lampData.IntegratedBallast;
            int requiredBallast = lampData.RequiredBallast;

            int shape = lampData.Shape;
            string energyLabel = lampData.EnergyLabel ?? string.Empty;
            string colorTemperature = lampData.ColorTemperature ?? string.Empty;

            int currentType = lampData.CurrentType;
            string utilityFrequency = lampData.UtilityFrequency ?? string.Empty;
            int maintenanceType = lampData.MaintenanceType;

            // The primary key comes from the caller, who must have allocated it; nothing in this
            // method checks that the ID is free.
            OleDatabaseCommandParameter parameterLampDataID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampData.ID);
            OleDatabaseCommandParameter parameterLampDataLoad = new OleDatabaseCommandParameter("Load", OleDbType.Double, lampData.Power);
            OleDatabaseCommandParameter parameterLampDataFlux = new OleDatabaseCommandParameter("Flux", OleDbType.Double, lampData.Flux);
            OleDatabaseCommandParameter parameterLampDataColorIndex = new OleDatabaseCommandParameter("ColorIndex", OleDbType.Integer, lampData.ColorIndex);
            OleDatabaseCommandParameter parameterLampDataCF = new OleDatabaseCommandParameter("CorrectionFactor", OleDbType.Double, lampData.CorrectionFactor);
            // Lamps with absolute photometry always store a LifeTime of 50 regardless of the
            // object's value: LifeTime 16000 with IsAbsolutePhotometry true is written as 50,
            // while the same lamp with the flag false stores 16000. UpdateLampData applies the
            // same rule, so both paths agree.
            OleDatabaseCommandParameter parameterLampDataLifeTime = new OleDatabaseCommandParameter("LifeTime", OleDbType.Double, lampData.IsAbsolutePhotometry ? 50 : lampData.LifeTime);
            OleDatabaseCommandParameter parameterLampDataCIELampTypeID = new OleDatabaseCommandParameter("CIELampTypeID", OleDbType.Integer, lampData.CIELampType);
            OleDatabaseCommandParameter parameterLampDataEMBLF = new OleDatabaseCommandParameter("EmergencyBallastLumenFactor", OleDbType.Double, lampData.EmergencyBallastLumenFactor);
            OleDatabaseCommandParameter parameterLampDataManufacturer = new OleDatabaseCommandParameter("Manufacturer", OleDbType.VarWChar, manufacturer);
            OleDatabaseCommandParameter parameterLampDataILCOS = new OleDatabaseCommandParameter("ILCOS", OleDbType.VarWChar, iLCOS);
            OleDatabaseCommandParameter parameterLampDataVoltage = new OleDatabaseCommandParameter("Voltage", OleDbType.Double, lampData.Voltage);
            OleDatabaseCommandParameter parameterLampDataSocket = new OleDatabaseCommandParameter("Socket", OleDbType.VarWChar, socketType);
            OleDatabaseCommandParameter parameterLampDataControlGearType = new OleDatabaseCommandParameter("ControlGearType", OleDbType.VarWChar, controlGearType);
            // LastModified is the UTC time of this insert, handed over in its string form with a
            // DBTimeStamp type; UpdateLampData binds the DateTime itself with OleDbType.Date
            // instead.
            OleDatabaseCommandParameter parameterLampDataLastModified = new OleDatabaseCommandParameter("LastModified", OleDbType.DBTimeStamp, DateTime.UtcNow.ToString());


            // The bool is stored as integer 1 or 0; GetLampData reads it back treating only 1 as
            // true and NULL as false.
            OleDatabaseCommandParameter parameterLampDataIsAbsolutePhotometry = new OleDatabaseCommandParameter("IsAbsolutePhotometry", OleDbType.Integer, lampData.IsAbsolutePhotometry == true ? 1 : 0);
            OleDatabaseCommandParameter parameterLampDataEfficacy = new OleDatabaseCommandParameter("Efficacy", OleDbType.Double, lampData.Efficacy);
            OleDatabaseCommandParameter parameterLampDataIntegratedBallast = new OleDatabaseCommandParameter("IntegratedBallast", OleDbType.Integer, integratedBallast);
            OleDatabaseCommandParameter parameterLampDataZVEI = new OleDatabaseCommandParameter("ZVEI", OleDbType.VarWChar, zvei);
            OleDatabaseCommandParameter parameterLampDataUtilityFrequency = new OleDatabaseCommandParameter("UtilityFrequency", OleDbType.VarWChar, utilityFrequency);
            OleDatabaseCommandParameter parameterLampDataRequiredBallast = new OleDatabaseCommandParameter("RequiredBallast", OleDbType.Integer, requiredBallast);
            OleDatabaseCommandParameter parameterLampDataBeamAngle = new OleDatabaseCommandParameter("BeamAngle", OleDbType.Double, lampData.BeamAngle);
            OleDatabaseCommandParameter parameterLampDataColorTemperature = new OleDatabaseCommandParameter("ColorTemp", OleDbType.VarWChar, colorTemperature);
            // IsHidden is the one flag bound as OleDbType.Boolean; the other flags in this
            // statement are 1/0 integers, and GetLampData reads it back with Convert.ToBoolean.
            OleDatabaseCommandParameter parameterLampDataIsHidden = new OleDatabaseCommandParameter("IsHidden", OleDbType.Boolean, lampData.IsHidden);
            OleDatabaseCommandParameter parameterLampDataShape = new OleDatabaseCommandParameter("Shape", OleDbType.Integer, shape);
            OleDatabaseCommandParameter parameterLampDataLength = new OleDatabaseCommandParameter("Length", OleDbType.Double, lampData.Length);
            OleDatabaseCommandParameter parameterLampDataWidth = new OleDatabaseCommandParameter("Width", OleDbType.Double, lampData.Width);
            OleDatabaseCommandParameter parameterLampDataHeight = new OleDatabaseCommandParameter("Height", OleDbType.Double, lampData.Height);
            OleDatabaseCommandParameter parameterLampDataEnergyLabel = new OleDatabaseCommandParameter("EnergyLabel", OleDbType.VarWChar, energyLabel);
            OleDatabaseCommandParameter parameterLampDataCurrentType = new OleDatabaseCommandParameter("CurrentType", OleDbType.Integer, currentType);
            OleDatabaseCommandParameter parameterLampDataMaintenanceType = new OleDatabaseCommandParameter("MaintenanceType", OleDbType.Integer, maintenanceType);

            OleDatabaseCommandParameter parameterLampDataIsReusableLed = new OleDatabaseCommandParameter("IsReusableLed", OleDbType.Integer, lampData.IsAbsolutePhotometry ? 1 : 0);

            // Parameters are added in the same order as the placeholders appear in the VALUES
            // list; when adding a column, put its parameter at the matching position as well as
            // giving it the matching name.
            parameters.Add(parameterLampDataID);
            parameters.Add(parameterLampDataLoad);
            parameters.Add(parameterLampDataFlux);
            parameters.Add(parameterLampDataColorIndex);
            parameters.Add(parameterLampDataCF);
            parameters.Add(parameterLampDataLifeTime);
            parameters.Add(parameterLampDataCIELampTypeID);
            parameters.Add(parameterLampDataEMBLF);
            parameters.Add(parameterLampDataManufacturer);
            parameters.Add(parameterLampDataILCOS);
            parameters.Add(parameterLampDataVoltage);
            parameters.Add(parameterLampDataSocket);
            parameters.Add(parameterLampDataControlGearType);
            parameters.Add(parameterLampDataLastModified);
            parameters.Add(parameterLampDataIsAbsolutePhotometry);
            parameters.Add(parameterLampDataEfficacy);
            parameters.Add(parameterLampDataIntegratedBallast);
            parameters.Add(parameterLampDataZVEI);
            parameters.Add(parameterLampDataUtilityFrequency);
            parameters.Add(parameterLampDataRequiredBallast);
            parameters.Add(parameterLampDataBeamAngle);
            parameters.Add(parameterLampDataColorTemperature);
            parameters.Add(parameterLampDataIsHidden);
            parameters.Add(parameterLampDataShape);
            parameters.Add(parameterLampDataLength);
            parameters.Add(parameterLampDataWidth);
            parameters.Add(parameterLampDataHeight);
            parameters.Add(parameterLampDataEnergyLabel);
            parameters.Add(parameterLampDataCurrentType);
            parameters.Add(parameterLampDataMaintenanceType);
            parameters.Add(parameterLampDataIsReusableLed);

            // create sql query string
            string sqlString = "INSERT INTO LampData (ID, Load, Flux, ColorIndex, CorrectionFactor, LifeTime, CIELampTypeID, EmergencyBallastLumenFactor, Manufacturer, ILCOS, Voltage, Socket, ControlGearType, LastModified, IsAbsolutePhotometry, Efficacy, IntegratedBallast, ZVEI, UtilityFrequency, RequiredBallast, BeamAngle, ColorTemp, IsHidden, Shape, Length, Width, Height, EnergyLabel, CurrentType, MaintenanceType, IsReusableLed) VALUES ([ID:], [Load:], [Flux:], [ColorIndex:], [CorrectionFactor:], [LifeTime:], [CIELampTypeID:], [EmergencyBallastLumenFactor:], [Manufacturer:], [ILCOS:], [Voltage:], [Socket:], [ControlGearType:], [LastModified:], [IsAbsolutePhotometry:], [Efficacy:], [IntegratedBallast:], [ZVEI:], [UtilityFrequency:], [RequiredBallast:], [BeamAngle:], [ColorTemp:], [IsHidden:], [Shape:], [Length:], [Width:], [Height:], [EnergyLabel:], [CurrentType:], [MaintenanceType:], [IsReusableLed:])";

            // Passing true ties the insert to the transaction opened by the caller; this method
            // neither begins nor ends one.
            int result = this.ExecuteDBNonQuery(sqlString, parameters, true);
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        #endregion SaveLampData

        #region UpdateLampData

        /// <summary>
        /// Writes lampData back with copy-on-write behaviour. It counts how many parents link to
        /// the LampData row under table-name id 12; with more than one it allocates a new ID,
        /// inserts a copy and leaves the shared row alone, changing lampData.ID so SaveLamp can
        /// relink. Otherwise it updates the row in place. Returns false for null input, a failed
        /// copy, or an update that does not touch exactly one row.
        /// </summary>
        public bool UpdateLampData(LampDataObj lampData)
        {
            // Resolved up front but only needed for GetNextFreeId in the shared-row branch.
            StructureRepository repo = Locator.Resolve<StructureRepository>();

            // A null object returns false before any query is issued.
            if (lampData == null)
            {
                return false;
            }

            // check the link count for the lampData
            // if it is <= 1 we can update it without creating a new one
            // otherwise we need to create a new lamp data and set the output LampData __ID to the new ID!

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // Table-name id 12 is the same value GetLampData and DestroyLamp use to find a node's
            // LampData link, so the count covers those links only.
            OleDatabaseCommandParameter parameterChildTableNameID = new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, 12);
            OleDatabaseCommandParameter parameterChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, lampData.ID);
            parameters.Add(parameterChildTableNameID);
            parameters.Add(parameterChildID);

            int parentCount = 0;
            // Count(ParentID) yields a single row even when no link exists (count 0); the using
            // block disposes the table once the number has been read.
            using (DataTable table = this.ExecuteDBQuery(@"SELECT Count(ParentID) AS ParentCount FROM Link WHERE ChildTableNameID=[ChildTableNameID:] AND ChildID=[ChildID:]", parameters, true))
            {
                if (table.Rows.Count > 0)
                {
                    // Read by column index because the aggregate is the only column returned.
                    parentCount = Convert.ToInt32(table.Rows[0][0]);
                }
            }

            // Example: LampData 40 linked from lamp nodes 7 and 9 gives parentCount 2, so saving
            // node 9 creates a new row, say 57, while node 7 keeps pointing at 40 unchanged. A
            // count of 0 or 1 falls through to the in-place UPDATE below.
            if (parentCount > 1)
            {
                // too many links to this data we are not converting the absolute luminaires linked lamps into the relative photometric lamp data
                // so creating a new ID for the lamp data
                lampData.ID = repo.GetNextFreeId("LampData", true);
                if (!this.SaveLampData(lampData))
                {
                    // Resetting the ID to -1 marks the copy as failed; SaveLamp checks for -1
                    // before trying its fallback insert.
                    lampData.ID = -1;
                    return false;
                }
                // No UPDATE follows, because the freshly inserted copy already carries every
                // current value.
                return true;
            }

            // create parameters:
            string Zvei = string.Empty;
            int IntegratedBallast = lampData.IntegratedBallast;
            int RequiredBallast = lampData.RequiredBallast;
            int Shape = lampData.Shape;
            // Only ZVEI and EnergyLabel are replaced by empty strings in this method; the
            // remaining string fields are bound exactly as they are on the object.
            if (lampData.Zvei != null)
            {
                Zvei = lampData.Zvei;
            }
            string EnergyLabel = lampData.EnergyLabel ?? string.Empty;

            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parametersLampData = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            parametersLampData.Add(new OleDatabaseCommandParameter("Load", OleDbType.Double, lampData.Power));
            parametersLampData.Add(new OleDatabaseCommandParameter("Flux", OleDbType.Double, lampData.Flux));
            parametersLampData.Add(new OleDatabaseCommandParameter("ColorIndex", OleDbType.Integer, lampData.ColorIndex));
            parametersLampData.Add(new OleDatabaseCommandParameter("CorrectionFactor", OleDbType.Double, lampData.CorrectionFactor));
            // Same LifeTime rule as SaveLampData: absolute-photometry lamps are stored with 50.
            parametersLampData.Add(new OleDatabaseCommandParameter("LifeTime", OleDbType.Double, lampData.IsAbsolutePhotometry ? 50 : lampData.LifeTime));
            parametersLampData.Add(new OleDatabaseCommandParameter("CIELampTypeID", OleDbType.Integer, lampData.CIELampType));
            parametersLampData.Add(new OleDatabaseCommandParameter("EmergencyBallastLumenFactor", OleDbType.Double, lampData.EmergencyBallastLumenFactor));
            parametersLampData.Add(new OleDatabaseCommandParameter("Manufacturer", OleDbType.VarWChar, lampData.Manufacturer));
            parametersLampData.Add(new OleDatabaseCommandParameter("ILCOS", OleDbType.VarWChar, lampData.ILCOS));
            parametersLampData.Add(new OleDatabaseCommandParameter("Voltage", OleDbType.Double, lampData.Voltage));
            parametersLampData.Add(new OleDatabaseCommandParameter("Socket", OleDbType.VarWChar, lampData.SocketType));
            parametersLampData.Add(new OleDatabaseCommandParameter("ControlGearType", OleDbType.VarWChar, lampData.ControlGearType));
            // The timestamp is the UTC time of this update, bound as a DateTime with
            // OleDbType.Date.
            parametersLampData.Add(new OleDatabaseCommandParameter("LastModified", OleDbType.Date, DateTime.UtcNow));

            parametersLampData.Add(new OleDatabaseCommandParameter("IsAbsolutePhotometry", OleDbType.Integer, lampData.IsAbsolutePhotometry == true ? 1 : 0));
            parametersLampData.Add(new OleDatabaseCommandParameter("Efficacy", OleDbType.Double, lampData.Efficacy));
            parametersLampData.Add(new OleDatabaseCommandParameter("IntegratedBallast", OleDbType.Integer, IntegratedBallast));
            parametersLampData.Add(new OleDatabaseCommandParameter("ZVEI", OleDbType.VarWChar, Zvei));
            parametersLampData.Add(new OleDatabaseCommandParameter("UtilityFrequency", OleDbType.VarWChar, lampData.UtilityFrequency));
            parametersLampData.Add(new OleDatabaseCommandParameter("RequiredBallast", OleDbType.Integer, RequiredBallast));
            parametersLampData.Add(new OleDatabaseCommandParameter("BeamAngle", OleDbType.Double, lampData.BeamAngle));
            parametersLampData.Add(new OleDatabaseCommandParameter("ColorTemp", OleDbType.VarWChar, lampData.ColorTemperature));
            parametersLampData.Add(new OleDatabaseCommandParameter("IsHidden", OleDbType.Boolean, lampData.IsHidden));
            parametersLampData.Add(new OleDatabaseCommandParameter("Shape", OleDbType.Integer, Shape));
            parametersLampData.Add(new OleDatabaseCommandParameter("Length", OleDbType.Double, lampData.Length));
            parametersLampData.Add(new OleDatabaseCommandParameter("Width", OleDbType.Double, lampData.Width));
            parametersLampData.Add(new OleDatabaseCommandParameter("Height", OleDbType.Double, lampData.Height));
            parametersLampData.Add(new OleDatabaseCommandParameter("EnergyLabel", OleDbType.VarWChar, EnergyLabel));
            parametersLampData.Add(new OleDatabaseCommandParameter("CurrentType", OleDbType.Integer, lampData.CurrentType));
            parametersLampData.Add(new OleDatabaseCommandParameter("MaintenanceType", OleDbType.Integer, lampData.MaintenanceType));


            // ID is added last because its placeholder sits in the WHERE clause after all SET
            // placeholders; the collection order follows the order in the SQL text.
            parametersLampData.Add(new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampData.ID));

            // The count parameters are no longer needed; from here the variable carries the update
            // set.
            parameters = parametersLampData;

            // create sql query string
            string sqlStringLampData = @"UPDATE LampData SET Load=[Load:], Flux=[Flux:], ColorIndex=[ColorIndex:], CorrectionFactor=[CorrectionFactor:], LifeTime=[LifeTime:], CIELampTypeID=[CIELampTypeID:], EmergencyBallastLumenFactor=[EmergencyBallastLumenFactor:], Manufacturer=[Manufacturer:], ILCOS=[ILCOS:], Voltage=[Voltage:], Socket=[Socket:], ControlGearType=[ControlGearType:], LastModified=[LastModified:], IsAbsolutePhotometry=[IsAbsolutePhotometry:], Efficacy=[Efficacy:], IntegratedBallast=[IntegratedBallast:], ZVEI=[ZVEI:], UtilityFrequency=[UtilityFrequency:],RequiredBallast=[RequiredBallast:], BeamAngle=[BeamAngle:], ColorTemp=[ColorTemp:], IsHidden=[IsHidden:], Shape=[Shape:], Length=[Length:], Width=[Width:], Height=[Height:], EnergyLabel=[EnergyLabel:], CurrentType=[CurrentType:], MaintenanceType=[MaintenanceType:]  WHERE ID=[ID:]";

            int result = this.ExecuteDBNonQuery(sqlStringLampData, parameters, true);

            // True only if exactly one row changed; an ID with no LampData row updates nothing and
            // returns false, which SaveLamp turns into a ReferenceNotFoundException.
            if (result == 1)
            {
                return true;
            }
            return false;
        }

        #endregion UpdateLampData

        #region GetLampTableWithoutStatusOrderBy

        /// <summary>
        /// Returns rows for lamp nodes that have a LampData link and a name entry, with columns
        /// LampNodeID, LampName and LampNumber. LampData with IsAbsolutePhotometry = 1 is left out,
        /// while NULL or any other value is kept. The name join is INNER, so unnamed lamps drop
        /// out; the number join is LEFT, so a lamp without a number shows a null LampNumber. Unlike
        /// GetLampList, no deleted-marker filtering is applied.
        /// </summary>
        public DataTable GetLampTableWithoutStatusOrderBy(bool transaction)
        {
            // The innermost subquery fixes node type 1, subtype 2 and table id 12; the name and
            // number subqueries select LanguageDependentInfoTypeID 0 and 1 respectively, both for
            // language id 0, so the result does not depend on any caller language.
            string sqlString = @"
                SELECT lampNode.ID AS LampNodeID, 
                    name.Content as LampName, num.Content as LampNumber

                FROM (((
                    SELECT Node.ID
                    FROM ((Node
    
                    INNER JOIN Link on link.ParentID = node.ID)
                    INNER JOIN TableName as tbl on link.ChildTableNameID = tbl.ID)
                    INNER JOIN LampData as ld on ld.ID = link.ChildID
                    WHERE node.NodeTypeID = 1 
                      AND node.NodeSubTypeID = 2
                      AND tbl.ID = 12
                      AND (ld.IsAbsolutePhotometry is null or ld.IsAbsolutePhotometry <> 1)
                ) as lampNode

                INNER JOIN (
                    SELECT link.ParentID AS ID, ldi.Content
                    FROM ((
                        SELECT *
                        FROM LanguageDependentInfo as info
                        WHERE info.LandenoDefined = 1 
                        AND info.LanguageDependentInfoTypeID = 0 
                        AND info.LanguageID = 0
                    ) as ldi
                    INNER JOIN LanguageDependentInfoLink as link ON
                        link.ChildID = ldi.ID)) as name ON
                    name.ID = lampNode.ID)

                LEFT JOIN (
                    SELECT link.ParentID AS ID, ldi.Content
                    FROM ((
                        SELECT *
                        FROM LanguageDependentInfo as info
                        WHERE info.LandenoDefined = 1 
                        AND info.LanguageDependentInfoTypeID = 1
                        AND info.LanguageID = 0
                    ) as ldi
                    INNER JOIN LanguageDependentInfoLink as link ON
                        link.ChildID = ldi.ID)) as num on
                    num.ID = lampNode.ID);";

            // The elapsed query time is written to the console on every call; the table itself is
            // returned as produced.
            var sw = System.Diagnostics.Stopwatch.StartNew();

            // All filter values are literals in the SQL text, so no parameter collection is
            // passed.
            var res = this.ExecuteDBQuery(sqlString, null, transaction);

            sw.Stop();
            Console.WriteLine("LampRepository::GetLampTableWithoutStatusOrderBy" + sw.ElapsedMilliseconds + "ms");
            return res;
        }


        #endregion GetLampTableWithoutStatusOrderBy

        #region DestroyLamp

        /// <summary>
        /// Removes a lamp outright: looks up the LampData linked from the node under table-name id
        /// 12, deletes that row, then has StructureRepository delete the node's links. Unlike
        /// DeleteLamp, nothing is marked; the LampData row is gone. All three statements take the
        /// transaction flag, so pass true to run them inside a transaction already opened by the
        /// caller.
        /// </summary>
        public void  DestroyLamp(int lampID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            // get the lampData
            DataTable table = this.ExecuteDBQuery(string.Format("SELECT ChildID FROM Link WHERE ParentID = {0} AND ChildTableNameID = 12;", lampID), null, transaction);

            // With no LampData link the delete is skipped, but the node links are still removed
            // below. If several links exist, only the first row's LampData is deleted.
            if (0 < table.Rows.Count)
            {
                // The integer ID is formatted straight into the DELETE text; being an int it can
                // only contribute digits and a minus sign.
                int lampDataID = Convert.ToInt32(table.Rows[0]["ChildID"]);

                // delete the lampData
                this.ExecuteDBNonQuery(string.Format("DELETE FROM LampData WHERE ID = {0}", lampDataID), null, transaction);
            }

            // update the Node
            strucRepo.DeleteNodeLinks(lampID, transaction);
        }

        #endregion DestroyLamp

        #region SaveLamp

        /// <summary>
        /// Persists a LampGeometry and returns its node ID, or -1 on failure. With newNode true it
        /// creates a fresh node even if lamp.ID points to an existing one and links every part onto
        /// it; with newNode false it keeps lamp.ID, revives or recreates the node if needed and
        /// replaces its links. Each branch runs in one transaction, and the nested calls that take
        /// a transaction flag pass true so they join it.
        /// </summary>
        public int SaveLamp(LampGeometry lamp, bool newNode)
        {
            // Collaborators are resolved per call; RepositoryStorage receives failure events
            // through OnOperationFailed.
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();
            SpectrumRepository specRepo = Locator.Resolve<SpectrumRepository>();
            GroupRepository groupRepo = Locator.Resolve<GroupRepository>();
            RepositoryStorage storage = Locator.Resolve<RepositoryStorage>();

            int lampNodeID = -1;

            // A null lamp returns -1 before any transaction starts, so nothing needs rolling back.
            if (lamp == null)
            {
                return -1;
            }

            // The UpdateGUID is assigned outside any transaction and stays on the object even when
            // the save later fails.
            if (string.IsNullOrEmpty(lamp.UpdateGUID))
            {
                lamp.UpdateGUID = Guid.NewGuid().ToString();
            }

            if (newNode)
            {
                // Keeps the incoming ID so the catch block can put it back on the lamp; during the
                // try, lamp.ID is overwritten with the new node's ID.
                int currentID = -1;
                // Calls that take a transaction flag pass true until EndTransaction, so a throw at
                // any later step undoes the node, links and rows created so far.
                this.BeginTransaction();
                try
                {
                    // Set Informations to a new Guid
                    foreach (Information info in lamp.Infos)
                    {
                        // Only the first Information that is landeno-defined and of the GUID type
                        // gets a new value. A new node must not carry the GUID of the lamp it was
                        // copied from.
                        if (info.LandenoDefined == 1 && info.InformationTypeID == (int)DefaultInformationTypeIds.GUID)
                        {
                            info.Content = Guid.NewGuid().ToString();
                            break;
                        }
                    }

                    currentID = lamp.ID;
                    // CreateNewNode returning -1 means no node was created; the bare Exception
                    // that follows lands in the catch with message code 0.
                    int newNodeID = strucRepo.CreateNewNode((int)NodeTypes.GeometryData, (int)NodeSubTypes.Lamp, string.Empty, true);
                    if (newNodeID == -1)
                    {
                        throw new Exception();
                    }

                    // From here on lamp.ID is the new node, and every link below hangs off it.
                    lamp.ID = newNodeID;
                    // Links the new node with node 3 as parent, using the same parent-first
                    // argument order as the other CreateLinkIfNotExists calls in this method.
                    strucRepo.CreateLinkIfNotExists(3, TableNames.Node, lamp.ID, TableNames.Node);

                    // create optional links
                    // lampType
                    if (lamp.LampTypeID != -1)
                    {
                        if (strucRepo.AssertNodeInDB(lamp.LampTypeID, (int)NodeTypes.DesignCategory, (int)NodeSubTypes.LampType, false, true) != DBA.NodeResult.Success)
                        {
                            throw new ReferenceNotFoundException("LampTypeNode check failed!");
                        }
                        strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lamp.LampTypeID, TableNames.Node);
                    }
                    // specrum
                    if (lamp.SpectrumRef != null)
                    {
                        // GetSpectrum returning an object with ID -1 means the referenced spectrum
                        // is not stored. It is then inserted only if it has a non -1 ID, a label,
                        // the ContentWl content type and non-empty content; otherwise
                        // ReferenceNotFoundException aborts the save.
                        if (specRepo.GetSpectrum(lamp.SpectrumRef.ID, true).ID == -1)
                        {
                            // this could happen if an external luminaire tries to save. if so the spectrum must be filled yust correctly and saved too
                            if (lamp.SpectrumRef.ID != -1 && !string.IsNullOrEmpty(lamp.SpectrumRef.Label) && lamp.SpectrumRef.Type == (int)DefaultSpectrumContentTypeIds.ContentWl && !string.IsNullOrEmpty(lamp.SpectrumRef.Content))
                            {
                                // spectrum save
                                if (!specRepo.SaveSpectrum(lamp.SpectrumRef, true))
                                {
                                    throw new ReferenceNotFoundException("Spectrum could not be saved.");
                                }
                                else
                                {
                                    // A successful late spectrum save is reported as a debug event
                                    // with message code 1, separate from the failure events sent
                                    // to RepositoryStorage.
                                    var e = new DBAEventArgs();
                                    e.MessageCode = 1;
                                    e.Message = "Spectrum saved during lamp creation!";
                                    e.MethodeName = "SaveLamp";
                                    e.ThrownException = null;
                                    this.OnOperationDebug(e);
                                }
                            }
                            else
                            {
                                throw new ReferenceNotFoundException("Spectrum not found.");
                            }
                        }
                        strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lamp.SpectrumRef.ID, TableNames.Spectrum);
                    }
                    // Groups
                    foreach (Group groupEntry in lamp.Groups)
                    {
                        if (groupEntry.LinkOnly)
                        {
                            strucRepo.CreateLinkIfNotExists(newNodeID, TableNames.Node, groupEntry.ID, TableNames.Node);
                        }
                        else
                        {
                            throw new Exception("Groups should not be saved while lamp is saved. Groups should be linked");
                        }
                    }
                    // LampMFs
                    if (lamp.LampMFs != null && lamp.LampMFs.Count > 0)
                    {
                        foreach (LampMF lampMF in lamp.LampMFs)
                        {
                            // The object's ID is overwritten with the lookup result, so any ID it
                            // arrived with is discarded.
                            lampMF.ID = this.CheckLampMFInDB(lampMF, true);
                            if (lampMF.ID == -1)
                            {
                                // lamp entry is not in database add it first
                                lampMF.ID = strucRepo.GetNextFreeId("LampMF", true);
                                if (this.SaveLampMF(lampMF) == true)
                                {
                                    strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
                                }
                            }
                            else
                            {
                                strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
                            }
                        }
                    }

                    // workaround for incremental ID creation
                    // the FileContent is now identified with its CheckSum, so we can set the ID to -1
                    lamp.Files.ForEach(file =>
                    {
                        // Null entries in the file list are skipped rather than throwing; the
                        // reset stays on the File objects even if the transaction later rolls
                        // back.
                        if (file != null)
                        {
                            file.ID = -1;
                        }
                    });

                    // Files
                    fileRepo.SaveFileList(lamp.ID, lamp.Files, true);

                    // Infos
                    foreach (Information info in lamp.Infos)
                    {
                        // An Information already stored is reused by linking its existing row;
                        // only unmatched ones get a new ID and a new row, so identical entries
                        // across lamps share one row.
                        int existingID = strucRepo.CheckInformationInDB(info, true);
                        if (existingID == -1)
                        {
                            int infoID = strucRepo.GetNextFreeId("Information", true);
                            info.ID = infoID;
                            strucRepo.SaveInformation(info);
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, info.ID, TableNames.Information);
                        }
                        else
                        { // is in database, so update the link
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, existingID, TableNames.Information);
                        }
                    }

                    // LanguageDependentInfo
                    foreach (LanguageDependentInformation ldInfo in lamp.LangDepInfos)
                    {
                        int existingID = strucRepo.CheckLanguageDependentInformationInDB(ldInfo, true);
                        if (existingID == -1)
                        {
                            // Same reuse-or-insert pattern as the Information loop; the link
                            // additionally carries ldInfo.TypeName.
                            int infoID = strucRepo.GetNextFreeId("LanguageDependentInfo", true);
                            ldInfo.ID = infoID;
                            strucRepo.SaveLanguageDependentInformation(ldInfo);
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, ldInfo.ID, TableNames.LDInfo, ldInfo.TypeName);
                        }
                        else
                        { // is in database, so update the link
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, existingID, TableNames.LDInfo, ldInfo.TypeName);
                        }
                    }

                    // lampData
                    lamp.LampData.ID = strucRepo.GetNextFreeId("LampData", true);
                    this.SaveLampData(lamp.LampData);
                    strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lamp.LampData.ID, TableNames.LampData);

                    // Commit happens before lampNodeID is set, so a throw from EndTransaction
                    // itself still leaves the result at -1 through the catch.
                    this.EndTransaction();
                    lampNodeID = lamp.ID;
                }
                catch (Exception ex)
                {
                    // Failures are reported, not rethrown: message code 2 for
                    // ReferenceNotFoundException, 0 for anything else, then rollback. Only lamp.ID
                    // is restored; IDs already written onto infos, LampMFs, files and LampData
                    // stay changed on the objects.
                    DBAEventArgs e = new DBAEventArgs();
                    e.MessageCode = 0;
                    if (ex is ReferenceNotFoundException)
                    {
                        e.MessageCode = 2;
                    }
                    e.Message = ex.Message;
                    e.ThrownException = ex;
                    e.MethodeName = "SaveLamp";
                    storage.OnOperationFailed(e);
                    this.RollBackTransaction();
                    lamp.ID = currentID;
                    lampNodeID = -1;
                }
            }// end of create new node
            else // update a exiting node
            {
                // A negative ID throws before any transaction opens; this throw sits outside the
                // try, so it reaches the caller instead of becoming a -1 result.
                if (lamp.ID < 0)
                {
                    throw new Exception("Update failed: Invalid node id " + lamp.ID.ToString());
                }

                this.BeginTransaction();
                try
                {
                    //check whether the node is deleted -> undelete
                    DBA.NodeResult result = strucRepo.AssertNodeInDB(lamp.ID, (int)NodeTypes.GeometryData, (int)NodeSubTypes.Lamp, true, true);
                    if (result == DBA.NodeResult.NodeMarkedDeleted)
                    {
                        // undelete node
                        bool ret = this.UndeleteLamp(lamp.ID, true);
                        if (!ret)
                        {
                            throw new Exception("LampNode is marked deleted, undelete failed!");
                        }
                    }
                    else if (result == DBA.NodeResult.NodeNotFound)
                    {
                        // Recreating with the caller's ID keeps that ID valid for the links
                        // written below and for the value returned.
                        string sqlString = @"INSERT INTO Node (ID, NodeTypeID, NodeSubTypeID) VALUES ([LampID:], [NodeTypeID:], [NodeSubTypeID:])";
                        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                        OleDatabaseCommandParameter parameterNodeID = new OleDatabaseCommandParameter("LampID", OleDbType.Integer, lamp.ID);
                        OleDatabaseCommandParameter parameterNodeTypeID = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.GeometryData);
                        OleDatabaseCommandParameter parameterNodeSubTypeID = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.Lamp);

                        parameters.Add(parameterNodeID);
                        parameters.Add(parameterNodeTypeID);
                        parameters.Add(parameterNodeSubTypeID);
                        if (this.ExecuteDBNonQuery(sqlString, parameters, true) != 1)
                        {
                            throw new Exception();
                        }

                        var e = new DBAEventArgs();
                        e.MessageCode = 1;
                        e.Message = "LampNode recreated";
                        e.MethodeName = "SaveLamp";
                        e.ThrownException = null;
                        this.OnOperationDebug(e);
                    }
                    else if (result != DBA.NodeResult.Success)
                    {
                        throw new ReferenceNotFoundException("Lamp node check failed!");
                    }

                    // delete optional links

                    // Spectrum
                    strucRepo.DeleteLinkByChildType(lamp.ID, 10, true);
                    if (lamp.SpectrumRef != null)
                    {
                        if (specRepo.GetSpectrum(lamp.SpectrumRef.ID, true).ID == -1)
                        {
                            // this could happen if an external luminaire tries to save. if so the spectrum must be filled yust correctly and saved too
                            if (lamp.SpectrumRef.ID != -1 && !string.IsNullOrEmpty(lamp.SpectrumRef.Label) && lamp.SpectrumRef.Type == (int)DefaultSpectrumContentTypeIds.ContentWl && !string.IsNullOrEmpty(lamp.SpectrumRef.Content))
                            {
                                // spectrum save
                                if (!specRepo.SaveSpectrum(lamp.SpectrumRef, true))
                                {
                                    throw new ReferenceNotFoundException("Spectrum could not be saved.");
                                }
                                else
                                {
                                    var e = new DBAEventArgs();
                                    e.MessageCode = 1;
                                    e.Message = "Spectrum saved during lamp creation!";
                                    e.MethodeName = "SaveLamp";
                                    e.ThrownException = null;
                                    this.OnOperationDebug(e);
                                }
                            }
                            else
                            {
                                throw new ReferenceNotFoundException("Spectrum not found.");
                            }
                        }
                        strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lamp.SpectrumRef.ID, TableNames.Spectrum);
                    }
                    // LampMFs
                    // be removed in NodeLink without deleting in LampMF if LampMF ID is not connected to any other parent
                    strucRepo.DeleteLinkByChildType(lamp.ID, 19, true);
                    if (lamp.LampMFs != null && lamp.LampMFs.Count > 0)
                    {
                        foreach (LampMF lampMF in lamp.LampMFs)
                        {
                            lampMF.ID = this.CheckLampMFInDB(lampMF, true);
                            if (lampMF.ID == -1)
                            {
                                // lamp entry is not in database add it first
                                lampMF.ID = strucRepo.GetNextFreeId("LampMF", true);
                                if (this.SaveLampMF(lampMF) == true)
                                {
                                    strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
                                }
                            }
                            else
                            {
                                strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
                            }
                        }
                    }

                    // Lamp - parent node - is allowed to be null
                    strucRepo.DeleteNodeLinkByChildNodeType(lamp.ID, (int)NodeTypes.DesignCategory, (int)NodeSubTypes.LampType, true);
                    if (lamp.LampTypeID != -1)
                    {
                        if (strucRepo.AssertNodeInDB(lamp.LampTypeID, (int)NodeTypes.DesignCategory, (int)NodeSubTypes.LampType, false, true) != DBA.NodeResult.Success)
                        {
                            throw new ReferenceNotFoundException("LampTypeNode check failed!");
                        }
                        strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lamp.LampTypeID, TableNames.Node);
                    }

                    // Files
                    fileRepo.SaveFileList(lamp.ID, lamp.Files, true);

                    // Informations
                    strucRepo.DeleteAllInfoLinks(lamp.ID, true);
                    foreach (Information info in lamp.Infos)
                    {
                        int existingID = strucRepo.CheckInformationInDB(info, true);
                        if (existingID == -1)
                        {
                            int infoID = strucRepo.GetNextFreeId("Information", true);
                            info.ID = infoID;
                            strucRepo.SaveInformation(info);
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, info.ID, TableNames.Information);
                        }
                        else
                        { // is in database, so update the link
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, existingID, TableNames.Information);
                        }
                    }

                    // LanguageDependentInfo
                    strucRepo.DeleteAllLangDepInfoLinks(lamp.ID, true);
                    foreach (LanguageDependentInformation ldInfo in lamp.LangDepInfos)
                    {
                        int existingID = strucRepo.CheckLanguageDependentInformationInDB(ldInfo, true);
                        if (existingID == -1)
                        {
                            int infoID = strucRepo.GetNextFreeId("LanguageDependentInfo", true);
                            ldInfo.ID = infoID;
                            strucRepo.SaveLanguageDependentInformation(ldInfo);
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, ldInfo.ID, TableNames.LDInfo, ldInfo.TypeName);
                        }
                        else
                        { // is in database, so update the link
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, existingID, TableNames.LDInfo, ldInfo.TypeName);
                        }
                    }
                    // Groups
                    groupRepo.DeleteAllGroupLinks(lamp.ID, true);
                    foreach (Group groupEntry in lamp.Groups)
                    {
                        if (groupEntry.LinkOnly)
                        {
                            strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, groupEntry.ID, TableNames.Node);
                        }
                        else
                        {
                            throw new Exception("Groups should not be saved while lamp is saved. Groups should be linked");
                        }
                    }

                    //save the LampData
                    {
                        // The ID before the update is kept so a copy made by UpdateLampData can be
                        // detected afterwards.
                        int oldLampDataID = lamp.LampData.ID;
                        bool result1 = this.UpdateLampData(lamp.LampData);
                        // A false result ends in ReferenceNotFoundException, so the update is
                        // rolled back and -1 returned.
                        if (!result1)
                        {
                            if (lamp.LampData != null && lamp.LampData.ID != -1)
                            {
                                this.SaveLampData(lamp.LampData);
                            }
                            throw new ReferenceNotFoundException("LampData not found!");
                        }

                        // if the lampData ID is changed
                        if (lamp.LampData.ID != oldLampDataID)
                        {
                            // delete the previous link
                            strucRepo.DeleteLink(lamp.ID, TableNames.Node, oldLampDataID, TableNames.LampData, true);
                        }


                        // Called whether or not the ID changed, so an unchanged ID relies on
                        // CreateLinkIfNotExists leaving the existing link in place.
                        strucRepo.CreateLinkIfNotExists(lamp.ID, TableNames.Node, lamp.LampData.ID, TableNames.LampData);

                        this.EndTransaction();
                        lampNodeID = lamp.ID;
                    }
                }
                catch (Exception ex)
                {
                    // Same reporting as the new-node branch; lamp.ID was never changed in this
                    // branch, so nothing is restored on the object.
                    DBAEventArgs e = new DBAEventArgs();
                    e.MessageCode = 0;
                    if (ex is ReferenceNotFoundException)
                    {
                        e.MessageCode = 2;
                    }
                    e.Message = ex.Message;
                    e.ThrownException = ex;
                    e.MethodeName = "SaveLamp";
                    storage.OnOperationFailed(e);
                    this.RollBackTransaction();
                    lampNodeID = -1;
                }
            } // end of update existing
            return lampNodeID;
        }
        #endregion SaveLamp

        #region GetLampPhotometryFileNodeID

        /// <summary>
        /// Returns the node ID of the first child reached through NodeLink that has the FileData
        /// type and Ldt subtype, or -1 when the lamp has none.
        /// </summary>
        public int GetLampPhotometryFileNodeID(int lampNodeID, bool transaction)
        {
            // create parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterLampNodeID = new OleDatabaseCommandParameter("LampNodeID", OleDbType.Integer, lampNodeID);
            OleDatabaseCommandParameter parameterNodeTypeID = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.FileData);
            OleDatabaseCommandParameter parameterNodeSubTypeID = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.Ldt);

            parameters.Add(parameterLampNodeID);
            parameters.Add(parameterNodeTypeID);
            parameters.Add(parameterNodeSubTypeID);

            // create sql query string
            string sqlString = @"SELECT FileNode.ID AS FileNodeID
            FROM (Node INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID) INNER JOIN Node AS FileNode ON NodeLink.ChildID = FileNode.ID
            WHERE (((Node.ID)=[LampNodeID:]) AND ((FileNode.NodeTypeID)=[NodeTypeID:]) AND ((FileNode.NodeSubTypeID)=[NodeSubTypeID:]))";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            if (table.Rows.Count > 0)
            {
                return Convert.ToInt32(table.Rows[0]["FileNodeID"]);
            }
            return -1;
        }

        #endregion GetLampPhotometryFileNodeID

        #region DeleteLamp

        /// <summary>
        /// Marks a lamp as deleted by linking it to the StatusFlags Information whose content is
        /// "0", creating that Information the first time. With removeLinks true it also deletes
        /// every NodeLink row that has the lamp as child, detaching it from all parents. The
        /// transaction flag only decides whether this method begins and ends a transaction itself;
        /// the inner calls that take a flag pass true. Returns false after any exception.
        /// </summary>
        public bool DeleteLamp(int nodeID, bool removeLinks, bool transaction = true)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            if (transaction)
            {
                this.BeginTransaction();
            }
            try
            {
                Information info = new Information();
                // The marker content is the string "0"; GetLampList and GetDeletedLampList compare
                // Information content against the same string.
                info.Content = 0.ToString();
                info.LandenoDefined = 1;
                info.InformationTypeID = (int)DefaultInformationTypeIds.StatusFlags;

                // A marker found in the database is reused, so all marked lamps link to one shared
                // Information row; a new one is saved only when none exists yet.
                int id = strucRepo.CheckInformationInDB(info, true);
                info.ID = id;
                if (id == -1)
                {
                    info.ID = strucRepo.GetNextFreeId("Information", true);
                    strucRepo.SaveInformation(info);
                }

                strucRepo.CreateLinkIfNotExists(nodeID,TableNames.Node, info.ID, TableNames.Information);

                if (removeLinks)
                {
                    // Deleting by ChildID removes the lamp from every parent at once, while links
                    // where it is the parent are kept.
                    string sqlString = @"DELETE FROM NodeLink WHERE ChildID=[ChildID:]";
                    OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    OleDatabaseCommandParameter paramChildID = new OleDatabaseCommandParameter("ChildID", OleDbType.Integer, nodeID);
                    parameters.Add(paramChildID);

                    this.ExecuteDBNonQuery(sqlString, parameters, true);
                }

                if (transaction)
                {
                    this.EndTransaction();
                }
                return true;
            }
            catch (Exception e)
            {
                // The exception is written to the console and swallowed; rollback only happens if
                // this call opened the transaction.
                Console.WriteLine(e.TargetSite + ": " + e.Message);
                if (transaction)
                {
                    this.RollBackTransaction();
                }
                return false;
            }
        }

        #endregion DeleteLamp

        #region UndeleteLamp

        /// <summary>
        /// Opens its own transaction, finds the shared StatusFlags "0" Information and removes only
        /// this node's link to it. The Information row stays because other marked lamps may still
        /// link it. Returns false and rolls back on any exception.
        /// </summary>
        public bool UndeleteLamp(int nodeID)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            this.BeginTransaction();
            try
            {
                Information info = new Information();
                info.Content = 0.ToString();
                info.LandenoDefined = 1;
                info.InformationTypeID = (int)DefaultInformationTypeIds.StatusFlags;

                int id = strucRepo.CheckInformationInDB(info, true);
                strucRepo.DeleteLink(nodeID, id, TableNames.Information, true);

                this.EndTransaction();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.TargetSite + ": " + e.Message);
                this.RollBackTransaction();
                return false;
            }
        }

        #endregion UndeleteLamp

        #region UndeleteLamp

        /// <summary>
        /// Variant for callers that already hold a transaction, such as SaveLamp: it performs the
        /// same unlink but neither begins, commits nor rolls back, and turns any exception into
        /// false.
        /// </summary>
        public bool UndeleteLamp(int nodeID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            try
            {
                Information info = new Information();
                info.Content = 0.ToString();
                info.LandenoDefined = 1;
                info.InformationTypeID = (int)DefaultInformationTypeIds.StatusFlags;

                // Builds the same marker description as DeleteLamp so that CheckInformationInDB
                // resolves to the same shared row.
                int id = strucRepo.CheckInformationInDB(info, transaction);
                strucRepo.DeleteLink(nodeID, id, TableNames.Information, transaction);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion UndeleteLamp

        #region DeleteLampMF

        /// <summary>
        /// Deletes LampMF rows by ID in a single statement; an empty list issues no statement at
        /// all.
        /// </summary>
        public void DeleteLampMF(List<int> lampMFIDs, bool transaction)
        {
            if (lampMFIDs.Count > 0)
            {
                string listOfIDs = string.Empty;

                foreach (int id in lampMFIDs)
                {
                    // Example: IDs 4, 9 and 15 build "4,9,15," and the trailing comma is trimmed
                    // before the text goes into IN (...). Integers format to digits and a minus
                    // sign only, so the concatenated text contains no quotes.
                    listOfIDs = listOfIDs + id.ToString() + ",";
                }
                listOfIDs = listOfIDs.TrimEnd(new char[] { ',' });

                if (listOfIDs == string.Empty)
                {
                    return;
                }

                string sqlString = "DELETE FROM LampMF WHERE ID In (" + listOfIDs + ")";
                this.ExecuteDBNonQuery(sqlString, null, transaction);
            }
        }

        #endregion DeleteLampMF

        #region GetEquipmentLamps

        /// <summary>
        /// Collects lamps around an equipment node: for each node GetTopNodes returns, it scans
        /// that node's sub-nodes, loading lamp nodes directly and looking one level further into
        /// sub-nodes of Equipment type. Lamps are loaded with language id 0 through the
        /// file-content cache. A lamp reached through several paths is added once per path.
        /// </summary>
        public IList<LampGeometry> GetEquipmentLamps(int equipmentId, bool useTransaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            List<LampGeometry> lamps = new List<LampGeometry>();

            List<Node> topNodes = strucRepo.GetTopNodes(equipmentId, useTransaction);
            foreach (Node topNode in topNodes)
            {
                List<Node> subNodes = strucRepo.GetSubNodes(topNode.Id, useTransaction);
                foreach (Node subNode in subNodes)
                {
                    if (subNode.Type == NodeTypes.GeometryData && subNode.SubType == NodeSubTypes.Lamp)
                    {
                        // GetLampUsingFileCache restores the cache flag afterwards, so the
                        // caller's setting survives the loop.
                        LampGeometry lamp = this.GetLampUsingFileCache(subNode.Id, 0, useTransaction);
                        lamps.Add(lamp);
                    }
                    else if (subNode.Type == NodeTypes.Equipment)
                    {
                        // Only one extra level is examined below an Equipment sub-node; deeper
                        // nesting is not searched here, unlike SearchLampNodes.
                        List<Node> geoNodes = strucRepo.GetSubNodes(subNode.Id, useTransaction);

                        foreach (Node geoNode in geoNodes)
                        {
                            if (geoNode.Type == NodeTypes.GeometryData && geoNode.SubType == NodeSubTypes.Lamp)
                            {
                                LampGeometry lamp = this.GetLampUsingFileCache(geoNode.Id, 0, useTransaction);
                                lamps.Add(lamp);
                            }
                        }
                    }
                }
            }
            return lamps;
        }

        #endregion GetEquipmentLamps

        #region GetLampPhotometry

        /// <summary>
        /// Loads the photometry file of a lamp: lamp node, then a FileData/Ldt child via NodeLink,
        /// then that file node's Link rows of table id 26 to FileName and on to FileContent. Only
        /// the first row is used; with none, null is returned. The file node's Information and
        /// language-dependent entries are loaded as well.
        /// </summary>
        public File GetLampPhotometry(int lampNodeID, int langID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            // create parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterNodeTypeID = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.FileData);
            OleDatabaseCommandParameter parameterNodeSubTypeID = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.Ldt);
            OleDatabaseCommandParameter parameterLampNodeID = new OleDatabaseCommandParameter("LampNodeID", OleDbType.Integer, lampNodeID);
            OleDatabaseCommandParameter TableNameID = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, 26 /* FileContent */);
            parameters.Add(parameterNodeTypeID);
            parameters.Add(parameterNodeSubTypeID);
            parameters.Add(parameterLampNodeID);
            parameters.Add(TableNameID);

            // create sql query string
            string sqlString = @"SELECT FileNode.ID AS FileNodeID, FileName.ID AS FileNameID, FileName.Label, FileContent.ID AS FileContentID, FileContent.BinaryContent, FileContent.CheckSum
            FROM (Node INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID) INNER JOIN (((Node AS FileNode INNER JOIN Link ON FileNode.ID = Link.ParentID) INNER JOIN FileName ON Link.ChildID = FileName.ID) INNER JOIN FileContent ON FileName.FileContentID = FileContent.ID) ON NodeLink.ChildID = FileNode.ID
            WHERE (((FileNode.NodeTypeID)=[NodeTypeID:]) AND ((FileNode.NodeSubTypeID)=[NodeSubTypeID:]) AND ((Node.ID)=[LampNodeID:]) AND ((Link.ChildTableNameID)=[TableNameID:]))"; 

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            File photometryFile = null;

            if (table.Rows.Count > 0)
            {
                int fileNodeID = Convert.ToInt32(table.Rows[0]["FileNodeID"]);
                int fileNameID = Convert.ToInt32(table.Rows[0]["FileNameID"]);
                int fileContentID = Convert.ToInt32(table.Rows[0]["FileContentID"]);
                // These columns are cast directly, so a matched row is expected to carry binary
                // content, a checksum and a label.
                byte[] binaryContent = (byte[])table.Rows[0]["BinaryContent"];
                string checkSum = (string)table.Rows[0]["CheckSum"];
                string fileLabel = (string)table.Rows[0]["Label"];

                photometryFile = new File(binaryContent);
                photometryFile.Checksum = checkSum;
                photometryFile.FileNameID = fileNameID;
                photometryFile.FileContentID = fileContentID;
                photometryFile.ID = fileNodeID;
                photometryFile.FileName = fileLabel;
                photometryFile.NodeType = (int)NodeTypes.FileData;
                photometryFile.NodeSubType = (int)NodeSubTypes.Ldt;
                // The Infos and LangDepInfos come from the file node, not the lamp node, and the
                // language-dependent ones are filtered to langID.
                photometryFile.Infos = strucRepo.GetInformationList(fileNodeID, transaction);
                photometryFile.LangDepInfos = strucRepo.GetLanguageDependentInformationList(fileNodeID, langID, transaction);
            }
            return photometryFile;
        }

        #endregion GetLampPhotometry

        #region GetLampData

        /// <summary>
        /// Reads the LampData row linked from the node under table-name id 12 into a LampDataObj,
        /// or returns null if the node has no such link. Columns up to Socket are converted or cast
        /// directly; from IsAbsolutePhotometry onward each column is checked for DBNull and given a
        /// default.
        /// </summary>
        public LampDataObj GetLampData(int nodeID, bool transaction)
        {
            LampDataObj result = null;

            // create parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterNodeID = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter parameterLampDataTableNameID = new OleDatabaseCommandParameter("TableName", OleDbType.Integer, 12);
            parameters.Add(parameterNodeID);
            parameters.Add(parameterLampDataTableNameID);

            // create sql query string
            string sqlString = @"SELECT LampData.ID, LampData.Load, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.Manufacturer, LampData.ILCOS, LampData.Voltage, LampData.Socket, LampData.ControlGearType, LampData.IsAbsolutePhotometry,
            LampData.Efficacy, LampData.IntegratedBallast, LampData.ZVEI, LampData.UtilityFrequency, LampData.RequiredBallast, LampData.BeamAngle, 
            LampData.ColorTemp, LampData.IsHidden, LampData.Shape, LampData.Length,
            LampData.Width, LampData.Height, LampData.EnergyLabel, LampData.CurrentType, LampData.MaintenanceType
            FROM (LampData INNER JOIN Link ON LampData.ID = Link.ChildID) INNER JOIN Node ON Link.ParentID = Node.ID
            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[TableName:]";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            if (table.Rows.Count > 0)
            {
                // Workaround for retrieved data while transaction which obtains schanged DBNull matching:
                int id = Convert.ToInt32(table.Rows[0]["ID"]);

                double load = Convert.ToDouble(table.Rows[0]["Load"]);
                double flux = Convert.ToDouble(table.Rows[0]["Flux"]);
                int colorIndex = Convert.ToInt32(table.Rows[0]["ColorIndex"]);
                Double correctionFactor = Convert.ToDouble(table.Rows[0]["CorrectionFactor"]);
                Double lifeTime = Convert.ToInt32(table.Rows[0]["LifeTime"]);
                int cieLampTypeID = Convert.ToInt32(table.Rows[0]["CIELampTypeID"]);
                string manufacturer = (string)table.Rows[0]["Manufacturer"];
                string iLCOS = (string)table.Rows[0]["ILCOS"];
                double voltage = Convert.ToDouble(table.Rows[0]["Voltage"]);
                string socketType = (string)table.Rows[0]["Socket"];

                // NULL reads as false and only the value 1 as true; a stored 2, for example,
                // yields false.
                bool isAbsolutePhotometry = (table.Rows[0]["IsAbsolutePhotometry"].GetType() != typeof(DBNull)) ? System.Convert.ToInt32(table.Rows[0]["IsAbsolutePhotometry"]) == 1 : false;

                double efficacy = 0;
                if (table.Rows[0]["Efficacy"] != DBNull.Value)
                {
                    efficacy = (double)Convert.ToDouble(table.Rows[0]["Efficacy"]);
                }

                int integratedBallast = 0;
                if (table.Rows[0]["IntegratedBallast"] != DBNull.Value)
                {
                    integratedBallast = Convert.ToInt32(table.Rows[0]["IntegratedBallast"]);
                }

                string zvei = string.Empty;
                if (table.Rows[0]["ZVEI"] != DBNull.Value)
                {
                    zvei = (string)table.Rows[0]["ZVEI"];
                }

                // UtilityFrequency defaults to the text "0.0" when NULL, unlike the other string
                // columns here, which default to an empty string.
                string utilityFrequency = "0.0";
                if (table.Rows[0]["UtilityFrequency"] != DBNull.Value)
                {
                    utilityFrequency = (string)table.Rows[0]["UtilityFrequency"];
                }

                int requiredBallast = 0;
                if (table.Rows[0]["RequiredBallast"] != DBNull.Value)
                {
                    requiredBallast = Convert.ToInt32(table.Rows[0]["RequiredBallast"]);
                }

                double beamAngle = 0;
                if (table.Rows[0]["BeamAngle"] != DBNull.Value)
                {
                    beamAngle = (double)Convert.ToDouble(table.Rows[0]["BeamAngle"]);
                }

                string colorTemperature = string.Empty;
                if (table.Rows[0]["ColorTemp"] != DBNull.Value)
                {
                    colorTemperature = (string)table.Rows[0]["ColorTemp"];
                }

                bool isHidden = false;
                if (table.Rows[0]["IsHidden"] != DBNull.Value)
                {
                    isHidden = Convert.ToBoolean(table.Rows[0]["IsHidden"]);
                }

                int shape = 0;
                if (table.Rows[0]["Shape"] != DBNull.Value)
                {
                    shape = Convert.ToInt32(table.Rows[0]["Shape"]);
                }

                double length = 0;
                if (table.Rows[0]["Length"] != DBNull.Value)
                {
                    length = (double)Convert.ToDouble(table.Rows[0]["Length"]);
                }

                double width = 0;
                if (table.Rows[0]["Width"] != DBNull.Value)
                {
                    width = (double)Convert.ToDouble(table.Rows[0]["Width"]);
                }

                double height = 0;
                if (table.Rows[0]["Height"] != DBNull.Value)
                {
                    height = (double)Convert.ToDouble(table.Rows[0]["Height"]);
                }

                string energyLabel = string.Empty;
                if (table.Rows[0]["EnergyLabel"] != DBNull.Value)
                {
                    energyLabel = (string)table.Rows[0]["EnergyLabel"];
                }

                int currentType = 0;
                if (table.Rows[0]["CurrentType"] != DBNull.Value)
                {
                    currentType = Convert.ToInt32(table.Rows[0]["CurrentType"]);
                }

                int maintenanceType = 0;
                if (table.Rows[0]["MaintenanceType"] != DBNull.Value)
                {
                    maintenanceType = Convert.ToInt32(table.Rows[0]["MaintenanceType"]);
                }


                // The object is built only after every column has been read, so a failing
                // conversion throws before any object exists.
                result = new LampDataObj();
                result.ID = id;
                result.Power = load;
                result.Flux = flux;
                result.ColorIndex = colorIndex;
                result.CorrectionFactor = correctionFactor;
                result.LifeTime = lifeTime;
                result.CIELampType = cieLampTypeID;
                result.Manufacturer = manufacturer;
                result.ILCOS = iLCOS;
                result.Voltage = voltage;
                result.SocketType = socketType;
                result.IsAbsolutePhotometry = isAbsolutePhotometry;
                result.Efficacy = efficacy;
                result.IntegratedBallast = integratedBallast;
                result.Zvei = zvei;
                result.UtilityFrequency = utilityFrequency;
                result.RequiredBallast = requiredBallast;
                result.BeamAngle = beamAngle;
                result.ColorTemperature = colorTemperature;
                result.IsHidden = isHidden;
                result.Shape = shape;
                result.Length = length;
                result.Width = width;
                result.Height = height;
                result.EnergyLabel = energyLabel;
                result.CurrentType = currentType;
                result.MaintenanceType = maintenanceType;

                // ControlGearType not yet available at ralnerenDB !!! but already ZVEI what is the same thing
            }
            return result;
        }

        #endregion GetLampData

        #region GetLamp

        /// <summary>
        /// Assembles a LampGeometry from several repositories: node type and subtype, spectrum,
        /// Information lists, lamp type, LampData, LampMFs and geometry modifications, then groups
        /// and files as RepositoryStorage allows. No exception is caught here. LampData is null
        /// when the node has no LampData link.
        /// </summary>
        public LampGeometry GetLamp(int nodeID, int langID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();
            FileRepository fileRepo = Locator.Resolve<FileRepository>();
            SpectrumRepository specRepo = Locator.Resolve<SpectrumRepository>();
            GroupRepository groupRepo = Locator.Resolve<GroupRepository>();
            GeometryRepository geoRepo = Locator.Resolve<GeometryRepository>();
            DesignCategoryRepository desCatRepo = Locator.Resolve<DesignCategoryRepository>();
            RepositoryStorage storage = Locator.Resolve<RepositoryStorage>();

            // create object
            LampGeometry lamp = new LampGeometry();

            // fill with information
            // nodeID
            lamp.ID = nodeID;

            // type and subtype
            lamp.NodeType = strucRepo.GetNodeTypeId(nodeID, transaction);
            lamp.NodeSubType = strucRepo.GetNodeSubTypeId(nodeID, transaction);

            // spectrum
            lamp.SpectrumRef = specRepo.GetSpectrumByNodeId(nodeID, transaction);

            // infos
           
            lamp.Infos = strucRepo.GetInformationList(nodeID, transaction);
            // Only the language-dependent entries depend on langID; every other part is read
            // without a language.
            lamp.LangDepInfos = strucRepo.GetLanguageDependentInformationList(nodeID, langID, transaction);

            // lampTypeID
            lamp.LampTypeID = desCatRepo.GetLampTypeID(nodeID, transaction);

            lamp.LampData = this.GetLampData(nodeID, transaction);
            lamp.LampMFs = this.GetLampMFList(nodeID, transaction);

            // geo mods
            geoRepo.GetGeometryModificationList(lamp, transaction);

            // Groups and files
            if (storage.ForUldUsageOnly)
            {
                lamp.Groups = new List<Group>();
                lamp.Files = new List<File>();
            }
            else if (storage.WithoutGroups)
            {
                lamp.Groups = new List<Group>();
                lamp.Files = fileRepo.GetFileList(lamp.ID, transaction);
            }
            else
            {
                lamp.Groups = groupRepo.GetNodeGroupList(nodeID, langID, transaction);
                lamp.Files = fileRepo.GetFileList(lamp.ID, transaction);
            }

            return lamp;
        }

        #endregion GetLamp

        #region GetLampWithoutGroups

        /// <summary>
        /// Sets both UseFileContentCache and WithoutGroups for one GetLamp call, then sets both
        /// back to false in finally, even when an exception occurred. They are reset to false
        /// rather than to their earlier values, so a caller that had either flag on finds it off
        /// afterward.
        /// </summary>
        public LampGeometry GetLampWithoutGroups(int nodeID, int langID, bool transaction)
        {
            RepositoryStorage storage = Locator.Resolve<RepositoryStorage>();

            try
            {
                storage.UseFileContentCache = true;
                storage.WithoutGroups = true;
                // The inner call saves and restores UseFileContentCache itself; since it was set
                // to true just before, it restores true, and the finally block then clears it.
                return this.GetLampUsingFileCache(nodeID, langID, transaction);
            }
            finally
            {
                storage.UseFileContentCache = false;
                storage.WithoutGroups = false;
            }
        }

        #endregion GetLampWithoutGroups

        #region GetLampUsingFileCache

        /// <summary>
        /// Turns on UseFileContentCache for one GetLamp call and puts the previous value back
        /// afterward, so repeated or nested calls keep the caller's setting.
        /// </summary>
        public LampGeometry GetLampUsingFileCache(int nodeID, int langID, bool transaction)
        {
            RepositoryStorage storage = Locator.Resolve<RepositoryStorage>();

            bool oldValue = storage.UseFileContentCache;
            storage.UseFileContentCache = true;
            LampGeometry retVal = this.GetLamp(nodeID, langID, transaction);
            storage.UseFileContentCache = oldValue;
            return retVal;
        }

        #endregion GetLampUsingFileCache

        #region GetLampMFList

        /// <summary>
        /// Reads the IDs of LampMF rows linked from the node under table-name id 19, then loads
        /// each one with a separate GetLampMF query. Order follows the Link query, which has no
        /// ORDER BY. A link whose LampMF row is missing adds a null entry.
        /// </summary>
        public List<LampMF> GetLampMFList(int parentID, bool transaction)
        {
            List<LampMF> result = new List<LampMF>();
            int nodeID = parentID;

            // create parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterNodeID = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter parameterLampMFTableNameID = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, 19);
            parameters.Add(parameterNodeID);
            parameters.Add(parameterLampMFTableNameID);

            // create sql query string
            string sqlString = @"SELECT Link.ChildID
            FROM Link
            WHERE Link.ParentID=[NodeID:] AND Link.ChildTableNameID=[TableNameID:]";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            int numberOfRows = table.Rows.Count;

            for (int row = 0; row < numberOfRows; row++)
            {
                int lampMFID = Convert.ToInt32(table.Rows[row]["ChildID"]);
                // get the lampMF
                // lampMF data getter
                LampMF lampMF = this.GetLampMF(lampMFID, transaction);
                result.Add(lampMF);
            }
            return result;
        }

        #endregion GetLampMFList

        #region GetPhotoData

        /// <summary>
        /// Loads the PhotometryData row linked from the node under table-name id 9, or returns null
        /// when there is none. Only the first row is read; Emergency and LampCanOverridePhotometry
        /// are unboxed straight to bool, the other columns converted.
        /// </summary>
        public PhotometryData GetPhotoData(int nodeID, bool transaction)
        {
            PhotometryData result = null;
            // create parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterNodeID = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, nodeID);
            OleDatabaseCommandParameter parameterPhotometryDataTableNameID = new OleDatabaseCommandParameter("PhotometryDataTableNameID", OleDbType.Integer, 9);
            parameters.Add(parameterNodeID);
            parameters.Add(parameterPhotometryDataTableNameID);

            // create sql query string
            string sqlString = @"SELECT PhotometryData.ID, PhotometryData.PosX, PhotometryData.PosY, PhotometryData.PosZ, PhotometryData.RotX, PhotometryData.RotY, PhotometryData.RotZ, PhotometryData.LumDistTypeID, PhotometryData.DimValue, PhotometryData.Emergency, PhotometryData.CIELightEmittingObjTypeID, PhotometryData.ParasiticPower, PhotometryData.FluxCorrectionFactor, PhotometryData.LampCanOverridePhotometry, PhotometryData.LampUpdateFlag, PhotometryData.LDTInsertionSide
            FROM (Node INNER JOIN Link ON (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID) AND (Node.ID = Link.ParentID)) INNER JOIN PhotometryData ON Link.ChildID = PhotometryData.ID
            WHERE Node.ID=[NodeID:] AND Link.ChildTableNameID=[PhotometryDataTableNameID:]";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            if (table.Rows.Count > 0)
            {
                result = new PhotometryData();
                result.ID = Convert.ToInt32(table.Rows[0]["ID"]);
                result.PosX = Convert.ToDouble(table.Rows[0]["PosX"]);
                result.PosY = Convert.ToDouble(table.Rows[0]["PosY"]);
                result.PosZ = Convert.ToDouble(table.Rows[0]["PosZ"]);
                result.RotX = Convert.ToDouble(table.Rows[0]["RotX"]);
                result.RotY = Convert.ToDouble(table.Rows[0]["RotY"]);
                result.RotZ = Convert.ToDouble(table.Rows[0]["RotZ"]);
                result.LumDistType = Convert.ToInt32(table.Rows[0]["LumDistTypeID"]);
                result.DimValue = Convert.ToDouble(table.Rows[0]["DimValue"]);
                result.Emergency = (bool)table.Rows[0]["Emergency"];
                result.CIELightEmittingObjTypeID = Convert.ToInt32(table.Rows[0]["CIELightEmittingObjTypeID"]);
                result.ParasiticPower = Convert.ToDouble(table.Rows[0]["ParasiticPower"]);
                result.FluxCorrectionFactor = Convert.ToDouble(table.Rows[0]["FluxCorrectionFactor"]);
                result.LampCanOverridePhotometry = (bool)table.Rows[0]["LampCanOverridePhotometry"];
                result.LampUpdateFlag = Convert.ToInt32(table.Rows[0]["LampUpdateFlag"]);
                result.LDTInsertionSide = Convert.ToInt32(table.Rows[0]["LDTInsertionSide"]);
            }
            return result;
        }

        #endregion GetPhotoData

        #region GetLampMF

        /// <summary>
        /// Loads one LampMF by its primary key, returning null when no row exists; the ID on the
        /// result is taken from the argument, not the row.
        /// </summary>
        public LampMF GetLampMF(int lampMFID, bool transaction)
        {
            LampMF result = null;

            // create parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parameterID = new OleDatabaseCommandParameter("ID", OleDbType.Integer, lampMFID);
            parameters.Add(parameterID);

            // create sql query string
            string sqlString = @"SELECT ID, BurningTime, LumenMaintenanceFactor, SurvivalFactor
            FROM LampMF WHERE ID = [ID:]";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            if (table.Rows.Count > 0)
            {
                result = new LampMF();
                result.ID = lampMFID;
                result.BurningTime = Convert.ToDouble(table.Rows[0]["BurningTime"]);
                result.LumenMaintenanceFactor = Convert.ToDouble(table.Rows[0]["LumenMaintenanceFactor"]);
                result.SurvivalFactor = Convert.ToDouble(table.Rows[0]["SurvivalFactor"]);
            }
            return result;
        }

        #endregion GetLampMF

        #region GetLampTypeList

        /// <summary>
        /// Builds the choice list of lamp types in one language. The first entry is a placeholder
        /// with Content "NotAssigned", ID -1 and Tag -1, matching the LampTypeID -1 that SaveLamp
        /// treats as no type. Each following entry has the TypeName LanguageDependentInfo ID as ID,
        /// its trimmed content, and the lamp-type node ID as Tag. Example: two lamp types named in
        /// langID give three entries.
        /// </summary>
        public List<LanguageDependentInformation> GetLampTypeList(int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterNodeType = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)StructureEnums.NodeTypes.DesignCategory);
            OleDatabaseCommandParameter parameterNodeSubTypeID = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)StructureEnums.NodeSubTypes.LampType);
            OleDatabaseCommandParameter parameterLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            OleDatabaseCommandParameter parameterLDITypeID = new OleDatabaseCommandParameter("LDITypeID", OleDbType.Integer, (int)DefaultLDInfoTypeIds.TypeName);
            parameters.Add(parameterNodeType);
            parameters.Add(parameterNodeSubTypeID);
            parameters.Add(parameterLangID);
            parameters.Add(parameterLDITypeID);

            // create sql query string
            string sqlString = @"SELECT Node.ID, LanguageDependentInfo.ID AS LangDepInfoID, LanguageDependentInfo.Content
            FROM LanguageDependentInfo INNER JOIN (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID
            WHERE Node.NodeTypeID=[NodeTypeID:] AND Node.NodeSubTypeID=[NodeSubTypeID:] AND LanguageDependentInfo.LanguageID=[LangID:] AND LanguageDependentInfo.LandenoDefined=1 AND LanguageDependentInfo.LanguageDependentInfoTypeID=[LDITypeID:]";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            // write them in the LanguageDependentInformation container list:
            List<LanguageDependentInformation> lampTypes = new List<LanguageDependentInformation>();

            LanguageDependentInformation lampType = new LanguageDependentInformation();
            lampType.Content = "NotAssigned";
            lampType.ID = -1;
            lampType.Tag = -1;
            lampTypes.Add(lampType);
            int numberOfRows = table.Rows.Count;

            // With no rows the placeholder is returned alone, so the list always holds at least
            // one entry.
            if (numberOfRows > 0)
            {
                for (int row = 0; row < numberOfRows; row++)
                {
                    int id = Convert.ToInt32(table.Rows[row]["LangDepInfoID"]);
                    string content = ((string)table.Rows[row]["Content"]).Trim();
                    int lampTypeID = Convert.ToInt32(table.Rows[row]["ID"]);

                    LanguageDependentInformation newLampType = new LanguageDependentInformation();
                    newLampType.ID = id;
                    newLampType.Content = content;
                    newLampType.Tag = lampTypeID;
                    lampTypes.Add(newLampType);
                }
            }
            return lampTypes;
        }

        #endregion GetLampTypeList

        #region GetLampColor

        /// <summary>
        /// Returns the first LanguageDependentInfo labelled "LampColor" with LandenoDefined 1
        /// linked to the node in langID, or an empty string if there is none.
        /// </summary>
        public string GetLampColor(int id, int langID, bool transaction)
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterParentID = new OleDatabaseCommandParameter("NodeID", OleDbType.Integer, id);
            OleDatabaseCommandParameter parameterLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            parameters.Add(parameterParentID);
            parameters.Add(parameterLangID);
            // create sql query string
            string sqlString = @"SELECT LanguageDependentInfo.Content AS LampColor
            FROM (LanguageDependentInfoLink INNER JOIN Node ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN (LanguageDependentInfoType INNER JOIN LanguageDependentInfo ON (LanguageDependentInfoType.LandenoDefined = LanguageDependentInfo.LandenoDefined) AND (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID)) ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID
            WHERE (((LanguageDependentInfoType.Label)=""LampColor"") AND ((LanguageDependentInfoType.LandenoDefined)=1) AND ((Node.ID)=[NodeID:]) AND ((LanguageDependentInfo.LanguageID)=[LangID:]))";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            int numberOfRows = table.Rows.Count;
            string lampType = string.Empty;

            if (numberOfRows > 0)
            {
                lampType = (string)table.Rows[0]["LampColor"];
            }
            return lampType;
        }

        #endregion GetLampColor

        #region GetLampNumbers

        /// <summary>
        /// Maps node IDs of type 1 / subtype 2 to their number text in one language. The WHERE
        /// clause filters on columns from the LEFT-joined tables, so nodes without a number entry
        /// in that language are left out rather than mapped to null.
        /// </summary>
        public Dictionary<int, string> GetLampNumbers(int langId, bool transaction)
        {
            string sqlString = @"SELECT Node.ID, LanguageDependentInfo_1.Content, LanguageDependentInfo_1.LanguageID
            FROM (Node LEFT JOIN LanguageDependentInfoLink AS LanguageDependentInfoLink_1 ON Node.ID = LanguageDependentInfoLink_1.ParentID) LEFT JOIN LanguageDependentInfo AS LanguageDependentInfo_1 ON LanguageDependentInfoLink_1.ChildID = LanguageDependentInfo_1.ID
            WHERE (((Node.NodeTypeID)=1) AND ((Node.NodeSubTypeID)=2) AND ((LanguageDependentInfo_1.LanguageDependentInfoTypeID)=1) AND ((LanguageDependentInfo_1.LanguageID)=[LangId:]));";

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            parameters.Add(new OleDatabaseCommandParameter("LangId", OleDbType.Integer, langId));

            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);
            var result = new Dictionary<int, string>();

            foreach (DataRow lampNumberEntry in table.Rows)
            {
                int lampNodeId = Convert.ToInt32(lampNumberEntry["ID"]);
                // Convert.ToString turns a NULL content into an empty string.
                string lampNumberContent = Convert.ToString(lampNumberEntry["Content"]);
                // Dictionary.Add throws on a repeated key, so a node with two number entries in
                // the same language makes the whole call fail.
                result.Add(lampNodeId, lampNumberContent);
            }
            return result;
        }

        #endregion GetLampNumbers

        #region GetLampList

        /// <summary>
        /// Gets the list of available lamps in current database.
        /// If deleted or inList-limited, see: <see cref="GetDeletedLampList"/> and  <see cref="GetLampList(int, List{int}, bool, bool)"/>.
        /// </summary>
        /// <param name="langID">Desired language for lamp list.</param>
        /// <param name="transaction">Whether to use a transaction.</param>
        /// <param name="includeFakeLamps">Whether to include FakeLamps.</param>
        /// <returns>A table with all available lamps <see cref="DataTable"/>.</returns>
        public DataTable GetLampList(int langID, bool transaction, bool includeFakeLamps = false)
        {
            // Used counts the NodeLink rows where the lamp is the child; every other selected
            // column is in the GROUP BY, so the count is per lamp and name entry. The HAVING
            // clause keeps LandenoDefined "Name" entries of the requested language on
            // Geometry/Lamp nodes linked to LampData. With includeFakeLamps false an extra
            // condition keeps only IsAbsolutePhotometry NULL or not 1; with true nothing is
            // appended.
            var sqlString = $@"SELECT Left(LanguageDependentInfo.Content,65000) AS Name, LampData.Load AS Power, LampData.IsAbsolutePhotometry, Count(NodeLink.ParentID) AS Used, LampData.Flux AS Flux, LampData.ColorIndex AS ColorIndex, LampData.LifeTime AS LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS AS ILCOS, LanguageDependentInfo.LandenoDefined, LanguageDependentInfoType.[Label], Node.ID, LampData.ID AS LampDataID, LanguageDependentInfo.ID AS NameID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType, LampData.Efficacy, LampData.IntegratedBallast, LampData.ZVEI, LampData.UtilityFrequency, LampData.RequiredBallast, LampData.BeamAngle, LampData.ColorTemp, LampData.IsHidden, LampData.Shape, LampData.Length, LampData.Width, LampData.Height, LampData.EnergyLabel, LampData.CurrentType, LampData.MaintenanceType
            FROM LanguageDependentInfoType INNER JOIN ((LanguageDependentInfoLink INNER JOIN ((NodeSubType INNER JOIN (((Link INNER JOIN (NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) ON Link.ParentID = Node.ID) INNER JOIN LampData ON Link.ChildID = LampData.ID) INNER JOIN TableName ON Link.ChildTableNameID = TableName.ID) ON NodeSubType.ID = Node.NodeSubTypeID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) ON (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID) AND (LanguageDependentInfoType.LandenoDefined = LanguageDependentInfo.LandenoDefined) 
            GROUP BY Left(LanguageDependentInfo.Content,65000), LanguageDependentInfo.ID, LampData.Load, LampData.IsAbsolutePhotometry, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS, LanguageDependentInfo.LandenoDefined, LanguageDependentInfoType.[Label], TableName.Content, NodeType.[Label], NodeSubType.[Label], LanguageDependentInfo.LanguageID, Node.ID, LampData.ID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType, LampData.Efficacy, LampData.IntegratedBallast, LampData.ZVEI, LampData.UtilityFrequency, LampData.RequiredBallast, LampData.BeamAngle, LampData.ColorTemp, LampData.IsHidden, LampData.Shape, LampData.Length, LampData.Width, LampData.Height, LampData.EnergyLabel, LampData.CurrentType, LampData.MaintenanceType
            HAVING (((LanguageDependentInfo.LandenoDefined)=1) AND ((LanguageDependentInfoType.[Label])=""Name"") AND ((TableName.Content)=""LampData"") AND ((NodeType.[Label])=""Geometry"") AND ((NodeSubType.[Label])=""Lamp"") AND ((LanguageDependentInfo.LanguageID)=[LangID:])){(includeFakeLamps ? string.Empty : " AND ((LampData.IsAbsolutePhotometry IS NULL) OR (LampData.IsAbsolutePhotometry <> 1))")}";

            // The private overload binds LangID, adjusts Used for lamps under node 0 and removes
            // marked rows.
            return GetLampList(langID, transaction, sqlString);
        }

        /// <summary>
        /// Gets the list of available fake lamps in current database.
        /// If deleted, see: <see cref="GetDeletedLampList"/>.
        /// </summary>
        /// <param name="langID">Desired language for lamp list.</param>
        /// <param name="transaction">Whether to use a transaction.</param>
        /// <returns>A table with all available lamps <see cref="DataTable"/>.</returns>
        public DataTable GetFakeLampList(int langID, bool transaction)
        {
            // Returns only lamps whose LampData has IsAbsolutePhotometry = 1 and a name in langID,
            // each joined to its NodeLink count (Used), its LampData columns including
            // IsReusableLed, and an optional number via LEFT JOIN. The column order keeps Used at
            // index 3, which the shared post-processing relies on.
            var sqlString = $@"SELECT DISTINCT LampName.Name, Power, IsAbsolutePhotometry, Used, Flux, ColorIndex, LifeTime, CIELampTypeID, EmergencyBallastLumenFactor, Manufacturer, ILCOS, Node.ID, LampData.ID AS LampDataID, CorrectionFactor, Voltage, Socket, ControlGearType, Efficacy, IntegratedBallast, ZVEI, UtilityFrequency, RequiredBallast, BeamAngle, ColorTemp, IsHidden, Shape, Length, Width, Height, EnergyLabel, CurrentType, MaintenanceType, IsReusableLed, LampNumber.Number
                        FROM (((((Node 
                        INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID)

                        INNER JOIN (
	                        SELECT Count(NodeLink.ParentID) AS Used, Node.ID AS LampNodeId
	                        FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
	                        GROUP BY Node.ID, Node.NodeSubTypeID, Node.NodeTypeID
	                        HAVING (((Node.NodeSubTypeID)=2) AND ((Node.NodeTypeID)=1))
                        ) AS LampCount ON LampCount.LampNodeId = Node.ID)

                        INNER JOIN (
	                        SELECT Node.ID AS LampNodeId, Load AS Power, IsAbsolutePhotometry, Flux, ColorIndex, LifeTime, CIELampTypeID, EmergencyBallastLumenFactor, Manufacturer, ILCOS, Node.ID, LampData.ID AS LampDataID, CorrectionFactor, Voltage, Socket, ControlGearType, Efficacy, IntegratedBallast, ZVEI, UtilityFrequency, RequiredBallast, BeamAngle, ColorTemp, IsHidden, Shape, Length, Width, Height, EnergyLabel, CurrentType, MaintenanceType, IsReusableLed
	                        FROM (Node
	                        INNER JOIN Link ON Link.ParentID = Node.ID) 
	                        INNER JOIN LampData ON Link.ChildID = LampData.ID
	                        WHERE IsAbsolutePhotometry=1 AND Link.ChildTableNameID=12 AND Node.NodeSubTypeID=2 AND Node.NodeTypeID=1
                        ) AS LampData ON LampData.LampNodeId = Node.ID)

                        INNER JOIN (
	                        SELECT Left(Content,65000) AS Name, Node.ID AS LampNodeId, LanguageDependentInfo.ID AS NameID
	                        FROM ((Node
	                        INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfoLink.ParentID = Node.ID) 
	                        INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID)
	                        WHERE LanguageID=[LangID:] AND Node.NodeSubTypeID=2 AND Node.NodeTypeID=1 AND LanguageDependentInfoTypeID=0
                        ) AS LampName ON LampName.LampNodeId =  Node.ID)

                        LEFT JOIN (
	                        SELECT Left(Content,65000) AS [Number], Node.ID AS LampNodeId, LanguageDependentInfo.ID AS NumberID
	                        FROM ((Node
	                        INNER JOIN LanguageDependentInfoLink ON LanguageDependentInfoLink.ParentID = Node.ID) 
	                        INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID)
	                        WHERE LanguageID=[LangID:] AND Node.NodeSubTypeID=2 AND Node.NodeTypeID=1 AND LanguageDependentInfoTypeID=1
                        ) AS LampNumber ON LampNumber.LampNodeId =  Node.ID)

                        WHERE (((Node.NodeSubTypeID)=2) AND ((Node.NodeTypeID)=1))";

            return GetLampList(langID, transaction, sqlString);
        }

        /// <summary>
        /// Core implementation for calling the query to retrieve lamps data.
        /// </summary>
        /// <param name="langID">Desired language for lamp list.</param>
        /// <param name="transaction">Whether to use a transaction.</param>
        /// <param name="sqlString">The query to process.</param>
        /// <returns>A table with all available lamps <see cref="DataTable"/>.</returns>
        private DataTable GetLampList(int langID, bool transaction, string sqlString)
        {
            // create and add parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // Both callers' queries refer to [LangID:]; the fake-lamp query uses it twice, in the
            // name subquery and in the number subquery.
            OleDatabaseCommandParameter parameterLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            parameters.Add(parameterLangID);

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            int numberOfRows = table.Rows.Count;

            //create list of lamps that should be used from the ldt file at least once
            List<int> lampIDList = new List<int>();
            // Collects lamps with exactly one NodeLink parent; only those are candidates for the
            // node-0 check below.
            for (int row = 0; row < numberOfRows; row++)
            {
                int lampID = Convert.ToInt32(table.Rows[row]["ID"]);
                int used = Convert.ToInt32(table.Rows[row]["Used"]);
                if (used == 1)
                {
                    lampIDList.Add(lampID);
                }
            }

            //check whether or not the lamps of the ldt are used (not dependent on source with Used ==1)
            if (lampIDList.Count > 0)
            {
                int maxMembers = 10000;
                // Number of batches, rounding up. Example: 25000 IDs gives (24999 / 10000) + 1 = 3
                // batches of 10000, 10000 and 5000; exactly 10000 IDs gives a single batch.
                int limit = ((lampIDList.Count - 1) / maxMembers) + 1;

                for (int item = 0; item < limit; item++)
                {
                    string lampIDs = string.Empty;
                    foreach (int id in lampIDList.Skip(item * maxMembers).Take(maxMembers))
                    {
                        lampIDs = lampIDs + id.ToString() + ",";
                    }
                    lampIDs = lampIDs.TrimEnd(new char[] { ',' });

                    // Finds which candidates have node 0 as parent; for a lamp whose single parent
                    // is node 0, the Used column is then set to 0.
                    string sqlString2 = @"SELECT NodeLink.ChildID AS ID
                        FROM Node INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID
                        WHERE ((NodeLink.ParentID=0) AND (NodeLink.ChildID In (" + lampIDs + ")))";

                    DataTable table2 = this.ExecuteDBQuery(sqlString2, null, transaction);
                    int numberOfRows2 = table2.Rows.Count;

                    for (int row2 = 0; row2 < numberOfRows2; row2++)
                    {
                        int id = Convert.ToInt32(table2.Rows[row2]["ID"]);
                        // Every row is scanned for each match, because one node can appear in
                        // several rows (one per name entry) and all of them are adjusted.
                        foreach (DataRow rowInner in table.Rows)
                        {
                            if (Convert.ToInt32(rowInner["ID"]) == id)
                            {
                                object[] iO = rowInner.ItemArray;
                                // Index 3 is the Used column in both callers' SELECT lists;
                                // changing their column order requires changing this index too.
                                iO[3] = 0;
                                // Assigning ItemArray back writes the changed value into the row;
                                // editing the copied array alone would leave the row untouched.
                                rowInner.ItemArray = iO;
                            }
                        }
                    }
                }
            }

            /// remove lamps which got deleted prior (since we don't provide a delete command in the LMB!)
            // get IDs of lamps which are marked as deleted

            // create and add parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters3 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // Information type 8 with content "0" is the marker these lists treat as deleted; the
            // content is bound as text.
            OleDatabaseCommandParameter parameterInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
            OleDatabaseCommandParameter parameterStatusDeleted = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, System.Convert.ToString(0));

            parameters3.Add(parameterInfoType);
            parameters3.Add(parameterStatusDeleted);

            // then remove the orphant lampData
            string sqlString3 = @"SELECT InformationLink.ParentID AS ID
            FROM (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))";

            //execute the query
            DataTable table3 = this.ExecuteDBQuery(sqlString3, parameters3, transaction);
            // Rows are collected first and removed after the loop, because removing from
            // table.Rows while enumerating it breaks the enumeration.
            List<DataRow> deletedRows = new List<DataRow>();

            foreach (DataRow tableEntry in table.Rows)
            {
                foreach (DataRow table3Entry in table3.Rows)
                {
                    if (Convert.ToInt32(tableEntry["ID"]) == Convert.ToInt32(table3Entry["ID"]))
                    {
                        deletedRows.Add(tableEntry);
                        break;
                    }
                }
            }

            foreach (DataRow deletedRow in deletedRows)
            {
                // remove all "deleted" lamps from the list
                table.Rows.Remove(deletedRow);
            }

            // trim name strings
            foreach (var nameEntry in table.Rows.Cast<DataRow>())
            {
                // Names are trimmed after the Left(...,65000) in the SQL, and the trimmed value
                // replaces the cell.
                nameEntry["Name"] = nameEntry["Name"].ToString().Trim();
            }

            return table;
        }

        #endregion GetLampList

        /// <summary>
        /// Gets the list of available lamps in current database for a list of lamps.
        /// If deleted, see: <see cref="GetDeletedLampList"/>.
        /// </summary>
        /// <param name="langID">Desired language for lamp list.</param>
        /// <param name="lampNodeIDs">An explicit list of lamps to find.</param>
        /// <param name="transaction">Whether to use a transaction.</param>
        /// <param name="includeFakeLamps">Whether to include FakeLamps.</param>
        /// <returns>A table with all available lamps <see cref="DataTable"/>.</returns>
        public DataTable GetLampList(int langID, List<int> lampNodeIDs, bool transaction, bool includeFakeLamps)
        {
            // An empty list gets -1 added so the IN clause is never empty; the caller's list is
            // modified in place, and the query then finds no node unless one has ID -1.
            if (lampNodeIDs.Count == 0)
            {
                lampNodeIDs.Add(-1);
            }

            // Example: [5, 8] builds "( 5, 8, ", trimming commas and spaces gives "( 5, 8", and
            // appending " )" yields "( 5, 8 )". The integers are formatted into the SQL text, not
            // bound as parameters.
            var ids = new StringBuilder("( ");
            foreach (var lampId in lampNodeIDs)
            {
                ids.Append(lampId.ToString() + ", ");
            }

            string idsInClause = ids.ToString();
            idsInClause = idsInClause.TrimEnd(new char[] { ',', ' ' });
            idsInClause += " )";

            // create sql query string
            var sqlString = $@"SELECT Left(LanguageDependentInfo.Content,65000) AS Name, LampData.Load AS Power, LampData.IsAbsolutePhotometry, Count(NodeLink.ParentID) AS Used, LampData.Flux AS Flux, LampData.ColorIndex AS ColorIndex, LampData.LifeTime AS LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS AS ILCOS, LanguageDependentInfo.LandenoDefined, LanguageDependentInfoType.[Label], Node.ID, LampData.ID AS LampDataID, LanguageDependentInfo.ID AS NameID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType, LampData.Efficacy, LampData.IntegratedBallast, LampData.ZVEI, LampData.UtilityFrequency, LampData.RequiredBallast, LampData.BeamAngle, LampData.ColorTemp, LampData.IsHidden, LampData.Shape, LampData.Length, LampData.Width, LampData.Height, LampData.EnergyLabel, LampData.CurrentType, LampData.MaintenanceType
            FROM LanguageDependentInfoType INNER JOIN ((LanguageDependentInfoLink INNER JOIN ((NodeSubType INNER JOIN (((Link INNER JOIN (NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) ON Link.ParentID = Node.ID) INNER JOIN LampData ON Link.ChildID = LampData.ID) INNER JOIN TableName ON Link.ChildTableNameID = TableName.ID) ON NodeSubType.ID = Node.NodeSubTypeID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) ON (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID) AND (LanguageDependentInfoType.LandenoDefined = LanguageDependentInfo.LandenoDefined)
            GROUP BY Left(LanguageDependentInfo.Content,65000), LanguageDependentInfo.ID, LampData.Load, LampData.IsAbsolutePhotometry, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS, LanguageDependentInfo.LandenoDefined, LanguageDependentInfoType.[Label], TableName.Content, NodeType.[Label], NodeSubType.[Label], LanguageDependentInfo.LanguageID, Node.ID, LampData.ID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType, LampData.Efficacy, LampData.IntegratedBallast, LampData.ZVEI, LampData.UtilityFrequency, LampData.RequiredBallast, LampData.BeamAngle, LampData.ColorTemp, LampData.IsHidden, LampData.Shape, LampData.Length, LampData.Width, LampData.Height, LampData.EnergyLabel, LampData.CurrentType, LampData.MaintenanceType
            HAVING (((LanguageDependentInfo.LandenoDefined)=1) AND ((LanguageDependentInfoType.[Label])=""Name"") AND ((TableName.Content)=""LampData"") AND ((NodeType.[Label])=""Geometry"") AND ((NodeSubType.[Label])=""Lamp"") AND ((LanguageDependentInfo.LanguageID)=[LangID:]) AND (Node.ID IN {idsInClause})){(includeFakeLamps ? string.Empty : " AND ((LampData.IsAbsolutePhotometry IS NULL) OR (LampData.IsAbsolutePhotometry <> 1))")}";

            // create and add parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            // Apart from the Node.ID IN restriction the query matches the public GetLampList; this
            // overload does not apply the node-0 Used adjustment or the name trimming of the
            // private core.
            OleDatabaseCommandParameter parameterLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            parameters.Add(parameterLangID);

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            int numberOfRows = table.Rows.Count;

            //create list of lamps that should be used from the ldt file at least once
            List<int> lampIDList = new List<int>();
            for (int row = 0; row < numberOfRows; row++)
            {
                int lampID = Convert.ToInt32(table.Rows[row]["ID"]);
                int used = Convert.ToInt32(table.Rows[row]["Used"]);
                if (used == 1)
                {
                    lampIDList.Add(lampID);
                }
            }

            /// remove lamps which got deleted prior (since we don't provide a delete command in the LMB!)
            // get IDs of lamps which are marked as deleted

            // create and add parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters3 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // Same deleted-marker filter as the core overload: rows whose node links a type-8
            // Information with content "0" are removed.
            OleDatabaseCommandParameter parameterInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
            OleDatabaseCommandParameter parameterStatusDeleted = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, System.Convert.ToString(0));

            parameters3.Add(parameterInfoType);
            parameters3.Add(parameterStatusDeleted);

            // then remove the orphant lampData
            string sqlString3 = @"SELECT InformationLink.ParentID AS ID
            FROM (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))";

            //execute the query
            DataTable table3 = this.ExecuteDBQuery(sqlString3, parameters3, transaction);
            // Collected before removal for the same enumeration reason as in the core overload.
            List<DataRow> deletedRows = new List<DataRow>();
            foreach (DataRow tableEntry in table.Rows)
            {
                foreach (DataRow table3Entry in table3.Rows)
                {
                    if (Convert.ToInt32(tableEntry["ID"]) == Convert.ToInt32(table3Entry["ID"]))
                    {
                        deletedRows.Add(tableEntry);
                        break;
                    }
                }
            }
            foreach (DataRow deletedRow in deletedRows)
            {
                // remove all "deleted" lamps from the list
                table.Rows.Remove(deletedRow);
            }

            return table;
        }

        #region GetDeletedLampList

        /// <summary>
        /// Inverse of GetLampList: runs the same name and LampData query, without the
        /// IsAbsolutePhotometry column or filter, and keeps only lamps linked to a type-8
        /// Information with content "0". Example: lamps 5, 8 and 11 with only 8 marked return just
        /// the rows for 8.
        /// </summary>
        public DataTable GetDeletedLampList(int langID, bool transaction)
        {
            // create and add parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();

            OleDatabaseCommandParameter parameterLangID = new OleDatabaseCommandParameter("LangID", OleDbType.Integer, langID);
            parameters.Add(parameterLangID);

            // create sql query string
            string sqlString = @"SELECT Left(LanguageDependentInfo.Content,65000) AS Name, LampData.Load AS Power, Count(NodeLink.ParentID) AS Used, LampData.Flux AS Flux, LampData.ColorIndex AS ColorIndex, LampData.LifeTime AS LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS AS ILCOS, LanguageDependentInfo.LandenoDefined, LanguageDependentInfoType.[Label], Node.ID, LampData.ID AS LampDataID, LanguageDependentInfo.ID AS NameID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType, LampData.Efficacy, LampData.IntegratedBallast, LampData.ZVEI, LampData.UtilityFrequency, LampData.RequiredBallast, LampData.BeamAngle, LampData.ColorTemp, LampData.IsHidden, LampData.Shape, LampData.Length, LampData.Width, LampData.Height, LampData.EnergyLabel, LampData.CurrentType, LampData.MaintenanceType
            FROM LanguageDependentInfoType INNER JOIN ((LanguageDependentInfoLink INNER JOIN ((NodeSubType INNER JOIN (((Link INNER JOIN (NodeType INNER JOIN Node ON NodeType.ID = Node.NodeTypeID) ON Link.ParentID = Node.ID) INNER JOIN LampData ON Link.ChildID = LampData.ID) INNER JOIN TableName ON Link.ChildTableNameID = TableName.ID) ON NodeSubType.ID = Node.NodeSubTypeID) INNER JOIN NodeLink ON Node.ID = NodeLink.ChildID) ON LanguageDependentInfoLink.ParentID = Node.ID) INNER JOIN LanguageDependentInfo ON LanguageDependentInfoLink.ChildID = LanguageDependentInfo.ID) ON (LanguageDependentInfoType.ID = LanguageDependentInfo.LanguageDependentInfoTypeID) AND (LanguageDependentInfoType.LandenoDefined = LanguageDependentInfo.LandenoDefined)
            GROUP BY Left(LanguageDependentInfo.Content,65000), LanguageDependentInfo.ID, LampData.Load, LampData.Flux, LampData.ColorIndex, LampData.CorrectionFactor, LampData.LifeTime, LampData.CIELampTypeID, LampData.EmergencyBallastLumenFactor, LampData.Manufacturer, LampData.ILCOS, LanguageDependentInfo.LandenoDefined, LanguageDependentInfoType.[Label], TableName.Content, NodeType.[Label], NodeSubType.[Label], LanguageDependentInfo.LanguageID, Node.ID, LampData.ID, LampData.CorrectionFactor, LampData.Voltage, LampData.Socket, LampData.ControlGearType, LampData.Efficacy, LampData.IntegratedBallast, LampData.ZVEI, LampData.UtilityFrequency, LampData.RequiredBallast, LampData.BeamAngle, LampData.ColorTemp, LampData.IsHidden, LampData.Shape, LampData.Length, LampData.Width, LampData.Height, LampData.EnergyLabel, LampData.CurrentType, LampData.MaintenanceType
            HAVING (((LanguageDependentInfo.LandenoDefined)=1) AND ((LanguageDependentInfoType.[Label])=""Name"") AND ((TableName.Content)=""LampData"") AND ((NodeType.[Label])=""Geometry"") AND ((NodeSubType.[Label])=""Lamp"") AND ((LanguageDependentInfo.LanguageID)=[LangID:]))";

            //execute the query
            DataTable table = this.ExecuteDBQuery(sqlString, parameters, transaction);

            // create and add parameters to avoid injections:
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters2 = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter parameterInfoType = new OleDatabaseCommandParameter("InfoType", OleDbType.Integer, 8);
            OleDatabaseCommandParameter parameterStatusDeleted = new OleDatabaseCommandParameter("StatusDeleted", OleDbType.VarWChar, System.Convert.ToString(0));

            parameters2.Add(parameterInfoType);
            parameters2.Add(parameterStatusDeleted);

            // then remove the orphant lampData
            string sqlString2 = @"SELECT InformationLink.ParentID AS ID
            FROM (InformationType INNER JOIN Information ON (InformationType.LandenoDefined = Information.LandenoDefined) AND (InformationType.ID = Information.InformationTypeID)) INNER JOIN InformationLink ON Information.ID = InformationLink.ChildID
            WHERE (((Information.LandenoDefined)=1) AND ((Information.InformationTypeID)=[InfoType:]) AND ((Information.Content)=[StatusDeleted:]))";

            //execute the query
            DataTable table2 = this.ExecuteDBQuery(sqlString2, parameters2, transaction);
            List<DataRow> deletedRows = new List<DataRow>();
            foreach (DataRow row in table.Rows)
            {
                // A row survives only if its node appears in the marker query; every other row is
                // collected for removal.
                bool exists = false;
                foreach (DataRow table2Entry in table2.Rows)
                {
                    if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(table2Entry["ID"]))
                    {
                        exists = true;
                        break;
                    }
                }
                if (exists == false)
                {
                    deletedRows.Add(row);
                }
            }
            foreach (DataRow deletedRow in deletedRows)
            {
                // remove all "deleted" lamps from the list
                table.Rows.Remove(deletedRow);
            }

            return table;
        }

        #endregion GetDeletedLampList

        #region SearchLampNodes

        /// <summary>
        /// Walks down from NodeID collecting lamp node IDs. Sub-nodes that are not GeometryData are
        /// searched recursively; GeometryData sub-nodes with the Lamp subtype are collected, while
        /// other GeometryData sub-nodes are neither collected nor descended. Each ID appears once
        /// in the result because of the Contains checks.
        /// </summary>
        public List<int> SearchLampNodes(int NodeID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            List<int> nodeIDList = new List<int>();

            List<Node> childNodes = strucRepo.GetSubNodes(NodeID, transaction);
            foreach (Node node in childNodes)
            {
                if (node.Type != NodeTypes.GeometryData) // there are node below this one :( so do not check it!
                {
                    List<int> lampNodesChilds = this.SearchLampNodes(node.Id, transaction);
                    foreach (int id in lampNodesChilds)
                    {
                        if (!nodeIDList.Contains(id))
                        {
                            nodeIDList.Add(id);
                        }
                    }
                    continue; // do not go for else clauses on this level
                }
                if (node.Type == NodeTypes.GeometryData && node.SubType == NodeSubTypes.Lamp)
                {
                    if (!nodeIDList.Contains(node.Id))
                    {
                        nodeIDList.Add(node.Id);
                    }
                }
            }
            return nodeIDList;
        }

        #endregion SearchLampNodes

        #region IsLampUsed

        /// <summary>
        /// Recurses through GetTopNodes from the lamp and answers whether any path reaches a use:
        /// an Article whose status lacks the full ModuleMirrored bits, or a Module not marked
        /// deleted. Other node types are searched recursively; a mirrored Article or a deleted
        /// Module ends that path without going further.
        /// </summary>
        public bool IsLampUsed(int lampNodeID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();
            ArticleRepository artRepo = Locator.Resolve<ArticleRepository>();

            bool lampUsed = false;

            List<Node> topNodes = strucRepo.GetTopNodes(lampNodeID, transaction);
            foreach (Node node in topNodes)
            {
                if (node.Type != NodeTypes.Article && node.Type != NodeTypes.Module)
                {
                    if (this.IsLampUsed(node.Id, transaction))
                    {
                        return true;
                    }
                }
                else if (node.Type == NodeTypes.Article || node.Type == NodeTypes.Module)
                {
                    // The Article counts as a use only when (status & ModuleMirrored) is not the
                    // whole flag; a status with all those bits set is treated as mirrored and
                    // skipped.
                    if (node.Type == NodeTypes.Article && (artRepo.GetArticleStatus(node.Id, transaction) & (int)ArticleStatus.ModuleMirrored) != (int)ArticleStatus.ModuleMirrored)
                    {
                        return true;
                    }
                    if (node.Type == NodeTypes.Module && !strucRepo.IsNodeMarkedDeleted(node.Id, transaction))
                    {
                        return true;
                    }
                } //end of else if (node.Type == NodeTypes.Article || node.Type == NodeTypes.Module)
            } //end of foreach (Node node in topNodes)
            // Reached only when no path found a use; the variable is never set to true, so this
            // returns false.
            return lampUsed;
        }

        #endregion IsLampUsed

        #region LampUsedInProducts

        /// <summary>
        /// Returns IDs of Articles reached from the given nodes whose status lacks the
        /// ModuleMirrored bits, recursing from every non-Article node through the single-argument
        /// overload. Mirrored Articles are skipped and not searched further.
        /// </summary>
        public List<int> LampUsedInProducts(IList<Node> TopNodes, int lampNodeID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();
            ArticleRepository artRepo = Locator.Resolve<ArticleRepository>();

            List<int> articleList = new List<int>();

            foreach (Node node in TopNodes)
            {
                if (node.Type != NodeTypes.Article)
                {
                    articleList.AddRange(this.LampUsedInProducts(node.Id, transaction));
                }
                else if (node.Type == NodeTypes.Article && (artRepo.GetArticleStatus(node.Id, transaction) & (int)ArticleStatus.ModuleMirrored) != (int)ArticleStatus.ModuleMirrored)
                {
                    if (!articleList.Contains(node.Id))
                    {
                        articleList.Add(node.Id);
                    }
                }
            }
            return articleList;
        }

        #endregion LampUsedInProducts

        #region LampUsedInProducts

        /// <summary>
        /// Entry point: starts the search from the nodes GetTopNodes returns for the lamp.
        /// </summary>
        public List<int> LampUsedInProducts(int lampNodeID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();
            List<Node> topNodes = strucRepo.GetTopNodes(lampNodeID, transaction);
            return this.LampUsedInProducts(topNodes, lampNodeID, transaction);
        }

        #endregion LampUsedInProducts

        #region LampUsedInModules

        /// <summary>
        /// Returns IDs of Modules not marked deleted, reached from the given nodes; non-Module
        /// nodes are searched through their own GetTopNodes results and merged without duplicates.
        /// A deleted Module ends its path.
        /// </summary>
        public List<int> LampUsedInModules(IList<Node> topNodes, int lampNodeID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            List<int> moduleList = new List<int>();

            foreach (Node node in topNodes)
            {
                if (node.Type != NodeTypes.Module)
                {
                    List<int> temp = this.LampUsedInModules(node.Id, transaction);
                    foreach (int entry in temp)
                    {
                        if (!moduleList.Contains(entry))
                        {
                            moduleList.Add(entry);
                        }
                    }
                    continue;
                }
                if (node.Type == NodeTypes.Module && !strucRepo.IsNodeMarkedDeleted(node.Id, transaction))
                {
                    if (!moduleList.Contains(node.Id))
                    {
                        moduleList.Add(node.Id);
                    }
                }
            }
            return moduleList;
        }

        #endregion LampUsedInModules

        #region LampUsedInModules

        /// <summary>
        /// Entry point for the module search, starting from the nodes GetTopNodes returns for the
        /// lamp.
        /// </summary>
        public List<int> LampUsedInModules(int lampNodeID, bool transaction)
        {
            StructureRepository strucRepo = Locator.Resolve<StructureRepository>();

            List<Node> topNodes = strucRepo.GetTopNodes(lampNodeID, transaction);
            return this.LampUsedInModules(topNodes, lampNodeID, transaction);
        }

        #endregion LampUsedInModules

        #region IsDeletedLamp

        /// <summary>
        /// Reports whether the node, filtered as type 1 / subtype 2, is linked to any Information
        /// of type 8, whatever its content. IIf turns the count into the text 'true' or 'false', so
        /// the aggregate yields one row and the check compares strings. The query runs outside any
        /// transaction.
        /// </summary>
        public bool IsDeletedLamp(int nodeId)
        {
            string sqlString = @"SELECT IIf(Count(Node.ID)=0,'false','true') AS IsDeletedLamp
            FROM (Node INNER JOIN InformationLink AS link ON Node.ID = link.ParentID) INNER JOIN Information AS info ON link.ChildID = info.ID
            WHERE (((Node.ID)=[LampNodeId:]) AND ((Node.NodeTypeID)=1) AND ((Node.NodeSubTypeID)=2) AND ((info.InformationTypeID)=8));";

            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            parameters.Add(new OleDatabaseCommandParameter("LampNodeId:", OleDbType.Integer, nodeId));

            DataTable table = this.ExecuteDBQuery(sqlString, parameters, false);

            // A count of 0 gives 'false'; a node with one type-8 link gives 'true' and the method
            // returns true.
            return (table.Rows.Count > 0 && table.Rows[0][0].ToString() == "true");
        }

        #endregion IsDeletedLamp

        #endregion MemberFunctions
    }
}
