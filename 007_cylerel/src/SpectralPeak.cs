using System;

namespace cylerel
{
    /// <summary>
    /// A peak of a spectrum: its frequency (Hz) and magnitude.
    /// </summary>
    [Serializable()]
    public class SpectralPeak
    {
        public float frequency;
        public float magnitude;

        public SpectralPeak(float frequency, float magnitude)
        {
            this.frequency = frequency;
            this.magnitude = magnitude;
        }
    }
}
