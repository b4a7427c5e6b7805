using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Data.OleDb;
using System.Collections.Generic;

using System.ComponentModel;
using Landeno.Data.OleDatabases;

using StructureEnums;
using Accessory = Structure.Accessory;
using Structure.Repositories;
using Structure.LUMsearchManufFeatures.Container;

namespace Structure
{
    public partial class DBA
    {
        /// <summary>
        /// reads and returns corresponding comment to a luminaire or lamp
        /// </summary>
        /// <param name="nodeId">the nodeId of a lamp or luminaire</param>
        /// <returns>string comment</returns>
        public string GetComment(int nodeId)
        {
            // Like every member of this partial, this resolves its repository from Locator at call
            // time and passes the arguments through unchanged. All repositories sit on the one
            // shared DBI.
            return Locator.Resolve<LampRepository>().GetComment(nodeId);
        }

        /// <summary>
        /// Returns a list of all spectrum items from database
        /// </summary>
        public List<Item> GetSpectrumItems()
        {
            // No transaction flag in this form; connection handling is left to the repository.
            return Locator.Resolve<SpectrumRepository>().GetSpectrumItems();
        }

        /// <summary>
        /// Returns a list of all LDC items from database
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<Item> GetLDCItems(bool transaction)
        {
            // The transaction flag is forwarded as given. The list comes straight from the file
            // repository.
            return Locator.Resolve<FileRepository>().GetLDCItems(transaction);
        }

        /// <summary>
        /// Retrieves from db a list of all possible hierarchy items in all diverse languages handled by database 
        /// </summary>
        /// <param name="langId">id of a diverse language</param>
        /// <param name="groupId">group node id </param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<LanguageDependentInformation> GetGroupAssignmentList(int langId,
                                                                         int groupId,
                                                                         bool transaction)
        {
            // Both ids are forwarded unchanged. The group repository resolves the
            // language-dependent entries for langId.
            return Locator.Resolve<GroupRepository>().GetGroupAssignmentList(langId, groupId, transaction);
        }

        /// <summary>
        /// Returns the node type id of a specified node 
        /// </summary>
        /// <param name="nodeId">id of the node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>id of node type</returns>
        public int GetNodeTypeID(
            int nodeId,
            bool transaction
            )
        {
            // The node type comes from the structure repository. GetNodeSubTypeID below is its
            // counterpart for the subtype.
            return Locator.Resolve<StructureRepository>().GetNodeTypeId(nodeId, transaction);
        }
        

        /// <summary>
        /// Returns the node subtype id of a specified node 
        /// </summary>
        /// <param name="nodeId">node id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>id of the node subtype</returns>
        public int GetNodeSubTypeID(
            int nodeId,
            bool transaction
            )
        {
            return Locator.Resolve<StructureRepository>().GetNodeSubTypeId(nodeId, transaction);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns a list of all design/environment category items from the database connected to the specified node
        /// </summary>
        /// <param name="nodeId">node id</param>
        /// <param name="langId">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>
        /// A list of all design/environment categories related to the specified node in the 
        /// specified language. <see cref="DesignCategory">DesignCategory</see> list.
        /// </returns>
        public List<DesignCategory> GetDesignCategoryList(
            int nodeId,
            int langId,
            bool transaction
            )
        {
            return Locator.Resolve<DesignCategoryRepository>().GetDesignCategoryList(nodeId, langId, transaction);
        }

        /// <summary>
        /// Returns the design category with the specified node id
        /// </summary>
        /// <param name="nodeId">node id</param>
        /// <param name="langId">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DesignCategory GetDesignCategory(int nodeId, int langId, bool transaction)
        {
            // Overload keyed by node id. The one below selects by the pair dxId and dcId instead.
            return Locator.Resolve<DesignCategoryRepository>().GetDesignCategory(nodeId, langId, transaction);
        }

        /// <summary>
        /// Returns the design category with the specified ids
        /// </summary>
        /// <param name="dxId">ralneren id</param>
        /// <param name="dcId">design category id</param>
        /// <param name="langId">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DesignCategory GetDesignCategory(int dxId, int dcId, int langId, bool transaction)
        {
            // Three ids plus the transaction flag. Despite sharing a name with the node-id
            // overload, the first argument is not a node id.
            return Locator.Resolve<DesignCategoryRepository>().GetDesignCategory(dxId, dcId, langId, transaction);
        }

        /// <summary>
        /// Returns a list of all search criterion items from the database related to the specified node
        /// </summary>
        /// <param name="nodeId">node id of the search criteria node</param>
        /// <param name="langId">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>
        /// A list of all search criterions related to the specified node in the 
        /// specified language. <see cref="DesignCategory">DesignCategory</see> list.
        /// </returns>
        public List<DesignCategory> GetSearchCriteriaList(
            int langId,
            int searchCriteriaId,
            bool transaction)
        {
            // Parameter order is langId first, then searchCriteriaId. This is the reverse of the
            // other design category lookups, which take the node id first.
            return Locator.Resolve<DesignCategoryRepository>().GetSearchCriteriaList(langId, searchCriteriaId, transaction);
        }

        /// <summary>
        /// Gets a list of design criteria <see cref="LanguageDependentInformation" />
        /// </summary>
        /// <param name="langId"> language ID</param>
        /// <param name="designCriterionId">the design criterion Id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<LanguageDependentInformation> GetDCList(
            int langId,
            int designCriterionId,
            bool transaction)
        {
            return Locator.Resolve<DesignCategoryRepository>().GetDCList(langId, designCriterionId, transaction);
        }

        /// <summary>
        /// Returns a list of available mounting places which are available to select them as criterion to geometry combination
        /// </summary>
        /// <param name="langID">language ID</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns></returns>
        public List<Item> GetMountingPlaceList(int langID, bool transaction)
        {
            return Locator.Resolve<DesignCategoryRepository>().GetMountingPlaceList(langID, transaction);
        }

        /// <summary>
        /// Determines if the specified identifier is already in use in the database
        /// </summary>
        /// <param name="identifier">string the identifier</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>bool a value indicating whether the identifier is in use in the database or not</returns>
        public bool CheckIdentifier(string identifier, bool transaction)
        {
            // Returns only whether the identifier is taken. GetArticleIDByIdentifier returns the
            // node id itself.
            return Locator.Resolve<ArticleRepository>().CheckIdentifier(identifier, transaction);
        }

        /// <summary>
        /// Returns the article node id by indentifier
        /// </summary>
        /// <param name="identifier">string article identifier</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>node id</returns>
        public int GetArticleIDByIdentifier(string identifier, bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().GetArticleIDByIdentifier(identifier, transaction);
        }

        /// <summary>
        /// gets items with article identifier and name
        /// </summary>
        /// <param name="langId">Id indicating current client language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>A List of items with NodeId, Name and Identifier of all products stored in the database</returns>
        public List<Item> GetArticleDescriptionList(int langId, bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().GetArticleDescriptionList(langId, transaction);
        }

        /// <summary>
        /// Returns all existing spectrums in ULD database
        /// </summary>
        /// <returns>list of spectrum instances</returns>
        public List<Spectrum> GetSpectrumList()
        {
            // Unfiltered and without a transaction flag. The typed overloads below filter by
            // spectrum type.
            return Locator.Resolve<SpectrumRepository>().GetSpectrumList();
        }

        /// <summary>
        /// Returns all existing spectrums in ULD database of specific type (SPD or TLCI)
        /// </summary>
        /// <param name="type">spectrum type <see cref="SpectrumTypes"/></param>
        /// <returns></returns>
        public List<Spectrum> GetSpectrumList(int type)
        {
            // type is an int; values come from SpectrumTypes. This overload takes no transaction
            // flag.
            return Locator.Resolve<SpectrumRepository>().GetSpectrumList(type);
        }

        /// <summary>
        /// Returns all existing spectrums in ULD database of specific type (SPD or TLCI)
        /// </summary>
        /// <param name="type">specrum type <see cref="SpectrumTypes"/></param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a list of spectrums</returns>
        public List<Spectrum> GetSpectrumList(int type, bool transaction)
        {
            return Locator.Resolve<SpectrumRepository>().GetSpectrumList(type, transaction);
        }

        /// <summary>
        /// Retrieves spectrum with the specified id
        /// </summary>
        /// <param name="id">spectrum id</param>
        /// <returns>spectrum</returns>
        public Spectrum GetSpectrum(int id)
        {
            // Overload without a transaction flag; the repository chooses how to connect.
            return Locator.Resolve<SpectrumRepository>().GetSpectrum(id);
        }

        /// <summary>
        /// Retrieves spectrum with the specified id
        /// </summary>
        /// <param name="id">spectrum id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>spectrum</returns>
        public Spectrum GetSpectrum(int id, bool transaction)
        {
            return Locator.Resolve<SpectrumRepository>().GetSpectrum(id, transaction);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns the lamp type ID of a specified node. Lamp Type ID describes the type of a lamp.
        /// </summary>
        /// <param name="nodeId">node id of the lamp (which is a node of type: Article), the path to this lamp node have to correspond to the
        /// following rule: Helper -> CustEquPro -> CustDesCategories -> LampType -> GUILampType -> LampChar -> Lamp
        /// </param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>{@See StructureEnums.LampType} lamp type id or -1 if look up fails</returns>
        public int GetLampTypeID(
            int nodeId,
            bool transaction
            )
        {
            // Per the summary, -1 means the look-up along the described path failed. Callers must
            // check for it before casting to LampType.
            return Locator.Resolve<DesignCategoryRepository>().GetLampTypeID(nodeId, transaction);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Returns the LuminaireInfo ID of the specified luminaire
        /// </summary>
        /// <param name="mountingTypeId">Mounting Type of the desired luminaire</param>
        /// <param name="shape3dId">3d Shape of the desired luminaire</param>
        /// <param name="lumDistTypeId">luminous distribution type</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the requested luminaire geometry <see name="Geometry">Geometry</see></returns>
        public int GetLuminaireInfoID(
            int mountingTypeId,
            int shape3dId,
            int lumDistTypeId,
            bool transaction
            )
        {
            // Takes three ids that together select one luminaire info row, and returns only its
            // id.
            return Locator.Resolve<ArticleRepository>().GetLuminaireInfoID(mountingTypeId, shape3dId, lumDistTypeId, transaction);
        }
        //---------------------------------------------------------------------

        /// <summary>
        /// Returns a DataTable instance containing rows for each article holding
        /// node id, name, mounting type id, 3d shape id, light distribution type,
        /// length (width), height (depth), and width (height), in that order (node-
        /// id, name, mounting type id, ...). User defined mounting types are mapped.
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a DataTable</returns>
        public DataTable GetLuminaireTable(bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().GetLuminaireTable(transaction);
        }

        /// <summary>
        /// Returns a DataTable instance containing rows for each of the articles holding
        /// node id, name, mounting type id, 3d shape id, light distribution type,
        /// length (width), height (depth), and width (height), in that order (node-
        /// ids whereby node id, name, mounting type id, ...). User defined mounting types are
        /// mapped.
        /// </summary>
        /// <param name="articleNodeIDs">a <see cref="List{Int}">List</see> array of articles</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a DataTable instance</returns>
        public DataTable GetLuminaireTable(List<int> articleNodeIDs, bool transaction)
        {
            // The list is forwarded as given, so an empty list reaches the repository unchanged.
            return Locator.Resolve<ArticleRepository>().GetLuminaireTable(articleNodeIDs, transaction);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Looks up the geometry of a luminaire referencing the mounting type of the
        /// luminaire and its 3d shape. A table containing appropriate geometry
        /// combinations is returned holding the geometry combination node id,
        /// light distribution type id, and the versions of the combination,
        /// length (width), height (depth), and width (height);
        /// </summary>
        /// <param name="ralnerenMountingTypeId">mounting type id</param>
        ///  <param name="guiShapeId">GUI shape id of the luminaire</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a table with combinations of light distribution types and datasets</returns>
        public DataTable GetAvailableGeometries(
            int ralnerenMountingTypeId, 
            int guiShapeId,
            bool transaction
            )
        {
            // ralnerenMountingTypeId is a RalneRen mounting type, not a user-defined one. The
            // user-defined mapping lives in MountingRepository.
            return Locator.Resolve<GeometryRepository>().GetAvailableGeometries(ralnerenMountingTypeId, guiShapeId, transaction);
        }
        //---------------------------------------------------------------------
        //liefert zu einer geometrie id die 3 Werte
        /// <summary>
        /// Looks up the geometry values for a geometry combination.
        /// </summary>
        /// <param name="geoId">geometry combination nodeid</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>version of length (width), height (depth), width (height) geometry</returns>
        public DataTable GetGeometryValues(int geoId, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryValues(geoId, transaction);
        }

        //looks for the lum id
        /// <summary>
        /// Looks up the geometry of an luminaire by the luminaire's mounting type id and gui shape id
        /// </summary>
        /// <param name="mountingTypeId">mounting type id</param>
        /// <param name="shape3dId">light distribution type id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the geometry of the luminaire</returns>
        public DataTable GetLuminaireGeometry(int mountingTypeId, int shape3dId, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetLuminaireGeometry(mountingTypeId, shape3dId, transaction);
        }
        //---------------------------------------------------------------------

        /// <summary>
        /// Returns the SpectrumID of a CIE Type spectrum
        /// </summary>
        /// <param name="nodeId">the spectrum's node id</param>
        public int GetSpectrumID(int nodeId)
        {
            // Only for spectra of CIE type, per the summary. User-defined spectra are read through
            // GetSpectrumContent.
            return Locator.Resolve<SpectrumRepository>().GetSpectrumId(nodeId);
        }

        /// <summary>
        /// Returns the SpectrumContent of a user defined (CUSTOMER or LANDENO) spectrum
        /// </summary>
        /// <param name="nodeId">nodeid of the spectrum node</param>
        public string GetSpectrumContent(int nodeId)
        {
            return Locator.Resolve<SpectrumRepository>().GetSpectrumContent(nodeId);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Retrieves an article from the table File for a given ID
        /// </summary>
        /// <param name="checksum">the internal unique checksum</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        [Obsolete("Use GetFileContentUsingFileCache for improved performance")]
        public byte[] GetFileContent(string checksum, bool transaction)
        {
            // Looks up by checksum without the file cache, unlike GetFileContentUsingFileCache.
            return Locator.Resolve<FileRepository>().GetFileContent(checksum, transaction);
        }

        /// <summary>
        /// Retrieves a photometry from the table File for a given file content id
        /// </summary>
        /// <param name="fileContentId">ID of given IES file. If 0 then an exception is thrown.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public byte[] GetFileContentUsingFileCache(int fileContentId, bool transaction)
        {
            // Goes through the shared file content cache. Per the parameter note, an id of 0
            // raises an exception instead of returning empty content.
            return Locator.Resolve<FileRepository>().GetFileContentUsingFileCache(fileContentId, transaction);
        }

        /// <summary>
        /// Retrieves a photometry from the table File for a given file content id
        /// </summary>
        /// <param name="checksum"> for which the corresponding IES file has to be looked up. If null or empty string then an exception is thrown.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public byte[] GetFileContentUsingFileCache(string checksum, bool transaction)
        {
            // Per the parameter note, a null or empty checksum raises an exception.
            return Locator.Resolve<FileRepository>().GetFileContentUsingFileCache(checksum, transaction);
        }
        //---------------------------------------------------------------------

        /// <summary>
        /// Retrieves a spectrum for the given node id
        /// </summary>
        /// <returns>
        /// <see cref="Structure.Spectrum">Spectrum</see> Object holding spectrum id and node id
        /// </returns>
        public Spectrum GetSpectrumByNodeID(
            int nodeId,
            bool transaction
            )
        {
            return Locator.Resolve<SpectrumRepository>().GetSpectrumByNodeId(nodeId, transaction);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// <para>
        /// Checks if the specified geometry height leo data exists in the 
        /// database. Comparison is made by comparing the contents of the wanted
        /// and available geometry height leo data object.
        /// </para>
        /// Find appropriate photometry id, else write to db
		/// look in geometry table whether height and 
		/// LEO Geometries exist 0 or -1 not found other
		/// otherwise store and return the id
        /// </summary>
        /// <param name="geoHeightLeo">the searched Geometry Height LEO data</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int CheckGeometryHeightLEOInDB(
            GeometryHeightLEO geoHeightLeo,
            bool transaction
            )
        {
            // The return value mixes a found id with the not-found markers 0 and -1 mentioned
            // above, so callers test for both before using it.
            return Locator.Resolve<GeometryRepository>().CheckGeometryHeightLEOInDB(geoHeightLeo, transaction);
        }

        /// <summary>
        /// Checks if the specified photometry data exists in the database.
        /// </summary>
        /// <param name="photoMf">the searched photometry data</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int CheckPhotometryMFInDB(
            PhotometryMF photoMf,
            bool transaction
            )
        {
            return Locator.Resolve<PhotometryRepository>().CheckPhotometryMFInDB(photoMf, transaction);
        }

        /// <summary>
        /// Checks if the specified photometry information data exists in the database
        /// </summary>
        /// <param name="info">the searched photometry information data.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int CheckInformationInDB(
            Information info,
            bool transaction
            )
        {
            return Locator.Resolve<StructureRepository>().CheckInformationInDB(info, transaction);
        }

        /// <summary>
        /// Checks if the specified lamp MF data exists in the database
        /// </summary>
        /// <param name="lampMf">the searched lamp MF data </param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int CheckLampMFInDB(
            LampMF lampMf,
            bool transaction
            )
        {
            return Locator.Resolve<LampRepository>().CheckLampMFInDB(lampMf, transaction);
        }

        /// <summary>
        /// Checks if the specified language dependent information data exists in the database
        /// </summary>
        /// <param name="info">the language dependent information data object.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int CheckLanguageDependentInformationInDB(
            LanguageDependentInformation info,
            bool transaction
            )
        {
            return Locator.Resolve<StructureRepository>().CheckLanguageDependentInformationInDB(info, transaction);
        }

        /// <summary>
        /// Returns the integer id, which is currently not used.
        /// <p>
        /// To  retrieve a id, which
        /// is currently not access: Search in "NodeLinks" "FileContent" "Spectrum"
        /// "Information" "LanguageDependentInformation" "LampMF" "PhotometryData"
        /// "PhotometryMF" "GeometryData"
        /// </p>
        /// <p>
        /// The table
        /// NodesLink is a crossreference table containing all the IDs of the the
        /// above tables (excluded NodesLink is excluded) to find out NodeType and
        /// SubType
        /// </p>
        /// </summary>
        public int GetNextFreeID(string table, bool transaction)
        {
            // Finds an unused id in the named table; the table name is forwarded as given.
            return Locator.Resolve<StructureRepository>().GetNextFreeId(table, transaction);
        }

        public int GetNextFreeID(string table, string idField, bool transaction)
        {
            // Variant that names the id column explicitly. Both strings are forwarded as given.
            return Locator.Resolve<StructureRepository>().GetNextFreeId(table, idField, transaction);
        }

        /// <summary>
        /// <p>
        /// Returns the integer id, which is currently not used to retrieve a id,
        /// which is currently not access: In table "Information" or
        /// "LanguageDependentInformation" to get free id inside the range
        /// definition(so old and new elements can still sort correctly
        /// </p>
        /// </summary>
        public int GetNextFreeID(string table, int landenoDefined, bool transaction)
        {
            // landenoDefined picks the id range that the summary describes, so that old and new
            // entries keep sorting correctly.
            return Locator.Resolve<StructureRepository>().GetNextFreeId(table, landenoDefined, transaction);
        }

        /// <summary>
        /// Saves the specified Information object into the Information Table of
        /// the database. <p> The NodeType was already handled (set by the
        /// application, which calls this method.)<br/> The NodeSubType was
        /// already controlled in the setter method.</p><p> Look, if the object
        /// could was not present in DB. If it was not, generate an unique
        /// SubID and sortNo and store the infos into the table. After saving
        /// the information set the ID-Value of the information to the new
        /// value. Thereafter, add a NodesLink entry tp refer to the Information
        /// object.</p>
        /// </summary>
        public bool SaveInformation(Information info)
        {
            // Overload without a transaction flag. The two-argument overload further down lets the
            // caller choose.
            return Locator.Resolve<StructureRepository>().SaveInformation(info);
        }

        /// <summary>
        /// Updates the link to an accessory combination with modification optional
        /// </summary>
        /// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="modificationId">id of modification</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>whether update was successful</returns>
        public bool UpdateModificationLink(int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            // Assumes a luminaire. Lamp links need the overload that takes AccessoryProductType.
            return UpdateModificationLink(AccessoryProductType.Luminaire, articleNodeId, combiId, modificationId, transaction);
        }

