using System;

namespace Structure
{
    /// <summary>
    /// A country node.
    /// </summary>
    [Serializable]
    public class Country : BasicObject
    {
    }
}
