/*
 * One object serving int-keyed int, double and string indexers that ignore writes and always read
 * 0, 0.0 or an empty string, reachable only through those interfaces.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
	public class VoidedIndexedProperty : IIndexProperty<int, int>, IIndexProperty<int, double>, IIndexProperty<int, string>
	{
		int IIndexProperty<int, int>.this[int key] { get => 0; set { } }
		double IIndexProperty<int, double>.this[int key] { get => 0.0; set { } }
		string IIndexProperty<int, string>.this[int key] { get => string.Empty; set { } }
	}
}
