/*
 * A user property is a per-language text container whose entries each hold a display name and a
 * value, both empty strings by default.
 */
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.UserProperty
{
    public class UserProperty : TextContainer<IUserPropertyContainer, UserPropertyContainer>, IUserProperty
    {
    }

    public class UserPropertyContainer : IUserPropertyContainer
    {
        public string DisplayName { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
    }
}
