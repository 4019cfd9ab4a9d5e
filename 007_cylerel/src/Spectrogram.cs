using System;
using System.Collections.Generic;
using cylerel.DSP;

namespace cylerel
{
    /// <summary>
    /// Short-time magnitude spectra of a signal: one Spectrum per frame of windowSize samples,
    /// frames starting hopSize samples apart.
    /// </summary>
    [Serializable()]
    public class Spectrogram
    {
        private Spectrum[] m_frames;
        private float m_sampleRate;

        public Spectrogram(Spectrum[] frames, float sampleRate)
        {
            m_frames = frames;
            m_sampleRate = sampleRate;
        }

        /// <param name="data">The signal.</param>
        /// <param name="windowSize">Samples per frame; zero-padded up to a power of 2 for the transform.</param>
        /// <param name="hopSize">Samples from one frame's start to the next (at least 1).</param>
        /// <param name="windowType">The window applied to each frame.</param>
        /// <param name="sampleRate">The signal's sample rate.</param>
        public Spectrogram(float[] data, int windowSize, int hopSize, Window.WindowType windowType, float sampleRate)
        {
            if (windowSize <= 0 || hopSize <= 0)
                throw new ArgumentException("The window and hop sizes must be positive.");

            m_sampleRate = sampleRate;
            List<Spectrum> frames = new List<Spectrum>();
            // A signal shorter than one window still gives one (zero-padded) frame.
            for (int start = 0; start == 0 || start + windowSize <= data.Length; start += hopSize)
            {
                float[] frame = new float[windowSize];
                Array.Copy(data, start, frame, 0, Math.Min(windowSize, data.Length - start));
                Window.ApplyWindow(frame, windowType);
                MathUtils.ZeroPad(ref frame);
                Spectrum spectrum = Fourier.MagnitudeSpectrum(frame);
                spectrum.SampleRate = (uint)sampleRate;
                spectrum.Offset = (uint)start;
                frames.Add(spectrum);
            }
            m_frames = frames.ToArray();
        }

        public Spectrum[] Frames
        {
            get { return m_frames; }
        }

        public float SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }

        /// <summary>
        /// Scales every magnitude so that the highest one in the whole spectrogram is 1.
        /// </summary>
        public void Normalize()
        {
            float max = 0.0f;
            foreach (Spectrum frame in m_frames)
                foreach (float m in frame.Magnitudes)
                    max = Math.Max(max, m);

            if (max == 0.0f)
                return;

            foreach (Spectrum frame in m_frames)
                for (int i = 0; i < frame.Magnitudes.Length; i++)
                    frame.Magnitudes[i] /= max;
        }
    }
}
