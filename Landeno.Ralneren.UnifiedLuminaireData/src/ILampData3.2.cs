/*
 * Repeats every ILampData2 member with identical signatures, so these declarations hide the
 * inherited ones through an ILampData3 reference, while a single implementation can satisfy both.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using M3DToolBox;

    public interface ILampData3 : ILampData2, ILampData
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
        /// The dispatch identifiers match those in ILampData2, so late binding reaches the same
        /// member through either interface.
        /// </summary>
        [DispId(0x11c)]
        object LightEmittingObj { get; }
        [DispId(150)]
        int index { get; set; }
    }
}