        /// <summary>
        /// Updates the link to an accessory combination with modification optional
        /// </summary>
        /// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="modificationId">id of modification</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>whether update was successful</returns>
        public bool UpdateModificationLink(AccessoryProductType apt, int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            // Only Luminaire and Lamp are handled. Every other AccessoryProductType value ends in
            // NotImplementedException.
            if (apt == AccessoryProductType.Luminaire)
            {
                return Locator.Resolve<AccessoryRepository>().UpdateLuminaireModificationLink(articleNodeId, combiId, modificationId, transaction);
            }
            if (apt == AccessoryProductType.Lamp)
            {
                return Locator.Resolve<AccessoryRepository>().UpdateLampModificationLink(articleNodeId, combiId, modificationId, transaction);
            }

            // Thrown before any repository call, so nothing is written for an unsupported type.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets modification which is to be used with accessory combination.
        /// Returns 0 if accessory combination or link to accessory combination doesn't exist
        /// Returns -1 if information table is unmappable in RalneRen
        /// </summary>
        /// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>modification id (0 if modification row is null)</returns>
        public int GetModificationNodeId(int articleNodeId, int combiId, bool transaction)
        {
            // Assumes a luminaire. For lamps, pass AccessoryProductType.Lamp to the overload
            // below.
            return GetModificationNodeId(AccessoryProductType.Luminaire, articleNodeId, combiId, transaction);
        }

        /// <summary>
        /// Gets modification which is to be used with accessory combination.
        /// Returns 0 if accessory combination or link to accessory combination doesn't exist
        /// Returns -1 if information table is unmappable in RalneRen
        /// </summary>
        /// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>modification id (0 if modification row is null)</returns>
        public int GetModificationNodeId(AccessoryProductType apt, int articleNodeId, int combiId, bool transaction)
        {
            // Same dispatch as UpdateModificationLink: Luminaire and Lamp are supported, and
            // anything else throws.
            if (apt == AccessoryProductType.Luminaire)
            {
                return Locator.Resolve<AccessoryRepository>().GetModificationNodeIdForLuminaire(articleNodeId, combiId, transaction);
            }
            if (apt == AccessoryProductType.Lamp)
            {
                return Locator.Resolve<AccessoryRepository>().GetModificationNodeIdForLamp(articleNodeId, combiId, transaction);
            }

            // Thrown for any product type other than the two above, before the database is
            // queried.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets accessory combinations linked to an luminaire defined by given id
        /// </summary>
        /// <param name="articleNodeId">node id of selected luminaire</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of accessory combination ids</returns>
        public List<int> GetAccessoryCombinationsFromSelectedLuminaire(int articleNodeId, bool transaction)
        {
            // Single-article form. The List<int> overload below returns combinations for several
            // luminaires in one call.
            return Locator.Resolve<AccessoryRepository>().GetAccessoryCombinationsFromSelectedLuminaire(articleNodeId, transaction);
        }

        /// <summary>
        /// Gets accessory combinations linked to an luminaire defined by given id
        /// </summary>
        /// <param name="lampNodeId">node id of selected luminaire/lamp</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of accessory combination ids</returns>
        public List<int> GetAccessoryCombinationsFromSelectedLamp(int lampNodeId, bool transaction)
        {
            // Single-lamp form. The List<int> overload handles several lamps in one call.
            return Locator.Resolve<AccessoryRepository>().GetAccessoryCombinationsFromSelectedLamp(lampNodeId, transaction);
        }

        /// <summary>
        /// Gets accessory combinations linked to an article
        /// </summary>
        /// <param name="articleNodeIds">a list of node ids of selected article</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of accessory combination ids</returns>
        public List<int> GetAccessoryCombinationsFromSelectedLuminaire(List<int> articleNodeIds, bool transaction)
        {
            // Takes several ids at once, which spares one repository call per article.
            return Locator.Resolve<AccessoryRepository>().GetAccessoryCombinationsFromSelectedLuminaire(articleNodeIds, transaction);
        }

        /// <summary>
        /// Gets accessory combinations linked to an article
        /// </summary>
        /// <param name="articleNodeIds">a list of node ids of selected article</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of accessory combination ids</returns>
        public List<int> GetAccessoryCombinationsFromSelectedLamp(List<int> lampNodeIds, bool transaction)
        {
            return Locator.Resolve<AccessoryRepository>().GetAccessoryCombinationsFromSelectedLamp(lampNodeIds, transaction);
        }

        /// <summary>
        /// Gets accessories which are in the accessory combination
        /// </summary>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of accessory ids</returns>
        public List<int> GetAccessoriesFromCombination(int combiId, bool transaction)
        {
            // Returns only accessory ids. GetAccessory loads the accessory objects themselves.
            return Locator.Resolve<AccessoryRepository>().GetAccessoriesFromCombination(combiId, transaction);
        }

        /// <summary>
        /// returns a list of node ids which are luminaire accessories of the specified type (<see cref="AccessoryType"/>), and have been set isDeleted = 0
        /// </summary>
        /// <param name="accessoryType">accessory type as value defined in enum</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of accessory ids</returns>
        public List<int> GetLuminaireAccessoriesByType(AccessoryType accessoryType, bool transaction)
        {
            // Per the summary, only accessories with isDeleted = 0 are returned. Deleted ones come
            // from GetDeletedAccessoriesList.
            return Locator.Resolve<AccessoryRepository>().GetLuminaireAccessoriesByType(accessoryType, transaction);
        }

		/// <summary>
		/// returns a list of node ids which are lamp accessories of the specified type (<see cref="AccessoryType"/>), and have been set isDeleted = 0
		/// </summary>
		/// <param name="accessoryType">accessory type as value defined in enum</param>
		/// <param name="transaction">whether to use transaction to connect to the database</param>
		/// <returns>list of accessory ids</returns>
        public List<int> GetLampAccessoriesByType(AccessoryType accessoryType, bool transaction)
        {
            return Locator.Resolve<AccessoryRepository>().GetLampAccessoriesByType(accessoryType, transaction);
        }

		/// <summary>
		/// returns the node id of an accessory combination, which has the same MD5 hash,
		/// therefore the same accessories but not necessarily in the same order
		/// </summary>
		/// <param name="hash">MD5 hash of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>0 if node doesn't exist</returns>
        public int GetAccessoryCombination(string hash, bool transaction)
        {
            // Matches on the hash string only. It therefore has to be built the way the stored
            // hash was, for example with ComputeAccessoryCombinationHash and the same order flag.
            // Per the summary, 0 means not found.
            return Locator.Resolve<AccessoryRepository>().GetAccessoryCombination(hash, transaction);
        }

        /// <summary>
        /// returns the number of articles (luminaire or lamps), which use the accessory combination
        /// </summary>
        /// <param name="combiId">id of combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>count of use</returns>
        public int GetAccessoryCombinationUseCount(int combiId, bool transaction)
        {
            // Counts luminaire use only. Lamp use needs the typed overload.
            return GetAccessoryCombinationUseCount(AccessoryProductType.Luminaire, combiId, transaction);
        }

        /// <summary>
        /// returns the number of articles (luminaire or lamps), which use the accessory combination
        /// </summary>
        /// <param name="combiId">id of combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>count of use</returns>
        public int GetAccessoryCombinationUseCount(AccessoryProductType apt, int combiId, bool transaction)
        {
            // Luminaire and Lamp each have their own count. Any other type throws below.
            if (apt == AccessoryProductType.Luminaire)
            {
                return Locator.Resolve<AccessoryRepository>().GetLuminaireAccessoryCombinationUseCount(combiId, transaction);
            }
            if (apt == AccessoryProductType.Lamp)
            {
                return Locator.Resolve<AccessoryRepository>().GetLampAccessoryCombinationUseCount(combiId, transaction);
            }

            // Thrown for product types other than Luminaire and Lamp.
            throw new NotImplementedException();
        }

        /// <summary>
        /// tests if luminaire has the specified accessory combination
        /// </summary>
        /// <param name="articleNodeId">id of article</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>whether combination is in catalogue</returns>
        public bool HasAccessoryCombination(int articleNodeId, int combiId, bool transaction)
        {
            // Assumes a luminaire.
            return HasAccessoryCombination(AccessoryProductType.Luminaire, articleNodeId, combiId, transaction);
        }

        /// <summary>
        /// tests if luminaire has the specified accessory combination
        /// </summary>
        /// <param name="articleNodeId">id of article</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>whether combination is in catalogue</returns>
        public bool HasAccessoryCombination(AccessoryProductType apt, int articleNodeId, int combiId, bool transaction)
        {
            // Lamp is checked first. Every type other than Lamp and Luminaire yields false instead
            // of throwing as the sibling methods do.
            if(apt == AccessoryProductType.Lamp)
            {
              return Locator.Resolve<AccessoryRepository>().HasLampAccessoryCombination(articleNodeId, combiId, transaction);
            }

            // The && short-circuits, so the repository is not queried for an unsupported type.
            return apt == AccessoryProductType.Luminaire && Locator.Resolve<AccessoryRepository>().HasLuminaireAccessoryCombination(articleNodeId, combiId, transaction);
        }

		/// <summary>
		/// saves an accessory combination to the catalogue, onyx which are found by the provided ids, is the combination already present, no new one is created,
		/// but the there is a check whether the combination is still being used, if not it is set isDeleted (isDeleted could have been set true in the past)
		/// </summary>
		/// <param name="accessoryIds">list of accessory ids</param>
		/// <param name="accessoryOrderMatters">true if the order matters</param>
		/// <param name="transaction">whether to use transaction to connect to the database</param>
		/// <returns>a combination ID. That's the ID in NodeRelation table refering to the source AccessoryCombination.
		/// If that's 0 then there has been a problem, e.g. the managed combination already exists. 
		/// If the Combination was equal to an existing item, the do not update its NodeId as before!</returns>
        public int SaveAccessoryCombination(List<int> accessoryIds, bool accessoryOrderMatters, bool transaction)
        {
            // A returned 0 signals a problem, per the summary. Callers that go on to link the id
            // must test for 0 first.
            return Locator.Resolve<AccessoryRepository>().SaveAccessoryCombination(accessoryIds, accessoryOrderMatters, transaction);
        }

		/// <summary>
		/// create a link, which symbolizes the luminaire modification combination
		/// </summary>
		/// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
		/// <param name="combiId">id of accessory combination</param>
		/// <param name="modificationId">id of modification</param>
		/// <param name="transaction">whether to use transaction to connect to the database</param>
		/// <returns>whether new link entry was generated</returns>
        public bool SaveAccessoryCombiModification(int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            // Assumes a luminaire.
            return SaveAccessoryCombiModification(AccessoryProductType.Luminaire, articleNodeId, combiId, modificationId, transaction);
        }

        /// <summary>
        /// create a link, which symbolizes the luminaire modification combination
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>whether new link entry was generated</returns>
        public bool SaveAccessoryCombiModification(int articleNodeId, int combiId, bool transaction)
        {
            // Assumes a luminaire; no modification id is passed in this form.
            return SaveAccessoryCombiModification(AccessoryProductType.Luminaire, articleNodeId, combiId, transaction);
        }

		/// <summary>
		/// create a link, which symbolizes the luminaire modification combination
		/// </summary>
		/// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
		/// <param name="combiId">id of accessory combination</param>
		/// <param name="modificationId">id of modification</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>whether new link entry was generated</returns>
        public bool SaveAccessoryCombiModification(AccessoryProductType apt, int articleNodeId, int combiId, int modificationId, bool transaction)
        {
            // Same two-way dispatch as the other accessory methods.
            if (apt == AccessoryProductType.Luminaire)
            {
                return Locator.Resolve<AccessoryRepository>().SaveLuminaireAccessoryCombiModification(articleNodeId, combiId, modificationId, transaction);
            }
            if (apt == AccessoryProductType.Lamp)
            {
                return Locator.Resolve<AccessoryRepository>().SaveLampAccessoryCombiModification(articleNodeId, combiId, modificationId, transaction);
            }

            // Thrown for types other than Luminaire and Lamp; no link is written.
            throw new NotImplementedException();
        }

        /// <summary>
        /// create a link, which symbolizes the luminaire modification combination
        /// </summary>
        /// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>whether new link entry was generated</returns>
        public bool SaveAccessoryCombiModification(AccessoryProductType apt,  int articleNodeId, int combiId, bool transaction)
        {
            // Form without a modification id; it dispatches the same way.
            if (apt == AccessoryProductType.Luminaire)
            {
                return Locator.Resolve<AccessoryRepository>().SaveLuminaireAccessoryCombiModification(articleNodeId, combiId, transaction);
            }
            if (apt == AccessoryProductType.Lamp)
            {
                return Locator.Resolve<AccessoryRepository>().SaveLampAccessoryCombiModification(articleNodeId, combiId, transaction);
            }

            // Thrown for types other than Luminaire and Lamp.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Saves the specified lamp MF object into the table LampMF. 
        /// After saving the lamp MF set the ID-Value of the lamp MF to the new
        /// value. Thereafter, save the ID of the new lamp MF to the DesignCategories entry
        /// </summary>
        public bool SaveLampMF(LampMF lampMf)
        {
            // No transaction flag; the repository decides how the LampMF and its DesignCategories
            // entry are written.
            return Locator.Resolve<LampRepository>().SaveLampMF(lampMf);
        }

        /// <summary>
        /// Saves the specified Information object into the Information Table of
        /// the database. <p> The NodeType was already handled (set by the
        /// application which calls this method.) The NodeSubType was already
        /// controlled in the setter method.</p><p> Look, if the object could
        /// was not present in DB. If it was not, generate an unique SubID and
        /// sortNo and store the infos into the table. After saving the
        /// information set the ID-Value of the information to the new value
        /// Thereafter, add a NodesLink entry tp refer to the Information object
        /// </p>
        /// </summary>
        public bool SaveInformation(
            Information info,
            bool transaction
            )
        {
            // Same save as SaveInformation(Information), except that the caller chooses whether to
            // use a transaction.
            return Locator.Resolve<StructureRepository>().SaveInformation(info, transaction);
        }

        /// <summary>
        /// Saves the specified langdep information into the database. It is
        /// necessary to store to the nodesLink table first to determine the SubType.
        /// After storing set the laguage dependent information id to the new value and
        /// link it to the nodesLink table
        /// </summary>
        public bool SaveLanguageDependentInformation(LanguageDependentInformation info)
        {
            // No transaction flag. Per the summary, the NodesLink entry is written before the
            // information itself.
            return Locator.Resolve<StructureRepository>().SaveLanguageDependentInformation(info);
        }


        /// <summary>
        /// Saves a spectrum to database
        /// </summary>
        /// <param name="spec">spec object</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public bool SaveSpectrum(
            Spectrum spec, bool transaction
            )
        {
            // Returns whether the save succeeded. UpdateSpectrum changes an existing spectrum
            // instead.
            return Locator.Resolve<SpectrumRepository>().SaveSpectrum(spec, transaction);
        }

        /// <summary>
        /// Deletes a spectrum from database
        /// </summary>
        /// <param name="spectrumId">spectrum id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteSpectrum(int spectrumId, bool transaction)
        {
            // Deletes by spectrum id, not by node id.
            Locator.Resolve<SpectrumRepository>().DeleteSpectrum(spectrumId, transaction);
        }

        /// <summary>
        /// <para>
        /// which is easier to understand if we would use the following notation:
        /// deleteAllChildrenWithNodeType( id parentID, nodeType nType )
        /// </para>
        /// </summary>
        /// <param name="parentNodeId">parent node id</param>
        /// <param name="childNodeType">child node type</param>
        /// <param name="childNodeSubType">child node subtype</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteNodeLinkByChildNodeType(
            int parentNodeId,
            int childNodeType,
            int childNodeSubType,
            bool transaction
            )
        {
            // Filters the children by both type and subtype. The overload below filters by type
            // only.
            Locator.Resolve<StructureRepository>().DeleteNodeLinkByChildNodeType(parentNodeId, childNodeType, childNodeSubType, transaction);
        }

        /// <summary>
        /// <para>
        /// which is easier to understand if we would use the following notation:
        /// deleteAllChildrenWithNodeType( id parentID, nodeType nType )
        /// </para>
        /// </summary>
        /// <param name="parentNodeId">parent node id</param>
        /// <param name="childNodeType">child node type</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteNodeLinkByChildNodeType(int parentNodeId, int childNodeType, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteNodeLinkByChildNodeType(parentNodeId, childNodeType, transaction);
        }

        /// <summary>
        /// Deletes one link to child <p> The link table entry which matches the
        /// parameters is deleted. The parent, respectivly child node is not
        /// deleted.
        /// </p>
        /// </summary>
        public void DeleteLink(int parentId, TableNames parentTable, int childId, TableNames childTable, bool transaction)
        {
            // Only the link row is removed; both nodes stay.
            Locator.Resolve<StructureRepository>().DeleteLink(parentId, parentTable, childId, childTable, transaction);
        }

        /// <summary>
        /// saves lamp data (most of the lamp properties);
        /// </summary>
        /// <param name="lampData">the taken from LDC reader lamp data</param>
        /// <returns>id</returns>
        public bool SaveLampData(LampDataObj lampData)
        {
            // No transaction flag. UpdateLampData below writes an existing lamp data set.
            return Locator.Resolve<LampRepository>().SaveLampData(lampData);
        }

        /// <summary>
        /// update lamp data (most of the lamp properties);
        /// </summary>
        /// <param name="lampData">the taken from LDC reader lamp data</param>
        public bool UpdateLampData(LampDataObj lampData)
        {
            return Locator.Resolve<LampRepository>().UpdateLampData(lampData);
        }

