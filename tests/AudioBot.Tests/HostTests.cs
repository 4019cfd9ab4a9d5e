/*
 * Tests the VST and Vamp hosts directly, without the processing chain. It covers a gain effect
 * inside a VST effect chain, and the VST effects cache written by one host's scan and reused by a
 * second host. It also covers an RMS Vamp plugin whose per-block results are collected into a
 * feature set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Vamp = cylerel.PluginHost.Vamp;
using Vst = cylerel.VstHost;

namespace AudioBot.Tests
{
    public class HostTests
    {
        [Fact]
        public void VstGainInAnEffectChainChangesTheLevelByTheSetDb()
        {
            var host = new Vst.Host();
            var folders = new List<string>();
            // With default HostParams and an empty folder list, the gain effect is still expected
            // among the enumerated effects.
            Assert.True(host.Initialize(new Vst.HostParams(), ref folders));
            Vst.PluginInfo gain = host.EnumPluginEffects(null).Find(p => p.Product == "AudioBot Gain");
            Guid chain = host.CreateEffectChain(new Vst.PluginEffectChainParams());
            Guid plugin = host.CreatePluginInEffectChain(chain, gain, uint.MaxValue);
            // Parameter 0 is set to -6, so the output should be the input times 10^(-6/20), about
            // 0.501.
            host.SetPluginParamInEffectChain(chain, plugin, 0, -6f);

            const int frames = 1000;
            // Interleaved stereo: 1000 frames make 2000 floats in each buffer.
            float[] input = new float[frames * 2], output = new float[frames * 2];
            for (int i = 0; i < input.Length; i++)
                input[i] = 0.5f * (float)Math.Sin(i * 0.01);
            var block = new Vst.ProcessBlock { InputAudio = input, OutputAudio = output, NumInputFrames = frames,
                NumInputChannels = 2, NumOutputChannels = 2, MaxOutputLenInFrames = frames };
            bool cancelled;
            Assert.True(host.Process(chain, block, null, out cancelled));
            Assert.False(cancelled);
            // Process fills in NumOutputFrames, and a gain keeps the length, 1000 frames.
            Assert.Equal((uint)frames, block.NumOutputFrames);
            for (int i = 0; i < input.Length; i += 97)
                Assert.Equal(input[i] * Math.Pow(10, -6 / 20.0), output[i], 5);
            host.Terminate();
            // Terminate is called twice, and the second call must not throw.
            host.Terminate();
        }

        [Fact]
        public void VstEffectsCacheIsWrittenThenReusedInsteadOfScanning()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hvst-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            // The folder holds one file that is not a plug-in. The first scan visits it and still
            // reports exactly one effect.
            File.WriteAllText(Path.Combine(dir, "Other.dll"), "not a plug-in");
            var folders = new List<string> { dir };
            // The cache goes into a "cache" subfolder that nothing here creates, so the host must
            // make it.
            var hostParams = new Vst.HostParams { PluginEffectsCachePath = Path.Combine(dir, "cache", "effects.xml") };
            var scanned = new List<string>();
            try
            {
                var first = new Vst.Host();
                first.Initialize(hostParams, ref folders);
                Assert.Single(first.EnumPluginEffects(f => scanned.Add(f)));
                Assert.Equal(new[] { "Other.dll" }, scanned);
                Assert.True(File.Exists(hostParams.PluginEffectsCachePath));

                var second = new Vst.Host();
                second.Initialize(hostParams, ref folders);
                List<Vst.PluginInfo> cached = second.EnumPluginEffects(f => scanned.Add(f));
                // The second host never invokes the callback, so scanned still holds only the
                // first scan's entry. The cached entry keeps the product name and the parameter
                // count.
                Assert.Single(scanned);
                Assert.Equal("AudioBot Gain", cached[0].Product);
                Assert.Equal(1u, cached[0].NumParams);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void VampRmsAnalysisReturnsEachBlocksRmsThroughTheFeatureSet()
        {
            // Stereo, blocks of 4 frames: 0.5 everywhere, then +-0.25, then 2 frames of left 1 / right 0.
            float[] audio = { .5f, .5f, .5f, .5f, .5f, .5f, .5f, .5f,
                              .25f, -.25f, -.25f, .25f, .25f, -.25f, -.25f, .25f,
                              1f, 0f, 1f, 0f };
            // The first enumerated plugin is used as the RMS plugin.
            Vamp.Plugin rms = Vamp.Host.EnumeratePlugins(null)[0];
            Func<float, Vamp.FeatureSet> run = channel =>
            {
                var instance = new Vamp.PluginInstance();
                // A sample rate of 8 with a block size of 4 makes each block half a second long,
                // so the second block's timestamp is 0.5 s = 500000000 ns.
                instance.Create(rms, new Vamp.PluginInstanceParameters { BlockSize = (UIntPtr)4u, NumInputChannels = (UIntPtr)2u, SampleRate = 8f });
                // With parameter 0, the RMS covers both channels, and the last two frames hold
                // 1,0,1,0, giving sqrt(2/4) = sqrt(0.5). With 2, the expected values match the
                // right channel only: 0.5, 0.25 and 0.
                instance.SetParameterValue(rms.Parameters[0].Identifier, channel);
                Assert.True(instance.Initialize());
                var set = new Vamp.FeatureSet();
                // Two calls that split the second block: its frames must carry over.
                instance.ProcessAndAppend(new Vamp.ProcessBlock(audio.Take(12).ToArray(), (UIntPtr)2u, 8), set, null);
                // The first call gave 12 floats, which is 6 frames: one block plus 2 frames of the
                // second. These 8 floats complete block 2 and leave 2 frames for the last block.
                instance.ProcessAndAppend(new Vamp.ProcessBlock(audio.Skip(12).ToArray(), (UIntPtr)2u, 8), set, null);
                // All three expected values are present only after this call collects what is
                // still pending.
                instance.GetRemainingFeaturesAndAppend(set);
                instance.Destroy();
                return set;
            };

            // [0] selects the feature list of output 0.
            Vamp.FeatureList all = run(0)[0];
            Assert.Equal(new[] { .5f, .25f, (float)Math.Sqrt(.5) }, all.ConvertAll(f => f.Values[0]));
            Assert.Equal(500000000, all[1].Timestamp.NanoSeconds);
            Assert.Equal(new[] { .5f, .25f, 0f }, run(2)[0].ConvertAll(f => f.Values[0]));
        }
    }
}
