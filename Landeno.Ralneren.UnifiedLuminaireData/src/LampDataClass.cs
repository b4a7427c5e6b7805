/*
 * Concrete LampData that adds no behaviour: the public constructor allows plain creation, and the
 * internal one passes the ULD lamp data, owners and helpers unchanged to the base.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LampData;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// The creatable class of LampData.
    /// </summary>
    public class LampDataClass : LampData
    {
        public LampDataClass() { }
        internal LampDataClass(IUldLampData uldLampData, ILightEmittingObj lightEmittingObj, IPhotometricObj photometricObj, IFileHelper fileHelper, IDownloader downloader)
            : base(uldLampData, lightEmittingObj, photometricObj, fileHelper, downloader)
        {
        }
    }
}
