/*
 * Builds a filename from a pattern and article; the optional channel, module or lamp data supply
 * the dynamic values.
 */
using Landeno.FilepathGenerator.GenerationPattern;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions
{
    public interface IFilenameBuilder
    {
        string BuildFilename(FilenamePattern pattern, Article structureArticle, int languageId = 0, Channel channel = null, Module module = null, LampData lampData = null);
    }
}
