using System;

namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// Goodness-of-fit measures of a regression.
    /// </summary>
    public static class Statistics
    {
        /// <summary>
        /// The Pearson correlation between the observed y data and the fitted values at the same x
        /// (1 for a perfect fit; 0 when either set is constant).
        /// </summary>
        public static double PearsonCoefficient(Regression regression)
        {
            double[,] data = regression.Data;
            int n = data.GetLength(1);
            int row = regression.ObservedParameters.Length;
            double[] fitted = new double[n];
            Helper.CalculateFitted(regression, fitted);

            double meanY = 0, meanF = 0;
            for (int i = 0; i < n; i++)
            {
                meanY += data[row, i];
                meanF += fitted[i];
            }
            meanY /= n;
            meanF /= n;

            double sYF = 0, sYY = 0, sFF = 0;
            for (int i = 0; i < n; i++)
            {
                double dy = data[row, i] - meanY;
                double df = fitted[i] - meanF;
                sYF += dy * df;
                sYY += dy * dy;
                sFF += df * df;
            }

            if (sYY == 0 || sFF == 0)
                return 0;
            return sYF / Math.Sqrt(sYY * sFF);
        }
    }
}
