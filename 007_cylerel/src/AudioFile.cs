using System;

namespace cylerel
{
    /// <summary>
    /// Interleaved audio data held in memory with its format.
    /// </summary>
    [Serializable()]
    public class AudioFile
    {
        public AudioFile()
        {
        }

        /// <summary>Interleaved samples, Frames * Channels of them.</summary>
        public float[] Data { get; set; }
        public uint Channels { get; set; }
        public ushort BitDepth { get; set; }
        public uint SampleRate { get; set; }
        public uint Frames { get; set; }
    }
}
