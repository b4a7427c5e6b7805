/*
 * Keeps an ordered list of keys and lazily builds one value per key with the constructor delegate,
 * caching it in a dictionary. GetAt reads the key at a position and returns its cached value or
 * creates one; AddToList and RemoveAt change the list and the dictionary together, and Reload
 * swaps in a new list and drops every cached value. The list is held by reference, so changes the
 * caller makes to it show through the count and positions.
 */
using System;
using System.Collections.Generic;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class ReferenceCache<TKey, TValue> : IReferenceCache<TKey, TValue>
    {
        private readonly Func<TKey, TValue> _ctor;
        private readonly IDictionary<TKey, TValue> _dictionary;
        private IList<TKey> _list;

        public ReferenceCache(Func<TKey, TValue> ctor, IList<TKey> list)
        {
            _dictionary = new Dictionary<TKey, TValue>();
            _ctor = ctor;
            _list = list;
        }

        public void AddToList(TKey key, TValue value)
        {
            _list.Add(key);
            AddOrUpdate(key, value);
        }

        public int GetCount()
        {
            return _list.Count;
        }

        private TValue GetOrCreate(TKey key)
        {
            if (_dictionary.TryGetValue(key, out var value))
            {
                return value;
            }

            var newValue = _ctor(key);
            _dictionary.Add(key, newValue);

            return newValue;
        }

        private void AddOrUpdate(TKey key, TValue value)
        {
            if (!TryAdd(key, value))
            {
                _dictionary[key] = value;
            }
        }

        private bool TryAdd(TKey key, TValue value)
        {
            if (!_dictionary.ContainsKey(key))
            {
                _dictionary.Add(key, value);
                return true;
            }

            return false;
        }


        public void RemoveAt(int index)
        {
            var key = _list[index];
            _list.RemoveAt(index);
            // If the same key appears more than once in the list, removing one entry drops the
            // shared cached value, and the next GetAt on a remaining copy creates it again.
            _dictionary.Remove(key);
        }

        public void Reload(IList<TKey> list)
        {
            _dictionary.Clear();
            _list = list;
        }

        public TValue GetAt(int index)
        {
            var key = _list[index];
            return GetOrCreate(key);
        }
    }
}
