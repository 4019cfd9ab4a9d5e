using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AudioBot;
using AudioBot.Controls;
using AudioBot.Controls.Single_File_Output;
using AudioBotPlugIns;
using cylerel.Controls;
using Xunit;
using cylerel.Files;
using static AudioBot.Tests.Shared;

namespace AudioBot.Tests
{
    // Wiring between the parts of the program: the Vamp and StripMetadata processors,
    // the Output and Input panes and the final exports (the batch resume is in BatchTests).
    [Collection("Program")]
    public class WiringTests : IDisposable
    {
        readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wiring" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() { Directory.Delete(m_dir, true); }

        string TempDir() { return m_dir; }

        static AudioFileSegment Segment(float[] data, uint frames)
        {
            return new AudioFileSegment { Data = data, Channels = 1, SampleRate = 44100, Frames = frames, SegmentFrames = frames };
        }

        // Processors: a Vamp analysis passes the audio on, measures only the segment and writes
        // well-formed XML.
        [Fact]
        public void VampStepPassesSegmentOnAndAnalysesOnlyIt()
        {
            ProcessingChainItemVamp vamp = new ProcessingChainItemVamp(cylerel.PluginHost.Vamp.Host.EnumeratePlugins(null)[0]);
            Assert.True(vamp.Initialize(1, 44100));
            float[] input = Enumerable.Repeat(1.0f, 4096).ToArray();   // the buffer is larger than the segment
            for (int i = 0; i < 100; i++) input[i] = 0.5f;
            ProcessingChainData data = new ProcessingChainData { Input = Segment(input, 100), Work = Segment(new float[4096], 100) };

            bool cancelled;
            vamp.Process(data, null, out cancelled);
            vamp.ProcessComplete();
            data.SwapBuffers();   // as Batch.ProcessChain does after every step
            Assert.All(data.Input.Data.Take(100), v => Assert.Equal(0.5f, v));

            string path = Path.Combine(TempDir(), "rms.xml");
            vamp.WriteFeatureSet(0, path, "RMS Level");
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            Assert.Equal(0.5f, float.Parse(doc.SelectSingleNode("//FeatureValue/@Value").Value, System.Globalization.CultureInfo.InvariantCulture), 3);
        }

        // Processors: StripMetadata marks the tag with the mode the writer removes, and its log keeps
        // every item of a batch (Init runs once per item, items in parallel tasks).
        [Fact]
        public void StripMetadataRemovesTagAndLogsEveryFileOfBatch()
        {
            string log = Path.Combine(TempDir(), "stripped.txt");
            string[] files = Enumerable.Range(0, 8).Select(i => i + ".wav").ToArray();
            System.Threading.Tasks.Parallel.ForEach(files, file =>
            {
                StripMetadata strip = new StripMetadata { Attribute = StripMetadata.MetadataAttribute.Artist, File = log };
                strip.Init(null);
                AudioFileSegment segment = Segment(new float[1], 1), work = Segment(new float[1], 1);
                segment.FileName = file;
                AudioMetadataUtils.SetAudioBotMetaDataValueText(segment.MetaData, "Artist", "Someone");
                bool cancelled;
                strip.Process(ref segment, ref work, (p, t) => false, out cancelled);

                AudioFile.Metadata.UpdateMode mode;
                Assert.Equal("", AudioMetadataUtils.GetAudioBotMetaDataValueText(work.MetaData, "Artist", out mode));
            });
            string text = File.ReadAllText(log);
            Assert.All(files, file => Assert.Contains(file, text));
        }

        // Output naming: setting the project's own list again (a reload after a save) keeps it, and
        // a project without a name pattern reads as an empty one.
        [Fact]
        public void FileNameBuilderKeepsSharedListAndReadsMissingPatternAsEmpty()
        {
            List<FileNameBuilderControl.FileNameItem> items = new List<FileNameBuilderControl.FileNameItem> {
                new FileNameBuilderControl.FileNameItem(FileNameBuilderControl.FileNameItemType.FileName, ""),
                new FileNameBuilderControl.FileNameItem(FileNameBuilderControl.FileNameItemType.Text, "_x") };
            using (FileNameBuilderControl control = new FileNameBuilderControl())
            {
                control.Items = items;
                control.Items = control.Items;
                Assert.Equal(2, items.Count);
                Assert.Equal("_x", control.Items[1].Info);
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<SameFolderNewName/>");
            Assert.Empty(FileNameBuilderControl.Read(doc.DocumentElement));
        }

        // Output pane: a click on an export's light sets the switch and tells the main form.
        [Fact]
        public void OutputPaneReportsSwitchChange()
        {
            bool before = Program.Project.Output.ExportSwitches["XML"];
            SingleFileOptions single = Program.Project.Output.SingleFile;
            string flat = single.NewFolderFlat.Path;
            bool keep = single.KeepChainFormatModifications;
            using (Form form = new Form())
            {
                OutputControl output = new OutputControl();
                int changed = 0;
                output.ProjectChanged += (s, e) => changed++;
                form.Controls.Add(output);
                form.Show();   // Load fills the pane from the project
                cylerelButton light = All(output).OfType<cylerelButton>().First(b => (b.Tag as string) == "XML");
                try
                {
                    Raise(light, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 11, 0));
                    Raise(light, "OnClick");
                    Assert.Equal(!before, Program.Project.Output.ExportSwitches["XML"]);
                    Assert.Equal(1, changed);

                    // Load: the Sample pane shows the project read instead of writing what it showed over it.
                    single.NewFolderFlat.Path = "out1";
                    single.KeepChainFormatModifications = !single.KeepChainFormatModifications;
                    output.UpdateControls();   // as Load does after Project.Read
                    Assert.Equal("out1", single.NewFolderFlat.Path);
                }
                finally { Program.Project.Output.ExportSwitches["XML"] = before; single.NewFolderFlat.Path = flat; single.KeepChainFormatModifications = keep; }
            }
        }

