/*
 * Wraps a read-write indexer; TKey is contravariant, while TValue stays invariant because it is
 * both read and written.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData;
public interface IIndexProperty<in TKey, TValue>
{
  TValue this[TKey key]
  {
    get;
    set;
  }
}
