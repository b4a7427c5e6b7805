/*
 * Contract for the checks run before building: whether a target folder path is usable, and whether
 * the pattern, article and one data source are present.
 */
using Landeno.FilepathGenerator.GenerationPattern;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions
{
    public interface IInputValidator
    {
        bool IsTargetFolderPathValid(string targetFolderPath);
        bool IsInputValidWithChannel(FilenamePattern pattern, Article structureArticle, Channel channel);
        bool IsInputValidWithLampData(FilenamePattern pattern, Article structureArticle, LampData lampData);
        bool IsInputValidWithModule(FilenamePattern pattern, Article structureArticle, Module module);
    }
}
