/*
 * Public contract for generating names and paths. Each Try method reports success as a bool and
 * gives its result through the out parameter. There is one overload per data source: lamp data,
 * module or channel.
 */
using Landeno.FilepathGenerator.GenerationPattern;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions
{
    public interface IStructureFilepathGenerator
    {
        /// <summary>
        /// The filepath overloads also take the target folder the generated filename is joined to.
        /// </summary>
        bool TryGetFilepath(FilenamePattern pattern, Article structureArticle, LampData lampData, string targetFolderPath, out string filepath, int languageId = 0);
        bool TryGetFilepath(FilenamePattern pattern, Article structureArticle, Module module, string targetFolderPath, out string filepath, int languageId = 0);
        bool TryGetFilepath(FilenamePattern pattern, Article structureArticle, Channel channel, string targetFolderPath, out string filepath, int languageId = 0);
        /// <summary>
        /// The filename overloads produce only the name, without any folder.
        /// </summary>
        bool TryGetFilename(FilenamePattern pattern, Article structureArticle, LampData lampData, out string filename, int languageId = 0);
        bool TryGetFilename(FilenamePattern pattern, Article structureArticle, Module module, out string filename, int languageId = 0);
        bool TryGetFilename(FilenamePattern pattern, Article structureArticle, Channel channel, out string filename, int languageId = 0);
    }
}
