/*
 * Contract for turning one dynamic pattern option into fragment text, with one overload per data
 * source: lamp data, a module or a channel.
 */
using Landeno.FilepathGenerator.GenerationPattern.Enums;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions
{
    internal interface IDynamicPatternOptionsParser
    {
        string Parse(DynamicPatternOptions patternOption, Article structureArticle, LampData lampData, int languageId = 0);
        string Parse(DynamicPatternOptions patternOption, Article structureArticle, Module module, int languageId = 0);
        string Parse(DynamicPatternOptions patternOption, Article structureArticle, Channel channel, int languageId = 0);
    }
}
