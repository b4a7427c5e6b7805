using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Landeno.Data.OleDatabases;
using Structure.LUMsearchManufFeatures.Container;
using Structure.LumSearchDataAccess;
using Structure.Repositories;
using Structure.ULDAccessories;
using StructureEnums;
using Accessory = Structure.Accessory;

namespace Structure
{
    /// <summary>
    /// This class provides all methods needed to handle with the ULD database
    /// </summary>
    public partial class DBA
    {
        private const string _minDBStructure = "3.0.1.0";

        /// <summary>
        /// Created only when the constructor is asked to update the structure and null otherwise.
        /// ErrorsOnStructureUpdate treats null as having no errors.
        /// </summary>
        private readonly DatabaseStructureUpdater    _databaseStructureUpdater;
        private readonly DBI                         _dbi;
        private readonly string                      _dbPath;
        /// <summary>
        /// Static, so every DBA in the process shares one file content cache. Its limit, its
        /// contents, ClearCache and the serialize and deserialize calls all act across instances.
        /// </summary>
        private static   ContentCache                _fileContentCache = new ContentCache();
        /// <summary>
        /// Per-instance article cache, so DBA objects opened on different files never share cached
        /// products.
        /// </summary>
        private readonly ObjectCache _articleCache = new ObjectCache();
        /// <summary>
        /// Index 0 holds the article cache hits and index 1 the misses. This array is what the
        /// constructor hands to RepositoryStorage as ArticleCacheStats. The properties below only
        /// read it.
        /// </summary>
        private readonly Int64[] _articleCacheStats = new Int64[2];
        /// <summary>
        /// A bool, so the constructor gives RepositoryStorage a copy of its value at that moment.
        /// This is why the UseCatalogueCache setter writes both this field and the storage.
        /// </summary>
        private          bool     _useCatalogueCache;
        /// <summary>
        /// Per-instance item cache, limited to 250 entries by the constructor.
        /// </summary>
        private readonly ObjectCache _objectCache      = new ObjectCache();
        /// <summary>
        /// Same layout as the article statistics: [0] holds hits and [1] holds misses. It is handed
        /// to RepositoryStorage as ObjectCacheStats.
        /// </summary>
        private readonly Int64[]     _objectCacheStats = new Int64[2];

        /// <summary>
        /// Handed to RepositoryStorage as TempIdTable. The keys are Geometry objects, so lookups
        /// use Geometry's Equals and GetHashCode. That means reference identity unless Geometry
        /// overrides them.
        /// </summary>
        private readonly Dictionary<Geometry, object>
            _tempIDTable = new Dictionary<Geometry, object>();

        /// <summary>
        /// Static fields, so one value applies to every DBA in the process. Nothing in this class
        /// resets them.
        /// </summary>
        public static bool IsRunningOnAutoUpdater;
        public static bool RunAbsoluteEquipmentFixer;

        /// <summary>
        /// enum CacheStrategy (Specifies algorithm that is used for for clearing object cache)
        /// </summary>
        public enum CacheStrategy
        {
            /// <summary>Fist in first out (FIFO), oldest items will be removed first</summary>
            FIFO,
            /// <summary>Last recently used (LRU), latest used items will be removed first</summary>
            LRU,
            /// <summary>Least frequently used (LFU), least frequently used items will be removed first</summary>
            LFU,
            /// <summary>Random, random items will be removed</summary>
            Random
        }

        /// <summary>
        /// Assigned at the very end of the constructor, after any structure update. It is therefore
        /// still null while UpdateDatabaseIfRequired runs.
        /// </summary>
        public LumsearchAttributeDataAccess LumsearchDataAccess { get; }

        /// <summary>
        /// Also assigned only after the structure update, so it is still null during that update.
        /// </summary>
        public UserPropertyProvider UserPropertyProvider { get; }

        /// <summary>
        /// Opens a connection to the database. 
        /// </summary>
        /// <param name="dbPath">Physical path to database file, include *.accdb or *mdb (deprecated)!</param>
        public DBA(string dbPath) : this(dbPath, false){}

