namespace StructureEnums
{
    /// <summary>
    /// Tables of the catalogue database; the value is the table's id in table TableName (Link.ChildTableNameID).
    /// The names a parent or child table of a node link passes for the Node table (NodeLink) are
    /// Node; the names passed for language dependent infos are LanguageDependentInformation.
    /// </summary>
    public enum TableNames
    {
        Article = 0,
        Information = 1,
        LanguageDependentInformation = 2,
        LanguageDependentInfo = LanguageDependentInformation,
        LanguageDependent = LanguageDependentInformation,
        LDID = LanguageDependentInformation,
        LDInfo = LanguageDependentInformation,
        Node = 3,
        node = Node,
        Nodes = Node,
        Luminaire = Node,
        FileNode = Node,
        Filesets = Node,
        /// <summary>The PhotometryData table.</summary>
        Lamp = 9,
        LampData = 12,
        Geometry = 13,
        GeometryModification = 14,
        MountingInformation = 16,
        LightEmittingObjMF = 17,
        GeometryHeightLightEmittingObject = 18,
        LampMF = 19,
        PreviousNode = 22,
        Spectrum = 23,
        FileName = 26
    }

    /// <summary>
    /// Node types (table NodeType, Node.NodeTypeID).
    /// </summary>
    public enum NodeTypes
    {
        Article = 0,
        Geometry = 1,
        GeometryData = Geometry,
        /// <summary>The self-nesting parent of lamps and photometric geometries in the SQL.</summary>
        GeometryCombi = 2,
        GeometryCombiOpt = 4,
        FileNode = 5,
        FileData = FileNode,
        Country = 7,
        Equipment = 8,
        Mounting = 9,
        GeometryOpt = 10,
        Mounting_Optional = 11,
        Hierarchy = 13,
        HierarchyItem = 14,
        Group = 19,
        DesignCategory = 20,
        DesignCriteria = DesignCategory,
        /// <summary>The node type ModuleRepository lists modules by.</summary>
        Module = 23,
        Channel = 24,
        CUSTOM_REGION = 33,
        RegionTemplate = 34,
        DatabaseLabel = 35,
        Accessory = 36,
        AccessoryCombination = 37,
        Modification = 38,
        ModificationCombi = 39,
        Template = 40,
        ManufacturerInfo = 41,
        LUMsearchApplication = 42
    }

    /// <summary>
    /// Node types as the article and region code names them.
    /// </summary>
    public enum NodeTypeEnum
    {
        Article = NodeTypes.Article,
        Region = NodeTypes.CUSTOM_REGION
    }

    /// <summary>
    /// Node sub types (table NodeSubType, Node.NodeSubTypeID). File nodes: 3 is an LDC file, 5 a
    /// picture. The design criteria sync goes over the sub types 19 to 26. Where names share a
    /// value, the first one declared is the label ImportEnums writes.
    /// </summary>
    public enum NodeSubTypes
    {
        UNSPECIFIED = 0,
        Equipment = 1,
        Lamp = 2,
        LampGeometry = Lamp,
        PhotometricSolidGeometry = 3,
        LuminaireCase = 4,
        Ldt = 3,
        LdcFileObject = 3,
        Picture = 5,
        GeometryFakeLamp = 8,
        GeometrySearchCriteria = 9,
        ELECTRONIC_INSTRUMENT = 14,
        EmergencyInformation = 15,
        MountingPlace = 16,
        LuminaireType = 17,
        spot = 18,
        beanAdjustable = 19,
        LampType = 22,
        DCShape = 23,
        DCIP = 25,
        HIERARCHIE = 27,
        MY_KV_DES_DE = 28,
        CUSTOMER_HIERARCHY = 29,
        ROOM = 30,
        FilterGeometry = 31,
        CALCULATION_SURFACE_CONNECTOR = 32,
        /// <summary>LumSearch attribute ids of the IP digits, apart from the Criteria ids.</summary>
        DCIPfirst = 33,
        DCIPsecond = 34
    }

    /// <summary>
    /// Language dependent information types (table LanguageDependentInfoType).
    /// </summary>
    public enum LanguageDependentInfoTypes
    {
        Name = 0,
        Number = 1,
        Description = 2,
        LuminaireName = 3,
        LuminaireImage = 4,
        LampImage = 5,
        LampColor = 6,
        MountingType = 8,
        GroupName = 9,
        DatabaseLabelName = 11,
        GeoReferencingImage = 12,
        PDFChartFile = 13
    }

    /// <summary>
    /// Language dependent information types as the LDI code names them.
    /// </summary>
    public enum LanguageDependentInfoType
    {
        Name = LanguageDependentInfoTypes.Name,
        Number = LanguageDependentInfoTypes.Number
    }

    /// <summary>
    /// Language dependent information types as the article and mounting code names them.
    /// </summary>
    public enum LanguageDependentInformationTypes
    {
        ArticleNumberInfo = LanguageDependentInfoTypes.Number,
        MountingType = 8
    }

