using System.Collections.Generic;

namespace UnifiedLuminaireDataTools.Abstract.Common
{
    /// <summary>
    /// Texts per language id. Reading the indexer of a missing language creates its container.
    /// </summary>
    public interface ITextContainer<T> : IDictionary<int, T>
    {
        /// <summary>
        /// The container of the language id, else the one of its primary language (the low ten bits,
        /// e.g. 0x0407 falls back to 0x0007); false when neither exists.
        /// </summary>
        bool TryGetContainerOrFallback(short languageId, out T container);
    }

    public interface IUldDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
    }

    /// <summary>
    /// A spectrum: wavelengths in nm and their intensities, index by index.
    /// </summary>
    public interface ISpectrumData
    {
        int[] WaveLengths { get; set; }
        double[] Intensities { get; set; }
    }
}
