using System;
using cylerel.NAudioExtensions;
using AudioBotPlugIns;

namespace AudioBot
{
    /// <summary>
    /// Plays one signal at a time, in stereo at the rate given to Start, through the default
    /// output device. Nothing touches a device before Start.
    /// </summary>
    public class Playback
    {
        public static uint DefaultSampleRate = 44100;

        private const uint OutputChannels = 2;
        private readonly PlaybackEngine m_engine = new PlaybackEngine();
        private readonly object m_lock = new object();
        private WaveOutput m_output;
        private uint m_sampleRate = DefaultSampleRate;
        private bool m_started;

        public bool Loop
        {
            get { return m_engine.Loop; }
            set { m_engine.Loop = value; }
        }

        public PlaybackEngine.EngineModeType EngineMode
        {
            get { return m_engine.EngineMode; }
        }

        /// <summary>Opens the default output device at the given rate.</summary>
        public void Start(uint sampleRate)
        {
            lock (m_lock)
            {
                Stop();
                m_sampleRate = sampleRate;
                m_started = true;
                m_output = new WaveOutput((int)sampleRate, (int)OutputChannels);
                m_output.Play(m_engine.Read);
            }
        }

        /// <summary>Stops the signal and closes the device; the next PlaySignal opens it again.</summary>
        public void Stop()
        {
            lock (m_lock)
            {
                m_engine.Stop();
                if (m_output != null)
                    m_output.Stop();
                m_output = null;
            }
        }

        public void StopSignal()
        {
            m_engine.Stop();
        }

        /// <summary>
        /// Plays the file from its start, converted to the playback rate and to stereo. Does
        /// nothing before Start.
        /// </summary>
        public void PlaySignal(AudioFile file)
        {
            if (!m_started || file == null || file.Data == null || file.Channels == 0)
                return;

            float[] data = file.Data;
            uint frames = file.Frames;
            bool wasCancelled;
            if (file.SampleRate != m_sampleRate)
            {
                cylerel.DSP.Src src = new cylerel.DSP.Src((int)file.Channels);
                src.Factor = (double)m_sampleRate / file.SampleRate;
                float[] resampled = new float[0];
                frames = ProcessorsTemp.Resample(data, 0, frames, file.Channels, frames, ref resampled, src, null, out wasCancelled);
                src.Dispose();
                data = resampled;
            }
            if (file.Channels != OutputChannels)
            {
                // Mono goes to both sides; of more channels, the first two are played.
                float[] stereo = new float[frames * OutputChannels];
                uint outChannels = OutputChannels;
                if (file.Channels == 1)
                    ProcessorsTemp.ChannelConvert(data, frames, 1, ref stereo, ref outChannels, ProcessorsTemp.ChannelConvertOutputMode.Stereo, null, out wasCancelled);
                else
                    for (uint i = 0; i < frames * OutputChannels; i++)
                        stereo[i] = data[(i / OutputChannels) * file.Channels + i % OutputChannels];
                data = stereo;
            }
            lock (m_lock)
                if (m_output == null)
                    Start(m_sampleRate);
            m_engine.Play(data, frames * OutputChannels);
        }

        /// <summary>
        /// Reopens the output on the new default device; a playing signal carries on there.
        /// </summary>
        public void HandleAudioDeviceChange()
        {
            lock (m_lock)
            {
                if (m_output == null)
                    return;
                m_output.Stop();
                m_output = new WaveOutput((int)m_sampleRate, (int)OutputChannels);
                m_output.Play(m_engine.Read);
            }
        }
    }

    /// <summary>
    /// Feeds the output device from the current signal, looping it when asked; silence otherwise.
    /// </summary>
    public class PlaybackEngine
    {
        public enum EngineModeType
        {
            emNone,
            emPlaying
        }

        private readonly object m_lock = new object();
        private float[] m_samples;
        private uint m_length;
        private uint m_position;

        public bool Loop { get; set; }

        public EngineModeType EngineMode
        {
            get { lock (m_lock) { return m_samples == null ? EngineModeType.emNone : EngineModeType.emPlaying; } }
        }

        public void Play(float[] samples, uint length)
        {
            lock (m_lock)
            {
                m_samples = length == 0 ? null : samples;
                m_length = length;
                m_position = 0;
            }
        }

        public void Stop()
        {
            lock (m_lock)
            {
                m_samples = null;
            }
        }

        /// <summary>Fills the whole block: signal samples, then silence once it has ended.</summary>
        public int Read(float[] buffer, int offset, int count)
        {
            lock (m_lock)
            {
                int written = 0;
                while (written < count && m_samples != null)
                {
                    int n = (int)Math.Min((uint)(count - written), m_length - m_position);
                    Array.Copy(m_samples, m_position, buffer, offset + written, n);
                    written += n;
                    m_position += (uint)n;
                    if (m_position >= m_length)
                    {
                        m_position = 0;
                        if (!Loop)
                            m_samples = null;
                    }
                }
                Array.Clear(buffer, offset + written, count - written);
                return count;
            }
        }
    }
}
