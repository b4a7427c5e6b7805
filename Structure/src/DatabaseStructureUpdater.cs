/*
 * Brings a productive database file up to date. It writes the embedded template database to a
 * temporary file and applies structure changes when the stored IncrementalDatabaseVersion is below
 * the compiled constant. It then re-imports enums when the enum assembly changed, may raise the
 * required DMS version, and runs a chain of issue fixers. Failures are mostly gathered in _errors,
 * which GetErrors copies, instead of being thrown. The two UpdateDatabaseStructure overloads pass
 * the stored version through Helper.PreviousDatabaseVersion. The fixers read
 * _pathToTemplateDatabase, so UpdateDatabase must set it before they run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBStructureComparer;
using Structure.FixTools;
using ToolSettingsAccessLegacy;
using LandenoEnum = StructureEnums;

namespace Structure
{
    public class DatabaseStructureUpdater
    {
        /// <summary>
        /// Tool option key that IsAbsoluteEquipmentFixNecessaryAndEnabled reads.
        /// </summary>
        private const string MergeLEDsOptionKey = "MergeLEDs";
        /// <summary>
        /// Shared with many fixers, which add their own entries to this same list.
        /// </summary>
        private readonly List<ErrorItem> _errors = new List<ErrorItem>();
        /// <summary>
        /// Set once per UpdateDatabase call and handed to several fixers in
        /// FixDataIssuesIfRequired.
        /// </summary>
        private string _pathToTemplateDatabase;

        public List<ErrorItem> GetErrors()
        {
            // Returns a copy, so callers cannot change the collected errors.
            return new List<ErrorItem>(_errors);
        }

        /// <summary>
        /// Uses only the database file path; UpdateDatabase opens its own connection.
        /// </summary>
        public bool UpdateDatabaseIfRequired(DBA dba, bool transaction)
        {
            return UpdateDatabase(dba.PathToDatabaseFile);
        }

        /// <summary>
        /// Step results are combined with &amp;=, so one false result makes the whole call false
        /// while later steps still run. An exception in any step instead records an error, returns
        /// false and skips the remaining steps.
        /// </summary>
        public bool UpdateDatabase(string pathToDatabaseToUpdate)
        {
            // Do not prevent the app from starting even if the updates fail
            var result = true;

            // Use a new DBA for the productive model database, because ADOX-related changes affect the database structure version.
            var productiveDba = new DBA(pathToDatabaseToUpdate);
            {
                try
                {
                    productiveDba.OpenDBConnection();

                    // Provide a database with the templates structure and add new methods, tables, columns, SP settings etc. to the productive database
                    // If a new insert script was added, e.g. a new unit, IncrementalDatabaseVersion must not be increased.
                    _pathToTemplateDatabase = Path.GetTempFileName();
                    // The template file has to exist before the structure comparison, and the
                    // fixers read it later as well.
                    DeserializeTemplateDatabaseToFile(_pathToTemplateDatabase);
                    // Returns true straight away when the stored version already reaches the
                    // compiled constant.
                    result &= UpdateDatabaseStructure(productiveDba, _pathToTemplateDatabase);

                    // Compare enumeration file and update on demand
                    result &= UpdateEnums(productiveDba);

                    // Set required DMS version
                    productiveDba.OpenDBConnection();
                    // The connection is reopened beforehand because UpdateDatabaseStructure and
                    // UpdateEnums leave the connection state behind them.
                    result &= SetRequiredDmsVersion(productiveDba);

                    // Receives the file path rather than the open DBA.
                    FixDataIssuesIfRequired(pathToDatabaseToUpdate);

                    DeleteTemplateDatabase(_pathToTemplateDatabase);
                }
                catch (Exception ex)
                {
                    // The connection is closed here because the early return skips the close
                    // below.
                    _errors.Add(new ErrorItem(ex, "UpdateDatabase() failed to update productive database."));
                    productiveDba.CloseDBConnection();
                    return false;
                }

                productiveDba.CloseDBConnection();
            }

            return result;
        }

        /// <summary>
        /// Stores the productive database's version for the second overload. For example, a stored
        /// 41 with constant 42 goes on to the comparison, while a stored 42 or 43 returns true
        /// without opening the template.
        /// </summary>
        private bool UpdateDatabaseStructure(DBA productDatabaseAccess, string pathToTemplateDatabase)
        {
            // Check current database version and external database version
            var iversion = GetIncrementalDatabaseVersion(productDatabaseAccess, false);
            Helper.PreviousDatabaseVersion = iversion;

            // Skip to update if no difference is detected
            if (iversion >= Helper.CurrentIncrementalDatabaseVersion)
                return true;

            // If there is any difference, modify database accordingly.
            var isSuccess = false;
            // The scope opens the template connection and releases it when the block ends, even if
            // an exception is thrown.
            using (var scope = new DbaConnectionScope(new DBA(pathToTemplateDatabase)))
            {
                try
                {
                    isSuccess = UpdateDatabaseStructure(productDatabaseAccess, scope.Dba);
                }
                catch (Exception ex)
                {
                    _errors.Add(new ErrorItem(ex, "UpdateDatabaseStructure() caught an unhandled exception from UpdateDatabaseIfRequired()"));
                }
            }

            // Adds a second, exception-less entry on any failure, including after a caught
            // exception.
            if (!isSuccess)
                _errors.Add(new ErrorItem(null, "UpdateDatabaseStructure() failed to update database structure."));

            return isSuccess;
        }

        /// <summary>
        /// Throws if the embedded template's version differs from the compiled constant; the caller
        /// catches this as a failure. The version is written to the productive database only when
        /// the comparison result contains the Different flag. The method returns true whenever it
        /// reaches its end.
        /// </summary>
        private bool UpdateDatabaseStructure(DBA productiveDba, DBA templateDba)
        {
            var incrementalDatabaseVersion = GetIncrementalDatabaseVersion(templateDba, false);
            var previousDatabaseVersion = Helper.PreviousDatabaseVersion;

            if (incrementalDatabaseVersion != Helper.CurrentIncrementalDatabaseVersion)
                throw new Exception("Included template database version differs from compiled constant.");

            // Skip to update if no difference is detected
            if (incrementalDatabaseVersion <= previousDatabaseVersion)
                return true;

            // Determine the required update commands
            var compareResult = new DBStructureCompare().Compare(templateDba.PathToDatabaseFile, string.Empty,
                productiveDba.PathToDatabaseFile, string.Empty, true);
            templateDba.CloseDBConnection();

            // The productive connection is closed and reopened after the file-based comparison of
            // the two paths.
            productiveDba.CloseDBConnection();
            productiveDba.OpenDBConnection();

            // All listed changes can be updated or are ignorable
            if ((compareResult & CompareResult.Different) == CompareResult.Different)
                productiveDba.SetDataBaseStatus("IncrementalDatabaseVersion",
                    incrementalDatabaseVersion.ToString(CultureInfo.InvariantCulture));

            // Logs the comparison result both by name and as its numeric value.
            productiveDba.AddLoggingInformation(LandenoEnum.LoggingEvent.Infomation, Application.ProductVersion,
                "Example Vendor", $"Comparer result: {compareResult} ({(int) compareResult})");

            return true; // If UpdateDatabase() itself crashes, an errorcode will be returned.
        }

        private void DeserializeTemplateDatabaseToFile(string pathToTemplateDatabase)
        {
            // Overwrites the empty temporary file with the embedded template bytes.
            File.WriteAllBytes(pathToTemplateDatabase, FileResource.TemplateDatabase);
        }

        private void DeleteTemplateDatabase(string pathToTemplateDatabase)
        {
            try
            {
                // A failed delete is only recorded and does not change the update result.
                File.Delete(pathToTemplateDatabase);
            }
            catch (Exception ex)
            {
                _errors.Add(new ErrorItem(ex, "Failed to delete temporary template database."));
            }
        }

        /// <summary>
        /// Always stores the current MinRequiredDMTVersion in Helper.LastOpenendWithDmsVersion.
        /// Only the product named "Database Editor" writes anything. It writes the three status
        /// entries with its own product version unless Helper.IsSecondVersionBigger reports the
        /// stored requirement as bigger.
        /// </summary>
        private bool SetRequiredDmsVersion(DBA testDba)
        {
            var result = true;
            var reqDmsVersion = testDba.GetDatabaseStatus("MinRequiredDMTVersion");
            Helper.LastOpenendWithDmsVersion = reqDmsVersion;

            // Adapt the required DMS version using the current SVN version here
            if (!string.Equals(Application.ProductName, "Database Editor"))
                return true;

            if (Helper.IsSecondVersionBigger(Application.ProductVersion, reqDmsVersion))
                return true;

            try
            {
                testDba.SetDataBaseStatus("MinRequiredDMTVersion", Application.ProductVersion);
                testDba.SetDataBaseStatus("EnumVersion", Application.ProductVersion);
                testDba.SetDataBaseStatus("DBStructure", Application.ProductVersion);
            }
            catch (Exception ex)
            {
                _errors.Add(new ErrorItem(ex, "Exception occured in SetRequiredDmsVersion()."));
                result = false;
            }

            return result;
        }

        private static string GetAssemblyFileVersion(Assembly assembly)
        {
            // Reads the file version from the assembly file on disk, not from the assembly
            // identity.
            return FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
        }

        private static string GetAssemblyName(Assembly enumAssembly)
        {
            var fields = enumAssembly.FullName.Split(new[] {","}, StringSplitOptions.None);
            if (fields.Length > 0)
                return fields[0].Trim();
            return string.Empty;
        }

        /// <summary>
        /// Re-imports enums when any of three conditions holds. The stored definition name may
        /// differ, compared case-insensitively. There may be no version stored under the assembly
        /// name as key. Or the assembly file version may be newer. Status values are written only
        /// after a successful import, so a failed import is tried again on the next run.
        /// </summary>
        private bool UpdateEnums(DBA testDba)
        {
            var result = true;

            testDba.OpenDBConnection();

            // Compare enumeration file and update on demand
            try
            {
                var enumAssembly = Assembly.GetAssembly(typeof(LandenoEnum.LanguageDependentInfoTypes));
                var enumAssemblyName = GetAssemblyName(enumAssembly);
                var enumAssemblyFileVersion = GetAssemblyFileVersion(enumAssembly);
                var enumLastSavedAssemblyFileVersion = testDba.GetDatabaseStatus(enumAssemblyName);
                var enumSourceName = testDba.GetDatabaseStatus("EnumDefinitionFileName");

                var enumFileChanged =
                    !string.Equals(enumAssemblyName, enumSourceName, StringComparison.InvariantCultureIgnoreCase);
                // An empty stored version counts as initial, and isFileVersionNewer then keeps its
                // default of true.
                var enumVersionInitial = string.IsNullOrWhiteSpace(enumLastSavedAssemblyFileVersion);

                // Is the current file version larger than in database?
                var isFileVersionNewer = true;
                if (!enumVersionInitial)
                    isFileVersionNewer =
                        Helper.IsSecondVersionBigger(enumLastSavedAssemblyFileVersion, enumAssemblyFileVersion);

                if (enumFileChanged || enumVersionInitial || isFileVersionNewer)
                {
                    result = testDba.ImportEnums();

                    if (result)
                    {
                        testDba.SetDataBaseStatus("EnumDefinitionFileName", enumAssemblyName);
                        testDba.SetDataBaseStatus(enumAssemblyName, enumAssemblyFileVersion);
                    }
                }
            }
            catch (Exception ex)
            {
                _errors.Add(new ErrorItem(ex, "Exception occured in UpdateEnums()."));
                result = false;
            }

            return result;
        }

        public static int GetIncrementalDatabaseVersion(DBA dba, bool useTransaction)
        {
            // A missing or unparsable status value counts as version 0, which forces a structure
            // update.
            if (!int.TryParse(dba.GetDatabaseStatus("IncrementalDatabaseVersion", useTransaction), out var iVersion))
                iVersion = 0;

            return iVersion;
        }

        /// <summary>
        /// Fix issues in the model database that we brought with our wrong code and can‘t be fixed by SQL scripts.
        /// </summary>
        private void FixDataIssuesIfRequired(string pathToDatabaseToUpdate)
        {
            // Each fixer decides through UpdateRequired whether it runs. An exception from
            // FixIssue is recorded and the next fixer still runs. An exception from UpdateRequired
            // is not caught here and ends UpdateDatabase with false.
            Action<IIssueFixer> fix = fixer =>
            {
                if (fixer.UpdateRequired())
                    try
                    {
                        fixer.FixIssue(pathToDatabaseToUpdate);
                    }
                    catch (Exception ex)
                    {
                        _errors.Add(new ErrorItem(ex, $"Error in {fixer.GetType().FullName}"));
                    }
            };

            // Fixers run one after another in this order. Each receives what its constructor
            // takes: the shared error list, the productive path or the template path.
            fix(new LampColorTemperatureSetter(_errors));
            fix(new LandenoDefinedinfoFixer(_errors));
            fix(new LampColorTemperatureSetter(_errors));
            fix(new MultipleUsedFakelampFixer(_errors));
            fix(new EnergyLabelEnlargeFieldFixer(_errors));
            fix(new Dimmable1_10LSFixer(_errors));
            fix(new LUMsearchInfoToStructureFixer());
            fix(new MissingArticleUpdateGuidFixer());
            fix(new LumSearchElectricTranslationFixer());
            fix(new DcControllabilityFixer());
            fix(new WrongDcLdisFixer());
            fix(new MissingDcAndMountingTypeTranslationFixer(_pathToTemplateDatabase));
            fix(new UpdateLumsearchTables(_pathToTemplateDatabase, _errors));
            fix(new CorrectLampPowerForAbsolutePhotometries(_errors));
            fix(new CorrectNoLampsForAbsoluteLuminaires(_errors));
            fix(new DcLampTypesFixer(_pathToTemplateDatabase));
            fix(new DcLampTypeDuplicatesFixer());
            fix(new CleanLampTableFixer());
            fix(new DcAdjustabilityFixer());
            fix(new DeleteLsMountingTypeAttributes());
            fix(new CleanUpLumSearchAttributes());
            fix(new EquipmentFixer());
            fix(new CreateRegionalisationEntries(_pathToTemplateDatabase));
            fix(new CreateAttributeEntries(_pathToTemplateDatabase));
            fix(new LastModifiedSetFixer());
            fix(new MissingSpectrumFixer(_pathToTemplateDatabase));
            fix(new LumSearchColorRenderingIndexFixer());
            fix(new AddDynAttrSortNoAndFlagColumnFixer());
            fix(new AddSearchTableColumns());
            fix(new MaintenanceTypeFixer());
            fix(new RegionalizationParentNodeFixer());
            fix(new LumSearchPdfTypeFixer());
            fix(new OverrideModelGeometryEnumFixer());
            fix(new CountryToRegionAssignmentFixer(_errors));
            fix(new AfricanRegionTemplateFixer(_errors));
            fix(new ChineseTranslationFixer(_errors));
            fix(new LumSearchAttributeAddDiameterFixer(_errors));
            fix(new AbsolutePhotometryFixer(_errors));
            fix(new SwedishTranslationsFixer(_errors));
            fix(new FrenchTranslationsFixer(_errors));
            fix(new LdiMountingTypeFixer());
            fix(new FluorescentSpectraNameFixer());
            fix(new LampDataTablePreparationFixer());
            fix(new LampDataTableFixer());
            fix(new AddArticleImportTypeColumnFixer(pathToDatabaseToUpdate));
            fix(new LEDLifeTimeFixer());
            fix(new LedCctFixer());
            fix(new GeometryFixer());
            fix(new LdiContentIndexFixer(pathToDatabaseToUpdate));
            fix(new NodeTypeIdIndexFixer(pathToDatabaseToUpdate));
            fix(new FileContentChecksumIndexFixer(pathToDatabaseToUpdate));
            fix(new TableNameContentIndexFixer(pathToDatabaseToUpdate));
            fix(new LumDistTypeFixer(pathToDatabaseToUpdate));
            var absoluteEquipmentFixer = new AbsoluteEquipmentFixer();
            // Forwarded to this class's own events, so subscribers of the updater receive this
            // fixer's progress; this is wired up before the fixer runs.
            absoluteEquipmentFixer.ProgressChanged += InvokeProgressChanged;
            absoluteEquipmentFixer.EquipmentUpdateFinished += InvokeEquipmentUpdateFinished;
            fix(absoluteEquipmentFixer);

            // End of fixes. Since fixes will executed only once after a table update, the orphan fixer should be executed at any time.
            fix(new OrphansFixer());
        }

        /// <summary>
        /// Query if the absolute equipment fix should be executed. The fix will be executed if the tool
        /// option MergeLEDs is enabled or not set and the lamp data still require it.
        /// </summary>
        /// <param name="dba">A dba object which is connected to the database.</param>
        /// <returns>True if the option is enabled or not set and the lamp data lack the IsReusableLed column or contain
        /// absolute photometries without it, false otherwise.</returns>
        public bool IsAbsoluteEquipmentFixNecessaryAndEnabled(DBA dba)
        {
            // An unset option (null) counts as enabled.
            if (!(bool) (ToolSettingsAccess.GetOption(MergeLEDsOptionKey) ?? true))
                return false;
 
             // Fetches one row only to inspect the column schema; a table without IsReusableLed
             // returns true.
             if (dba.ExecuteDBQuery("SELECT TOP 1 * FROM LampData", null, false).Columns.Contains("IsReusableLed"))
             {
                 // True when any absolute-photometry row has no IsReusableLed value.
                 var dataRows = dba.ExecuteDBQuery(
                     "SELECT * " +
                     "FROM LampData " +
                     "WHERE IsAbsolutePhotometry = 1 AND IsReusableLed is null", null, false).Rows;

                 if (dataRows.Count > 0)
                     return true;

                 return false;
             }
             return true;
         }

        /// <summary>
        /// Raised only through AbsoluteEquipmentFixer.
        /// </summary>
        public event Action<string> ProgressChanged;

        private void InvokeProgressChanged(string value)
        {
            // Does nothing when there are no subscribers.
            ProgressChanged?.Invoke(value);
        }

        public event Action EquipmentUpdateFinished;

        private void InvokeEquipmentUpdateFinished()
        {
            EquipmentUpdateFinished?.Invoke();
        }

    }
}
