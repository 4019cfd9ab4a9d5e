/*
 * A plug-in driven through Start, Extract and Stop, which exchanges data through settable inputs,
 * parameters and outputs.
 */
using cylerel.Components.PlugInManager.Objects;

namespace cylerel.Components.PlugInManager.Interfaces {
	public interface IAudioAnalysisPlugIn : IPlugIn {
		void Start();
		void Extract();
		void Stop();

		PlugInInputs		Inputs	{	get; set;	}
		PlugInParameters	Parameters { get; set; }
		PlugInOutputs		Outputs {	get; set;	}
	}
}
