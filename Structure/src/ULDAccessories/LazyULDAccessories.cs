using System;
using System.Collections.Generic;

namespace Structure.ULDAccessories
{
    /// <summary>
    /// Call-backs registered for loading the ULD accessories of articles on demand; DBA clears them with its caches.
    /// </summary>
    public static class LazyULDAccessories
    {
        public static List<Action> CallBacks { get; } = new List<Action>();
    }
}
