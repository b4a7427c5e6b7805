using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Two wrappers around the same ULD light-emitting object compare equal under the typed Equals.
    /// </summary>
    public class LightEmittingObjClass : LightEmittingObj, System.IEquatable<LightEmittingObjClass>
    {
        public bool Equals(LightEmittingObjClass other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return System.Object.Equals(UldLightEmittingObject, other.UldLightEmittingObject);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            return obj is LightEmittingObj other && base.Equals(other);
        }

        public override int GetHashCode()
        {
            return UldLightEmittingObject?.GetHashCode() ?? 0;
        }

        public static bool operator ==(LightEmittingObjClass left, LightEmittingObjClass right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (left is null)
                return false;

            if (right is null)
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(LightEmittingObjClass left, LightEmittingObjClass right)
            => (!(left == right));

        public LightEmittingObjClass() { }
        internal LightEmittingObjClass(IUldLightEmittingObject uldLightEmittingObject, IDataItem dataItem, IUldCreator uldCreator, ILeoCalculatorLegacy leoCalculator, IPhotometryCalculatorLegacy photometryCalculator)
            : base(uldLightEmittingObject, dataItem, uldCreator, leoCalculator, photometryCalculator)
        {
        }
    }
}
