// Stand-in for the native half of cylerel.PluginHost.Vamp (interop.cylerel.PluginHost.Vamp.dll): the
// C++/CLI host that listed Vamp analysis plug-ins from native libraries. Those libraries are not
// loaded here; the host lists one built-in analysis, the RMS level of each block of audio.
using System;

namespace cylerel.PluginHost.Vamp {
    /// <summary>
    /// Description of an analysis plug-in, as listed by Host.EnumeratePlugins.
    /// </summary>
    public class Plugin {
        public string PluginKey { get; set; }
        public string Name { get; set; }
        public string Maker { get; set; }
        public string Description { get; set; }
        public UIntPtr MinChannelCount { get; set; }
        public UIntPtr MaxChannelCount { get; set; }
        public PluginParameterDescriptor[] Parameters { get; set; }
        public PluginOutputDescriptor[] Outputs { get; set; }
    }

    public class PluginOutputDescriptor {
        public string Name { get; set; }
    }

    public static class Host {
        /// <summary>Key of the built-in RMS level analysis.</summary>
        public const string RmsPluginKey = "audiobot:rmslevel";
        /// <summary>Identifier of its parameter: 0 = all channels, n = channel n only.</summary>
        public const string ChannelParameter = "channel";

        /// <summary>
        /// Lists the built-in analysis. Native Vamp libraries in the folders are not loaded by this
        /// host, so the folders (null allowed) add nothing.
        /// </summary>
        public static Plugin[] EnumeratePlugins(string[] folders) {
            PluginParameterDescriptor channel = new PluginParameterDescriptor();
            channel.Identifier = ChannelParameter;
            channel.Name = "Channel";
            channel.Description = "Channel to measure: 0 = all channels together, 1 = first, 2 = second";
            channel.MinValue = 0.0f;
            channel.MaxValue = 2.0f;
            channel.DefaultValue = 0.0f;
            channel.IsQuantized = true;
            channel.QuantizeStep = 1.0f;

            PluginOutputDescriptor output = new PluginOutputDescriptor();
            output.Name = "RMS Level";

            Plugin rms = new Plugin();
            rms.PluginKey = RmsPluginKey;
            rms.Name = "RMS Level";
            rms.Maker = "AudioBot";
            rms.Description = "RMS level (linear) of each block of audio";
            rms.MinChannelCount = (UIntPtr)1u;
            rms.MaxChannelCount = (UIntPtr)2u;
            rms.Parameters = new PluginParameterDescriptor[] { channel };
            rms.Outputs = new PluginOutputDescriptor[] { output };
            return new Plugin[] { rms };
        }
    }
}
