/*
 * Runs the checks made before anything is built. A folder path passes when it is rooted and its
 * root exists. Each data-source check requires that source plus a non-null pattern and article.
 */
using System.IO;
using Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions;
using Landeno.FilepathGenerator.GenerationPattern;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure
{
    public class InputValidator : IInputValidator
    {
        public bool IsTargetFolderPathValid(string targetFolderPath)
        {
            if (!Path.IsPathRooted(targetFolderPath))
                return false;

            // Only the root, such as a drive, must exist, so a path to a folder that does not
            // exist yet still passes.
            if (!Directory.Exists(Path.GetPathRoot(targetFolderPath)))
                return false;

            return true;
        }

        /// <summary>
        /// Shared null checks for the pattern and article, reached only after the data-source null
        /// check passes.
        /// </summary>
        internal bool IsInputValid(FilenamePattern pattern, Article structureArticle)
        {
            if (pattern == null)
                return false;

            if (structureArticle == null)
                return false;
            
            return true;
        }

        public bool IsInputValidWithChannel(FilenamePattern pattern, Article structureArticle, Channel channel)
        {
            if (channel == null)
                return false;

            return IsInputValid(pattern, structureArticle);
        }

        public bool IsInputValidWithLampData(FilenamePattern pattern, Article structureArticle, LampData lampData)
        {
            if (lampData == null)
                return false;

            return IsInputValid(pattern, structureArticle);
        }

        public bool IsInputValidWithModule(FilenamePattern pattern, Article structureArticle, Module module)
        {
            if (module == null)
                return false;

            return IsInputValid(pattern, structureArticle);
        }
    }
}
