namespace Structure.LumSearchDataAccess
{
    /// <summary>Access to the LumSearch attributes of the articles.</summary>
    public interface ILumsearchAttributeDataAccess
    {
    }
}