    /// <summary>
    /// Information types (table InformationType, Information.InformationTypeID), with the ids the
    /// code uses as numbers.
    /// </summary>
    public enum InfoTypes
    {
        UpdateGUID = 1,
        UpdateGuid = UpdateGUID,
        GTIN = 2,
        LanguageID = 3,
        NumberOfLamps = 4,
        EquipmentLoad = 5,
        DatabaseLabelName = 6,
        LANDENO_INFOTYPE_LEO_ID = 7,
        StatusFlags = 8,
        LDCRotation = 13,
        LumSearchPdfType = 19,
        GroupOrderNumber = 22,
        GroupToolLanguages = 25,
        LANDENO_INFOTYPE_LUM_OVERRIDE_MODELGEOMETRY = 32,
        Socket = 55,
        PowerRange = 56,
        ComponentConnector = 59,
        PowerSupply = 60,
        LANDENO_INFOTYPE_MODEL_OVERRIDE_MODELGEOMETRY_ENUM = 69,
        AccessoryType = 70,
        FluxCorrectionFactor = 71,
        AccessoryPicture = 72,
        AccessoryPicture2 = 73,
        ReferenceNodeId = 74
    }

    /// <summary>
    /// Information types as the geometry and design criteria code names them.
    /// </summary>
    public enum InformationTypes
    {
        Name = 0,
        ARTICLEUGUID = InfoTypes.UpdateGUID,
        GEOMETRYTEMP = 9,
        LuminaireCase = 10,
        /// <summary>A design category's name and DxID are of one type.</summary>
        DesigncriteriaName = RalnerenID,
        LDI_USR_REGION_AREA = 12,
        RalnerenID = 14
    }

    /// <summary>
    /// Information types as the hierarchy and luminaire code names them.
    /// </summary>
    public enum InformationType
    {
        NodeName = InfoTypes.LanguageID,
        Luminaire_DeleteStatus = 8
    }

    /// <summary>
    /// Article status flags.
    /// </summary>
    public enum ArticleStatus
    {
        ModuleMirrored = 4
    }

    /// <summary>
    /// What an accessory belongs to.
    /// </summary>
    public enum AccessoryProductType
    {
        Luminaire = 0,
        Lamp = 1
    }

    /// <summary>
    /// Kind of accessory.
    /// </summary>
    public enum AccessoryType
    {
    }

    /// <summary>
    /// Database systems; DBI.DBType gives Access (1).
    /// </summary>
    public enum DatabaseTypes
    {
        Access = 1,
        MSSQL = 2,
        MySQL = 3
    }

    /// <summary>
    /// Top nodes of the node tree, used as ints.
    /// </summary>
    public static class TopNode
    {
        public const int All = 0;
        public const int Pool = 1;
        public const int Assigned = 2;
    }

    /// <summary>
    /// Fixed node ids.
    /// </summary>
    public enum GlobalIDs
    {
        RootID = 10
    }

    /// <summary>
    /// LumSearch criteria; the value is the LumSearch attribute id.
    /// </summary>
    public enum Criteria
    {
        ApplianceClass0 = 1,
        ApplianceClass01 = 2,
        ApplianceClass2 = 3,
        ApplianceClass3 = 4,
        IKshow00 = 10,
        IK01 = 11,
        IK02 = 12,
        IK03 = 13,
        IK04 = 14,
        IK05 = 15,
        IK06 = 16,
        IK07 = 17,
        IK08 = 18,
        IK09 = 19,
        IK10 = 20
    }

    /// <summary>
    /// Rotation axes of a geometry modification.
    /// </summary>
    public enum Axises
    {
        X = 0,
        Y = 1,
        Z = 2
    }

    /// <summary>
    /// How the model geometry is shown (stored as NumericContent).
    /// </summary>
    public enum OverrideModelGeometryEnum
    {
        ShowAll = 0,
        ShowOnlyPhotometricShape = 1
    }

    /// <summary>
    /// Luminaire node types: a filter is a geometry node (sub type FilterGeometry).
    /// </summary>
    public enum LuminaireType
    {
        Filter = NodeTypes.Geometry
    }

    /// <summary>
    /// Filter node sub types.
    /// </summary>
    public enum FilterSubType
    {
        Filter = NodeSubTypes.FilterGeometry
    }

    /// <summary>
    /// Events written to the log table.
    /// </summary>
    public enum LoggingEvent
    {
        Infomation = 0,
        FunctionCompleted = 1,
        TracingStoppedWithoutErrors = 2
    }

    /// <summary>
    /// File categories (FileName.FileCategory).
    /// </summary>
    public enum FileCategories
    {
        PictureFile = 1
    }

    /// <summary>
    /// Node types of plain objects.
    /// </summary>
    public enum NodeObject
    {
        DatabaseLabel = 35
    }

    /// <summary>
    /// Node sub types of plain objects.
    /// </summary>
    public enum NodeObjectSubclass
    {
        DatabaseLabel = 0
    }

    /// <summary>
    /// Lamp types (DesignCategory/LampType nodes).
    /// </summary>
    public enum LampType
    {
    }
}
