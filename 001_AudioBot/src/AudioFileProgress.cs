/*
 * Declares a callback taking a percent and task text, returning a bool.
 */
namespace AudioBot
{
	public delegate bool AudioFileProgress(uint percent, string taskDescriptor);
}
