#region

#endregion

namespace cylerel.Modelling.Probabililty_Distributions
{
   /// <summary>
   /// A common interface for implementing discrete probability distributions
   /// </summary>
   public interface IDiscreteDistribution : IDistribution
   {
      /// <summary>
      /// Generate the next point in the distribution function for the discrete value x.
      /// The results are mapped over the range of the independent variable x by application of the DistributionParameters structure
      /// </summary>
      /// <param name="x">Discrete value of the independent variable</param>
      /// <param name="parameters">Parameters describing the distribution to be used to generate the next point</param>
      float GenerateNext(int x, DistributionParameters parameters);
   }
}
