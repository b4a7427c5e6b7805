/*
 * Exposes one field of containers held in a dictionary as an int-indexed property: the parser
 * turns the int into the dictionary key, and the getter or setter delegate reads or writes that
 * field on the found container.
 */
using System;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class DoubleIndexProperty<TContainer, T1, T2> : IIndexProperty<int, T2>
    {
        private readonly IUldDictionary<T1, TContainer> _innerDictionary;
        private readonly Func<TContainer, T2> _getter;
        private readonly Action<TContainer, T2> _setter;
        private readonly Func<T2> _default;
        private readonly Func<int, T1> _parser;

        public DoubleIndexProperty(IUldDictionary<T1, TContainer> dictionary,
            Func<TContainer, T2> getter,
            Action<TContainer, T2> setter,
            Func<T2> @default, Func<int, T1> parser)
        {
            _innerDictionary = dictionary;
            _getter = getter;
            _setter = setter;
            _default = @default;
            _parser = parser;
        }

        public T2 this[int key]
        {
            // A missing key yields the default delegate's result, produced afresh on each read.
            get => _innerDictionary.TryGetValue(_parser(key), out var luminaire) ? _getter(luminaire) : _default();
            set => _setter(_innerDictionary[_parser(key)], value);
        }
    }
}
