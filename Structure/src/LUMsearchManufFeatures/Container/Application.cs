/*
 * Empty container class that declares no members and holds no data.
 */
namespace Structure.LUMsearchManufFeatures.Container
{
    public class Application
    {
    }
}
