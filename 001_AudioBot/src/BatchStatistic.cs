/*
 * Holds the figures for one processed audio file: the input file's name, format and properties,
 * the timing, the output file and format, and whether it succeeded.
 */
using System;

namespace AudioBot
{
    public class BatchStatistic
    {
        public string FilenameIn = "";
        public cylerel.Io.AudioFormat FormatIn;
        public uint BitDepth = 0;
        public uint Channels = 0;
        public float SampleRate = 0;
        public bool HasMetadata = false;
        public uint TotalSize = 0;
        public DateTime LastModified = DateTime.MinValue;

        /// <summary>
        /// Both times start at DateTime.MinValue, so an unset time is earlier than any time that
        /// was set.
        /// </summary>
        public DateTime StartTime = DateTime.MinValue;
        public DateTime StopTime = DateTime.MinValue;
        
        public string FilenameOut = "";
        public cylerel.Io.AudioFormat FormatOut;
        
        public bool WasSuccessful = false;
    }
}
