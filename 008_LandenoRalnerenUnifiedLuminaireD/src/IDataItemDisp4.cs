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
	}
}
