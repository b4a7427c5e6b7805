// Stand-in for the legacy tool settings store (ToolSettingsAccessLegacy) of the host application, which can't be had here.
// It holds no options: every option reads as not set.
namespace ToolSettingsAccessLegacy
{
    public static class ToolSettingsAccess
    {
        /// <summary>
        /// Returns the value of a tool option, or null when the option is not set.
        /// </summary>
        public static object GetOption(string key) => null;
    }
}
