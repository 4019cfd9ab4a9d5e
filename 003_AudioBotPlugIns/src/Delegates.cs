using System;

namespace AudioBotPlugIns
{

// Param: task description; percentage of global completation
public delegate bool StatusUpdate(string task, float globalPercentage);

/// <summary>
/// Unlike StatusUpdate, percent is an integer and the argument order is reversed.
/// </summary>
public delegate bool Progress(uint percent, string taskDescriptor);

public enum LogLevel
{
	Crash,
	Error,
	Warning,
	Information,
	Debug,
};

public delegate void Logger(LogLevel level, string message);

}