        /// <summary>
        /// Opens a connection to the database and optionally checks the database's schema version.
        /// </summary>
        /// <param name="dbPath">Physical path to database file, include *.accdb or *mdb (deprecated)!</param>
        /// <param name="updateStructure">whether or not to update database schema</param>
        public DBA(string dbPath, bool updateStructure = false)
        {
            // Stored exactly as given. PathToDatabaseFile returns this string, and
            // RepositoryStorage receives it as DbPath.
            _dbPath = dbPath;
            // One DBI per DBA. Every repository registered below is built on this same instance,
            // so they all work on one connection.
            _dbi = new DBI(dbPath);

            // 20 * 1024 * 1024 = 20,971,520. The cache is static, so constructing any DBA resets
            // FileCacheLimit for all instances and overrides a value set earlier.
            _fileContentCache.Limit = 20 * 1024 * 1024;
            // At most 250 entries. ItemCacheLimit can change this afterwards.
            _objectCache.Limit = 250;
            // At most 10 products. ArticleCacheLimit can change this afterwards.
            _articleCache.Limit = 10;

            // Built once and shared by all repositories. The value-type settings here are copies
            // taken at this moment: DeactivateFileCache, UseCatalogueCache and the two false
            // flags. Later changes to the static DeactivateFileCache do not reach this storage.
            // UseCatalogueCache and LoadFileContentWithoutLdi are kept current only because their
            // setters write the storage directly.
            var storage = new RepositoryStorage(_dbi)
                          {
                              TempIdTable = _tempIDTable,
                              FileContentCache = _fileContentCache,
                              DeactivateFileCache = DeactivateFileCache,
                              ForSearchTableBuilderOnly = false,
                              UseFileContentCache = false,
                              ObjectCache = _objectCache,
                              ArticleCache = _articleCache,
                              UseCatalogueCache = _useCatalogueCache,
                              ArticleCacheStats = _articleCacheStats,
                              ObjectCacheStats = _objectCacheStats,
                              DbPath = _dbPath
                          };

            // The locator must be filled before the structure update below. The updater is handed
            // this DBA, and all of its members reach the database through Locator.
            Locator = new RepositoryLocator();
            // The lambda returns the captured storage object, so every Resolve<RepositoryStorage>
            // yields this one instance. The storage-backed properties rely on that.
            Locator.Register(() => storage);
            // All remaining registrations build their repository on the shared _dbi.
            Locator.Register(() => new DatabaseRepository(_dbi));
            Locator.Register(() => new StructureRepository(_dbi));
            Locator.Register(() => new FileRepository(_dbi));
            Locator.Register(() => new SpectrumRepository(_dbi));
            Locator.Register(() => new FilterRepository(_dbi));
            Locator.Register(() => new DesignCategoryRepository(_dbi));
            Locator.Register(() => new TemplateRepository(_dbi));
            Locator.Register(() => new GroupRepository(_dbi));
            Locator.Register(() => new AccessoryRepository(_dbi));
            Locator.Register(() => new MountingRepository(_dbi));
            Locator.Register(() => new ModuleRepository(_dbi));
            Locator.Register(() => new GeometryRepository(_dbi));
            Locator.Register(() => new LumSearchRepository(_dbi));
            Locator.Register(() => new LampRepository(_dbi));
            Locator.Register(() => new HierarchyRepository(_dbi));
            Locator.Register(() => new ManufacturerInfoRepository(_dbi));
            Locator.Register(() => new ArticleRepository(_dbi));
            Locator.Register(() => new PhotometryRepository(_dbi));
            Locator.Register(() => new DatabaseLabelRepository(_dbi));
            Locator.Register(() => new CountryRepository(_dbi));
            Locator.Register(() => new RegionRepository(_dbi));
            Locator.Register(() => new AttributeRepository(_dbi));

            // With updateStructure false, no updater is created and the file is used at whatever
            // schema version it already has.
            if (updateStructure)
            {
                _databaseStructureUpdater = new DatabaseStructureUpdater();
                // Runs inside the constructor. If it throws, the exception leaves the constructor
                // and no DBA object is returned.
                _databaseStructureUpdater.UpdateDatabaseIfRequired(this, false);
            }

            // Created only after the update has finished. Both receive this DBA, which by now has
            // its locator fully populated.
            LumsearchDataAccess = new LumsearchAttributeDataAccess(this);
            UserPropertyProvider = new UserPropertyProvider(this);
        }

        /// <summary>
        /// Gets path to database file.
        /// </summary>
        /// <value>a string value representing the path to the database file</value>
        public string PathToDatabaseFile
        {
            get { return _dbPath; }
        }

        /// <summary>
        /// Gets occurred errors while updating the database structure
        /// </summary>
        public IEnumerable<ErrorItem> ErrorsOnStructureUpdate
        {
            get
            { 
                // Returns an empty sequence, never null, when the instance was built without an
                // update.
                return _databaseStructureUpdater == null ? 
                    Enumerable.Empty<ErrorItem>() : 
                    _databaseStructureUpdater.GetErrors();
            }
        }
        /// <summary>
        /// Every wrapper method in this class resolves its repository through this property at call
        /// time. Replacing the locator therefore redirects all of them at once.
        /// </summary>
        internal RepositoryLocator Locator { get; set; }

