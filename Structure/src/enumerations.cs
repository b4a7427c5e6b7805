namespace Structure
{
    /// <summary>
    /// The error class.
    /// </summary>
    public enum ErrorClass
    {
        /// <summary>
        /// Everything is OK
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Developer defined debug information.
        /// </summary>
        DebugInfo = 100,

        /// <summary>
        /// Developer defined debug warning.
        /// </summary>
        DebugWarning = 200,

        /// <summary>
        /// Warning. User will have to deal with it. Application still works.
        /// </summary>
        Warning = 300,

        /// <summary>
        /// Error. User will have to deal with it. Application might not be fully functional.
        /// </summary>
        Error = 400,

        /// <summary>
        /// Crashlog. Application has crashed.
        /// </summary>
        Crashlog = 500,
    }

    /// <summary>
    /// A const value is compiled into every assembly that references it, so those assemblies must
    /// be rebuilt after it changes.
    /// </summary>
    public static class TemplateDbConstants
    {
        // Increment this constant, if the template database (DBStructures.mdb) is re-created
        public const int IncrementalDatabaseVersion = 28;
    }
}
