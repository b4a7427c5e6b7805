using Landeno.Ralneren.M3DToolBox;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000007 RID: 7
	public interface IDataItem6 : IDataItem5, IDataItem4, IDataItem3, IDataItem2, IDataItem
	{
		// Token: 0x060000BD RID: 189
		void LoadModel3DFromSafearray(ref object pVar);

		// Token: 0x060000BE RID: 190
		void LoadModel3DFromSafearray(object pVar);
		new IProduct Product { get; set; }
	}
}
