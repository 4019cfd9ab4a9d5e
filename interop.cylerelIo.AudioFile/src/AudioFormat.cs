namespace cylerel.Io
{
    /// <summary>
    /// Called while reading or writing; returning true cancels the operation.
    /// </summary>
    public delegate bool Progress(uint percent, string taskDescriptor);

    /// <summary>
    /// The file formats. 0 (default) means none or not recognised; the values are persisted by
    /// callers, so they must not change.
    /// </summary>
    public enum AudioFormat { WAVE = 1, AIFF = 2, MP3 = 3, OGG = 4, FLAC = 5 }

    public enum UncompressedBitDepth { Bit8, Bit16, Bit24, Bit32, Bit32f, Bit64f }

    /// <summary>MP3 channel modes (values as LAME's MPEG_mode).</summary>
    public enum Mp3Modes { Stereo = 0, JointStereo = 1, Mono = 3 }

    /// <summary>Off: constant bit rate; On: variable bit rate around the bit rate.</summary>
    public enum VbrModes { Off, On }
}
