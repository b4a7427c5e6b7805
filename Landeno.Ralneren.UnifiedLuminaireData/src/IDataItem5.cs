using Landeno.Ralneren.M3DToolBox;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000006 RID: 6
	public interface IDataItem5 : IDataItem4, IDataItem3, IDataItem2, IDataItem
	{
		// Token: 0x17000037 RID: 55
		// (get) Token: 0x060000B5 RID: 181
		// (set) Token: 0x060000B6 RID: 182
		Landeno.Ralneren.M3DToolBox.tagAxisRotateParameters XAxisRotateParams { get; set; }

		// Token: 0x17000038 RID: 56
		// (get) Token: 0x060000B7 RID: 183
		// (set) Token: 0x060000B8 RID: 184
		Landeno.Ralneren.M3DToolBox.tagAxisRotateParameters YAxisRotateParams { get; set; }

		// Token: 0x17000039 RID: 57
		// (get) Token: 0x060000B9 RID: 185
		// (set) Token: 0x060000BA RID: 186
		Landeno.Ralneren.M3DToolBox.tagAxisRotateParameters ZAxisRotateParams { get; set; }

		// Token: 0x1700003A RID: 58
		// (get) Token: 0x060000BB RID: 187
		// (set) Token: 0x060000BC RID: 188
		string M3DName { get; set; }
		new IProduct Product { get; set; }
	}
}
