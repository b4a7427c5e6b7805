using System.Text.RegularExpressions;

namespace Landeno.FilepathGenerator.GenerationPattern
{
    /// <summary>
    /// Characters that are not allowed in a file name: &lt; &gt; : " / \ | ? * and the control
    /// characters.
    /// </summary>
    public class InvalidFilenameCharacters
    {
        public Regex IllegalInFileName { get; } = new Regex("[<>:\"/\\\\|?*\\x00-\\x1F]");
    }
}
