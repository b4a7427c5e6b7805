/*
 * Contract mapping a separator option to the text placed between filename fragments.
 */
using Landeno.FilepathGenerator.GenerationPattern.Enums;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions
{
    internal interface ISeparatorParser
    {
        string GetStringSeparator(SeparatorOptions separator);
    }
}
