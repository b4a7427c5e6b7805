/*
 * Public entry point that turns a pattern, an article and one data source into a filename or a
 * full path. Each filepath overload checks the folder, then the inputs, then builds the name
 * through the matching filename overload and joins it to the folder. The first failed step returns
 * false. The out value starts empty and stays empty on early failure, but is null when the builder
 * rejects the name or path. The parameterless constructor wires the default validator and
 * builders, and the internal one accepts substitutes.
 */
using Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions;
using Landeno.FilepathGenerator.GenerationPattern;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure
{
    public class StructureFilepathGenerator : IStructureFilepathGenerator
    {
        private readonly IInputValidator _inputValidator;
        private readonly IFilenameBuilder _filenameBuilder;
        private readonly IFilepathBuilder _filepathBuilder;

        public StructureFilepathGenerator() : this (new InputValidator(), new FilenameBuilder(), new FilepathBuilder())
        {
            
        }

        internal StructureFilepathGenerator(IInputValidator inputValidator, IFilenameBuilder filenameBuilder, IFilepathBuilder filepathBuilder)
        {
            _inputValidator = inputValidator;
            _filenameBuilder = filenameBuilder;
            _filepathBuilder = filepathBuilder;
        }

        public bool TryGetFilepath(FilenamePattern pattern, Article structureArticle, LampData lampData, string targetFolderPath, out string filepath, int languageId = 0)
        {
            filepath = string.Empty;
            // The folder is checked first, so a bad folder fails before any input or filename
            // work.
            if (!_inputValidator.IsTargetFolderPathValid(targetFolderPath))
                return false;

            // The inputs are checked here, and TryGetFilename repeats this check so that it also
            // guards direct calls.
            if (!_inputValidator.IsInputValidWithLampData(pattern, structureArticle, lampData))
                return false;

            string filename;
            if (!TryGetFilename(pattern, structureArticle, lampData, out filename, languageId))
                return false;

            // A null path means the length limit could not be met, and the method returns false
            // with filepath set to null.
            filepath = _filepathBuilder.BuildFilePath(targetFolderPath, filename);
            return filepath != null;
        }

        public bool TryGetFilepath(FilenamePattern pattern, Article structureArticle, Module module, string targetFolderPath, out string filepath, int languageId = 0)
        {
            filepath = string.Empty;
            if (!_inputValidator.IsTargetFolderPathValid(targetFolderPath))
                return false;

            if (!_inputValidator.IsInputValidWithModule(pattern, structureArticle, module))
                return false;

            string filename;
            if (!TryGetFilename(pattern, structureArticle, module, out filename, languageId))
                return false;

            // Like the lamp-data overload, false here leaves filepath null.
            filepath = _filepathBuilder.BuildFilePath(targetFolderPath, filename);
            return filepath != null;
        }

        public bool TryGetFilepath(FilenamePattern pattern, Article structureArticle, Channel channel, string targetFolderPath, out string filepath, int languageId = 0)
        {
            filepath = string.Empty;
            if (!_inputValidator.IsTargetFolderPathValid(targetFolderPath))
                return false;

            if (!_inputValidator.IsInputValidWithChannel(pattern, structureArticle, channel))
                return false;

            string filename;
            if (!TryGetFilename(pattern, structureArticle, channel, out filename, languageId))
                return false;

            // Like the lamp-data overload, false here leaves filepath null.
            filepath = _filepathBuilder.BuildFilePath(targetFolderPath, filename);
            return filepath != null;
        }

        public bool TryGetFilename(FilenamePattern pattern, Article structureArticle, LampData lampData, out string filename,
            int languageId = 0)
        {
            filename = string.Empty;

            if (!_inputValidator.IsInputValidWithLampData(pattern, structureArticle, lampData))
                return false;
            
            // Only lampData is passed, so FilenameBuilder resolves dynamic fragments through the
            // lamp-data overload.
            filename = _filenameBuilder.BuildFilename(pattern, structureArticle, languageId, null, null, lampData);

            // Null here means the trimmed name still failed the length check, and filename stays
            // null.
            return filename != null;
        }

        public bool TryGetFilename(FilenamePattern pattern, Article structureArticle, Module module, out string filename,
            int languageId = 0)
        {
            filename = string.Empty;

            if (!_inputValidator.IsInputValidWithModule(pattern, structureArticle, module))
                return false;

            // Channel is null and module is set, so the module overload is chosen.
            filename = _filenameBuilder.BuildFilename(pattern, structureArticle, languageId, null, module);

            return filename != null;
        }

        public bool TryGetFilename(FilenamePattern pattern, Article structureArticle, Channel channel, out string filename,
            int languageId = 0)
        {
            filename = string.Empty;

            if (!_inputValidator.IsInputValidWithChannel(pattern, structureArticle, channel))
                return false;
            
            // Module and lamp data default to null, so dynamic fragments fall through to the
            // channel overload.
            filename = _filenameBuilder.BuildFilename(pattern, structureArticle, languageId, channel);

            // As in the other overloads, a null filename from the builder gives false.
            return filename != null;
        }
    }
}
