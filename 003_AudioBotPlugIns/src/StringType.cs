using System;

namespace AudioBotPlugIns
{

/// <summary>
/// Kind of value a string setting holds, for the settings editor.
/// </summary>
public enum StringType
{
	String,
	FileReadPath,
	FileWritePath,
	FolderPath,
};

}
