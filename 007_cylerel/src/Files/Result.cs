namespace cylerel.Files
{
    /// <summary>
    /// The outcome of reading or writing a sound file.
    /// </summary>
    public enum Result
    {
        Success,
        FileDoesNotExist,
        CanNotOpenFile,
        CanNotCreateFile,
        CanNotReadData,
        WrongFileType,
        UnsupportedFormat,
        NoData,
        HeaderNotRead
    }
}
