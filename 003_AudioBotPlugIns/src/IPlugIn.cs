/*
 * Declares the plug-in kinds and the members each plug-in exposes: identity, version, kind,
 * whether it has an editor, and a parameter-editing call.
 */
using System;

namespace AudioBotPlugIns
{

public enum PlugInType
{
	Importer,
	Processing,
	Exporter,
	Processor = Processing, ProcessingPlugIn = Processing, // names the host uses
};

public interface IPlugIn
{
	string Name {
		get;
	}
	string Description {
		get;
	}
	string Author {
		get;
	}
	Guid GUID {
		get;
	}
	Version Version {
		get;
	}
	PlugInType Type {
		get;
	}
	bool HasEditor {
		get;
	}
	bool EditParameters();
};

}
