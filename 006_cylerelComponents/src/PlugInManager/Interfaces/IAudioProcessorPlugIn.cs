/*
 * Has the same Start, Extract and Stop calls and the same inputs, parameters and outputs as the
 * analysis plug-in.
 */
using cylerel.Components.PlugInManager.Objects;

namespace cylerel.Components.PlugInManager.Interfaces {
	public interface IAudioProcessorPlugIn : IPlugIn {
		void Start();
		void Extract();
		void Stop();

		PlugInInputs		Inputs		{	get; set;	}
		PlugInParameters	Parameters	{	get; set;	}
		PlugInOutputs		Outputs		{	get; set;	}
	}
}
