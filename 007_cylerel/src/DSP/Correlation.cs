using System;

namespace cylerel.DSP
{
	public class Correlation
	{
		/// <summary>
		/// Unnormalized: lag d sums N - d products, so values shrink with lag just from having
		/// fewer terms. acf[0] is the signal energy. ref is not needed; data is only read.
		/// </summary>
		public static float[] AutoCorrelation(ref float[] data)
		{
			// Direct auto-correlation implementation
			// Not very efficient for large data sets (O(n^2) operations)

			uint N = (uint)data.Length;
			float[] acf = new float[N];

			for (uint d = 0; d < N; d++)
			{
				float corr = 0;
				for (uint i = 0; i < N - d; i++)
				{
					corr += data[i] * data[i + d];
				}
				acf[d] = corr;
			}
			return acf;
		}

		public float[] ACF(ref float[] data)
		{
			// Calculate the auto-correlation function

			// Number of samples
			ushort length = (ushort)data.Length;
			// Padding to twice the length makes the circular correlation of the FFT equal the
			// linear one for all lags below length.
			Complex[] buffer = new Complex[2 * length];
			Complex[] temp = new Complex[2 * length];

			int i;

			for (i = 0; i < length; i++)
			{
				buffer[i].Re = data[i];
				buffer[i].Im = 0;
			}

			// Zero pad
			for (i = length; i < 2 * length; i++)
			{
				buffer[i].Re = 0;
				buffer[i].Im = 0;
			}

			// Locks only the FFT calls and only on this instance; other instances calling
			// Fourier.FFT are not serialised by it.
			lock (this)
			{
				Fourier.FFT(buffer, 2 * length, TransformDirection.Forward);
			}

			// temp and buffer are the same array after this, so the power spectrum is computed in
			// place, each element read before it is overwritten.
			temp = buffer;

			// Calculate the power spectrum
			for (i = 0; i < 2 * length; i++)
			{
				buffer[i].Re = temp[i].Re * temp[i].Re + temp[i].Im * temp[i].Im;
				buffer[i].Im = 0;
			}

			lock (this)
			{
				// After the inverse transform temp holds the correlation, since it refers to the
				// same array as buffer.
				Fourier.FFT(buffer, 2 * length, TransformDirection.Backwards);
			}

			// Normalize
			float[] ret = new float[length];
			for (int j = 0; j < length; j++)
			{
				// Divides by 2*length for the inverse FFT scaling, then by (length - j)/length to
				// undo the fewer overlapping terms at lag j.
				ret[j] = temp[j].Re / (2 * length) * ((float)length / (length - j));
			}

			return ret;
		}

		/// <summary>
		/// Average magnitude difference: near 0 at lags matching the period, unlike the ACF which
		/// peaks there. amdf[0] is always 0.
		/// </summary>
		public static float[] AMDF(ref float[] data)
		{
			uint N = (uint)data.Length;
			float[] amdf = new float[N];

			for (uint d = 0; d < N; d++)
			{
				float corr = 0;
				for (uint i = 0; i < N - d; i++)
				{
					corr += Math.Abs(data[i] - data[i + d]);
				}
				// Dividing by the overlap N - d makes lags comparable; d never reaches N, so this
				// never divides by zero.
				amdf[d] = (corr / (N - d));
			}
			return amdf;
		}

		public static float[] ASDF(ref float[] data)
		{
			uint N = (uint)data.Length;
			float[] asdf = new float[N];

			for (uint d = 0; d < N; d++)
			{
				float corr = 0;
				for (uint i = 0; i < N - d; i++)
				{
					// Math.Pow on a double for a square; the result is the same as multiplying the
					// difference by itself.
					corr += (float)System.Math.Pow((data[i] - data[i + d]), 2);
				}
				asdf[d] = corr / (N - d);
			}
			return asdf;
		}


		public static float[] WeightedAutocorrelation(ref float[] data)
		{
			uint N = (uint)data.Length;
			float[] waf = new float[N];

			for (uint d = 0; d < N; d++)
			{
				float corr = 0;
				float amdfval = 0;
				for (uint i = 0; i < N - d; i++)
				{
					amdfval += Math.Abs(data[i] - data[i + d]);
					corr += data[i] * data[i + d];
				}
				amdfval /= (N - d);
				corr /= (N - d);
				// Dividing the correlation by the AMDF emphasises lags that are both correlated
				// and similar; the +1 keeps lag 0, where AMDF is 0, finite.
				waf[d] = (corr / (amdfval + 1));
			}
			return waf;
		}

