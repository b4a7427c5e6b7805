using System.Collections.Generic;

namespace Structure.FixTools
{
    /// <summary>
    /// Writes the Chinese (language 2052) texts of the structure.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class ChineseTranslationFixer : IIssueFixer
    {
        public ChineseTranslationFixer(List<ErrorItem> errors)
        {
        }

        public void FixIssue(string pathToDatabaseToUpdate)
        {
        }

        public bool UpdateRequired()
        {
            return false;
        }
    }
}
