namespace cylerel.Components.Analyzer
{
    /// <summary>
    /// Names for the time stamp formats; constants of ExportOptions.TimeStampFormat, so they
    /// compare directly with ExportOptions.TimeFormat.
    /// </summary>
    public static class TimeFormatTypes
    {
        public const ExportOptions.TimeStampFormat Seconds = ExportOptions.TimeStampFormat.Seconds;
    }
}
