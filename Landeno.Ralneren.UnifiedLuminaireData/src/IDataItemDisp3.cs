using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x02000019 RID: 25
	[Guid("A17B7CD5-EA67-4ec6-A2A8-2A8833FE8804")]
	public interface IDataItemDisp3 : IDataItemDisp2, IDataItemDisp
	{
		// Token: 0x17000090 RID: 144
		// (get) Token: 0x06000144 RID: 324
		// (set) Token: 0x06000145 RID: 325
		object PositionM3D { get; set; }

		// Token: 0x17000091 RID: 145
		// (get) Token: 0x06000146 RID: 326
		// (set) Token: 0x06000147 RID: 327
		object RotationM3D { get; set; }

		// Token: 0x17000092 RID: 146
		// (get) Token: 0x06000148 RID: 328
		// (set) Token: 0x06000149 RID: 329
		object SizeM3D { get; set; }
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
