/*
 * Adds a segment offset and length in frames to AudioFile; neither is checked against Frames here.
 */
namespace AudioBotPlugIns
{
public sealed class AudioFileSegment : AudioFile
{
	uint m_segmentOffsetInFrames;
	uint m_segmentFrames;

	public uint SegmentOffsetInFrames
	{
		get { return m_segmentOffsetInFrames; }
		set { m_segmentOffsetInFrames = value; }
	}
    
	public uint SegmentFrames
	{
		get { return m_segmentFrames; }
		set { m_segmentFrames = value; }
	}
};

}
