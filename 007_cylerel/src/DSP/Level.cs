namespace cylerel.DSP
{
    using System;

    /// <summary>
    /// Provides some usefull methods to calculate levels of signals and compare them.
    /// Multichannel signals are to be handled as if they were mono.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// RMS is the square root of the mean of the squares. For example, {3, 4} gives sqrt(12.5),
        /// about 3.54. An empty array gives 0/0, which is NaN.
        /// </summary>
        public static float RMS(ref float[] data)
        {            
            // compute the mean square value of the data
            float MS = 0.0f;
            for (uint i = 0; i < data.Length; i++)
                MS += MathUtils.Sqr(data[i]);

            // compute the square root of the mean square value (RMS)
            float RV = (float)Math.Sqrt(MS / data.Length);
            return RV;
        }
    }
}
