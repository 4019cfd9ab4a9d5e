/*
 * Checks the spotting side: the high-resolution timer against a Stopwatch, the byte layout of the
 * per-file messages WaveSpotter.Spot leaves for each editor, and the survival of spot switches and
 * options through a project write and read. The message test sets an environment variable pointing
 * at a temp folder, where each editor's messages appear in a folder of their own and are read back
 * in ordinal name order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using cylerel.WaveSpotting;
using Xunit;

namespace AudioBot.Tests
{
    [Collection("Program")]
    public class SpottingTests
    {
        [Fact]
        public void TimerCountsAtItsFrequency()
        {
            var timer = new Win32.HiPerfTimer();
            var watch = Stopwatch.StartNew();
            timer.Start();
            Thread.Sleep(200);
            timer.Stop();
            watch.Stop();
            // The timer must report at least the 200 ms slept and no more than the Stopwatch,
            // which started earlier and stopped later.
            Assert.InRange(timer.Duration, 0.2, watch.Elapsed.TotalSeconds);
        }

        [Fact]
        public void EachEditorReceivesBothFilesInOrderWithTheOptions()
        {
            string dir = Path.Combine(Path.GetTempPath(), "spot-" + Guid.NewGuid().ToString("N"));
            // Points the messages at a temp folder, from which they are read back below.
            Environment.SetEnvironmentVariable("AUDIOBOT_MAILSLOT_DIR", dir);
            Options[] targets = { new GenericOptions(), new ReaperOptions(), new ProToolsOptions(), new CubaseOptions(), new NuendoOptions() };
            // The second path holds a space and a non-ASCII letter, which must survive the UTF-16
            // text checked below.
            string[] files = { "/sounds/b.wav", "/sounds/a é.wav" };
            for (int n = 0; n < targets.Length; n++)
            {
                Options options = targets[n];
                // n varies each option: track n % 2, position n / 2 % 2, increment when n % 3 ==
                // 0; n = 3 gives track 1, position 1, increment on.
                options.DestinationTrack = (Options.DestinationTrackOption)(n % 2);
                options.DestinationPosition = (Options.DestinationPositionOption)(n / 2 % 2);
                options.IncrementPositionForSubsequentSpots = n % 3 == 0;
                Assert.True(WaveSpotter.Spot(files, options));

                // The folder is named after the options type without 'Options', so GenericOptions
                // writes to Generic.
                string slot = Path.Combine(dir, "cylerel", "WaveSpotter", options.GetType().Name.Replace("Options", ""));
                // Ordinal name order must match send order, because message i is compared with
                // file i.
                string[] messages = Directory.GetFiles(slot).OrderBy(f => f, StringComparer.Ordinal).ToArray();
                Assert.Equal(2, messages.Length);
                for (int i = 0; i < 2; i++)
                {
                    byte[] m = File.ReadAllBytes(messages[i]);
                    // The first seven 32-bit words; a 28-byte header followed by 'x\0' in UTF-16
                    // (4 bytes) is 32 bytes long, so its size word is 24.
                    uint[] fields = Enumerable.Range(0, 7).Select(k => BitConverter.ToUInt32(m, 4 * k)).ToArray();
                    // header (SpotFile, payload size), track, position, increment, index, count, path
                    Assert.Equal(new uint[] { 1, (uint)m.Length - 8, (uint)(n % 2), (uint)(n / 2 % 2), n % 3 == 0 ? 1u : 0u, (uint)i, 2 }, fields);
                    // The path follows at byte 28 as UTF-16 text ending in a NUL character.
                    Assert.Equal(files[i] + "\0", Encoding.Unicode.GetString(m, 28, m.Length - 28));
                }
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SpotSettingsSavedInAProjectAreReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bpp");
            var project = new Project();
            project.Output.SpotSwitches["Nuendo"] = true;
            project.Output.NuendoOptions.DestinationTrack = Options.DestinationTrackOption.New;
            project.Output.NuendoOptions.DestinationPosition = Options.DestinationPositionOption.ProjectStart;
            project.Output.ReaperOptions.IncrementPositionForSubsequentSpots = false;
            Assert.True(project.Write(path));

            var read = new Project();
            Assert.True(read.Read(path));
            File.Delete(path);
            Assert.True(read.Output.SpotSwitches["Nuendo"]);
            // A switch that was never set must read back as off.
            Assert.False(read.Output.SpotSwitches["Cubase"]);
            Assert.Equal(Options.DestinationTrackOption.New, read.Output.NuendoOptions.DestinationTrack);
            Assert.Equal(Options.DestinationPositionOption.ProjectStart, read.Output.NuendoOptions.DestinationPosition);
            Assert.False(read.Output.ReaperOptions.IncrementPositionForSubsequentSpots);
        }
    }
}
