namespace cylerel.Modelling.Probabililty_Distributions
{
   /// <summary>
   /// A common interface for implementing continuous probability distributions
   /// </summary>
   public interface IContinuousDistribution : IDistribution
   {
      /// <summary>
      /// Generate the next point in the distribution function, sampling from a uniform distribution over [0.0, 1.0]
      /// The results are mapped over the range of the independent variable x by application of the DistributionParameters structure
      /// </summary>
      /// <param name="x">Sample from a uniform distribution over [0.0, 1.0]</param>
      /// <param name="parameters">Parameters describing the distribution to be used to generate the next point, sample from a uniform distribution</param>
      float GenerateNext(float x, DistributionParameters parameters);
   }
}
