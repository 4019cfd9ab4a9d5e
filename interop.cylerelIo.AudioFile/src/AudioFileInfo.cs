using System.Linq;
using cylerel.Io.Metadata;

namespace cylerel.Io
{
    /// <summary>
    /// Header of an audio file: format, channels, rate, length, bit depth, encoder settings and
    /// metadata.
    /// </summary>
    public class AudioFileInfo
    {
        private AudioFileMetadata m_metadata = new AudioFileMetadata();

        public AudioFileInfo(AudioFormat format)
        {
            Format = format;
            FilePath = "";
            BitDepth = UncompressedBitDepth.Bit16;
            Mp3Mode = Mp3Modes.JointStereo;
            VbrMode = VbrModes.Off;
            BitRate = format == AudioFormat.OGG ? 160000 : 320000;
        }

        public AudioFileInfo(AudioFileInfo copy) : this(copy, copy.Format)
        {
        }

        /// <summary>A copy for another format; the metadata (copied) goes along.</summary>
        public AudioFileInfo(AudioFileInfo copy, AudioFormat convertTo) : this(convertTo)
        {
            FilePath = copy.FilePath;
            NumChannels = copy.NumChannels;
            SampleRate = copy.SampleRate;
            NumFrames = copy.NumFrames;
            BitDepth = copy.BitDepth;
            if (convertTo == copy.Format)
            {
                Mp3Mode = copy.Mp3Mode;
                VbrMode = copy.VbrMode;
                BitRate = copy.BitRate;
            }
            foreach (AudioFileMetadataFormatGeneric f in copy.Metadata.Formats)
            {
                m_metadata.Formats.Add(f.Clone());
            }
        }

        public AudioFormat Format { get; private set; }
        public string FilePath { get; set; }
        public uint NumChannels { get; set; }
        public float SampleRate { get; set; }
        public ulong NumFrames { get; set; }
        public UncompressedBitDepth BitDepth { get; set; }
        public Mp3Modes Mp3Mode { get; set; }
        public VbrModes VbrMode { get; set; }
        /// <summary>Bits per second of MP3 and Ogg Vorbis output.</summary>
        public float BitRate { get; set; }
        public AudioFileMetadata Metadata { get { return m_metadata; } }

        public uint BitDepthAsUInt
        {
            get { return (uint)SampleConverter.BitsOf(BitDepth, out _); }
        }

        /// <summary>
        /// A copy of the format-independent metadata (empty when the file has none). Changes reach
        /// this info only through SetMetadataUsingGenericMetadataFormat.
        /// </summary>
        public AudioFileMetadataFormat GetMetadataAsGenericMetadataFormat()
        {
            AudioFileMetadataFormatGeneric generic = new AudioFileMetadataFormatGeneric();
            AudioFileMetadataFormatGeneric current = m_metadata.Formats.OfType<AudioFileMetadataFormatGeneric>().FirstOrDefault();
            if (current != null) generic.CopyGenericFrom(current);
            return generic;
        }

        public void SetMetadataUsingGenericMetadataFormat(AudioFileMetadataFormat metadataFormat)
        {
            AudioFileMetadataFormatGeneric current = m_metadata.Formats.OfType<AudioFileMetadataFormatGeneric>().FirstOrDefault();
            if (current == null)
            {
                current = Format == AudioFormat.WAVE ? new AudioFileMetadataFormatWave() : new AudioFileMetadataFormatGeneric();
                m_metadata.Formats.Add(current);
            }
            current.CopyGenericFrom((AudioFileMetadataFormatGeneric)metadataFormat);
        }

        /// <summary>Sets the sample layout anew for data of another shape; the length starts at 0.</summary>
        public void Reinitialize(uint numChannels, uint sampleRate, UncompressedBitDepth bitDepth)
        {
            NumChannels = numChannels;
            SampleRate = sampleRate;
            BitDepth = bitDepth;
            NumFrames = 0;
        }
    }
}
