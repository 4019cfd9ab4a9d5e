using System;

namespace cylerel.DSP
{
    /// <summary>
    /// Small numeric helpers used by the DSP code.
    /// </summary>
    public static class MathUtils
    {
        /// <summary>
        /// The smallest power of 2 that is not below n (1 for n below 2).
        /// </summary>
        public static int NextPowerOf2(int n)
        {
            int p = 1;
            while (p < n)
                p <<= 1;
            return p;
        }

        /// <summary>
        /// Extends the array with zeros to the given length; a longer array is left as it is.
        /// </summary>
        public static void ZeroPad(ref float[] data, int length)
        {
            if (data.Length < length)
                Array.Resize(ref data, length);
        }

        /// <summary>
        /// Extends the array with zeros to the next power of 2 of its length.
        /// </summary>
        public static void ZeroPad(ref float[] data)
        {
            ZeroPad(ref data, NextPowerOf2(data.Length));
        }

        public static float Sqr(float x)
        {
            return x * x;
        }

        /// <summary>
        /// Limits value to the range min..max.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }
    }
}
