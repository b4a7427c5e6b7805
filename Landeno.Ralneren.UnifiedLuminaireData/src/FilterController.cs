/*
 * Exposes a product's ULD filters and filter relations to COM callers as FilterObj and
 * FilterRelationObj wrappers. Each list is held in a cache built over the ULD controller's own
 * list, with a factory that wraps an item and points it back to this controller. Index access
 * checks ranges itself and throws WrappedCOMException. The filters of a light-emitting object are
 * worked out again from the relations on every call, and the Disp members take and return object
 * and cast to the typed members.
 */
using System;
using System.Linq;
using M3DToolBoxLegacy.Impl.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Impl.Filter;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// COM-facing wrapper around a product's filters and filter relations. A relation ties the
    /// filters it lists (by ID) to one light-emitting object (by LeoID).
    /// </summary>
    public class FilterController : IFilterController, IFilterControllerDisp
    {
        /// <summary>
        /// Owns the filter and relation lists that both caches are built over.
        /// </summary>
        internal readonly IUldFilterController UldFilterController;
        private readonly IReferenceCache<IFilter, FilterObj> _filterCache;
        private readonly IReferenceCache<IFilterRelation, FilterRelationObj> _relationCache;

        public FilterController() : this(null, null)
        {
        }

        internal FilterController(IUldFilterController uldFilterController, Product product)
        {
            // The public constructor passes null, so a new empty ULD controller is made here, and
            // the caches always have lists to read.
            UldFilterController = uldFilterController ?? new UldFilterController();
            Product = product;
            // The factories wrap a ULD filter as FilterObjClass and a ULD relation as
            // FilterRelationObj, both pointing back to this controller.
            _filterCache = new ReferenceCache<IFilter, FilterObj>(f => new FilterObjClass(f, this, null, null), UldFilterController.Filters);
            _relationCache = new ReferenceCache<IFilterRelation, FilterRelationObj>(r => new FilterRelationObj(r, this), UldFilterController.Relations);
            // These index properties call the get_ methods, so indexer access gets the same range
            // checks.
            FilterObj = new ReadOnlyObjectIndexProperty<int, FilterObj>(get_FilterObj);
            FilterRelationObj = new ReadOnlyObjectIndexProperty<int, FilterRelationObj>(get_FilterRelationObj);
            FilterForLightEmittingObj = new ReadOnlyObjectIndexProperty<ILightEmittingObj, int, FilterObj>(get_FilterForLightEmittingObj);
        }

        /// <summary>
        /// All four XML members throw WrappedCOMException wrapping NotImplementedException.
        /// </summary>
        public object ExportXML(object pXMLDoc, object pNodeParent) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public void ImportXML(object pNode) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public void SaveXMLFile(string bstrFilename) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public void LoadXMLFile(string bstrFilename) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public IProduct Product { get; set; }

        public int NrFilterObj => _filterCache.GetCount();

        /// <summary>
        /// Valid indices run from 0 to NrFilterObj - 1: with three filters, -1 and 3 both throw.
        /// </summary>
        public FilterObj get_FilterObj(int index)
        {
            if (index < 0 || index >= _filterCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }
            return _filterCache.GetAt(index);
        }

        public IReadOnlyIndexProperty<int, FilterObj> FilterObj { get; }

        public void AddFilterObj(FilterObj pNewVal)
        {
            if (pNewVal is null)
            {
                throw new WrappedCOMException("Argument is null", new ArgumentNullException());
            }
            // The back-reference is set before the wrapper is added, so it points here even if it
            // came from another controller; the cache gets the ULD filter together with its
            // wrapper.
            pNewVal.FilterController = this;
            _filterCache.AddToList(pNewVal.UldFilter, pNewVal);
        }

        /// <summary>
        /// Uses the same range rule as get_FilterObj, so an out-of-range index throws before the
        /// cache is touched.
        /// </summary>
        public void RemoveFilterObj(int index)
        {
            if (index < 0 || index >= _filterCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }
            _filterCache.RemoveAt(index);
        }

        public int NrFilterRelationObj => _relationCache.GetCount();

        public FilterRelationObj get_FilterRelationObj(int index)
        {
            if (index < 0 || index >= _relationCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }
            return _relationCache.GetAt(index);
        }

        public IReadOnlyIndexProperty<int, FilterRelationObj> FilterRelationObj { get; }

        public void AddFilterRelationObj(FilterRelationObj pNewVal)
        {
            if (pNewVal is null)
            {
                throw new WrappedCOMException("Argument is null", new ArgumentNullException());
            }
            // Sets the back-reference first, as AddFilterObj does, so the relation's
            // FilterController getter stops throwing.
            pNewVal.FilterController = this;
            _relationCache.AddToList(pNewVal.UldFilterRelation, pNewVal);
        }

        public void RemoveFilterRelationObj(int index)
        {
            if (index < 0 || index >= _relationCache.GetCount())
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }
            _relationCache.RemoveAt(index);
        }

        /// <summary>
        /// The filters of every relation whose LeoID is the object's ID, in relation order; IDs
        /// that name no filter are skipped.
        /// </summary>
        private FilterObj[] FiltersFor(ILightEmittingObj pLEO)
        {
            // The cast is needed to read ID; any other ILightEmittingObj, and null, throws
            // WrappedCOMException.
            if (!(pLEO is LightEmittingObj leo))
            {
                throw new WrappedCOMException("Argument is not a LightEmittingObj", new ArgumentException());
            }
            // Gathers the IDs of all matching relations in relation order and keeps duplicates:
            // relations for LeoID 5 holding [1, 2] and [2] give 1, 2, 2.
            var filterIds = UldFilterController.Relations.Where(r => r.LeoId == leo.ID).SelectMany(r => r.FilterIds);
            // Each ID is resolved by scanning every cached filter for the first with that ID. In
            // the example, if no filter has ID 2 the result is just filter 1; otherwise it has
            // three entries, with filter 2 appearing twice.
            return filterIds
                .Select(id => Enumerable.Range(0, _filterCache.GetCount()).Select(_filterCache.GetAt).FirstOrDefault(f => f.ID == id))
                .Where(f => f != null)
                .ToArray();
        }

        /// <summary>
        /// The count builds the whole filter array, so every call repeats the relation scan and the
        /// filter lookups.
        /// </summary>
        public int get_NrFilterForLightEmittingObj(ILightEmittingObj pLEO) => FiltersFor(pLEO).Length;

        public FilterObj get_FilterForLightEmittingObj(ILightEmittingObj pLEO, int index)
        {
            var filters = FiltersFor(pLEO);
            // The index is checked against this object's own filter array, not against
            // NrFilterObj.
            if (index < 0 || index >= filters.Length)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }
            return filters[index];
        }

        public IReadOnlyIndexProperty<ILightEmittingObj, int, FilterObj> FilterForLightEmittingObj { get; }

        #region IFilterControllerDisp

        /// <summary>
        /// The Disp members cast their object arguments. Null passes the cast and reaches the typed
        /// member's null handling, while an object of another type fails at the cast with
        /// InvalidCastException rather than WrappedCOMException.
        /// </summary>
        object IFilterControllerDisp.get_FilterObj(int index) => get_FilterObj(index);

        IReadOnlyIndexProperty<int, object> IFilterControllerDisp.FilterObj => FilterObj;

        void IFilterControllerDisp.AddFilterObj(object pNewVal) => AddFilterObj((FilterObj)pNewVal);

        object IFilterControllerDisp.get_FilterRelationObj(int index) => get_FilterRelationObj(index);

        IReadOnlyIndexProperty<int, object> IFilterControllerDisp.FilterRelationObj => FilterRelationObj;

        void IFilterControllerDisp.AddFilterRelationObj(object pNewVal) => AddFilterRelationObj((FilterRelationObj)pNewVal);

        int IFilterControllerDisp.get_NrFilterForLightEmittingObj(object pLEO) => get_NrFilterForLightEmittingObj((ILightEmittingObj)pLEO);

        object IFilterControllerDisp.get_FilterForLightEmittingObj(object pLEO, int index) => get_FilterForLightEmittingObj((ILightEmittingObj)pLEO, index);

        /// <summary>
        /// A new index property is built on each read, unlike the typed one created once in the
        /// constructor.
        /// </summary>
        IReadOnlyIndexProperty<object, int, object> IFilterControllerDisp.FilterForLightEmittingObj =>
            new ReadOnlyObjectIndexProperty<object, int, object>((leo, i) => get_FilterForLightEmittingObj((ILightEmittingObj)leo, i));

        #endregion
    }
}
