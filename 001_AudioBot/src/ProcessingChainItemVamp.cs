/*
 * Wraps a Vamp analysis plug-in as a chain item that collects features and passes the audio on
 * unchanged. The constructor takes default parameter values and builds one output entry per
 * plug-in output; Initialize then creates a native instance with those values under a lock shared
 * by every item. Each Process call copies the input segment into Work and feeds it to the
 * instance, which appends features to the item's feature set. ProcessComplete gathers what
 * remains, and WriteOutputs saves enabled outputs as XML before Terminate destroys the instance
 * and drops the set. Write, ReadParameters and ReadOutputs save and restore settings by name,
 * falling back to the stored index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using AudioBotPlugIns;
using cylerel.PluginHost.Vamp;
using System.Windows.Forms;

namespace AudioBot
{
    public class ProcessingChainItemVamp : IProcessingChainItem
    {
        /// <summary>
        /// Native instance created by Initialize; Process, ProcessComplete and Terminate all need
        /// it.
        /// </summary>
        private PluginInstance m_pluginInstance;

        private Plugin m_plugin;
        private uint m_numChannels;
        private uint m_sampleRate;

        /// <summary>
        /// One value per plug-in parameter, in the plug-in's parameter order; the descriptor list,
        /// the get and set methods and the saved settings all use this same index.
        /// </summary>
        private float[] m_parameterValues;

        /// <summary>
        /// Collects features across all Process calls of a run; WriteFeatureSet reads it by output
        /// number, matching the positions in m_outputs.
        /// </summary>
        private FeatureSet m_featureSet;

        /// <summary>
        /// One entry per plug-in output in the plug-in's order, holding the user's enable flag and
        /// path template.
        /// </summary>
        private List<ProcessingChainOutput> m_outputs = new List<ProcessingChainOutput>();

        /// <summary>
        /// Every value starts at the parameter's default, and every output starts disabled with an
        /// empty path.
        /// </summary>
        public ProcessingChainItemVamp(Plugin plugin)
        {
            m_plugin = plugin;

            m_parameterValues = new float[m_plugin.Parameters.Length];
            for (int i = 0; i < m_plugin.Parameters.Length; ++i)
                m_parameterValues[i] = m_plugin.Parameters[i].DefaultValue;

            foreach (PluginOutputDescriptor output in m_plugin.Outputs)
            {
                ProcessingChainOutput processingOutput = new ProcessingChainOutput();
                processingOutput.Name = output.Name;
                m_outputs.Add(processingOutput);
            }
        }

        #region IProcessingChainItem Members

        /// <summary>
        /// Static, so Initialize calls on all items of this type are serialized together.
        /// </summary>
        private static object m_lock = new object();

        public object PlugIn
        {
            get
            {
                return m_plugin;
            }
        }

        public string Title
        {
            get
            {
                return GetTitle(m_plugin);
            }
        }

        /// <summary>
        /// Plug-in maker and name joined by a dash, also used as the first description line.
        /// </summary>
        public static string GetTitle(Plugin plugIn)
        {
            return plugIn.Maker + " - " + plugIn.Name;
        }

        public string[] Description
        {
            get
            {
                return GetDescription(m_plugin);
            }
        }

        /// <summary>
        /// Three lines: a line break then the title, the description followed by a line break, and
        /// a summary of parameter and output counts with the channel limits.
        /// </summary>
        public static string[] GetDescription(Plugin plugIn)
        {
            string description0 = Environment.NewLine + GetTitle(plugIn);
            string description1 = plugIn.Description + Environment.NewLine;
            string description2 = "Params: " + plugIn.Parameters.Length.ToString() + ", Outputs: " + plugIn.Outputs.Length.ToString() + ", Min num channels: " + plugIn.MinChannelCount + ", Max num channels: " + plugIn.MaxChannelCount;
            return new string[] {description0, description1, description2};
        }

        public int ImageIndex
        {
            get
            {
                return 2;
            }
        }

        public int MinimumChannelsInput
        {
            get
            {
                return (int)(uint)m_plugin.MinChannelCount;
            }
        }

        public int MaximumChannelsInput
        {
            get
            {
                return (int)(uint)m_plugin.MaxChannelCount;
            }
        }

        /// <summary>
        /// Input and output rate both report the rate given to Initialize; before Initialize they
        /// read 0.
        /// </summary>
        public uint SampleRateInput
        {
            get
            {
                return m_sampleRate;
            }
        }

        public uint SampleRateOutput
        {
            get
            {
                return m_sampleRate;
            }
        }

        public bool RequiresFileAnalysis
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The copy runs the constructor first so its arrays and output list have the right
        /// lengths, then takes over this item's settings and initializes with the given format; it
        /// returns null if Initialize reports failure.
        /// </summary>
        public IProcessingChainItem CreateAndInitializeDuplicateInstance(uint numChannels, uint sampleRate)
        {
            ProcessingChainItemVamp instance = new ProcessingChainItemVamp(m_plugin);
            for (int i = 0; i < m_parameterValues.Length; ++i)
            {
                instance.m_parameterValues[i] = m_parameterValues[i];
            }
            for (int i = 0; i < m_outputs.Count; ++i)
            {
                instance.m_outputs[i].IsEnabled = m_outputs[i].IsEnabled;
                instance.m_outputs[i].FilePath = m_outputs[i].FilePath;
                instance.m_outputs[i].Name = m_outputs[i].Name;
            }
            if (!instance.Initialize(numChannels, sampleRate))
            {
                return null;
            }
            return instance;
        }

        public bool Initialize(uint numChannels, uint sampleRate)
        {
            // vamp is not thread safe, need to lock here
            lock (m_lock)
            {
                // create
                PluginInstanceParameters pluginParams = new PluginInstanceParameters();
                // The instance is created with a fixed block size of 1024 frames.
                pluginParams.BlockSize = (UIntPtr)1024u;
                // The channel count is clamped into the plug-in's range; e.g. a plug-in accepting
                // only 1 channel is created with 1 when given stereo.
                if (numChannels < this.MinimumChannelsInput)
                {
                    pluginParams.NumInputChannels = (UIntPtr)(uint)MinimumChannelsInput;
                }
                else if (numChannels > this.MaximumChannelsInput)
                {
                    pluginParams.NumInputChannels = (UIntPtr)(uint)MaximumChannelsInput;
                }
                else
                {
                    pluginParams.NumInputChannels = (UIntPtr)numChannels;
                }
                pluginParams.SampleRate = (float)sampleRate;
                m_pluginInstance = new PluginInstance();

                m_pluginInstance.Create(m_plugin, pluginParams);

                // set parameters
                for (int i = 0; i < m_parameterValues.Length; ++i)
                {
                    // Values are set by identifier, before the instance is initialized.
                    m_pluginInstance.SetParameterValue(m_plugin.Parameters[i].Identifier, m_parameterValues[i]);
                }

                // initialize
                m_pluginInstance.Initialize();

                // stores
                m_numChannels = (uint)m_pluginInstance.Params.NumInputChannels;
                // m_sampleRate drives both rate properties and the rate stamped on each block sent
                // in Process.
                m_sampleRate = sampleRate;

                // allocate feature set
                m_featureSet = new FeatureSet();
            }

            return true;
        }

        /// <summary>
        /// Returns true without touching the data or the feature set; RequiresFileAnalysis is false
        /// as well.
        /// </summary>
        public bool Analyse(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled)
        {
            // currently, Vamp plug-ins do not support analysis
            wasCancelled = false;
            return true;
        }

        public bool Process(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled)
        {
            wasCancelled = false;

            // The plug-in only analyses: the segment passes on unchanged through Work, and the block
            // holds just the segment's samples.
            float[] segment = new float[processData.Input.SegmentFrames * processData.Input.Channels];
            // For 1024 stereo frames the block holds 2048 floats; Data may be longer than that, so
            // only the leading samples are taken.
            Array.Copy(processData.Input.Data, segment, segment.Length);
            // Work.Data must hold at least this many floats, or Array.Copy throws.
            Array.Copy(segment, processData.Work.Data, segment.Length);
            // Blocks carry the rate stored by Initialize, not the segment's own SampleRate field.
            ProcessBlock block = new ProcessBlock(segment, (UIntPtr)processData.Input.Channels, m_sampleRate);

            // process
            m_pluginInstance.ProcessAndAppend(block, m_featureSet, delegate(uint processProgress, string taskDescriptor)
            {
                // Forwards the instance's progress to the host callback and returns its answer;
                // with no callback it returns false.
                if (progress != null)
                {
                    return progress(processProgress, taskDescriptor);
                }
                else
                {
                    return false;
                }
            });

            return true;
        }

        public void Terminate()
        {
            // After this the feature set is gone, so WriteOutputs has to run before Terminate.
            m_pluginInstance.Destroy();
            m_featureSet = null;
        }

        public void ProcessComplete()
        {
            // Appends the features the instance still holds once input ends; call it after the
            // last Process and before WriteOutputs.
            m_pluginInstance.GetRemainingFeaturesAndAppend(m_featureSet);
        }

        public bool EditParameters(Form parentForm)
        {
            // The default editor opens modally only when there is a parameter or an output to
            // edit; otherwise the method returns false without showing anything.
            if (m_plugin.Parameters.Length > 0 || m_outputs.Count > 0)
            {
                DefaultEditorForm editForm = new DefaultEditorForm(this);
                editForm.ShowDialog();
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// One number descriptor per parameter, in the same order as m_parameterValues, carrying
        /// the plug-in's name, description, unit, default and range.
        /// </summary>
        public List<PlugInParameterAttribute> GetDescriptors()
        {
            List<PlugInParameterAttribute> descriptors = new List<PlugInParameterAttribute>();
            foreach (PluginParameterDescriptor param in m_plugin.Parameters)
            {
                descriptors.Add(new PlugInNumberParameter(param.Name, param.Description, param.Unit, param.DefaultValue, param.MinValue, param.MaxValue, false));
            }
            return descriptors;
        }

        public object GetParameterValue(UInt16 index)
        {
            // Out-of-range indices yield null rather than throwing.
            if (index < m_parameterValues.Length)
            {
                return m_parameterValues[index];
            }
            return null;
        }

        public void SetParameterValue(UInt16 index, object value)
        {
            // Only a boxed float is stored; a boxed double or int, or an index past the end, is
            // silently ignored.
            if (index < m_parameterValues.Length && value is float)
            {
                m_parameterValues[index] = ((float)value);
            }
        }

        /// <summary>
        /// Returns the live list, so the caller's edits change this item's settings directly.
        /// </summary>
        public List<ProcessingChainOutput> GetOutputs()
        {
            return m_outputs;
        }
     
        /// <summary>
        /// Each enabled output with a path gets its own file for each audio file.
        /// </summary>
        public void WriteOutputs(string audioFilePath)
        {
            for (int i = 0; i < m_outputs.Count; ++i)
            {
                if (m_outputs[i].IsEnabled && m_outputs[i].FilePath != "")
                {
                    string audioFileName = Path.GetFileNameWithoutExtension(audioFilePath);
                    // Builds the template's directory, then the audio file's base name, a dot and
                    // the template's file name: template out\beats.xml with song.wav gives
                    // out\song.beats.xml.
                    string filePath = Path.GetDirectoryName(m_outputs[i].FilePath) + Path.DirectorySeparatorChar + audioFileName + "." + Path.GetFileName(m_outputs[i].FilePath);
                    // The output's position i doubles as its feature set index.
                    WriteFeatureSet(i, filePath, m_outputs[i].Name);
                }
            }
        }

        public void ReadParameters(XmlNode node)
        {
            // Only the first Parameters element is read; with none, all values stay as they are.
            XmlNodeList parametersNodes = node.SelectNodes("Parameters");
            if (parametersNodes.Count > 0)
            {
                XmlNodeList parameterNodes = parametersNodes[0].SelectNodes("Parameter");
                foreach (XmlNode parameterNode in parameterNodes)
                {
                    // The Name, Index and Value attributes must be present, since a missing one
                    // makes the indexer return null and reading Value then throws.
                    string name = parameterNode.Attributes["Name"].Value;
                    uint index = Convert.ToUInt32(parameterNode.Attributes["Index"].Value);

                    // match parameter
                    int paramIndex = -1;
                    // The identifier match comes first, so a saved value follows its parameter
                    // even if the parameter order changes. The saved index is the fallback only
                    // when it is in range, and an entry matching neither way is skipped.
                    for (int i = 0; i < m_plugin.Parameters.Length; ++i)
                    {
                        if (name == m_plugin.Parameters[i].Identifier)
                        {
                            paramIndex = i;
                            break;
                        }
                    }
                    if (paramIndex < 0)
                    {
                        if (index < m_plugin.Parameters.Length)
                        {
                            paramIndex = (int)index;
                        }
                    }
                    if (paramIndex < 0)
                    {
                        continue;
                    }

                    // get value
                    float parameterValue = Convert.ToSingle(parameterNode.Attributes["Value"].Value);

                    // clamp
                    if (parameterValue < m_plugin.Parameters[paramIndex].MinValue)
                    {
                        // Stored values are clamped to the plug-in's range: with a range of 0 to
                        // 1, a saved 1.5 becomes 1.
                        parameterValue = m_plugin.Parameters[paramIndex].MinValue;
                    }
                    else if (parameterValue > m_plugin.Parameters[paramIndex].MaxValue)
                    {
                        parameterValue = m_plugin.Parameters[paramIndex].MaxValue;
                    }

                    // set
                    m_parameterValues[paramIndex] = parameterValue;
                }
            }
        }

        public void ReadOutputs(XmlNode node)
        {
            // Same rules as ReadParameters: first Outputs element only, name match first, in-range
            // index as the fallback.
            XmlNodeList outputsNodes = node.SelectNodes("Outputs");
            if (outputsNodes.Count > 0)
            {
                XmlNodeList outputNodes = outputsNodes[0].SelectNodes("Output");
                foreach (XmlNode parameterNode in outputNodes)
                {
                    string name = parameterNode.Attributes["Name"].Value;
                    uint index = Convert.ToUInt32(parameterNode.Attributes["Index"].Value);

                    // match parameter
                    int outputIndex = -1;
                    for (int i = 0; i < m_outputs.Count; ++i)
                    {
                        if (name == m_outputs[i].Name)
                        {
                            outputIndex = i;
                            break;
                        }
                    }
                    if (outputIndex < 0)
                    {
                        if (index < m_outputs.Count)
                        {
                            outputIndex = (int)index;
                        }
                    }
                    if (outputIndex < 0)
                    {
                        continue;
                    }

                    // get values
                    bool isEnabled = Convert.ToBoolean(parameterNode.Attributes["Enabled"].Value);
                    // Only the enable flag and path are restored; the name stays the one taken
                    // from the plug-in.
                    string path = parameterNode.Attributes["Path"].Value;

                    m_outputs[outputIndex].IsEnabled = isEnabled;
                    m_outputs[outputIndex].FilePath = path;
                }
            }
        }

        public void Read(XmlNode node)
        {
        }

        /// <summary>
        /// Writes the layout that ReadParameters and ReadOutputs read back: ProcessingItem holds a
        /// PlugIn element of type Vamp with the plug-in key, then one Parameter per value and one
        /// Output per output, each with its name and index.
        /// </summary>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("ProcessingItem");

            writer.WriteStartElement("PlugIn");
            writer.WriteAttributeString("Type", "Vamp");
            writer.WriteStartElement("Name");
            writer.WriteAttributeString("Value", m_plugin.PluginKey);
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("Parameters");
            for (int i = 0; i < m_parameterValues.Length; ++i)
            {
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("Name", m_plugin.Parameters[i].Identifier);
                writer.WriteAttributeString("Index", i.ToString());
                writer.WriteAttributeString("Value", m_parameterValues[i].ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Outputs");
            for (int i = 0; i < m_outputs.Count; ++i)
            {
                writer.WriteStartElement("Output");
                writer.WriteAttributeString("Name", m_outputs[i].Name);
                writer.WriteAttributeString("Index", i.ToString());
                writer.WriteAttributeString("Enabled", m_outputs[i].IsEnabled.ToString());
                writer.WriteAttributeString("Path", m_outputs[i].FilePath);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// Writes one output's features as an XML file; index must be below the feature set's count
        /// and its list must exist, or an ArgumentException is thrown.
        /// </summary>
        public void WriteFeatureSet(int index, string path, string featureName)
        {
            if (index >= m_featureSet.Count)
                throw new ArgumentException("ProcessingChainItemVamp.WriteFeatureSet - index out of range");
            FeatureList list = m_featureSet[index];
            if (list == null)
                throw new ArgumentException("ProcessingChainItemVamp.WriteFeatureSet - feature list doesn't exist");

            // Ensure that the folder path exists or else create it. 
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                // Directory.CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }

            // Create a new file    
            XmlTextWriter featureWriter = null;
            try
            {
                featureWriter = new XmlTextWriter(path, System.Text.Encoding.UTF8);
            }
            catch
            {
                // A writer that cannot be opened is reported to the user and the file is skipped;
                // nothing is thrown.
                UserMessage.Show("Unable to write the file: \n" + path + "\nMake sure that the file is not read-only, and that you have access rights.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // set current writer
            XmlUtils.Writer = featureWriter;

            // setup xml output parameters
            featureWriter.Formatting = Formatting.Indented;
            featureWriter.Indentation = 4;
            featureWriter.WriteStartDocument();
            // Layout: a VampPluginOutput root, one Output with name and index, then one Feature
            // per feature with its label.
            featureWriter.WriteComment("File generated by Cylerel " + Program.ApplicationName);
            featureWriter.WriteStartElement("VampPluginOutput");

            featureWriter.WriteStartElement("Output");
            featureWriter.WriteAttributeString("Name", featureName);
            featureWriter.WriteAttributeString("Index", index.ToString());

            foreach (Feature feature in list)
            {
                // new feature
                featureWriter.WriteStartElement("Feature");
                featureWriter.WriteAttributeString("Label", feature.Label);

                // timestamp
                if (feature.HasTimestamp)
                {
                    // Timestamp and Duration are written only when the feature has them, each
                    // split into whole seconds and nanoseconds.
                    featureWriter.WriteStartElement("Timestamp");
                    featureWriter.WriteAttributeString("Seconds", feature.Timestamp.Seconds.ToString());
                    featureWriter.WriteAttributeString("NanoSeconds", feature.Timestamp.NanoSeconds.ToString());
                    featureWriter.WriteEndElement();
                }

                // duration
                if (feature.HasDuration)
                {
                    featureWriter.WriteStartElement("Duration");
                    featureWriter.WriteAttributeString("Seconds", feature.Duration.Seconds.ToString());
                    featureWriter.WriteAttributeString("NanoSeconds", feature.Duration.NanoSeconds.ToString());
                    featureWriter.WriteEndElement();
                }

                // values
                foreach (float value in feature.Values)
                {
                    // One FeatureValue element per value, in the feature's order; a feature with
                    // no values gets none.
                    featureWriter.WriteStartElement("FeatureValue");
                    featureWriter.WriteAttributeString("Value", value.ToString());
                    featureWriter.WriteEndElement();
                }

                // end feature
                featureWriter.WriteEndElement();
            }

            featureWriter.WriteEndElement();

            featureWriter.WriteEndDocument();
            // Close flushes and releases the file.
            featureWriter.Close();
        }
    }
}
