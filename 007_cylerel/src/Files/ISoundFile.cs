namespace cylerel.Files
{
    /// <summary>
    /// A sound file that can be read into memory and written back.
    /// </summary>
    public interface ISoundFile
    {
        float[] Data { get; }
        string GetFileName();
        string GetFormatDescription();
        Result ReadAll();
        Result ReadHeader();
        Result ReadData();
        Result Write(string fileName, ushort bitDepth);
    }
}
