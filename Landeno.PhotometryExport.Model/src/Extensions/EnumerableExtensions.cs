using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometryExport.Model.Abstractions;

namespace Landeno.PhotometryExport.Model.Extensions
{
    /// <summary>
    /// Collection of extension methods affiliated with <see cref="IEnumerable{T}"/>.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Deep clones the specified enumerable.
        /// </summary>
        /// <typeparam name="T">The type of object being cloned.</typeparam>
        /// <param name="enumerable">The enumerable.</param>
        /// <returns>A list holding a clone of each item.</returns>
        public static IEnumerable<T> Clone<T>(this IEnumerable<T> enumerable)
            where T : ICloneable<T>
        {
            // ToList clones every item now, so repeated enumeration returns the same copies. Empty
            // input gives an empty list, and null input makes Select throw ArgumentNullException.
            return enumerable.Select(x => x.Clone()).ToList();
        }
    }
}
