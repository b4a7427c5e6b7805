using System;
using System.Collections;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    /// <summary>
    /// A dictionary that keeps its keys in the order they were added.
    /// </summary>
    public class UldDictionary<TKey, TValue> : IUldDictionary<TKey, TValue>
    {
        private readonly List<TKey> _keys = new List<TKey>();
        private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();

        public virtual TValue this[TKey key]
        {
            get => _values[key];
            set
            {
                if (!_values.ContainsKey(key)) _keys.Add(key);
                _values[key] = value;
            }
        }

        public ICollection<TKey> Keys => _keys.AsReadOnly();
        public ICollection<TValue> Values => _keys.ConvertAll(k => _values[k]).AsReadOnly();
        public int Count => _keys.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            _values.Add(key, value);
            _keys.Add(key);
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item) =>
            _values.TryGetValue(item.Key, out var v) && EqualityComparer<TValue>.Default.Equals(v, item.Value);

        public bool ContainsKey(TKey key) => _values.ContainsKey(key);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            foreach (var pair in this) array[arrayIndex++] = pair;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var key in _keys) yield return new KeyValuePair<TKey, TValue>(key, _values[key]);
        }

        public bool Remove(TKey key) => _values.Remove(key) && _keys.Remove(key);

        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public bool TryGetValue(TKey key, out TValue value) => _values.TryGetValue(key, out value);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Containers per language id; reading a missing language creates its container.
    /// </summary>
    public class TextContainer<T, TImpl> : UldDictionary<int, T>, ITextContainer<T> where TImpl : T, new()
    {
        public override T this[int key]
        {
            get
            {
                if (!TryGetValue(key, out var container))
                {
                    container = new TImpl();
                    Add(key, container);
                }
                return container;
            }
            set => base[key] = value;
        }

        public bool TryGetContainerOrFallback(short languageId, out T container)
        {
            return TryGetValue(languageId, out container) || TryGetValue(languageId & 0x3FF, out container);
        }
    }

    public class SpectrumData : ISpectrumData
    {
        public int[] WaveLengths { get; set; } = Array.Empty<int>();
        public double[] Intensities { get; set; } = Array.Empty<double>();
    }
}
