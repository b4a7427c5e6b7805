/*
 * Writes photometry records and maintenance-factor records to the PhotometryData and
 * LightEmittingObjMF tables through the base class's ExecuteDBNonQuery and ExecuteDBQuery. An ID
 * of -1 on the passed object marks it as not yet stored. In that case the save methods ask the
 * StructureRepository from Locator for the next free ID, store it on the object and insert a row.
 * Otherwise SavePhotometryData updates the row with that ID. Every write must affect exactly one
 * row or a plain Exception is thrown, and the transaction flag is passed unchanged to every
 * database call, including the ID lookup.
 */
using System;
using System.Data;
using System.Data.OleDb;

using Landeno.Data.OleDatabases;
using Structure;

namespace Structure.Repositories
{
    /// <summary>
    /// Database access goes through the DBI handed to the DataRepository base. Locator, used in
    /// every method below, is set by RepositoryLocator.Resolve when the instance is created there.
    /// </summary>
    class PhotometryRepository : DataRepository
    {
        public PhotometryRepository(DBI dbi)
            : base(dbi)
        {
        }

        /// <summary>
        /// Speichert die Photometriedaten
        /// </summary>
        /// <param name="photoData">Photometriedaten</param>
        /// <param name="transaction">True, wenn eine Transaction benutzt werden soll</param>
        public int SavePhotometryData(PhotometryData photoData, bool transaction)
        {
            // Resolved before branching because the insert path needs it for ID allocation;
            // repeated Resolve calls on the same locator return the same cached instance.
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            // -1 is the marker for a record not yet stored; any other value is taken as an
            // existing row ID, with no check that the row exists before the UPDATE runs.
            if (photoData.ID == -1)
            {
                // The ID is assigned to photoData before the INSERT runs, so if the insert throws,
                // the object still carries the newly allocated ID rather than -1. Example: a next
                // free ID of 42 gives photoData.ID = 42, a row with ID 42, and a return value of
                // 42.
                photoData.ID = structureRep.GetNextFreeId("PhotometryData", transaction);

                // Each parameter name matches a [Name:] placeholder in the statement below and
                // carries the OleDbType of its column; the LumDistTypeID column is filled from the
                // LumDistType property.
                var private_param = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>()
                            {
                                 new OleDatabaseCommandParameter("ID", OleDbType.Integer, photoData.ID)
                                , new OleDatabaseCommandParameter("PosX", OleDbType.Double, photoData.PosX)
                                , new OleDatabaseCommandParameter("PosY", OleDbType.Double, photoData.PosY)
                                , new OleDatabaseCommandParameter("PosZ", OleDbType.Double, photoData.PosZ)
                                , new OleDatabaseCommandParameter("RotX", OleDbType.Double, photoData.RotX)
                                , new OleDatabaseCommandParameter("RotY", OleDbType.Double, photoData.RotY)
                                , new OleDatabaseCommandParameter("RotZ", OleDbType.Double, photoData.RotZ)
                                , new OleDatabaseCommandParameter("LumDistTypeID", OleDbType.Integer, photoData.LumDistType)
                                , new OleDatabaseCommandParameter("DimValue", OleDbType.Double, photoData.DimValue)
                                , new OleDatabaseCommandParameter("Emergency", OleDbType.Boolean, photoData.Emergency)
                                , new OleDatabaseCommandParameter("CIELightEmittingObjTypeID", OleDbType.Integer, photoData.CIELightEmittingObjTypeID)
                                , new OleDatabaseCommandParameter("ParasiticPower", OleDbType.Double, photoData.ParasiticPower)
                                , new OleDatabaseCommandParameter("FluxCorrectionFactor", OleDbType.Double, photoData.FluxCorrectionFactor)
                                , new OleDatabaseCommandParameter("LampCanOverridePhotometry", OleDbType.Boolean, photoData.LampCanOverridePhotometry)
                                , new OleDatabaseCommandParameter("LampUpdateFlag", OleDbType.Integer, photoData.LampUpdateFlag)
                                , new OleDatabaseCommandParameter("LDTInsertionSide", OleDbType.Integer, photoData.LDTInsertionSide)
                            };

                // ExecuteDBNonQuery returns the affected row count; anything other than 1 is
                // treated as failure and raised as an Exception without a message.
                if (ExecuteDBNonQuery("INSERT INTO PhotometryData (ID, PosX, PosY, PosZ, RotX, RotY, RotZ, LumDistTypeID, DimValue, Emergency, CIELightEmittingObjTypeID, ParasiticPower, FluxCorrectionFactor, LampCanOverridePhotometry, LampUpdateFlag, LDTInsertionSide) " +
                                "VALUES ([ID:], [PosX:], [PosY:], [PosZ:], [RotX:], [RotY:], [RotZ:], [LumDistTypeID:], [DimValue:], [Emergency:], [CIELightEmittingObjTypeID:], [ParasiticPower:], [FluxCorrectionFactor:], [LampCanOverridePhotometry:], [LampUpdateFlag:], [LDTInsertionSide:])", private_param, transaction) != 1)
                    throw new System.Exception();

                // Returns the same value now stored in photoData.ID.
                return photoData.ID;
            }
            else
            {
                // The update binds the same sixteen values as the insert but adds ID last,
                // matching the order of placeholders in the SQL, where ID appears only in the
                // WHERE clause; keep this order in step with the statement when adding a column.
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter lDimPosXParam = new OleDatabaseCommandParameter("PosX", OleDbType.Double, photoData.PosX);
                OleDatabaseCommandParameter lDimPosYParam = new OleDatabaseCommandParameter("PosY", OleDbType.Double, photoData.PosY);
                OleDatabaseCommandParameter lDimPosZParam = new OleDatabaseCommandParameter("PosZ", OleDbType.Double, photoData.PosZ);
                OleDatabaseCommandParameter lDimRotXParam = new OleDatabaseCommandParameter("RotX", OleDbType.Double, photoData.RotX);
                OleDatabaseCommandParameter lDimRotYParam = new OleDatabaseCommandParameter("RotY", OleDbType.Double, photoData.RotY);
                OleDatabaseCommandParameter lDimRotZParam = new OleDatabaseCommandParameter("RotZ", OleDbType.Double, photoData.RotZ);
                OleDatabaseCommandParameter lLumDistTypeIdParam = new OleDatabaseCommandParameter("LumDistTypeID", OleDbType.Integer, photoData.LumDistType);
                OleDatabaseCommandParameter lDimValueParam = new OleDatabaseCommandParameter("DimValue", OleDbType.Double, photoData.DimValue);
                OleDatabaseCommandParameter lEmergencyParam = new OleDatabaseCommandParameter("Emergency", OleDbType.Boolean, photoData.Emergency);
                OleDatabaseCommandParameter lCIELightEmittingObjTypeIDParam = new OleDatabaseCommandParameter("CIELightEmittingObjTypeID", OleDbType.Integer, photoData.CIELightEmittingObjTypeID);
                OleDatabaseCommandParameter lParasiticPowerParam = new OleDatabaseCommandParameter("ParasiticPower", OleDbType.Double, photoData.ParasiticPower);
                OleDatabaseCommandParameter lFluxcorrectionfactorParam = new OleDatabaseCommandParameter("FluxCorrectionFactor", OleDbType.Double, photoData.FluxCorrectionFactor);
                OleDatabaseCommandParameter lLampCanOverridePhotometry = new OleDatabaseCommandParameter("LampCanOverridePhotometry", OleDbType.Boolean, photoData.LampCanOverridePhotometry);
                OleDatabaseCommandParameter lLampUpdateFlagParam = new OleDatabaseCommandParameter("LampUpdateFlag", OleDbType.Integer, photoData.LampUpdateFlag);
                OleDatabaseCommandParameter lLDTInsertionSide = new OleDatabaseCommandParameter("LDTInsertionSide", OleDbType.Integer, photoData.LDTInsertionSide);
                OleDatabaseCommandParameter lIdParam = new OleDatabaseCommandParameter("ID", OleDbType.Integer, photoData.ID);
                param.Add(lDimPosXParam);
                param.Add(lDimPosYParam);
                param.Add(lDimPosZParam);
                param.Add(lDimRotXParam);
                param.Add(lDimRotYParam);
                param.Add(lDimRotZParam);
                param.Add(lLumDistTypeIdParam);
                param.Add(lDimValueParam);
                param.Add(lEmergencyParam);
                param.Add(lCIELightEmittingObjTypeIDParam);
                param.Add(lParasiticPowerParam);
                param.Add(lFluxcorrectionfactorParam);
                param.Add(lLampCanOverridePhotometry);
                param.Add(lLampUpdateFlagParam);
                param.Add(lLDTInsertionSide);
                param.Add(lIdParam);

                // Every column except ID is overwritten with the object's current values. Example:
                // photoData.ID = 17 with no row 17 in the table affects 0 rows and throws; a
                // matching row affects 1 row and the method returns 17.
                if (ExecuteDBNonQuery("UPDATE PhotometryData SET PosX=[PosX:], PosY=[PosY:], PosZ=[PosZ:], RotX=[RotX:], RotY=[RotY:], RotZ=[RotZ:], LumDistTypeID=[LumDistTypeID:], DimValue=[DimValue:], Emergency=[Emergency:], " +
                                "CIELightEmittingObjTypeID=[CIELightEmittingObjTypeID:], ParasiticPower=[ParasiticPower:], FluxCorrectionFactor=[FluxCorrectionFactor:], LampCanOverridePhotometry=[LampCanOverridePhotometry:], LampUpdateFlag=[LampUpdateFlag:], LDTInsertionSide=[LDTInsertionSide:] WHERE ID=[ID:]", param, transaction) != 1)
                    throw new System.Exception();

                return photoData.ID;
            }
        }

