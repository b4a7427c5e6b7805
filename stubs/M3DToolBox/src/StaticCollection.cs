// Stand-in for the 3D toolbox's legacy StaticCollection: a fixed snapshot of a collection's elements.
using System.Collections;

namespace M3DToolBoxLegacy.Impl.Utils
{
    public class StaticCollection : IEnumerable
    {
        private readonly object[] _items;

        public StaticCollection(ICollection collection)
        {
            _items = new object[collection.Count];
            collection.CopyTo(_items, 0);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
