namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A user data item of a product. The model implements no user data items; every member that
    /// takes or returns one throws "Not implemented".
    /// </summary>
    public interface IUserDataItem
    {
    }
}
