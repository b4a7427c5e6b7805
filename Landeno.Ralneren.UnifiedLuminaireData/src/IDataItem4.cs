using System;
using System.Runtime.InteropServices.ComTypes;
using Landeno.Ralneren.M3DToolBox;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000005 RID: 5
	public interface IDataItem4 : IDataItem3, IDataItem2, IDataItem
	{
		// Token: 0x17000020 RID: 32
		// (get) Token: 0x0600006D RID: 109
		// (set) Token: 0x0600006E RID: 110
		int Shape3D { get; set; }

		// Token: 0x17000021 RID: 33
		// (get) Token: 0x0600006F RID: 111
		// (set) Token: 0x06000070 RID: 112
		int Type { get; set; }

		// Token: 0x06000071 RID: 113
		tagVec3D get_Position();

		// Token: 0x06000072 RID: 114
		void set_Position(ref tagVec3D newVal);

		// Token: 0x06000073 RID: 115
		void set_Position(tagVec3D newVal);

		// Token: 0x06000074 RID: 116
		tagVec3D get_Rotation();

		// Token: 0x06000075 RID: 117
		void set_Rotation(ref tagVec3D newVal);

		// Token: 0x06000076 RID: 118
		void set_Rotation(tagVec3D newVal);

		// Token: 0x06000077 RID: 119
		tagVec3D get_Size();

		// Token: 0x06000078 RID: 120
		void set_Size(ref tagVec3D newVal);

		// Token: 0x06000079 RID: 121
		void set_Size(tagVec3D newVal);

		// Token: 0x17000022 RID: 34
		// (get) Token: 0x0600007A RID: 122
		// (set) Token: 0x0600007B RID: 123
		int Color { get; set; }

		// Token: 0x0600007C RID: 124
		string get_ArticleNo(short langid);

		// Token: 0x0600007D RID: 125
		void set_ArticleNo(short langid, string pVal);

		// Token: 0x17000023 RID: 35
		// (get) Token: 0x0600007E RID: 126
		IIndexProperty<short, string> ArticleNo { get; }

		// Token: 0x0600007F RID: 127
		string get_ArticleName(short langid);

		// Token: 0x06000080 RID: 128
		void set_ArticleName(short langid, string pVal);

		// Token: 0x17000024 RID: 36
		// (get) Token: 0x06000081 RID: 129
		IIndexProperty<short, string> ArticleName { get; }

		// Token: 0x17000025 RID: 37
		// (get) Token: 0x06000082 RID: 130
		// (set) Token: 0x06000083 RID: 131
		int ArticleID { get; set; }

		// Token: 0x17000026 RID: 38
		// (get) Token: 0x06000084 RID: 132
		// (set) Token: 0x06000085 RID: 133
		string Manufacturer { get; set; }

		// Token: 0x06000086 RID: 134
		string get_Description(short langid);

		// Token: 0x06000087 RID: 135
		void set_Description(short langid, string pVal);

		// Token: 0x17000027 RID: 39
		// (get) Token: 0x06000088 RID: 136
		IIndexProperty<short, string> Description { get; }

		// Token: 0x17000028 RID: 40
		// (get) Token: 0x06000089 RID: 137
		int NrLightEmittingObj { get; }

		// Token: 0x0600008A RID: 138
		ILightEmittingObj get_LightEmittingObj(int index);

		// Token: 0x17000029 RID: 41
		// (get) Token: 0x0600008B RID: 139
		IReadOnlyIndexProperty<int, ILightEmittingObj> LightEmittingObj { get; }

		// Token: 0x1700002A RID: 42
		// (get) Token: 0x0600008C RID: 140
		int NrEmergencyLightEmittingObj { get; }

		// Token: 0x0600008D RID: 141
		ILightEmittingObj get_EmergencyLightEmittingObj(int index);

		// Token: 0x1700002B RID: 43
		// (get) Token: 0x0600008E RID: 142
		IReadOnlyIndexProperty<int, ILightEmittingObj> EmergencyLightEmittingObj { get; }

		// Token: 0x0600008F RID: 143
		void AddLightEmittingObj(ILightEmittingObj pNewVal);

		// Token: 0x06000090 RID: 144
		void AddEmergencyLightEmittingObj(ILightEmittingObj pNewVal);

		// Token: 0x06000091 RID: 145
		void LoadFile(string bstrFilename);

		// Token: 0x06000092 RID: 146
		void RemoveLightEmittingObj(int index);

		// Token: 0x06000093 RID: 147
		void RemoveEmergencyLightEmittingObj(int index);

		// Token: 0x06000094 RID: 148
		void LoadModel3D(string bstrFilename);

		// Token: 0x06000095 RID: 149
		void SaveModel3D(string bstrFilename);

		// Token: 0x06000096 RID: 150
		void SaveModel3DToStream(IStream pStream);

		// Token: 0x06000097 RID: 151
		int HasModel3D();

		// Token: 0x1700002C RID: 44
		// (get) Token: 0x06000098 RID: 152
		// (set) Token: 0x06000099 RID: 153
		IProduct Product { get; set; }

		// Token: 0x1700002D RID: 45
		// (get) Token: 0x0600009A RID: 154
		// (set) Token: 0x0600009B RID: 155
		int index { get; set; }

		// Token: 0x0600009C RID: 156
		object ExportXML(object pXMLDoc, object pNodeParent);

		// Token: 0x0600009D RID: 157
		void ImportXML(object pNode);

		// Token: 0x0600009E RID: 158
		void SaveXMLFile(string bstrFilename);

		// Token: 0x0600009F RID: 159
		void LoadXMLFile(string bstrFilename);

		// Token: 0x060000A0 RID: 160
		string get_OrderNo(short langid);

		// Token: 0x060000A1 RID: 161
		void set_OrderNo(short langid, string pVal);

		// Token: 0x1700002E RID: 46
		// (get) Token: 0x060000A2 RID: 162
		IIndexProperty<short, string> OrderNo { get; }

		// Token: 0x060000A3 RID: 163
		string get_AdvertisementText(short langid);

		// Token: 0x060000A4 RID: 164
		void set_AdvertisementText(short langid, string pVal);

		// Token: 0x1700002F RID: 47
		// (get) Token: 0x060000A5 RID: 165
		IIndexProperty<short, string> AdvertisementText { get; }

		// Token: 0x17000030 RID: 48
		// (get) Token: 0x060000A6 RID: 166
		// (set) Token: 0x060000A7 RID: 167
		int Rotatable { get; set; }

		// Token: 0x17000031 RID: 49
		// (get) Token: 0x060000A8 RID: 168
		// (set) Token: 0x060000A9 RID: 169
		int IncludedInMeasurement { get; set; }

		// Token: 0x17000032 RID: 50
		// (get) Token: 0x060000AA RID: 170
		object AvailableLanguages { get; }

		// Token: 0x060000AB RID: 171
		void AddUserProperty(string bstrName, short langid, string bstrDisplayName, string bstrValue);

		// Token: 0x060000AC RID: 172
		void RemoveUserProperty(string bstrName, short langid);

		// Token: 0x060000AD RID: 173
		void GetUserProperty(string bstrName, short langid, out string pDisplayName, out string pValue);

		// Token: 0x17000033 RID: 51
		// (get) Token: 0x060000AE RID: 174
		// (set) Token: 0x060000AF RID: 175
		tagVec3D PositionM3D { get; set; }

		// Token: 0x17000034 RID: 52
		// (get) Token: 0x060000B0 RID: 176
		// (set) Token: 0x060000B1 RID: 177
		tagVec3D RotationM3D { get; set; }

		// Token: 0x17000035 RID: 53
		// (get) Token: 0x060000B2 RID: 178
		// (set) Token: 0x060000B3 RID: 179
		tagVec3D SizeM3D { get; set; }

		// Token: 0x17000036 RID: 54
		// (get) Token: 0x060000B4 RID: 180
		string Model3DFilename { get; }
	}
}
