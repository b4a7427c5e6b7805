namespace Landeno.PhotometryExport.Model.Constants
{
    /// <summary>
    /// Collection of shared constant string values.
    /// </summary>
    public static class ConstantValues
    {
        /// <summary>
        /// The Shape3D is not defined error message.
        /// </summary>
        public const string Shape3DNotDefinedErrorMessage = "Shape3D is not defined for the current data item.";

        /// <summary>
        /// The operating system not supported message.
        /// </summary>
        public const string OperatingSystemNotSupportedMessage = "The current operation system is not supported. Only Windows and UNIX based operating systems are supported.";

        /// <summary>
        /// The invalid export file type flag message.
        /// </summary>
        public const string InvalidFileTypeFlagMessage = "Invalid file-type flag detected; Parsing aborted.";

        /// <summary>
        /// The article number cannot be null or whitespace.
        /// </summary>
        public const string ArticleMayNotBeNullMessage = "Article may not be null; Parsing aborted.";

        /// <summary>
        /// The invalid log file path
        /// </summary>
        public const string InvalidLogFilePath = "Log file path is invalid.";
    }
}
