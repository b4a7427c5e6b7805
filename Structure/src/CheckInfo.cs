namespace Structure
{
    /// <summary>
    /// Result of a database check: whether it passed, a message and additional data (e.g. the ids found).
    /// </summary>
    public class CheckInfo
    {
        public bool Result { get; set; }

        public string Message { get; set; }

        public object AdditionalInfo { get; set; }
    }
}
