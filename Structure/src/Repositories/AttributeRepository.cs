namespace Structure.Repositories
{
    /// <summary>
    /// The repository DBA.GetAttributeRepository hands out as <see cref="IAttributeRepository"/>.
    /// </summary>
    internal class AttributeRepository : DataRepository, IAttributeRepository
    {
        public AttributeRepository(DBI dbi)
            : base(dbi)
        {
        }
    }
}
