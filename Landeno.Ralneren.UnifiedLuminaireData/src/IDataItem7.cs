namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000008 RID: 8
	public interface IDataItem7 : IDataItem6, IDataItem5, IDataItem4, IDataItem3, IDataItem2, IDataItem
	{
		// Token: 0x060000BF RID: 191
		IDataItem get_DataItem(int index);

		// Token: 0x1700003B RID: 59
		// (get) Token: 0x060000C0 RID: 192
		IReadOnlyIndexProperty<int, IDataItem> DataItem { get; }

		// Token: 0x1700003C RID: 60
		// (get) Token: 0x060000C1 RID: 193
		int NrDataItems { get; }

		// Token: 0x060000C2 RID: 194
		void AddDataItem(object pNewItem);

		// Token: 0x060000C3 RID: 195
		void RemoveDataItem(int index);

		// Token: 0x1700003D RID: 61
		// (get) Token: 0x060000C4 RID: 196
		int IsProductChild { get; }

		// Token: 0x1700003E RID: 62
		// (get) Token: 0x060000C5 RID: 197
		int IsDataItemChild { get; }

		// Token: 0x1700003F RID: 63
		// (get) Token: 0x060000C6 RID: 198
		// (set) Token: 0x060000C7 RID: 199
		IDataItem DataItemParent { get; set; }

		// Token: 0x17000040 RID: 64
		// (get) Token: 0x060000C8 RID: 200
		string NestingIdentifier { get; }

		// Token: 0x17000041 RID: 65
		// (get) Token: 0x060000C9 RID: 201
		tagVec3D AbsolutePositionM3D { get; }

		// Token: 0x17000042 RID: 66
		// (get) Token: 0x060000CA RID: 202
		// (set) Token: 0x060000CB RID: 203
		tagJointRotationOrder RotationOrder { get; set; }

		// Token: 0x060000CC RID: 204
		void UseAdvancedJointMode(ref int pVal);

		// Token: 0x060000CD RID: 205
		void SetAdvancedJointMode();
		new IProduct Product { get; set; }
	}
}
