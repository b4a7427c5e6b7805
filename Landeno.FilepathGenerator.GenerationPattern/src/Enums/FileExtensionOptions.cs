namespace Landeno.FilepathGenerator.GenerationPattern.Enums
{
    /// <summary>
    /// The file extension; the lower-cased name is used, None adds none.
    /// </summary>
    public enum FileExtensionOptions
    {
        None,
        Ldt
    }
}
