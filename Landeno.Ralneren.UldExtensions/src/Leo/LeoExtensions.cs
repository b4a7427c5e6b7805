using System.Collections.Generic;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.Leo
{
    /// <summary>
    /// Extension methods for leo objects
    /// </summary>
    public static class LeoExtensions
    {
        /// <summary>
        /// Get light emitting objects
        /// </summary>
        /// <param name="dataItem"><cref>IDataItemDisp8</cref> item</param>
        /// <param name="includeEmergencyLeos">True if emergency leos should be included, otherwise false</param>
        public static IEnumerable<ILightEmittingObjDisp8> GetLeos(this IDataItemDisp8 dataItem, bool includeEmergencyLeos = true)
        {
            for (var i = 0; i < dataItem.NrLightEmittingObj; i++)
            {
                yield return (ILightEmittingObjDisp8)dataItem.LightEmittingObj[i];
            }

            // Regular LEOs are always yielded first. Emergency ones are appended only when
            // requested.
            if (!includeEmergencyLeos)
            {
                yield break; 
            }

            for (var i = 0; i < dataItem.NrEmergencyLightEmittingObj; i++)
            {
                yield return (ILightEmittingObjDisp8)dataItem.EmergencyLightEmittingObj[i];
            }
        }
    }
}
