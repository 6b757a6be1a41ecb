namespace Algo.API
{
    /// <summary>
    /// AlgoMath is the tool to help you calculate and deal with the value of index.
    /// </summary>
    public class AlgoMath
    {
        /// <summary>
        /// Return the sign of value: 1, -1 or 0
        /// </summary>
        /// <param name="val">value</param>
        /// <returns>sign of value</returns>
        public static int sign(int val)
        {
            // Zero stays 0; only strictly positive or negative values change it.
            int ret = 0;
            if (val > 0)
            {
                ret = 1;
            }
            if (val < 0)
            {
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// Return average of array
        /// </summary>
        /// <param name="array">Array of values to average</param>
        /// <returns>Average of values in array</returns>
        static public double Average(double[] array)
        {
            // An empty array returns 0 instead of the NaN that 0/0 would give. A null array
            // throws.
            if (array.Length == 0)
            {
                return 0;
            }

            double total = 0.0;
            for (int i = 0; i < array.Length; i++)
            {
                total += array[i];
            }

            return total / array.Length;
        }

        /// <summary>
        /// Return standard deviation of array
        /// </summary>
        /// <param name="array">Array of values over which the standard deviation will be computed</param>
        /// <returns>Standard deviation of values in the array</returns>
        static public double SD(double[] array)
        {
            if (array.Length == 0)
            {
                return 0;
            }

            // Computes the population standard deviation, dividing by n rather than n - 1. For
            // example, {2, 4} has mean 3, squared deviations summing to 2, then 2 / 2 = 1, and
            // sqrt(1) = 1.
            double average = Average(array);

            double inner = 0.0;
            for (int i = 0; i < array.Length; i++)
            {
                inner += (array[i] - average) * (array[i] - average);
            }

            return System.Math.Sqrt(inner / array.Length);
        }
    }
}
