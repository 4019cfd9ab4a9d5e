using System;

namespace cylerel
{
    /// <summary>
    /// The magnitudes of one spectrum (bins 0 to N/2 of an N-point transform), the sample rate
    /// of the transformed signal and its offset (in samples) inside the whole signal.
    /// </summary>
    [Serializable()]
    public class Spectrum
    {
        private float[] m_magnitudes;

        public Spectrum(float[] magnitudes)
        {
            m_magnitudes = magnitudes;
        }

        public float[] Magnitudes
        {
            get { return m_magnitudes; }
        }

        public uint SampleRate { get; set; }

        public uint Offset { get; set; }
    }
}
