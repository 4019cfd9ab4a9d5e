using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using cylerel.Components.PlugInManager.Interfaces;

namespace cylerel.Components.Analyzer
{
    /// <summary>
    /// This class stores an analysis - the output from plugins for export.
    /// </summary>
    [Serializable()]
    public class Analysis
    {
        /// <summary>
        /// A reference to the instance of the plugin
        /// </summary>
        private IAudioAnalysisPlugIn m_plugInInstance = null;
        /// <summary>
        /// A list of input parameters
        /// </summary>
        private List<InputParameters> m_inputParameters = new List<InputParameters>();

        /// <summary>
        /// Accessor to member m_plugInInstance
        /// </summary>
        public IAudioAnalysisPlugIn PlugInInstance      { get { return m_plugInInstance; } }
        /// <summary>
        /// Accessors to member, m_InputParameters
        /// </summary>
        public List<InputParameters> InputParameters {
            get { return m_inputParameters; }
            set { m_inputParameters = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Analysis()
        {
            m_plugInInstance = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plugInInstance">An instance of the plugin</param>
        public Analysis(IAudioAnalysisPlugIn plugInInstance)
        {
            m_plugInInstance = plugInInstance;
            AddInputParameters();
        }

        /// <summary>
        /// Adds suitable input parameters
        /// </summary>
        private void AddInputParameters()
        {
            // This uses m_plugInInstance without a null check, so the constructor throws when
            // given a null plugin.
            var descriptors = m_plugInInstance.Inputs.GetDescriptors();
            foreach (var descriptor in descriptors)
            {
                // Input types other than Signal, Spectrum and Cepstrum add no parameters, so this
                // list may be shorter than the descriptor list.
                switch (descriptor.m_type)
                {
                    case PlugInManager.Objects.InputType.Signal:
                        m_inputParameters.Add(new SignalInputParameters());
                        break;
                    case PlugInManager.Objects.InputType.Spectrum:
                        m_inputParameters.Add(new SpectrumInputParameters());
                        break;

                    case PlugInManager.Objects.InputType.Cepstrum:
                        m_inputParameters.Add(new CepstrumInputParameters());
                        break;
                }
            }
        }
    }
}
