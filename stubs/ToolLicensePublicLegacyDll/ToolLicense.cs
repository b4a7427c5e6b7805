// Stand-in for the legacy licence DLL (ToolLicensePublicLegacyDll), a licence service that can't be had here.
// It knows no licence: no key has a licensee.
namespace ToolLicensePublicLegacyDll
{
    public static class ToolLicense
    {
        /// <summary>
        /// Returns the licensee of a licence key; this stand-in refuses every key and returns null.
        /// </summary>
        public static string GetLicensee(string licenseKey) => null;
    }
}
