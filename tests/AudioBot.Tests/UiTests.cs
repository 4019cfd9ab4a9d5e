using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AudioBot;
using AudioBotPlugIns;
using cylerel.Controls;
using Xunit;

namespace AudioBot.Tests
{
    // The panes and the settings dialog, created directly: MainForm is never shown, since its
    // Shown handler runs the licence check.
    [Collection("Program")]
    public class UiTests
    {
        static void Raise(Control control, string method)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ui" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // A 10 ms mono 16-bit silence.
        static void WriteWav(string path)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + 882); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(882); w.Write(new byte[882]);
            }
        }

        [Fact]
        public void InputPaneListsFolderWavesAndItsCountEnablesStart()
        {
            string dir = TempDir();
            string[] waves = { Path.Combine(dir, "a.wav"), Path.Combine(dir, "b.wav") };
            foreach (string wave in waves) WriteWav(wave);
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not audio");

            using (MainForm form = new MainForm())
            {
                InputControl input = form.Controls.OfType<InputControl>().Single();
                input.AddFiles(new List<string> { dir });   // as the Add folder button does
                uint ndirs = 0, nfiles = 0;
                List<string> watched = new List<string>();
                Assert.Equal(waves, input.GetFilesList(null, ref ndirs, ref nfiles, false, ref watched));
                Assert.Equal(2u, input.NumFiles);
                Assert.True(form.StartButton.Enabled);
                Assert.Equal("2 files", form.NumberFilesLabel.Text);

                input.SetFiles(new List<string> { waves[0] });   // as MainForm does for a project
                Assert.Equal(1u, input.NumFiles);
                input.RemoveAllFiles();
                Assert.False(form.StartButton.Enabled);
                Assert.Equal("0 files", form.NumberFilesLabel.Text);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ProcessPaneDoubleClickAddsBuiltInProcessorToChain()
        {
            if (!Program.PlugInManager.Processings.Exists(p => p.Name == "Normalize"))
                Program.PlugInManager.Initialize(null, "");
            Project saved = Program.Project;
            Program.Project = new Project();
            try
            {
                using (ProcessControl process = new ProcessControl())
                {
                    process.RefreshProcessingsTree();   // as its Load does
                    TreeView processings = Find<TreeView>(process, "m_treeProcessings");
                    processings.SelectedNode = processings.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>())
                        .First(n => n.Tag is IProcessingPlugIn && ((IProcessingPlugIn)n.Tag).Name == "Normalize");
                    Raise(processings, "OnDoubleClick");

                    IProcessingChainItem item = Program.Project.Process.ProcessingChain.PlugInInstances.Single();
                    Assert.IsType<ProcessingChainItemCylerel>(item);
                    Assert.Equal("Normalize", ((IProcessingPlugIn)item.PlugIn).Name);
                    Assert.NotSame(processings.SelectedNode.Tag, item.PlugIn);   // an instance of its own
                    Assert.Same(item, Find<TreeView>(process, "m_treeChain").Nodes.Cast<TreeNode>().Single().Tag);
                }
            }
            finally { Program.Project = saved; }
        }

        [Fact]
        public void SettingsDialogOkWritesShownPathsBack()
        {
            Settings saved = Program.Settings;
            string dir = TempDir();
            Program.Settings = new Settings();
            Program.Settings.FinishedNotification.SoundPath = Program.Settings.ErrorNotification.SoundPath = "";   // no Windows sounds here
            Program.Settings.DefaultProjectFolder = Program.Settings.DefaultListFolder = Program.Settings.LogFilesFolder = dir;
            Program.Settings.DefaultSoundFolder = Path.GetTempPath();
            try
            {
                using (SettingsForm form = new SettingsForm())
                {
                    form.Show();
                    TextBox sound = Find<TextBox>(form, "m_txtDefaultSoundFolder");
                    Assert.Equal(Path.GetTempPath(), sound.Text);
                    sound.Text = dir;
                    Raise(Find<cylerelButton>(form, "okButton"), "OnClick");
                    Assert.Equal(dir, Program.Settings.DefaultSoundFolder);
                    Assert.False(form.Visible);
                }
            }
            finally { Program.Settings = saved; Directory.Delete(dir, true); }
        }
    }
}
