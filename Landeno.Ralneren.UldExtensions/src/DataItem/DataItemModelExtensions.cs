using System;
using System.IO;
using System.Text;
using Landeno.Ralneren.UldExtensions.DataTypes;
using Landeno.Ralneren.UnifiedLuminaireData;

namespace Landeno.Ralneren.UldExtensions.DataItem
{
    /// <summary>
    /// Extension methods for querying model type data item
    /// </summary>
    public static class DataItemModelExtensions
    {
        /// <summary>
        /// Get 3D model
        /// </summary>
        /// <param name="dataItem">Data item with 3D model. <see cref="IDataItemDisp8.HasModel3D"/> limits the items of interest.</param>
        /// <returns><see cref="Model3D"></see> object with location, size and model content.</returns>
        public static Model3D GetModel3D(this IDataItemDisp8 dataItem)
        {
            // Callers must filter with HasModel3D first, as GetModel3Ds does.
            if (dataItem.HasModel3D() == 0)
            {
                throw new ArgumentException("3D model not found");
            }

            byte[] modelContent = dataItem.GetModel3DContent();
            // The type is decided by the parent product, not the item. If the product has its own
            // model, every item model is labeled M4D.
            ModelType modelType = dataItem.GetParentProduct().HasModel3D() == 0 ? ModelType.M3D : ModelType.M4D;
            
            // An M4D label replaces the item's file name with the fixed name unknown.m4d.
            return new Model3D()
            {
                ModelSizeInBytes       = modelContent.Length,
                ModelType              = modelType,
                ModelFileName          = modelType == ModelType.M4D ? "unknown.m4d" : dataItem.Model3DFilename,
                ModelContent           = modelContent,
                ModelFormat            = GetModelFileFormat(modelContent),
                M3DPartName            = dataItem.M3DName,
                DataItemIndex          = dataItem.index,
                Position3D             = ((object) dataItem.PositionM3D).ToDoubleArray(),
                Rotation3D             = ((object) dataItem.RotationM3D).ToDoubleArray(),
                Size3D                 = ((object) dataItem.Size).ToDoubleArray()
            };
        }
        

        /// <summary>
        /// Get 3D model content for a product
        /// </summary>
        /// <param name="dataItem">data item to query model data from</param>
        /// <returns>Byte array with data <see cref="Model3D">Model3D</see> object</returns>
        public static byte[] GetModel3DContent(this IDataItemDisp8 dataItem)
        {
            // GetTempFileName creates an empty file that SaveModel3D then writes to. If
            // SaveModel3D or ReadAllBytes throws, Delete is not reached and the file remains.
            var modelContent = Path.GetTempFileName();
            dataItem.SaveModel3D(modelContent);
            var bytes = File.ReadAllBytes(modelContent);
            File.Delete(modelContent);
            return bytes;
        }

        /// <summary>
        /// Get model file format
        /// </summary>
        /// <param name="dataItem">data item to query model data from</param>
        /// <returns><cref>ModelFormat</cref> enum value</returns>
        public static ModelFormat GetModelFileFormat(this IDataItemDisp8 dataItem)
        {
            // Exports the model again, so calling this after GetModel3D repeats the temp file
            // round trip.
            return GetModelFileFormat(dataItem.GetModel3DContent());
        }

        /// <summary>
        /// Get model file format
        /// </summary>
        /// <param name="modelContent">model content to check</param>
        /// <returns><cref>ModelFormat</cref> enum value</returns>
        public static ModelFormat GetModelFileFormat(byte[] modelContent)
        {
            // Decoding only serves the substring search. Invalid bytes become replacement
            // characters, while ASCII markers still match.
            var byteString = Encoding.UTF8.GetString(modelContent);
            var containsRalneren = byteString.Contains("RalneRen");
            var containsAcis = byteString.Contains("ACIS");
            // Both markers, matched case-sensitively, are needed for SatVolume. Anything else,
            // including empty content, is Huddle. Unknown is never returned here.
            return containsRalneren && containsAcis ? ModelFormat.SatVolume : ModelFormat.Huddle;
        }
    }
}
