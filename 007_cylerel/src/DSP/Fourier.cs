using System;

namespace cylerel.DSP
{
    /// <summary>
    /// Discrete Fourier transforms. The forward transform uses exp(-2 pi i k t / n).
    /// </summary>
    public static class Fourier
    {
        /// <summary>
        /// Transforms the first n elements of data in place. Neither direction is scaled, so a
        /// forward then backward transform multiplies the data by n. n need not be a power of 2
        /// (other lengths take the slower direct sum).
        /// </summary>
        public static void FFT(Complex[] data, int n, TransformDirection direction)
        {
            if (n <= 1)
                return;

            double sign = (direction == TransformDirection.Forward) ? -1.0 : 1.0;

            if ((n & (n - 1)) != 0)
            {
                // The angle of k * t is that of (k * t) mod n: n values, worked out once.
                double[] cos = new double[n], sin = new double[n];
                for (int j = 0; j < n; j++)
                {
                    double a = sign * 2.0 * Math.PI * j / n;
                    cos[j] = Math.Cos(a);
                    sin[j] = Math.Sin(a);
                }
                Complex[] result = new Complex[n];
                for (int k = 0; k < n; k++)
                {
                    double re = 0, im = 0;
                    for (int t = 0; t < n; t++)
                    {
                        int j = (int)((long)k * t % n);
                        re += data[t].Re * cos[j] - data[t].Im * sin[j];
                        im += data[t].Re * sin[j] + data[t].Im * cos[j];
                    }
                    result[k].Re = (float)re;
                    result[k].Im = (float)im;
                }
                Array.Copy(result, data, n);
                return;
            }

            // Iterative radix-2: bit-reversal permutation, then butterflies.
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    Complex tmp = data[i];
                    data[i] = data[j];
                    data[j] = tmp;
                }
            }

            for (int len = 2; len <= n; len <<= 1)
            {
                double angle = sign * 2.0 * Math.PI / len;
                for (int k = 0; k < len / 2; k++)
                {
                    double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
                    for (int i = 0; i < n; i += len)
                    {
                        Complex u = data[i + k];
                        Complex v = data[i + k + len / 2];
                        double vr = v.Re * wr - v.Im * wi;
                        double vi = v.Re * wi + v.Im * wr;
                        data[i + k].Re = (float)(u.Re + vr);
                        data[i + k].Im = (float)(u.Im + vi);
                        data[i + k + len / 2].Re = (float)(u.Re - vr);
                        data[i + k + len / 2].Im = (float)(u.Im - vi);
                    }
                }
            }
        }

        /// <summary>
        /// Transforms n = 2 * halfLength real values in place. The forward transform is scaled by
        /// 1/n and packed as: data[0] = X[0], data[1] = X[n/2] (both real), then data[2k] and
        /// data[2k+1] the real and imaginary parts of X[k] for k = 1 .. n/2-1. The backward
        /// transform takes that packing, is not scaled, and gives back the real signal, so a
        /// forward then backward transform returns the original data.
        /// </summary>
        public static void RealFFT(float[] data, int halfLength, TransformDirection direction)
        {
            int n = 2 * halfLength;
            if (n < 2)
                return;

            Complex[] buffer = new Complex[n];

            if (direction == TransformDirection.Forward)
            {
                for (int t = 0; t < n; t++)
                    buffer[t].Re = data[t];

                FFT(buffer, n, TransformDirection.Forward);

                data[0] = buffer[0].Re / n;
                data[1] = buffer[halfLength].Re / n;
                for (int k = 1; k < halfLength; k++)
                {
                    data[2 * k] = buffer[k].Re / n;
                    data[2 * k + 1] = buffer[k].Im / n;
                }
            }
            else
            {
                // Rebuild the whole (conjugate-symmetric) spectrum from the packed half.
                buffer[0].Re = data[0];
                buffer[halfLength].Re = data[1];
                for (int k = 1; k < halfLength; k++)
                {
                    buffer[k].Re = data[2 * k];
                    buffer[k].Im = data[2 * k + 1];
                    buffer[n - k].Re = data[2 * k];
                    buffer[n - k].Im = -data[2 * k + 1];
                }

                FFT(buffer, n, TransformDirection.Backwards);

                for (int t = 0; t < n; t++)
                    data[t] = buffer[t].Re;
            }
        }

        /// <summary>
        /// The amplitude spectrum of a real signal of n samples: bins 0 to n/2, scaled so that a
        /// sine of amplitude A centred on a bin gives A there.
        /// </summary>
        public static Spectrum MagnitudeSpectrum(float[] data)
        {
            int n = data.Length;
            Complex[] buffer = new Complex[n];
            for (int t = 0; t < n; t++)
                buffer[t].Re = data[t];

            FFT(buffer, n, TransformDirection.Forward);

            float[] magnitudes = new float[n / 2 + 1];
            for (int k = 0; k < magnitudes.Length && k < n; k++)
            {
                float m = (float)Math.Sqrt(buffer[k].Re * buffer[k].Re + buffer[k].Im * buffer[k].Im) / n;
                // Bins other than DC and Nyquist also stand for their negative-frequency twin.
                magnitudes[k] = (k == 0 || 2 * k == n) ? m : 2 * m;
            }

            return new Spectrum(magnitudes);
        }
    }
}
