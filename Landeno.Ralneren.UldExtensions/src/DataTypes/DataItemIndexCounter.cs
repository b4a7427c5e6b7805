/*
 * Each call returns the next of 1, 2, 3 and so on; 0 is never returned.
 */
namespace Landeno.Ralneren.UldExtensions.DataTypes
{
    internal class DataItemIndexCounter
    {
        private int _counter;

        public DataItemIndexCounter() => _counter = 0;

        public int NextIndex()
        {
            return ++_counter;
        }
    }
}
