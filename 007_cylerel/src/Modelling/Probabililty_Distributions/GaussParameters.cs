/*
 * Holds the mean (Mu) and standard deviation (Sigma) of a Gauss distribution and stores them as
 * XML attributes or as two binary floats.
 */
using System;
using System.Xml;
using cylerel.Files;

namespace cylerel.Modelling.Probabililty_Distributions
{
     [ProbabilityDistributionParameters("GaussParameters")]
     [Serializable()]
    public class GaussParameters : DistributionParameters
    {
        private float m_mu;
        private float m_sigma;

        public GaussParameters() {}
        
        public GaussParameters(float mu, float sigma) 
        { 
            m_mu = mu;	
            m_sigma = sigma;
        }

        public float Mu
        {
            set { m_mu = value; }
            get { return m_mu; }
        }

        public float Sigma
        {
            set { m_sigma = value; }
            get { return m_sigma; }
        }

        #region DistributionParameters Members

        /// <summary>
        /// Conversion uses the current culture, as WriteXml's ToString does. A parse error is
        /// swallowed, leaving Sigma, or both fields if Mu fails, at their earlier values, and a
        /// missing attribute converts to 0.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            try
            {
                m_mu = Convert.ToSingle(reader["Mu"]);
                m_sigma = Convert.ToSingle(reader["Sigma"]);
            }
            catch { }
        }

        public override void WriteXml(XmlWriter writer)
        {
            // The type attribute records the concrete class name next to the values.
            writer.WriteAttributeString("type", this.GetType().ToString());
            writer.WriteAttributeString("Mu", this.Mu.ToString());
            writer.WriteAttributeString("Sigma", this.Sigma.ToString());
        }

        public override void Write(ref EndianBinaryWriter writer)
        {
            // Mu is written before Sigma, so a reader must take them in that order.
            writer.Write(m_mu);
            writer.Write(m_sigma);
            writer.AlignToWord(4);
        }

        #endregion
    }
}
