using System;

namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// Array and evaluation helpers for the regressions.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Makes the 2 x n data array of a regression: row 0 holds x, row 1 holds y.
        /// </summary>
        public static double[,] MergeArrays(ref double[] dataX, ref double[] dataY)
        {
            if (dataX.Length != dataY.Length)
                throw new ArgumentException("The x and y arrays must have the same length.");

            double[,] data = new double[2, dataX.Length];
            for (int i = 0; i < dataX.Length; i++)
            {
                data[0, i] = dataX[i];
                data[1, i] = dataY[i];
            }
            return data;
        }

        /// <summary>
        /// The index of the largest value from index start on (-1 when there is none).
        /// </summary>
        public static int IndexOfMax(ref double[] values, int start)
        {
            int index = -1;
            for (int i = start; i < values.Length; i++)
            {
                if (index == -1 || values[i] > values[index])
                    index = i;
            }
            return index;
        }

        /// <summary>
        /// Fills calculatedY with the fitted values at the regression's own x data.
        /// </summary>
        public static void CalculateFitted(Regression regression, double[] calculatedY)
        {
            double[,] data = regression.Data;
            int numObserved = regression.ObservedParameters.Length;
            int count = Math.Min(calculatedY.Length, data.GetLength(1));

            for (int i = 0; i < count; i++)
            {
                for (int k = 0; k < numObserved; k++)
                    regression.ObservedParameters[k].Value = data[k, i];
                calculatedY[i] = regression.RegressionDelegate();
            }
        }

        /// <summary>
        /// Fills calculatedY with the fitted values at the given x points.
        /// </summary>
        public static void CalculateFitted(Regression regression, float[] xPoints, float[] calculatedY)
        {
            int count = Math.Min(xPoints.Length, calculatedY.Length);
            for (int i = 0; i < count; i++)
            {
                regression.ObservedParameters[0].Value = xPoints[i];
                calculatedY[i] = (float)regression.RegressionDelegate();
            }
        }

        /// <summary>
        /// The fitted value at one x point.
        /// </summary>
        public static void CalculateFitted(Regression regression, float xPoint, ref float yPoint)
        {
            regression.ObservedParameters[0].Value = xPoint;
            yPoint = (float)regression.RegressionDelegate();
        }
    }
}
