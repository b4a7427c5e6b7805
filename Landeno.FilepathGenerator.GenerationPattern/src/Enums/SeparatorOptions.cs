namespace Landeno.FilepathGenerator.GenerationPattern.Enums
{
    /// <summary>
    /// The separator put between the fragments of a file name.
    /// </summary>
    public enum SeparatorOptions
    {
        None,
        Ampersand,
        ExclamationMark,
        Hash,
        Hyphen,
        Percentage,
        Tilde,
        Underscore,
        Space
    }
}
