/*
 * Input sample-rate bounds (upper 96000 by default, lower 0) and rate-conversion output.
 */
namespace AudioBotPlugIns
{
public sealed class ProcessingPlugInInfo
{
	public uint InputSampleRateMinimum;
	public uint InputSampleRateMaximum = 96000;
	public bool PerformsSampleRateConversion;
	public uint OutputSampleRate;
};

}
