using System;

namespace Structure.LumSearchDataAccess.DataStructure
{
    /// <summary>
    /// Value of a range attribute.
    /// </summary>
    [Serializable]
    public struct RangeValue
    {
        public double Min { get; set; }

        public double Max { get; set; }
    }
}
