using StructureEnums;

namespace Structure
{
    /// <summary>
    /// Whether an information is landeno defined (standard) or user defined.
    /// </summary>
    public enum LandenoDefinedType
    {
        Standard = 1
    }

    /// <summary>
    /// The language dependent texts of an object.
    /// </summary>
    public enum ObjectInformationType
    {
        Name = LanguageDependentInfoTypes.Name,
        Number = LanguageDependentInfoTypes.Number,
        Description = LanguageDependentInfoTypes.Description
    }

    /// <summary>
    /// Categories of file contents (FileContent.FileCategory).
    /// </summary>
    public enum FileCategory
    {
        Picture = FileCategories.PictureFile
    }

    /// <summary>
    /// Information types every node may carry.
    /// </summary>
    public enum DefaultInformationTypeIds
    {
        GUID = InfoTypes.UpdateGUID,
        /// <summary>Status flags; content "0" marks a node as deleted.</summary>
        StatusFlags = 8
    }

    /// <summary>
    /// Language dependent information types of the design categories.
    /// </summary>
    public enum DefaultLDInfoTypeIds
    {
        TypeName = LanguageDependentInfoTypes.Name
    }

    /// <summary>
    /// Spectrum types (Spectrum.Type): 1 is an illuminant spectrum over wavelengths.
    /// </summary>
    public enum DefaultSpectrumContentTypeIds
    {
        ContentWl = 1
    }
}
