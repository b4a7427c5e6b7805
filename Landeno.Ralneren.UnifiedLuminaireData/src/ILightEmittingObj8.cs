/*
 * Extends ILightEmittingObj7 with an int-typed absolute photometry setting.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface ILightEmittingObj8 : ILightEmittingObj7
    {
        int IsAbsolutePhotometry { get; set; }
    }

}
