/*
 * Defines read-only indexers over one, two or three keys, with contravariant keys and a covariant
 * value, so IReadOnlyIndexProperty<int, byte[]> converts to IReadOnlyIndexProperty<int, object>.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface IReadOnlyIndexProperty<in TKey, out TValue>
    {
        TValue this[TKey key] { get; }
    }

    public interface IReadOnlyIndexProperty<in TKey1, in TKey2, out TValue>
    {
        TValue this[TKey1 key1, TKey2 key2] { get; }
    }

    public interface IReadOnlyIndexProperty<in TKey1, in TKey2, in TKey3, out TValue>
    {
        TValue this[TKey1 key1, TKey2 key2, TKey3 key3] { get; }
    }
}
