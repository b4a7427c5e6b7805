namespace UnifiedLuminaireDataTools.Abstract.Picture
{
    public interface IBinaryDataContainer
    {
        byte[] Data { get; }
    }

    public interface IUldPicture
    {
        IBinaryDataContainer PictureData { get; set; }
        /// <summary>The larger side of the picture in pixels.</summary>
        int Size { get; }
        string Url { get; set; }
        void ExportPicture(string fileName);
    }
}
