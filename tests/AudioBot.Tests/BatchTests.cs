/*
 * Runs whole batches end to end against copies of the example project. ReadExample copies the
 * example's audio and name list into a fresh temp folder, rewrites the project's input and output
 * paths to point there, and reads it. Run then wires the project, plug-in manager and filter into
 * a Batch, calls a start action and waits for BatchStopped. The tests cover where each output mode
 * writes, the pre- and post-batch commands and the report, resuming from a saved last-batch file,
 * and watching a folder after a stopped batch. They also cover a project write/read round trip and
 * the CLI executable launched through mono. m_root links ReadExample to Dispose, so the folder a
 * test created is deleted after it. The "Program" collection keeps these tests from running in
 * parallel with each other, and they all use the static AudioBot.Program.PlugInManager and Filter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AudioBot;
using cylerel.Io;
using Xunit;

namespace AudioBot.Tests
{
    /// <summary>
    /// Batches from the example project (examples/project), its paths moved into a temp folder:
    /// Project.Read, then Batch.Start or Batch.Read + Resume, as the CLI does behind its licence check.
    /// </summary>
    [Collection("Program")]
    public class BatchTests : IDisposable
    {
        /// <summary>
        /// Set by ReadExample and null until then, so Dispose deletes nothing in tests that never
        /// read the example, such as the CLI test.
        /// </summary>
        string m_root;

        public void Dispose()
        {
            // Recursive delete removes the inputs, outputs, report and command files the test left
            // under its root.
            if (m_root != null)
                Directory.Delete(m_root, true);
        }

        /// <summary>
        /// Computed once from the path this source file was compiled from, so the tests need the
        /// source tree present where they run.
        /// </summary>
        static readonly string Repo = FindRepo();

        // The repository of this source file (tests/AudioBot.Tests/BatchTests.cs).
        static string FindRepo([System.Runtime.CompilerServices.CallerFilePath] string file = "")
        {
            // CallerFilePath fills in this file's compile-time path, and two levels above
            // tests/AudioBot.Tests is the repository root.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
        }

        // Copies the example inputs to <root>/in and reads the project with its output in <root>/out.
        Project ReadExample(out string root)
        {
            // Eight hex digits from a new Guid give each test its own folder, and storing it in
            // m_root as well as root lets Dispose clean it up.
            root = m_root = Path.Combine(Path.GetTempPath(), "abtest" + Guid.NewGuid().ToString("N").Substring(0, 8));
            string example = Path.Combine(Repo, "examples", "project");
            Directory.CreateDirectory(Path.Combine(root, "in"));
            foreach (string f in new[] { "one.wav", "two.wav", "names.txt" })
                File.Copy(Path.Combine(example, f), Path.Combine(root, "in", f));
            // The project file names its inputs under "examples/project/" and its output under
            // "/tmp/audiobot-example", and both replacements redirect them into this test's root
            // so nothing is written into the repository or a shared folder.
            string text = File.ReadAllText(Path.Combine(example, "example.bpp"))
                .Replace("examples/project/", root + "/in/").Replace("/tmp/audiobot-example", root + "/out");
            File.WriteAllText(Path.Combine(root, "p.bpp"), text);
            Project project = new Project();
            // Read returns false on failure, which stops the test here rather than later with a
            // null project.
            Assert.True(project.Read(Path.Combine(root, "p.bpp")));
            return project;
        }

        /// <summary>
        /// The optional batch argument lets a caller keep the batch and inspect it after it stops;
        /// waiting is capped at 60 seconds.
        /// </summary>
        static void Run(Project project, Action<Batch> start, Batch batch = null)
        {
            batch = batch ?? new Batch();
            ManualResetEvent stopped = new ManualResetEvent(false);
            // Subscribed before start is called, so a batch that stops quickly cannot fire the
            // event unseen.
            batch.BatchStopped += (s, e) => stopped.Set();
            // Set on the batch as well as in BatchParams because the resume test calls Read and
            // Resume, which take no project or plug-in arguments.
            batch.Project = project;
            batch.PlugInManager = AudioBot.Program.PlugInManager;
            batch.Filter = AudioBot.Program.Filter;
            start(batch);
            Assert.True(stopped.WaitOne(60000), "batch did not stop");
        }

        static Action<Batch> Start(Project project)
        {
            // Returned as a deferred action so Run can hook BatchStopped before the batch begins.
            return b => b.Start(new Batch.BatchParams { Project = project, PlugInManager = AudioBot.Program.PlugInManager, Filter = AudioBot.Program.Filter });
        }

        // Normalized to 0 dB: the inputs peak at 0.25 and 0.5, each output at full scale.
        static void AssertOutput(string path, AudioFormat format, uint frames)
        {
            Assert.True(File.Exists(path), path + " missing");
            using (FileStream stream = File.OpenRead(path))
            {
                AudioFileReader reader = new AudioFileReader(stream);
                Assert.Equal(format, reader.FileInfo.Format);
                // NumFrames is cast to uint to compare with the expected count from InlineData.
                Assert.Equal(frames, (uint)reader.FileInfo.NumFrames);
                float[] data = new float[frames];
                // Read reports how many frames it delivered, so a short file fails here as well as
                // on the header check.
                Assert.Equal(frames, reader.Read(ref data, 0, frames, null, out bool cancelled));
                Assert.InRange(data.Max(Math.Abs), 0.95f, 1.01f);
                reader.Close();
            }
        }

        /// <summary>
        /// Each row gives the output mode by name, the target format as an int where 0 keeps the
        /// input format (WAVE here), the expected frame count and the expected outputs relative to
        /// root; BigFile joins the two 800-frame inputs into one 1600-frame file, and the AIFF row
        /// shows conversion changing the extension.
        /// </summary>
        [Theory]
        [InlineData("Overwrite", 0, 800, "in/one.wav", "in/two.wav")]
        [InlineData("NewFolderSameName", 0, 800, "out/one.wav", "out/two.wav")]
        [InlineData("SameFolderNewName", 0, 800, "in/one_normalized.wav", "in/two_normalized.wav")]
        [InlineData("NewFolderNewName", 0, 800, "out/take1.wav", "out/take2.wav")]
        [InlineData("NewFolderFlat", 0, 800, "out/one.wav", "out/two.wav")]
        [InlineData("CopyFromReferenceFile", 0, 800, "in/first.wav", "in/second.wav")]
        [InlineData("BigFile", 0, 1600, "out/all.wav")]
        [InlineData("NewFolderSameName", (int)AudioFormat.AIFF, 800, "out/one.aif", "out/two.aif")]
        public void Batch_WritesEachOutputWhereTheModeSays(string mode, int convertTo, uint frames, params string[] outputs)
        {
            Project project = ReadExample(out string root);
            // The mode is parsed from its name so InlineData can carry it as a string.
            project.Output.SingleFile.Mode = (SingleFileOptions.OutputMode)Enum.Parse(typeof(SingleFileOptions.OutputMode), mode);
            if (convertTo != 0)
            {
                project.Output.SingleFile.FormatMode = SingleFileOptions.OutputFormatMode.Convert;
                project.Output.SingleFile.OverridenFormat = convertTo;
            }
            // The pre command writes pre.txt and the post command copies it to post.txt using
            // shell redirection; reading "pre" from post.txt at the end proves both ran, the post
            // command after the pre command.
            project.Misc.PreBatchCommands.Add("echo pre > '" + root + "/pre.txt'");
            project.Misc.PostBatchCommands.Add("cat '" + root + "/pre.txt' > '" + root + "/post.txt'");
            // A failing input: in Overwrite mode the cleanup after it removes its partial output, not the input.
            string bad = Path.Combine(root, "in", "bad.wav");
            if (mode == "Overwrite")
            {
                File.WriteAllText(bad, "not audio");
                project.Input.Files.Add(bad);
                // Same-named inputs from different folders are written to different temporary files.
                string other = Path.Combine(root, "in", "sub", "bad.wav");
                Assert.NotEqual(new BatchItem { FilePathIn = bad, FilePathOut = bad }.UniqueFilePathOut, new BatchItem { FilePathIn = other, FilePathOut = other }.UniqueFilePathOut);
            }
            project.Output.ExportSwitches["Report"] = true;
            project.Output.Report.Report = ReportOptions.ReportType.HTML;
            project.Output.Report.ReportPath = Path.Combine(root, "report.html");

            Batch batch = new Batch();
            // The batch is kept so its ItemQueue statistics can be read after it stops.
            Run(project, Start(project), batch);

            foreach (string output in outputs)
                AssertOutput(Path.Combine(root, output), convertTo == 0 ? AudioFormat.WAVE : (AudioFormat)convertTo, frames);
            Assert.Equal("pre", File.ReadAllText(Path.Combine(root, "post.txt")).Trim());
            // bad.wav is only created in Overwrite mode, so it exists afterwards exactly in that
            // mode.
            Assert.Equal(mode == "Overwrite", File.Exists(bad));
            // The report: the average of the files' own times, and the read and written counts per format.
            BatchStatistics statistics = batch.ItemQueue.Statistics;
            Assert.InRange(statistics.AverageProcessingTimePerFile, statistics.MinProcessingTimePerFile, statistics.MaxProcessingTimePerFile);
            // The HTML report's table must include a cell ending in "Written", the written count
            // per format.
            Assert.Contains("Written</td>", File.ReadAllText(Path.Combine(root, "report.html")));
        }

        [Fact]
        public void Resume_ProcessesTheUnfinishedAndNewInputsInTheSavedFormat()
        {
            Project project = ReadExample(out string root);
            project.Output.SingleFile.FormatMode = SingleFileOptions.OutputFormatMode.Convert;
            project.Output.SingleFile.OverridenFormat = (int)AudioFormat.AIFF;
            // Drops the second input, so the first batch writes only one.aif.
            project.Input.Files.RemoveAt(1);
            Batch first = new Batch();
            Run(project, Start(project), first);
            string lastBatch = Path.Combine(root, "p.lastbatch");
            // Write saves the batch's items and their status to the last-batch file that Read
            // loads back below.
            Assert.True(first.Write(lastBatch));

            // As if the batch had stopped before one.wav: its output is gone, two.wav was added
            // to the project since, and the project no longer converts.
            File.WriteAllText(lastBatch, File.ReadAllText(lastBatch).Replace("Status=\"Complete\"", "Status=\"Incomplete\""));
            File.Delete(Path.Combine(root, "out", "one.aif"));
            project.Input.Files.Add(Path.Combine(root, "in", "two.wav"));
            project.Output.SingleFile.FormatMode = SingleFileOptions.OutputFormatMode.Preserve;

            // A fresh batch is built by Run; Read happens inside the start action so it follows
            // Run's event hookup, and Resume picks up the items marked Incomplete.
            Run(project, b => { Assert.True(b.Read(lastBatch)); b.Resume(); });

            // one.aif is still AIFF although the project now preserves formats, while the newly
            // added two.wav follows the current Preserve setting.
            AssertOutput(Path.Combine(root, "out", "one.aif"), AudioFormat.AIFF, 800);
            AssertOutput(Path.Combine(root, "out", "two.wav"), AudioFormat.WAVE, 800);
        }

        [Fact]
        public void Watch_GoesOnAfterAnEarlierStoppedBatch_AndSkipsAFileThatIsGone()
        {
            Project project = ReadExample(out string root);
            Batch batch = new Batch();
            // Stopping right after starting leaves the batch stopped early, the state the second
            // start must recover from.
            Run(project, b => { Start(project)(b); b.Stop(); }, batch);

            // With a watched folder the batch keeps running after its inputs are done, which the
            // two-second wait below checks.
            project.Input.FileWatchers.Add(Path.Combine(root, "in"));
            // Run's own event was already set by the first stop, so a new event tracks this second
            // run.
            ManualResetEvent stopped = new ManualResetEvent(false);
            batch.BatchStopped += (s, e) => stopped.Set();
            Start(project)(batch);
            Assert.False(stopped.WaitOne(2000), "the watching batch ended by itself");
            batch.Stop();
            Assert.True(stopped.WaitOne(60000), "batch did not stop");

            // WaitForFile is non-public and reached by reflection; it runs on a task so a hang on
            // the missing file fails after five seconds instead of blocking the test.
            MethodInfo waitForFile = typeof(Batch).GetMethod("WaitForFile", BindingFlags.Instance | BindingFlags.NonPublic);
            var wait = System.Threading.Tasks.Task.Run(() => (bool)waitForFile.Invoke(batch, new object[] { Path.Combine(root, "in", "gone.wav") }));
            Assert.True(wait.Wait(5000) && !wait.Result, "a file that is gone was waited for");
        }

        [Fact]
        public void Project_WrittenAndReadBack_KeepsInputsChainOutputAndExports()
        {
            Project project = ReadExample(out string root);
            project.Output.SingleFile.Mode = SingleFileOptions.OutputMode.SameFolderNewName;
            project.Output.SingleFile.FormatMode = SingleFileOptions.OutputFormatMode.Convert;
            project.Output.XML.ExportPath = root + "/out/list.xml";
            project.Output.ExportSwitches["XML"] = true;
            project.Misc.PostBatchCommands.Add("echo done");
            Assert.True(project.Write(Path.Combine(root, "copy.bpp")));

            Project copy = new Project();
            Assert.True(copy.Read(Path.Combine(root, "copy.bpp")));

            Assert.Equal(project.InputFiles, copy.InputFiles);
            // The example's chain holds exactly one plug-in, a Normalize, which must survive the
            // round trip.
            IProcessingChainItem item = Assert.Single(copy.Process.ProcessingChain.PlugInInstances);
            Assert.Equal("Normalize", item.PlugIn.GetType().Name);
            SingleFileOptions a = project.Output.SingleFile, b = copy.Output.SingleFile;
            Assert.Equal(new object[] { a.Mode, a.FormatMode, a.OverridenFormat, a.NewFolderSameName.Path, a.BigFile.Path, a.FileReference.Path },
                         new object[] { b.Mode, b.FormatMode, b.OverridenFormat, b.NewFolderSameName.Path, b.BigFile.Path, b.FileReference.Path });
            // The naming items are compared as Type and Info joined into one string per item.
            Assert.Equal(a.SameFolderNewName.Items.Select(i => i.Type + i.Info), b.SameFolderNewName.Items.Select(i => i.Type + i.Info));
            Assert.Equal(project.Output.ExportSwitches, copy.Output.ExportSwitches);
            Assert.Equal(root + "/out/list.xml", copy.Output.XML.ExportPath);
            Assert.Equal(new[] { "echo done" }, copy.Misc.PostBatchCommands);
        }

        static string RunCli(params string[] args)
        {
            // Runs AudioBotCLI.exe from the test output folder under mono; arguments are joined
            // with spaces, unquoted.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioBotCLI.exe") + "\" " + string.Join(" ", args));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            // The repository as working directory lets a relative path like
            // examples/project/example.bpp resolve.
            info.WorkingDirectory = Repo;
            using (Process process = Process.Start(info))
            {
                // Standard output is read to the end before WaitForExit, so a full output pipe
                // cannot leave the process waiting on the test.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void Cli_PrintsUsageWithoutArgument_AndRefusesTheExampleUnlicensed()
        {
            Assert.Contains("AUDIOBOTCLI project", RunCli());
            // Without a licence the CLI must quit before it reaches the batch.
            string output = RunCli("examples/project/example.bpp");
            Assert.Contains("AudioBot is not licensed - quitting", output);
            Assert.DoesNotContain("Running the batch", output);
        }
    }
}
