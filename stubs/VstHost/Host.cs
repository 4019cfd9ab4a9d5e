// Stand-in for the native half of cylerel.VstHost (interop.cylerelVstHost.dll): the C++/CLI host
// that loaded Windows VST2 plug-ins into effect chains. VST2 DLLs cannot be loaded here, so this host
// lists one built-in effect, a gain with one parameter in dB, and runs it in the effect chains.
// It keeps the effects cache (HostParams.PluginEffectsCachePath) through PluginInfo.Save/Load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace cylerel.VstHost
{
    public class Host
    {
        /// <summary>Called with the file name of each plug-in file while scanning.</summary>
        public delegate void ScanCallback(string pluginFileName);

        /// <summary>Progress of Process; returning true cancels.</summary>
        public delegate bool ProcessProgressCallback(uint percent, string taskDescriptor);

        /// <summary>Path under which the built-in gain effect is listed and cached.</summary>
        public const string GainEffectPath = "builtin:Gain";
        const float GainMinDb = -60.0f;
        const float GainMaxDb = 24.0f;

        class Effect
        {
            public Guid Id = Guid.NewGuid();
            public float GainDb;
        }

        class EffectChain
        {
            public PluginEffectChainParams Params;
            public List<Effect> Effects = new List<Effect>();
        }

        private HostParams m_params;
        private List<string> m_folders = new List<string>();
        private readonly Dictionary<Guid, EffectChain> m_chains = new Dictionary<Guid, EffectChain>();

        public Host()
        {
        }

        public List<string> PluginFolders
        {
            set { m_folders = value ?? new List<string>(); }
        }

        public bool Initialize(HostParams hostParams, ref List<string> folders)
        {
            if (hostParams == null)
            {
                return false;
            }
            m_params = hostParams;
            PluginFolders = folders;
            return true;
        }

        /// <summary>Destroys all effect chains; safe to call more than once.</summary>
        public void Terminate()
        {
            lock (m_chains)
            {
                m_chains.Clear();
            }
        }

        /// <summary>
        /// Returns the cached effects list when the cache file reads back; otherwise scans the folders
        /// and writes the cache. Files in the folders are reported but cannot be loaded here.
        /// </summary>
        public List<PluginInfo> EnumPluginEffects(ScanCallback callback)
        {
            List<PluginInfo> effects = ReadCache();
            if (effects != null)
            {
                return effects;
            }

            effects = new List<PluginInfo>();
            effects.Add(CreateGainInfo());
            foreach (string folder in m_folders)
            {
                if (!Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(folder, "*.dll"))
                {
                    if (callback != null)
                    {
                        callback(Path.GetFileName(file));
                    }
                    Log("VST plug-in " + file + " cannot be loaded on this platform");
                }
            }
            WriteCache(effects);
            return effects;
        }

        public Guid CreateEffectChain(PluginEffectChainParams chainParams)
        {
            EffectChain chain = new EffectChain();
            chain.Params = chainParams ?? new PluginEffectChainParams();
            Guid id = Guid.NewGuid();
            lock (m_chains)
            {
                m_chains.Add(id, chain);
            }
            return id;
        }

        /// <summary>Adds an effect at position (uint.MaxValue or past the end appends).</summary>
        public Guid CreatePluginInEffectChain(Guid chainId, PluginInfo info, uint position)
        {
            if (info == null || info.Path != GainEffectPath)
            {
                throw new NotSupportedException("VST plug-in " + (info == null ? "null" : info.Path) + " cannot be loaded on this platform");
            }
            Effect effect = new Effect();
            lock (m_chains)
            {
                List<Effect> effects = GetChain(chainId).Effects;
                effects.Insert((int)Math.Min(position, (uint)effects.Count), effect);
            }
            return effect.Id;
        }

        public void DestroyEffectChain(Guid chainId)
        {
            lock (m_chains)
            {
                m_chains.Remove(chainId);
            }
        }

        public PluginParam GetPluginParamInEffectChain(Guid chainId, Guid pluginId, uint index)
        {
            Effect effect = GetEffect(chainId, pluginId, index);
            PluginParam param = new PluginParam();
            param.Name = "Gain";
            param.Value = effect.GainDb;
            return param;
        }

        /// <summary>Sets the gain in dB, limited to -60..+24 dB.</summary>
        public void SetPluginParamInEffectChain(Guid chainId, Guid pluginId, uint index, float value)
        {
            GetEffect(chainId, pluginId, index).GainDb = Math.Max(GainMinDb, Math.Min(GainMaxDb, value));
        }

        /// <summary>
        /// Runs the block through every effect of the chain, block by block of the chain's
        /// AudioBlockSize. Output channels beyond the input's repeat the last input channel.
        /// </summary>
        public bool Process(Guid chainId, ProcessBlock block, ProcessProgressCallback progress, out bool wasCancelled)
        {
            wasCancelled = false;
            EffectChain chain;
            float gain = 1.0f;
            lock (m_chains)
            {
                if (!m_chains.TryGetValue(chainId, out chain))
                {
                    return false;
                }
                foreach (Effect effect in chain.Effects)
                {
                    gain *= (float)Math.Pow(10.0, effect.GainDb / 20.0);
                }
            }
            uint inCh = block.NumInputChannels, outCh = block.NumOutputChannels;
            uint frames = Math.Min(block.NumInputFrames, block.MaxOutputLenInFrames);
            if (inCh == 0 || outCh == 0 || block.InputAudio == null || block.OutputAudio == null ||
                block.InputAudio.Length < (long)frames * inCh || block.OutputAudio.Length < (long)frames * outCh)
            {
                return false;
            }

            bool planar = block.BufferFormat == ProcessBlock.AudioBufferFormat.Planar;
            uint step = Math.Max(1u, chain.Params.AudioBlockSize);
            for (uint start = 0; start < frames; start += step)
            {
                uint end = Math.Min(frames, start + step);
                for (uint c = 0; c < outCh; c++)
                {
                    uint src = Math.Min(c, inCh - 1);
                    for (uint f = start; f < end; f++)
                    {
                        float sample = block.InputAudio[planar ? src * block.NumInputFrames + f : f * inCh + src];
                        block.OutputAudio[planar ? c * frames + f : f * outCh + c] = sample * gain;
                    }
                }
                if (progress != null && progress((uint)(100UL * end / frames), "Processing VST effect chain"))
                {
                    wasCancelled = true;
                    return true;
                }
            }
            block.NumOutputFrames = frames;
            return true;
        }

        /// <summary>Shows a dialog with the effect's gain; returns true when the user pressed OK.</summary>
        public bool EditEffectChainPlugin(IntPtr parentHwnd, Guid chainId, Guid pluginId)
        {
            Effect effect = GetEffect(chainId, pluginId, 0);
            using (Form form = new Form())
            using (NumericUpDown gain = new NumericUpDown())
            {
                form.Text = "Gain";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ClientSize = new System.Drawing.Size(260, 80);
                Label label = new Label { Text = "Gain (dB):", Left = 10, Top = 14, Width = 80 };
                gain.SetBounds(100, 10, 150, 20);
                gain.DecimalPlaces = 1;
                gain.Increment = 0.5m;
                gain.Minimum = (decimal)GainMinDb;
                gain.Maximum = (decimal)GainMaxDb;
                gain.Value = (decimal)effect.GainDb;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 94, Top = 45, Width = 75 };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 175, Top = 45, Width = 75 };
                form.Controls.AddRange(new Control[] { label, gain, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                Control parent = parentHwnd == IntPtr.Zero ? null : Control.FromHandle(parentHwnd);
                if (form.ShowDialog(parent) != DialogResult.OK)
                {
                    return false;
                }
                effect.GainDb = (float)gain.Value;
                return true;
            }
        }

        private static PluginInfo CreateGainInfo()
        {
            PluginInfo info = new PluginInfo();
            info.Type = PluginInfo.PluginType.Effect;
            info.Path = GainEffectPath;
            info.EffectName = "Gain";
            info.Vendor = "AudioBot";
            info.Product = "AudioBot Gain";
            info.VendorVersion = 1;
            info.HasUI = true;
            info.NumPrograms = 0;
            info.NumInputs = 2;
            info.NumOutputs = 2;
            info.NumParams = 1;
            PluginInfoParamDesc desc = new PluginInfoParamDesc();
            desc.Name = "Gain";
            desc.Label = "dB";
            info.ParamDescs.Add(desc);
            return info;
        }

        private EffectChain GetChain(Guid chainId)
        {
            EffectChain chain;
            if (!m_chains.TryGetValue(chainId, out chain))
            {
                throw new ArgumentException("Host - unknown effect chain " + chainId);
            }
            return chain;
        }

        private Effect GetEffect(Guid chainId, Guid pluginId, uint index)
        {
            lock (m_chains)
            {
                Effect effect = GetChain(chainId).Effects.Find(e => e.Id == pluginId);
                if (effect == null)
                {
                    throw new ArgumentException("Host - unknown plug-in " + pluginId);
                }
                if (index != 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return effect;
            }
        }

        private string CachePath
        {
            get { return m_params == null ? "" : m_params.PluginEffectsCachePath; }
        }

        /// <summary>Null when there is no cache or it does not read back.</summary>
        private List<PluginInfo> ReadCache()
        {
            if (CachePath == "" || !File.Exists(CachePath))
            {
                return null;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(CachePath);
                List<PluginInfo> effects = new List<PluginInfo>();
                foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        PluginInfo info = new PluginInfo();
                        info.Load(element);
                        effects.Add(info);
                    }
                }
                return effects;
            }
            catch (Exception e)
            {
                Log("Could not read the VST effects cache " + CachePath + ": " + e.Message);
                return null;
            }
        }

        private void WriteCache(List<PluginInfo> effects)
        {
            if (CachePath == "")
            {
                return;
            }
            try
            {
                XmlDocument xml = new XmlDocument();
                XmlElement root = xml.CreateElement("PluginEffectsCache");
                xml.AppendChild(root);
                foreach (PluginInfo info in effects)
                {
                    info.Save(xml, root);
                }
                string folder = Path.GetDirectoryName(CachePath);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                xml.Save(CachePath);
            }
            catch (Exception e)
            {
                Log("Could not write the VST effects cache " + CachePath + ": " + e.Message);
            }
        }

        private void Log(string message)
        {
            if (m_params != null && m_params.LogMessageDelegate != null)
            {
                m_params.LogMessageDelegate(message);
            }
        }
    }
}
