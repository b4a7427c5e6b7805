using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LampData;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Two wrappers around the same ULD lamp data compare equal under the typed Equals.
    /// </summary>
    public class LampDataClass : LampData, System.IEquatable<LampDataClass>
    {
        public bool Equals(LampDataClass other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return System.Object.Equals(UldLampData, other.UldLampData);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            return obj is LampData other && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return UldLampData?.GetHashCode() ?? 0;
        }

        public static bool operator ==(LampDataClass left, LampDataClass right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (left is null)
                return false;

            if (right is null)
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(LampDataClass left, LampDataClass right)
            => (!(left == right));

        public LampDataClass() { }
        internal LampDataClass(IUldLampData uldLampData, ILightEmittingObj lightEmittingObj, IPhotometricObj photometricObj, IFileHelper fileHelper, IDownloader downloader)
            : base(uldLampData, lightEmittingObj, photometricObj, fileHelper, downloader)
        {
        }
    }
}
