/*
 * Assembles a filename from a pattern. Each fragment becomes its static text or a dynamic value
 * resolved against the supplied data source. The fragments are joined with the pattern's
 * separator, and the lower-cased extension is appended. An overlong result is shortened once and
 * checked again, and null means the final check failed. The parameterless constructor wires the
 * default parser, length validator and option parser, and the internal one accepts substitutes.
 */
using System.Linq;
using System.Text;
using Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions;
using Landeno.FilepathGenerator.GenerationPattern;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure
{
    public class FilenameBuilder : IFilenameBuilder
    {
        private readonly ISeparatorParser _separatorParser;
        private readonly ILengthValidator _lengthValidator;
        private readonly IDynamicPatternOptionsParser _dynamicPatternOptionsParser;

        public FilenameBuilder() : this(new SeparatorParser(), new LengthValidator(), new DynamicPatternOptionsParser())
        {
            
        }

        internal FilenameBuilder(ISeparatorParser separatorParser, ILengthValidator lengthValidator, IDynamicPatternOptionsParser dynamicPatternOptionsParser)
        {
            _separatorParser = separatorParser;
            _lengthValidator = lengthValidator;
            _dynamicPatternOptionsParser = dynamicPatternOptionsParser;
        }

        public string BuildFilename(FilenamePattern pattern, Article structureArticle, int languageId = 0, Channel channel = null, Module module = null, LampData lampData = null)
        {
            var filenameStringBuilder = new StringBuilder();
            string separator = _separatorParser.GetStringSeparator(pattern.Separator);
            foreach (PatternFragment fragment in pattern.PatternOptions)
            {
                FragmentAppender(fragment, filenameStringBuilder, structureArticle, channel, module, lampData, languageId);
                // No separator follows the last fragment, so fragments A, B, C with a hyphen give
                // "A-B-C".
                if (!fragment.Equals(pattern.PatternOptions.Last()))
                    filenameStringBuilder.Append(separator);
            }

            // The extension is appended before the length check, so it counts toward the limit.
            FileExtensionAppender(pattern, filenameStringBuilder);

            string filename = filenameStringBuilder.ToString();
            
            // An overlong name gets exactly one trimming pass before the final check decides
            // between the name and null.
            if (!_lengthValidator.IsFilenameValid(filename))
                filename = HandleInvalidFilename(filename, pattern);
            
            return _lengthValidator.IsFilenameValid(filename) ? filename : null;
        }

        internal void FragmentAppender(PatternFragment fragment, StringBuilder stringBuilder, Article structureArticle, Channel channel, Module module, LampData lampData, int languageId = 0)
        {
            // Non-empty static text wins. Other fragments are resolved dynamically and must carry
            // a DynamicPatternOption, because reading .Value of an empty nullable throws.
            string fragmentString = string.IsNullOrEmpty(fragment.StaticText) ? FragmentToString(fragment, structureArticle, channel, module, lampData, languageId) : fragment.StaticText;
            stringBuilder.Append(fragmentString);
        }

        /// <summary>
        /// The Parse overload is chosen by which source is non-null: lamp data first, then module,
        /// else channel. StructureFilepathGenerator passes exactly one source per call.
        /// </summary>
        internal string FragmentToString(PatternFragment fragment, Article structureArticle, Channel channel, Module module, LampData lampData, int languageId = 0)
        {
            string fragmentString = string.Empty;
            if (lampData != null)
            {
                fragmentString = _dynamicPatternOptionsParser.Parse(fragment.DynamicPatternOption.Value, structureArticle, lampData, languageId);
            }
            else if (module != null)
            {
                fragmentString = _dynamicPatternOptionsParser.Parse(fragment.DynamicPatternOption.Value, structureArticle, module, languageId);
            }
            else
            {
                fragmentString = _dynamicPatternOptionsParser.Parse(fragment.DynamicPatternOption.Value, structureArticle, channel, languageId);
            }

            return fragmentString;
        }

        internal void FileExtensionAppender(FilenamePattern pattern, StringBuilder stringBuilder)
        {
            // The extension text is the enum member's name in lower case, so a member named Pdf
            // yields ".pdf".
            if (pattern.FileExtension != GenerationPattern.Enums.FileExtensionOptions.None)
            {
                stringBuilder.Append(".");
                stringBuilder.Append(pattern.FileExtension.ToString().ToLower());
            }
        }

        /// <summary>
        /// The overflow is cut from just before the extension so the extension survives. With limit
        /// 255, a 260-character name and a 3-letter extension, 5 characters are removed starting at
        /// index 251. That keeps a 251-character stem plus the 4-character extension, for 255 in
        /// total.
        /// </summary>
        internal string HandleInvalidFilename(string filename, FilenamePattern pattern)
        {
            int charactersToRemove = filename.Length - _lengthValidator.MaximumFilenameLength;
            int extensionLength = 0;
            
            // include the file extension if it exists
            if (pattern.FileExtension != GenerationPattern.Enums.FileExtensionOptions.None)
                extensionLength = pattern.FileExtension.ToString().Length + 1;

            int startRemoveIndex = _lengthValidator.MaximumFilenameLength - extensionLength;
            
            filename = filename.Remove(startRemoveIndex, charactersToRemove);

            return filename;
        }
    }
}
