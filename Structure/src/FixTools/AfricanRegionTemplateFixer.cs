using System.Collections.Generic;

namespace Structure.FixTools
{
    /// <summary>
    /// Adds the African region template with its countries.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class AfricanRegionTemplateFixer : IIssueFixer
    {
        public AfricanRegionTemplateFixer(List<ErrorItem> errors)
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
