// Chain-level tests of the VST and Vamp host stand-ins through 001 (ProcessingChain, the VST and
// Vamp chain items, PlugInManager).
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using AudioBotPlugIns;
using Xunit;
using static AudioBot.Tests.Shared;

namespace AudioBot.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, not in parallel; these tests use
    /// the static Program.PlugInManager and its VST cache file.
    /// </summary>
    [Collection("Program")]
    public class HostChainTests
    {
        // A saved chain read back and duplicated for a file, as Batch.InitializeChain does.
        static IProcessingChainItem LoadSingleItem(string item, uint channels)
        {
            // ProcessingChain.Read is given the Process element, with the item wrapped in
            // ProcessingChain inside it.
            var doc = new XmlDocument();
            doc.LoadXml("<Process><ProcessingChain>" + item + "</ProcessingChain></Process>");
            var saved = new ProcessingChain();
            saved.Read(doc.DocumentElement);
            // The copy constructor builds instances for the given channel count at 44100 Hz.
            // Single throws unless exactly one item results.
            return new ProcessingChain(saved, channels, 44100).PlugInInstances.Single();
        }

        [Fact]
        public void VstGainStepChangesTheLevelByTheSetDb()
        {
            // Gain parameter 0 is set to -6 dB, so every sample should come out multiplied by
            // 10^(-6/20), about 0.501.
            IProcessingChainItem item = LoadSingleItem("<ProcessingItem><PlugIn Type=\"VST\"><Name Value=\"AudioBot Gain\"/></PlugIn>" +
                "<Parameters><Parameter Name=\"Gain\" Index=\"0\" Value=\"-6\"/></Parameters></ProcessingItem>", 2);
            float[] audio = Enumerable.Range(0, 2000).Select(i => 0.5f * (float)Math.Sin(i * 0.01)).ToArray();
            // The item gets a clone, so audio keeps the unscaled input to compare against.
            ProcessingChainData data = ChainData((float[])audio.Clone(), 2, 44100);
            bool cancelled;
            Assert.True(item.Process(data, null, out cancelled));
            item.Terminate();
            // 2000 interleaved floats over 2 channels make 1000 frames.
            Assert.Equal(1000u, data.Work.SegmentFrames);
            for (int i = 0; i < audio.Length; i += 101)
                Assert.Equal(audio[i] * Math.Pow(10, -6 / 20.0), data.Work.Data[i], 5);
        }

        [Fact]
        public void VampStepWritesTheBlocksRmsLevelsToItsFeatureFile()
        {
            // Nothing in the test creates this folder, yet it is deleted afterwards, so the item
            // must create it when writing.
            string dir = Path.Combine(Path.GetTempPath(), "hostchain-" + Guid.NewGuid());
            IProcessingChainItem item = LoadSingleItem("<ProcessingItem><PlugIn Type=\"Vamp\"><Name Value=\"audiobot:rmslevel\"/></PlugIn>" +
                "<Outputs><Output Name=\"RMS Level\" Index=\"0\" Enabled=\"True\" Path=\"" + Path.Combine(dir, "rms.xml") + "\"/></Outputs></ProcessingItem>", 1);
            // The item analyses blocks of 1024 frames: 0.5, then -0.25, then a last partial block of 1,
            // in stereo as an earlier 2-channel step leaves a mono file.
            float[] audio = Enumerable.Repeat(.5f, 1024).Concat(Enumerable.Repeat(-.25f, 1024)).Concat(Enumerable.Repeat(1f, 100))
                .SelectMany(v => new[] { v, v }).ToArray();
            bool cancelled;
            Assert.True(item.Process(ChainData(audio, 2, 44100), null, out cancelled));
            // The call order Process, ProcessComplete, WriteOutputs, Terminate is the sequence
            // this test relies on to get all three values, including the one from the 100-frame
            // partial block.
            item.ProcessComplete();
            item.WriteOutputs(Path.Combine(dir, "song.wav"));
            item.Terminate();
            // The file read back is named after the sound, song.rms.xml, in the output's folder,
            // and not rms.xml as given in Path.
            string written = File.ReadAllText(Path.Combine(dir, "song.rms.xml"));
            Directory.Delete(dir, true);
            // The RMS of a constant block is its absolute value: 0.5, then 0.25 for -0.25, then 1
            // for the partial block.
            Assert.Equal(new[] { .5f, .25f, 1f },
                Regex.Matches(written, "FeatureValue Value=\"([^\"]+)\"").Cast<Match>().Select(m => float.Parse(m.Groups[1].Value)));
        }

        [Fact]
        public void VstCacheWrittenAndReadByPlugInManagerKeepsTheEffectList()
        {
            // Deleting the cache first makes the first manager scan and write it.
            Program.PlugInManager.DeleteVstEffectsCache();
            var first = new PlugInManager();
            first.Initialize(null, "");
            Assert.True(File.Exists(Program.GenerateVstEffectsCacheFilePath()));

            var second = new PlugInManager();
            second.Initialize(null, "");
            // The second manager must produce the same effects in the same order, compared by
            // product name.
            Assert.Equal(first.VSTPlugIns.Select(p => p.Product), second.VSTPlugIns.Select(p => p.Product));
            Assert.NotNull(second.FindVSTPlugIn("AudioBot Gain"));

            // A rescan must give the same list again.
            second.RescanVSTPlugIns(null, "");
            Assert.Equal(first.VSTPlugIns.Select(p => p.Product), second.VSTPlugIns.Select(p => p.Product));

            // A rescan, as after Settings, keeps the chain's steps; the built-in one holds an instance of its own.
            var doc = new XmlDocument();
            doc.LoadXml("<Process><ProcessingChain><ProcessingItem><PlugIn Type=\"AudioBot\"><Name Value=\"Normalize\"/>" +
                "<GUID Value=\"e8392a84-6211-4ff0-85d1-09451840caab\"/></PlugIn><Parameters/></ProcessingItem>" +
                "<ProcessingItem><PlugIn Type=\"VST\"><Name Value=\"AudioBot Gain\"/></PlugIn></ProcessingItem></ProcessingChain></Process>");
            var chain = new ProcessingChain();
            chain.Read(doc.DocumentElement);
            Program.PlugInManager.RescanVSTPlugIns(null, "");
            // After the rescan, RemoveMissingPlugins must keep both steps, the built-in Normalize
            // item and the VST item, in their file order.
            chain.RemoveMissingPlugins();
            Assert.Equal(new[] { typeof(ProcessingChainItemCylerel), typeof(ProcessingChainItemVST) }, chain.PlugInInstances.Select(i => i.GetType()));
        }
    }
}