		/// <summary>
		/// Only x.Length is used, so y must be at least as long as x. Inputs are read and not
		/// changed.
		/// </summary>
		public static float PearsonCoefficient(ref float[] x, ref float[] y)
		{

			//-------------------------------------------------------------------------
			//
			// Computes the coefficient of linear
			// correlation.
			//
			//  Adapted from:
			//      Numerical Recipes: The Art of
			//      Scientific Computing.
			//      William H. Press & others..
			//      Cambridge University Press,
			//      1986.
			//-------------------------------------------------------------------------

			uint n = (uint)x.Length;
			uint j = 0;
			float ret = 0;
			float xt = default(float);
			float yt = default(float);
			float syy = 0;
			float sxy = 0;
			float sxx = 0;
			float ay = 0;
			float ax = 0;
			//-------------------------------------------------------------------------
			// Find the means, then the
			// sums of squares and products
			//-------------------------------------------------------------------------
			sxy = 0;
			sxx = 0;
			syy = 0;
			// Fewer than two points have no spread, so 0 is returned instead of dividing by zero.
			if (n <= 1)
			{
				ret = 0;
				return ret;
			}

			//-------------------------------------------------------------------------
			//+++ Find the means +++

			xt = 0;
			yt = 0;
			j = 0;
			while (j <= n - 1)
			{
				xt += x[j];
				yt += y[j];
				j += 1;
			}
			xt /= n;
			yt /= n;

			//+++   Calculate correlation parameters +++

			sxy = 0;
			sxx = 0;
			syy = 0;
			j = 0;
			while (j <= n - 1)
			{
				ax = x[j] - xt;
				ay = y[j] - yt;
				sxx += ax * ax;
				syy += ay * ay;
				sxy += ax * ay;
				j += 1;
			}

			//+++   Find the r coefficient   +++

			if (sxx == 0 | syy == 0)
			{
				ret = 0;
			}
			else
			{
				ret = sxy / (float)(Math.Sqrt(sxx) * Math.Sqrt(syy));
			}

			return ret;
		}

		public static float SpearmanCoefficent(ref float[] x, ref float[] y)
		{
			float ret = 0;

			// Rank rewrites its array, so local copies are ranked; the caller's x and y keep
			// referring to the originals.
			float[] rx = (float[])x.Clone();
			float[] ry = (float[])y.Clone();

			// convert all data points to ascending ranked order
			Rank(ref rx);
			Rank(ref ry);

			//  find the pearson coefficient for the ranked scores
			ret = PearsonCoefficient(ref rx, ref ry);
			return ret;
		}

		private static void Rank(ref float[] x)
		{

			//-------------------------------------------------------------------------
			//
			// Ranks an array to ascending order.
			// Best method for general use.  Can
			// also be used as pre-processor for
			// non-parametric methods.
			//
			//-------------------------------------------------------------------------

			uint n = (uint)x.Length;
			uint i = 0;
			uint savj = 0;
			uint j = 0;
			uint ir = 0;
			float RA = 0;
			uint l = 0;
			float[] wksp = new float[0];
			uint[] indx = new uint[0];

			// Empty input throws here on x[0]; a single value gets rank 1.
			if (n <= 1)
			{
				x[0] = 1;
				return;
			}

			//+++ Allocate work space  +++

			wksp = new float[n - 1 + 1];
			// indx follows wksp through the sort so each sorted value remembers its original
			// position.
			indx = new uint[n - 1 + 1];

			//+++ Generate the initial conditions +++

			i = 0;
			while (i <= n - 1)
			{
				wksp[i] = x[i];
				indx[i] = i;
				i += 1;
			}

			//+++ Sort the array(wksp) by the heap sort +++
			//+++++++++++++++++ method +++++++++++++++++++
			//---------------------------------------------
			if (n != 1)
			{
				// Build the heap by moving each element up
				i = 2;
				// Builds a max-heap using 1-based heap positions, hence the -1 on each array
				// index.
				do
				{
					ir = i;
					while (ir != 1)
					{
						l = ir / 2;
						if (wksp[l - 1] >= wksp[ir - 1])
						{
							ir = 1;
						}
						else
						{
							RA = wksp[l - 1];
							wksp[l - 1] = wksp[ir - 1];
							wksp[ir - 1] = RA;
							savj = indx[l - 1];
							indx[l - 1] = indx[ir - 1];
							indx[ir - 1] = savj;
							ir = l;
						}
					}
					i += 1;
				} while (i <= n);

				// Move the largest element to the end and restore the heap
				i = n - 1;
				// Repeatedly swaps the maximum to position i, giving ascending order.
				do
				{
					RA = wksp[i];
					wksp[i] = wksp[0];
					wksp[0] = RA;
					savj = indx[i];
					indx[i] = indx[0];
					indx[0] = savj;
					ir = 1;
					while (ir != 0)
					{
						l = 2 * ir;
						if (l > i)
						{
							ir = 0;
						}
						else
						{
							if (l < i && wksp[l] > wksp[l - 1])
							{
								l += 1;
							}
							if (wksp[ir - 1] >= wksp[l - 1])
							{
								ir = 0;
							}
							else
							{
								RA = wksp[l - 1];
								wksp[l - 1] = wksp[ir - 1];
								wksp[ir - 1] = RA;
								savj = indx[l - 1];
								indx[l - 1] = indx[ir - 1];
								indx[ir - 1] = savj;
								ir = l;
							}
						}
					}
					i -= 1;
				} while (i >= 1);
			}

			//+++ Average up the equall ranking scores +++
			//+++  (to ensure that are no ties)       +++

			i = 0;
			// Equal values in sorted order get the mean of their 1-based ranks. Example: values 5,
			// 7, 7, 9 rank 1, 2.5, 2.5, 4.
			while (i <= n - 1)
			{
				j = i + 1;
				while (j <= n - 1)
				{
					if (wksp[j] != wksp[i])
					{
						break;
					}
					j += 1;
				}
				for (l = i; l <= j - 1; l++)
				{
					// The float divisor keeps the half rank; integer division would give the wrong
					// mean for even-sized ties.
					wksp[l] = 1 + ((i + j - 1) / (float)2);
				}
				i = j;
			}

			//+++++++++++ Return the results +++++++++++++
			for (i = 0; i <= n - 1; i++)
			{
				// Writes each rank back to the value's original position.
				x[indx[i]] = wksp[i];
			}

		}
	}
}
