/*
 * Reads an integer from the Windows registry by full key path and value name, returning fallback
 * when the value name is absent.
 */
using LuminaireDataTools.Abstracts;
using Microsoft.Win32;

namespace LuminaireDataTools.Impl
{
    public class RegistryAccess : IRegistryAccess
    {
        private static IRegistryAccess _defaultInstance;
        public static IRegistryAccess DefaultInstance =>
            _defaultInstance ?? (_defaultInstance = new RegistryAccess());

        public int? GetInt(string key, string value, int? fallback = null)
        {
            // Registry.GetValue returns null when the key itself is missing; the cast needs a
            // boxed int or null.
            return (int?) Registry.GetValue(key, value, fallback);
        }
    }
}
