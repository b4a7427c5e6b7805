namespace StructureEnums
{
    /// <summary>
    /// Tables of the catalogue database; the value is the table's id in table TableName (Link.ChildTableNameID).
    /// </summary>
    public enum TableNames
    {
        Node = 0,
        node = Node,
        Information = 1,
        LanguageDependentInformation = 2,
        FileName = 3,
        FileNode = 4,
        Filesets = 5,
        Geometry = 6,
        GeometryModification = 7,
        GeometryHeightLightEmittingObject = 8,
        LDID = 9,
        LDInfo = 10,
        Lamp = 11,
        LampData = 12,
        LampMF = 13,
        LanguageDependent = 14,
        LanguageDependentInfo = 15,
        LightEmittingObjMF = 16,
        Luminaire = 17,
        Mounting = 18,
        MountingInformation = 19,
        MountingOptionals = 20,
        Nodes = 21,
        PreviousNode = 22,
        Spectrum = 23,
        Article = 24
    }

    /// <summary>
    /// Node types (table NodeType, Node.NodeTypeID).
    /// </summary>
    public enum NodeTypes
    {
        Article = 0,
        Geometry = 1,
        GeometryData = 2,
        GeometryCombi = 3,
        GeometryCombiOpt = 4,
        GeometryOpt = 5,
        Module = 6,
        Channel = 16,
        Equipment = 8,
        Mounting = 9,
        FileNode = 10,
        Mounting_Optional = 11,
        FileData = 12,
        Hierarchy = 13,
        HierarchyItem = 14,
        DesignCriteria = 15,
        Group = 19,
        DesignCategory = 20,
        CUSTOM_REGION = 33,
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
    /// Node sub types (table NodeSubType, Node.NodeSubTypeID).
    /// </summary>
    public enum NodeSubTypes
    {
        UNSPECIFIED = 0,
        Equipment = 1,
        LampGeometry = 2,
        PhotometricSolidGeometry = 3,
        LuminaireCase = 4,
        Ldt = 3,
        LdcFileObject = 3,
        Lamp = 5,
        GeometryFakeLamp = 8,
        GeometrySearchCriteria = 9,
        DCIP = 10,
        DCIPfirst = 11,
        DCIPsecond = 12,
        DCShape = 13,
        ELECTRONIC_INSTRUMENT = 14,
        EmergencyInformation = 15,
        MountingPlace = 16,
        LuminaireType = 17,
        spot = 18,
        beanAdjustable = 19,
        HIERARCHIE = 20,
        MY_KV_DES_DE = 21,
        LampType = 22,
        CUSTOMER_HIERARCHY = 23,
        ROOM = 24,
        CALCULATION_SURFACE_CONNECTOR = 25,
        FilterGeometry = 31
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
        GeoReferencingImage = 7,
        PDFChartFile = 9,
        DatabaseLabelName = 11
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
    /// Information types (table InformationType, Information.InformationTypeID).
    /// </summary>
    public enum InfoTypes
    {
        UpdateGUID = 1,
        UpdateGuid = UpdateGUID,
        GTIN = 2,
        LanguageID = 3,
        LDCRotation = 5,
        DatabaseLabelName = 6,
        LANDENO_INFOTYPE_LEO_ID = 7,
        LANDENO_INFOTYPE_LUM_OVERRIDE_MODELGEOMETRY = 32,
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
        RalnerenID = 8,
        GEOMETRYTEMP = 9,
        LuminaireCase = 10,
        DesigncriteriaName = 11,
        LDI_USR_REGION_AREA = 12
    }

    /// <summary>
    /// Information types as the hierarchy and luminaire code names them.
    /// </summary>
    public enum InformationType
    {
        NodeName = InformationTypes.Name,
        Luminaire_DeleteStatus = 23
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
    /// Luminaire node types.
    /// </summary>
    public enum LuminaireType
    {
        Filter = 30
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
