using System;
using System.Xml;
using cylerel.Files;

namespace cylerel.Modelling.Probabililty_Distributions
{
    /// <summary>
    /// The parameters of a probability distribution, kept as XML attributes or binary data.
    /// </summary>
    [Serializable]
    public abstract class DistributionParameters
    {
        public abstract void ReadXml(XmlReader reader);
        public abstract void WriteXml(XmlWriter writer);
        public abstract void Write(ref EndianBinaryWriter writer);
    }
}
