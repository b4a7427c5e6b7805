/*
 * Wraps one ULD filter relation for COM callers. ID and LeoID read and write straight through to
 * the relation, and its filter IDs are exposed by count, by index, and through add and remove by
 * value. The controller back-reference is set by FilterController when it creates or adds the
 * relation.
 */
using System;
using M3DToolBoxLegacy.Impl.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Impl.Filter;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// COM-facing wrapper around one filter relation: the filter IDs that fit the light-emitting
    /// object with ID LeoID.
    /// </summary>
    public class FilterRelationObj : IFilterRelationObj, IFilterRelationObjDisp
    {
        internal readonly IFilterRelation UldFilterRelation;
        private FilterController _filterController;

        public FilterRelationObj() : this(null, null)
        {
        }

        internal FilterRelationObj(IFilterRelation relation, FilterController filterController)
        {
            // The public constructor starts from a new FilterRelation and no controller, so the
            // FilterController getter throws until AddFilterRelationObj sets one.
            UldFilterRelation = relation ?? new FilterRelation();
            _filterController = filterController;
            FilterObjID = new ReadOnlyObjectIndexProperty<int, int>(get_FilterObjID);
        }

        public int ID
        {
            get => UldFilterRelation.Id;
            set => UldFilterRelation.Id = value;
        }

        /// <summary>
        /// Held only on this wrapper.
        /// </summary>
        public int index { get; set; }

        public object ExportXML(object pXMLDoc, object pNodeParent) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public void ImportXML(object pNode) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public void SaveXMLFile(string bstrFilename) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public void LoadXMLFile(string bstrFilename) => throw new WrappedCOMException("Not implemented", new NotImplementedException());

        public FilterController FilterController
        {
            // An unset controller throws WrappedCOMException instead of returning null.
            get => _filterController ?? throw new WrappedCOMException("FilterController is NULL", new NullReferenceException());
            set => _filterController = value;
        }

        object IFilterRelationObjDisp.FilterController => FilterController;

        public int LeoID
        {
            get => UldFilterRelation.LeoId;
            set => UldFilterRelation.LeoId = value;
        }

        /// <summary>
        /// Counts the filter IDs held by this relation, not the relations.
        /// </summary>
        public int NrRelations => UldFilterRelation.FilterIds.Count;

        public int get_FilterObjID(int index)
        {
            // Valid indices run from 0 to NrRelations - 1; with IDs [7, 9], index 2 throws.
            if (index < 0 || index >= UldFilterRelation.FilterIds.Count)
            {
                throw new WrappedCOMException("The given index is out of range", new IndexOutOfRangeException());
            }
            return UldFilterRelation.FilterIds[index];
        }

        public IReadOnlyIndexProperty<int, int> FilterObjID { get; }

        public void AddFilterObjID(int newVal)
        {
            // No duplicate check is made, so adding 7 twice stores it twice and FilterController's
            // lookup then returns that filter twice.
            UldFilterRelation.FilterIds.Add(newVal);
        }

        /// <summary>
        /// Removes the filter ID (not an index); an ID the relation doesn't hold is a no-op.
        /// </summary>
        public void RemoveFilterObjID(int ID)
        {
            UldFilterRelation.FilterIds.Remove(ID);
        }
    }
}
