/*
 * Publishes eight fixed language ids in a public static array.
 */
namespace Structure.LumSearchDataAccess
{
    public static class LumSearchLanguages
    {
        public static int[] Languages = new int[] { 2057, 1036, 1040, 1031, 1049, 1033, 1034, 2052 };
    }
}
