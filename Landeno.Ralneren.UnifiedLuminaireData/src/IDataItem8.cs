/*
 * Extends the data-item interface chain, redeclaring three inherited members with new so calls
 * through this interface bind here.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000009 RID: 9
	public interface IDataItem8 : IDataItem7, IDataItem6, IDataItem5, IDataItem4, IDataItem3, IDataItem2, IDataItem
	{
		new IProduct Product { get; set; }
		new IReadOnlyIndexProperty<int, IDataItem> DataItem { get; }
		new void AddDataItem(object pNewItem);
	}
}
