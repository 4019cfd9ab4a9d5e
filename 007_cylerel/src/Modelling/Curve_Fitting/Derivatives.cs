using System;

namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// Numeric partial derivatives of a regression function by finite differences.
    /// </summary>
    public class Derivatives
    {
        private int m_points;

        /// <param name="points">The number of function points a difference uses: 2 gives one-sided
        /// differences, 3 or 4 central ones, 5 or more the five-point central formulas.</param>
        public Derivatives(int points)
        {
            m_points = points;
        }

        /// <summary>
        /// The derivative of the given order (1 or 2) of function with respect to parameter, at the
        /// parameter's current value, where the function's value is fx. The parameter's value is
        /// restored afterwards.
        /// </summary>
        public double ComputePartialDerivative(RegressionFunctionDelegate function, Parameter parameter, int order, double fx)
        {
            if (order != 1 && order != 2)
                throw new ArgumentException("Only first and second derivatives are computed.");

            double v = parameter.Value;
            double h = (order == 1 ? 1e-6 : 1e-4) * (Math.Abs(v) + 1.0);
            Func<double, double> f = delegate (double steps)
            {
                parameter.Value = v + steps * h;
                return function();
            };

            double result;
            try
            {
                if (m_points <= 2)
                {
                    result = (order == 1)
                        ? (f(1) - fx) / h
                        : (f(2) - 2 * f(1) + fx) / (h * h);
                }
                else if (m_points < 5)
                {
                    result = (order == 1)
                        ? (f(1) - f(-1)) / (2 * h)
                        : (f(1) - 2 * fx + f(-1)) / (h * h);
                }
                else
                {
                    result = (order == 1)
                        ? (-f(2) + 8 * f(1) - 8 * f(-1) + f(-2)) / (12 * h)
                        : (-f(2) + 16 * f(1) - 30 * fx + 16 * f(-1) - f(-2)) / (12 * h * h);
                }
            }
            finally
            {
                parameter.Value = v;
            }
            return result;
        }
    }
}
