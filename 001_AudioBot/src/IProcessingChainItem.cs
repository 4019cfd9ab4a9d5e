/*
 * Contract for one item in a processing chain. It exposes the wrapped plug-in object, display
 * data, channel and sample-rate limits, and whether analysis is needed. It offers initialise,
 * analyse, process and terminate calls, parameter access by index, output listing and XML read and
 * write.
 */
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using AudioBotPlugIns;
using System.ComponentModel;
using System.Drawing.Design;

namespace AudioBot 
{
	public interface IProcessingChainItem
	{
	    object PlugIn { get; }
	    string Title { get; }
	    string[] Description { get; }
	    int ImageIndex { get; }
	    int MinimumChannelsInput { get; }
	    int MaximumChannelsInput { get; }
	    uint SampleRateInput { get; }
	    uint SampleRateOutput { get; }
		bool RequiresFileAnalysis { get; }
	
	    /// <summary>
	    /// Takes a channel count and sample rate, as Initialize does, and returns a new item.
	    /// </summary>
	    IProcessingChainItem CreateAndInitializeDuplicateInstance(uint numChannels, uint sampleRate);		

	    bool Initialize(uint numChannels, uint sampleRate);
		void Terminate();
		/// <summary>
		/// Analyse and Process report through a ProcessProgress callback and pass back cancellation
		/// in an out flag alongside the result.
		/// </summary>
		bool Analyse(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled);
		bool Process(ProcessingChainData processData, ProcessProgress progress, out bool wasCancelled);
		void ProcessComplete();
		
		bool EditParameters(Form parentForm);
		List<PlugInParameterAttribute> GetDescriptors();
		object GetParameterValue(ushort index);
	    void SetParameterValue(ushort index, object value);
		
		List<ProcessingChainOutput> GetOutputs();
		void WriteOutputs(string sourceFile);
		void Read(XmlNode node);
		void Write(ref XmlTextWriter writer);
	}
}
