using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000017 RID: 23
	[Guid("4FC461C3-85BF-48CD-8969-BCA33E9CEAAC")]
	public interface IDataItemDisp
	{
		// Token: 0x1700007A RID: 122
		// (get) Token: 0x06000108 RID: 264
		// (set) Token: 0x06000109 RID: 265
		int Shape3D { get; set; }

		// Token: 0x1700007B RID: 123
		// (get) Token: 0x0600010A RID: 266
		// (set) Token: 0x0600010B RID: 267
		int Type { get; set; }

		// Token: 0x1700007C RID: 124
		// (get) Token: 0x0600010C RID: 268
		// (set) Token: 0x0600010D RID: 269
		object Position { get; set; }

		// Token: 0x1700007D RID: 125
		// (get) Token: 0x0600010E RID: 270
		// (set) Token: 0x0600010F RID: 271
		object Rotation { get; set; }

		// Token: 0x1700007E RID: 126
		// (get) Token: 0x06000110 RID: 272
		// (set) Token: 0x06000111 RID: 273
		object Size { get; set; }

		// Token: 0x1700007F RID: 127
		// (get) Token: 0x06000112 RID: 274
		// (set) Token: 0x06000113 RID: 275
		int Color { get; set; }

		// Token: 0x06000114 RID: 276
		string get_ArticleNo(short langid);

		// Token: 0x06000115 RID: 277
		void set_ArticleNo(short langid, string pVal);

		// Token: 0x17000080 RID: 128
		// (get) Token: 0x06000116 RID: 278
		IIndexProperty<short, string> ArticleNo { get; }

		// Token: 0x06000117 RID: 279
		string get_ArticleName(short langid);

		// Token: 0x06000118 RID: 280
		void set_ArticleName(short langid, string pVal);

		// Token: 0x17000081 RID: 129
		// (get) Token: 0x06000119 RID: 281
		IIndexProperty<short, string> ArticleName { get; }

		// Token: 0x17000082 RID: 130
		// (get) Token: 0x0600011A RID: 282
		// (set) Token: 0x0600011B RID: 283
		int ArticleID { get; set; }

		// Token: 0x17000083 RID: 131
		// (get) Token: 0x0600011C RID: 284
		// (set) Token: 0x0600011D RID: 285
		string Manufacturer { get; set; }

		// Token: 0x0600011E RID: 286
		string get_Description(short langid);

		// Token: 0x0600011F RID: 287
		void set_Description(short langid, string pVal);

		// Token: 0x17000084 RID: 132
		// (get) Token: 0x06000120 RID: 288
		IIndexProperty<short, string> Description { get; }

		// Token: 0x17000085 RID: 133
		// (get) Token: 0x06000121 RID: 289
		int NrLightEmittingObj { get; }

		// Token: 0x06000122 RID: 290
		object get_LightEmittingObj(int index);

		// Token: 0x17000086 RID: 134
		// (get) Token: 0x06000123 RID: 291
		IReadOnlyIndexProperty<int, object> LightEmittingObj { get; }

		// Token: 0x17000087 RID: 135
		// (get) Token: 0x06000124 RID: 292
		int NrEmergencyLightEmittingObj { get; }

		// Token: 0x06000125 RID: 293
		object get_EmergencyLightEmittingObj(int index);

		// Token: 0x17000088 RID: 136
		// (get) Token: 0x06000126 RID: 294
		IReadOnlyIndexProperty<int, object> EmergencyLightEmittingObj { get; }

		// Token: 0x06000127 RID: 295
		void AddLightEmittingObj(object pNewVal);

		// Token: 0x06000128 RID: 296
		void AddEmergencyLightEmittingObj(object pNewVal);

		// Token: 0x06000129 RID: 297
		void LoadFile(string bstrFilename);

		// Token: 0x0600012A RID: 298
		void RemoveLightEmittingObj(int index);

		// Token: 0x0600012B RID: 299
		void RemoveEmergencyLightEmittingObj(int index);

		// Token: 0x0600012C RID: 300
		void LoadModel3D(string bstrFilename);

		// Token: 0x0600012D RID: 301
		void SaveModel3D(string bstrFilename);

		// Token: 0x0600012E RID: 302
		int HasModel3D();

		// Token: 0x17000089 RID: 137
		// (get) Token: 0x0600012F RID: 303
		object Product { get; }

		// Token: 0x1700008A RID: 138
		// (get) Token: 0x06000130 RID: 304
		// (set) Token: 0x06000131 RID: 305
		int index { get; set; }

		// Token: 0x06000132 RID: 306
		object ExportXML(object pXMLDoc, object pNodeParent);

		// Token: 0x06000133 RID: 307
		void ImportXML(object pNode);

		// Token: 0x06000134 RID: 308
		void SaveXMLFile(string bstrFilename);

		// Token: 0x06000135 RID: 309
		void LoadXMLFile(string bstrFilename);
	}
}
