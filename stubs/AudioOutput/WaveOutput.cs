// Stand-in for the sound card output that AudioBot plays through (NAudio's wave output on
// Windows). This machine has no sound device, so this device pulls the samples it is given at the
// playback rate, in real time, and discards them. Opening it never fails.
using System;
using System.Threading;

namespace cylerel.NAudioExtensions
{
    /// <summary>Fills buffer[offset..offset+count) with interleaved samples; returns how many.</summary>
    public delegate int SampleSource(float[] buffer, int offset, int count);

    public class WaveOutput
    {
        /// <summary>Identifier of the one output device; the system's default device.</summary>
        public const string DefaultDeviceId = "{0.0.0.00000000}.{cylerel-stand-in-output}";

        private const int BlockMilliseconds = 10;
        private readonly int m_sampleRate;
        private readonly int m_channels;
        private Thread m_thread;
        private volatile bool m_stop;

        public WaveOutput(int sampleRate, int channels)
        {
            m_sampleRate = sampleRate;
            m_channels = channels;
        }

        public int SampleRate { get { return m_sampleRate; } }
        public int Channels { get { return m_channels; } }

        /// <summary>Starts pulling samples from source until Stop.</summary>
        public void Play(SampleSource source)
        {
            Stop();
            m_stop = false;
            m_thread = new Thread(() => Run(source));
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public void Stop()
        {
            m_stop = true;
            if (m_thread != null && m_thread != Thread.CurrentThread)
                m_thread.Join();
            m_thread = null;
        }

        private void Run(SampleSource source)
        {
            float[] block = new float[m_sampleRate * m_channels * BlockMilliseconds / 1000];
            DateTime start = DateTime.UtcNow;
            long blocks = 0;
            while (!m_stop)
            {
                source(block, 0, block.Length);
                blocks++;
                // Waits until the block's playing time has passed.
                int wait = (int)(start.AddMilliseconds(blocks * BlockMilliseconds) - DateTime.UtcNow).TotalMilliseconds;
                if (wait > 0)
                    Thread.Sleep(wait);
            }
        }
    }
}
