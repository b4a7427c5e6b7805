/*
 * Extends ILightEmittingObj6 with an ID and count-plus-index read access to available FilterObj
 * entries.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public interface ILightEmittingObj7 : ILightEmittingObj6
    {
        int ID { get; set; }
        int NrAvailableFilter { get; }
        FilterObj get_AvailableFilter(int index);
        IReadOnlyIndexProperty<int, FilterObj> AvailableFilter { get; }

    }

}
