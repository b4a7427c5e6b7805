/*
 * Concrete LightEmittingObj that adds no behaviour: the public constructor allows plain creation,
 * and the internal one passes the ULD object, data item, creator and both calculators unchanged to
 * the base.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The creatable class of LightEmittingObj.
    /// </summary>
    public class LightEmittingObjClass : LightEmittingObj
    {
        public LightEmittingObjClass() { }
        internal LightEmittingObjClass(IUldLightEmittingObject uldLightEmittingObject, IDataItem dataItem, IUldCreator uldCreator, ILeoCalculatorLegacy leoCalculator, IPhotometryCalculatorLegacy photometryCalculator)
            : base(uldLightEmittingObject, dataItem, uldCreator, leoCalculator, photometryCalculator)
        {
        }
    }
}
