/*
 * A visualizer plug-in that also exposes a settable list of item names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace cylerel.Components.PlugInManager.Interfaces {
	public interface IAudioGroupVisualizerPlugIn : IVisualizerPlugIn {
		List<String>		Items	{	get; set;	}
	}
}
