using System.Collections.Generic;

namespace Structure.FixTools
{
    /// <summary>
    /// Assigns the countries to their regions.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class CountryToRegionAssignmentFixer : IIssueFixer
    {
        public CountryToRegionAssignmentFixer(List<ErrorItem> errors)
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
