using System.Collections.Generic;

namespace Structure.FixTools
{
    /// <summary>
    /// Fixes the LUMsearch attribute Dimmable 1..10V.
    /// What it writes is not in the code base, so it is never due and writes nothing.
    /// </summary>
    internal class Dimmable1_10LSFixer : IIssueFixer
    {
        public Dimmable1_10LSFixer(List<ErrorItem> errors)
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