        /// <summary>
        /// Prüft, ob ein Wartungsfaktor in der Datenbank vorhanden ist
        /// </summary>
        /// <param name="photoMF">Wartungsfaktor</param>
        /// <param name="transaction">True, wenn eine Transaction benutzt werden soll</param>
        public int CheckPhotometryMFInDB(PhotometryMF photoMF, bool transaction)
        {
            // The five values bound here are all compared in the WHERE clause; the ID already on
            // photoMF plays no part in the lookup.
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> param = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            OleDatabaseCommandParameter lMFIntervalParam = new OleDatabaseCommandParameter("Interval", OleDbType.Double, photoMF.MaintenanceInterval);
            OleDatabaseCommandParameter lMFVeryCleanParam = new OleDatabaseCommandParameter("MFVeryClean", OleDbType.Double, photoMF.MFVeryClean);
            OleDatabaseCommandParameter lMFCleanParam = new OleDatabaseCommandParameter("MFClean", OleDbType.Double, photoMF.MFClean);
            OleDatabaseCommandParameter lMFNormalParam = new OleDatabaseCommandParameter("MFNormal", OleDbType.Double, photoMF.MFNormal);
            OleDatabaseCommandParameter lMFDirtyParam = new OleDatabaseCommandParameter("MFDirty", OleDbType.Double, photoMF.MFDirty);
            param.Add(lMFIntervalParam);
            param.Add(lMFVeryCleanParam);
            param.Add(lMFCleanParam);
            param.Add(lMFNormalParam);
            param.Add(lMFDirtyParam);

            // Values are compared as doubles with '=', so a row matches only when each stored
            // value equals the bound value exactly.
            DataTable table = ExecuteDBQuery("SELECT ID FROM LightEmittingObjMF WHERE MaintenanceInterval=[Interval:] AND MaintenanceFactorVeryClean=[MFVeryClean:] AND MaintenanceFactorClean=[MFClean:] AND MaintenanceFactorNormal=[MFNormal:] AND MaintenanceFactorDirty=[MFDirty:]", param, transaction);
            // With several matching rows the first returned row is used, and since the query has
            // no ORDER BY the database decides which one that is. No match gives -1, the same
            // value SavePhotometryMF reads as not yet stored.
            if (table.Rows.Count > 0)
                return Convert.ToInt32(table.Rows[0]["ID"]);
            else
                return -1;
        }

