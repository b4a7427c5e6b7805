using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Two wrappers around the same ULD photometric object compare equal under the typed Equals.
    /// </summary>
    public class PhotometricObjClass : PhotometricObj, System.IEquatable<PhotometricObjClass>
    {
        public bool Equals(PhotometricObjClass other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return System.Object.Equals(UldPhotometricObject, other.UldPhotometricObject);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            return obj is PhotometricObj other && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return UldPhotometricObject?.GetHashCode() ?? 0;
        }

        public static bool operator ==(PhotometricObjClass left, PhotometricObjClass right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (left is null)
                return false;

            if (right is null)
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(PhotometricObjClass left, PhotometricObjClass right)
            => (!(left == right));

        public PhotometricObjClass() { }
        internal PhotometricObjClass(IUldPhotometricObject uldPhotometricObject, ILightEmittingObj lightEmittingObj, IUldCreator uldCreator, IPhotometryCalculatorLegacy calculator)
            : base(uldPhotometricObject, lightEmittingObj, uldCreator, calculator)
        {
        }
    }
}
