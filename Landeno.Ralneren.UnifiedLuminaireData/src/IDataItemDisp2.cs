using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000018 RID: 24
	[Guid("c953cdfe-9a00-4933-ae0a-9ca737337a7c")]
	public interface IDataItemDisp2 : IDataItemDisp
	{
		// Token: 0x06000136 RID: 310
		string get_OrderNo(short langid);

		// Token: 0x06000137 RID: 311
		void set_OrderNo(short langid, string pVal);

		// Token: 0x1700008B RID: 139
		// (get) Token: 0x06000138 RID: 312
		IIndexProperty<short, string> OrderNo { get; }

		// Token: 0x06000139 RID: 313
		string get_AdvertisementText(short langid);

		// Token: 0x0600013A RID: 314
		void set_AdvertisementText(short langid, string pVal);

		// Token: 0x1700008C RID: 140
		// (get) Token: 0x0600013B RID: 315
		IIndexProperty<short, string> AdvertisementText { get; }

		// Token: 0x1700008D RID: 141
		// (get) Token: 0x0600013C RID: 316
		// (set) Token: 0x0600013D RID: 317
		int Rotatable { get; set; }

		// Token: 0x1700008E RID: 142
		// (get) Token: 0x0600013E RID: 318
		// (set) Token: 0x0600013F RID: 319
		int IncludedInMeasurement { get; set; }

		// Token: 0x1700008F RID: 143
		// (get) Token: 0x06000140 RID: 320
		object AvailableLanguages { get; }

		// Token: 0x06000141 RID: 321
		void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);

		// Token: 0x06000142 RID: 322
		void RemoveUserProperty(string bstrName, short langid);

		// Token: 0x06000143 RID: 323
		void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);
		new object Position { get; set; }
		new object Rotation { get; set; }
		new object Size { get; set; }
		new object Product { get; }
		new object get_LightEmittingObj(int index);
		new IReadOnlyIndexProperty<int, object> LightEmittingObj { get; }
		new object get_EmergencyLightEmittingObj(int index);
		new IReadOnlyIndexProperty<int, object> EmergencyLightEmittingObj { get; }
		new void AddLightEmittingObj(object pNewVal);
		new void AddEmergencyLightEmittingObj(object pNewVal);
	}
}
