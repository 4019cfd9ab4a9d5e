using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AudioBotPlugIns;
using Xunit;

namespace AudioBot.Tests
{
    // The tests that touch Program's static state run one after another, with the plug-ins scanned once.
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<PlugInsScanned> { }

    public class PlugInsScanned
    {
        public PlugInsScanned() { Program.PlugInManager.Initialize(null, ""); }
    }

    static class Shared
    {
        // Calls a control's protected On... handler, as a click or key does.
        public static void Raise(Control control, string method, EventArgs e = null)
        {
            e = e ?? EventArgs.Empty;
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e is MouseEventArgs ? typeof(MouseEventArgs) : typeof(EventArgs) }, null)
                .Invoke(control, new object[] { e });
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        // The whole signal as one segment of a chain step, with its work buffer.
        public static ProcessingChainData ChainData(float[] samples, uint channels, uint rate)
        {
            ProcessingChainData data = new ProcessingChainData();
            data.Input = new AudioFileSegment { Data = samples, Channels = channels, SampleRate = rate, Frames = (uint)samples.Length / channels, FileName = "in.wav" };
            data.Input.SegmentFrames = data.Input.Frames;
            data.Work = new AudioFileSegment { Data = new float[samples.Length], Channels = channels, SampleRate = rate, Frames = data.Input.Frames };
            return data;
        }
    }
}
