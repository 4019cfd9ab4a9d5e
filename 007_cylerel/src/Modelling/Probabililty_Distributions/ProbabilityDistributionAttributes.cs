using System;

namespace cylerel.Modelling.Probabililty_Distributions
{
    /// <summary>
    /// Names a probability distribution class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProbabilityDistributionAttribute : Attribute
    {
        public readonly string m_name;

        public ProbabilityDistributionAttribute(string name)
        {
            m_name = name;
        }
    }

    /// <summary>
    /// Names the parameters class of a probability distribution.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProbabilityDistributionParametersAttribute : Attribute
    {
        public readonly string m_name;

        public ProbabilityDistributionParametersAttribute(string name)
        {
            m_name = name;
        }
    }
}