        // Audition: Play on the folder preview plays the folder's files.
        [Fact]
        public void FolderPreviewPlayPlaysFolderFile()
        {
            string wav = Path.Combine(TempDir(), "tone.wav");
            float[] tone = new float[4410];
            for (int i = 0; i < tone.Length; i++) tone[i] = 0.25f * (float)Math.Sin(i * 0.1);
            new WaveFile(new cylerel.Signal(tone, 44100)).Write(wav, 16);
            Program.Playback.Start(44100);
            try
            {
                using (FolderInfoControl folder = new FolderInfoControl { Files = new[] { wav } })
                {
                    Program.Playback.Loop = true;
                    Raise(Find<cylerelButton>(folder, "m_btnPlay"), "OnClick");
                    Assert.Equal(PlaybackEngine.EngineModeType.emPlaying, Program.Playback.EngineMode);
                }
            }
            finally { Program.Playback.Loop = false; Program.Playback.Stop(); }
        }

        // Playlists: an M3U keeps its non-ASCII paths, and a relative entry may hold a '%'.
        [Fact]
        public void M3uPlaylistReadsBackItsPaths()
        {
            string accented = Path.Combine(TempDir(), "caf\u00e9.wav"), escaped = Path.Combine(TempDir(), "take%41.wav");
            File.WriteAllText(accented, "");
            File.WriteAllText(escaped, "");
            string list = Path.Combine(TempDir(), "list.m3u");
            Playlist.WriteM3U(list, new List<string> { accented });
            File.AppendAllText(list, "take%41.wav\n");
            Assert.Equal(new[] { accented, escaped }, Playlist.ReadM3U(list));
        }

        // Final exports: the report takes its slice of progress, and a report that fails does not
        // stop the exports after it.
        private class LaterExporter : IExporterPlugIn
        {
            public int ProgressSeen = -1;
            public BatchFinalActionExports Action;
            public string Name { get { return "Zed"; } }
            public string Description { get { return ""; } }
            public string Author { get { return ""; } }
            public Guid GUID { get { return Guid.Empty; } }
            public Version Version { get { return new Version(1, 0); } }
            public PlugInType Type { get { return PlugInType.Exporter; } }
            public bool HasEditor { get { return false; } }
            public bool EditParameters() { return false; }
            public UserControl CreateGUI() { return null; }
            public void GetSettingsFromGUI() { }
            public void SetSettingsToGUI() { }
            public void ReadSettings(XmlNode node) { }
            public void WriteSettings(ref XmlTextWriter writer) { }
            public bool Export(List<string> files, StatusUpdate update) { ProgressSeen = Action.Progress; return true; }
        }

        [Fact]
        public void FailingReportAdvancesProgressAndLaterExportsRun()
        {
            Project project = new Project();
            project.Output.Report.Report = ReportOptions.ReportType.EXCEL;
            project.Output.Report.ReportPath = "";     // nothing to open: the report step throws
            project.Output.Report.OpenReport = true;
            project.Output.ExportSwitches["Sample"] = false;
            project.Output.ExportSwitches["Zed"] = true;
            LaterExporter zed = new LaterExporter { Action = new BatchFinalActionExports() };
            List<string> log = new List<string>();
            zed.Action.PerformFinalAction(new BatchFinalActionParameters {
                Project = project, FilePaths = new string[0], Exporters = new List<IExporterPlugIn> { zed },
                BatchStatistics = new BatchStatistics(), LogDelegate = e => log.Add(e.LogMessage),
                CancellationToken = new System.Threading.CancellationTokenSource() });
            Assert.Equal(50, zed.ProgressSeen);
            Assert.Contains(log, m => m.StartsWith("Report error"));
        }
    }
}
