/*
 * Runs AudioBotPlugIns processing plug-ins on short synthetic signals through a ProcessingChain
 * the way a batch steps through one, then checks the samples that come out. Chain wraps each
 * plug-in in a ProcessingChainItemCylerel initialised for the channel count and rate. Run then
 * adapts the data to each item's input rate, lets the item analyse the data where it asks to,
 * processes it, and swaps buffers so the next item reads this item's output. At 1000 Hz every
 * duration in seconds maps directly to frames, so 0.1 s is 100 frames. ChainData comes from Shared
 * through the static import.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AudioBot;
using AudioBotPlugIns;
using Xunit;
using static AudioBot.Tests.Shared;

namespace AudioBot.Tests
{
    public class ProcessingTests
    {
        const uint Rate = 1000;

        // Runs the whole signal as one segment through a chain, step by step as Batch.ProcessChain does.
        static AudioFileSegment Run(float[] samples, uint channels, params IProcessingPlugIn[] plugIns)
        {
            return Run(Chain(channels, plugIns), ChainData(samples, channels, Rate), channels);
        }

        static ProcessingChain Chain(uint channels, params IProcessingPlugIn[] plugIns)
        {
            ProcessingChain chain = new ProcessingChain();
            foreach (IProcessingPlugIn plugIn in plugIns)
            {
                ProcessingChainItemCylerel item = new ProcessingChainItemCylerel(plugIn);
                item.Initialize(channels, Rate);
                chain.PlugInInstances.Add(item);
            }
            return chain;
        }

        static AudioFileSegment Run(ProcessingChain chain, ProcessingChainData data, uint channels)
        {
            // One resampler slot per item, passed by ref so AdaptInput can create a resampler when
            // needed and keep it for that item.
            Resample[] resamplers = new Resample[chain.PlugInInstances.Count];
            for (int i = 0; i < chain.PlugInInstances.Count; i++)
            {
                IProcessingChainItem item = chain.PlugInInstances[i];
                bool cancelled;
                data.AdaptInput(channels, item.SampleRateInput, ref resamplers[i]);
                if (item.RequiresFileAnalysis)
                    item.Analyse(data, null, out cancelled);
                // The callback given here returns false on every call.
                item.Process(data, (p, t) => false, out cancelled);
                // After the swap the processed samples are the input, so once the loop ends the
                // result is in data.Input.
                data.SwapBuffers();
            }
            return data.Input;
        }

        /// <summary>
        /// The data buffer can be longer than the segment, so only SegmentFrames × Channels samples
        /// are taken.
        /// </summary>
        static float[] Out(AudioFileSegment s) { return s.Data.Take((int)(s.SegmentFrames * s.Channels)).ToArray(); }

        [Fact]
        public void NormalizeScalesThePeakToTheLevel()
        {
            // Peak 0.25 to −6 dB: gain = 0.50119 / 0.25 ≈ 2.005, applied to both channels alike.
            float[] output = Out(Run(new float[] { 0.25f, -0.1f, 0.05f, 0.2f }, 2, new Normalize { Level = -6f }));
            float gain = (float)Math.Pow(10, -6.0 / 20) / 0.25f;
            Assert.Equal(new[] { 0.25f * gain, -0.1f * gain, 0.05f * gain, 0.2f * gain }, output, new Close(1e-4f));

            // A silent file has no block above the loudness gate: it stays silent.
            output = Out(Run(new float[1000], 1, new Normalize { Level = -23f, ChannelsMode = ProcessorsTemp.NormalizationMode.LufsIntegrated }));
            Assert.Equal(new float[1000], output);

            // A clip shorter than one 400 ms gate block is measured: as loud as a longer clip of the same sine.
            Func<int, float> lufs = n => ProcessorsTemp.NormalizeAnalyze(Enumerable.Range(0, n).Select(i => 0.5f * (float)Math.Sin(2 * Math.PI * 1000 * i / 48000)).ToArray(),
                new float[n], (uint)n, 1, 48000, ProcessorsTemp.NormalizationMode.LufsIntegrated, (p, t) => false, out bool cancelled)[0];
            // 9600 samples at 48 kHz is 0.2 s, under one gate block, while 96000 is 2 s; the two
            // must agree within 0.5.
            Assert.InRange(lufs(9600) - lufs(96000), -0.5f, 0.5f);
        }

        [Fact]
        public void FadeRampsInAndOut()
        {
            // Fades of 0.1 s are 100 frames: 0 at the start, about 0.5 at frames 50 and 950,
            // untouched at 500, near 0 at the end.
            float[] output = Out(Run(Enumerable.Repeat(1f, 1000).ToArray(), 1, new Fade { DurationIn = 0.1f, DurationOut = 0.1f }));
            Assert.Equal(1000, output.Length);
            Assert.Equal(0f, output[0], 3);
            Assert.Equal(0.5f, output[50], 1);
            Assert.Equal(1f, output[500]);
            Assert.Equal(0.5f, output[950], 1);
            Assert.True(output[999] < 0.05f);
        }

        [Fact]
        public void CropRemovesFixedAmountsFromBothEnds()
        {
            float[] ramp = Enumerable.Range(0, 1000).Select(i => i / 1000f).ToArray();
            // 0.1 s is 100 frames off the left and 0.2 s is 200 off the right, leaving ramp values
            // 100 to 799.
            float[] output = Out(Run(ramp, 1, new Crop { CroppingMode = ProcessorsTemp.CroppingMode.RemoveFixedAmounts, CropLeft = 0.1f, CropRight = 0.2f }));
            Assert.Equal(ramp.Skip(100).Take(700), output);
        }

        [Fact]
        public void DCOffsetRemovalCentresTheSignal()
        {
            // An offset of 0.3 with ±0.1 alternation; removing the mean leaves ±0.1.
            float[] input = Enumerable.Range(0, 200).Select(i => 0.3f + (i % 2 == 0 ? 0.1f : -0.1f)).ToArray();
            float[] output = Out(Run(input, 1, new DCOffsetRemoval()));
            Assert.Equal(input.Select((v, i) => i % 2 == 0 ? 0.1f : -0.1f), output, new Close(1e-4f));
        }

        [Fact]
        public void RemoveSilenceDropsALongQuietPart()
        {
            float[] input = Enumerable.Repeat(0.5f, 500).Concat(new float[500]).Concat(Enumerable.Repeat(0.5f, 500)).ToArray();
            // The 500-frame gap is 0.5 s, longer than MinDuration and below −32 dB, so it goes;
            // the allowance of 10 zeros equals Resolution 0.01 s at 1000 Hz.
            float[] output = Out(Run(input, 1, new RemoveSilence { MinDuration = 0.1f, Threshold = -32f, Resolution = 0.01f }));
            Assert.Equal(1000, output.Count(v => v == 0.5f));
            Assert.True(output.Count(v => v == 0f) <= 10);
        }

        [Fact]
        public void InsertSignalAddsSilenceAtTheOffset()
        {
            // 0.05 s offset is 50 frames and 0.1 s of silence is 100, so 200 input frames become
            // 50 + 100 + 150.
            InsertSignal insert = new InsertSignal { InsertionPosition = InsertSignal.InsertPoint.Offset, Offset = 0.05f, SignalType = InsertSignal.TypeSignal.Silence, SilenceDuration = 0.1f };
            float[] output = Out(Run(Enumerable.Repeat(0.5f, 200).ToArray(), 1, insert));
            Assert.Equal(Enumerable.Repeat(0.5f, 50).Concat(new float[100]).Concat(Enumerable.Repeat(0.5f, 150)), output);

            // A file read in two segments: the second lands after the inserted silence, so a fade
            // in over the insert and the first segment leaves the second as it was.
            ProcessingChain chain = Chain(1, new InsertSignal { InsertionPosition = InsertSignal.InsertPoint.Start, SignalType = InsertSignal.TypeSignal.Silence, SilenceDuration = 0.1f }, new Fade { DurationIn = 0.3f });
            float[] written = new float[0];
            for (uint offset = 0; offset < 400; offset += 200)
            {
                ProcessingChainData data = ChainData(Enumerable.Repeat(1f, 200).ToArray(), 1, Rate);
                // Frames gives the whole file's 400 frames while each segment carries 200, at
                // offsets 0 and 200.
                data.Input.Frames = data.Work.Frames = 400;
                data.Input.SegmentOffsetInFrames = offset;
                written = written.Concat(Out(Run(chain, data, 1))).ToArray();
            }
            // 400 frames plus 100 inserted make 500; the 300-frame fade covers the insert and the
            // first segment, leaving frames 300 to 399 at 1.
            Assert.Equal(500, written.Length);
            Assert.Equal(Enumerable.Repeat(1f, 100), written.Skip(300).Take(100));
        }

        [Fact]
        public void InjectedMetadataIsStrippedAndLogged()
        {
            string log = Path.Combine(Path.GetTempPath(), "strip-" + Guid.NewGuid() + ".txt");
            InjectMetadata inject = new InjectMetadata { Attribute = InjectMetadata.MetadataAttribute.Custom, MetadataCustomName = "Mood", MetadataText = "calm" };
            StripMetadata strip = new StripMetadata { Attribute = StripMetadata.MetadataAttribute.Custom, MetadataCustomName = "Mood", File = log };
            AudioFile.Metadata.UpdateMode mode;
            // Inject then strip act on the same custom "Mood" field in one chain; strip records
            // what it removed in the log file.
            AudioFileSegment stripped = Run(new float[] { 0.1f, 0.2f }, 1, inject, strip);
            Assert.Equal("", AudioMetadataUtils.GetAudioBotMetaDataValueText(stripped.MetaData, "Mood", out mode));
            Assert.Equal(AudioFile.Metadata.UpdateMode.Clear, mode);
            Assert.Contains("Metadata text: calm", File.ReadAllText(log));
            Assert.Equal(new[] { 0.1f, 0.2f }, Out(stripped));
            File.Delete(log);
        }

        [Fact]
        public void AdaptInputConvertsRateAndChannels()
        {
            // 2000 interleaved values are 1000 stereo frames, left 0.2 and right 0.6, at 1000 Hz.
            float[] stereo = Enumerable.Range(0, 2000).Select(i => i % 2 == 0 ? 0.2f : 0.6f).ToArray();
            ProcessingChainData data = ChainData(stereo, 2, 1000);
            Resample resampler = null;
            // To mono at 2000 Hz: about 2000 frames, each the channel average 0.4; the range
            // allows a few frames at the resampler's edges.
            data.AdaptInput(1, 2000, ref resampler);
            Assert.Equal(1u, data.Input.Channels);
            Assert.Equal(2000u, data.Input.SampleRate);
            Assert.InRange(data.Input.SegmentFrames, 1995u, 2005u);
            Assert.Equal(0.4f, data.Input.Data[1000], 2);

            // The next file through the same resampler, as the big-file writer carries it on, keeps its frames.
            data = ChainData(stereo, 2, 1000);
            data.AdaptInput(1, 2000, ref resampler);
            Assert.InRange(data.Input.SegmentFrames, 1995u, 2005u);
        }

        [Fact]
        public void LogHoldsATaskStartLinesAndEnd()
        {
            // The log goes into a folder that does not exist yet, which is removed with it at the
            // end.
            string path = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid(), "AudioBotLog.log");
            Logging.Logging log = new Logging.Logging();
            log.Open(path);
            Guid task = Guid.NewGuid();
            log.TaskStart(task, "New processing task", Logging.LogLevel.Information);
            log.TaskWrite(task, "Reading input");
            log.TaskEnd(task, "Processing task complete");
            log.Close();
            string text = File.ReadAllText(path);
            int start = text.IndexOf("New processing task"), line = text.IndexOf("Reading input"), end = text.IndexOf("Processing task complete");
            Assert.True(start >= 0 && start < line && line < end, text);
            Directory.Delete(Path.GetDirectoryName(path), true);
        }

        [Fact]
        public void WatchedFolderReportsANewFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "watch-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string reported = null;
            ManualResetEvent changed = new ManualResetEvent(false);
            // The callback records the reported path and signals the event, since it may come from
            // another thread.
            BatchWatchedFile watched = new BatchWatchedFile(folder, p => { reported = p; changed.Set(); }, null, null);
            watched.Start();
            File.WriteAllBytes(Path.Combine(folder, "new.wav"), new byte[] { 1, 2, 3 });
            Assert.True(changed.WaitOne(10000));
            watched.Stop();
            Assert.Equal(Path.Combine(folder, "new.wav"), reported);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Float comparer with a tolerance; GetHashCode is constant so any two values that compare
        /// equal also share a hash.
        /// </summary>
        class Close : System.Collections.Generic.IEqualityComparer<float>
        {
            readonly float m_tolerance;
            public Close(float tolerance) { m_tolerance = tolerance; }
            public bool Equals(float a, float b) { return Math.Abs(a - b) <= m_tolerance; }
            public int GetHashCode(float v) { return 0; }
        }
    }
}
