/*
 * Adapts delegate pairs into one- and two-key indexers: each read calls the getter and each write
 * calls the setter, and neither class stores data of its own.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class DefaultIndexedProperty<T1, T2, T3> : IIndexProperty<T1, T2, T3>
    {
        private readonly Func<T1, T2, T3> _getter;
        private readonly Action<T1, T2, T3> _setter;

        /// <summary>
        /// Delegates are stored unchecked, so a null getter or setter fails with a
        /// NullReferenceException only when that side of the indexer is used.
        /// </summary>
        public DefaultIndexedProperty(Func<T1, T2, T3> getter, Action<T1, T2, T3> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public T3 this[T1 key1, T2 key2]
        {
            get => _getter(key1, key2);
            set => _setter(key1, key2, value);
        }
    }

    public class DefaultIndexedProperty<T1, T2> : IIndexProperty<T1, T2>
    {
        private readonly Func<T1, T2> _getter;
        private readonly Action<T1, T2> _setter;

        public DefaultIndexedProperty(Func<T1, T2> getter, Action<T1, T2> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public T2 this[T1 key1]
        {
            get => _getter(key1);
            set => _setter(key1, value);
        }
    }
}
