/*
 * Subclass of FilterObj with FilterObjClass-typed equality and operators. Comparison and hashing
 * still go through the wrapped UldFilter, and all other behaviour is inherited.
 */
using System;
using LuminaireDataTools.Abstracts;
using M3DToolBoxLegacy.Impl.Exceptions;

// ReSharper disable CheckNamespace
namespace Landeno.Ralneren.UnifiedLuminaireData
// ReSharper restore CheckNamespace
{
    public class FilterObjClass : FilterObj, IEquatable<FilterObjClass>
    {
        public bool Equals(FilterObjClass other)
        {
            if (other is null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return UldFilter.Equals(other.UldFilter);
        }

        /// <summary>
        /// Casts to FilterObj, not FilterObjClass, so the base Equals(FilterObj) runs. A plain
        /// FilterObj wrapping an equal filter therefore also compares equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as FilterObj);
        }

        public override int GetHashCode()
        {
            return UldFilter.GetHashCode();
        }

        public static bool operator ==(FilterObjClass left, FilterObjClass right)
        {
            if (ReferenceEquals(left, right)) {
                return true;
            }
            if (left is null) {
                return false;
            }
            if (right is null) {
                return false;
            }
            return left.Equals(right);
        }

        public static bool operator !=(FilterObjClass left, FilterObjClass right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Chains to the base parameterless constructor, giving a new Filter, default helpers and
        /// no parent.
        /// </summary>
        public FilterObjClass()
        {
        }

        /// <summary>
        /// Passes every argument unchanged to the base constructor, which supplies defaults for
        /// null helpers.
        /// </summary>
        internal FilterObjClass(UnifiedLuminaireDataTools.Abstract.Filter.IFilter filter, IFilterControllerDisp parent,
            IFileHelper fileHelper, IDownloader downloader) : base(filter, parent, fileHelper, downloader)
        {
        }
    }
}
