/*
 * Creates the concrete product, data item, light emitting object and photometric object
 * implementations behind the abstract interfaces, so callers depend only on those interfaces. Each
 * readability check builds a throwaway product, asks it whether a file path or byte array can be
 * read, and disposes it before returning. The checks share no state with the objects that the
 * Create methods return.
 */
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Sld;

namespace LuminaireDataTools.Impl
{
    public sealed class ProductFactory : LuminaireDataTools.Abstracts.IProductFactory
    {
        private static LuminaireDataTools.Abstracts.IProductFactory _defaultInstance;
        /// <summary>
        /// Created lazily on first access and reused afterwards.
        /// </summary>
        public static LuminaireDataTools.Abstracts.IProductFactory DefaultInstance =>
            _defaultInstance ?? (_defaultInstance = new ProductFactory());

        public ISldProduct CreateSldProduct()
        {
            return new UnifiedLuminaireDataTools.Impl.Sld.SldProduct();
        }

        public IUldProduct CreateUldProduct()
        {
            return new UnifiedLuminaireDataTools.Impl.UldProduct();
        }

        public IUldDataItem CreateDataItem(IUldProduct product)
        {
            return new UnifiedLuminaireDataTools.Impl.DataItem.UldDataItem(product);
        }

        /// <summary>
        /// The concrete constructor takes the emergency flag first and the data item second, the
        /// reverse of this method's parameter order.
        /// </summary>
        public IUldLightEmittingObject CreateLightEmittingObject(IUldDataItem dataItem, bool isEmergency)
        {
            return new UnifiedLuminaireDataTools.Impl.LightEmittingObj.UldLightEmittingObject
                (isEmergency, dataItem);
        }

        public IUldPhotometricObject CreatePhotometricObject()
        {
            return new UnifiedLuminaireDataTools.Impl.Photometry.UldPhotometricObject();
        }

        public bool IsSldReadable(string file)
        {
            // The probe object exists only for this check, and the using block disposes it even if
            // IsFileReadable throws.
            using (var sld = new UnifiedLuminaireDataTools.Impl.Sld.SldProduct())
            {
                return sld.IsFileReadable(file);
            }
        }

        public bool IsSldReadable(byte[] data)
        {
            using (var sld = new UnifiedLuminaireDataTools.Impl.Sld.SldProduct())
            {
                return sld.IsFileReadable(data);
            }
        }

        public bool IsUldReadable(string file)
        {
            using (var uld = new UnifiedLuminaireDataTools.Impl.UldProduct())
            {
                return uld.IsFileReadable(file);
            }
        }

        public bool IsUldReadable(byte[] data)
        {
            using (var uld = new UnifiedLuminaireDataTools.Impl.UldProduct())
            {
                return uld.IsFileReadable(data);
            }
        }
    }
}
