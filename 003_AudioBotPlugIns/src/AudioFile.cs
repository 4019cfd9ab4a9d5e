/*
 * Holds audio samples as one float array with channel count, frame count, sample rate, a bit-depth
 * tag, a file name and a list of named binary or text metadata entries, each marked Set or Clear.
 */
using System;
using System.Collections.Generic;

namespace AudioBotPlugIns
{

public class AudioFile
{
    public enum BitDepthType
    {
        Unsigned8,
        Signed16,
        Signed24,
        Signed32,
        Float,
        Double,
        /// <summary>
        /// Aliases share their target's value, so Bit16 equals Signed16 and ToString may print
        /// either name.
        /// </summary>
        Bit8 = Unsigned8, Bit16 = Signed16, Bit24 = Signed24, Bit32 = Signed32, Bit32f = Float, Bit64f = Double, // names the host uses
        Pcm8 = Unsigned8, Pcm16 = Signed16, Pcm24 = Signed24, Pcm32 = Signed32, Float32 = Float,
    };

    public class Metadata
    {
        public enum UpdateMode
        {
            Set,
            Clear,
            update = Set, remove = Clear, Delete = Clear // names the host uses
        };

		/// <summary>
		/// Defaults to Set, the zero-valued first member.
		/// </summary>
		public UpdateMode Mode;
		public string Name = "";
    };

    public sealed class MetadataBinary : Metadata
    {
        public byte[] Data;
    };

    public sealed class MetadataText : Metadata
    {
        public string Text = "";
    };

    /// <summary>
    /// Samples stay floats whatever BitDepth holds; nothing here converts them.
    /// </summary>
    float[] m_data;
    uint m_channels;
    BitDepthType m_bitDepth;
    uint m_frames;
    uint m_sampleRate;
	string m_fileName = "";
	List<Metadata> m_metadata = new List<Metadata>();

	public string FileName
	{
		get { return m_fileName; }
		set { m_fileName = value; }
	}

    public float[] Data
    {
        get { return m_data; }
		set { m_data = value; }
    }

    public BitDepthType BitDepth
    {
        get { return m_bitDepth; }
        set { m_bitDepth = value; }
    }

	public uint Channels
	{
		get { return m_channels; }
		set { m_channels = value; }
	}

	public uint Frames
	{
		get { return m_frames; }
		set { m_frames = value; }
	}

	public uint Samples
	{
		// Computed, not stored: 1000 frames by 2 channels give 2000, without reference to Data's
		// length.
		get { return m_frames * m_channels; }
	}

    public uint SampleRate
    {
        get { return m_sampleRate; }
        set { m_sampleRate = value; }
    }

	public List<Metadata> MetaData
	{
		get { return m_metadata; }
		set { m_metadata = value; }
	}
};

}
