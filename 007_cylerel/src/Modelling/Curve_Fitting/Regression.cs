/*
 * Abstract base for curve-fitting models that holds the merged x/y data, the regression and
 * observed parameters, and the delegate that evaluates the model, and hands fitted-curve work to
 * Helper. Setting Finished snapshots the parameter values into m_coefficients. The tweak methods
 * perturb copies of that snapshot and write them back into RegressionParameters, so Finished must
 * be set after fitting and before any tweak or ApplyVariation call.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace cylerel.Modelling.Curve_Fitting
{
	[Serializable]
	public abstract class Regression : ICurveFit, IXmlSerializable
	{
		protected Parameter[] m_regressionParameters;
		protected Parameter[] m_observedParameters;
		protected RegressionFunctionDelegate m_regressionFunction;
		protected double[,] m_data;

		protected int m_dataLength;
		protected int m_numRegressionParameters;
		protected int m_numObservedParameters;

		protected double m_chiSquare;
		protected double m_chiSquareEpsilon;
		protected int m_numIterations;

		protected bool m_finished;
		/// <summary>
		/// Snapshot taken by the Finished setter; every tweak starts from it, so repeated tweaks do
		/// not compound.
		/// </summary>
		protected double[] m_coefficients;
		protected CurveType m_type;

		private Random m_rand = new Random();

		public Regression()
		{
		}

		public Regression(ref double[] dataX, ref double[] dataY)
		{
			m_dataLength = dataX.Length;
			m_data = Helper.MergeArrays(ref dataX, ref dataY);
		}

		public double PearsonCoefficient
		{
			get
			{
				return Statistics.PearsonCoefficient(this);
			}
		}

		/// <summary>
		/// Writes each value into the matching RegressionParameters entry, so those entries must
		/// already exist and that array must be at least as long as tweaks.
		/// </summary>
		private void TweakCoefficients(ref double[] tweaks)
		{
			for (int i = 0; i < tweaks.Length; i++)
			{
				RegressionParameters[i].Value = tweaks[i];
			}
		}

		private void TweakCoefficients(double tweakPercent)
		{
			double[] tweakedCoefficients = new double[m_coefficients.Length];

			if (tweakPercent == 0)
			{
				for (int i = 0; i < tweakedCoefficients.Length; i++)
					tweakedCoefficients[i] = m_coefficients[i];
			}
			else
			{
				tweakPercent = cylerel.DSP.MathUtils.Clamp((float)tweakPercent, 0, 100);

			    if (this is PolynomialModel)
				{
					// One shared random tweak in [-p/100, p/100) scales coefficient i by 1 +
					// i*tweak, so coefficient 0 never changes. Once the loop reaches maxIndex, a
					// negative tweak turns positive for that coefficient and every later one.
					// Example: tweak -0.02 with maxIndex 2 gives factors 1, 0.98, 1.04 and 1.06.
					double tweak = ((2.0 * m_rand.NextDouble() - 1.0) * tweakPercent / 100);
					int maxIndex = Helper.IndexOfMax(ref m_coefficients, 1);
					for (int i = 0; i < tweakedCoefficients.Length; i++)
					{
						if (tweak < 0 && i == maxIndex)
							tweak *= -1;
						tweakedCoefficients[i] = (1 + i * tweak) * m_coefficients[i];
					}
				}
				else
				{
					for (int i = 0; i < tweakedCoefficients.Length; i++)
					{
						// Each coefficient gets its own factor. With 10 percent and NextDouble
						// 0.75, tweak = 0.05 and the coefficient is multiplied by 1.05.
						double tweak = ((2.0 * m_rand.NextDouble() - 1.0) * tweakPercent / 100);
						tweakedCoefficients[i] = (1 + tweak) * m_coefficients[i];
					}
				}
			}

			TweakCoefficients(ref tweakedCoefficients);
		}

		public void TweakRandom(double minusPercent, double plusPercent)
		{
			Random r = new Random();
			// Picks a percentage uniformly between minusPercent and plusPercent, e.g. -5 and 5
			// with 0.3 give -2; the clamp downstream turns negative results into 0, which leaves
			// the coefficients unchanged.
			double rand = r.NextDouble();
			rand *= plusPercent - minusPercent;
			rand += minusPercent;
			TweakCoefficients(rand);
		}

		public void ApplyVariation(double[] calculatedY, double variation)
		{
			TweakCoefficients(variation);
			FittedCurve(calculatedY);
		}


		public void FittedCurve(double[] calculatedY)
		{
			Helper.CalculateFitted(this, calculatedY);
		}


		public void FittedCurve(float[] xPoints, float[] calculatedY)
		{
			Helper.CalculateFitted(this, xPoints, calculatedY);
		}

		public void FittedValue(float xPoint, ref float yPoint)
		{
			Helper.CalculateFitted(this, xPoint, ref yPoint);
		}

		public override string ToString()
		{
			return base.ToString();
		}


		public bool Finished
		{
			get
			{
				return m_finished;
			}
			set
			{
				// Rebuilds the snapshot whatever value is assigned, and null parameter slots leave
				// 0 in their place.
				m_coefficients = new double[m_regressionParameters.Length];
				for (int i = 0; i < m_coefficients.Length; i++)
				{
					if (m_regressionParameters[i] != null)
					{
						m_coefficients[i] = m_regressionParameters[i].Value;
					}
				}
				m_finished = value;
			}
		}

		public CurveType CurveType
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type = value;
			}
		}

		public int DataLength
		{
			get
			{
				return m_dataLength;
			}
			set
			{
				m_dataLength = value;
			}
		}

		public Parameter[] RegressionParameters
		{
			get
			{
				return m_regressionParameters;
			}
			set
			{
				m_regressionParameters = value;
			}
		}

		public Parameter[] ObservedParameters
		{
			get
			{
				return m_observedParameters;
			}
			set
			{
				m_observedParameters = value;
			}
		}

		public RegressionFunctionDelegate RegressionDelegate
		{
			get
			{
				return m_regressionFunction;
			}
			set
			{
				m_regressionFunction = value;
			}
		}

		public double[,] Data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
			}
		}

		public abstract Regression Regress(ref double[] dataX, ref double[] dataY);

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
		}

		public void WriteXml(XmlWriter writer)
		{
		}
		#endregion
	}
}
