// Stand-in for the native half of cylerel.VstHost (interop.cylerelVstHost.dll): the audio block and
// parameter value classes the C++/CLI VST host passed to and from its effect chains.
using System;

namespace cylerel.VstHost
{
    /// <summary>
    /// One block of audio for Host.Process. The host writes the processed audio into OutputAudio
    /// and sets NumOutputFrames.
    /// </summary>
    public class ProcessBlock : IDisposable
    {
        /// <summary>Planar: one channel after the other; Interleaved: frame by frame.</summary>
        public enum AudioBufferFormat
        {
            Planar,
            Interleaved
        }

        public ProcessBlock()
        {
            BufferFormat = AudioBufferFormat.Interleaved;
        }

        public float[] InputAudio { get; set; }
        public float[] OutputAudio { get; set; }
        public uint NumInputFrames { get; set; }
        public uint NumInputChannels { get; set; }
        public uint NumOutputChannels { get; set; }
        public uint MaxOutputLenInFrames { get; set; }
        public uint NumOutputFrames { get; internal set; }
        public AudioBufferFormat BufferFormat { get; set; }

        /// <summary>The buffers belong to the caller, so there is nothing to free.</summary>
        public void Dispose()
        {
            InputAudio = null;
            OutputAudio = null;
        }
    }

    /// <summary>A parameter of a plug-in in an effect chain, as read by GetPluginParamInEffectChain.</summary>
    public class PluginParam
    {
        public string Name { get; set; }
        public float Value { get; set; }
    }
}
