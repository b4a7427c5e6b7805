namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Access to a cache with a set of persistent references.
    /// </summary>
    /// <typeparam name="TKey">Type of the references.</typeparam>
    /// <typeparam name="TValue">Type of the cache entries.</typeparam>
    public interface IReferenceCache<TKey, TValue>
    {
        /// <summary>
        /// Adds an entry to the reference cache.
        /// </summary>
        /// <param name="key">Reference.</param>
        /// <param name="value">Entry.</param>
        void AddToList(TKey key, TValue value);

        /// <returns>The number of entries.</returns>
        int GetCount();

        /// <summary>
        /// Removes a entry from the cache.
        /// </summary>
        /// <param name="index">Index.</param>
        void RemoveAt(int index);

        /// <summary>
        /// Reloads the given reference.
        /// </summary>
        /// <param name="list">Reference.</param>
        void Reload(System.Collections.Generic.IList<TKey> list);

        /// <summary>
        /// Gets an entry from a reference.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>Entry.</returns>
        TValue GetAt(int index);
    }
}
