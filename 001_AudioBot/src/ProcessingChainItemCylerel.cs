/*
 * Wraps an IProcessingPlugIn so it can run as one step of a processing chain, forwarding
 * initialization, analysis, processing and termination to the plug-in and reporting its title,
 * description and limits. Initialize must run before Analyse or Process, because it fixes the
 * clamped input sample rate and hands the plug-in a logger; Terminate ends that use. Parameters
 * are read and written by index through Program.PlugInManager, and
 * CreateAndInitializeDuplicateInstance uses that to copy them into a fresh plug-in instance. Write
 * stores the plug-in's name, GUID and parameters as XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using AudioBotPlugIns;

namespace AudioBot
{
    //--------------------------------------------------
    // ProcessingChainItemCylerel
    //--------------------------------------------------
    public class ProcessingChainItemCylerel : IProcessingChainItem
    {
        private IProcessingPlugIn m_plugInInstance = null;       // an instance of a IProcessingPlugIn (4 native Cylerel plugins)

        private uint m_numChannels = 0;                    // temporary state info used between Init, Process and Terminate
        /// <summary>
        /// Input rate clamped into the plug-in's range by Initialize. It stays 0 until then, so
        /// SampleRateInput reports 0 before initialization.
        /// </summary>
        private uint m_sampleRate = 0;                     
 
        /// <summary>
        /// Leaves the plug-in null. CreateAndInitializeDuplicateInstance assigns the field directly
        /// afterwards, and members such as Title need it set.
        /// </summary>
        public ProcessingChainItemCylerel()
        {
           
        }

        public ProcessingChainItemCylerel(IProcessingPlugIn plugInInstance)
        {
            m_plugInInstance = plugInInstance;
        }

        public System.Object PlugIn
        {
            get
            {
                return m_plugInInstance;
            }
        }

        public String Title
        {
            get
            {
                return GetTitle(m_plugInInstance);
            }
        }

        public static String GetTitle(IProcessingPlugIn plugInInstance)
        {
            return plugInInstance.Author + " - " + plugInInstance.Name;
        }

        public String[] Description  // description must start with the title -- pad out to 3 lines for a 3-line status panel description in case we don't have 3 lines of description in the plugin
        {
            get
            {
                return GetDescription(m_plugInInstance);
            }
        }

        /// <summary>
        /// Always builds three lines: a line break and then the title, the version followed by a
        /// line break, and the plug-in's own description.
        /// </summary>
        public static String[] GetDescription(IProcessingPlugIn plugInInstance)
        {
            String[] descriptionLines = new String[3];

            descriptionLines[0] = Environment.NewLine + GetTitle(plugInInstance);
            descriptionLines[1] = "Version: " + plugInInstance.Version.ToString() + Environment.NewLine;
            descriptionLines[2] = plugInInstance.Description;

            return descriptionLines;
        }

        public int ImageIndex
        {
            get { return 0; }
        }

        public int MinimumChannelsInput
        {
            get
            {
                return 1;
            }
        }

        public int MaximumChannelsInput
        {
            get
            {
                return 5;
            }
        }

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
                // A rate-converting plug-in fixes the output rate. Otherwise output matches the
                // clamped input, so 48000 in gives 48000 out.
                if ((m_plugInInstance != null) && m_plugInInstance.Info.PerformsSampleRateConversion)
                {
                    return m_plugInInstance.Info.OutputSampleRate;
                }
                else
                {
                    return m_sampleRate;
                }
            }
        }

        public bool RequiresFileAnalysis
        {
            get { return m_plugInInstance.RequiresPerFileAnalysis; }
        }

        public IProcessingChainItem CreateAndInitializeDuplicateInstance(uint numChannels, uint sampleRate)
        {
            ProcessingChainItemCylerel newItem = new ProcessingChainItemCylerel();

            // The copy is a new plug-in instance created from the same GUID, so it shares no
            // plug-in object with this one.
            newItem.m_plugInInstance = (IProcessingPlugIn)Program.PlugInManager.CreateCylerelPlugInInstance(m_plugInInstance.GUID);

            uint paramCount = Program.PlugInManager.ParameterCount(m_plugInInstance);
            // Each parameter is copied by index before Initialize runs, so the copy starts with
            // identical settings.
            for (int i = 0; i < paramCount; i++)
            {
                Object paramVal = Program.PlugInManager.GetParameter(m_plugInInstance, (ushort)i);
                Program.PlugInManager.SetParameter(newItem.m_plugInInstance, (ushort)i, paramVal);
            }

            newItem.Initialize(numChannels, sampleRate);
            return newItem;
        }

        /// <summary>
        /// Every plug-in message is written at Information level, and the plug-in's own level
        /// survives only as a text prefix.
        /// </summary>
        public void PlugInLogger(LogLevel level, String message)
        {
            // For now, just log everything to the Log file
            Program.LogFile.Write((level).ToString() + " : " + message, Logging.LogLevel.Information);
        }

        public bool Initialize(uint numChannels, uint sampleRate)
        {

        

            // Clamps the requested rate into the plug-in's accepted range. With a range of 44100
            // to 96000, 22050 becomes 44100 and 192000 becomes 96000. Only the stored rate
            // changes; Init below receives just the logger.
            if (sampleRate < m_plugInInstance.Info.InputSampleRateMinimum)
            {
                m_sampleRate = m_plugInInstance.Info.InputSampleRateMinimum;
            }
            else if (sampleRate > m_plugInInstance.Info.InputSampleRateMaximum)
            {
                m_sampleRate = m_plugInInstance.Info.InputSampleRateMaximum;
            }
            else
            {
                m_sampleRate = sampleRate;
            }

            m_numChannels = numChannels;

            m_plugInInstance.Init(new Logger(PlugInLogger));

            return true;
        }

        public bool Analyse(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled)
        {
            Progress progressCallback = null;
            wasCancelled = false;

            try
            {
                // The callback returns false when no progress handler was given. Any exception is
                // logged and swallowed, and the method still returns true.
                m_plugInInstance.AnalyzeFile(processData.Input, processData.Work, progressCallback ?? (progressCallback = delegate(uint processProgress, String taskDescriptor) { return progress != null && progress(processProgress, taskDescriptor); }), out wasCancelled);
            }
            catch (System.Exception e)
            {

                Program.LogFile.Write("Error: analyzing file: " + processData.Input.FileName, Logging.LogLevel.Information);
                Console.WriteLine("Error: analyzing file: " + processData.Input.FileName);
                Console.WriteLine(e.Message);
            }

            return true;

        }

        public bool Process(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled)
        {
            Progress progressCallback = null;
            wasCancelled = false;

            try
            {
                // Input and Work are passed by reference so the plug-in can replace either object
                // inside processData.
                m_plugInInstance.Process(ref processData.Input, ref processData.Work, progressCallback ?? (progressCallback = delegate(uint processProgress, String taskDescriptor) { return progress(processProgress, taskDescriptor); }), out wasCancelled);
            }
            catch (System.Exception e)
            {
                Program.LogFile.Write("Error: processing file: " + processData.Input.FileName);
                Console.WriteLine("Error: processing file: " + processData.Input.FileName);
                Console.WriteLine(e.Message);
                // Unlike in Analyse, a processing failure is logged and then rethrown, with the
                // original exception kept as the inner exception.
                throw new Exception("Exception in ProcessingChainItemCylerel.process",e);
            }

            return true;

        }

        public void Terminate()
        {
            m_plugInInstance.Terminate();

        }

        public void ProcessComplete()
        {
        }

        public bool EditParameters(Form parentForm)
        {
            // The plug-in's own editor is preferred. Without one, a default dialog is shown only
            // if there are parameters, and false means there was nothing to edit.
            if (m_plugInInstance.HasEditor)
            {
                m_plugInInstance.EditParameters();

            }
            else if (Program.PlugInManager.ParameterCount(m_plugInInstance) != 0)
            {
                DefaultEditorForm paramsForm = new DefaultEditorForm(this);
                paramsForm.ShowDialog();
            }
            else
            {
                return false;
            }

            return true;

        }
      
        public System.Collections.Generic.List<PlugInParameterAttribute> GetDescriptors()
        {
            return Program.PlugInManager.GetDescriptors(PlugIn);
        }

        public System.Object GetParameterValue(ushort index)
        {
            return Program.PlugInManager.GetParameter(PlugIn, index);
        }

        public void SetParameterValue(ushort index, System.Object value)
        {
            Program.PlugInManager.SetParameter(PlugIn, index, value);
        }

 
        

        public System.Collections.Generic.List<ProcessingChainOutput> GetOutputs()
        {
            return new System.Collections.Generic.List<ProcessingChainOutput>();
        }
        public void WriteOutputs( String sourceFile)
        {
        }
        
        public void Read(XmlNode node)
        {
        }

        public void Write(ref XmlTextWriter writer)
        {
            // The PlugIn element holds only the type, name and GUID. It is closed before the
            // parameters are written, so they become siblings of PlugIn inside ProcessingItem.
            writer.WriteStartElement("ProcessingItem");
            writer.WriteStartElement("PlugIn");

            writer.WriteAttributeString("Type", "AudioBot");

            writer.WriteStartElement("Name");
            writer.WriteAttributeString("Value", Title);
            writer.WriteEndElement();

            writer.WriteStartElement("GUID");
            writer.WriteAttributeString("Value", m_plugInInstance.GUID.ToString());
            writer.WriteEndElement();

            writer.WriteEndElement();

            Program.PlugInManager.WriteCylerelParameters(ref writer, m_plugInInstance);

            writer.WriteEndElement();


        }
    }

    

}