        public bool LoadFileContentWithoutLdi
        {
            // There is no backing field in DBA; the value lives only in the shared
            // RepositoryStorage.
            get { return Locator.Resolve<RepositoryStorage>().LoadFileContentWithoutLdi; }
            set { Locator.Resolve<RepositoryStorage>().LoadFileContentWithoutLdi = value; }
        }

        /// <summary>
        ///  Returns reference to internal OleDbConnection
        /// </summary>
        public System.Data.OleDb.OleDbConnection OleDbConnection
        {
            get
            {
                // This is the connection that every repository uses through _dbi. Closing or
                // reconfiguring it here affects all of them.
                return _dbi.OleDbConnection;
            }
        }

        /// <summary>
        /// Returns the current DBMS type. Note: ULD currently supports only Microsoft Access databases.
        /// </summary>
        /// <value><see cref="DatabaseTypes">DatabaseTypes</see></value>
        public static DatabaseTypes DBMSType
        {
            get
            {
                // Static, and the same for every instance. It is an enum cast of DBI.DBType.
                return (DatabaseTypes)DBI.DBType;
            }
        }

        /// <summary>
        /// Returns the min required version of the database file
        /// </summary>
        /// <value>a string value representing the min required database version e.g.: 3.0.2.0</value>
        public static string MinRequiredDBStructure
        {
            get
            {
                return _minDBStructure;
            }
        }

        /// <summary>
        /// gets / sets file cache limit
        /// </summary>
        public static long FileCacheLimit
        {
            // Static, so a new value applies to every DBA. The next DBA constructor sets it back
            // to 20,971,520.
            get { return _fileContentCache.Limit; }
            set { _fileContentCache.Limit = value; }
        }

        /// <summary>
        /// gets / sets maximum number of items stored in Item Cache
        /// </summary>
        public long ItemCacheLimit
        {
            get
            {
                return _objectCache.Limit;
            }
            set
            {
                // Affects only this instance's item cache; other DBA objects keep their own limit.
                _objectCache.Limit = value;
            }
        }

        /// <summary>
        /// gets number of items in Item Cache
        /// </summary>
        public int ItemCacheCount
        {
            get
            {
                return _objectCache.ItemCount;
            }
        }

        /// <summary>
        /// gets number of hits when using Item Cache
        /// </summary>
        public Int64 ItemCacheHits
        {
            get
            {
                // Read from [0]. Hit ratio = hits / (hits + misses); for example, 750 hits and 250
                // misses give 0.75.
                return _objectCacheStats[0];
            }
        }

        /// <summary>
        /// gets number of Item Cache misses
        /// </summary>
        public Int64 ItemCacheMisses
        {
            get
            {
                // Read from [1]. ResetItemCacheStats sets it back to 0 without touching the cached
                // items.
                return _objectCacheStats[1];
            }
        }

        /// <summary>
        /// gets / sets cache strategy for Item Cache
        /// </summary>
        /// <value>a <see cref="CacheStrategy">CacheStrategy</see> enumeration value</value>
        public CacheStrategy ItemCacheStrategy
        {
            get
            {
                return _objectCache.CacheStrategy;
            }
            set
            {
                _objectCache.CacheStrategy = value;
            }
        }

        /// <summary>
        /// Gets / sets maximum number of products currently stored in article cache
        /// </summary>
        public long ArticleCacheLimit
        {
            get { return _articleCache.Limit; }
            set { _articleCache.Limit = value; }
        }

        /// <summary>
        /// Gets number of products in article cache
        /// </summary>
        public int ArticleCacheCount
        {
            get { return _articleCache.ItemCount; }
        }

        /// <summary>
        /// Gets number of hits when using article cache
        /// </summary>
        public Int64 ArticleCacheHits
        {
            // Read from [0] of the article statistics array.
            get { return _articleCacheStats[0]; }
        }

        /// <summary>
        /// Gets number of misses when using article cache
        /// </summary>
        public Int64 ArticleCacheMisses
        {
            // Read from [1] of the article statistics array.
            get { return _articleCacheStats[1]; }
        }

        /// <summary>
        /// Gets/ sets cache strategy for item cache
        /// </summary>
        /// <value>a <see cref="CacheStrategy">CacheStrategy</see> enumeration value</value>
        public CacheStrategy ArticleCacheStrategy
        {
            get { return _articleCache.CacheStrategy; }
            set { _articleCache.CacheStrategy = value; }
        }

