using LuminaireDataTools.Abstracts;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Reads the design application's user profile from the registry.
    /// </summary>
    public sealed class RalnerenProfile : IRalnerenProfile
    {
        private const string ProfileKey = @"HKEY_CURRENT_USER\Software\Ralneren\Profile";
        private readonly IRegistryAccess _registryAccess = RegistryAccess.DefaultInstance;
        private static IRalnerenProfile _defaultInstance;
        public static IRalnerenProfile DefaultInstance => _defaultInstance ?? (_defaultInstance = new RalnerenProfile());

        /// <summary>
        /// True only when the profile's UldExport value is 1.
        /// </summary>
        public bool IsUldExportEnabled() => _registryAccess.GetInt(ProfileKey, "UldExport", 0) == 1;
    }
}
