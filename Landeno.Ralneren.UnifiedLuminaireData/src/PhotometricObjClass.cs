/*
 * Concrete PhotometricObj that adds no behaviour: the public constructor allows plain creation,
 * and the internal one passes the ULD object, owner, creator and calculator unchanged to the base.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The creatable class of PhotometricObj.
    /// </summary>
    public class PhotometricObjClass : PhotometricObj
    {
        public PhotometricObjClass() { }
        internal PhotometricObjClass(IUldPhotometricObject uldPhotometricObject, ILightEmittingObj lightEmittingObj, IUldCreator uldCreator, IPhotometryCalculatorLegacy calculator)
            : base(uldPhotometricObject, lightEmittingObj, uldCreator, calculator)
        {
        }
    }
}
