/*
 * Holds a pair of optional bounds: the struct constraint makes T? a Nullable<T>, so either end can
 * be null, and Range is shorthand for Range<int>.
 */
namespace Landeno.PlugIns.Models.Filter
{
    public class Range<T> where T : struct
    {
        public T? Min { get; set; }
        public T? Max { get; set; }

        public Range(T? min, T? max)
        {
            Min = min;
            Max = max;
        }
    }

    public class Range : Range<int>
    {
        public Range(int? min, int? max)
            : base(min, max)
        {
        }
    }
}
