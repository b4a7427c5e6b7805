/*
 * Extends ILightEmittingObj4 with two int-typed lamp override and update settings.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface ILightEmittingObj5 : ILightEmittingObj4
    {
        int LampCanOverridePhotometry { get; set; }
        int LampUpdateFlags { get; set; }
    }

}
