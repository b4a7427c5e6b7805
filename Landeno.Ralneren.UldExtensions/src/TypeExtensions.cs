using System;
using System.Linq;

namespace Landeno.Ralneren.UldExtensions
{
    /// <summary>
    /// Extensions to convert from C# specific object types to C++ specific object types
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// This extension allows to convert from typeof(object[]) to double[] 
        /// </summary>
        /// <param name="obj">object of unknown type, has to be object[]</param>
        /// <returns>the converted object to type double[]</returns>
        public static double[] ToDoubleArray(this object obj)
        {
            // Anything that is not an object[] is rejected, including a typed double[], which does
            // not match this pattern.
            if (!(obj is object[] objArray))
            {
                throw new ArgumentException("obj has to be of type object[]");
            }

            // OfType keeps only boxed doubles, so ints, floats or nulls are silently dropped and
            // the result can be shorter than the input.
            return objArray.OfType<double>().ToArray();
        }
    }
}
