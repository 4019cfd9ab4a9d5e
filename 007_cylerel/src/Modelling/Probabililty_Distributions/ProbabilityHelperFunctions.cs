using System;

namespace cylerel.Modelling.Probabililty_Distributions
{
    /// <summary>
    /// Moments and special functions used by the distributions.
    /// </summary>
    public static class ProbabilityHelperFunctions
    {
        /// <summary>
        /// The gamma function of an integer: Gamma(n) = (n-1)! for n >= 1. Zero and negative
        /// integers are poles and give infinity, so a probability divided by it is 0.
        /// </summary>
        public static double Gamma(int n)
        {
            if (n < 1)
                return double.PositiveInfinity;

            double result = 1.0;
            for (int i = 2; i < n; i++)
                result *= i;
            return result;
        }

        public static float Mean(ref float[] data)
        {
            double sum = 0;
            foreach (float x in data)
                sum += x;
            return (float)(sum / data.Length);
        }

        /// <summary>
        /// The unbiased sample variance (divided by n - 1; 0 for fewer than two values).
        /// </summary>
        public static float Variance(ref float[] data)
        {
            if (data.Length < 2)
                return 0.0f;

            double mean = Mean(ref data);
            double sum = 0;
            foreach (float x in data)
                sum += (x - mean) * (x - mean);
            return (float)(sum / (data.Length - 1));
        }

        public static float StandardDeviation(ref float[] data)
        {
            return (float)Math.Sqrt(Variance(ref data));
        }
    }
}
