/*
 * Implements the normal distribution. GenerateNext evaluates its density at x, GenerateNextRandom
 * draws deviates by the polar Box–Muller method, GenerateRandom fills an array with such draws and
 * NextInterval rescales one draw. Each method casts the parameters with "as" to GaussParameters,
 * so any other type gives null and the property reads throw. Estimate builds the parameters from
 * the data's mean and standard deviation.
 */
using System;
using cylerel.Files;

namespace cylerel.Modelling.Probabililty_Distributions
{
    [ProbabilityDistribution("Gauss")]
    [Serializable()]
    public class Gauss : IContinuousDistribution
    {
        /// <summary>
        /// Each instance keeps its own Random, seeded by the default constructor.
        /// </summary>
        private Random rand = new Random();

        public override string ToString()
        {
            return "Gauss: f(x,mu,s)=1/(s*Sqrt(2*Pi))*Exp(-(x-m)^2/(2*s^2))";
        }


        #region IDistribution Members

        public DistributionType DistributionType
        {
            get { return cylerel.Modelling.Probabililty_Distributions.DistributionType.Gauss; }
        }

        public float GenerateNext(float x, DistributionParameters parameters)
        {
            GaussParameters gaussParams = parameters as GaussParameters;

            float sigma = gaussParams.Sigma;
            float mu = gaussParams.Mu;

            // With mu 0 and sigma 1, x = 0 gives a ≈ 0.3989, which is also fx.
            float a = 1/sigma/(float)Math.Sqrt(2*Math.PI);
            float tmp = (x-mu)*(x-mu)/(2*sigma*sigma);
            float fx = a*(float)Math.Exp(-tmp);

            return fx;
        }

        

        public float GenerateNextRandom(DistributionParameters parameters)
        {

            GaussParameters gaussParams = parameters as GaussParameters;

            double x1 = 0;
            double x2 = 0;
            double w = 0;
            double y = 0;

            float mu = gaussParams.Mu;
            float sigma = gaussParams.Sigma;

            // w starts at 0, so the loop runs at least once. It rejects points outside the unit
            // circle or at the origin, where the log or the division would fail.
            while ( (w >= 1) || (w == 0) )
            {
                x1 = 2*rand.NextDouble() - 1;
                x2 = 2*rand.NextDouble() - 1;
                w = x1*x1 + x2*x2;
            }

            // x1*y is a standard normal deviate, scaled by sigma and shifted by mu; the matching
            // deviate x2*y is not used.
            y = Math.Sqrt( (-2.0 * Math.Log(w))/w );
            return (float)(x1*y*sigma + mu);
        }

        public float[] GenerateRandom(int numPoints, DistributionParameters parameters)
        {
            float[] data = new float[numPoints];

            for (int i = 0; i < numPoints; i++)
            {
                data[i] = GenerateNextRandom(parameters);
            }

            return data;
        }

        

        public float NextInterval(float frequency, DistributionParameters parameters)
        {

            float pointVal = GenerateNextRandom(parameters);
            GaussParameters gaussParams = parameters as GaussParameters;
            // The draw is divided by mu and then by frequency, so a draw equal to mu gives
            // 1/frequency; with mu 10, a draw of 12 and frequency 2 the result is 0.6.
            pointVal /= gaussParams.Mu;
            pointVal /= frequency;
            return pointVal;
        }
        

        #endregion

        #region IProbabilityDistribution Members


        public void Estimate(ref float[] data, out DistributionParameters parameters)
        {
            float mean = ProbabilityHelperFunctions.Mean(ref data);
            float sigma = ProbabilityHelperFunctions.StandardDeviation(ref data);
            parameters = new GaussParameters(mean, sigma);
        }
        #endregion
    }
}
