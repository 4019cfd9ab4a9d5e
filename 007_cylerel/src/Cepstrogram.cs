using System;

namespace cylerel
{
    /// <summary>
    /// Short-time cepstra of a signal, one frame of magnitudes per analysis frame.
    /// </summary>
    [Serializable()]
    public class Cepstrogram
    {
        private Spectrum[] m_frames;

        public Cepstrogram(Spectrum[] frames)
        {
            m_frames = frames;
        }

        public Spectrum[] Frames
        {
            get { return m_frames; }
        }
    }
}
