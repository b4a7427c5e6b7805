using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Names the type library alias (e.g. BOOL64) of a member or return value. Metadata only.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ComAliasAttribute : Attribute
    {
        public ComAliasAttribute(string alias)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }
}
