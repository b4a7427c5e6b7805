/*
 * Piecewise-linear lookup in a table of values against ascending parameters.
 */
namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public static class Maths
    {
        public static double InterpolateLinear(double[] values, double[] @params, double param)
        {
            var length = values.Length;

            // A parameter at or below the first gives the first value, above the last gives 0, and
            // exactly the last gives the last value. Example: params {0, 10, 20}, values {1, 3,
            // 7}, param 15 stops at i = 2 and returns 3 + 5 * 4 / 10 = 5.
            if (param <= @params[0])
            {
                return values[0];
            }

            if (param > @params[length - 1])
            {
                return 0;
            }

            if (param == @params[length - 1])
            {
                return values[length - 1];
            }

            // Find the index i 
            int i = 0;
            for (i = 0; i < length; i++)
                if (@params[i] > param) break;


            double a = param - @params[i - 1];
            double b = @params[i] - @params[i - 1];
            double c = values[i] - values[i - 1];

            return values[i - 1] + (a * c / b);

        }
    }

}
