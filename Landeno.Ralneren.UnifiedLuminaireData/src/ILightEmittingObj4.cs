/*
 * Extends ILightEmittingObj3 with a maintenance type, parasitic power, and lamp selection data
 * passed as a count with a pointer or ref.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface ILightEmittingObj4 : ILightEmittingObj3
    {
        int MaintenanceLuminaireType { get; set; }
        double ParasiticPower { get; set; }

        void get_LampSelectionData(out int pnValues, System.IntPtr ppValues);
        void put_LampSelectionData(int nValues, ref LampSelectionData pValues);
        int NrLampSelectionData { get; }
    }

}
