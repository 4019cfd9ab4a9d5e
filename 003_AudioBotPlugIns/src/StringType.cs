/*
 * Kinds of string parameter; aliases share values, so FILEMUSTEXIST compares equal to
 * FileReadPath.
 */
using System;

namespace AudioBotPlugIns
{

public enum StringType
{
	String,
	FileReadPath,
	FileWritePath,
	FolderPath,
	Default = String, File = FileReadPath, SaveFile = FileWritePath, Folder = FolderPath, // names the host uses
	FILEMUSTEXIST = FileReadPath, FILEDOESNOTHAVETOEXIST = FileWritePath, FOLDER = FolderPath,
};

}
