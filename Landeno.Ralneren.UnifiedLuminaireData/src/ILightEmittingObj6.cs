/*
 * Extends ILightEmittingObj5 with standby and charging power values as doubles.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface ILightEmittingObj6 : ILightEmittingObj5
    {
        double StandbyPower { get; set; }
        double ChargingPower { get; set; }
    }

}
