// Stand-in for the native half of cylerel.PluginHost.Vamp (interop.cylerel.PluginHost.Vamp.dll): the
// C++/CLI plug-in instance that ran a native Vamp plug-in. This one runs the built-in RMS level
// analysis listed by Host.EnumeratePlugins: one feature per block of BlockSize frames.
using System;

namespace cylerel.PluginHost.Vamp {
    public class PluginInstanceParameters {
        public PluginInstanceParameters() {
            BlockSize = (UIntPtr)1024u;
            NumInputChannels = (UIntPtr)1u;
            SampleRate = 44100.0f;
        }

        public UIntPtr BlockSize { get; set; }
        public UIntPtr NumInputChannels { get; set; }
        public float SampleRate { get; set; }
    }

    /// <summary>
    /// Interleaved audio handed to PluginInstance.ProcessAndAppend; every whole frame of the array
    /// is analysed.
    /// </summary>
    public class ProcessBlock {
        public ProcessBlock(float[] interleaved, UIntPtr numChannels, uint sampleRate) {
            Audio = interleaved;
            NumChannels = (uint)numChannels;
            SampleRate = sampleRate;
        }

        internal float[] Audio { get; private set; }
        internal uint NumChannels { get; private set; }
        internal uint SampleRate { get; private set; }
    }

    public class PluginInstance {
        /// <summary>Progress of ProcessAndAppend; returning true cancels.</summary>
        public delegate bool ProgressCallback(uint percent, string taskDescriptor);

        private Plugin m_plugin;
        private PluginInstanceParameters m_params;
        private bool m_initialized;
        private int m_channel;
        // current block: sum of squares, samples summed, frames in it, first frame of it
        private double m_sum;
        private long m_count;
        private long m_blockFrames;
        private long m_blockStart;

        public PluginInstance() {
        }

        public PluginInstanceParameters Params { get { return m_params; } }

        public void Create(Plugin plugin, PluginInstanceParameters parameters) {
            if (plugin == null || parameters == null) {
                throw new ArgumentNullException(plugin == null ? "plugin" : "parameters");
            }
            if (plugin.PluginKey != Host.RmsPluginKey) {
                throw new NotSupportedException("Vamp plug-in " + plugin.PluginKey + " cannot be loaded by this host");
            }
            m_plugin = plugin;
            m_params = parameters;
            m_initialized = false;
            m_channel = 0;
        }

        /// <summary>Unknown identifiers are ignored; values are clamped and rounded to whole channels.</summary>
        public void SetParameterValue(string identifier, float value) {
            if (identifier == Host.ChannelParameter) {
                m_channel = (int)Math.Round(Math.Max(0.0f, Math.Min(2.0f, value)));
            }
        }

        /// <summary>False when the channel count, block size or sample rate cannot be used.</summary>
        public bool Initialize() {
            if (m_plugin == null) {
                throw new InvalidOperationException("PluginInstance.Initialize - Create was not called");
            }
            uint channels = (uint)m_params.NumInputChannels;
            m_initialized = channels >= (uint)m_plugin.MinChannelCount && channels <= (uint)m_plugin.MaxChannelCount &&
                (uint)m_params.BlockSize > 0 && m_params.SampleRate > 0.0f;
            m_sum = 0.0;
            m_count = m_blockFrames = m_blockStart = 0;
            return m_initialized;
        }

        /// <summary>
        /// Adds a feature to output 0 of the set for each block of BlockSize frames completed; the
        /// frames of an unfinished block carry over to the next call.
        /// </summary>
        public bool ProcessAndAppend(ProcessBlock block, FeatureSet featureSet, ProgressCallback progress) {
            if (!m_initialized) {
                throw new InvalidOperationException("PluginInstance.ProcessAndAppend - the instance is not initialized");
            }
            FeatureList list = featureSet.GetOrAdd(0);
            uint channels = Math.Max(1u, block.NumChannels);
            long frames = block.Audio.Length / channels;
            long blockSize = (long)(uint)m_params.BlockSize;
            for (long f = 0; f < frames; f++) {
                long first = f * channels;
                if (m_channel == 0) {
                    for (uint c = 0; c < channels; c++) {
                        m_sum += (double)block.Audio[first + c] * block.Audio[first + c];
                    }
                    m_count += channels;
                } else {
                    float sample = block.Audio[first + Math.Min(m_channel, (int)channels) - 1];
                    m_sum += (double)sample * sample;
                    m_count++;
                }
                if (++m_blockFrames == blockSize) {
                    AppendBlock(list);
                }
            }
            return progress == null || !progress(100, "Analysing RMS level");
        }

        /// <summary>Adds the feature of the unfinished last block, if any.</summary>
        public void GetRemainingFeaturesAndAppend(FeatureSet featureSet) {
            FeatureList list = featureSet.GetOrAdd(0);
            if (m_initialized && m_blockFrames > 0) {
                AppendBlock(list);
            }
        }

        public void Destroy() {
            m_plugin = null;
            m_initialized = false;
        }

        private void AppendBlock(FeatureList list) {
            Feature feature = new Feature();
            feature.HasTimestamp = true;
            feature.Timestamp = ToRealTime(m_blockStart);
            feature.HasDuration = true;
            feature.Duration = ToRealTime(m_blockFrames);
            feature.Values = new float[] { (float)Math.Sqrt(m_sum / m_count) };
            list.Add(feature);
            m_blockStart += m_blockFrames;
            m_blockFrames = m_count = 0;
            m_sum = 0.0;
        }

        private RealTime ToRealTime(long frames) {
            long nanoSeconds = (long)Math.Round(frames * 1e9 / m_params.SampleRate);
            RealTime time = new RealTime();
            time.Seconds = (int)(nanoSeconds / 1000000000L);
            time.NanoSeconds = (int)(nanoSeconds % 1000000000L);
            return time;
        }
    }
}
