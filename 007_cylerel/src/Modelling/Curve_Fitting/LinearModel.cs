/*
 * Fits a straight line y = a + b*x to paired data by closed-form least squares. The constructor
 * sets up the parameter arrays and a delegate that evaluates a + b*x from the first observed
 * parameter. Regress then fills both coefficients and marks the model finished.
 */
namespace cylerel.Modelling.Curve_Fitting
{
	[RegressionModel("Linear Model")]
	public class LinearModel : Regression
	{
		public LinearModel()
		{
			CurveType = CurveType.Linear;
			m_numObservedParameters = 1;
			m_numRegressionParameters = 2;
			
			m_regressionFunction = () => (double)RegressionParameters[0] + (double)RegressionParameters[1] * (double)ObservedParameters[0];
			
			m_regressionParameters = new Parameter[m_numRegressionParameters];
			m_observedParameters = new Parameter[m_numObservedParameters];
			
			for (int i = 0; i < m_numObservedParameters; i++)
			{
				m_observedParameters[i] = new Parameter();
			}
		}

		public override Regression Regress(ref double[] dataX, ref double[] dataY)
		{
			m_dataLength = dataX.Length;
			m_data = Helper.MergeArrays(ref dataX, ref dataY);
			// Calculate the coefficients
			double xt = 0;
			double yt = 0;
			double sxy = 0;
			double sxx = 0;
			for (int j = 0; j < m_dataLength; j++)
			{
				xt += m_data[0, j];
				yt += m_data[1, j];
				sxx += (m_data[0, j] * m_data[0, j]);
				sxy += (m_data[0, j] * m_data[1, j]);
			}
			// This least-squares denominator is 0 when every x is equal. Example: the points (0,1)
			// and (1,3) give d = 2*1 - 1*1 = 1, a = (4*1 - 1*3)/1 = 1 and b = (2*3 - 1*4)/1 = 2.
			double d = m_dataLength * sxx - xt * xt;
			if (d != 0)
			{
				m_regressionParameters[0] = new Parameter((yt * sxx - xt * sxy) / d);
				m_regressionParameters[1] = new Parameter((m_dataLength * sxy - xt * yt) / d);
			}
			else
			{
				m_regressionParameters[0] = new Parameter(0);
				m_regressionParameters[1] = new Parameter(0);
			}

			Finished = true;
			return this;
		}

		public override string ToString()
		{
			return "Linearl Model: y = a + b*x";
		}
	}
}
