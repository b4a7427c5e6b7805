namespace Structure
{
    /// <summary>The attribute repository as DBA hands it out.</summary>
    public interface IAttributeRepository
    {
    }
}
