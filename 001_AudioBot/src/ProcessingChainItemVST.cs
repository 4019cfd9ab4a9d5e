using AudioBotPlugIns;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace AudioBot
{
    /// <summary>
    /// A processing chain item containing a VST plugin
    /// </summary>
    public class ProcessingChainItemVST : IProcessingChainItem
    {
        public ProcessingChainItemVST()
        {
        }

        /// <summary>Constructor accepting a VST plugin info</summary>
        /// <param name="pluginInfo">VST plugin info added to the processing chain</param>
        public ProcessingChainItemVST(cylerel.VstHost.PluginInfo pluginInfo)
        {
            m_pluginInfo = pluginInfo;
            cylerel.VstHost.PluginEffectChainParams parameters = new cylerel.VstHost.PluginEffectChainParams();
            m_effectChainId = Program.PlugInManager.VSTHost.CreateEffectChain(parameters);
            // uint.MaxValue is passed as the position within the new effect chain.
            m_pluginId = Program.PlugInManager.VSTHost.CreatePluginInEffectChain(m_effectChainId, m_pluginInfo, uint.MaxValue);
        }

        /// <summary>Returns the plugin object</summary>
        public object PlugIn
        {
            get { return m_pluginInfo; }
        }

        /// <summary>Returns the title of processing chain item</summary>
        public string Title
        {
            get { return GetTitle(m_pluginInfo); }
        }

        /// <summary>Returns the title of processing chain item</summary>
        public static string GetTitle(cylerel.VstHost.PluginInfo pluginInfo)
        {
            return pluginInfo.Vendor + " - " + pluginInfo.EffectName;
        }

        /// <summary>Returns the description of the processing chain item</summary>
        public string[] Description
        {
            get { return GetDescription(m_pluginInfo); }
        }

        /// <summary>Returns the description of the processing chain item</summary>
        public static string[] GetDescription(cylerel.VstHost.PluginInfo pluginInfo)
        {
            string title = Environment.NewLine + GetTitle(pluginInfo);
            string version = "Version: " + pluginInfo.VendorVersion + Environment.NewLine;
            string extra = "Presets: " + pluginInfo.NumPrograms + ", Inputs: " + pluginInfo.NumInputs + ", "
                + "Outputs: " + pluginInfo.NumOutputs;
            return (new string[] { title, version, extra });
        }

        /// <summary>Returns the image index of the processing chain item</summary>
        public int ImageIndex
        {
            get
            {
                return 1;
            }
        }

        /// <summary>Returns the minimum number of channels the plugin can be initialized with</summary>
        public int MinimumChannelsInput
        {
            // The minimum and maximum are both the plugin's input count, so Initialize always
            // forces the channel count to that exact number.
            get { return (int)m_pluginInfo.NumInputs; }
        }

        /// <summary>Returns the maximum number of channels the plugin can be initialized with</summary>
        public int MaximumChannelsInput
        {
            get { return (int)m_pluginInfo.NumInputs; }
        }

        /// <summary>Returns the expected sample rate of the input audio data</summary>
        public uint SampleRateInput
        {
            get { return m_sampleRate; }
        }

        /// <summary>Returns the expected sample rate of the output audio data</summary>
        public uint SampleRateOutput
        {
            get { return m_sampleRate; }
        }

        /// <summary>
        /// Returns whether a plugin requires analysis on a per file basis
        /// </summary>
        public bool RequiresFileAnalysis
        {
            get { return false; }
        }

        /// <summary>
        /// Creates and initializes a duplicate instance of the processing chain item
        /// </summary>
        public IProcessingChainItem CreateAndInitializeDuplicateInstance(uint numChannels, uint sampleRate)
        {
            ProcessingChainItemVST newVstPlugin = null;
            try
            {
                // The parameterless constructor makes no effect chain. Initialize below creates
                // one for the duplicate's own channel count and sample rate.
                newVstPlugin = new ProcessingChainItemVST();
            }
            catch (Exception ex)
            {
                Program.LogFile.Write("Failed to duplicate a VST instance: " + ex.Message, Logging.LogLevel.Error);
                return null;
            }

            newVstPlugin.m_pluginInfo = m_pluginInfo;
            newVstPlugin.Initialize(numChannels, sampleRate);

            // Parameters are copied one at a time from this instance's chain into the new chain,
            // so the duplicate starts with the same settings.
            for (int i = 0; i < m_pluginInfo.NumParams; ++i)
            {
                cylerel.VstHost.PluginParam param = Program.PlugInManager.VSTHost.GetPluginParamInEffectChain(m_effectChainId, m_pluginId, (uint)i);
                Program.PlugInManager.VSTHost.SetPluginParamInEffectChain(newVstPlugin.m_effectChainId, newVstPlugin.m_pluginId, (uint)i, param.Value);
            }
            return newVstPlugin;
        }

        /// <summary>
        /// Initializes the plugin, the channel count cannot exceed the constraints
        /// provided by the minimum and maximum channels for input or output
        /// </summary>
        /// <param name="numChannels">Number of channels to initialize with</param>
        /// <param name="sampleRate">Sample rate to initialize with</param>
        public bool Initialize(uint numChannels, uint sampleRate)
        {
            // Any existing chain is destroyed first, so calling Initialize again leaves no host
            // chain behind.
            Terminate();
            if (numChannels < MinimumChannelsInput)
                numChannels = (uint)MinimumChannelsInput;
            else if (numChannels > MaximumChannelsInput)
                numChannels = (uint)MaximumChannelsInput;
            cylerel.VstHost.PluginEffectChainParams parameters = new cylerel.VstHost.PluginEffectChainParams();
            parameters.NumChannels = numChannels;
            parameters.SampleRate = sampleRate;
            m_effectChainId = Program.PlugInManager.VSTHost.CreateEffectChain(parameters);
            m_pluginId = Program.PlugInManager.VSTHost.CreatePluginInEffectChain(m_effectChainId, m_pluginInfo, uint.MaxValue);
            m_numChannels = numChannels;
            m_sampleRate = sampleRate;
            return (true);
        }

        /// <summary>
        /// Performs any file specific analysis during the process phase,
        /// this is executed immediately prior to the Process method for
        /// each file. This analysis will need to be cached by the caller
        /// for each processing chain item
        /// </summary>
        public bool Analyse(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled)
        {
            wasCancelled = false;
            return (true);
        }

        /// <summary>
        /// Processes the input audio and stores the result in the output audio
        /// </summary>
        /// <param name="processData">The input and work audio data and segment information</param>
        /// <param name="progress">The progress report callback</param>
        /// <param name="wasCancelled">Set to true if the user cancels the processing</param>
        public bool Process(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled)
        {
            bool success = false;
            cylerel.VstHost.ProcessBlock block = new cylerel.VstHost.ProcessBlock();
            block.InputAudio = processData.Input.Data;
            block.NumInputFrames = processData.Input.SegmentFrames;
            block.NumInputChannels = processData.Input.Channels;
            block.OutputAudio = processData.Work.Data;
            block.NumOutputChannels = processData.Work.Channels;
            // Output capacity is set to the input frame count, so the plugin may not produce more
            // frames than it was given.
            block.MaxOutputLenInFrames = processData.Input.SegmentFrames;
            block.BufferFormat = cylerel.VstHost.ProcessBlock.AudioBufferFormat.Interleaved;
            if (Program.PlugInManager.VSTHost.Process(m_effectChainId, block, delegate(uint processProgress, string taskDescriptor)
            {
                // With no progress callback, the delegate reports false.
                return (progress != null && progress(processProgress, taskDescriptor));
            },
            out wasCancelled) == true)
            {
                // On a cancelled run, the work segment length is left unchanged, but the call
                // still counts as successful.
                if (wasCancelled == false)
                {
                    processData.Work.SegmentFrames = block.NumOutputFrames;
                }
                success = true;
            }
            // The block is disposed whatever the outcome, because it wraps buffers owned by the
            // host.
            block.Dispose();
            block = null;
            return (success);
        }

        /// <summary>
        /// Terminates the plugin, the object instance can be reused for future
        /// analysis/processing by recalling Initialize again
        /// </summary>
        public void Terminate()
        {
            // Guid.Empty marks "no chain", so calling Terminate twice does nothing.
            if (m_effectChainId != Guid.Empty)
            {
                Program.PlugInManager.VSTHost.DestroyEffectChain(m_effectChainId);
                m_effectChainId = Guid.Empty;
                m_pluginId = Guid.Empty;
            }
        }

        /// <summary>
        /// Notifies the plugin that processing is complete
        /// </summary>
        public void ProcessComplete()
        {

        }

        /// <summary>
        /// Shows an editor where the user can change the parameters associated to the plugin
        /// </summary>
        /// <param name="parentForm">The parent form used by the plugin to display the editor</param>
        /// <returns>True if the parameters were changed</returns>
        public bool EditParameters(Form parentForm)
        {
            if (m_pluginInfo.HasUI)
            {
                // The window handle is narrowed to 32 bits before the native editor receives it.
                Program.PlugInManager.VSTHost.EditEffectChainPlugin((System.IntPtr)parentForm.Handle.ToInt32(), m_effectChainId, m_pluginId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a list of plugin descriptors that can be used to expose the plugin parameters in .NET applications
        /// </summary>
        public List<PlugInParameterAttribute> GetDescriptors()
        {
            return new List<PlugInParameterAttribute>();
        }

        /// <summary>
        /// Gets the current value of a parameter
        /// </summary>
        /// <param name="index">The index of the parameter</param>
        /// <returns>The value of the parameter</returns>
        public object GetParameterValue(ushort index)
        {
            return (0f);
        }

        /// <summary>
        /// Sets the value of a parameter
        /// </summary>
        /// <param name="index">The index of the parameter</param>
        /// <param name="value">The new value of the parameter</param>
        public void SetParameterValue(ushort index, object value)
        {

        }

        /// <summary>
        /// Get a copy of the outputs of the processing item that users can choose
        /// to export. These will require analysis to have been performed during
        /// the process phase to be valid.
        /// </summary>
        public List<ProcessingChainOutput> GetOutputs()
        {
            return new List<ProcessingChainOutput>();
        }

        /// <summary>
        /// Output all outputs
        /// </summary>
        /// <param name="sourceFile">The input file the outputs relate to</param>
        public void WriteOutputs(string sourceFile)
        {

        }

        public void ReadParameters(XmlNode node)
        {
            // Only the first Parameters element is read. Each Parameter must have Index and Value
            // attributes, or reading it throws.
            XmlNodeList list = node.SelectNodes("Parameters"); // XML-XPath
            if (list.Count > 0)
            {
                XmlNodeList pList = list[0].SelectNodes("Parameter");
                foreach (XmlNode p in pList)
                {
                    uint index = Convert.ToUInt32(p.Attributes["Index"].Value);
                    // Convert uses the current culture, the same as ToString when writing, so a
                    // file saved under one decimal-separator culture may not read back under
                    // another.
                    float value = Convert.ToSingle(p.Attributes["Value"].Value);
                    Program.PlugInManager.VSTHost.SetPluginParamInEffectChain(m_effectChainId, m_pluginId, index, value);
                }
            }
        }

        /// <summary>
        /// Read XML node
        /// </summary>
        /// <param name="node">XML node to read from</param>
        public void Read(XmlNode node)
        {

        }

        /// <summary>
        /// Write properties of the object to the XML document
        /// </summary>
        /// <param name="writer">XML stream to write properties to</param>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("ProcessingItem");
            writer.WriteStartElement("PlugIn");
            writer.WriteAttributeString("Type", "VST");
            writer.WriteStartElement("Name");
            // Only the product name is saved to identify the plugin. The Name attribute on each
            // parameter is for readers only, since reading uses Index.
            writer.WriteAttributeString("Value", m_pluginInfo.Product);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("Parameters");
            for (int i = 0; i < m_pluginInfo.NumParams; ++i)
            {
                cylerel.VstHost.PluginParam param = Program.PlugInManager.VSTHost.GetPluginParamInEffectChain(m_effectChainId, m_pluginId, (uint)i);
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("Name", param.Name);
                writer.WriteAttributeString("Index", i.ToString());
                writer.WriteAttributeString("Value", param.Value.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override String ToString()
        {
            if (m_pluginInfo == null)
                return base.ToString();
            return m_pluginInfo.EffectName;
        }

        cylerel.VstHost.PluginInfo m_pluginInfo;
        uint m_numChannels;
        uint m_sampleRate;
        Guid m_effectChainId = Guid.Empty;
        Guid m_pluginId = Guid.Empty;
    }
}
