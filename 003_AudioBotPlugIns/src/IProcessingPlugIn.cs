/*
 * Processing plug-ins receive a logger in Init, analyse whole files, transform segments passed by
 * ref, and end with Terminate; both work calls report progress and cancellation.
 */
using System;

namespace AudioBotPlugIns
{

public interface IProcessingPlugIn : IPlugIn
{
	bool RequiresPerFileAnalysis {
		get;
	}
	ProcessingPlugInInfo Info {
		get;
	}
	void Init(Logger logger);
	void AnalyzeFile(AudioFile audioFileIn, AudioFile audioFileWork, Progress progressUpdate, out bool wasCancelled);
	void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, Progress progressUpdate, out bool wasCancelled);
	void Terminate();
};

}
