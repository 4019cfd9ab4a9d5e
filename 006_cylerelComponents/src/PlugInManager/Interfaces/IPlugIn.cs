/*
 * Read-only identity that each plug-in exposes, plus its kind from PlugInType.
 */
using System;

namespace cylerel.Components.PlugInManager.Interfaces {
	public interface IPlugIn {
		string		Name		{	get;	}
		string		Description	{	get;	}
		string		Author		{	get;	}
		Guid		GUID		{	get;	}
		Version		Version		{	get;	}
		PlugInType	Type		{	get;	}
	}

	/// <summary>
	/// Unknown comes first, so an unset PlugInType reads as Unknown.
	/// </summary>
	public enum PlugInType { 
		Unknown,
		AudioAnalysis, 
		AudioProcessor, 
		AudioGroupVisualizer, 
		AudioDatabaseVisualizer,
		AudioAssetVisualizer
	};
}
