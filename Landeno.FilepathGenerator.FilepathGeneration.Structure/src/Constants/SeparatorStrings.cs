/*
 * Named string constants for each filename separator character, matching the strings
 * SeparatorParser returns for its options.
 */
namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Constants
{
    public static class SeparatorStrings
    {
        public const string Underscore = "_";
        public const string Ampersand = "&";
        public const string Hyphen = "-";
        public const string Percent = "%";
        public const string Hash = "#";
        public const string ExclamationMark = "!";
        public const string Tilde = "~";
        public const string Space = " ";
    }
}
