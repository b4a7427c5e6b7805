/*
 * Three emergency lighting states, used by search criteria, search possibilities and result
 * articles.
 */
namespace Landeno.PlugIns.Models.Enums
{
    public enum EmergencyLightingProperty
    {
        Emergency,
        NoEmergency,
        Combined
    }
}
