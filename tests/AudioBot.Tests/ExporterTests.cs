/*
 * Exercises the audio exporter end to end with two small PCM WAV files that each test instance
 * writes into a fresh temp folder. One test exports the files to every output kind and searches
 * the written files for expected fragments. Another writes several options objects to XML and
 * reads them back. A third watches the static progress events, including a cancel. xUnit calls
 * Dispose after each test, and Dispose deletes the folder with everything in it, so tests never
 * share files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using cylerelAudioExporter;
using Xunit;

namespace AudioBot.Tests
{
    public class ExporterTests : IDisposable
    {
        /// <summary>
        /// The GUID makes the folder unique to each test instance, so tests running in parallel
        /// don't collide.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "exporter" + Guid.NewGuid().ToString("N"));
        private readonly string[] m_files;

        public ExporterTests()
        {
            Directory.CreateDirectory(m_dir);
            // The two files differ in every property the exports report: mono 44.1 kHz 16-bit with
            // 4410 frames, and stereo 22.05 kHz 24-bit with 2205 frames. Both last 0.1 s, since
            // 4410/44100 = 2205/22050.
            m_files = new[] { WriteWav("first.wav", 1, 44100, 16, 4410), WriteWav("second.wav", 2, 22050, 24, 2205) };
        }

        public void Dispose() { Directory.Delete(m_dir, true); }

        // A PCM WAV of a 441 Hz sine.
        private string WriteWav(string name, int channels, int rate, int bits, int frames)
        {
            string path = Path.Combine(m_dir, name);
            // bytes is bytes per sample, so the stereo 24-bit file with 2205 frames has 2205*2*3 =
            // 13230 data bytes.
            int bytes = bits / 8, dataSize = frames * channels * bytes;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size counts the 36 header bytes after it plus the data. Writing char
                // arrays puts raw ASCII bytes in the file, where Write(string) would add a length
                // prefix.
                w.Write("RIFF".ToCharArray()); w.Write(36 + dataSize); w.Write("WAVEfmt ".ToCharArray());
                // The fmt chunk has size 16 and format tag 1 for PCM.
                w.Write(16); w.Write((short)1); w.Write((short)channels); w.Write(rate);
                // Byte rate and block align follow from the other fields, for example 22050*2*3 =
                // 132300 and 2*3 = 6 for the stereo file.
                w.Write(rate * channels * bytes); w.Write((short)(channels * bytes)); w.Write((short)bits);
                w.Write("data".ToCharArray()); w.Write(dataSize);
                for (int i = 0; i < frames * channels; i++)
                {
                    // i / channels is the frame index, so both channels of a frame get the same
                    // value. The amplitude is the largest positive sample: 32767 at 16 bits and
                    // 8388607 at 24.
                    int v = (int)(Math.Sin(2 * Math.PI * 441 * (i / channels) / rate) * ((1 << (bits - 1)) - 1));
                    // This writes the low bytes of v least significant first, as little-endian PCM
                    // needs; negative values keep their two's complement bits.
                    for (int b = 0; b < bytes; b++)
                        w.Write((byte)(v >> (8 * b)));
                }
            }
            return path;
        }

        private static string PdfText(string path)
        {
            // The output argument "-" sends the extracted text to standard output, where it is
            // read. With UseShellExecute off, pdftotext must be found on the PATH.
            ProcessStartInfo start = new ProcessStartInfo("pdftotext", "\"" + path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(start))
                return p.StandardOutput.ReadToEnd();
        }

        // Expected: '|'-separated texts that the export's files must hold (both names are always expected).
        [Theory]
        [InlineData("XML", "export.xml", "SampleRate=\"44100\"|SampleRate=\"22050\"|Channels=\"2\"|BitDepth=\"24\"|Frames=\"4410\"")]
        [InlineData("HTML", "html", "<td>WAVE</td><td>1</td><td>44100</td><td>16</td><td>4410</td>|<td>WAVE</td><td>2</td><td>22050</td><td>24</td><td>2205</td>")]
        [InlineData("Excel", "export.xls", "<Data ss:Type=\"Number\">22050</Data>|<Data ss:Type=\"Number\">24</Data>|<Data ss:Type=\"Number\">4410</Data>")]
        [InlineData("PDF", "document.pdf", "WAVE, 1 ch, 44100 Hz, 16-bit, 4410 frames, 0.100 s|WAVE, 2 ch, 22050 Hz, 24-bit, 2205 frames, 0.100 s|My Title")]
        [InlineData("FMOD", "fmod/project.fspro", "<value>44.1</value>|<value>22.05</value>|<value>2</value>|Assets/first.wav|Assets/second.wav")]
        [InlineData("Wwise", "wwise/project.wproj", "<AudioFile>first.wav</AudioFile>|<AudioFile>second.wav</AudioFile>|SFX/second.wav")]
        [InlineData("ADX2", "adx2/project.atmcproject", "SamplingRate=\"22050\" NumChannels=\"2\" BitDepth=\"24\" NumSamples=\"2205\"|<Waveform Material=\"first.wav\" />|Materials/second.wav")]
        public void ExportWritesAFileNamingBothSoundsWithTheirProperties(string kind, string target, string expected)
        {
            string output = Path.Combine(m_dir, "out");
            string path = Path.Combine(output, target);
            // Targets with a subfolder, such as fmod/project.fspro, need it created first, and
            // everything lands under out so the whole tree can be scanned afterwards.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The casts give the nested conditional a common Options type. The PDF options ask for
            // the Slices layout without a listing and with a title, so the title shows up in the
            // extracted text.
            Options options =
                kind == "XML" ? new XMLOptions() : kind == "HTML" ? new HTMLOptions() : kind == "Excel" ? (Options)new ExcelOptions()
              : kind == "PDF" ? new PDFOptions { Type = PDFOptions.DocumentType.Slices, DisplayListing = false, Title = "My Title" }
              : kind == "FMOD" ? new FMODStudioOptions() : kind == "Wwise" ? (Options)new WWiseOptions() : new ADX2Options();
            options.ExportPath = path;

            // Export returns true when it succeeds.
            Assert.True(AudioExporter.Export(m_files, options));

            // The text of every file written (the copied sounds by their paths), the PDF as text.
            string text = kind == "PDF" ? PdfText(path) : string.Join("\n",
                Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(f =>
                    f.EndsWith(".wav") ? f.Replace('\\', '/') : File.ReadAllText(f)));
            // Splitting on '|' yields each fragment, and each must appear somewhere in the
            // combined text. The .wav paths were turned to forward slashes above, so fragments
            // like Assets/first.wav also match on Windows.
            foreach (string s in expected.Split('|').Concat(new[] { "first", "second" }))
                Assert.Contains(s, text);
        }

        [Fact]
        public void OptionsWrittenThenReadKeepTheirValues()
        {
            var pdf = new PDFOptions { ExportPath = "/x/doc.pdf", Type = PDFOptions.DocumentType.Slices, Title = "T", Footer = "F", SamplesPerPage = 7,
                                       DisplayDate = false, WaveColors = cylerel.Controls.SignalDisplayParameters.Preset.Green };
            var adx2 = new ADX2Options { ExportPath = "/x/p.atmcproject", EditorPath = "/x/craft", TypeOfCue = ADX2Options.CueType.Switch,
                                         CueVolume = 0.25f, CuePitch = -300, WorkUnitName = "WU", Mode = ADX2Options.ProjectMode.CreateExportFolder };
            // The comment contains & and <, so the round trip also checks XML escaping.
            var xml = new XMLOptions { ExportPath = "/x/e.xml", Encoding = XMLOptions.EncodingType.UTF16, Comment = "c & <d>", Indentation = 0, ExportFileInfo = false };
            StringWriter text = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(text);
            writer.WriteStartElement("Exporters");
            // All four objects write into one Exporters element; Write takes the writer by ref.
            foreach (Options o in new Options[] { pdf, adx2, xml, new WWiseOptions { ExportPath = "/x/w.wproj" } })
                o.Write(ref writer);
            writer.WriteEndElement();
            XmlDocument doc = new XmlDocument();
            // LoadXml throws if the written text is not well-formed XML.
            doc.LoadXml(text.ToString());

            var pdf2 = new PDFOptions(); var adx22 = new ADX2Options(); var xml2 = new XMLOptions();
            // Every Exporter node, including the WWise one, is offered to every reader. The
            // assertions pass only if each Read takes values from its own kind of node and leaves
            // the others alone.
            foreach (XmlNode node in doc.SelectNodes("//Exporter"))
                foreach (Options o in new Options[] { pdf2, adx22, xml2 })
                    o.Read(node);

            // Comparing object arrays also compares types, so SamplesPerPage must read back as
            // uint (7u) and CuePitch as short.
            Assert.Equal(new object[] { "/x/doc.pdf", PDFOptions.DocumentType.Slices, "T", "F", 7u, false, cylerel.Controls.SignalDisplayParameters.Preset.Green },
                         new object[] { pdf2.ExportPath, pdf2.Type, pdf2.Title, pdf2.Footer, pdf2.SamplesPerPage, pdf2.DisplayDate, pdf2.WaveColors });
            Assert.Equal(new object[] { "/x/p.atmcproject", "/x/craft", ADX2Options.CueType.Switch, 0.25f, (short)-300, "WU", ADX2Options.ProjectMode.CreateExportFolder },
                         new object[] { adx22.ExportPath, adx22.EditorPath, adx22.TypeOfCue, adx22.CueVolume, adx22.CuePitch, adx22.WorkUnitName, adx22.Mode });
            // ExportAudioInfo is never set above, yet it is expected to be true after reading.
            Assert.Equal(new object[] { "/x/e.xml", XMLOptions.EncodingType.UTF16, "c & <d>", 0, false, true },
                         new object[] { xml2.ExportPath, xml2.Encoding, xml2.Comment, xml2.Indentation, xml2.ExportFileInfo, xml2.ExportAudioInfo });
        }

        [Fact]
        public void EventsReportProgressAndACancelStopsTheExport()
        {
            List<float> percentages = new List<float>();
            List<string> tasks = new List<string>();
            int finished = 0;
            bool cancel = false;
            // The handler copies the captured cancel flag into e.Cancel, so setting cancel later
            // stops the next export at its first progress report.
            AudioExporter.NewCompletionPercentageEventHandler onPercentage = (s, e) => { percentages.Add(e.Percentage); e.Cancel = cancel; };
            AudioExporter.NewPerformedTaskEventHandler onTask = (s, e) => tasks.Add(e.Task);
            AudioExporter.ExportFinishedEventHandler onFinished = (s, e) => finished++;
            // The handlers are held in locals so the finally block can detach exactly these from
            // the static events, which outlive the test.
            AudioExporter.NewCompletionPercentage += onPercentage;
            AudioExporter.NewPerformedTask += onTask;
            AudioExporter.ExportFinished += onFinished;
            try
            {
                string path = Path.Combine(m_dir, "export.xml");
                Assert.True(AudioExporter.Export(m_files, new XMLOptions { ExportPath = path }));
                // For two files, the expected progress sequence is 40, 80 and then 100.
                Assert.Equal(new[] { 40f, 80f, 100f }, percentages);
                Assert.Contains(tasks, t => t.Contains("second.wav"));

                // The first result is deleted so the check below can show that the cancelled
                // export left no file.
                File.Delete(path);
                percentages.Clear();
                cancel = true;
                // With cancel set, the report at 40 stops the export: Export returns false and no
                // further percentages arrive.
                Assert.False(AudioExporter.Export(m_files, new XMLOptions { ExportPath = path }));
                Assert.Equal(new[] { 40f }, percentages);
                Assert.False(File.Exists(path));
                // ExportFinished fires for the cancelled run as well, giving two in total.
                Assert.Equal(2, finished);
            }
            finally
            {
                AudioExporter.NewCompletionPercentage -= onPercentage;
                AudioExporter.NewPerformedTask -= onTask;
                AudioExporter.ExportFinished -= onFinished;
            }
        }
    }
}
