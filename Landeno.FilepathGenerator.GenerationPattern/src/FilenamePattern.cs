using System.Collections.Generic;
using Landeno.FilepathGenerator.GenerationPattern.Enums;

namespace Landeno.FilepathGenerator.GenerationPattern
{
    /// <summary>
    /// A file name pattern: the fragments in order, the separator put between them and the
    /// file extension.
    /// </summary>
    public class FilenamePattern
    {
        public SeparatorOptions Separator { get; set; }

        public IEnumerable<PatternFragment> PatternOptions { get; set; } = new List<PatternFragment>();

        public FileExtensionOptions FileExtension { get; set; }
    }
}
