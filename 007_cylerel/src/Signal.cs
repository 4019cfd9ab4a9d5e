using System;

namespace cylerel
{
    /// <summary>
    /// A mono sample signal with its sample rate and its offset (in samples) inside a longer signal.
    /// </summary>
    [Serializable()]
    public class Signal
    {
        private float[] m_data;
        private float m_sampleRate = 44100.0f;
        private uint m_offset = 0;

        /// <summary>
        /// Wraps the given array (no copy) at the given sample rate.
        /// </summary>
        public Signal(float[] data, float sampleRate)
        {
            m_data = data;
            m_sampleRate = sampleRate;
        }

        /// <summary>
        /// Makes a deep copy of another signal.
        /// </summary>
        public Signal(Signal copy)
        {
            m_data = (float[])copy.Data.Clone();
            m_sampleRate = copy.SampleRate;
            m_offset = copy.Offset;
        }

        /// <summary>
        /// Makes a silent signal of the given number of samples.
        /// </summary>
        public Signal(uint length)
        {
            m_data = new float[length];
        }

        public float[] Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public float SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }

        public uint Length
        {
            get { return (uint)m_data.Length; }
        }

        public uint Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        /// <summary>
        /// Scales the samples so that the highest absolute value is 1. A silent signal stays silent.
        /// </summary>
        public void Normalize()
        {
            float max = 0.0f;
            for (int i = 0; i < m_data.Length; i++)
                max = Math.Max(max, Math.Abs(m_data[i]));

            if (max == 0.0f)
                return;

            for (int i = 0; i < m_data.Length; i++)
                m_data[i] /= max;
        }
    }
}
