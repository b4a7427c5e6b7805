/*
 * Maps a separator option to its one-character string. None and any value without a case give an
 * empty string, so the fragments are joined directly with nothing between them.
 */
using Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions;
using Landeno.FilepathGenerator.GenerationPattern.Enums;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure
{
    internal class SeparatorParser : ISeparatorParser
    {
        public string GetStringSeparator(SeparatorOptions separator)
        {
            // The empty default covers option values that match no case, such as an integer cast
            // to the enum.
            string separatorString = string.Empty;

            switch (separator)
            {
                case SeparatorOptions.None:
                    separatorString = string.Empty;
                    break;
                case SeparatorOptions.Ampersand:
                    separatorString = "&";
                    break;
                case SeparatorOptions.ExclamationMark:
                    separatorString = "!";
                    break;
                case SeparatorOptions.Hash:
                    separatorString = "#";
                    break;
                case SeparatorOptions.Hyphen:
                    separatorString = "-";
                    break;
                // Percentage maps to "%", the same text as SeparatorStrings.Percent.
                case SeparatorOptions.Percentage:
                    separatorString = "%";
                    break;
                case SeparatorOptions.Tilde:
                    separatorString = "~";
                    break;
                case SeparatorOptions.Underscore:
                    separatorString = "_";
                    break;
                case SeparatorOptions.Space:
                    separatorString = " ";
                    break;
            }

            return separatorString;
        }
    }
}
