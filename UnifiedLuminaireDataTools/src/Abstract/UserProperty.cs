using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.UserProperty
{
    /// <summary>
    /// One user property: a display name and a value per language.
    /// </summary>
    public interface IUserProperty : ITextContainer<IUserPropertyContainer>
    {
    }

    public interface IUserPropertyContainer
    {
        string DisplayName { get; set; }
        string Value { get; set; }
    }
}
