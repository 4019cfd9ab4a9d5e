using System;
using AudioBotPlugIns;

namespace AudioBot
{
    /// <summary>
    /// Converts the segments of one file, in order, to OutputSampleRate. The converter keeps its
    /// state between segments, flushes at the segment that reaches the end of the file and then
    /// starts afresh for the next file.
    /// </summary>
    public class Resample
    {
        private uint m_outputSampleRate;
        private cylerel.DSP.Src m_src;
        private uint m_framesOut;

        public uint OutputSampleRate
        {
            get { return m_outputSampleRate; }
            set { m_outputSampleRate = value; }
        }

        /// <summary>
        /// Resamples input's segment into output.Data, setting output's segment frames, offset and
        /// file length in frames at the new rate. The caller sets the other fields of output.
        /// </summary>
        public void Process(ref AudioFileSegment input, ref AudioFileSegment output, Progress progress, out bool wasCancelled)
        {
            if (m_src == null)
            {
                m_src = new cylerel.DSP.Src((int)input.Channels);
                m_src.Factor = (double)m_outputSampleRate / (double)input.SampleRate;
            }

            float[] data = output.Data;
            uint framesOut = ProcessorsTemp.Resample(input.Data, input.SegmentOffsetInFrames, input.SegmentFrames, input.Channels, input.Frames, ref data, m_src, progress, out wasCancelled);
            bool endOfInput = input.SegmentOffsetInFrames + input.SegmentFrames == input.Frames;

            output.Data = data;
            output.SegmentOffsetInFrames = m_framesOut;
            output.SegmentFrames = framesOut;
            m_framesOut += framesOut;
            // The length at the new rate is known only after the flush; until then it is kept
            // above the frames written so far, so a later stage does not see the end too early.
            output.Frames = endOfInput ? m_framesOut : Math.Max((uint)Math.Ceiling(input.Frames * m_src.Factor), m_framesOut + 1);
            if (endOfInput)
            {
                m_src = null;
                m_framesOut = 0;
            }
        }
    }
}