        /// <summary>
        ///  Speichert Wartungsfaktor in der DB
        /// </summary>
        /// <param name="pmf">Wartungsfaktor</param>
        /// <param name="transaction">True, wenn eine Transaction benutzt werden soll</param>
        public int SavePhotometryMF(PhotometryMF pmf, bool transaction)
        {
            StructureRepository structureRep = Locator.Resolve<StructureRepository>();

            if (pmf.ID == -1)
            {
                // As in SavePhotometryData, the ID comes from StructureRepository for this table
                // name and is stored on pmf before the INSERT, so pmf keeps it even if the insert
                // fails.
                pmf.ID = structureRep.GetNextFreeId("LightEmittingObjMF", transaction);

                var param = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                OleDatabaseCommandParameter lIDParam = new OleDatabaseCommandParameter("ID", OleDbType.Integer, pmf.ID);
                // The interval is bound under the name MFInterval here but Interval in
                // CheckPhotometryMFInDB; each name only has to match the placeholder in its own
                // statement.
                OleDatabaseCommandParameter lMFIntervalParam = new OleDatabaseCommandParameter("MFInterval", OleDbType.Double, pmf.MaintenanceInterval);
                OleDatabaseCommandParameter lMFVeryCleanParam = new OleDatabaseCommandParameter("MFVeryClean", OleDbType.Double, pmf.MFVeryClean);
                OleDatabaseCommandParameter lMFCleanParam = new OleDatabaseCommandParameter("MFClean", OleDbType.Double, pmf.MFClean);
                OleDatabaseCommandParameter lMFNormalParam = new OleDatabaseCommandParameter("MFNormal", OleDbType.Double, pmf.MFNormal);
                OleDatabaseCommandParameter lMFDirtyParam = new OleDatabaseCommandParameter("MFDirty", OleDbType.Double, pmf.MFDirty);
                param.Add(lIDParam);
                param.Add(lMFIntervalParam);
                param.Add(lMFVeryCleanParam);
                param.Add(lMFCleanParam);
                param.Add(lMFNormalParam);
                param.Add(lMFDirtyParam);

                // Exactly one inserted row is required and any other count throws; the column list
                // follows the same order as the parameters added above.
                if (ExecuteDBNonQuery("INSERT INTO LightEmittingObjMF (ID, MaintenanceInterval, MaintenanceFactorVeryClean, MaintenanceFactorClean, MaintenanceFactorNormal, MaintenanceFactorDirty) " +
                                "VALUES ([ID:], [MFInterval:], [MFVeryClean:], [MFClean:], [MFNormal:], [MFDirty:])", param, transaction) != 1)
                    throw new System.Exception();

                return pmf.ID;
            }
            else
            {
                throw new System.Exception("GeometryHeightLEO-Update not implemented");
            }
        }
    }
}
