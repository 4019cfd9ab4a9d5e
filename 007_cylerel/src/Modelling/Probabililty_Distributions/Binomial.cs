/*
 * Binomial models the binomial distribution and BinomialParameters carries its trial count N and
 * success probability P. GenerateNext evaluates the probability of x successes with Gamma-based
 * coefficients, while the random methods count simulated Bernoulli trials drawn from one Random
 * per Binomial instance. NextInterval turns a random draw into an interval scaled by the mean N*P,
 * and Estimate fits N and P from sample data by matching the mean and variance. The parameters
 * persist as XML attributes or through a binary writer.
 */
namespace cylerel.Modelling.Probabililty_Distributions
{
    using System;

    [Serializable, ProbabilityDistribution("Binomial")]
    public class Binomial : IDiscreteDistribution
    {
        System.Random rand = new System.Random();

        public override string ToString()
        {
            return "Binomial: f(x,n,p)=(n!/(x!*(n-x)!)*p^x*(1-p)^(n-x)";
        }

        #region IProbabilityDistribution Members
                
        public DistributionType DistributionType
        {
            get { return DistributionType.Binomial;}
        }

        public float GenerateNext(int x, DistributionParameters parameters)
        {
            BinomialParameters bp = parameters as BinomialParameters;
            int n = bp.N;
            float p = bp.P;

            // Combines Gamma(n+1)/(Gamma(x+1)*Gamma(n-x+1)) with p^x*(1-p)^(n-x); the result is
            // cast to float at the end.
            return (float)(ProbabilityHelperFunctions.Gamma(n + 1) * Math.Pow(p, x) * Math.Pow(1.0f - p, n - x) / ProbabilityHelperFunctions.Gamma(x + 1) / ProbabilityHelperFunctions.Gamma(n - x + 1));
        }

        public float GenerateNextRandom(DistributionParameters parameters)
        {
            BinomialParameters bp = parameters as BinomialParameters;
            int n = bp.N;
            float p = bp.P;

            // X counts the trials whose uniform draw in [0,1) falls below p, so p<=0 gives 0, p>=1
            // gives n, and n<=0 gives 0.
            float X = 0.0f;
            for (int i = 0; i < n; i++)
            {
                if (rand.NextDouble() < p) X+=1.0f;
            }

            return X;
        }

        public float[] GenerateRandom(int numPoints, DistributionParameters parameters)
        {
            float[] X = new float[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                X[i] = GenerateNextRandom(parameters);
            }

            return X;
        }
                
        public float NextInterval( float frequency, DistributionParameters parameters )
        {
            float X = GenerateNextRandom(parameters);
            BinomialParameters bp = parameters as BinomialParameters;

            // Divides by the mean n*p and then by frequency: with n=10, p=0.5 and a draw of 5, X
            // becomes 1, and with frequency 2 it becomes 0.5.
            X /= (bp.N * bp.P);
            X /= frequency;

            return X;
        }

        public void Estimate(ref float[] data, out DistributionParameters parameters)
        {
            float M = ProbabilityHelperFunctions.Mean(ref data);
            float V = ProbabilityHelperFunctions.Variance(ref data);

            // Method of moments from mean n*p and variance n*p*(1-p); with M=4 and V=2 this gives
            // N=8 and p=0.5, and the int cast truncates N toward zero.
            int N_est = (int)(M * M / (M - V));
            float p_est = 1 - V / M;

            parameters = new BinomialParameters(N_est, p_est);
        }

        #endregion
    }

    [Serializable]
    [ProbabilityDistributionParameters("BinomialParameters")]
    public class BinomialParameters : DistributionParameters
    {
        private int m_n;
        private float m_p;

        public BinomialParameters()
        {}

        public BinomialParameters(int n, float p)
        {
            m_n = n;
            m_p = p;
        }
        
        public int N
        {
            get { return m_n;  }
            set { m_n = value; }
        }

        public float P
        {
            get { return m_p;  }
            set { m_p = value; }
        }

        #region IOpDataPersist Members

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            try
            {
                // A failed conversion is swallowed, so each field keeps its earlier value unless
                // it was already assigned before the failure.
                m_n = Convert.ToInt32(reader["N"]);
                m_p = Convert.ToSingle(reader["P"]);
            }
            catch
            {}
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("type", this.GetType().ToString());
            writer.WriteAttributeString("N", this.N.ToString());
            writer.WriteAttributeString("P", this.P.ToString());
        }

        public override void Write(ref cylerel.Files.EndianBinaryWriter writer)
        {
            writer.Write(m_n);
            writer.Write(m_p);

            writer.AlignToWord(4);
        }

        #endregion
    }
}
