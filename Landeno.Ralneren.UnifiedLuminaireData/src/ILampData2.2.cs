/*
 * Declares a lamp record of plain get/set properties on top of ILampData, plus a get-only, untyped
 * link to its light emitting object.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public interface ILampData2 : ILampData
    {
        string Name { get; set; }
        int NoLamps { get; set; }
        double TotalFlux { get; set; }
        double CorrectionFactor { get; set; }
        string Color { get; set; }
        double TotalLoad { get; set; }
        double LampLoad { get; set; }
        int ColorIndex { get; set; }
        int Dimmable { get; set; }
        /// <summary>
        /// DispId fixes the COM dispatch identifier; late-bound callers address the member by that
        /// number, so changing it breaks them.
        /// </summary>
        [DispId(0x11c)]
        object LightEmittingObj { get; }
        [DispId(150)]
        int index { get; set; }
    }
}
