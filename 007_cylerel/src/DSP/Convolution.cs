namespace cylerel.DSP
{
    /// <summary>
    /// Provides methods to perform convolution with float arrays.
    /// </summary>
    public class Convolution
    {
        private Convolution() { }
        
        /// <summary>
        /// Convolves the two signals first, and then returns the convolved signal.
        /// </summary>
        /// <param name="a">float Data</param>
        /// <param name="b">float Data</param>
        /// <returns>Convolution of two signals</returns>
        public static float[] Convolve(float[] a, float[] b)
        {
            //                                     length of output  
            float[] convolution = new float[a.Length + b.Length - 1];

            // Convolve with the shortest signal first even though
            // convolution is commutative.  
            if (a.Length > b.Length)
            {
                // Swap a,b.
                float[] tmp = a;
                // After the swap a is never the longer of the two, so each output sums at most
                // a.Length products.
                a = b;
                b = tmp;
            }

            for (int outIndex = 0; outIndex < convolution.Length; outIndex++)
            {
                convolution[outIndex] = 0.0f;
                int start = 0;

                // start and end keep both indices in range: j <= b.Length - 1 and outIndex - j <=
                // a.Length - 1. For example, with a of length 2, b of length 3 and outIndex 3,
                // only b[2] * a[1] is added.
                if (outIndex > (a.Length - 1))
                    start = outIndex - a.Length + 1;

                int end = outIndex;

                if (end > b.Length - 1)
                    end = b.Length - 1;

                for (int j = start; j <= end; j++)
                    convolution[outIndex] += b[j] * a[outIndex - j];
            }

            return convolution;
        }

        /// <summary>
        /// Convolves the two signals first, and then returns the convolved signal.
        /// This method performs the convolution by Overlap-Add algorithm on the Fourier Domain.
        /// This method is faster for very large data sets.
        /// </summary>
        /// <param name="h">Impulse response</param>
        /// <param name="x">Signal</param>
        /// <returns>Convolution of two signals</returns>
        public static float[] ConvolveUsingFFT(float[] h, float[] x)
        {
            // Output signal.
            float[] y = new float[h.Length + x.Length - 1];

            /*
             *  STEP 1: Computing the FFT of the impulse response
             */
            int NH = h.Length; // impulse response length
            int NX = x.Length; // signal length
            int LH = NH - 1;
            // Each block of NH input samples convolved with h has 2NH - 1 values. Rounding that up
            // to a power of two stops the circular transform from wrapping, so NH = 100 gives 199,
            // then 256.
            int NFFT = 2 * NH - 1;

            // NFFT must be an exact power of two.
            int n = MathUtils.NextPowerOf2(NFFT);

            // half the length of NFFT for the FFT computation
            int en = n >> 1;
                        
            // zeropad impulse response
            MathUtils.ZeroPad( ref h, n);

            // Computes the Real FFT of the impulse response signal
            Fourier.RealFFT(h, en, TransformDirection.Forward);

            // h contains the FFT of the impulse response signal
            for (int k = 0; k < n; k++)
                h[k] *= n;

            // c is our output signal
            float[] c = new float[n];

            // tmp2 keeps the previous remainder data of length NH-1
            float[] tmp2 = new float[NH - 1];

            // at this point, the h array has already been FFT
            // we can start taking in NFFT chunks of x and overlapping
            // NH-1 from the previous NFFT into the output y_k

            bool EOF = false; // end of file flag
            int n_x = 0; // pointer to position in x
            int n_y = 0; // pointer to current position in y
            int n_tmp = 0; // pointer to the position in temp array
                                    
            while (!EOF)
            {
               // read in NFFT values from x, pad with 0 if EOF
                float[] tmp = new float[n];

                // read in data from the input signal
                for (n_tmp = 0; n_x < NX && n_tmp < (NH); n_tmp++, n_x++)
                    tmp[n_tmp] = x[n_x];

                // check if we've reached the EOF
                if (n_tmp != NH)
                    // EOF reached if n_x > NX, not necessarily end of this read
                    EOF = true;

                // take FFT of x_k
                Fourier.RealFFT(tmp, en, TransformDirection.Forward);

                // convolve in the freq domain: c_k = h*x_k
                // multiply both complex FFTs
                // write the result into c
                cmult(c, h, tmp, n);

                // take the IFFT of that result to convert back into the 
                // time domain
                Fourier.RealFFT(c, en, TransformDirection.Backwards);

                // Overlap from previous remainder
                for (int i = 0; i < NH - 1; i++)
                {
                    // Add the stored tail before overwriting it. Values from NH onward spill past
                    // this block and are added to the start of the next one.
                    c[i] += tmp2[i]; // overlap from last time
                    tmp2[i] = c[NH + i]; // store the remainder from this calc
                }

                // assign values to output array
                for (int i = 0; i < n_tmp; i++)
                {
                    // Only n_tmp values per block are final. The rest wait for the next block's
                    // overlap.
                    y[n_y] = c[i];
                    n_y++;
                }
            }

            // out of data now, clean up the overlap array
            for (int i = 0; i < LH; i++)
            {
                // After the last block, its LH tail values starting at n_tmp complete y, for NX +
                // NH - 1 values in all.
                y[n_y] = c[i + n_tmp];
                n_y++;
            }

            return y;
        }
        
        private static void cmult(float[] c, float[] a, float[] b, int N)
        {
            // Elements 0 and 1 are purely real and multiply alone. From index 2 on, the arrays
            // hold interleaved real and imaginary pairs.
            c[0] = a[0] * b[0];
            c[1] = a[1] * b[1];

            for (int i = 3, j = 2; j < N; j += 2, i += 2)
            {
                c[j] = a[j] * b[j] - a[i] * b[i];
                c[i] = a[j] * b[i] + a[i] * b[j];
            }
        }
    }
}