        /// <summary>
        /// gets connection state
        /// </summary>
        public ConnectionState State
        {
            get
            {
                return _dbi.State;
            }
        }

        /// <summary>
        /// Returns whether file cache is disabled or not
        /// </summary>
        public static bool DeactivateFileCache
        {
            // Static, and read only once per DBA, when the constructor copies it into
            // RepositoryStorage. Setting it afterwards does not change storages that already
            // exist.
            get;
            set;
        }

        /// <summary>
        /// retrieves current file cache size
        /// </summary>
        public static long CurrentFileCacheSize
        {
            // The cache is static, so this size includes content loaded through any DBA in the
            // process.
            get { return _fileContentCache.CurrentSize; }
        }

        /// <summary>
        /// Whether to use cached product lookups 
        /// </summary>
        public bool UseCatalogueCache
        {
            get
            {
                return _useCatalogueCache;
            }
            set
            {
                // Field and storage are written together. The getter reads only the field, so both
                // stay equal only while the storage flag is changed through this setter.
                _useCatalogueCache = value;
                Locator.Resolve<RepositoryStorage>().UseCatalogueCache = value;
            }
        }

        /// <summary>
        /// Removes all items stored in cache.
        /// </summary>
        /// <remarks>If the database is locked you cannot erase the file content cache.</remarks>
        public void ClearCache()
        {
            // The file content cache is static. Clearing it drops content cached for every DBA in
            // the process, not just this one.
            _fileContentCache.Clear();
            _objectCache.Clear();
            _articleCache.Clear();

			// Reached through the type name, so this callback list is shared process-wide like the
			// file cache and is emptied for everyone.
			LazyULDAccessories.CallBacks.Clear();
        }

        /// <summary>
        /// Opens a connection to the database
        /// </summary>
        public void OpenDBConnection()
        {
            _dbi.OpenDBConnection();
        }

        /// <summary>
        /// Begins a transaction on the database
        /// </summary>
        public void BeginTransaction()
        {
            _dbi.BeginTransaction();
        }

        /// <summary>
        /// Ends a working transaction in the database and commits all changes
        /// </summary>
        public void EndTransaction()
        {
            _dbi.EndTransaction();
        }

        /// <summary>
        /// Cancels a working transaction and rolls back all changes which was made since the transaction begins
        /// </summary>
        public void RollBackTransaction()
        {
            _dbi.RollBackTransaction();
        }

        /// <summary>
        /// Closes the connection to the database
        /// </summary>
        public void CloseDBConnection()
        {
            _dbi.CloseDBConnection();
        }

        /// <summary>
        /// Resets cache statistic parameter e.g. hits and misses
        /// </summary>
        public void ResetItemCacheStats()
        {
            // Both counters return to zero. The cached items and the limit are left untouched.
            _objectCacheStats[0] = 0;
            _objectCacheStats[1] = 0;
        }

        /// <summary>
        /// resets article cache statistic parameters e.g. hits and misses
        /// </summary>
        public void ResetArticleCacheStats()
        {
            // Both article counters return to zero. The cached products stay in place.
            _articleCacheStats[0] = 0;
            _articleCacheStats[1] = 0;
        }

        /// <summary>
        /// Serializes the file content cache, which can be useful after creating a big catalogue
        /// </summary>
        /// <param name="fileName">where to store the serialized cache</param>
        public static void SerializeFileCache(string fileName)
        {
            // Every exception is swallowed, including one from an unwritable path, so the caller
            // cannot tell whether the file was written.
            try
            {
                Helper.Serialize(_fileContentCache, fileName);
            }
            catch
            {
                //ignore silently
            }
        }

        /// <summary>
        /// Loads the file content cache if it did not exist already
        /// </summary>
        /// <param name="fileName">file where cache was stored</param>
        public static void DeserializeFileCache(string fileName)
        {
            try
            {
                // On success, the loaded object replaces the current cache outright, whatever the
                // current cache held.
                _fileContentCache = (ContentCache)Helper.Deserialize(fileName);
            }
            catch
            {
                // On any failure, such as a missing or unreadable file, a new empty cache takes
                // its place. The previously cached content and the limit set by the constructor
                // are discarded too.
                _fileContentCache = new ContentCache();
            }
        }

        public string ComputeAccessoryCombinationHash(IEnumerable<int> accessoryNodeIds, bool accessoryOrderMatters)
        {
            // With accessoryOrderMatters false, the same ids in a different order are meant to
            // produce the same hash. GetAccessoryCombination matches on this string.
            return Locator.Resolve<AccessoryRepository>().ComputeAccessoryCombinationHash(accessoryNodeIds, accessoryOrderMatters);
        }
    }
}
