namespace Structure
{
    /// <summary>
    /// Integer truth values as the database stores them.
    /// </summary>
    public static class Const
    {
        public const int iTRUE = 1;
        public const int iFALSE = 0;
    }
}
