using System;
using System.Collections.Generic;


namespace System
{
    /// <summary>
    /// Elements are visited with the first dimension changing fastest, so a 2x3 array goes (0,0),
    /// (1,0), (0,1), (1,1), (0,2), (1,2).
    /// </summary>
    internal static class ArrayExtensions
    {
        /// <summary>
        /// Runs Action for each element of array
        /// </summary>
        /// <param name="action">Array is the array to enumerate. Int32[] is the position of current element. </param>
        internal static void ForEach(this Array array, Action<Array, int[]> action)
        {
            //if array is empty stop
            if (array.LongLength == 0) return;
            //step through the array with the traverser
            ArrayTraverse walker = new ArrayTraverse(array);
            // The action gets the same Position array on every call, and each step changes it in
            // place, so copy it if an index must be kept.
            do action(array, walker.Position);
            //step through and stop when the step comes back false
            while (walker.Step());
        }
    }

    /// <summary>
    /// Counts through indices like an odometer whose lowest digit is dimension 0.
    /// </summary>
    internal class ArrayTraverse
    {
        internal int[] Position;
        private readonly int[] _maxLengths;

        internal ArrayTraverse(Array array)
        {
            _maxLengths = new int[array.Rank];
            //go through each rank and get its maximum value
            for (int i = 0; i < array.Rank; ++i)
                _maxLengths[i] = array.GetLength(i) - 1;
            //return the array index into which a reference is wanted
            Position = new int[array.Rank];
        }

        /// <summary>
        /// Returns false once every dimension is at its maximum, leaving Position on the last
        /// element.
        /// </summary>
        internal bool Step()
        {
            //go through each rank and check that it has not reached the maximum (carry over)
            for (int i = 0; i < Position.Length; ++i)
                //if the rank has reached its maximum then
                //it can be reset to 0 as we carry the 1 over
                //to the next most significant rank
                if (Position[i] < _maxLengths[i])
                {
                    //if the rank is not maxxed out then 
                    Position[i]++;
                    for (int j = 0; j < i; j++) Position[j] = 0;
                    return true;
                }
            return false;
        }
    }

    /// <summary>
    /// Equals compares references, and the hash stays consistent because one reference always
    /// yields one hash; null hashes to 0.
    /// </summary>
    internal class ReferenceEqualityComparer : EqualityComparer<object>
    {
        public override bool Equals(object x, object y)
        {
            return x == y;
        }
        public override int GetHashCode(object obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }

}
