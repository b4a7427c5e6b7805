/*
 * Concrete dictionaries for the common interfaces: a plain keyed dictionary, per-language
 * containers that create a missing entry on read, and a spectrum whose arrays start out empty.
 */
using System;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    public class UldDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IUldDictionary<TKey, TValue>
    {
    }

    /// <summary>
    /// Containers per language id; reading a missing language creates its container.
    /// </summary>
    public class TextContainer<T, TImpl> : Dictionary<int, T>, ITextContainer<T> where TImpl : T, new()
    {
        public new T this[int key]
        {
            get
            {
                if (!TryGetValue(key, out var container))
                {
                    // The new() constraint on TImpl lets the getter build the container, and
                    // adding it means later reads get the same instance.
                    container = new TImpl();
                    Add(key, container);
                }
                return container;
            }
            set => base[key] = value;
        }

        /// <summary>
        /// The exact id is tried first, then the id masked to its low ten bits, e.g. 0x0809 falls
        /// back to 0x0009; neither lookup adds an entry.
        /// </summary>
        public bool TryGetContainerOrFallback(short languageId, out T container)
        {
            return TryGetValue(languageId, out container) || TryGetValue(languageId & 0x3FF, out container);
        }
    }

    public class SpectrumData : ISpectrumData
    {
        /// <summary>
        /// Empty arrays rather than null, so callers can read Length without a null check.
        /// </summary>
        public int[] WaveLengths { get; set; } = Array.Empty<int>();
        public double[] Intensities { get; set; } = Array.Empty<double>();
    }
}