        /// <summary>
        /// Deletes both links (child and parent) in NodeLinks and all Info nodes
        /// refered by the node itm
        /// </summary>
        /// <param name="nodeId">node id of any item in database</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAllInfoLinks(int nodeId, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteAllInfoLinks(nodeId, transaction);
        }

        /// <summary>
        /// Deletes both links (child and parent) in NodesLink and all languageInfo nodes
        /// refered by the node item
        /// </summary>
        /// <param name="nodeId">node id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAllLangDepInfoLinks(int nodeId, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteAllLangDepInfoLinks(nodeId, transaction);
        }

        /// <summary>
        /// check whether a file already exists in the db
        /// returns node id
        /// if not found, it return -1.
        /// </summary>
        public int CheckFileContentInDB(File file, bool transaction)
        {
            // Per the summary, -1 means the file is not yet stored.
            return Locator.Resolve<FileRepository>().CheckFileContentInDB(file, transaction);
        }

        /// <summary>
        /// Retrieves all file nodes holding information about file ids and sort nos.
        /// </summary>
        /// <param name="parentNodeId">Parent's node ID</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>
        /// A table holding all related file ids and sort numbers
        /// </returns>
        /// <remarks>
        /// Select predefined order (Sort No)
        /// </remarks>
        public DataTable GetFileNodesWithSortNo(int parentNodeId, bool transaction)
        {
            // The result is a DataTable, not File objects. GetFileListWithSortNoUsingCache returns
            // the loaded files.
            return Locator.Resolve<FileRepository>().GetFileNodesWithSortNo(parentNodeId, transaction);
        }

        /// <summary>
        /// Retrieves all fileContentIds of corresponding file nodes from database related to given parent id
        /// </summary>
        /// <param name="parentId"> parent id </param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<int> GetFileNodeIDList(int parentId, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetFileNodeIDList(parentId, transaction);
        }

        /// <summary>
        /// <para>
        /// Retrieves all valid file contents related to a parent from database.
        /// </para>
        /// <p>
        /// Select predefined order (Sort No)
        /// </p>
        /// Returns a NumberedObject array holding every file content instance
        /// sorted by predefined Sort No
        /// </summary>
        /// <param name="parentNodeId">parent's node id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        [Obsolete("Use GetFileListWithSortNoUsingCache for improved performance")]
        public List<NumberedObject> GetFileListWithSortNo(int parentNodeId, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetFileListWithSortNo(parentNodeId, transaction);
        }

        /// <summary>
        /// Retrieves all valid file contents related to a parent from database.
        /// </summary>
        /// <param name="parentNodeId">parent's node id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>retrieves all file contents as elements of <see cref="NumberedObject">NumberedObject</see> list</returns>
        /// <remarks>select predefined order (Sort No)</remarks>
        public List<NumberedObject> GetFileListWithSortNoUsingCache(int parentNodeId, bool transaction)
        {
            // Cached counterpart of GetFileListWithSortNo, in the same Sort No order.
            return Locator.Resolve<FileRepository>().GetFileListWithSortNoUsingCache(parentNodeId, transaction);
        }

        /// <summary>
        /// Retrieves all incomplete file contents related to a parent from database using file cache.
        /// </summary>
        /// <param name="parentNodeId">parent's node id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>
        /// A list of NumberedObject instances holding every incomplete
        /// file content sorted by predefined Sort No
        /// </returns>
        /// <remarks>select predefined order (Sort No)</remarks>
        public List<NumberedObject> GetIncompleteFileListWithSortNo(int parentNodeId, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetIncompleteFileListWithSortNo(parentNodeId, transaction);
        }

        /// <summary>
        /// Returns a file object for the specified parent node containing binary content
        /// </summary>
        /// <param name="fileNodeId">id of parent node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>uldFile</returns>
        [Obsolete("Use GetFile(fileNodeID, true, transaction) for improved performance")]
        public File GetFile(int fileNodeId, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetFile(fileNodeId, transaction);
        }

        /// <summary>
        /// Returns a file object for the specified parent node containing binary content
        /// </summary>
        /// <param name="fileNodeId">id of parent node</param>
        /// <param name="usingCache">true or false</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>uldFile</returns>
        public File GetFile(int fileNodeId, bool usingCache, bool transaction)
        {
            // usingCache selects whether the shared file content cache is used. The obsolete
            // two-argument form has no such choice.
            return Locator.Resolve<FileRepository>().GetFile(fileNodeId, usingCache, transaction);
        }

        /// <summary>
        /// Returns the file for the given reduce image file ID from database
        /// </summary>
        /// <param name="fileNodeID"> node ID of file</param>
        /// <param name="usingCache">true or false</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public File GetReducedImageFile(int fileNodeID, bool usingCache, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetReducedImageFile(fileNodeID, usingCache, transaction);
        }

        /// <summary>
        /// Returns a file object for the specified parent node containing no binary content
        /// </summary>
        /// <param name="fileNodeId">id of parent node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>uldFile</returns>
        /// <remarks>
        /// The reason the binary content is not returned here is because a user may choose to
        /// retrieve only file instances containing complete meta information
        /// </remarks>
        public File GetFileWithoutContent(int fileNodeId, bool transaction)
        {
            // Returns the meta information only. Load the content separately through
            // GetFileContentUsingFileCache when it is needed.
            return Locator.Resolve<FileRepository>().GetFileWithoutContent(fileNodeId, transaction);
        }

        // overload for GetNewFileNodeByFileNameID()
        public File GetNewFileNodeByFileNameID(int fileNameId, NodeSubTypes nodeSubType, bool transaction)
        {
            // Builds a file node for a file name id with the given subtype.
            return Locator.Resolve<FileRepository>().GetNewFileNodeByFileNameID(fileNameId, nodeSubType, transaction);
        }

        /// <summary>
        /// Retrieves all valid file contents from database
        /// </summary>
        /// <param name="nodeID">parent node ID</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>retrieves all file contents <see cref="uldFile">uldFile</see> list</returns>
        /// <remarks>
        /// Check whether new instance matches the binary content of an (also) existing
        /// image. In this case, don't store the instance again as it would cause two
        /// different Checksums/FileContentIDs paired to the same image.
        /// </remarks>
        [Obsolete("Use GetFileListUsingCache for improved performance")]
        public List< File> GetFileList(int nodeID, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetFileList(nodeID, transaction);
        }

        /// <summary>
        /// Retrieves table of all 'valid' file contents from database
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>DataTable</returns>
        public DataTable GetFileTable(bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetFileTable(transaction);
        }

        /// <summary>
        /// Retrieves rows of langdepinfo and subnode's respectively sortno 
        /// or TopNode itself (if it is not a predefined TopNode)
        /// </summary>
        /// <param name="langDepInfoId">langDepInfoId id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetLangDepInfoTopNodes(int langDepInfoId, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetLangDepInfoTopNodes(langDepInfoId, transaction);
        }

        public List<int> GetMountingTypeIDs(int langDepInfoId, bool transaction)
        {
            return Locator.Resolve<MountingRepository>().GetMountingTypeIDs(langDepInfoId, transaction);
        }

        /// <summary>
        /// Retrieves rows of langdepinfo and subnode's respectively sortno 
        /// or TopNode itself (if it is not a predefined TopNode)
        /// </summary>
        /// <param name="langDepInfoId">langDepInfoId id</param>        
        /// <param name="sortNo">sortno</param>        
        /// <param name="transaction">whether to use transaction to connect to the database</param>        
        /// <returns>returns rows of subnodes of specified langdepinfo</returns>
        public DataTable GetLangDepInfoTopNodes(int langDepInfoId, int sortNo, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetLangDepInfoTopNodes(langDepInfoId, sortNo, transaction);
        }

        /// <summary>
        /// Returns the File Name ID of the specified file name and content.
        /// </summary>
        /// <param name="fileName">name of the file to search for</param>
        /// <param name="fileContentId">Id of file content</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>fileNameId</returns>
        public int GetFileNameID(string fileName, int fileContentId, bool transaction)
        {
            // The lookup needs both the name and the content id, so the same name stored with
            // other content gives a different id.
            return Locator.Resolve<FileRepository>().GetFileNameID(fileName, fileContentId, transaction);
        }


        /// <summary>
        /// Adds logging information into structure table
        /// </summary>
        /// <param name="logEvent">info event</param>
        /// <param name="toolVersion">version of the tool which reads or writes the database</param>
        /// <param name="manufacturer">manufacturer the tool belongs to</param>
        /// <param name="description">description of log entry</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void AddLoggingInformation(LoggingEvent logEvent, string toolVersion, string manufacturer, string description, bool transaction)
        {
            // Writes a log entry through the structure repository, using the transaction flag as
            // given.
            Locator.Resolve<StructureRepository>().AddLoggingInformation(logEvent, toolVersion, manufacturer, description, transaction);
        }

        /// <summary>
        /// Create a database file from template
        /// </summary>
        /// <param name="pathToDatabase">Path where the template has to be saved to</param>
        /// <remarks>Exception will be thrown if there is no write access to the wanted directory</remarks>
        public static void CreateDatabaseFromTemplate(string pathToDatabase)
        {
            // File.WriteAllBytes creates the file or overwrites an existing one at that path
            // without asking. A missing directory throws DirectoryNotFoundException. The schema is
            // not checked here; a DBA constructed with updateStructure true does that.
            System.IO.File.WriteAllBytes(pathToDatabase, FileResource.TemplateDatabase);
        }


        /// <summary>
        /// Saves template with specified information
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>
        /// <see cref="Template">Template</see> instance holding
        /// changed i.e. assigned IDs.template Template instance to save
        /// </returns>
        public int SaveTemplate(Template template, bool transaction)
        {
            // Returns the saved template's node id.
            return Locator.Resolve<TemplateRepository>().SaveTemplate(template, transaction);
        }

        /// <summary>
        /// Deletes template with the specified id
        /// </summary>
        /// <param name="nodeId">the template id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteTemplate(int nodeId, bool transaction)
        {
            Locator.Resolve<TemplateRepository>().DeleteTemplate(nodeId, transaction);
        }

        /// <summary>
        /// Saves a file object to the ULD database
        /// See the note spread over the DBA class for information about
        /// transaction usage!
        /// </summary>
        public int SaveFile(File file, bool transaction)
        {
            // Inserts the file together with its node. SaveFileWithoutNode leaves node information
            // untouched.
            return Locator.Resolve<FileRepository>().SaveFile(file, transaction);
        }

        /// <summary>
        /// save or update a file to the ULD database, without changing its node information.
        /// See the note spread over the DBA class for information about
        /// transaction usage!
        /// </summary>
        /// <param name="file">the file to be saved or updated</param>
        /// <param name="update">whether update an existing file or insert a new one</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveFileWithoutNode(File file, bool update, bool transaction)
        {
            // update chooses between updating an existing row and inserting a new one.
            return Locator.Resolve<FileRepository>().SaveFileWithoutNode(file, update, transaction);
        }

        /// <summary>
        /// Saves a Nested Collection of Information Object (SelfDefined Data)
        /// together with the baseObject
        /// </summary>
        public void SaveInformationList(
            BasicObject baseObj,
            bool transaction
            )
        {
            // Saves the Information list hanging off baseObj. SaveLangDepInfoList does the same
            // for language-dependent entries.
            Locator.Resolve<StructureRepository>().SaveInformationList(baseObj, transaction);
        }

        /// <summary>
        /// Saves a Nested Collection of Info Objects (SelfDefined Data) together with
        /// the baseObject
        /// </summary>
        public void SaveLangDepInfoList(
            BasicObject baseObj,
            bool transaction
            )
        {
            Locator.Resolve<StructureRepository>().SaveLangDepInfoList(baseObj, transaction);
        }

        /// <summary>
        /// Saves the group in the database. Create a new entry if newGroup==true
        /// and update an existing entry otherwise.
        /// <p>
        /// Be very careful that no loops are created in the database. A loop is
        /// created if a group trys to include a group. Avoid this by
        /// implementing the checking mechanism.
        /// </summary>
        /// <param name="groupItem">group</param>
        /// <param name="newGroup">whether this object is a new group or an update request to an existing group</param>
        /// <returns>saved node id</returns>
        public int SaveGroup(Group groupItem, bool newGroup)
        {
            // newGroup chooses between insert and update. The loop check the summary asks for is
            // the caller's job, as nothing here tests for it.
            return Locator.Resolve<GroupRepository>().SaveGroup(groupItem, newGroup);
        }

        /// <summary>
        /// Gets all available Information associated with a node id
        /// </summary>
        /// <param name="nodeId">nodeId of the node the information should be belong</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>all available information associated with specified node id</returns>
        public List<LanguageDependentInformationInstance> GetAllLDI(int nodeId, bool transaction)
        {
            // Per-node form returning instances. The overload below returns every entry in the
            // database.
            return Locator.Resolve<StructureRepository>().GetAllLDI(nodeId, transaction);
        }

        /// <summary>
        /// Gets all available Information associated
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>all available information</returns>
        public List<LanguageDependentInformation> GetAllLDI(bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetAllLDI(transaction);
        }

        /// <summary>
        /// Check Update GUID existance, every node has one exactly
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>count of found missing guids</returns>
        public int CheckAndCorrectUpdateGUIDs(bool transaction)
        {
            // Returns the number of missing GUIDs that were found, per the summary.
            return Locator.Resolve<StructureRepository>().CheckAndCorrectUpdateGUIDs(transaction);
        }

        /// <summary>
        /// Creates a new UpdateGUID For each of the
        /// articles which misses one
        /// </summary>
        /// <returns>
        /// </returns>
        public LoggingEvent SetMissingArticleUpdateGuids()
        {
            // No transaction flag. Returns a LoggingEvent rather than a count.
            return Locator.Resolve<ArticleRepository>().SetMissingArticleUpdateGuids();
        }

        /// <summary>
        /// create new (and return) UpdateGUID Info inOrder to add it to a new node
        /// </summary>
        /// <param name="useTransaction">whether to use transaction to connect to the database</param>
        public Information CreateUpdateGuid(bool useTransaction)
        {
            // Returns the new Information object, which the caller still has to attach to a node.
            return Locator.Resolve<StructureRepository>().CreateUpdateGuid(useTransaction);
        }

        /// <summary>
        ///Creates a new node in the NodesLink table, used mainly if a copy of an existing 
        ///node has to be created
        /// </summary>
        /// <param name="nodeTypeId">node type id</param>
        /// <param name="nodeSubTypeId">node subtype id</param>
        /// <param name="label">label</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the NodeID of the new node</returns>
        public int CreateNewNode(int nodeTypeId, int nodeSubTypeId, string label, bool transaction)
        {
            // Returns the new NodeID.
            return Locator.Resolve<StructureRepository>().CreateNewNode(nodeTypeId, nodeSubTypeId, label, transaction);
        }

        /// <summary>
        /// Deletes multiple links to child <p> The link table entry which matche the
        /// parameters is deleted. The parent, respectivly child node is not
        /// deleted.
        /// </p>
        /// </summary>
        public void DeleteLinks(List<int> parentIds, List<int> childIds, TableNames childTableNameId, bool transaction)
        {
            // Deletes the links for the given parents and children of one child table. The nodes
            // themselves stay.
            Locator.Resolve<StructureRepository>().DeleteLinks(parentIds, childIds, childTableNameId, transaction);
        }

        /// <summary>
        /// Deletes one link to child <p> The link table entry which matche the
        /// parameters is deleted. The parent, respectivly child node is not
        /// deleted.
        /// </p>
        /// </summary>
        public void DeleteLink(int parentId, int childId, TableNames childTableNameId, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteLink(parentId, childId, childTableNameId, transaction);
        }

        /// <summary>
        /// Saves a simple luminaire object, no geometry information stored,
        /// only catalogue information, that's a problem for the engine cal-
        /// culation, the UniqueID wants to be fixed to an Update GUID
        /// </summary>
        /// <param name="luminaire">article simple product</param>
        /// <param name="newNode">if true the node in DB is updated</param>
        public int SaveSimpleLuminaire(Article luminaire, bool newNode)
        {
            // newNode is forwarded as given, and there is no transaction flag in this form.
            return Locator.Resolve<ArticleRepository>().SaveSimpleLuminaire(luminaire, newNode);
        }

        /// <summary>
        /// just slightly modified SaveFileList
        /// </summary>
        /// <param name="baseObjectId">base object id</param>
        /// <param name="fileList">a list of relevant files</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void SaveFileList(int baseObjectId, List< File> fileList, bool transaction)
        {
            // Saves every file in fileList under baseObjectId.
            Locator.Resolve<FileRepository>().SaveFileList(baseObjectId, fileList, transaction);
        }

        /// <summary>
        /// just slightly modified SaveNestedLangDepInfoList
        /// </summary>
        /// <param name="parentId">parent node id</param>
        /// <param name="childTableNameId">child node type</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteLinkByChildType(int parentId, int childTableNameId, bool transaction)
        {
            // childTableNameId is an int here, whereas DeleteLink takes TableNames.
            Locator.Resolve<StructureRepository>().DeleteLinkByChildType(parentId, childTableNameId, transaction);
        }

        /// <summary>
        /// Saves the status to the article with the specified id
        /// </summary>
        /// <param name="articleId">id of the article</param>
        /// <param name="status">the status</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void SaveArticleStatus(int articleId, int status, bool transaction)
        {
            // status is a raw int. The ArticleStatus enum values have to be cast by the caller.
            Locator.Resolve<ArticleRepository>().SaveArticleStatus(articleId, status, transaction);
        }

        /// <summary>
        /// Updates the LastModified field of the article with the specified ID
        /// </summary>
        /// <param name="articleId">id of the article</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void UpdateArticleLastModified(int articleId, bool transaction)
        {
            Locator.Resolve<ArticleRepository>().UpdateArticleLastModified(articleId, transaction);
        }

        /// <summary>
        /// gets articleInfoId of the specified node
        /// <param name="articleId">node id of an article</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>ArticleInfoId value of specified article</returns>
        /// </summary>
        public int GetArticleInfoId(int articleId, bool transaction)
        {
            // Maps an article node id to its ArticleInfoId. GetArticleNodeId maps the other way.
            return Locator.Resolve<ArticleRepository>().GetArticleInfoId(articleId, transaction);
        }

        /// <summary>
        /// gets nodeId of the specified articleInfoId
        /// <param name="articleInfoId">article Info id of an article</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>ArticleId of specified ArticleInfoId</returns>
        /// </summary>
        public int GetArticleNodeId(int articleInfoId, bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().GetArticleNodeId(articleInfoId, transaction);
        }

        /// <summary>
        /// Gets a value indicating whether the article has a article status entry in the database or not
        /// </summary>
        /// <param name="articleId">id of the article node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>true if there is an entry for the specified article node with NodeTypeId = 23, else false</returns>
        public bool HasArticleStatus(int articleId, bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().HasArticleStatus(articleId, transaction);
        }

        /// <summary>
        /// Gets the value of the article status, corresponding enumeration has to be casted manually.
        /// <remarks>we reserved enough space to determine more states, but only two are implemented and have equals values (0 and 1)</remarks>
        /// </summary>
        /// <param name="articleId">node id of the article</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>value of the article status, casting to appropriate enum needs to be done externally, -1 if no status was found</returns>
        public int GetArticleStatus(int articleId, bool transaction)
        {
            // Per the summary, -1 means no status was found. Check for it before casting to
            // ArticleStatus.
            return Locator.Resolve<ArticleRepository>().GetArticleStatus(articleId, transaction);
        }

        /// <summary>
        /// Saves a mounting and all their hierarchies to the database. The mounting instance nodeId must have been set explicitly. User defined mounting type id and mounting type ids are not checked against
        /// the database. Niether FileId or ArticleNodeId are checked against existent rows in the database as well as ModificationId, CombiId is required to beSET to null if they are empty. ModificationId is complete optional.
        /// In the case if FileId, ArticleNodeId, ModificationId, CombiId conformatoin fails, this instance is not assigned (will be ignored).
        /// <seealso cref="MountingOptional"></seealso>
        /// </summary>
        /// <param name="mountOpt">optionals holding information about accessory, requirements and recommendations</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveMountingOptionals(MountingOptional mountOpt, bool transaction)
        {
            // Per the summary, a MountingOptional with inconsistent FileId, ArticleNodeId,
            // ModificationId or CombiId is ignored rather than rejected.
            return Locator.Resolve<MountingRepository>().SaveMountingOptionals(mountOpt, transaction);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Retrieves modification or all it's optionals from database
        /// </summary>
        /// <param name="nodeId">nodeid of a modification, </param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="Modification">Modification</see></returns>
        public Modification GetModification(int nodeId, bool transaction)
        {
            // Loads the modification together with its optionals.
            return Locator.Resolve<AccessoryRepository>().GetModification(nodeId, transaction);
        }

        /// <summary>
        /// deletes modification ONLY if no combination exists, which uses the modification
        /// </summary>
        /// <param name="nodeId">node id of modification to delete</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteModification(int nodeId, bool transaction)
        {
            // Per the summary, the modification stays when a combination still uses it. This call
            // does not report which case happened.
            Locator.Resolve<AccessoryRepository>().DeleteModification(nodeId, transaction);
        }

        /// <summary> 
        /// deletes accessory from database
        /// </summary>
        /// <param name="nodeId">node id of accessory</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAccessory(int nodeId, bool transaction)
        {
            Locator.Resolve<AccessoryRepository>().DeleteAccessory(nodeId, transaction);
        }

        /// <summary>
        /// returns modification combi object containing all modifications in this combination, for example for one specific reflector combination
        /// there could be more than one modification, one for one ballast one for another.
        /// </summary>
        /// <param name="nodeId">node id of modification combi</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>ModificationCombi object </returns>
        public ModificationCombi GetModificationCombi(int nodeId, bool transaction)
        {
            // One combination can hold several modifications, as the summary's ballast example
            // shows.
            return Locator.Resolve<AccessoryRepository>().GetModificationCombi(nodeId, transaction);
        }

        /// <summary>
        /// Saves modification combination. Modification areas must be geometry checkpoints.
        /// Modification combination mustn't contain empty (no items) modifications, at least one modification has to be a valid item and netId hasn't to be empty.
        /// modId and articleId MUST be null!
        /// </summary>
        /// <param name="modCombi">modification combi object to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>node id of saved modification combi</returns>
        public int SaveModificationCombi(ModificationCombi modCombi, bool transaction)
        {
            // The preconditions in the summary are not checked in this wrapper; modCombi goes
            // through as given.
            return Locator.Resolve<AccessoryRepository>().SaveModificationCombi(modCombi, transaction);
        }

        /// <summary>
        /// Saves a modification as content of optional
        /// </summary>
        /// <param name="mod">modification to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>node id of saved modification</returns>
        public int SaveModification(Modification mod, bool transaction)
        {
            // Untyped form. It saves mod with whatever NodeSubType it already carries.
            return Locator.Resolve<AccessoryRepository>().SaveModification(mod, transaction);
        }

        /// <summary>
        /// Saves a modification combination
        /// </summary>
        /// <param name="apt">type of accessory <see cref="AccessoryProductType"/></param>
        /// <param name="modCombi">modification combination to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>node id of saved element</returns>
        public int SaveModificationCombi(AccessoryProductType apt, ModificationCombi modCombi, bool transaction)
        {
            // Starts as UNSPECIFIED, and only Lamp switches it. Luminaire and every other product
            // type are therefore saved with UNSPECIFIED, without the NotImplementedException other
            // methods raise.
            NodeSubTypes nst = NodeSubTypes.UNSPECIFIED;
            if (apt == AccessoryProductType.Lamp)
            {
                nst = NodeSubTypes.ELECTRONIC_INSTRUMENT;
            }
            // Overwrites the caller's object, and the combination keeps the new subtype after the
            // call. A null modCombi throws NullReferenceException here, before anything is saved.
            modCombi.NodeSubType = (int)nst;
            // Every modification in the combination is changed in place too. A null Modifications
            // list throws here, after the combination's subtype has already been set.
            foreach(Modification mod in modCombi.Modifications)
            {
                mod.NodeSubType = (int) nst;
            }
            // Goes through the untyped overload with modCombi in its changed state.
            return SaveModificationCombi(modCombi, transaction);
        }

        /// <summary>
        /// Saves a modification
        /// </summary>
        /// <param name="apt">type of accessory <see cref="AccessoryProductType"/></param>
        /// <param name="mod">modification to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>node id of saved element</returns>
        public int SaveModification(AccessoryProductType apt, Modification mod, bool transaction)
        {
            // Same rule as the combination overload: only Lamp gets ELECTRONIC_INSTRUMENT, and mod
            // is changed in place.
            if(apt == AccessoryProductType.Lamp)
            {
                mod.NodeSubType = (int)NodeSubTypes.ELECTRONIC_INSTRUMENT;
            }
            else
            {
                // Luminaire and every other product type fall here.
                mod.NodeSubType = (int) NodeSubTypes.UNSPECIFIED;
            }
            return SaveModification(mod, transaction);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Retrieves accessory from database
        /// </summary>
        /// <param name="nodeId">node id of item to get</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="Accessory">Accessory</see></returns>
        public Accessory GetAccessory(int nodeId, bool transaction)
        {
            // Loads the accessory by node id, using the transaction flag as given.
            return Locator.Resolve<AccessoryRepository>().GetAccessory(nodeId, transaction);
        }

        /// <summary>
        /// Saves an accessory (accessory object must have NodeSubType property set to NodeSubTypes.UNSPECIFIED)
        /// </summary>
        /// <param name="accessory">accessory object</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveAccessoryLuminaire(Accessory accessory, bool transaction)
        {
            // Overwrites whatever subtype the caller set; the object keeps UNSPECIFIED after the
            // call.
            accessory.NodeSubType = (int) NodeSubTypes.UNSPECIFIED;
            return Locator.Resolve<AccessoryRepository>().SaveAccessory(accessory, transaction);
        }

        /// <summary>
        /// Saves an accessory (accessory object must have NodeSubType property set to NodeSubTypes.ELECTRONIC_INSTRUMENT)
        /// </summary>
        /// <param name="accessory">accessory object</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveAccessoryLamp(Accessory accessory, bool transaction)
        {
            // Overwrites whatever subtype the caller set; the object keeps ELECTRONIC_INSTRUMENT
            // after the call.
            accessory.NodeSubType = (int)NodeSubTypes.ELECTRONIC_INSTRUMENT;
            return Locator.Resolve<AccessoryRepository>().SaveAccessory(accessory, transaction);
        }

        /// <summary>
        /// Saves an accessory (for obsolete save application)
        /// </summary>
        /// <param name="accessory">accessory object</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveAccessory(Accessory accessory, bool transaction)
        {
            // Saves with the NodeSubType the object already carries, so the caller decides between
            // luminaire and lamp.
            return Locator.Resolve<AccessoryRepository>().SaveAccessory(accessory, transaction);
        }

        /// <summary>
        /// Saves a mounting and all appropriate links and all its hierarchies to the database
        /// </summary>
        /// <param name="mount">mounting with hierarchies and article informations to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveMounting(Mounting mount, bool transaction)
        {
            // Saves the mounting together with its links and hierarchies.
            return Locator.Resolve<MountingRepository>().SaveMounting(mount, transaction);
        }
        /// <summary>
        /// Saves a geometry combination, saves a geometry combination node instance together with its hierarchically relating organisational instances.
        /// </summary>
        /// <param name="geoCombi">geometry combination to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveGeometryCombi(GeometryCombi geoCombi, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().SaveGeometryCombi(geoCombi, transaction);
        }
        /// <summary>
        /// Saves the specified geometry combination optional in database
        /// </summary>
        /// <param name="geoCombiOpt">geometry combination optional to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveGeometryCombiOptional(GeometryCombiOptional geoCombiOpt, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().SaveGeometryCombiOptional(geoCombiOpt, transaction);
        }
        /// <summary>
        /// Saves the specified geometry optional in database
        /// </summary>
        /// <param name="geoOpt">geometry optional to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveGeometryOptional(GeometryOptional geoOpt, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().SaveGeometryOptional(geoOpt, transaction);
        }
        /// <summary>
        /// Saves the specified geometry modification instance in database
        /// </summary>
        /// <param name="geoMod">geometry modification object to save</param>
        /// <param name="axis">axis is used like a value <see cref="Axes">Axes</see> which is the DEFAULT_AXIS Enum NOT the enum description</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveGeometryModification(GeometryModification geoMod, int axis, bool transaction)
        {
            // axis is forwarded as a raw int, which is the Axes value itself, per the parameter
            // note.
            return Locator.Resolve<GeometryRepository>().SaveGeometryModification(geoMod, axis, transaction);
        }

        /// <summary>
        /// Saves the specified geometry in database
        /// </summary>
        /// <param name="geo">geometry object to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveGeometry(Geometry geo, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().SaveGeometry(geo, transaction);
        }

        /// <summary>
        /// Checks if the specified geometry height leo data exists in the database
        /// </summary>
        /// <param name="geoHeightData">geoHeightData to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveGeometryHeightLEO(GeometryHeightLEO geoHeightData, bool transaction)
        {
            // The summary describes a check, but this forwards to the repository's save method.
            return Locator.Resolve<GeometryRepository>().SaveGeometryHeightLEO(geoHeightData, transaction);
        }

        /// <summary>
        /// Saves a photometry geometry datum
        /// </summary>
        /// <param name="photoData">photometrygeometry instance to save</param> 
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SavePhotometryData(PhotometryData photoData, bool transaction)
        {
            return Locator.Resolve<PhotometryRepository>().SavePhotometryData(photoData, transaction);
        }

        /// <summary>
        /// Saves a geometry datum
        /// </summary>
        /// <param name="geoData">geometry data to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveGeometryData(GeometryData geoData, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().SaveGeometryData(geoData, transaction);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Saves a module object
        /// </summary>
        /// <param name="module">module to save</param>
        public int SaveModule(Module module)
        {
            // No transaction flag in this form.
            return Locator.Resolve<ModuleRepository>().SaveModule(module);
        }

		/// <summary>
		/// Deletes a module to database
		/// </summary>
		/// <param name="moduleId">module id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteModule(int moduleId, bool transaction)
        {
            Locator.Resolve<ModuleRepository>().DeleteModule(moduleId, transaction);
        }

        /// <summary>
        /// Destroys a lamp from database, that's you can not undelete!! node id is kept as before but removed entries (FKs too) from NodeRelation, Info, InfoAttributes, LangDepInfo, ...
        /// </summary>
        /// <param name="lampId">id of lamp node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DestroyLamp(int lampId, bool transaction)
        {
            // Per the summary, this cannot be undone. DeleteLamp is the alternative that can mark
            // the lamp deleted instead.
            Locator.Resolve<LampRepository>().DestroyLamp(lampId, transaction);
        }

        /// <summary>
        /// Deletes a filter from database
        /// </summary>
        /// <param name="filterId">filter id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteFilter(int filterId, bool transaction)
        {
            Locator.Resolve<FilterRepository>().DeleteFilter(filterId, transaction);
        }

        /// <summary>
        /// Retrieves module with given id, database scheme contains more info than dxGlobal has, languages for these informations depend on the project language or user selected language of the client. (here) 
        /// </summary>
        /// <param name="moduleId">node id of desired module</param>
        /// <param name="langId">id of desired language <see cref="Languages">Languages</see></param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>module object</returns>
        public Module GetModule(int moduleId, int langId, bool transaction)
        {
            return Locator.Resolve<ModuleRepository>().GetModule(moduleId, langId, transaction);
        }

        /// <summary>
        /// Gets a filter from database
        /// </summary>
        /// <param name="filterNodeID">filter id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="Filter">Filter</see></returns>
        public Filter GetFilter(int filterNodeID, bool transaction)
        {
            return Locator.Resolve<FilterRepository>().GetFilter(filterNodeID, transaction);
        }

        /// <summary>
        /// Saves a filter object to database
        /// </summary>
        /// <param name="filter">filter to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveFilter(Filter filter, bool transaction)
        {
            return Locator.Resolve<FilterRepository>().SaveFilter(filter, transaction);
        }

        /// <summary>
        /// Gets a datatable of all databaseUsers from database
        /// </summary>
        public DataTable GetUserTable()
        {
            // Returns all database users as a DataTable.
            return Locator.Resolve<DatabaseRepository>().GetUserTable();
        }

        /// <summary>
        /// Creates a database user
        /// </summary>
        /// <param name="userName">username consisting at least 2 characters of letters and numbers</param>
        /// <param name="password">Password consisting of at least 5 characters of letters and numbers</param>
        public void CreateUser(string userName, string password)
        {
            // The length rules in the parameter notes are not checked in this wrapper.
            Locator.Resolve<DatabaseRepository>().CreateUser(userName, password); 
        }

        /// <summary>
        /// Changes the password of a database user
        /// </summary>
        /// <param name="password">Password consisting of at least 5 characters of letters and numbers</param>
        public void ChangeUserPassword(string userName, string password)
        {
            Locator.Resolve<DatabaseRepository>().ChangeUserPassword(userName, password);
        }

        /// <summary>
        /// Deletes a database user and returns true if succesfull
        /// </summary>
        /// <param name="userName">Username</param>
        public bool DeleteUser(string userName)
        {
            // Returns whether the user was deleted.
            return Locator.Resolve<DatabaseRepository>().DeleteUser(userName);
        }

        /// <summary>
        /// Saves a lamp object
        /// </summary>
        /// <param name="lamp">the lamp geometry information</param>
        /// <param name="newNode">NodeID = new Node The node fields in the NodeLink Table update if the lamp save should save a completly new lamp instance else If the lamp already existed</param>
        public int SaveLamp(LampGeometry lamp, bool newNode)
        {
            // newNode is forwarded as given, and there is no transaction flag in this form.
            return Locator.Resolve<LampRepository>().SaveLamp(lamp, newNode);
        }

        /// <summary>
        /// Delete the given node from the NodeTable.
        /// </summary>
        /// <param name="nodeID">ID of the node to delete</param>
        ///  <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteNode(int nodeID, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteNode(nodeID, transaction);
        }

        /// <summary>
        /// cleans the database, by cleaning up dereferncedInfos,
        /// orphaned LampMfs, GeometryHeightLso, PhotometryMfStatus, clearin
        /// out phtomtry mfs which use isgenericphotometry = 1
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>status code: -1 error, 0 no datarecords were deleted, count of removed rows in other cases</returns>
        public int CleanUpDatabase(bool transaction)
        {
            // Per the summary, -1 means an error, 0 means nothing was removed, and any other value
            // is the number of removed rows.
            return Locator.Resolve<StructureRepository>().CleanUpDatabase(transaction);
        }

        /// <summary>
        /// Gets a list of all orphaned rows in the passed table.
        /// </summary>
        /// <param name="tableId">id of table</param>
        /// <param name="tableName">name of this table e.g. 'Info'</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of ids of orphaned rows</returns>
        public List<int> GetOrphans(int tableId, string tableName, bool transaction)
        {
            // tableId and tableName are forwarded as given, so they have to describe the same
            // table.
            return Locator.Resolve<StructureRepository>().GetOrphans(tableId, tableName, transaction);
        }

        public int CleanUpArticleInfos(bool transaction)
        {
            // Returns an int from the repository, without further handling here.
            return Locator.Resolve<StructureRepository>().CleanUpArticleInfos(transaction);
        }

		/// <summary>
		/// Search and remove every Information nodes that is not connected to any node
		/// </summary>
		/// <param name="transaction">whether to use transaction to connect to the database</param>
        public void CleanUpUnusedInfos(bool transaction)
        {
            Locator.Resolve<StructureRepository>().CleanUpUnusedInfos(transaction);
        }

        /// <summary>
        /// imports RalneRen Enums
        /// </summary>
        public bool ImportEnums()
        {
            // No parameters; the result is the repository's success flag.
            return Locator.Resolve<StructureRepository>().ImportEnums();
        }

        /// <summary>
        /// deletion of the parent's NodesLink entried.
        /// </summary>
        /// <param name="parentID">ID of the parent node.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteLinks(int parentID, bool transaction)
        {
            // DeleteLinks, DeleteAllNodeLinks and DeleteAllGroupLinks share a summary but go to
            // different repository methods.
            Locator.Resolve<StructureRepository>().DeleteLinks(parentID, transaction);
        }

        /// <summary>
        /// deletion of the parent's NodesLink entried.
        /// </summary>
        /// <param name="parentID">ID of the parent node.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAllNodeLinks(int parentID, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteAllNodeLinks(parentID, transaction);
        }

        /// <summary>
        /// deletion of the parent's NodesLink entried.
        /// </summary>
        /// <param name="parentID">ID of the parent node.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAllGroupLinks(int parentID, bool transaction)
        {
            // Goes to GroupRepository, unlike the two preceding link deletions.
            Locator.Resolve<GroupRepository>().DeleteAllGroupLinks(parentID, transaction);
        }

        /// <summary>
        /// deletion of the parent's DesignCategory entried.
        /// </summary>
        /// <param name="parentID">ID of the parent node.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAllDesignCategorieLinks(int parentID, bool transaction)
        {
            Locator.Resolve<DesignCategoryRepository>().DeleteAllDesignCategorieLinks(parentID, transaction);
        }

        /// <summary>
        /// Gets the file node id of the lamp photometry for given lamp node id
        /// </summary>
        /// <param name="lampNodeID">lamp node id of photometry to look for</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>file node id of photometry</returns>
        public int GetLampPhotometryFileNodeID(int lampNodeID, bool transaction)
        {
            // Returns a file node id, not the photometry itself. GetLampPhotometry loads the file.
            return Locator.Resolve<LampRepository>().GetLampPhotometryFileNodeID(lampNodeID, transaction);
        }

        /// <summary>
        /// Returns a <see cref="CheckInfo">CheckInfo</see> instance with a list of IDs
        /// of orphaned langdepinfo nodes.
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public CheckInfo CheckLangDepInfoOrphans(bool transaction)
        {
            return Locator.Resolve<StructureRepository>().CheckLangDepInfoOrphans(transaction);
        }

        /// <summary>
        /// Returns a <see cref="CheckInfo">CheckInfo</see> instance with a list of IDs
        /// of orphaned information nodes.
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public CheckInfo CheckInformationOrphans(bool transaction)
        {
            return Locator.Resolve<StructureRepository>().CheckInformationOrphans(transaction);
        }

        /// <summary>
        /// Returns a <see cref="CheckInfo">CheckInfo</see> instance with a list of IDs
        /// of orphaned lampmf nodes.
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public CheckInfo CheckLampMFOrphans(bool transaction)
        {
            return Locator.Resolve<StructureRepository>().CheckLampMFOrphans(transaction);
        }

        /// <summary>
        /// Returns a <see cref="CheckInfo">CheckInfo</see> instance with a list of IDs
        /// of orphaned geoheightleo nodes.
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public CheckInfo CheckGeoHeightLEOOrphans(bool transaction)
        {
            return Locator.Resolve<StructureRepository>().CheckGeoHeightLEOOrphans(transaction);
        }

        /// <summary>
        /// Gets articles which have been set the specified <see cref="ArticleStatus">ArticleStatus</see>
        /// </summary>
        /// <param name="articleStatus">article status to filter with</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of node ids and descriptions</returns>
        public List<Item> GetArticlesByStatus(ArticleStatus articleStatus, bool transaction)
        {
            // Returns ids and descriptions. The GetLuminaireTableByStatus overloads return
            // DataTables.
            return Locator.Resolve<ArticleRepository>().GetArticlesByStatus(articleStatus, transaction);
        }

        /// <summary>
        /// Returns a DataTable instance containing rows for each of the articles holding
        /// node id, name and the articles status. It filters out all articles which have been markes with the specified status, if the value of articleStatus is -1, articles with any status are returned
        /// </summary>
        /// <param name="articleStatus">article status to filter with</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a DataTable instance</returns>
        public DataTable GetLuminaireTableByStatus(ArticleStatus articleStatus, bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().GetLuminaireTableByStatus(articleStatus, transaction);
        }

        /// <summary>
        /// loads an specific article catalog with file-/binary content booleans, with which
        /// could be specified which articles should be excluded/included from the result;
        /// e.g: create catalog without bin content
        /// wenn approved == false und test == false dann:
        /// Exclude ArticleStatus.APPROVED, ArticleStatus.TEST
        /// wenn approved == true und test == false dann:
        /// Include ArticleStatus.APPROVED, Exclude ArticleStatus.TEST
        /// wenn approved == true und test == true dann:
        /// Include ArticleStatus.APPROVED, ArticleStatus.TEST
        /// wenn approved == false und test == true dann:
        /// Include ArticleStatus.TEST, Exclude ArticleStatus.APPROVED
        /// </summary>
        public DataTable GetLuminaireTableByStatus(List<ArticleStatus> articleStatiIncluded,
            List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            // Combines both lists as the summary's table shows. The Inc/Exc variants below differ
            // in how they combine them.
            return
                Locator.Resolve<ArticleRepository>().GetLuminaireTableByStatus(articleStatiIncluded, articleStatiExcluded, transaction);
        }

        /// <summary>
        /// loads an specific article catalog with file-/binary content booleans, with which
        /// could be specified which articles should be excluded/included from the result;
        /// wenn approved == false und test == false dann:
        /// Exclude ArticleStatus.APPROVED, ArticleStatus.TEST
        /// wenn approved == true und test == false dann:
        /// Include ArticleStatus.APPROVED, Exclude ArticleStatus.TEST
        /// wenn approved == true und test == true dann:
        /// Include ArticleStatus.APPROVED, ArticleStatus.TEST
        /// wenn approved == false und test == true dann:
        /// Include ArticleStatus.TEST, Exclude ArticleStatus.APPROVED
        /// THIS SHOULD BE USED FOR LUMSEARCH IMPORT
        /// </summary>
        public DataTable GetLuminaireTableByStatusIncANDExcOR(List<ArticleStatus> articleStatiIncluded,
            List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            return
                Locator.Resolve<ArticleRepository>().GetLuminaireTableByStatusIncANDExcOR(articleStatiIncluded, articleStatiExcluded, transaction);
        }
        /// <summary>
        /// loads an specific article catalog with file-/binary content booleans, with which
        /// could be specified which articles should be excluded/included from the result;
        /// wenn approved == false und test == false dann:
        /// Exclude ArticleStatus.APPROVED, ArticleStatus.TEST
        /// wenn approved == true und test == false dann:
        /// Include ArticleStatus.APPROVED, Exclude ArticleStatus.TEST
        /// wenn approved == true und test == true dann:
        /// Include ArticleStatus.APPROVED, ArticleStatus.TEST
        /// wenn approved == false und test == true dann:
        /// Include ArticleStatus.TEST, Exclude ArticleStatus.APPROVED
        ///  dann:
        /// Include ArticleStatus.TEST, Exclude ArticleStatus.TEST
        /// UND 4.ALL excluded
        /// THIS SHOULD BE USED FOR INTERNET SEARCH INTERFACE
        /// </summary>
        public DataTable GetLuminaireTableByStatusOR(List<ArticleStatus> articleStatiIncluded,
            List<ArticleStatus> articleStatiExcluded, bool transaction)
        {
            return
                Locator.Resolve<ArticleRepository>().GetLuminaireTableByStatusOR(articleStatiIncluded, articleStatiExcluded, transaction);
        }

        /// <summary>
        /// loads an specific article catalog with file-/binary content booleans, with which
        /// are specified which articles should be excluded from the result (WITHOUT articleStatus);
        /// i.e. create catalog without bin content
        /// All articles are excluded that don't have the ARTICLE_STATUS_REMOVE_FROM_CATALOGUE
    	///=> To create a catalog without that status , see method GetLuminaireTableByStatus.
        /// (useful for concept catalog creation: avoid that articles, which wait to be fixed, are shown up in the catalog)
        /// </summary>
        public DataTable GetLuminaireTableWithoutStatus(ArticleStatus articleStatus, bool transaction)
        {
            // Returns articles without the given status.
            return
                Locator.Resolve<ArticleRepository>().GetLuminaireTableWithoutStatus(articleStatus, transaction);
        }

        /// <summary>
        /// removeUnusedArticles is forwarded as given to the LumSearch repository.
        /// </summary>
        public DataTable GetLuminaireTableForLumSearchImport(bool removeUnusedArticles, bool useTransaction)
        {
            return Locator.Resolve<LumSearchRepository>().GetLuminaireTableForLumSearchImport(removeUnusedArticles, useTransaction);
        }

        /// <summary>
        /// Returns the ids of nodes that carry this Information.
        /// </summary>
        public List<int> GetNodeIdsWithInformation(Information information, bool useTransaction)
        {
            return Locator.Resolve<StructureRepository>().GetNodeIdsWithInformation(information, useTransaction);
        }

        /// <summary>
        /// orderByField is a column name and is forwarded as given.
        /// </summary>
        public DataTable GetLuminaireTableWithoutStatusOrderBy(ArticleStatus articleStatus, string orderByField,
                                                               bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().GetLuminaireTableWithoutStatusOrderBy(articleStatus, orderByField, transaction);
        }

        /// <summary>
        /// Lamp counterpart of GetLuminaireTableWithoutStatusOrderBy; it takes no status or sort
        /// field.
        /// </summary>
        public DataTable GetLampTableWithoutStatusOrderBy(bool transaction)
        {
            return Locator.Resolve<LampRepository>().GetLampTableWithoutStatusOrderBy(transaction);
        }

        /// <summary>
        /// Luminaires joined with their accessories. Status and sort field work as in
        /// GetLuminaireTableWithoutStatusOrderBy.
        /// </summary>
        public DataTable GetLuminaireWithAccessoryTableWithoutStatusOrderBy(ArticleStatus articleStatus, string orderByField,
                                                               bool transaction)
        {
            return Locator.Resolve<AccessoryRepository>().GetLuminaireWithAccessoryTableWithoutStatusOrderBy(articleStatus, orderByField, transaction);
        }

        /// <summary>
        /// Takes no parameters at all, not even a transaction flag.
        /// </summary>
        public DataTable GetLampWithAccessoryTableWithoutStatus()
        {
            return Locator.Resolve<AccessoryRepository>().GetLampWithAccessoryTableWithoutStatus();
        }

        /// <summary>
        /// Gets the number of nodes in the NodesLink table.
        /// </summary>
        /// <returns> int </returns>
        public int GetNoNodes(bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetNoNodes(transaction);
        }

        /// <summary>
        /// Repairs the database and shrinks it to minimal size. This method should be used after a large amount of 
        /// data has been written to or deleted from the database. No valid transaction may be open on the database
        /// when assuming this method. 
        /// </summary>
        public void RepairAndCompactDatabase()
        {
            // Per the summary, no transaction may be open when this is called.
            Locator.Resolve<StructureRepository>().RepairAndCompactDatabase();
        }

        /// <summary>
        /// Gets the number of nodes of the given type from the NodesLink table.
        /// </summary>
        /// <returns> int </returns>
        public int GetNoNodesByType(NodeTypes nodeType, bool transaction)
        {
            // Typed overload. The one below adds a subtype filter.
            return Locator.Resolve<StructureRepository>().GetNoNodesByType(nodeType, transaction);
        }

        /// <summary>
        /// Gets the number of nodes of the given type and subtype from the NodesLink table
        /// </summary>
        /// <returns> int </returns>
        public int GetNoNodesByType(NodeTypes nodeType,
                                    NodeSubTypes nodeSubType, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetNoNodesByType(nodeType, nodeSubType, transaction);
        }

        /// <summary>
        /// Gets the number of entries in the given table.
        /// </summary>
        /// <param name="tableName"> String containing the name of the table.</param>
        /// <returns> int </returns>
        public int GetNoEntries(string tableName, bool transaction)
        {
            // tableName is forwarded as given.
            return Locator.Resolve<StructureRepository>().GetNoEntries(tableName, transaction);
        }

        /// <summary>
        /// <p>
        /// This method sets a group to deleted state.
        /// </p>
        /// This method sets the deletion state of a group to 'deleted' or
        /// 'undeleted.' If the groups is marked 'deleted' no new hierarchy can be
        /// created however the group can be used in existing hierarchies.
        /// </summary>
        /// <param name="nodeID"> String containing the id of the group.</param>
        /// <param name="removeLinks">bool idicating whether links to and from the to be deleted group should be removed </param>
        /// <returns></returns>
        public bool DeleteGroup(int nodeID, bool removeLinks)
        {
            // No transaction flag. removeLinks decides whether the group's links are removed too.
            return Locator.Resolve<GroupRepository>().DeleteGroup(nodeID, removeLinks);
        }

        /// <summary>
        /// Deletes a file from database
        /// </summary>
        /// <param name="fileNameID">node id of file or image</param>
        /// <param name="withTopLinks">false (optionals are deletable, otherwise throws exception) Note: Already deleted optional file nodenameIds (not nodeIds!) need be passed as second argument in DeleteFile_OLE()
        /// if There is no other reference to file instance deletes in table file also file content, true (not deletable)
        /// </param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteFile(int fileNameID, bool withTopLinks, bool transaction)
        {
            // Per the parameter note, withTopLinks false lets optional files be deleted, and true
            // makes them non-deletable.
            Locator.Resolve<FileRepository>().DeleteFile(fileNameID, withTopLinks, transaction);
        }

        /// <summary>
        /// deletion of all subnodes if this node has no other parent nodes.
        /// </summary>
        /// <remarks>
        /// Logically you have to assert that no top nodes will be deleted WITHOUT the use of this method.
        /// Otherwise user-assigned nodes would be inevitably deleted.
        /// </remarks>
        /// <param name="parentID">ID of the parent node to start with.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteSubNodes(int parentID, bool transaction)
        {
            // Per the remarks, top nodes have to be removed through this method, so that nodes
            // still linked from elsewhere survive.
            Locator.Resolve<StructureRepository>().DeleteSubNodes(parentID, transaction);
        }

        /// <summary>
        /// deletion of the child's NodesLink entries.
        /// </summary>
        /// <param name="childID">ID of the child node.</param>
        ///  <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteNodeLinks(int childID, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteNodeLinks(childID, transaction);
        }

        /// <summary>
        /// deletion of the child's NodesLink entries.
        /// </summary>
        /// <param name="childID">ID of the child node.</param>
        /// <param name="parentIds">the specified parents id</param>
        ///  <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteNodeLinksExceptFor(int childID, List<int> parentIds, bool transaction)
        {
            // Removes the child's links to every parent not in parentIds. DeleteRegionAssignments
            // below relies on this.
            Locator.Resolve<StructureRepository>().DeleteNodeLinksExceptFor(childID, parentIds, transaction);
        }

        /// <summary>
        /// deletion of the subnodes entries.
        /// </summary>
        /// <param name="parentID">the parent node.</param>
        ///  <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteSubNodeLinks(int parentID, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteSubNodeLinks(parentID, transaction);
        }


        /// <summary>
        /// Deletes selected lamp from database
        /// </summary>
        /// <param name="nodeID">node id of lamp</param>
        /// <param name="removeLinks">[true]: links to CEOs removed [false]: lamp is not deleted if being used in any article (isDeleted = 1)</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public bool DeleteLamp(int nodeID, bool removeLinks, bool transaction = true)
        {
            // Unlike most members here, transaction defaults to true.
            return Locator.Resolve<LampRepository>().DeleteLamp(nodeID, removeLinks, transaction);
        }

        /// <summary>
        /// Undeletes lamp from database (isDeleted property = 0)
        /// </summary>
        /// <param name="nodeID">node id of lamp to undelete</param>
        public bool UndeleteLamp(int nodeID)
        {
            // Form without a transaction flag. The overload below also re-creates the lamp's soft
            // links, per its summary.
            return Locator.Resolve<LampRepository>().UndeleteLamp(nodeID);
        }

        /// <summary>
        /// Undeletes lamp from database (isDeleted property = 0) (internally also re-creates the
        /// soft links to lamp CEOs (DesignCategory, Group, and hierarchy)
        /// </summary>
        /// <param name="nodeID">node id of lamp to undelete</param>
        /// <param name="transaction">switch to control commit timing, prevents auto-commit to database</param>
        /// <returns></returns>
        public bool UndeleteLamp(int nodeID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().UndeleteLamp(nodeID, transaction);
        }

        /// <summary>
        /// RalneRen<br/>
        /// May 15 2003<p>
        /// Deletion of the information nodes
        /// </p>
        /// This method deletes the nodes in the Information table pointed to by the list of ids.
        /// <p>
        /// After that also the NodesLink entries are deleted.
        /// </p>
        /// </summary>
        /// <param name="infoIDs">List of Information ids to be deleted.</param>
        ///  <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteInformation(List<int> infoIDs, bool transaction)
        {
            // Per the summary, the NodesLink entries are deleted after the Information rows.
            Locator.Resolve<StructureRepository>().DeleteInformation(infoIDs, transaction);
        }

        /// <summary>
        /// RalneRen<br/>
        /// May 16 2003<p>
        /// Deletion of the lamp instances.
        /// </p>
        /// This method deletes the lamp nodes pointed to by the list of ids.<br/>
        /// After that also the NodesLink entries are deleted.
        /// </summary>
        /// <param name="lampMFIDs">List of node ids of the lamps.</param>
        public void DeleteLampMF(List<int> lampMFIDs, bool transaction)
        {
            Locator.Resolve<LampRepository>().DeleteLampMF(lampMFIDs, transaction);
        }

        public IList<LampGeometry>  GetEquipmentLamps(int equipmentId, bool useTransaction)
        {
            // Returns the lamps linked to an equipment node as an IList of LampGeometry.
            return Locator.Resolve<LampRepository>().GetEquipmentLamps(equipmentId, useTransaction);
        }

        /// <summary>
        /// deletion of the geometry height leo nodes.
        /// </summary>
        /// <param name="geoHeightLEOIDs"></param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteGeometryHeightLEO(List<int> geoHeightLEOIDs, bool transaction)
        {
            Locator.Resolve<GeometryRepository>().DeleteGeometryHeightLEO(geoHeightLEOIDs, transaction);
        }

        /// <summary>
        /// deletion of the langdepinformation nodes.
        /// </summary>
        /// <param name="infoIDs"></param>
        ///  <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteLangDepInformation(List<int> infoIDs, bool transaction)
        {
            Locator.Resolve<StructureRepository>().DeleteLangDepInformation(infoIDs, transaction);
        }

        /// <summary>
        /// Retrieves table of all lamps corresponding to file content id for specified node id and language
        /// </summary>
        /// <param name="lampNodeID">ID of lamp node</param>
        /// <param name="langID">lang id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public File GetLampPhotometry(int lampNodeID, int langID, bool transaction)
        {
            // Returns a File, despite the summary speaking of a table.
            return Locator.Resolve<LampRepository>().GetLampPhotometry(lampNodeID, langID, transaction);
        }

        /// <summary>
        /// Check if given link already exists in DB
        /// </summary>
        /// <returns>if link already exists in DB or not</returns>
        public bool CheckLinkInDB(int parentID, TableNames parentTable, int childID, TableNames childTable, bool transaction)
        {
            // The overload below also matches typeName.
            return Locator.Resolve<StructureRepository>().CheckLinkInDb(parentID, parentTable, childID, childTable, transaction);
        }

        /// <summary>
        /// Check if given link already exists in DB
        /// </summary>
        /// <returns>if link already exists in DB or not</returns>
        public bool CheckLinkInDB(int parentID, TableNames parentTable, int childID, TableNames childTable, string typeName, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().CheckLinkInDb(parentID, parentTable, childID, childTable, typeName, transaction);
        }

        /// <summary>
        /// Retrieves a lamp photometry data from database
        /// </summary>
        /// <param name="nodeID"> node id of lamp</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public LampDataObj GetLampData(int nodeID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().GetLampData(nodeID, transaction);
        }

        /// <summary>
        /// Retrieves a detailed GeometryModification object from database for specified node
        /// </summary>
        /// <param name="geometryModID">node id of geometry modification</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public GeometryModification GetGeometryModification(int geometryModID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryModification(geometryModID, transaction);
        }

        /// <summary>
        /// Retrieves template
        /// </summary>
        /// <returns>returns a list of matching <see cref="Template">Template</see>: valid files are up to now VT, CSD, D6G (<see cref="uldFile">uldFile</see>) and associated contents</returns>
        /// <param name="nodeID">ID of given template node.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public Template GetTemplate(int nodeID, bool transaction)
        {
            // Loads one template by node id. GetTemplateList loads all templates of a subtype.
            return Locator.Resolve<TemplateRepository>().GetTemplate(nodeID, transaction);
        }

        /// <summary>
        /// Retrieves template
        /// </summary>
        /// <returns>returns a list of matching <see cref="Template">Template</see>: valid files are up to now all files (vt, ohn, cr2, lds, etc..) </returns>
        /// <param name="nodeSubType"> template type e.g. <see cref="NodeSubTypes.ROOM">RALNEREN_ROOM</see> for ralneren rooms, <see cref="NodeSubTypes.CALCULATION_SURFACE_CONNECTOR">RALNEREN_OH</see> for ralneren structures</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<Template> GetTemplateList(int nodeSubType, bool transaction)
        {
            return Locator.Resolve<TemplateRepository>().GetTemplateList(nodeSubType, transaction);
        }

        /// <summary>
        /// selects detailed data of any given mounting within the database
        /// </summary>
        /// <param name="nodeID">Id of given mounting node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a mounting instance</returns>
        public Mounting GetMounting(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<MountingRepository>().GetMounting(nodeID, langID, transaction);
        }

        /// <summary>
        /// 1. Looks up all the articles linked to the parent and initializes
        /// the result according the nodeType Retrieve the block list of the
        /// articles linked to the product
        /// </summary>
        /// <returns>article incomplete CEO of selected article which need to be completed</returns>
        public Article GetIncompleteLuminaire(int nodeID, int langID)
        {
            // Takes no transaction flag. The article returned is incomplete by design and has to
            // be completed by the caller.
            return Locator.Resolve<ArticleRepository>().GetIncompleteLuminaire(nodeID, langID);
        }

        /// <summary>
        /// Retrieves detailed data of any given article within the database
        /// </summary>
        /// <param name="nodeID">Id of given article node</param>
        /// <param name="langID">Id of given language</param>
        /// <returns>Article</returns>
        public Article GetLuminaireWithoutRegions(int nodeID, int langID)
        {
            // Passes false as the last argument. GetLuminaireUsingFileCache passes true here, and
            // that is the only difference between the two calls.
            var res = Locator.Resolve<ArticleRepository>().GetLuminaireUsingFileCache(nodeID, langID, false);
            // ULDEngine.WriteUserDefinedProperties is static, so this switch applies to every DBA.
            // When it is off, the article is returned exactly as the repository built it.
            if (ULDEngine.WriteUserDefinedProperties)
                UserPropertyProvider.SetUserProperties(res);
            return res;
        }

        /// <summary>
        /// Retrieves detailed data of any given article within the database
        /// </summary>
        /// <param name="nodeID">Id of given article node</param>
        /// <param name="langID">Id of given language</param>
        /// <returns>Article</returns>
        public Article GetLuminaireUsingFileCache(int nodeID, int langID)
        {
            // Passes true, unlike GetLuminaireWithoutRegions.
            var res = Locator.Resolve<ArticleRepository>().GetLuminaireUsingFileCache(nodeID, langID, true);
            // The same static switch decides whether user properties are written onto the article.
            if (ULDEngine.WriteUserDefinedProperties)
                UserPropertyProvider.SetUserProperties(res);
            return res;
        }

        /// <summary>
        /// Retrieves detailed data of any given article within the database using the file cache
        /// </summary>
        /// <param name="nodeID">Id of given article node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="writeAccessoryInfoToUserProperties"> if you pass false here, writing of accessory data to user defined properties won\'t be done.
        /// Just pass false, if you won\'t need the additional information likelamp/luminaire dependent accessories ..., 
        /// as it will most probably print an warning that an accessory is not supposed to be printed: this warning doesn\'t affect performance, anyway.</param>
        /// <returns>Article</returns>
        [Obsolete("Please don't use this override anymore, it's redundant")]
        public Article GetLuminaireUsingFileCache(int nodeID, int langID, bool writeAccessoryInfoToUserProperties)
        {
            var res = Locator.Resolve<ArticleRepository>().GetLuminaireUsingFileCache(nodeID, langID, true);
            if (ULDEngine.WriteUserDefinedProperties)
                UserPropertyProvider.SetUserProperties(res);
            return res;
        }

        public IEnumerable<int> GetArticleIdsByLangDepInfoIds(IEnumerable<int> langDepInfoIds, bool transaction) 
        {
            // Takes and returns IEnumerable<int>; the sequence is forwarded without materializing
            // it here.
            return Locator.Resolve<ArticleRepository>().GetArticleIdsByLangDepInfoIds(langDepInfoIds, transaction);
        }

        /// <summary>
        /// selects empty article with some LDCs 
        /// </summary>
        /// <param name="nodeID">Id of given article node</param>
        /// <returns>Article</returns>
        public Article GetLdcInformation(int nodeID)
        {
            // No language or transaction parameter.
            return Locator.Resolve<ArticleRepository>().GetLdcInformation(nodeID);
        }


        /// <summary>
        /// Retrieves detailed data of any given article within the database
        /// </summary>
        /// <param name="nodeID">Id of given article node</param>
        /// <param name="langID">Id of given language</param>
        /// <returns>Article</returns>
        [Obsolete("Use GetLuminaireUsingFileCache for improved performance")]
        public Article GetSimpleLuminaire(int nodeID, int langID)
        {
            return Locator.Resolve<ArticleRepository>().GetSimpleLuminaire(nodeID, langID);
        }

        /// <summary>
        /// Retrieves detailed data of any given simple luminaire within the database
        /// </summary>
        /// <param name="nodeID">Id of given simple luminaire node</param>
        /// <param name="langID">Id of given language</param>
        /// <returns>LuminaireSimple</returns>
        public Article GetUldReadyLuminaire(int nodeID, int langID)
        {
            // No transaction flag; langID selects the language.
            return Locator.Resolve<ArticleRepository>().GetUldReadyLuminaire(nodeID, langID);
        }

        /// <summary>
        /// Selects detailed data of any given mounting  within the database
        /// </summary>
        /// <param name="nodeID">Id of given mounting node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>entry MountingOptionals</returns>
        public MountingOptional GetMountingOptionals(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<MountingRepository>().GetMountingOptionals(nodeID, langID, transaction);
        }

        /// <summary>
        /// load a list of geometries for laser-photometry geo combis.
        /// Note that also the children are instantiated correctly.
        /// <see name="Geometry">Geometry</see>
        /// </summary>
        /// <param name="nodeID">the parent geometry combi node id.</param>
        /// <param name="langID">the language id.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <exception name="IDNotFoundException">if one of the given parameters (geo combi, language) does not match an item in database</exception>
        /// <returns>a list of geometries which have to be evaluated for laser photometries.</returns>
        /// <seealso cref="ArticleRepository.GetLuminaireUsingFileCache(int, int, bool)"/>
        public List<Geometry> GetGeometryList(int nodeID, int langID, bool transaction)
        {
            // Per the documented exception, an unknown combination or language raises
            // IDNotFoundException rather than returning an empty list.
            return Locator.Resolve<GeometryRepository>().GetGeometryList(nodeID, langID, transaction);
        }

        /// <summary>
        /// load a list of channels for drive module.
        /// </summary>
        /// <param name="nodeID">the parent node id</param>
        /// <param name="langID">the language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a list of channels which are being</returns>
        public List<Channel> GetChannelList(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<ModuleRepository>().GetChannelList(nodeID, langID, transaction);
        }

        /// <summary>
        /// load detailed data of any given geometry comination in the database
        /// </summary>
        /// <param name="nodeID">Id of the parent geometry combination(optional) node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of detailed geometry combinations</returns> 
        public List<GeometryCombi> GetGeometryCombiList(int nodeID,
            int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryCombiList(nodeID, langID, transaction);
        }
        /// <summary>
        /// load detailed data of any given geometry combination optional in the database
        /// </summary>
        /// <param name="nodeID">Id of the parent geometry combination(optional) node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of detailed geometry combination optionals</returns> 
        public List<GeometryCombiOptional> GetGeometryCombiOptionalList(int nodeID,
            int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryCombiOptionalList(nodeID, langID, transaction);
        }
        /// <summary>
        /// load detailed data of any given geometry optionals in the database
        /// </summary>
        /// <param name="nodeID">Id of the parent geometry combination(optional) node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of detailed geometry optionals</returns> 
        public List<GeometryOptional> GetGeometryOptionalList(int nodeID,
            int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryOptionalList(nodeID, langID, transaction);
        }

        /// <summary>
        /// returns the partname of geometry element pointed to by nodeID
        /// </summary>
        /// <param name="nodeID">the geometry element id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public string GetPartName(int nodeID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetPartName(nodeID, transaction);
        }

        /// <summary>
        /// Retrieves detailed data of any given geometry combibnation in the database
        /// </summary>
        /// <param name="nodeID">Id of the parent geometry combination(optional) node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="GeometryCombiOptional">GeometryCombiOptional</see></returns>
        public GeometryCombiOptional GetGeometryCombiOptional(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryCombiOptional(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed data of any given geometry optional in the database
        /// </summary>
        /// <param name="nodeID">Id of the parent geometry optional node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public GeometryOptional GetGeometryOptional(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryOptional(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed data of any given geometry combination in the database
        /// </summary>
        /// <param name="nodeID">Id of given geometry combination node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public GeometryCombi GetGeometryCombi(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryCombi(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed data of any given lamp within the database
        /// </summary>
        /// <param name="nodeID">Id of given lamp node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the lamp information.</returns>
        [Obsolete("Use GetLampUsingFileCache for improved performance")]
        public LampGeometry GetLamp(int nodeID, int langID, bool transaction)
        {
            // Obsolete in favour of GetLampUsingFileCache, which reads content through the shared
            // cache.
            return Locator.Resolve<LampRepository>().GetLamp(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed lamp data using the file cache
        /// </summary>
        /// <param name="nodeID">Id of given lamp node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the lamp information without photometry and geometry but with groups</returns>
        public LampGeometry GetLampUsingFileCache(int nodeID, int langID, bool transaction)
        {
            // Includes groups. GetLampWithoutGroups below skips them.
            return Locator.Resolve<LampRepository>().GetLampUsingFileCache(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed lamp data without groups using file cache
        /// </summary>
        /// <param name="nodeID">Id of given lamp node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the lamp information without photometry, geometry, and groups</returns>
        public LampGeometry GetLampWithoutGroups(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().GetLampWithoutGroups(nodeID, langID, transaction);
        }

        /// <summary>
        /// Returns true if lamp with specified id does not depend on any luminaire
        /// </summary>
        /// <param name="nodeId">node id of lamp</param>
        public bool IsDeletedLamp(int nodeId)
        {
            // Answers from the lamp repository. The summary ties deleted to not depending on any
            // luminaire.
            return Locator.Resolve<LampRepository>().IsDeletedLamp(nodeId);
        }

        /// <summary>
        /// Retrieves detailed data of any given equipment luminaire geometry in the database
        /// </summary>
        /// <param name="nodeID">Id of given luminaire node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the dox equipment geometry object. Note that the children are NOT updated.
        /// only the given equipment itself is evaluated! Use GetSimpleLuminaireEquipment for that.</returns>
        public Equipment GetEquipmentGeometry(int nodeID, int langID, bool transaction)
        {
            // Per the returns note, child geometries are not loaded.
            return Locator.Resolve<GeometryRepository>().GetEquipmentGeometry(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed data of any given luminaire geometry in the database
        /// </summary>
        /// <param name="nodeID">Id of given luminaire node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the dox equipment geometry object. Note that the children are NOT updated.
        /// only the given equipment itself is evaluated! Use GetSimpleLuminaireEquipment for that.</returns>
        public Geometry GetLuminaireCase(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetLuminaireCase(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed geometry data in the database
        /// </summary>
        /// <param name="nodeID">Id of given geometry node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="Geometry">Geometry</see></returns>
        public Geometry GetGeometry(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometry(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves detailed photometric geometry data of a luminous area (CEO lamp MF Reference) in the database
        /// </summary>
        /// <param name="nodeID">Id of given geometry node</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>uldGeoAbsolutePhotometric</returns>
        public PhotometricGeometry GetPhotometricGeometry(
            int nodeID,
            int langID,
            bool transaction
            )
        {
            return Locator.Resolve<GeometryRepository>().GetPhotometricGeometry(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves geometry modification list referring specified geometry
        /// </summary>
        /// <param name="geo">geometry to look for</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void GetGeometryModificationList(Geometry geo, bool transaction)
        {
            // Returns nothing and works on geo. The caller reads the result from the object passed
            // in.
            Locator.Resolve<GeometryRepository>().GetGeometryModificationList(geo, transaction);
        }

        /// <summary>
        /// Retrieves a list of lamp mf geometry data from given parent
        /// </summary>
        /// <param name="parentID">parent node id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="LampMF">LampMF</see> list</returns>
        public List<LampMF> GetLampMFList(int parentID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().GetLampMFList(parentID, transaction);
        }

        /// <summary>
        /// Retrieves a detailed photometry data object from database
        /// </summary>
        /// <param name="nodeID">nodeid of a geometry photometry data</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>photometryData</returns>
        public PhotometryData GetPhotoData(int nodeID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().GetPhotoData(nodeID, transaction);
        }

        /// <summary>
        /// Retrieves a detailed geometry data object from database
        /// </summary>
        /// <param name="nodeID">nodeid of a geometry data</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>a geometry data object containing all photometric, spectral and geometric data of a lamp</returns>
        public GeometryData GetGeometryData(int nodeID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetGeometryData(nodeID, transaction);
        }

        /// <summary>
        /// Retrieves a lamp mf geometry data from database
        /// </summary>
        /// <param name="lampMFID">id of lampMf</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>lampMf object</returns>
        public LampMF GetLampMF(int lampMFID, bool transaction)
        {
            // Takes a LampMF id, not a lamp node id.
            return Locator.Resolve<LampRepository>().GetLampMF(lampMFID, transaction);
        }

        /// <summary>
        /// RalneRen Oct 29 2008<p>
        /// Evaluates a Numbered Object List from Database
        /// </p>
        /// </summary>
        /// <param name="nodeID">the base object DatabaseObject (Many class instances are inherited.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>information</returns>
        public List<NumberedObject> GetInformationListWithSortNo(int nodeID, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetInformationListWithSortNo(nodeID, transaction);
        }

        /// <summary>
        /// RalneRen Oct 29 2008<p>
        /// Evaluates a Numbered Object List from Database
        /// </p>
        /// </summary>
        /// <param name="nodeID">the base object DatabaseObject (Many class instances are inherited.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>information</returns>
        public List<Information> GetInformationList(int nodeID, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetInformationList(nodeID, transaction);
        }

        /// <summary>
        /// RalneRen Nov. 26 2008<p>
        /// Evaluates a Numbered Object List from Database
        /// </p>
        /// </summary>
        /// <param name="nodeID">the base object DatabaseObject (Many class instances are inherited.</param>
        /// <param name="langID">the given language of the LangDepInfo texts.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>information</returns>
        public List<NumberedObject> GetLanguageDependentInformationListWithSortNo(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetLanguageDependentInformationListWithSortNo(nodeID, langID, transaction);
        }

        /// <summary>
        /// RalneRen Oct 29 2008<p>
        /// Evaluates a Numbered Object List from Database
        /// </p>
        /// </summary>
        /// <param name="ldiID">the base object DatabaseObject (Many class instances are inherited.</param>
        /// <param name="langID">the given language of the LangDepInfo texts.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>information</returns>
        public LanguageDependentInformation GetLanguageDependentInformation(int ldiID, int langID, bool transaction)
        {
            // ldiID is the id of the information entry itself, and langID picks the translation.
            return Locator.Resolve<StructureRepository>().GetLanguageDependentInformation(ldiID, langID, transaction);
        }

        /// <summary>
        /// Saves a hierarchy instance to database. All changed properties will be updated too.
        /// </summary>
        /// <param name="hierarchy">hierarchy to save</param>
        /// <param name="hierarchyType">type of hierarchy, predefined constants possible: NodeSubTypes.HIERARCHIE, NodeSubTypes.MY_KV_DES_DE, NodeSubTypes.CUSTOMER_HIERARCHY</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveHierarchy(Hierarchy hierarchy, NodeSubTypes hierarchyType, bool transaction)
        {
            // hierarchyType should be one of the subtypes listed in the parameter note.
            return Locator.Resolve<HierarchyRepository>().SaveHierarchy(hierarchy, hierarchyType, transaction);
        }

        /// <summary>
        /// retrieves the first hierarchy instance in database which applies to specified language 
        /// If no hier has been created with this language it is returned a hierarchy with language ULDDemo
        /// </summary>
        /// <param name="langID">language id to search for</param>
        /// <param name="hierarchyType">type of hierarchy, predefined constants possible: NodeSubTypes.HIERARCHIE, NodeSubTypes.MY_KV_DES_DE, NodeSubTypes.CUSTOMER_HIERARCHY</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>Hierarchy</returns>
        public Hierarchy GetHierarchyByLangID(int langID, NodeSubTypes hierarchyType, bool transaction)
        {
            // Per the summary, this falls back to a hierarchy in ULDDemo when none exists for
            // langID.
            return Locator.Resolve<HierarchyRepository>().GetHierarchyByLangID(langID, hierarchyType, transaction);
        }

        /// <summary>
        /// Deletes an accessory combination link from luminaire combination combination.
        /// </summary>
        /// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="deleteCombination">false: only relation link between article and accessory combination is removed, true: combination itself is removed</param>
        /// <param name="deleteModifications">false: modification links remain in database, true: modifications (of deleted combination) are removed too</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAccessoryCombination(int articleNodeId, int combiId, bool deleteCombination, bool deleteModifications, bool transaction)
        {
            // Assumes a luminaire.
            DeleteAccessoryCombination(AccessoryProductType.Luminaire, articleNodeId, combiId, deleteCombination, deleteModifications, transaction);
        }

        /// <summary>
        /// Deletes an accessory combination link from luminaire combination combination.
        /// </summary>
        /// <param name="articleNodeId">id of article (luminaire) combination belongs to</param>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="deleteCombination">false: only relation link between article and accessory combination is removed, true: combination itself is removed</param>
        /// <param name="deleteModifications">false: modification links remain in database, true: modifications (of deleted combination) are removed too</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAccessoryCombination(AccessoryProductType apt, int articleNodeId, int combiId, 
            bool deleteCombination, bool deleteModifications, bool transaction)
        {
            // Luminaire and Lamp each have their own delete. Any other product type matches
            // neither branch.
            if (apt == AccessoryProductType.Luminaire)
            {
                Locator.Resolve<AccessoryRepository>().DeleteLuminaireAccessoryCombination(articleNodeId, combiId,
                    deleteCombination, deleteModifications, transaction);
            }
            else if(apt == AccessoryProductType.Lamp)
            {
                // No else follows, so an unsupported product type returns quietly without deleting
                // anything and without the NotImplementedException the sibling methods raise.
                Locator.Resolve<AccessoryRepository>().DeleteLampAccessoryCombination(articleNodeId, combiId, 
                    deleteCombination, deleteModifications, transaction);
            }
        }

        /// <summary>
        /// Deletes an accessory combination (completely, does not remove in NodesLink and is not referenced anymore) from database. all Accessories which were
        /// referenced at this combination remain in DB and are no longer part of this combination.
        /// </summary>
        /// <param name="combiId">id of accessory combination</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteAccessoryCombination(int combiId, bool transaction)
        {
            // Removes the combination itself. Its accessories stay in the database, per the
            // summary.
            Locator.Resolve<AccessoryRepository>().DeleteAccessoryCombination(combiId, transaction);
        }

        /// <summary>
        /// deletes a hierarchy.
        /// </summary>
        /// <param name="hierarchyNodeID">nodeID of hierarchy to be deleted.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteHierarchy(int hierarchyNodeID, bool transaction)
        {
            Locator.Resolve<HierarchyRepository>().DeleteHierarchy(hierarchyNodeID, transaction);
        }

        /// <summary>
        /// deletion of a list of hierarchyItem instances.
        /// </summary>
        /// <param name="hierarchyItemIDs"> array, which contain the IDs of the hierarchyItem nodes.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteHierarchyItemsByID(List<int> hierarchyItemIDs, bool transaction)
        {
            // Takes ids of hierarchy items, not of hierarchies.
            Locator.Resolve<HierarchyRepository>().DeleteHierarchyItemsByID(hierarchyItemIDs, transaction);
        }

        /// <summary>
        /// This method is a sub/support method getting lists with hierarchy
        /// objects from database. It differs from the GetHierarchyList because
        /// it it looks up only special hierarchy instances defined by the int
        /// key hierarchyKey.
        /// <p>
        /// The parameter langID is ignored for key==RalneRen_STANDARD_HIERARCHIE
        /// as this hierarchy is a non-language-dependent hierarchy.
        /// </p>
        /// </summary>
        /// <param name="hierarchyNodeID">nodeid of hierarchy.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>A hierarchy with all hierarchy items and groups and associated texts</returns>
        public Hierarchy GetHierarchy(int hierarchyNodeID, bool transaction)
        {
            // Takes only the node id, so no language is chosen here.
            return Locator.Resolve<HierarchyRepository>().GetHierarchy(hierarchyNodeID, transaction);
        }

        /// <summary>
        /// Returns a list of LanguageDependentInformation Entries referenced by the node
        /// instance.
        /// </summary>
        /// <param name="nodeID">the node instance id.</param>
        /// <param name="langID">the actually used language which is essential to select the correct
        ///            text.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<LanguageDependentInformation> GetLanguageDependentInformationList(int nodeID, int langID, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetLanguageDependentInformationList(nodeID, langID, transaction);
        }

        /// <summary>
        /// This method is a supportive method to get a vector of informationtextitems.
        /// It looks up the selected language tables for all found information items with the
        /// appropriate language. The language has to be ensured by outer
        /// evaluation. If no translation could be found the default text
        /// DSP_Name is returned.
        /// </summary>
        /// <param name="langID">the language identification.</param>
        /// <returns>List of values held by the Lamp_Type</returns>
        public List<LanguageDependentInformation> GetLampTypeList(int langID, bool transaction)
        {
            // Per the summary, entries without a translation fall back to DSP_Name.
            return Locator.Resolve<LampRepository>().GetLampTypeList(langID, transaction);
        }

        /// <summary>
        /// This Method is a static support Method to evaluate all available mounting type
        /// instances.
        /// </summary>
        /// <param name="langID">the language identification.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>mounting type items and corresponding information</returns>
        public List<Item> GetMountingTypeList(int langID, bool transaction)
        {
            return Locator.Resolve<MountingRepository>().GetMountingTypeList(langID, transaction);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// This Method is a static support Method to evaluate all user defined mounting types
        /// instances.
        /// </summary>
        /// <param name="langID">the language identification.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>user defined mounting types</returns>
        public DataTable GetUserDefinedMountingTypes(int langID, bool transaction)
        {
            return Locator.Resolve<MountingRepository>().GetUserDefinedMountingTypes(langID, transaction);
        }
        /// <summary>
        /// This Method is a static support Method to evaluate all user defined mounting types
        /// instances.
        /// </summary>
        /// <param name="mountingTypeID">the mounting type id</param>
        /// <param name="landenoDefined">the landenoDefined specifier, either LANDENODefined or UserDefined</param>
        /// <param name="langID">the language identification.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>LanguageDependentInformation instance </returns>
        public LanguageDependentInformation GetMountingTypeLanguageDependentInfo(int mountingTypeID, int landenoDefined, int langID, bool transaction)
        {
            // The lookup needs mountingTypeID and landenoDefined together, because the same id can be
            // LANDENO-defined or user-defined.
            return Locator.Resolve<MountingRepository>().GetMountingTypeLanguageDependentInfo(mountingTypeID, landenoDefined, langID, transaction);
        }
        /// <summary>
        /// This Method deletes a mounting type
        /// </summary>
        /// <param name="mountingTypeID">mounting type id</param>
        /// <param name="landenoDefined">the dialdefined status: either LANDENODefined or UserDefined</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteMountingTypeMappingEntry(int mountingTypeID, int landenoDefined, bool transaction)
        {
            Locator.Resolve<MountingRepository>().DeleteMountingTypeMappingEntry(mountingTypeID, landenoDefined, transaction);
        }
        /// <summary>
        /// This Method deletes a user defined mounting type
        /// </summary>
        /// <param name="mountingTypeID">mounting type id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void DeleteUserDefinedMountingType(int mountingTypeID, bool transaction)
        {
            Locator.Resolve<MountingRepository>().DeleteUserDefinedMountingType(mountingTypeID, transaction);
        }

        /// <summary>
        /// Updates an existing spectrum suitable for specified node (node must have SpectrumID property set)
        /// </summary>
        /// <param name="spec">spectrum to update</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public bool UpdateSpectrum(Spectrum spec, bool transaction)
        {
            // Per the summary, the spectrum must already carry its SpectrumID.
            return Locator.Resolve<SpectrumRepository>().UpdateSpectrum(spec, transaction);
        }

        /// <summary>
        /// Updates the mounting type mapping, e.g., from user defined to RALNEREN
        /// </summary>
        /// <param name="userDefinedMountingTypeID">id of user defined mounting type</param>
        /// <param name="ralnerenMountingTypeID">id of RALNEREN mounting type to update with</param>
        /// <param name="landenoDefined">RALNEREN defined status: either LANDENODefined or UserDefined</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public bool UpdateMountingTypeMapping(int userDefinedMountingTypeID, int ralnerenMountingTypeID, int landenoDefined, bool transaction)
        {
            // Remaps a user-defined mounting type to a RalneRen one.
            return Locator.Resolve<MountingRepository>().UpdateMountingTypeMapping(userDefinedMountingTypeID, ralnerenMountingTypeID, landenoDefined, transaction);
        }

        /// <summary>
        /// Updates an already existing langDepInfo.
        /// </summary>
        /// <param name="langDepInfo">information to update</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns> false if info could not be saved</returns>
        public bool UpdateLanguageDependentInfo(LanguageDependentInformation langDepInfo, bool transaction)
        {
            // Per the returns note, false means the entry could not be saved.
            return Locator.Resolve<StructureRepository>().UpdateLanguageDependentInfo(langDepInfo, transaction);
        }

        /// <summary>
        /// Retrieves group table of specified language
        /// </summary>
        /// <param name="groupID">group id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <param name="langID">id of data tables language </param>
        public DataTable GetGroupTable(int groupID, int langID, bool transaction)
        {
            return Locator.Resolve<GroupRepository>().GetGroupTable(groupID, langID, transaction);
        }

        /// <summary>
        /// Gets the groups the node refers to
        /// </summary>
        /// <param name="nodeID">the node whose linked groups</param>
        /// <param name="langID">the language the group's name shall be returned in</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<Group> GetNodeGroupList(int nodeID, int langID, bool transaction) 
        {
          return Locator.Resolve<GroupRepository>().GetNodeGroupList(nodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves a group list from database
	    /// </summary>
        /// <param name="groupSubTypeID">SubTypeID of group,</param>
        /// <param name="langID">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>returns group properties of list <see cref="Group">Group</see></returns>	
        [Obsolete("Use GetGroupListUsingFileCache for improved performance")]
        public List<Group> GetGroupList(int groupSubTypeID, int langID, bool transaction)
        {
            // Obsolete in favour of GetGroupListUsingFileCache.
            return Locator.Resolve<GroupRepository>().GetGroupList(groupSubTypeID, langID, transaction);
        }

        /// <summary>
        /// Create a list of groups of passed type which don't have any <seealso cref="Information.GroupType">Information</seealso>
        /// element connected to them.
        /// </summary>
        /// <param name="groupSubTypeID">the group type. See GroupType enum / NodeSubtype of group for possible values</param>
        /// <param name="langID">language: of no importance here!</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of groups which are incomplete.</returns>
        public List<Group> GetIncompleteGroupList(int groupSubTypeID, int langID, bool transaction)
        {
            // Per the parameter note, langID has no influence here.
            return Locator.Resolve<GroupRepository>().GetIncompleteGroupList(groupSubTypeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves a group list from database using the file cache.
        /// </summary>
        /// <remarks>
        /// SIDE EFFECT: <b> WARNING: Never change passed objects!! </b> The passed objects : selections will be added. :order will be cleared, <p />
        /// These are required to build up a SQL query. selections is used for SELECT x, and order for ORDER BY
        ///      </remarks>
        /// <includedoc>
        /// TECHNICAL DETAILS:
        /// This method loads the list of groups out of the database and
        /// evaluates ALL of the available groups! Due to the effectiveness
        /// required to get the result from database -> it is only a primary key
        /// relation between "Lang" or "DesignCategory" as agents with "groups"
        /// every group entry exists up to 28-times for languages and a taxnumber of
        /// random times for design categories per default a find all database
        /// call for 2036 groups takes 100 - 110ms.  This method is for example
        /// used to find all luminiare groups (children of CEO LUMINAIRE) IN THE
        /// LANGUAGE USED BY THE SAVED FILE - AND NOT IN THE LANGUAGE SPECIFIED IN
        /// THE TABLE differently such implementations cannot map user defined
        /// groups rightly   
        /// </includedoc>
        /// <param name="groupSubTypeID">SubTypeID of group,</param>
        /// <param name="langID">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>returns group properties of list <see cref="Group">Group</see></returns>
        public List<Group> GetGroupListUsingFileCache(int groupSubTypeID, int langID, bool transaction)
        {
            // Per the remarks, collections passed through here are modified as a side effect.
            return Locator.Resolve<GroupRepository>().GetGroupListUsingFileCache(groupSubTypeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves a group from database
        /// </summary>
        /// <param name="groupNodeID">nodeID of group,</param>
        /// <param name="langID">langID</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>returns group properties <see cref="Group">Group</see></returns>
        [Obsolete("Use GetGroupUsingFileCache for improved performance")]
        public Group GetGroup(int groupNodeID, int langID, bool transaction)
        {
            return Locator.Resolve<GroupRepository>().GetGroup(groupNodeID, langID, transaction);
        }

        /// <summary>
        /// Retrieves a group from database
        /// </summary>
        /// <param name="groupNodeID">nodeID of group,</param>
        /// <param name="langID">langID</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>returns group properties <see cref="Group">Group</see></returns>
        public Group GetGroupUsingFileCache(int groupNodeID, int langID, bool transaction)
        {
            // Cached counterpart of the obsolete GetGroup.
            return Locator.Resolve<GroupRepository>().GetGroupUsingFileCache(groupNodeID, langID, transaction);
        }

        /// <summary>
        /// This Static Method returns a List of available languages mapping:
        ///
        /// String Namelanguages, Integer ID Languages
        /// </summary>
        public List<Item> GetRalnerenMountingTypeList(int langID, bool transaction)
        {
            return Locator.Resolve<MountingRepository>().GetRalnerenMountingTypeList(langID, transaction);
        }

        /// <summary>
        /// Retrieves mounting type ID from list of Mounting Types
        /// </summary>
        /// <param name="mountingTypeID">mounting type id</param>
        /// <param name="landenoDefined">landeno defined</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int GetRalnerenMountingTypeID(int mountingTypeID, int landenoDefined, bool transaction)
        {
            // mountingTypeID and landenoDefined together identify the entry.
            return Locator.Resolve<MountingRepository>().GetRalnerenMountingTypeID(mountingTypeID, landenoDefined, transaction);
        }

        /// <summary>
        /// This Static Method returns a List of mounting types ids, which are assigned to specified GUI Shape
        /// </summary>
        /// <param name="guiShapeID">gui shape id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<int> GetRalnerenMountingTypeIDs(int guiShapeID, bool transaction)
        {
            return Locator.Resolve<MountingRepository>().GetRalnerenMountingTypeIDs(guiShapeID, transaction);
        }
    	
        /// <summary>
        /// Get the GUI Shape Type which is defined for the specified ralneren shape type
        /// </summary>
        /// <param name="dxShape3DID">ralneren shape id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>ShapeType id</returns>
        public int GetGUIShapeID(int dxShape3DID, bool transaction)
        {
            // Maps a RalneRen 3D shape id to its GUI shape id.
            return Locator.Resolve<ArticleRepository>().GetGUIShapeID(dxShape3DID, transaction);
        }

        /// <summary>
        /// Retrieves a picture from database
        /// </summary>
        /// <param name="fileContentID">plazierungsortId of picture</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="Image">Image</see></returns>
        public Image GetPicture(int fileContentID, bool transaction)
        {
            // Returns an Image built by the file repository.
            return Locator.Resolve<FileRepository>().GetPicture(fileContentID, transaction);
        }

        /// <summary>
        /// Retrieves a luminaire picture from database
        /// </summary>
        /// <param name="pictureID">plazierungsortId of picture</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns><see cref="Image">Image</see></returns>
        public Image GetLuminairePicture(int pictureID, bool transaction)
        {
            // Unlike GetPicture, this goes through ArticleRepository.
            return Locator.Resolve<ArticleRepository>().GetLuminairePicture(pictureID, transaction);
        }

        /// <summary>
        /// Retrieves Luminaire Picture from database as byte array
        /// </summary>
        /// <param name="fileContentID">image id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns></returns>
        [Obsolete("Use GetFileContentUsingFileCache for improved performance.")]
        public byte[] GetPictureBinaryContent(int fileContentID, bool transaction)
        {
            // Same repository call as GetFileContent(int, bool) below; neither reads through the
            // file cache.
            return Locator.Resolve<FileRepository>().GetFileContent(fileContentID, transaction);
        }

        /// <summary>
        /// Retrieves File Data from database as byte array
        /// </summary>
        /// <param name="fileContentID">file id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>binary file content</returns>
        [Obsolete("Use GetFileContentUsingFileCache for improved performance")]
        public byte[] GetFileContent(int fileContentID, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetFileContent(fileContentID, transaction);
        }

        /// <summary>
        /// Retrieves name of the given mounting type id for the language specified
        /// </summary>
        /// <param name="mountingType">mounting type</param>
        /// <param name="landenoDefined">landeno defined</param>
        /// <param name="langID">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public string GetMountingTypeName(int mountingType, int landenoDefined, int langID, bool transaction)
        {
            // mountingType and landenoDefined together identify the entry, as in
            // GetMountingTypeLanguageDependentInfo.
            return Locator.Resolve<MountingRepository>().GetMountingTypeName(mountingType, landenoDefined, langID, transaction);
        }

        /// <summary>
        /// Retrieves a picture overview from database. It does not retrieve a binary, equals a defined file thumbnail.
        /// </summary>
        /// <returns> a list of pictures</returns>
        public List<Item> GetPictureList(bool transaction)
        {
            // Returns items only; no binary content is loaded.
            return Locator.Resolve<FileRepository>().GetPictureList(transaction);
        }

        /// <summary>
        /// Retrieves picture overview from database. It does not retrieve a binary, equals a defined file thumbnail.
        /// </summary>
        /// <param name="fileCategory"><see cref="FileCategories">FileCategories </see></param> enum files to select only e.g: image thumbnails, photometry (measurement report)...etc.)
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>items of passed filecategory <see cref="Item">Item</see> list to select only e.g: image thumbnails, photometry (measurement report)...etc.)</returns>
        public List<Item> GetFileItemList(FileCategories fileCategory, bool transaction)
        {
            return Locator.Resolve<FileRepository>().GetFileItemList(fileCategory, transaction);
        }

        /// <summary>
        /// Saves a given Binary Class to FileContent table. Subject to change once a binary implemenation for native client and web service has been found.
        /// </summary>
        /// <param name="fileId">file id</param>
        /// <param name="binaryContent">file content as byte array</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void SaveReducedImageFileContent(int fileId, byte[] binaryContent, bool transaction)
        {
            // Writes the reduced image bytes for fileId.
            Locator.Resolve<FileRepository>().SaveReducedImageFileContent(fileId, binaryContent, transaction);
        }

        /// <summary>
        /// Saves a manufacturer info instance to database.
        /// </summary>
        /// <param name="manufInfo">instance to save</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveManufacturerInformation(ManufacturerInfo manufInfo, bool transaction)
        {
            // Returns the saved node id.
            return Locator.Resolve<ManufacturerInfoRepository>().SaveManufacturerInformation(manufInfo, transaction);
        }

        /// <summary>
        /// Gets a detailed manufacturer info item from database for given node id
        /// </summary>
        /// <param name="manufInfoNodeID">node id of manufacturer info node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public ManufacturerInfo GetManufacturerInformation(int manufInfoNodeID, bool transaction)
        {
            return Locator.Resolve<ManufacturerInfoRepository>().GetManufacturerInformation(manufInfoNodeID, transaction);
        }

        /// <summary>
        /// Gets a list of all manufacturer info instances from database
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<ManufacturerInfo> GetManufacturerInfoList(bool transaction)
        {
            return Locator.Resolve<ManufacturerInfoRepository>().GetManufacturerInfoList(transaction);
        }

        /// <summary>
        /// The Manufacturer for this Project is retrieved.
        /// </summary>
        /// <returns> String name of manufacturer. </returns> <exception cref="ULDRuntimeException">Thrown
        /// if the Manufacturer is not specified in every language.</exception>
        public string GetManufacturerName()
        {
            // Per the documented exception, a manufacturer missing in any language raises
            // ULDRuntimeException.
            return Locator.Resolve<ArticleRepository>().GetManufacturerName();
        }

        /// <summary>
        /// returns a list of luminaire ids which are connected to the specified grouo node id
        /// </summary>
        /// <param name="groupNodeID">groupNodeID of the luminaires to get</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<int> GetLuminaireIDsByGroupNode(int groupNodeID, bool transaction)
        {
            return Locator.Resolve<ArticleRepository>().GetLuminaireIDsByGroupNode(groupNodeID, transaction);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Gets a list of mounting types from the given ralneren mounting types
        /// </summary>
        /// <param name="langID">language id</param>
        /// <param name="ralnerenMountingTypes">ralneren mounting types</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<Item> GetMountingTypeList(int langID, List<int> ralnerenMountingTypes, bool transaction)
        {
            // Filters by RalneRen mounting type through the repository's GetMountingTypesByRalnerenID.
            return Locator.Resolve<MountingRepository>().GetMountingTypesByRalnerenID(langID, ralnerenMountingTypes, transaction);
        }

        /// <summary>
        /// Gets a list of all mounting types regarding their language information from database, includes not only ralneren but also user defined mountings
        /// </summary>
        /// <param name="langID">language id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<Item> GetMountingTypeListExtended(int langID, bool transaction)
        {
            // Goes to the repository's GetAllMountingTypes, which includes user-defined types, per
            // the summary.
            return Locator.Resolve<MountingRepository>().GetAllMountingTypes(langID, transaction);
        }

        /// <summary>
        /// Saves a new new ULD mounting type to database
        /// </summary>
        /// <param name="mountingTypeName">name of mounting type to use with given language id</param>
        /// <param name="ralnerenMountingType">the dialdefined'ish mounting type</param>
        /// <param name="landenoDefined">wether the mountingType is ralneren or not</param>
        /// <param name="langID">Language ID</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public bool SaveNewMountingType(string mountingTypeName, int ralnerenMountingType, int landenoDefined, int langID, 
            bool transaction)
        {
            // Returns the repository's result.
            return Locator.Resolve<MountingRepository>().SaveNewMountingType(mountingTypeName, ralnerenMountingType, landenoDefined, langID, transaction);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Makes a look up in the specific table for the specified shape
        /// id in a given language.
        /// </summary>
        /// <param name="shapeID">the shape id to look up.</param>
        /// <param name="langID">the given language id.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the resulting name of the given id in the specified language.</returns>
        public string GetShape3DName(int shapeID, int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetShape3DName(shapeID, langID, transaction);
        }

        /// <summary>
        /// This Method is a static support Method to evaluate all available
        /// shape_types instances.
        /// </summary>
        /// <param name="langID">the language identification.</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>shapetype instances</returns>
        public List<Item> GetShapeList(int langID, bool transaction)
        {
            return Locator.Resolve<GeometryRepository>().GetShapeList(langID, transaction);
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Creates a link entry between parent and child id in NodesLink table. Sortno not specified (will be set to 0 if it's null but NOT 0)
        /// This implementation creates a link only if no link already exists in DB
        /// </summary>
        /// <param name="parentId">parent's node id</param>
        /// <param name="parentTable">parent's table</param>
        /// <param name="childId">child's node id</param>
        /// <param name="childTable">child's table</param>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable)
        {
            // Per the summary, no link is created when one already exists.
            Locator.Resolve<StructureRepository>().CreateLink(parentId, parentTable, childId, childTable);
        }

        /// <summary>
        /// Creates a link entry between parent and child id in NodesLink table with the specified type name
        /// </summary>
        /// <param name="parentId">parent's node id</param>
        /// <param name="parentTable">parent's table</param>
        /// <param name="childId">child's node id</param>
        /// <param name="childTable">child's table</param>
        /// <param name="typeName">alternative to numeric sort nos, specifies special types such as Reference for hierarchies (values can be RALNEREN_Standard or Reference)</param>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable, string typeName)
        {
            // typeName stands in for a numeric sort number.
            Locator.Resolve<StructureRepository>().CreateLink(parentId, parentTable, childId, childTable, typeName);
        }

        /// <summary>
        /// Creates a link entry between parent and child id in NodesLink table, if no such link exists yet
        /// </summary>
        /// <param name="parentId">parent's node id</param>
        /// <param name="parentTable">parent's table</param>
        /// <param name="childId">child's node id</param>
        /// <param name="childTable">child's table</param>
        public void CreateLinkIfNotExists(int parentId, TableNames parentTable, int childId, TableNames childTable)
        {
            // Creates the link only when it is not already there.
            Locator.Resolve<StructureRepository>().CreateLinkIfNotExists(parentId, parentTable, childId, childTable);

        }

        /// <summary>
        /// Create links from parents to childs. If not existent also create childs. For performance tweaking.
        /// </summary>
        /// <param name="parentIDs">Must have the same length of childIDs</param>
        /// <param name="childIDs">Must have the same length of parentIDs</param>
        /// <param name="childTableName">Same for all childs</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void CreateLinks(List<int> parentIDs, List<int> childIDs, TableNames childTableName, bool transaction)
        {
            // Per the parameter notes, parentIDs and childIDs must have the same length, and all
            // children belong to childTableName.
            Locator.Resolve<StructureRepository>().CreateLinks(parentIDs, childIDs, childTableName, transaction);
        }

        /// <summary>
        /// Creates a link entry between parent and child id in NodesLink table. Sortno is specified. Sortno will be set to 0 if it's null but NOT 0
        /// </summary>
        /// <param name="parentId">parent's node id</param>
        /// <param name="parentTable">parent's table</param>
        /// <param name="childId">child's node id</param>
        /// <param name="childTable">child's table</param>
        /// <param name="sortNo">sortNo configuration</param>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable, int sortNo)
        {
            // This overload sets sortNo explicitly.
            Locator.Resolve<StructureRepository>().CreateLink(parentId, parentTable, childId, childTable, sortNo);
        }

        /// <summary>
        /// Creates a link entry between parent and child id in NodesLink table. Sortno is specified. Sortno will be set to 0 if it's null but NOT 0
        /// </summary>
        /// <param name="parentId">parent's node id</param>
        /// <param name="parentTable">parent's table</param>
        /// <param name="childId">child's node id</param>
        /// <param name="childTable">child's table</param>
        /// <param name="sortNo">sortNo configuration</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable, int sortNo, bool transaction)
        {
            // Same as the overload above, plus the caller's transaction choice.
            Locator.Resolve<StructureRepository>().CreateLink(parentId, parentTable, childId, childTable, sortNo, transaction);
        }

        /// <summary>
        /// Creates a link entry between parent and child id in NodesLink table. Sortno is specified. Sortno will be set to 0 if it's null but NOT 0
        /// </summary>
        /// <param name="parentId">parent's node id</param>
        /// <param name="parentTable">parent's table</param>
        /// <param name="childId">child's node id</param>
        /// <param name="childTable">child's table</param>
        /// <param name="sortNo">sortNo configuration</param>
        /// <param name="typeName">alternative to numeric sort nos, specifies special types such as Reference for hierarchies (values can be RALNEREN_Standard or Reference)</param>
        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable, int sortNo, string typeName)
        {
            Locator.Resolve<StructureRepository>().CreateLink(parentId, parentTable, childId, childTable, sortNo, typeName);
        }

        public void CreateLink(int parentId, TableNames parentTable, int childId, TableNames childTable, int sortNo, string typeName, bool transaction)
        {
            // Full form with sort number, type name and transaction flag.
            Locator.Resolve<StructureRepository>().CreateLink(parentId, parentTable, childId, childTable, sortNo, typeName, transaction);
        }
        //---------------------------------------------------------------------

        /// <summary>
        /// returns the lamp color of the specified lamp (node id)
        /// </summary>
        /// <param name="id">the lamp node id</param>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public string GetLampColor(int id, int langID, bool transaction)
        {
            // Returns the colour text in langID.
            return Locator.Resolve<LampRepository>().GetLampColor(id, langID, transaction);
        }

        public Dictionary<int, string> GetLampNumbers(int langId, bool transaction)
        {
            // Keyed by node id, so each lamp appears at most once.
            return Locator.Resolve<LampRepository>().GetLampNumbers(langId, transaction);
        }

        /// <summary>
        /// Retrieves a complete lamp table with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        ///  <param name="includeFakeLamps">Indicates whether fake lamps should be included</param>
        public DataTable GetLampList(int langID, bool transaction, bool includeFakeLamps = false)
        {
            // Fake lamps, which per GetFakeLampList have no photometry, are left out unless
            // includeFakeLamps is set.
            return Locator.Resolve<LampRepository>().GetLampList(langID, transaction, includeFakeLamps);
        }
        
        /// <summary>
        /// Retrieves a table of 'fake' lamps, i.e. lamps that have no photometry
        /// </summary>
        public DataTable GetFakeLampList(int langID, bool transaction)
        {
            // Returns only the lamps that GetLampList leaves out by default.
            return Locator.Resolve<LampRepository>().GetFakeLampList(langID, transaction); 
        }

        /// <summary>
        /// Retrieves a 'module drive' list (only drive ids specified) of complete module with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>  
        /// <param name="nodeIds">node ids of lamps / modules to retrieve</param>
        public DataTable GetModuleList(int langID, List<int> nodeIds, bool transaction)
        {
            // Only the given node ids are listed.
            return Locator.Resolve<ModuleRepository>().GetModuleList(langID, nodeIds, transaction);
        }

        /// <summary>
        /// Retrieves a 'module drive' list of complete module with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>  
        public DataTable GetModuleList(int langID, bool transaction)
        {
            return Locator.Resolve<ModuleRepository>().GetModuleList(langID, transaction);
        }

        /// <summary>
        /// Retrieves a complete module table with all information stored at database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetAbsoluteModules(int langID, bool transaction)
        {
            return Locator.Resolve<ModuleRepository>().GetAbsoluteModules(langID, transaction);
        }

        /// <summary>
        /// Retrieves a complete module table with all information stored at database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetRelativeModules(int langID, bool transaction)
        {
            return Locator.Resolve<ModuleRepository>().GetRelativeModules(langID, transaction);
        }

        /// <summary>
        /// Gets usage count of an accessory. Returns -1 if accessory is in use.
        /// Possible usage: lamps, luminaires, lumcategories
        /// </summary>
        /// <param name="accessoryNodeId">node id of accessory to check</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int GetUsedCountOfAccessory(int accessoryNodeId, bool transaction)
        {
            // Returns -1 when the accessory is in use, per the summary.
            return Locator.Resolve<AccessoryRepository>().GetUsedCountOfAccessory(accessoryNodeId, transaction);
        }

        /// <summary>
        /// Gets a list of articles (luminaire and lamps), which are linked to specified accessory
        /// </summary>
        /// <param name="accessoryNodeId">node id of accessory to check</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of article node ids</returns>
        /// <remarks>Never use this method inone loop!!! Take one catalogue query instead please!!!!</remarks>
        public List<int> GetArticlesToAccessory(int accessoryNodeId, bool transaction)
        {
            // Per the remarks, call this once rather than per item in a loop.
            return Locator.Resolve<AccessoryRepository>().GetArticlesToAccessory(accessoryNodeId, transaction);
        }

        /// <summary>
        /// Retrieves a luminaire accessory list of complete accessory with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetAccessoryList(int langID, bool transaction)
        {
            return Locator.Resolve<AccessoryRepository>().GetAccessoryList(langID, transaction);
        }

        /// <summary>
        /// Retrieves a lamp accessory list of complete lamp accessory with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetLampAccessoryList(int langID, bool transaction)
        {
            return Locator.Resolve<AccessoryRepository>().GetLampAccessoryList(langID, transaction);
        }

        /// <summary>
        /// Retrieves a filter list of complete filter with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetFilterList(int langID, bool transaction)
        {
            return Locator.Resolve<FilterRepository>().GetFilterList(langID, transaction);
        }

        /// <summary>
        /// Retrieves a deleted filter list of complete filter with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetDeletedFilterList(int langID, bool transaction)
        {
            return Locator.Resolve<FilterRepository>().GetDeletedFilterList(langID, transaction);
        }

        /// <summary>
        /// Retrieves a deleted accessory list of complete accessory with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetDeletedAccessoriesList(int langID, bool transaction)
        {
            return Locator.Resolve<AccessoryRepository>().GetDeletedAccessoriesList(langID, transaction);
        }

        /// <summary>
        /// Retrieves a deleted module list of complete module with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetDeletedModuleList(int langID, bool transaction)
        {
            return Locator.Resolve<ModuleRepository>().GetDeletedModuleList(langID, transaction);
        }

        public DataTable GetLampList(int langID, List<int> lampNodeIDs, bool transaction)
        {
            // Passes false, which matches the default of the overload without an id list.
            return GetLampList(langID, lampNodeIDs, transaction, false);
        }

        public DataTable GetLampList(int langID, List<int> lampNodeIDs, bool transaction, bool includeFakeLamps)
        {
            // Full form; includeFakeLamps is forwarded as given.
            return Locator.Resolve<LampRepository>().GetLampList(langID, lampNodeIDs, transaction, includeFakeLamps);
        }

        /// <summary>
        /// Simply return if a DB-object (e.g. a Luminaire) is marked as deleted.
        /// </summary>
        /// <param name="nodeId">the ID of the specified node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>
        /// true if the specified node is marked as deleted.
        /// false in the other case.
        /// </returns>
        public bool IsNodeMarkedDeleted(int nodeId, bool transaction)
        {
            // Returns only the deleted mark; the node itself may still be linked.
            return Locator.Resolve<StructureRepository>().IsNodeMarkedDeleted(nodeId, transaction);
        }

        /// <summary>
        /// Retrieves a deleted lamp list of complete lamp with all information stored in database. Language dependent information which are not specified in specified language are not added to the table.
        /// </summary>
        /// <param name="langID">Id of given language</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public DataTable GetDeletedLampList(int langID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().GetDeletedLampList(langID, transaction);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// updates DatabaseStatus entry (== dxDatabaseStatus)
        /// </summary>
        /// <param name="property">property field</param>
        /// <param name="value">value field</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public void SetDataBaseStatus(string property, string value, bool transaction)
        {
            // property and value are forwarded as given.
            Locator.Resolve<DatabaseRepository>().SetDataBaseStatus(property, value, transaction);
        }

        /// <summary>
        /// gets status value of database status parameter specified by given parameter "property"
        /// </summary>
        /// <param name="property">property id in database table (DatabaseStatus)</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>Status message, indicating what container should do when switching/editing a project
        /// i.e.: message = "Ignore" => container should ignore database built in changes,
        /// message = "ResetMe" => container should/must reset its filter for current catalog</returns>
        public string GetDatabaseStatus(string property, bool transaction)
        {
            // Per the returns note, the result is a status message such as "Ignore" or "ResetMe"
            // that the caller has to interpret.
            return Locator.Resolve<DatabaseRepository>().GetDatabaseStatus(property, transaction);
        }

        /// <summary>
        /// Returns all lamp nodes which belong to specified luminaire/lamp
        /// </summary>
        /// <param name="NodeID">node id of luminaire/lamp to search</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of found lamp node ids</returns>
        public List<int> SearchLampNodes(int NodeID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().SearchLampNodes(NodeID, transaction);
        }

        /// <summary>
        /// Returns all module nodes which belong to specified luminaire/module
        /// </summary>
        /// <param name="NodeID">node id of luminaire/module to search</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>list of found module node ids</returns>
        public List<int> SearchModuleNodes(int NodeID, bool transaction)
        {
            return Locator.Resolve<ModuleRepository>().SearchModuleNodes(NodeID, transaction);
        }

        /// <summary>
        /// searches for the given lamp beeing used by any kind of luminaire (here)
        /// </summary>
        /// <param name="lampNodeID">id of lamp</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>returns true if this lamp is used within one of the catalogues</returns>
        public bool IsLampUsed(int lampNodeID, bool transaction)
        {
            // Returns a bool. LampUsedInProducts returns the articles themselves.
            return Locator.Resolve<LampRepository>().IsLampUsed(lampNodeID, transaction);
        }

        /// <summary>
        /// searches for the given lamp beeing used by any kind of luminaire (here)
        /// </summary>
        /// <param name="lampNodeID">id of lamp</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>articleNodeId of each luminaire using the specified lamp</returns>
        public List<int> LampUsedInProducts(int lampNodeID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().LampUsedInProducts(lampNodeID, transaction);
        }

        /// <summary>
        /// searches for the given lamp beeing used by a gear (here).
        /// </summary>
        /// <param name="topNodes">the nodes which are not linked from any other node. This list is used as a catalogue</param>
        /// <param name="lampNodeID">node id of the lamp to search</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>articleNodeId of each luminaire using the specified lamp</returns>
        public List<int> LampUsedInProducts(IList<Node> topNodes, int lampNodeID, bool transaction)
        {
            // topNodes acts as the catalogue that is searched.
            return Locator.Resolve<LampRepository>().LampUsedInProducts(topNodes, lampNodeID, transaction);
        }

        /// <summary>
        /// Get the nodeIds of groups that are used in hierarchies.
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<int> GetGroupsUsedInHierarchies(bool transaction)
        {
           return Locator.Resolve<HierarchyRepository>().GetGroupsUsedInHierarchies(transaction);
        }

        /// <summary>
        /// searches for the given lamp beeing used by any kind of driving module (here). 
        /// </summary>
        /// <param name="lampNodeID">node id of the lamp to search</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>moduleNodeId of each luminaire using the specified lamp. </returns>
        /// <seealso cref="M3DToolBox.Core.Catalog.LampFinder"/>
        public List<int> LampUsedInModules(int lampNodeID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().LampUsedInModules(lampNodeID, transaction);
        }

        /// <summary>
        /// searches for the given lamp beeing used by a driving module. 
        /// </summary>
        /// <param name="topNodes">the nodes which are not linked from any other node. This list is used as a catalogue</param>
        /// <param name="lampNodeID">node id of the lamp to search</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>moduleNodeId of each luminaire using the specified lamp. </returns>
        /// <seealso cref="M3DToolBox.Core.Catalog.LampFinder"/>
        public List<int> LampUsedInModules(IList<Node> topNodes, int lampNodeID, bool transaction)
        {
            return Locator.Resolve<LampRepository>().LampUsedInModules(topNodes, lampNodeID, transaction);
        }

        /// <summary>
        /// <para>
        /// Query all the parent of the given childNodeId in the NodesLink table.
        /// </para>
        /// <p>
        /// The result is returned in a List vector containing the selection
        /// result. The items will be casted to a dxNode instance. Each node
        /// instance contains the attributes[NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]
        /// </p>
        /// </summary>
        /// <param name="nodeId">id of the child's node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns> List of all top nodes</returns>
        public List<Node> GetTopNodes(int nodeId, bool transaction)
        {
            // Takes the child node id.
            return Locator.Resolve<StructureRepository>().GetTopNodes(nodeId, transaction);
        }

        /// <summary>
        /// Gives the node id and its childs within the NodeTable.
        /// </summary>
        /// <returns>The return result is: the table with the given id and its children</returns>
        public List<Node> GetTopNodes(int id, int tableId, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetSubNodes(id, tableId, transaction);
        }

        /// <summary>
        /// <p>
        /// Query all the childs of the given parentNodeId in the NodesLink table.
        /// </p>
        /// <p>
        /// The result is returned in a List vector containing the selection
        /// result. The items will be casted to dxNode instances. Each node
        /// instance contains the attributes [NodeID],[TableName], [Name],
        /// [NodeType], and [NodeSubType]
        /// </p>
        /// </summary>
        /// <param name="parentNodeId">parent node id</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns> List of childs of all sub nodes</returns>
        public List<Node> GetSubNodes(int parentNodeId, bool transaction)
        {
            // Unfiltered form. The overloads below add node type, and then subtype, filters.
            return Locator.Resolve<StructureRepository>().GetSubNodes(parentNodeId, transaction);
        }

        /// <summary>
        /// <p>
        /// Query all the childs of the given parentNodeId in the NodesLink table.
        /// </p>
        /// <p>
        /// The result is returned in a List vector containing the selection
        /// result. The items will be casted to dxNode instances. Each node
        /// instance contains the attributes [NodeID],[TableName], [Name],
        /// [NodeType], and [NodeSubType]
        /// </p>
        /// </summary>
        /// <param name="parentNodeId">id of the parent node</param>
        /// <param name="nodeType">childs nodeType</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns> List of childs of all sub nodes</returns>
        public List<Node> GetSubNodes(int parentNodeId, int nodeType, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetSubNodes(parentNodeId, nodeType, transaction);
        }

        /// <summary>
        /// <p>
        /// Query all the childs of the given parentNodeId in the NodesLink table.
        /// </p>
        /// <p>
        /// The result is returned in a List vector containing the selection
        /// result. The items will be casted to dxNode instances. Each node
        /// instance contains the attributes [NodeID],[TableName], [Name],
        /// [NodeType], and [NodeSubType]
        /// </p>
        /// </summary>
        /// <param name="parentNodeId">id of the parent node</param>
        /// <param name="nodeType">childs nodeType</param>
        /// <param name="nodeSubType">childs nodeSubType</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns> List of childs of all sub nodes</returns>
        public List<Node> GetSubNodes(int parentNodeId, int nodeType, int nodeSubType, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetSubNodes(parentNodeId, nodeType, nodeSubType, transaction);
        }

        /// <summary>
        /// Query all the parents of the given childNodeId in the NodesLink table upto
        /// any parent is found.
        /// </summary>
        /// <param name="childNodeId">id of the child node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the result is returned in a List vector containing the selection
        /// result. The items are a list of dxNode instances. Each node instance
        /// contains the attributes [NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]</returns>
        public List<Node> GetParentNodes(int childNodeId, bool transaction)
        {
            // Passes -1 for both type and subtype. Every GetParentNodes overload ends in the
            // four-argument int form, which alone reaches the repository.
            return GetParentNodes(childNodeId, -1, -1, transaction);
        }

        /// <summary>
        /// Query all the parents of the given childNodeId in the NodesLink table upto
        /// any parent is found.
        /// </summary>
        /// <param name="childNodeId">id of the child node</param>
        /// <param name="nodeType">parent's nodeType</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the result is returned in a List vector containing the selection
        /// result. The items are a list of dxNode instances. Each node instance
        /// contains the attributes [NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]</returns>
        public List<Node> GetParentNodes(int childNodeId, int nodeType, bool transaction)
        {
            // Passes -1 for the subtype.
            return GetParentNodes(childNodeId, nodeType, -1, transaction);
        }

        /// <summary>
        /// Query all the parents of the given childNodeId in the NodesLink table upto
        /// any parent is found.
        /// </summary>
        /// <param name="childNodeId">id of the child node</param>
        /// <param name="nodeType">parent's nodeType</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the result is returned in a List vector containing the selection
        /// result. The items are a list of dxNode instances. Each node instance
        /// contains the attributes [NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]</returns>
        public List<Node> GetParentNodes(int childNodeId, NodeTypes nodeType, bool transaction)
        {
            // Casts the enum to int; the int overload then adds subtype -1.
            return GetParentNodes(childNodeId, (int)nodeType, transaction);
        }

        /// <summary>
        /// Query all the parents of the given childNodeId in the NodesLink table upto
        /// any parent is found.
        /// </summary>
        /// <param name="childNodeId">id of the child node</param>
        /// <param name="nodeType">parent's nodeType</param>
        /// <param name="nodeSubType">parent's nodeSubType</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the result is returned in a List vector containing the selection
        /// result. The items are a list of dxNode instances. Each node instance
        /// contains the attributes [NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]</returns>
        public List<Node> GetParentNodes(int childNodeId, NodeTypes nodeType, NodeSubTypes nodeSubType, bool transaction)
        {
            // Casts both enums to int.
            return GetParentNodes(childNodeId, (int)nodeType, (int)nodeSubType, transaction);
        }

        /// <summary>
        /// Query all the parents of the given childNodeId in the NodesLink table upto
        /// any parent is found.
        /// </summary>
        /// <param name="childNodeId">id of the child node</param>
        /// <param name="nodeType">parent's nodeType</param>
        /// <param name="nodeSubType">parent's nodeSubType</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the result is returned in a List vector containing the selection
        /// result. The items are a list of dxNode instances. Each node instance
        /// contains the attributes [NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]</returns>
        public List<Node> GetParentNodes(int childNodeId, int nodeType, int nodeSubType, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetParentNodes(childNodeId, nodeType, nodeSubType, transaction);
        }

        /// <summary>
        /// Select all the nodes in the NodesLink table with the given node
        /// type and sub type.
        /// </summary>
        /// <param name="nodeType">node type</param>
        /// <param name="nodeSubType">node sub type</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the result is returned in a List vector containing the selection
        /// result. The items are a list of dxNode instances. Each node instance
        /// contains the attributes [NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]</returns>
        public List<Node> GetNodeListByType(NodeTypes nodeType, NodeSubTypes nodeSubType, bool transaction)
        {
            // Casts both enums and forwards to the int overload.
            return GetNodeListByType((int)nodeType, (int)nodeSubType, transaction);
        }
        /// <summary>
        /// Select all the nodes in the NodesLink table with the given node
        /// type and sub type.
        /// </summary>
        /// <param name="nodeType">node type</param>
        /// <param name="nodeSubType">node sub type</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>the result is returned in a List vector containing the selection
        /// result. The items are a list of dxNode instances. Each node instance
        /// contains the attributes [NodeID],[TableName], [Name], [NodeType],
        /// and [NodeSubType]</returns>
        public List<Node> GetNodeListByType(int nodeType, int nodeSubType, bool transaction)
        {
            return Locator.Resolve<StructureRepository>().GetNodeListByType(nodeType, nodeSubType, transaction);
        }

        /// <summary>
        /// Retrieves node by a unique Update GUID from database, static implementation
        /// </summary>
        /// <param name="UpdateGUID">Unique Update GUID (string)</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public Node GetNodeByUpdateGUID(string UpdateGUID, bool transaction)
        {
            // Looks the node up by its Update GUID string.
            return Locator.Resolve<StructureRepository>().GetNodeByUpdateGUID(UpdateGUID, transaction);
        }

        /// <summary>
        /// Retrieves a DesignCategory. This method is equal
        /// GetSearchCriterion(string, string, int), except language ID is
        /// omitted.
        /// </summary>
        /// <param name="criterionName">the name of the environment category</param>
        /// <param name="criterionValue">the criterion for lumsearch format converting</param>
        /// <param name="langId">language ID</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <param name="category">your reward - a design category item is taken from database.</param>
        public bool GetSearchCriterion(string criterionName, string criterionValue, int langId, bool transaction, out DesignCategory category)
        {
            // Returns whether a category was found. category is the out parameter the repository
            // fills.
            return Locator.Resolve<DesignCategoryRepository>().GetSearchCriterion(criterionName, criterionValue, langId, transaction, out category);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Executes the given query
        /// </summary>
        /// <remarks>The query should only be of type SELECT! </remarks>
        /// <remarks>SQL parameters should be given using the { } enclosing convention</remarks>
        public DataTable ExecuteDBQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, bool transaction)
        {
            // Runs through _dbi directly, with no repository in between. Neither the item cache
            // nor the article cache is touched, so cached objects do not see changes made through
            // the non-query below.
            return _dbi.ExecuteDBQuery(sqlQuery, parameters, transaction);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Executes the given query
        /// </summary>
        /// <remarks>The query should only be of type INSERT/UPDATE/ DELETE! </remarks>
        /// <remarks>SQL parameters should be given using the { } enclosing convention</remarks>
        public int ExecuteDBNonQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, bool transaction)
        {
            // Counterpart for INSERT, UPDATE and DELETE. The int comes from DBI, and the caches
            // stay as they were.
            return _dbi.ExecuteDBNonQuery(sqlQuery, parameters, transaction);
        }
        /// <summary>
        /// Get a list of all nodeIds from Hierarchies that are not assigned to a Node itself
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<int> GetUnassignedHierarchyItems(bool transaction)
        {
            // Returns all unassigned items. GetUnassignedTopHierarchyItems below returns only
            // top-level ones.
            return Locator.Resolve<HierarchyRepository>().GetUnassignedHierarchyItems(transaction);
        }

        /// <summary>
        /// Get a list of all nodeIds from Hierarchies that are not assigned to a Node itself
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<int> GetUnassignedTopHierarchyItems(bool transaction)
        {
            return Locator.Resolve<HierarchyRepository>().GetUnassignedTopHierarchyItems(transaction);
        }

        /// <summary>
        /// Get the nodeIds of all childs of a specified parent
        /// </summary>
        /// <param name="parentId">parent id of the childs</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public List<int> GetHierarchyChildIds(int parentId, bool transaction)
        {
            return Locator.Resolve<HierarchyRepository>().GetHierarchyChildIds(parentId, transaction);
        }
        /// <summary>
        /// Get absolute geometry and photometries ids
        /// </summary>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        /// <returns>node id of geometry (item 1) and photometry mf (item2) (without article nodeId, refer thru NodeRelations instead)</returns>
        public IEnumerable<Tuple<int, int>> GetAbsoluteGeometryPhotometryIDs(bool transaction)
        {
            // Item1 is the geometry node id and Item2 the photometry MF id, per the returns note.
            return Locator.Resolve<GeometryRepository>().GetAbsoluteGeometryPhotometryIDs(transaction);
        }

        /// <summary>
        /// Save or update given application instance. If Applications name is equal to another Applications name two
        /// different node instances are generated. So you get two times the same entry in table.
        /// LanguageDependentInformationEntries which are independent from the language are stored automatically
        /// one single time.
        /// </summary>
        ///  <param name="lumsearchApplication">application object</param>
        /// <param name="newApplication">application node</param>
        /// <param name="transaction">whether to use transaction to connect to the database</param>
        public int SaveLUMsearchApplication(LUMsearchApplication lumsearchApplication, bool newApplication, bool transaction)
        {
            // newApplication chooses between insert and update. Per the summary, equal names still
            // produce two nodes.
            return Locator.Resolve<LumSearchRepository>().SaveLUMsearchApplication(lumsearchApplication, newApplication, transaction);
        }

        public bool DeleteLUMsearchApplication(int nodeID, bool removeLinks)
        {
            // No transaction flag; removeLinks is forwarded as in DeleteGroup.
            return Locator.Resolve<LumSearchRepository>().DeleteLUMsearchApplication(nodeID, removeLinks);
        }

        public List<LUMsearchApplication> GetNodeLUMsearchApplicationList(int nodeID, int langID, bool transaction) 
        {
            // Lists the applications linked to nodeID, in langID.
            return Locator.Resolve<LumSearchRepository>().GetNodeLUMsearchApplicationList(nodeID, langID, transaction);
        }

        public LUMsearchApplication GetLUMseachApplication(int applicationNodeID, int langID, bool transaction)
        {
            // Loads one application by its node id.
            return Locator.Resolve<LumSearchRepository>().GetLUMseachApplication(applicationNodeID, langID, transaction);
        }

        public List<LanguageDependentInformation> GetLUMseachApplicationsAsAssignmentList(int langID, bool transaction)
        {
            // Returns the applications as an assignment list in langID.
            return Locator.Resolve<LumSearchRepository>().GetLUMseachApplicationsAsAssignmentList(langID, transaction);
        }

        public DatabaseLabel GetDatabaseLabel(bool transaction)
        {
            // FirstOrDefault returns null when no label is stored. When several are stored, only
            // the first in the repository's order is returned.
            return Locator.Resolve<DatabaseLabelRepository>().GetAll(transaction).FirstOrDefault();
        }

        public void SetDatabaseLabel(DatabaseLabel databaseLabel, bool transaction)
        {
            // Upsert writes whichever label is passed.
            Locator.Resolve<DatabaseLabelRepository>().Upsert(databaseLabel, transaction);
        }

        public void DeleteDatabaseLabel(bool transaction)
        {
            // Delete takes no label argument.
            Locator.Resolve<DatabaseLabelRepository>().Delete(transaction);
        }

        public List<Country> GetAllCountries(bool transaction)
        {
            // ToList gives the caller its own list.
            return Locator.Resolve<CountryRepository>().GetAll(transaction).ToList();
        }

        public Country GetCountriyById(int nodeId, bool transaction)
        {
            // Returns what the repository returns for an unknown id.
            return Locator.Resolve<CountryRepository>().GetById(nodeId, transaction);
        }

        public void SaveCountry(Country country, bool transaction)
        {
            // Upsert writes the country whatever its ID.
            Locator.Resolve<CountryRepository>().Upsert(country, transaction);
        }

        public void DeleteCountry(Country country, bool transaction)
        {
            // The usage check runs with the same transaction flag. When it finds a parent,
            // InvalidOperationException is thrown and the repository Delete is never called.
            if (IsCountryUsed(country, transaction))
                throw new InvalidOperationException("Country is already used by at least one region. Please delete all regions containing this country first");

            // Reached only when the country has no matching parent.
            Locator.Resolve<CountryRepository>().Delete(country, transaction);
        }

        public bool IsCountryUsed(Country country, bool transaction)
        {
            // A country counts as used when it has at least one parent node of type CUSTOM_REGION
            // with subtype UNSPECIFIED. A null country throws NullReferenceException on
            // country.ID.
            var parents = Locator.Resolve<StructureRepository>().GetParentNodes(country.ID, (int)NodeTypes.CUSTOM_REGION, (int)NodeSubTypes.UNSPECIFIED, transaction);
            // Any stops at the first parent, and an empty list means unused.
            return parents.Any();
        }

        public List<Region> GetAllRegions(bool transaction)
        {
            var repo = Locator.Resolve<RegionRepository>();
            // ToList materializes the regions before returning.
            return repo.GetAll(transaction).ToList();
        }

        public List<Region> GetAllRegionsWithoutCountries(bool transaction)
        {
            // Also materialized with ToList.
            return Locator.Resolve<RegionRepository>().GetAllWithoutCountries(transaction).ToList();
        }

        public List<Region> GetTemplateRegions(bool transaction)
        {
            // Materialized with ToList, so CopyRegionsFromTemplate walks a fixed snapshot even
            // while it saves new regions.
            return Locator.Resolve<RegionRepository>().GetTemplates(transaction).ToList();
        }

        public Region GetRegionById(int nodeId, bool transaction)
        {
            return Locator.Resolve<RegionRepository>().GetById(nodeId, transaction);
        }

        public IAttributeRepository GetAttributeRepository()
        {
            // Returned as the interface, and resolved again from Locator on every call.
            return Locator.Resolve<AttributeRepository>();
        }

        public void SaveRegion(Region region, bool transaction)
        {
            // Upsert writes the region whatever its ID.
            Locator.Resolve<RegionRepository>().Upsert(region, transaction);
        }

        public void DeleteRegion(Region region, bool transaction)
        {
            // Same pattern as DeleteCountry: the check runs first, then either an
            // InvalidOperationException is thrown or the region is deleted.
            if (IsRegionUsed(region, transaction))
                throw new InvalidOperationException("Region is already used by at least one article. Please delete all articles containing this region first");

            // Reached only when no parent was found.
            Locator.Resolve<RegionRepository>().Delete(region, transaction);
        }

        public void DeleteRegionAssignments(Region region, bool transaction)
        {
            // Removes every link from the region to its parents except the one to parent node 1.
            // The region node itself stays.
            DeleteNodeLinksExceptFor(region.ID, new List<int>{1}, transaction);
        }

        public bool IsRegionUsed(Region region, bool transaction)
        {
            // Any parent returned for node type 0 and subtype 0 makes the region count as used. A
            // null region throws NullReferenceException on region.ID.
            var parents = Locator.Resolve<StructureRepository>().GetParentNodes(region.ID, 0, 0, transaction);
            return parents.Any();
        }

        public IEnumerable<int> GetAllRegionalizedArticleNodeIds(bool transaction)
        {
            // Returned as an IEnumerable without being materialized here.
            return Locator.Resolve<StructureRepository>().GetAllRegionalizedArticleNodeIds(transaction);
        }

        public void CopyRegionsFromTemplate(bool transaction)
        {
            // Each template region gets its own SaveRegion call. An exception stops the loop, and
            // regions saved before it stay saved unless the caller rolls back its transaction.
            foreach (var templateRegion in GetTemplateRegions(transaction))
            {
                // If Region is a class, this is the template object itself, changed in place
                // rather than copied.
                var region = templateRegion;
                // Forced to CUSTOM_REGION whatever node type the template had.
                region.NodeType = (int)NodeTypes.CUSTOM_REGION;
                // The right-hand side, including ToList, is evaluated before the assignment, so
                // the projection still reads the template's original entries. Each copy gets ID -1
                // and information type LDI_USR_REGION_AREA. Translations and Tag are the same
                // references as the template's.
                region.LangDepInfos = templateRegion.LangDepInfos.Select(x => new LanguageDependentInformation
                                                                               {
                                                                                   Content = x.Content,
                                                                                   LandenoDefined = x.LandenoDefined,
                                                                                   ID = -1,
                                                                                   InformationTypeID = (int)InformationTypes.LDI_USR_REGION_AREA,
                                                                                   LangID = x.LangID,
                                                                                   NumericContent = x.NumericContent,
                                                                                   SaveTranslations = true,
                                                                                   Tag = x.Tag,
                                                                                   Translations = x.Translations,
                                                                                   TypeName = x.TypeName
                                                                               }).ToList();
                // ID -1 as well, so SaveRegion receives no id taken from the template.
                region.ID = -1;

                SaveRegion(region, transaction);
            }
        }

        public int ChangeLanguageDependentInfo(int parentId, int currentLdiId, string newValue, int ldiInfoType, bool useTransaction)
        {
            // All five arguments are forwarded unchanged, and the int comes from the structure
            // repository.
            return
                Locator.Resolve<StructureRepository>()
                       .ChangeLanguageDependentInfo(parentId, currentLdiId, newValue, ldiInfoType, useTransaction);
        }

        public bool AreReducedImagesAvailable()
        {
            // Takes no transaction flag.
            return Locator.Resolve<StructureRepository>().AreReducedImagesAvailable();
        }

        /// <summary>
        /// The values are powers of two, so results combine with |. For example, NodeNotFound |
        /// NodeMarkedDeleted = 2 + 16 = 18. None (0) is the empty combination. Test single bits with HasFlag or &amp;.
        /// </summary>
        [Flags]
        public enum NodeResult
        {
            None = 0,
            Success = 1,
            NodeNotFound = 2,
            NodeTypeMismatch = 4,
            NodeSubTypeMismatch = 8,
            NodeMarkedDeleted = 16,
            NodeIDNotUnique = 32,
            NodeTypeNull = 64,
            NodeSubTypeNull = 128,
            ArticleStatusMissing = 256,
            ArticleStatusNull = 512
        }

        public NodeResult AssertNodeInDB(int nodeID, int nodeType, int nodeSubType, bool checkDeleted, bool transaction)
        {
            // Returns the combined flags. checkDeleted and both type ids are forwarded as given.
            return Locator.Resolve<StructureRepository>().AssertNodeInDB(nodeID, nodeType, nodeSubType, checkDeleted, transaction);
        }

        /// <summary>
        /// Goes through all Tables and Lists which are referred by Nodes and removes all items,
        /// which are not referred.
        /// <p>
        /// In fact go through following tables and clean them: Information<br/>
        /// LanguageDependentInformation<br/>
        /// FileContent<br/>
        /// Especially go through following cross-tables to do that<br/>
        /// DesignCategories<br/>
        /// GroupList<br/>
        /// GeometryCombiOptionalList<br/>
        /// GeometryCombiOptional<br/>
        /// SelfDefinedData<br/>
        /// GeometryList<br/>
        /// GeometryInstance<br/>
        /// GeometryModification<br/>
        /// InformationList<br/>
        /// LanguageDependentInformationList<br/>
        /// Translation<br/>
        /// </p>
        /// <p>
        /// This method will remove all items, on which nor NodeLinks points to
        /// nor any other items points to. May 25 2003<p>NEW</p>
        /// </p>
        /// </summary>    
        /// <param name="worker">worker object</param>
        public CheckInfo CheckUnusedNodes(BackgroundWorker worker)
        {
            // Passes false for the transaction flag.
            return CheckUnusedNodes(worker, false);
        }

        public CheckInfo CheckUnusedNodes(BackgroundWorker worker, bool transaction)
        {
            // The worker is forwarded so the repository can report progress through it.
            return Locator.Resolve<StructureRepository>().CheckUnusedNodes(worker, transaction);
        }

        /// <summary>
        /// Retrieves all Tables of database and corresponding Fields
        /// and checks whether they are available in resource file
        /// USEDIT: WHEN STRUCTURE CHANGES IN DATABASE OR
        /// WHEN NEW VERSION OF TOOL -> HANDS OVER NEW DATABASE SCHEMA
        /// </summary>
        /// <param name="worker">backgroundworker object</param>
        /// <param name="e">eventargs</param>
        /// <remarks>Not used because OLE tables get corrupt. No way to get dbSchema</remarks>        
        public CheckInfo CheckDBStructure(BackgroundWorker worker, DoWorkEventArgs e)
        {
            return Locator.Resolve<DatabaseRepository>().CheckDBStructure(worker, e);
        }

        public int ClearAllTablesInOldDB(bool transaction)
        {
            // Returns the repository's int result.
            return Locator.Resolve<DatabaseRepository>().ClearAllTablesInOldDB(transaction);
        }

        /// <summary>
        /// Signature shared by OperationFailed and OperationDebug.
        /// </summary>
        public delegate void DBAEventHandler(object sender, DBAEventArgs e);

        public event DBAEventHandler OperationFailed;

        protected virtual void OnOperationFailed(DBAEventArgs e)
        {
            // With no subscriber the call does nothing. Handlers run synchronously on the raising
            // thread, and an exception in one propagates to the caller and skips later handlers.
            if (OperationFailed != null)
            {
                OperationFailed(this, e);
            }
        }

        public event DBAEventHandler OperationDebug;

        protected virtual void OnOperationDebug(DBAEventArgs e)
        {
            // Same rules as OnOperationFailed: nothing happens without a subscriber, and handlers
            // run synchronously.
            if (OperationDebug != null)
            {
                OperationDebug(this, e);
            }
        }
    }
}
