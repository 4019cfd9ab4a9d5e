/*
 * Drives the application's panes and settings dialog directly against the shared Program state.
 * The tests cover the input pane's file list and how its count sets MainForm's Start button and
 * label, the processing pane's double-click into the chain, the ADX2 export pane's load, and the
 * settings dialog's OK. Each test saves the Project, Settings or fields it changes and restores
 * them in finally, because Program's statics are shared across the "Program" collection. Raise and
 * Find are called with handler and control names to reach protected handlers and private controls.
 * The input test also runs a real batch on a watched folder and waits for it to stop before
 * restoring state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AudioBot;
using AudioBotPlugIns;
using cylerel.Controls;
using Xunit;
using cylerel.Files;
using static AudioBot.Tests.Shared;

namespace AudioBot.Tests
{
    // The panes and the settings dialog, created directly: MainForm is never shown, since its
    // Shown handler runs the licence check.
    [Collection("Program")]
    public class UiTests
    {
        static string TempDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets a folder of
            // its own. Callers delete it themselves.
            string dir = Path.Combine(Path.GetTempPath(), "ui" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // A 10 ms mono 16-bit silence.
        static void WriteWav(string path)
        {
            // 441 zero samples at 44100 Hz is 10 ms, written at 16 bits per sample.
            new WaveFile(new cylerel.Signal(new float[441], 44100)).Write(path, 16);
        }

        [Fact]
        public void InputPaneListsFolderWavesAndItsCountEnablesStart()
        {
            string dir = TempDir();
            string[] waves = { Path.Combine(dir, "a.wav"), Path.Combine(dir, "b.wav") };
            foreach (string wave in waves) WriteWav(wave);
            // A non-wave file in the folder, so the list check below also shows that only waves
            // are taken.
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not audio");

            using (MainForm form = new MainForm())
            {
                InputControl input = form.Controls.OfType<InputControl>().Single();
                input.AddFiles(new List<string> { dir });   // as the Add folder button does
                uint ndirs = 0, nfiles = 0;
                List<string> watched = new List<string>();
                // Only the two waves are expected, a.wav then b.wav, with notes.txt left out.
                Assert.Equal(waves, input.GetFilesList(null, ref ndirs, ref nfiles, false, ref watched));
                Assert.Equal(2u, input.NumFiles);
                Assert.True(form.StartButton.Enabled);
                Assert.Equal("2 files", form.NumberFilesLabel.Text);

                // SetFiles replaces the list instead of adding to it, so the count drops from 2 to
                // 1.
                input.SetFiles(new List<string> { waves[0] });   // as MainForm does for a project
                Assert.Equal(1u, input.NumFiles);
                input.RemoveAllFiles();
                Assert.False(form.StartButton.Enabled);
                Assert.Equal("0 files", form.NumberFilesLabel.Text);

                // Start, with no Save, watches a watched folder: a file dropped into it is processed.
                SingleFileOptions single = Program.Project.Output.SingleFile;
                // The output folder and the project's input lists are kept so that finally can put
                // them back for later tests.
                string savedOut = single.NewFolderSameName.Path, outDir = TempDir();
                List<string> savedFiles = Program.Project.Input.Files, savedWatchers = Program.Project.Input.FileWatchers;
                single.NewFolderSameName.Path = outDir;
                // Reading Handle creates the window handle. Without it, the batch's events could
                // not be marshalled to the form.
                IntPtr handle = form.Handle;   // the batch's events reach the form through it
                Raise(form, "OnLoad");   // as Show does, without the Shown licence call
                input.SetWatchers(new List<string> { dir });
                try
                {
                    Raise(form.StartButton, "OnClick");
                    // Copied again each second: the batch starts watching a moment after Start returns.
                    for (int i = 0; i < 30 && !File.Exists(Path.Combine(outDir, "c.wav")); i++)
                    {
                        // The copy overwrites, so repeated copies don't throw. At one copy per
                        // second, the loop gives up after about 30 seconds.
                        File.Copy(waves[0], Path.Combine(dir, "c.wav"), true);
                        System.Threading.Thread.Sleep(1000);
                    }
                    Assert.True(File.Exists(Path.Combine(outDir, "c.wav")));
                }
                finally
                {
                    // The batch is stopped in finally so it no longer watches dir, which is
                    // deleted once the form is disposed.
                    Program.Batch.Stop();
                    while (Program.Batch.BatchStatus != Batch.Status.Stopped) System.Threading.Thread.Sleep(50);
                    Application.DoEvents();   // the form's BatchComplete, marshalled to this thread
                    single.NewFolderSameName.Path = savedOut;
                    Program.Project.Input.Files = savedFiles;
                    Program.Project.Input.FileWatchers = savedWatchers;
                    Directory.Delete(outDir, true);
                }
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ProcessPaneDoubleClickAddsBuiltInProcessorToChain()
        {
            Project saved = Program.Project;
            // A fresh project leaves the chain empty, so Single below sees only the item this
            // double-click adds.
            Program.Project = new Project();
            try
            {
                using (ProcessControl process = new ProcessControl())
                {
                    process.RefreshProcessingsTree();   // as its Load does
                    TreeView processings = Find<TreeView>(process, "m_treeProcessings");
                    // Only second-level nodes are searched: the children of each top node. The
                    // Normalize plug-in is picked by its Tag.
                    processings.SelectedNode = processings.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>())
                        .First(n => n.Tag is IProcessingPlugIn && ((IProcessingPlugIn)n.Tag).Name == "Normalize");
                    Raise(processings, "OnDoubleClick");

                    IProcessingChainItem item = Program.Project.Process.ProcessingChain.PlugInInstances.Single();
                    Assert.IsType<ProcessingChainItemCylerel>(item);
                    Assert.Equal("Normalize", ((IProcessingPlugIn)item.PlugIn).Name);
                    // The chain holds a new plug-in instance, not the object stored on the tree
                    // node.
                    Assert.NotSame(processings.SelectedNode.Tag, item.PlugIn);   // an instance of its own
                    Assert.Same(item, Find<TreeView>(process, "m_treeChain").Nodes.Cast<TreeNode>().Single().Tag);
                }
            }
            finally { Program.Project = saved; }
        }

        [Fact]
        public void Adx2PaneLoadKeepsTheStoredCueSettings()
        {
            Project saved = Program.Project;
            string dir = TempDir(), path = Path.Combine(dir, "p.atmcproject");
            // A minimal project file, so that ExportPath names a file that exists when the pane
            // loads.
            File.WriteAllText(path, "<AtomCraftProject />");
            Program.Project = new Project();
            cylerelAudioExporter.ADX2Options options = Program.Project.Output.ADX2;
            options.ExportPath = path;
            options.CueSheetName = "Sheet_7";
            options.CueVolume = 0.5f;
            options.CuePitch = 100;
            options.RunEditorAfterExport = true;
            try
            {
                using (var pane = new AudioBot.Controls.Exporters.ADX2Control())
                    Raise(pane, "OnLoad");   // as Show does
                // The values are compared as object arrays, so their types must match as well: the
                // pitch as a short 100 and the volume as a float.
                Assert.Equal(new object[] { path, "Sheet_7", 0.5f, (short)100, true },
                             new object[] { options.ExportPath, options.CueSheetName, options.CueVolume, options.CuePitch, options.RunEditorAfterExport });
            }
            finally { Program.Project = saved; Directory.Delete(dir, true); }
        }

        [Fact]
        public void SettingsDialogOkWritesShownPathsBack()
        {
            Settings saved = Program.Settings;
            string dir = TempDir();
            Program.Settings = new Settings();
            // The chained assignment points all three folders at dir.
            Program.Settings.DefaultProjectFolder = Program.Settings.DefaultListFolder = Program.Settings.LogFilesFolder = dir;
            Program.Settings.DefaultSoundFolder = Path.GetTempPath();
            try
            {
                using (SettingsForm form = new SettingsForm())
                {
                    // The form is shown so that its load fills the text boxes from
                    // Program.Settings, as the next assert checks.
                    form.Show();
                    TextBox sound = Find<TextBox>(form, "m_txtDefaultSoundFolder");
                    Assert.Equal(Path.GetTempPath(), sound.Text);
                    sound.Text = dir;
                    Raise(Find<cylerelButton>(form, "okButton"), "OnClick");
                    Assert.Equal(dir, Program.Settings.DefaultSoundFolder);
                    // OK also hides the dialog after writing the paths back.
                    Assert.False(form.Visible);
                }
            }
            finally { Program.Settings = saved; Directory.Delete(dir, true); }
        }
    }
}
