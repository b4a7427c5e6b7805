using LuminaireDataTools.Abstracts;
using M3DToolBox.Impl;
using UnifiedLuminaireDataTools.Abstract.DataItem;

namespace LuminaireDataTools.Impl
{
    public sealed class UldObjectEnricher : IUldObjectEnricher
    {
        private static IUldObjectEnricher _defaultInstance;
        public static IUldObjectEnricher DefaultInstance => _defaultInstance ?? (_defaultInstance = new UldObjectEnricher());

        /// <summary>
        /// The model becomes the data item's; a data item without a name takes the model's "M3DName".
        /// </summary>
        public void Enrich(IUldDataItem dataItem, M3dDescr model)
        {
            dataItem.Model3D = model;
            if (string.IsNullOrEmpty(dataItem.M3DName) && model.Attributes.TryGetValue("M3DName", out var name))
            {
                dataItem.M3DName = name;
            }
        }
    }
}
