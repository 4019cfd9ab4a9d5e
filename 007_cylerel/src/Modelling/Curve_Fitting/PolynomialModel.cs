/*
 * Fits a polynomial of fixed degree by least squares and evaluates it. Regress builds the
 * Vandermonde system, solves it through SingularValueDecomposition and stores the coefficients
 * lowest power first; the regression function reads the observed x and those coefficients on every
 * call.
 */
using System;

namespace cylerel.Modelling.Curve_Fitting
{
    /// <summary>
    /// Least-squares polynomial y = a0 + a1*x + ... + ad*x^d.
    /// </summary>
    public class PolynomialModel : Regression
    {
        public PolynomialModel(int degree)
        {
            CurveType = CurveType.Polynomial;
            m_numObservedParameters = 1;
            // A degree-d polynomial has d + 1 coefficients.
            m_numRegressionParameters = degree + 1;

            m_regressionParameters = new Parameter[m_numRegressionParameters];
            m_observedParameters = new Parameter[] { new Parameter() };

            m_regressionFunction = () =>
            {
                // Horner's scheme from the highest power down.
                double x = ObservedParameters[0];
                double y = 0;
                for (int i = RegressionParameters.Length - 1; i >= 0; i--)
                    y = y * x + RegressionParameters[i];
                return y;
            };
        }

        public override Regression Regress(ref double[] dataX, ref double[] dataY)
        {
            m_dataLength = dataX.Length;
            m_data = Helper.MergeArrays(ref dataX, ref dataY);

            // Least squares on the Vandermonde matrix.
            MatrixNumeric a = new MatrixNumeric(Math.Max(m_dataLength, m_numRegressionParameters), m_numRegressionParameters);
            // Rows past the data stay zero; they give the decomposition the
            // at-least-as-many-rows-as-columns shape it requires without changing the squared
            // error.
            MatrixNumeric b = new MatrixNumeric(a.Rows, 1);
            for (int i = 0; i < m_dataLength; i++)
            {
                double power = 1;
                for (int j = 0; j < m_numRegressionParameters; j++)
                {
                    // Row i holds 1, x, x^2 and so on; for x = 3 and degree 2 it is 1, 3, 9.
                    a[i, j] = power;
                    power *= dataX[i];
                }
                b[i, 0] = dataY[i];
            }

            MatrixNumeric solution = new SingularValueDecomposition(a).SolveFor(b);
            for (int j = 0; j < m_numRegressionParameters; j++)
                m_regressionParameters[j] = new Parameter(solution[j, 0]);

            Finished = true;
            return this;
        }

        public override string ToString()
        {
            return "Polynomial Model: y = a0 + a1*x + ... + ad*x^d";
        }
    }
}
