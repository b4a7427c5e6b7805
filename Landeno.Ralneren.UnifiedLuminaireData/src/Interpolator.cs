/*
 * Bilinear interpolation over a fixed table laid out on a grid of 20 x nodes by 31 y nodes.
 * Interpolate returns 10000000000.0 for points in several regions and otherwise hands the point to
 * InterpolateLinear, which finds the lower bracketing node on each axis with LinearSearch, reads
 * the four surrounding table values and blends them. The constructor is private, so
 * DefaultInstance is the only instance the shown code creates.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class Interpolator : IInterpolator
    {
        /// <summary>
        /// _dimX is the row width used to turn a (row, column) pair into a flat index into _array.
        /// </summary>
        private readonly int _dimY;
        private readonly int _dimX;

        private readonly double[] _yVals;
        private readonly double[] _xVals;

        /// <summary>
        /// Row-major table: one row of _dimX values per y node, so entry (yi, xi) sits at yi *
        /// _dimX + xi.
        /// </summary>
        private readonly double[] _array;
        /// <summary>
        /// Tolerance for the node search: a value up to this far below a node still counts as
        /// reaching it.
        /// </summary>
        private readonly double _eps;
        /// <summary>
        /// Y nodes run from 0 to 3 and x nodes from 0 to 1.9, both in steps of 0.1; the table is
        /// read as 31 rows of 20, with a search tolerance of 0.001.
        /// </summary>
        public static readonly IInterpolator DefaultInstance = new Interpolator(31, 20,
            new double[] { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1, 1.1, 1.2, 1.3, 1.4, 1.5, 1.6, 1.7, 1.8, 1.9, 2, 2.1, 2.2, 2.3, 2.4, 2.5, 2.6, 2.7, 2.8, 2.9, 3 },
            new double[] { 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1, 1.1, 1.2, 1.3, 1.4, 1.5, 1.6, 1.7, 1.8, 1.9 },
            new double[]{ 1, 1.26, 1.53, 1.9, 2.35, 2.86, 3.5, 4.2,5,6,7,8.1,9.25,10.35,11.7,13.15,14.7,16.2,10000000000, 10000000000,1.05,1.22,1.46,1.8,2.2,2.75,3.4,4.1,4.8,5.8,6.8,8,9.1,10.3,11.6,13,14.6,16.1,10000000000,10000000000,1.12, 1.3,1.5,1.8,2.2,2.66,3.18,3.88,4.6,5.5,6.5,7.6,8.75,9.85,11.2,12.7,14,15.7,10000000000,10000000000,1.22,1.38,1.6,1.87,2.25,2.7,3.25,3.9,4.6,5.45,6.45,7.4,8.4,9.5,10.85,12.1,13.7,15,10000000000,10000000000,1.32,1.47, 1.7,1.96,2.35, 2.8,3.3,3.9, 4.6,5.4,6.4,7.3,8.3,9.4,10.6,11.9,13.2,14.6,16,10000000000,1.43, 1.6,1.82,2.1,2.48,2.91,3.4,3.98, 4.7,5.5,6.4,7.3,8.3,9.4,10.5,11.75,13,14.4,15.7,10000000000,1.55,1.72,1.98,2.3, 2.65,3.1,3.6,4.1,4.8, 5.5,6.4, 7.35,8.4,9.4,10.5,11.7,13,14.1,15.4,10000000000, 1.7,1.88,2.12,2.48, 2.87,3.3,3.78,4.3,4.88,5.6,6.5,7.4,8.5,9.5,10.5,11.7,12.85,14,15.2,10000000000, 1.82,2, 2.32,2.7,  3.08,3.5,3.92,4.5, 5.1,  5.75,6.6,  7.5,  8.6,  9.5,  10.6, 11.75, 12.8, 14,15.1,10000000000, 1.95,2.2,  2.54, 2.9,  3.3,  3.7,  4.2,  4.75, 5.3,  6,    6.75, 7.7,  8.7,  9.65, 10.75,11.8, 12.9, 14,  15,  16,  2.11, 2.4,  2.75, 3.1,  3.5,  3.91, 4.4,  5,    5.6,  6.2,  7,    7.9,  8.8,  9.75, 10.8, 11.9, 12.95,14,  15,  16,  2.3,  2.55, 2.92, 3.3,  3.72, 4.2,  4.7,  5.25, 5.8,  6.55, 7.2,  8.15, 9,    9.9,  10.95,12,   13,   14,  15,  16,  2.4,  2.75, 3.12, 3.5,  3.9,  4.35, 4.85, 5.5,  6.05, 6.7,  7.5,  8.3,  9.2,  10,   11.02,12.1, 13.1, 14,  15,  16,  2.55, 2.9,  3.3,  3.7,  4.2,  4.65, 5.2,  5.7,  6.3,  7,    7.7,  8.55, 9.35, 10.2, 11.2, 12.25,13.2, 14,  15,  16,  2.7,  3.1,  3.5,  3.9,  4.35, 4.85, 5.35, 5.85, 6.5,  7.25, 8,    8.7,  9.5,  10.4, 11.4, 12.4, 13.25,14.05,15,  16,  2.85, 3.15, 3.65, 4.1,  4.55, 5,    5.5,  6.2,  6.8,  7.5,  8.2,  8.85, 9.7,  10.55,11.5, 12.5, 13.3, 14.05,15.02,16,  2.95, 3.4,  3.8,  4.25, 4.75, 5.2,  5.75, 6.3,  7,    7.65, 8.4,  9,    9.8,  10.8, 11.75,12.6, 13.4, 14.2, 15.1, 16,  3.1,  3.55, 4,    4.5,  4.9,  5.4,  5.95, 6.5,  7.2,  7.8,  8.5,  9.2,  10,   10.85,11.85,12.75,13.45,14.2, 15.1, 16,  3.25, 3.7,  4.2,  4.65, 5.1,  5.6,  6.1,  6.75, 7.4,  8,    8.65, 9.35, 10.1, 11,   11.9, 12.8, 13.5, 14.2, 15.1, 16,  3.43, 3.86, 4.3,  4.75, 5.2,  5.7,  6.3,  6.9,  7.5,  8.17, 8.8,  9.5,  10.2, 11,   12,   12.82,13.55,14.2, 15.1, 16,  3.5,  4,    4.5,  4.9,  5.35, 5.8,  6.4,  7.1,  7.7,  8.3,  8.9,  9.6,  10.4, 11.1, 12,   12.85,13.6, 14.3, 15.1, 16,  3.6,  4.17, 4.65, 5.05, 5.5,  6,    6.6,  7.2,  7.82, 8.45, 9,    9.75, 10.5, 11.2, 12.1, 12.9, 13.7, 14.35,15.1, 16,  3.75, 4.25, 4.72, 5.2,  5.6,  6.1,  6.7,  7.35, 8,    8.55, 9.15, 9.85, 10.6, 11.3, 12.1, 12.9, 13.7, 14.4, 15.15,16,  3.85, 4.35, 4.8,  5.25, 5.7,  6.22, 6.8,  7.4,  8.1,  8.65, 9.3,  9.9,  10.7, 11.4, 12.2, 12.95,13.7, 14.4, 15.2, 16,  3.95, 4.4,  4.9,  5.35, 5.8,  6.3,  6.9,  7.5,  8.2,  8.8,  9.4,  10,   10.8, 11.5, 12.25,13,   13.75,14.45,15.2, 16,  4,    4.5,  4.95, 5.4,  5.85, 6.4,  6.95, 7.55, 8.25, 8.85, 9.5,  10.05,10.85,11.55,12.3, 13,   13.8, 14.5, 15.25,16,  4.07, 4.55, 5.05, 5.47, 5.95, 6.45, 7,    7.65, 8.35, 8.95, 9.55, 10.1, 10.9, 11.6, 12.32,13,   13.8, 14.5, 15.25,16,  4.1,  4.6,  5.1,  5.53, 6,    6.5,  7.05, 7.7,  8.4,  9,    9.6,  10.16,10.92,11.63,12.35,13,   13.8, 14.5, 15.25,16,  4.15, 4.62, 5.15, 5.56, 6.05, 6.55, 7.08, 7.73, 8.45, 9.05, 9.65, 10.2, 10.95,11.65,12.35,13,   13.8, 14.5, 15.25,16,  4.2,  4.65, 5.17, 5.6,  6.07, 6.57, 7.12, 7.75, 8.5,  9.1,  9.7,  10.23,10.95,11.65,12.35,13,   13.8, 14.5, 15.25,16,  4.22, 4.67, 5.2,  5.65, 6.12, 6.6,  7.15, 7.8,  8.55, 9.12, 9.7,  10.23,10.95,11.65,12.35,13,   13.8, 14.5, 15.25,16
            },
                0.001);


        private Interpolator(int dimY, int dimX, double[] yVals, double[] xVals, double[] array, double eps)
        {
            _dimY = dimY;
            _dimX = dimX;
            _yVals = yVals;
            _xVals = xVals;
            _array = array;
            _eps = eps;
        }

        public double Interpolate(double x, double y)
        {
            double res;

            // Points are out of range when x > 1.7 with y < 0.4, x > 1.8 with y < 0.9, x > 1.9, or
            // y > 3.0; the later tests run only if the first did not match. Example: (1.75, 0.3)
            // is out of range, while (1.75, 0.5) is interpolated.
            var outOfRange = x > 1.7 && y < 0.4;
            if (!outOfRange)
            {
                var outOfRangeLow = x > 1.8 && y < 0.9;
                outOfRange = (outOfRangeLow || x > 1.9 || y > 3.0);
            }

            if (outOfRange)
            {
                res = 10000000000.0;
            }
            else
            {
                // InterpolateLinear's first parameter receives x and searches it in _xVals.
                res = InterpolateLinear(x, y);
            }

            return res;
        }

        private double InterpolateLinear(double x, double y)
        {
            // Each search returns the lower node of the bracketing cell, at most Length - 2, so
            // index + 1 below is always a valid node. Example: x = 0.15 gives xindex 1 (x1 0.1, x2
            // 0.2), and y = 0.25 gives yindex 2 (y1 0.2, y2 0.3). Inputs below the first node,
            // such as negative values, stop at index 0 and are extrapolated from the first cell.
            int xindex = LinearSearch(_xVals, x, 0, _xVals.Length - 1);
            int yindex = LinearSearch(_yVals, y, 0, _yVals.Length - 1);

            //First bracket interpolation point
            //Point 3---Point4
            //	|			|
            //	|			|
            //Point 1---Point2

            //Get point 1 (x1, y1)
            double x1 = _xVals[xindex];
            double y1 = _yVals[yindex];
            //Get point 4 (x2, y2)
            double x2 = _xVals[xindex + 1];
            double y2 = _yVals[yindex + 1];

            double valx1Y1 = _array[yindex * _dimX + xindex];//point 1
            double valx1Y2 = _array[(yindex + 1) * _dimX + xindex];//point 3
            double valx2Y1 = _array[yindex * _dimX + xindex + 1];//point 2
            double valx2Y2 = _array[(yindex + 1) * _dimX + xindex + 1];//point 4

            return InterpolateLinear(x1, x2, y1, y2, valx1Y1, valx1Y2, valx2Y1, valx2Y2, x, y);
        }


        private double InterpolateLinear(double x1, double x2, double y1, double y2,
            double valx1Y1, double valx1Y2, double valx2Y1, double valx2Y2,
            double x, double y)
        {
            // Each factor is the weight of the lower node: 1 at the lower node and 0 at the upper.
            // Values are blended along y in both x columns first, then along x. For x = 0.15
            // between 0.1 and 0.2, fact_x = 0.5; a point just below a node, within the search
            // tolerance, gives a factor slightly above 1, a small extrapolation.
            double fact_y = (y2 - y) / (y2 - y1);
            double fact_x = (x2 - x) / (x2 - x1);

            //interpolate for y
            double valx1 = fact_y * valx1Y1 + (1 - fact_y) * valx1Y2;
            double valx2 = fact_y * valx2Y1 + (1 - fact_y) * valx2Y2;

            //interpolate for x
            return fact_x * valx1 + (1 - fact_x) * valx2;
        }

        private int LinearSearch(System.Collections.Generic.IReadOnlyList<double> nodeVec, double node, int indexBelow, int indexAbove)
        {
            // A reversed range is swapped so the search always walks downward from the larger
            // index.
            if (indexAbove < indexBelow)
            {
                var num = indexBelow;
                indexBelow = indexAbove;
                indexAbove = num;
            }

            // Starting one below the top keeps the result usable as the lower end of a node pair;
            // the walk stops at the first node not above node + _eps, or at indexBelow.
            indexAbove--;
            while (indexAbove > indexBelow && nodeVec[indexAbove] > node + _eps)
            {
                indexAbove--;
            }

            return indexAbove;
        }
    }
}
