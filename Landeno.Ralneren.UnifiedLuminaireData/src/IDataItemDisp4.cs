/*
 * Declares an interface with a fixed Guid for COM interop that adds a read-only Model3DFilename
 * and uses new to redeclare inherited position, rotation, size, product and light-emitting-object
 * members.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
	// Token: 0x0200001A RID: 26
	[Guid("8725F068-4E5D-41E7-BD2C-2933F7951BDA")]
	public interface IDataItemDisp4 : IDataItemDisp3, IDataItemDisp2, IDataItemDisp
	{
		// Token: 0x17000093 RID: 147
		// (get) Token: 0x0600014A RID: 330
		string Model3DFilename { get; }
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
		/// <summary>
		/// The M3D trio from IDataItemDisp3 is hidden again too, so calls through this interface
		/// bind to these declarations.
		/// </summary>
		new object PositionM3D { get; set; }
		new object RotationM3D { get; set; }
		new object SizeM3D { get; set; }
	}
}
