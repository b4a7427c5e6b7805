namespace Structure
{
    using System;

    /// <summary>
    /// Each member is one bit of a 64-bit mask. A licence is the bitwise OR of its features, for
    /// example CreatePdfFromDB | LDTExport = 0x1001, and a feature is present when (value &amp;
    /// flag) == flag. Standard is 0, so HasFlag(Standard) is always true and it cannot be tested
    /// with &amp;. AdvancedGroups5, AdvancedGroups10 and AdvancedGroups20 are independent bits, so
    /// one does not imply another. All 64 bits are taken, with IfcExport at bit 63, so further
    /// features need another enum. The backing type must stay ulong, because with long the literal
    /// 0x8000000000000000 would not fit. Renumbering a member changes what every existing mask
    /// value means.
    /// </summary>
    [Flags]
    public enum LicenseFeatures1 : ulong
    {
        /// <summary>
        /// No extra requirements
        /// </summary>
        Standard = 0x0000000000000000,

        /// <summary>
        /// Transfer the database to an external program to create a PDF file
        /// </summary>
        CreatePdfFromDB = 0x0000000000000001,

        /// <summary>
        /// Use the detailed lamp, luminaire, accessory and application stati
        /// </summary>
        AdvancedStati = 0x0000000000000002,

        /// <summary>
        /// Let the user define a specific mounting type for each group
        /// </summary>
        UserDefinedMountingTypes = 0x0000000000000004,

        /// <summary>
        /// Unlimited level depth for advanced groups functionality
        /// </summary>
        AdvancedGroups5 = 0x0000000000000008,

        /// <summary>
        /// Showing additional panel for additional panel for unit hierarchy (12bit/TwoByte)
        /// </summary>
        AdvancedGroups10 = 0x0000000000000010,

        /// <summary>
        /// Showing the Line and Hierarchy panel when the Luminaire Data Sheet is active (12bit/TwoByte)
        /// </summary>
        Hierarchy = 0x0000000000000020,

        /// <summary>
        /// Remove checkbox on Model panel to enable module entry (12bit/TwoByte)
        /// </summary>
        EnableModels = 0x0000000000000040,

        /// <summary>
        /// Change column layout of additional text for accessory management to row layout
        /// </summary>
        AdditionalTexts = 0x0000000000000080,

        /// <summary>
        /// Change column layout of additional file for accessory management to row layout.
        /// </summary>
        AdditionalFiles = 0x0000000000000100,

        /// <summary>
        /// Accessories can be painted (Luminaire - Maintenance)
        /// "EnableColors" (Luminaire - Maintenance -Special luminaire) Colour Palette can be used.
        /// </summary>
        MaintenanceSpecialLuminaire = 0x0000000000000200,

        /// <summary>
        /// Compact luminaire input: the first three steps take place on one tab.
        /// </summary>
        CompactLuminaireInput = 0x0000000000000400,

        /// <summary>
        /// GraphicSpecktraEditor can take place in hardware importer
        /// </summary>
        GraphicSpektraEditor = 0x0000000000000800,

        /// <summary>
        /// Export photometries in LDT format instead of sending them to Ralneren.
        /// </summary>
        LDTExport = 0x0000000000001000,

        /// <summary>
        /// Show additional panel for group pictures in group management
        /// </summary>
        GroupPictures = 0x0000000000002000,

        /// <summary>
        /// Show additional tab for LDT editor management
        /// </summary>
        LDTEditor = 0x0000000000004000,

        /// <summary>
        /// Allows assigning time based stati to lamp, luminaire and accessory.
        /// </summary>
        TimeBasedStati = 0x0000000000008000,

        /// <summary>
        /// Show additional tab for DataImportExport Manager
        /// </summary>
        DataImportExport = 0x0000000000010000,

        /// <summary>
        /// Show additional accessory button for accessory management
        /// </summary>
        AccessoryManagement = 0x0000000000020000,

        /// <summary>
        /// Enables Multi-User management and 2 User self-profile changes
        /// </summary>
        MultiUser = 0x0000000000040000,

        /// <summary>
        /// Disables design criteria management and hides the panel in the luminaire request
        /// </summary>
        DisableDesignCriteria = 0x0000000000080000,

        /// <summary>
        /// Enables the design criteria in the export properties dialog in dms.structure.
        /// </summary>
        EnableExportCheckSettings = 0x0000000000100000,

        /// <summary>
        /// Enables the gaeb export option in the export properties dialog in dms.structure.
        /// </summary>
        ExportGAEB = 0x0000000000200000,

        /// <summary>
        /// Enables the B2063 export in dms.structure.
        /// </summary>
        ExportB2063 = 0x0000000000400000,

        /// <summary>
        /// Enables the export of ULD files in dms.structure.
        /// </summary>
        ULDExport = 0x0000000000800000,

        /// <summary>
        /// Allows to enter links to homepages, YouTube, etc. for luminaires
        /// </summary>
        AdditionalLinks = 0x0000000001000000,

        /// <summary>
        /// Add the ability to type distinct text and language for light sources.
        /// </summary>
        AdditionalTextsLamp = 0x0000000002000000,

        /// <summary>
        /// Allows to attach several PDF, Word, etc. files to lamps (MVD etc. files)
        /// </summary>
        AdditionalFilesLamp = 0x0000000004000000,

        /// <summary>
        /// Allows to enter links to homepages, YouTube, etc. for light sources
        /// </summary>
        AdditionalLinksLamp = 0x0000000008000000,

        /// <summary>
        /// Allows to enter detail texts in basic and advanced groups
        /// </summary>
        GroupDescriptionText = 0x0000000010000000,

        /// <summary>
        /// Add the ability to enter distinct text and language for accessories in basic and advanced groups
        /// </summary>
        AdditionalTextsGroup = 0x0000000020000000,

        /// <summary>
        /// Allows to attach several PDF, Word, etc. files to accessories in basic and advanced groups
        /// </summary>
        AdditionalFilesGroup = 0x0000000040000000,

        /// <summary>
        /// Allows to enter links to homepages, YouTube, etc. for accessories in basic and advanced groups
        /// </summary>
        AdditionalLinksGroup = 0x0000000080000000,

        /// <summary>
        /// Show additional field for manufacturer data
        /// </summary>
        ManufacturerInformation = 0x0000000100000000,

        /// <summary>
        /// Defines groups for light sources, create new panel in TreeObjects and HardwareImporter
        /// </summary>
        LampGroups = 0x0000000200000000,

        /// <summary>
        /// Wire and hardware accessories are shown in the hardware importer, position matters
        /// </summary>
        AccessoryOrderMatters = 0x0000000400000000,

        /// <summary>
        /// Add the ability to enter user defined stati for the light sources
        /// </summary>
        AdditionalInfoTemplatesLamp = 0x0000000800000000,

        /// <summary>
        /// Show CheckBox for indication of power supply for light sources
        /// </summary>
        MarkLampAsPowerSupply = 0x0000001000000000,

        /// <summary>
        /// Add the ability to enter user defined sockets for light sources and lamp groups
        /// </summary>
        UserDefinedSockets = 0x0000002000000000,

        /// <summary>
        /// Add the ability to enter Article no(in Product number tab of text table manager), and that will be used for export instead of the injecting no.
        /// </summary>
        ArticleNameExport = 0x0000004000000000,

        /// <summary>
        /// Add the ability to not require a photometry, thus hiding the photometry fields.
        /// </summary>
        EnableEmptyPhotometries = 0x0000008000000000,

        /// <summary>
        /// Add the ability to enter user defined stati for the luminaires.
        /// </summary>
        AdditionalInfoTemplatesLuminaire = 0x0000010000000000,

        /// <summary>
        /// Add the ability to enter user defined stati for the accessories.
        /// </summary>
        AdditionalInfoTemplatesAccessory = 0x0000020000000000,

        /// <summary>
        /// Add the ability to enter distinct text and language for accessories
        /// </summary>
        AdditionalTextsAccessory = 0x0000040000000000,

        /// <summary>
        /// Allows to attach several PDF, Word, etc. files to accessories
        /// </summary>
        AdditionalFilesAccessory = 0x0000080000000000,

        /// <summary>
        /// Unlimited level depth for advanced groups functionality
        /// </summary>
        AdvancedGroups20 = 0x0000100000000000,

        /// <summary>
        /// Add the ability to enter user defined stati for the Luminaires and light sources.
        /// </summary>
        AdditionalInfoTemplatesGroups = 0x0000200000000000,

        /// <summary>
        /// Add the ability to enter user defined stati for the lamp groups.
        /// </summary>
        AdditionalInfoTemplatesLampGroups = 0x0000400000000000,

        /// <summary>
        /// Add the ability to enter distinct text and language for accessory combi groups
        /// </summary>
        AdditionalTextsAccessoryCombi = 0x0000800000000000,

        /// <summary>
        /// Allows to attach several PDF, Word, etc. files to accessory combi groups
        /// </summary>
        AdditionalFilesAccessoryCombi = 0x0001000000000000,

        /// <summary>
        /// extends accessory type catalog and management by reduction factors per accessory type.
        /// </summary>
        AccessoryFluxReductionFactor = 0x0002000000000000,

        /// <summary>
        /// Disable basic and advanced group requirements for structural hierarchy, 20 depth levels from Hardware/ U7 versions
        /// </summary>
        DisableGroupRequirements = 0x0004000000000000,

        /// <summary>
        /// Enable the LampAccessory option and add additional functionality to hardware, lamp and accessory manager.
        /// </summary>
        LampAccessoryManagement = 0x0008000000000000,

        /// <summary>
        /// Enable the excel export of articles
        /// </summary>
        ExcelExport = 0x0010000000000000,

        /// <summary>
        /// Add potentionally regionalized products to DMS.
        /// </summary>
        EnableRegionalizedProducts = 0x0020000000000000,

        /// <summary>
        /// Allows for selecting multiple databases from resources/db files. Only 1 database can be open/edited at the same time.
        /// </summary>
        SupportMultipleDatabases = 0x0040000000000000,

        /// <summary>
        /// Enable the equipment position as the luminaire attribute.
        /// </summary>
        EquipmentPosition = 0x0080000000000000,

        /// <summary>
        /// Enable the standard relux export.
        /// </summary>
        StandardReluxExport = 0x0100000000000000,

        /// <summary>
        /// allows for optional article number in dms, making the injecting number optional and generate one automatically which is the same as queno.
        /// </summary>
        OptionalArticleNumber = 0x0200000000000000,

        /// <summary>
        /// Enable the settings to configure attribute dependency rules.
        /// </summary>
        DynamicAttributeRules = 0x0400000000000000,

        /// <summary>
        /// Enable the Dx Lamp export
        /// </summary>
        DxLampExport = 0x0800000000000000,

        /// <summary>
        /// Use the Leo shape as the casing in .ldt export when scalable production photometry export option only applies to internal exports.
        /// </summary>
        UseLeoShapeAsCaseShapeInPhotometryExportOption = 0x1000000000000000,

        /// <summary>
        /// Allow to export one ULD file for each same luminare and different SpatialDistribution file.
        /// </summary>
        ExportULDforEachEquipment = 0x2000000000000000,

        /// <summary>
        /// Demo mode. All dms.structure instances will be marked 'Landeno proved'.
        /// </summary>
        LandenoProvedLabel = 0x4000000000000000,

        /// <summary>
        /// Allows to export DMS luminaires in IfcLightFixture format.  Not included in *Ifc* licenses as this is a basic feature available to all. Name kept for backward compatibility.
        /// </summary>
        IfcExport = 0x8000000000000000,
    }

    /// <summary>
    /// Bits 0 and 1 here carry the same names that LicenseFeatures3 puts at 0x10 and 0x20. The
    /// values differ, so a mask from one enum must not be cast to the other. There is no zero
    /// member, so an empty value prints as 0 rather than a name.
    /// </summary>
    [Flags]
    public enum LicenseFeatures1_1 : ulong
    {
        /// <summary>
        /// Exported photometries from the photometry suite can be rotated 180 degrees.
        /// </summary>
        EnablePhotometryRotationForExport = 0x0000000000000001,

        /// <summary>
        /// Export of accessory information enabled, to User Properties supported Rhino versions.
        /// </summary>
        WriteAccessoryInfoToUserProperties = 0x0000000000000002,
    }

    /// <summary>
    /// Only bit 0 is defined. A value with other bits set, such as 3, prints as 3 instead of
    /// GroupNamesEdit.
    /// </summary>
    [Flags]
    public enum LicenseFeatures2 : ulong
    {
        /// <summary>
        /// Enable the edit function for advanced group names.
        /// </summary>
        GroupNamesEdit = 0x0000000000000001,
    }

    /// <summary>
    /// Bits 0x1 to 0x80 in order. Demo, LampMode and LumSearchMode are separate bits, so nothing in
    /// this type stops several of them from being set together.
    /// </summary>
    [Flags]
    public enum LicenseFeatures3 : ulong
    {
        /// <summary>
        /// The application will be marked as Demo
        /// </summary>
        Demo = 0x0000000000000001,

        /// <summary>
        /// The application will be marked as lamp version all fields describing the luminaires will be hidden.
        /// </summary>
        LampMode = 0x0000000000000002,

        /// <summary>
        /// The application will be marked as LumSearch version, fields not needed for display on the website will be hidden.
        /// </summary>
        LumSearchMode = 0x0000000000000004,

        /// <summary>
        /// Show an extra button on the Luminaire manager to be able to upload luminaires to an ftp server.
        /// </summary>
        FTPUpload = 0x0000000000000008,

        /// <summary>
        /// Exported photometries from the photometry suite can be rotated 180 degrees.
        /// </summary>
        EnablePhotometryRotationForExport = 0x0000000000000010,

        /// <summary>
        /// Export 'write accessory info to user properties' in information panel enabled.
        /// </summary>
        WriteAccessoryInfoToUserProperties = 0x0000000000000020,

        /// <summary>
        /// Disables the export option of sending data to ralneren, and only enables ldt export.
        /// </summary>
        DisableSendToRalneren = 0x0000000000000040,

        /// <summary>
        /// Disables the ldt and other photometry exports, making the ies exports the only option configurable.
        /// </summary>
        DisablePhotometryExport = 0x0000000000000080,
    }

    /// <summary>
    /// Member names do not follow bit order. L1054, L1042 and L1066 take bits 29 to 31 after L2070,
    /// and some numbers such as L1037 have no member, so look features up by value rather than by
    /// name. Only bits 0 to 31 are used, although the backing type is ulong. L1048 keeps its bit
    /// 0x8000, and giving that bit a new meaning would change what existing masks with it set mean.
    /// </summary>
    [Flags]
    public enum LicenseFeatures4 : ulong
    {
        /// <summary>
        /// Enable batch upload for ULD data
        /// </summary>
        L1028 = 0x0000000000000001,

        /// <summary>
        /// Permission to disable the CoordinateSystems LuminaireType 5/6 function in the import functionality 
        /// </summary>
        L1029 = 0x0000000000000002,

        /// <summary>
        /// Enable customer data base integration or DB2007 version
        /// </summary>
        L1030 = 0x0000000000000004,

        /// <summary>
        /// Enable customer data base integration or DB2008 version
        /// </summary>
        L1031 = 0x0000000000000008,

        /// <summary>
        /// Default group density settings for a customer database and fields for Standards
        /// </summary>
        L1032 = 0x0000000000000010,

        /// <summary>
        /// Default group density settings for a customer database
        /// </summary>
        L1033 = 0x0000000000000020,

        /// <summary>
        /// A very specific customer setting
        /// </summary>
        L1034 = 0x0000000000000040,

        /// <summary>
        /// Default group density settings for a customer database
        /// </summary>
        L1035 = 0x0000000000000080,

        /// <summary>
        /// Fixed installation fields in the accessory field structure panel.
        /// </summary>
        L1036 = 0x0000000000000100,

        /// <summary>
        /// Hide link on manufacturer address panel
        /// </summary>
        L1038 = 0x0000000000000200,

        /// <summary>
        /// Customer specific (switched off accessory context menu items Import "Special Accessories" Import "Manual bending", Import "Emergency retrofit", Wire input panel change grouping by 3/6 grouping, SPD cannot be linked with supply wiring, always all emergency wires ticked CheckEmergencyWiring property)
        /// </summary>
        L1040 = 0x0000000000000400,

        /// <summary>
        /// Fixed installation fields in accessory manager (Lamp connection, hanging, not for mounting).
        /// </summary>
        L1041 = 0x0000000000000800,

        /// <summary>
        /// Enable to select different manufacturer types in luminaire detail panel.
        /// </summary>
        L1043 = 0x0000000000001000,

        /// <summary>
        /// Change layout of measuring agency.
        /// </summary>
        L1044 = 0x0000000000002000,

        /// <summary>
        /// Add previews for house format and sketch pictures on luminaire manager tab
        /// </summary>
        L1045 = 0x0000000000004000,

        /// <summary>
        /// Has no function anymore. Previously designated Retrofit enable
        /// </summary>
        L1048 = 0x0000000000008000,

        /// <summary>
        /// Option to save Ralneren light data sets in luminaire detail window and export to 
        /// Ralneren as data set files (only valid as long as a Ralneren version allows this feture).
        /// </summary>
        L1049 = 0x0000000000010000,

        /// <summary>
        /// Change export to xml to a customer specific format.
        /// </summary>
        L1050 = 0x0000000000020000,

        /// <summary>
        /// Enable additional pdf pictures for lamps in hardware/lamp manager.
        /// </summary>
        L1051 = 0x0000000000040000,

        /// <summary>
        /// Enable manufacturer files to be unsorted in the opening dialog.
        /// </summary>
        L1053 = 0x0000000000080000,

        /// <summary>
        /// Delete/Filter forms for phase as well as color czt, cct and ra min and max (if activated from UD7.
        /// </summary>
        L1055 = 0x0000000000100000,

        /// <summary>
        /// Enable a customer specific module type nomenclature
        /// </summary>
        L1060 = 0x0000000000200000,

        /// <summary>
        /// Show article number and melting group in accessory manager and export
        /// </summary>
        L1061 = 0x0000000000400000,

        /// <summary>
        /// Display a different pdf form for lamps in luminaire sheets
        /// </summary>
        L1062 = 0x0000000000800000,

        /// <summary>
        /// Display manufacturer logo in image fields even if original aspect ratio is kept no matter what
        /// </summary>
        L1063 = 0x0000000001000000,

        /// <summary>
        /// Enable user defined installation types with definition of stability classes
        /// </summary>
        L2052 = 0x0000000002000000,

        /// <summary>
        /// Add the ability to enter connector type to accessory.
        /// Add text type to export results in Hardware Importer.
        /// </summary>
        L2057 = 0x0000000004000000,

        /// <summary>
        /// Different pdf layout for lighting solutions.
        /// </summary>
        L2067 = 0x0000000008000000,

        /// <summary>
        /// Enable pdf title field change for structural elements
        /// </summary>
        L2070 = 0x0000000010000000,

        /// <summary>
        /// Option to set language for Ralneren project (EN 8)
        /// </summary>
        L1054 = 0x0000000020000000,

        /// <summary>
        /// No dms export for spektra files if CIE is <5.
        /// </summary>
        L1042 = 0x0000000040000000,

        /// <summary>
        /// Direct XML export to Italian directory.
        /// </summary>
        L1066 = 0x0000000080000000,
    }
}
