/*
 * Resamples a 0.1-second stereo signal, a 441 Hz sine on the left and a constant 0.5 on the right,
 * by a factor of 2. It then checks the number of frames written and the value of one frame in each
 * channel.
 */
using System;
using Xunit;

namespace AudioBot.Tests
{
    public class SrcTests
    {
        [Fact]
        public void DoublingTheRateDoublesTheFramesAndKeepsTheSine()
        {
            const int frames = 4410, channels = 2;
            float[] input = new float[frames * channels];
            for (int i = 0; i < frames; i++)
            {
                input[i * 2] = (float)Math.Sin(2 * Math.PI * 441 * i / 44100.0);
                input[i * 2 + 1] = 0.5f;
            }
            using (var src = new cylerel.DSP.Src(channels) { Factor = 2.0 })
            {
                // 500 spare frames, so the output buffer has room if a few more than twice the
                // input are written.
                int outFrames = frames * 2 + 500;
                float[] output = new float[outFrames * channels];
                bool cancelled;
                int written = src.Process(input, 0, input.Length, true, ref output, 0, output.Length, null, out cancelled);
                Assert.False(cancelled);
                // 4410 input frames at factor 2 give about 8820, and a count within 4 of that
                // passes.
                Assert.InRange(written, frames * 2 - 4, frames * 2 + 4);
                // At 88200 Hz, frame 2000 is the input's frame 1000; the right channel stays at 0.5.
                Assert.Equal(Math.Sin(2 * Math.PI * 441 * 1000 / 44100.0), output[2000 * 2], 2);
                Assert.Equal(0.5, output[2000 * 2 + 1], 2);
            }
        }
    }
}
