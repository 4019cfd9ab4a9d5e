/*
 * Exercises the cylerel components directly: the string validator, the preferences manager, the
 * analyzer, XML output of analysis frames, the unit test manager and the logger. Nested classes
 * act as test doubles handed to those components. Prefs declares its preferences by attribute.
 * SpectrumCapture records each spectrum the analyzer passes to its one input. PeaksThenLevel
 * declares an element-type output ahead of an attribute-type one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using cylerel;
using cylerel.Components.Analyzer;
using cylerel.Components.Logger;
using cylerel.Components.PlugInManager.Interfaces;
using cylerel.Components.PlugInManager.Objects;
using cylerel.Components.PreferencesManager;
using cylerel.Files;
using Xunit;
using Validator = cylerel.Components.StringValidator.StringValidator;

namespace AudioBot.Tests
{
    public class ComponentsTests
    {
        [Fact]
        public void StringValidator_EmailAddresses()
        {
            foreach (string good in new[] { "user@example.com", "first.last+tag@mail.example.co.uk" })
                Assert.True(Validator.IsEmailAddress(good), good);
            // Rejected in turn: no @, no domain, no local part, no dot in the domain, two @ signs,
            // a space, and a dot just before the @.
            foreach (string bad in new[] { "user", "user@", "@example.com", "user@example", "user@@example.com", "us er@example.com", "user.@example.com" })
                Assert.False(Validator.IsEmailAddress(bad), bad);
        }

        [Fact]
        public void StringValidator_TwitterAccounts()
        {
            foreach (string good in new[] { "@UserName", "user_01" })
                Assert.True(Validator.IsTwitterAccount(good), good);
            // Rejected: a lone @, a doubled @, a space, a hyphen, and 16 letters after the @,
            // while the seven-character user_01 passes.
            foreach (string bad in new[] { "@", "@@user", "user name", "user-name", "@abcdefghijklmnop" })
                Assert.False(Validator.IsTwitterAccount(bad), bad);
        }

        /// <summary>
        /// Each property is bound to a key and value type by its Preference attribute; Name's
        /// "default" initializer shows that the loaded value comes from the file, not the
        /// constructor.
        /// </summary>
        public class Prefs
        {
            [Preference("name", PreferenceType.String)] public string Name { get; set; } = "default";
            [Preference("count", PreferenceType.Integer)] public int Count { get; set; }
            [Preference("gain", PreferenceType.Float)] public float Gain { get; set; }
            [Preference("colour", PreferenceType.Color)] public Color Colour { get; set; }
            [Preference("flag", PreferenceType.Bool)] public bool Flag { get; set; }
        }

        [Fact]
        public void PreferencesManager_SaveThenLoadKeepsValues()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The name holds markup characters, the count is negative, the gain is fractional
                // and the colour has a non-opaque alpha, so each must survive the file format.
                var saved = new Prefs { Name = "a <b>", Count = -42, Gain = 0.1f, Colour = Color.FromArgb(10, 20, 30, 40), Flag = true };
                var manager = new PreferencesManager();
                manager.AddPreferencesGroup("g", new PreferencesGroup(saved, path));
                manager.Save();

                var loaded = new Prefs();
                // A new manager and a fresh object ensure the values can only come from the saved
                // file.
                manager = new PreferencesManager();
                manager.AddPreferencesGroup("g", new PreferencesGroup(loaded, path));
                manager.Load();

                Assert.Equal(saved.Name, loaded.Name);
                Assert.Equal(saved.Count, loaded.Count);
                Assert.Equal(saved.Gain, loaded.Gain);
                // Compared as ARGB integers so only the channel values matter, not how each Color
                // was constructed.
                Assert.Equal(saved.Colour.ToArgb(), loaded.Colour.ToArgb());
                Assert.True(loaded.Flag);
            }
            finally { File.Delete(path); }
        }

        public class SpectrumInputs : PlugInInputs
        {
            [PlugInInput("in", "", InputType.Spectrum, 1, 1, false)] public object In { get; set; }
        }

        public class NoOutputs : PlugInOutputs { }

        /// <summary>
        /// Extract casts input 0 to Spectrum and keeps it, so after processing Spectra holds one
        /// entry per analysed frame in order; Start and Stop do nothing.
        /// </summary>
        public class SpectrumCapture : IAudioAnalysisPlugIn
        {
            public List<Spectrum> Spectra = new List<Spectrum>();
            public string Name => "capture";
            public string Description => "";
            public string Author => "";
            public Guid GUID => Guid.Empty;
            public Version Version => new Version(1, 0);
            public PlugInType Type => PlugInType.AudioAnalysis;
            public PlugInInputs Inputs { get; set; } = new SpectrumInputs();
            public PlugInParameters Parameters { get; set; }
            public PlugInOutputs Outputs { get; set; } = new NoOutputs();
            public void Start() { }
            public void Extract() { Spectra.Add((Spectrum)Inputs[0]); }
            public void Stop() { }
        }

        [Fact]
        public void Analyzer_SpectrumOfSinePeaksAtItsFrequency()
        {
            // 4096 samples of a 1000 Hz sine at 8000 Hz, amplitude 0.5.
            const float rate = 8000, frequency = 1000;
            float[] data = new float[4096];
            for (int i = 0; i < data.Length; i++)
                data[i] = 0.5f * (float)Math.Sin(2 * Math.PI * frequency * i / rate);
            string path = Path.GetTempFileName();
            try
            {
                Assert.Equal(Result.Success, new WaveFile(new Signal(data, rate)).Write(path, 16));

                var plugIn = new SpectrumCapture();
                var analysis = new Analysis(plugIn);
                var parameters = (SpectrumInputParameters)analysis.InputParameters[0];
                // Length and slide of 1024 give non-overlapping frames: 4096 / 1024 = 4 spectra at
                // offsets 0, 1024, 2048 and 3072.
                parameters.Length = 1024;
                parameters.Slide = 1024;
                parameters.WindowType = cylerel.DSP.Window.WindowType.Hanning;
                var analyzer = new Analyzer { Files = { path }, Analyses = { analysis } };
                Assert.True(analyzer.Process());

                Assert.Equal(4, plugIn.Spectra.Count);
                foreach (Spectrum spectrum in plugIn.Spectra)
                {
                    int peak = 0;
                    for (int k = 1; k < spectrum.Magnitudes.Length; k++)
                        if (spectrum.Magnitudes[k] > spectrum.Magnitudes[peak])
                            peak = k;
                    // Bins are 8000 / 1024 = 7.8125 Hz apart, so 1000 Hz lands exactly on bin 128
                    // and 128 × 8000 / 1024 = 1000.
                    Assert.Equal(frequency, peak * spectrum.SampleRate / 1024f);
                }
                Assert.Equal(3072u, plugIn.Spectra[3].Offset);
            }
            finally { File.Delete(path); }
        }

        public class PeaksThenLevel : PlugInOutputs
        {
            /// <summary>
            /// Peaks is declared before Level, yet the output below must put level on the frame
            /// before the Peaks element, since XML attributes have to precede child content.
            /// </summary>
            [PlugInOutput("peaks", "", OutputType.Peaks, "", OutputRate.PerBlock, 1)] public List<SpectralPeak> Peaks { get; set; } = new List<SpectralPeak> { new SpectralPeak(100, 1) };
            [PlugInOutput("level", "", OutputType.Float, "", OutputRate.PerBlock, 1)] public float Level { get; set; } = 0.5f;
        }

        [Fact]
        public void AnalysisFrame_WritesAnElementOutputBeforeAnAttributeOutput()
        {
            var text = new StringWriter();
            var writer = new System.Xml.XmlTextWriter(text);
            // With time stamps off, level is the frame's only attribute, which makes the start of
            // the output predictable.
            new AnalysisFrameResult(0, 0, new PeaksThenLevel()).Write(ref writer, new ExportOptions { ExportTimeStamps = false });
            writer.Flush();
            Assert.StartsWith("<frame level=\"0.5\"><Peaks><Peak ", text.ToString());
        }

        /// <summary>
        /// Always fails; it sits in this test assembly, which is the assembly UnitTestManager.Run
        /// is given below.
        /// </summary>
        public class FailingSelfTest : cylerel.Components.UnitTesting.IUnitTest { public bool Test() { return false; } }

        [Fact]
        public void UnitTestManager_ReportsAFailedTest()
        {
            Assert.False(cylerel.Components.UnitTesting.UnitTestManager.Run(typeof(FailingSelfTest).Assembly));
        }

        [Fact]
        public void Logger_WritesTaskSectionToFile()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The header is expected as the file's first line.
                var logger = new Logger { PathToLog = path, Header = "LOG HEADER" };
                logger.Open(FileMode.Create);
                logger.WriteEntry("plain entry");
                Guid id = Guid.NewGuid();
                logger.TaskStart(id, "the task");
                logger.TaskWriteEntry(id, "step one");
                logger.TaskEnd(id, "task done");
                logger.TaskStart(Guid.NewGuid(), "still open");   // written by Close
                logger.Close();

                // The task's own entries follow its start line directly, and the still-open task
                // is written right after them at Close.
                string[] lines = File.ReadAllLines(path);
                Assert.Equal("LOG HEADER", lines[0]);
                int start = Array.FindIndex(lines, l => l.Contains("the task"));
                Assert.True(start > Array.FindIndex(lines, l => l.Contains("plain entry")));
                Assert.Contains("step one", lines[start + 1]);
                Assert.Contains("task done", lines[start + 2]);
                Assert.Contains("still open", lines[start + 3]);
            }
            finally { File.Delete(path); }
        }
    }
}
