/*
 * Scales a frame in place by a Hanning, Hamming or Blackman weight per sample; Rectangular frames
 * and frames shorter than two samples are left untouched.
 */
using System;

namespace cylerel.DSP
{
    /// <summary>
    /// Analysis windows applied to a frame before a transform.
    /// </summary>
    public class Window
    {
        public enum WindowType
        {
            Rectangular,
            Hanning,
            Hamming,
            Blackman
        }

        private Window() { }

        /// <summary>
        /// Multiplies the data in place by the symmetric window of the same length.
        /// </summary>
        public static void ApplyWindow(float[] data, WindowType type)
        {
            int n = data.Length;
            // One sample would make the n - 1 divisor below zero.
            if (n < 2 || type == WindowType.Rectangular)
                return;

            for (int i = 0; i < n; i++)
            {
                // x runs from 0 at the first sample to 2 pi at the last, so the window is
                // symmetric; for n = 5 the middle sample gets x = pi and a Hanning weight of 1,
                // the two ends get 0.
                double x = 2.0 * Math.PI * i / (n - 1);
                double w;
                switch (type)
                {
                    case WindowType.Hanning:
                        w = 0.5 - 0.5 * Math.Cos(x);
                        break;
                    case WindowType.Hamming:
                        w = 0.54 - 0.46 * Math.Cos(x);
                        break;
                    case WindowType.Blackman:
                        w = 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                        break;
                    default:
                        w = 1.0;
                        break;
                }
                data[i] *= (float)w;
            }
        }
    }
}
