using System;

namespace DBStructureComparer
{
    /// <summary>
    /// The outcome of <see cref="DBStructureCompare.Compare"/>; 0 when the structures match.
    /// </summary>
    [Flags]
    public enum CompareResult
    {
        Different = 1
    }
}
