/*
 * Names three white light colour categories and a fourth value, Other.
 */
namespace Landeno.PlugIns.Models.Enums
{
    public enum CalculatedLightColour
    {
        WarmWhite,
        NeutralWhite,
        DaylightWhite,
        Other
    }
}
