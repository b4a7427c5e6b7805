using Landeno.FilepathGenerator.GenerationPattern.Enums;

namespace Landeno.FilepathGenerator.GenerationPattern
{
    /// <summary>
    /// One part of a file name: a static text, or else a value taken from the structure node.
    /// </summary>
    public class PatternFragment
    {
        public string StaticText { get; set; }

        public DynamicPatternOptions? DynamicPatternOption { get; set; }
    }
}
