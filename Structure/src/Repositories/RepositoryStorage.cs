using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Landeno.Data.OleDatabases;

namespace Structure.Repositories
{
    /// <summary>
    /// Class RepositoryStorage
    /// </summary>
    class RepositoryStorage : DataRepository
    {
        /// <summary>
        /// Only TempIdTable is created here. The caches, FileContentCache, the statistics arrays
        /// and DbPath stay null until a caller sets them.
        /// </summary>
        public RepositoryStorage(DBI dbi)
            : base(dbi)
        {
            TempIdTable = new Dictionary<Geometry, dynamic>();
        }

        /// <summary>
        /// Keys are compared with the Equals and GetHashCode of Geometry, so lookups depend on how
        /// Geometry defines them. Values are dynamic and are not type-checked at compile time.
        /// </summary>
        public Dictionary<Geometry, dynamic> TempIdTable { get; set; }

        /// <summary>
        /// The liste der FileContents für LuminaireData (Kompatibilität)
        /// </summary>
        public ContentCache FileContentCache { get; set; }
        /// <summary>
        /// Deaktiviert den Cache
        /// </summary>
        public bool DeactivateFileCache { get; set; }
        /// <summary>
        /// Für ImportTableBuilder. Dann nur die nötigsten Datenbankabfragen ausführen
        /// </summary>
        public bool ForSearchTableBuilderOnly { get; set; }
        /// <summary>
        /// Nur die nötigsten Informationen für das DistributionWindow laden
        /// </summary>
        public bool ForUldUsageOnly { get; set; }
        /// <summary>
        /// Single Group
        /// </summary>
        public bool WithoutGroups { get; set; }
        /// <summary>
        /// Gibt an, ob der File-Content Cache benutzt werden soll
        /// </summary>
        public bool UseFileContentCache { get; set; }
        /// <summary>
        /// Gibt an, ob der Artikel-Cache benutzt werden soll
        /// </summary>
        public bool UseCatalogueCache { get; set; }
        /// <summary>
        /// Object-Cache
        /// </summary>
        public ObjectCache ObjectCache { get; set; }
        /// <summary>
        /// Artikel-Cache
        /// </summary>
        public ObjectCache ArticleCache { get; set; }
        /// <summary>
        /// Hit/Miss-Zähler
        /// </summary>
        public long[] ObjectCacheStats { get; set; }

        /// <summary>
        /// Hit/Miss-Zähler
        /// </summary>
        public long[] ArticleCacheStats { get; set; }
        /// <summary>
        /// Gibt den Pfad zur DB an
        /// </summary>
        public string DbPath { get; set; }

        /// <summary>
        /// Like the other flags, these are only stored here and are read by other code.
        /// </summary>
        public bool GetOnlyLdcInfos { get; set; }
        public bool LoadFileContentWithoutLdi { get; set; }

        public void OnOperationFailed(DBAEventArgs args)
        {
        }
    }
}
