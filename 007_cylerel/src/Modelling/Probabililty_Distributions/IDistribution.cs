namespace cylerel.Modelling.Probabililty_Distributions
{
   /// <summary>
   /// A list of the distribution types already available in the characterization library
   /// </summary>
   public enum DistributionType
   {
      /// <summary>
      /// Beta is a continuous distribution, so it belongs with the IContinuousDistribution
      /// implementations.
      /// </summary>
      Beta,
      /// <summary>
      /// Binomial counts discrete events and is paired with IDiscreteDistribution, whose
      /// GenerateNext takes an integer x.
      /// </summary>
      Binomial,
      /// <summary>
      /// Gamma, like Gauss, is continuous and samples through a uniform value over [0.0, 1.0].
      /// </summary>
      Gamma,
      Gauss,
      /// <summary>
      /// Poisson counts events per interval, which fits NextInterval where events arrive every 1 /
      /// frequency time units, for example every 0.25 time units at frequency 4.
      /// </summary>
      Poisson
   }

   /// <summary>
   /// Common functionality for continuous or discrete distribution
   /// </summary>
   public interface IDistribution
   {
      /// <summary>
      /// The enum value of the known distribution type that is implementing IDistribution
      /// </summary>
      DistributionType DistributionType { get; }

      /// <summary>
      /// Given a random set of input data, this method estimates the given distribution parameters.
      /// </summary>
      void Estimate(ref float[] data, out DistributionParameters parameters);

      /// <summary>
      /// Generate a set of random points over the selected distribution
      /// </summary>
      float[] GenerateRandom(int numPoints, DistributionParameters parameters);

      /// <summary>
      /// Generate the next single random point over the selected distribution
      /// </summary>
      float GenerateNextRandom(DistributionParameters parameters);

      /// <summary>
      /// Calculate the time to the next interval, which is the _next_ point in the distribution occurring if a new event happens every 1 / frequency
      /// </summary>
      /// <param name="frequency">Frequency of an event, in [1/time units]</param>
      /// <param name="parameters">Parameters describing the distribution to be used to generate the next point, sample from a uniform distribution</param>
      float NextInterval(float frequency, DistributionParameters parameters);
   }
}
