namespace Structure.LumSearchDataAccess.DataStructure
{
    /// <summary>
    /// Kind of a LumSearch attribute's value (LS_Attribute.AttributeType).
    /// </summary>
    public enum AttributeType
    {
        Tagged = 0,
        Numeric = 1,
        MultipleNumeric = 2,
        Range = 3,
        String = 4
    }
}
