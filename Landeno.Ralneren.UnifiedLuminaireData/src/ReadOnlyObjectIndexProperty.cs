/*
 * Read-only indexers with one, two and three keys, each forwarding its keys to a stored getter
 * delegate and returning the result; nothing is cached, so every read reruns the delegate.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class ReadOnlyObjectIndexProperty<T1, T2> : IReadOnlyIndexProperty<T1, T2>
    {
        private readonly Func<T1, T2> _getter;

        /// <summary>
        /// The getter is stored without a null check; a null one fails only on the first read.
        /// </summary>
        public ReadOnlyObjectIndexProperty(Func<T1, T2> getter)
        {
            _getter = getter;
        }

        public T2 this[T1 key] => _getter(key);
    }

    public class ReadOnlyObjectIndexProperty<T1, T2, T3> : IReadOnlyIndexProperty<T1, T2, T3>
    {
        private readonly Func<T1, T2, T3> _getter;

        public ReadOnlyObjectIndexProperty(Func<T1, T2, T3> getter)
        {
            _getter = getter;
        }

        public T3 this[T1 key1, T2 key2] => _getter(key1, key2);
    }

    public class ReadOnlyObjectIndexProperty<T1, T2, T3, T4> : IReadOnlyIndexProperty<T1, T2, T3, T4>
    {
        private readonly Func<T1, T2, T3, T4> _getter;

        public ReadOnlyObjectIndexProperty(Func<T1, T2, T3, T4> getter)
        {
            _getter = getter;
        }

        public T4 this[T1 key1, T2 key2, T3 key3] => _getter(key1, key2, key3);
    }
}
