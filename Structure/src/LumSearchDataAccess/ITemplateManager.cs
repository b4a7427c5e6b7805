namespace Structure.LumSearchDataAccess
{
    /// <summary>Management of the LumSearch attribute templates.</summary>
    public interface ITemplateManager
    {
    }
}
