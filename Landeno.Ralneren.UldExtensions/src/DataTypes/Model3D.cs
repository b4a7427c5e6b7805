namespace Landeno.Ralneren.UldExtensions.DataTypes
{
    /// <summary>
    /// Content of 3D model, along with information about location and size
    /// </summary>
    public class Model3D
    {
        /// <summary>
        /// File name including extension
        /// </summary>
        public string ModelFileName { get; set; }

        /// <summary>
        /// Size of 3D model in bytes
        /// </summary>
        public long ModelSizeInBytes { get; set; }

        /// <summary>
        /// Byte content of the 3D model
        /// </summary>
        public byte[] ModelContent { get; set; }

        /// <summary>
        /// Type of model
        /// </summary>
        public ModelType ModelType { get; set; }

        /// <summary>
        /// Denotes if the model format is huddle (DWG) or SAT
        /// </summary>
        public ModelFormat ModelFormat { get; set; }

        /// <summary>
        /// 3D part name
        /// </summary>
        public string M3DPartName { get; set; }

        /// <summary>
        /// The association index to the data item
        /// </summary>
        public int DataItemIndex { get; set; }

        /// <summary>
        /// The size of the part in 3D: width, height, depth
        /// </summary>
        public double[] Size3D { get; set; }

        /// <summary>
        /// The rotation in 3D: x-direction, y-direction, z-direction
        /// </summary>
        public double[] Rotation3D { get; set; }

        /// <summary>
        /// The position in 3D: x-direction, y-direction, z-direction
        /// </summary>
        public double[] Position3D { get; set; }

        /// <inheritdoc />
        public override string ToString() =>
        "ModelFileName: " + ModelFileName + ", \n" +
        $"{nameof(ModelSizeInBytes)}: {ModelSizeInBytes}, \n" +
        $"{nameof(ModelType)}: {ModelType}, \n" +
        $"{nameof(ModelFormat)}: {ModelFormat}, \n" +
        "M3DPartName: " + M3DPartName + ", \n" +
        $"{nameof(DataItemIndex)}: {DataItemIndex}, \n" +
        $"{nameof(Size3D)}: {Size3D}, \n" +
        $"{nameof(Rotation3D)}: {Rotation3D}, \n" +
        $"{nameof(Position3D)}: {Position3D}";
    }
}
