/*
 * Holds the two interleaved sample buffers that a processing chain passes between items, plus read
 * position counters. It converts the input segment's sample rate and channel count to what an item
 * needs. Each conversion writes into Work and then swaps the references, so after any step the
 * current audio is in Input and Work is free scratch space. AdaptInput converts the rate first,
 * then the channels, and finally gives Work the same format fields as Input and enough capacity
 * for the next item.
 */
using AudioBotPlugIns;

namespace AudioBot
{
    public class ProcessingChainData
    {
        // progress
        public uint LastReadInFrames;
        public uint ReadOffsetInFrames;

        // buffers
        public AudioFileSegment Input;
        public AudioFileSegment Work;

        /// <summary>
        /// Only the references swap; no samples are copied.
        /// </summary>
        public void SwapBuffers()
        {
            AudioFileSegment temp = Input;
            Input = Work;
            Work = temp;
        }

        /// <summary>
        /// With 44100 Hz input, a 48000 Hz target and 1000 frames, the first resize computes
        /// (uint)(1000 × 1.088…) + 500 = 1588 frames, so a stereo target needs 3176 floats. The
        /// final resize runs once Input already has the target rate, so it asks only for frames
        /// times channels.
        /// </summary>
        public void AdaptInput(uint targetNumChannels, uint targetSampleRate, ref Resample resampler)
        {
            ResizeWorkBuffer(targetNumChannels, targetSampleRate, Input.SegmentFrames);

            ConvertSampleRate(targetSampleRate, Input.SegmentFrames, ref resampler);
            ConvertChannel(targetNumChannels);

            // Work must mirror Input's format so that an item which writes into Work and swaps
            // leaves consistent fields.
            Work.BitDepth = Input.BitDepth;
            Work.Channels = Input.Channels;
            Work.SampleRate = Input.SampleRate;
            Work.SegmentFrames = Input.SegmentFrames;
            Work.SegmentOffsetInFrames = Input.SegmentOffsetInFrames;
            Work.Frames = Input.Frames;

            ResizeWorkBuffer(Work.Channels, Work.SampleRate, Work.SegmentFrames);
        }

        public void ClipInput()
        {
            Clip(Input);
        }

        public void ClipWork()
        {
            Clip(Work);
        }

        private void ResizeWorkBuffer(uint targetNumChannels, uint targetSampleRate, uint numFrames)
        {
            // assume maximum size if up sampling
            uint numFramesOut = numFrames;
            // Only upsampling enlarges the estimate, scaling the frame count by the rate ratio and
            // adding 500 frames on top.
            if (targetSampleRate > Input.SampleRate)
            {
                double upSampleFactor = (double)targetSampleRate / (double)Input.SampleRate;
                numFramesOut = (uint)(numFrames * upSampleFactor) + 500;
            }

            // allocate
            uint bufferLen = numFramesOut * targetNumChannels;
            // The buffer only grows; a larger existing array is kept, so Data.Length can exceed
            // the samples in use.
            if (bufferLen > Work.Data.Length)
            {
                Work.Data = new float[bufferLen];
            }
        }

        private void ConvertChannel(uint targetNumChannels)
        {
            if (Input.Channels == targetNumChannels)
                return;

            ProcessorsTemp.ChannelConvertOutputMode outChMode = ProcessorsTemp.ChannelConvertOutputMode.Mono;
            // Any target other than 2 channels selects mono mode.
            if (targetNumChannels == 2)
                outChMode = ProcessorsTemp.ChannelConvertOutputMode.Stereo;

            bool wasCancelled = false;
            uint outChannels = 0;
            float[] outAudio = Work.Data;
            // The array is passed by ref, so whatever array the converter leaves is stored back in
            // Work.Data.
            ProcessorsTemp.ChannelConvert(Input.Data, Input.SegmentFrames, Input.Channels, ref outAudio, ref outChannels, outChMode, null, out wasCancelled);
            Work.Data = outAudio;
            Work.BitDepth = Input.BitDepth;
            Work.Channels = outChannels;
            Work.SegmentFrames = Input.SegmentFrames;
            Work.Frames = Input.Frames;
            Work.FileName = Input.FileName;
            Work.SampleRate = Input.SampleRate;

            SwapBuffers();
        }

        private void ConvertSampleRate(uint targetSampleRate, uint numFrames, ref Resample resampler)
        {
            if (targetSampleRate == Input.SampleRate)
                return;

            double upSampleFactor = (double)targetSampleRate / (double)Input.SampleRate;

            // The resampler is created on first need and kept through the caller's ref; its output
            // rate is set only at creation.
            if (resampler == null)
            {
                resampler = new Resample();
                resampler.OutputSampleRate = targetSampleRate;
            }

            bool wasCancelled = false;
            resampler.Process(ref Input, ref Work, null, out wasCancelled);

            Work.BitDepth = Input.BitDepth;
            Work.Channels = Input.Channels;
            Work.FileName = Input.FileName;
            Work.SampleRate = targetSampleRate;

            SwapBuffers();
        }

        private void Clip(AudioFileSegment segment)
        {
            const float high = 1.0f;
            const float low = -1.0f;

            // Samples are interleaved, so in stereo frame 3 of channel 1 sits at index 3 × 2 + 1 =
            // 7; values outside -1 to 1 are pinned to the nearer bound.
            for (int frame = 0; frame < segment.SegmentFrames; ++frame)
            {
                for (int channel = 0; channel < segment.Channels; ++channel)
                {
                    if (segment.Data[(frame * segment.Channels) + channel] < low)
                    {
                        segment.Data[(frame * segment.Channels) + channel] = low;
                    }
                    else if (segment.Data[(frame * segment.Channels) + channel] > high)
                    {
                        segment.Data[(frame * segment.Channels) + channel] = high;
                    }
                }
            }
        }
    }
}
