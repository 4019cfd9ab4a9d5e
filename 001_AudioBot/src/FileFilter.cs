/*
 * Decides whether an audio file passes a set of user criteria, and recognises when a set of
 * criteria matches one of a fixed list of presets. Validate checks the extension first, then reads
 * the audio header through AudioUtils and tests sample rate, bit depth, channel count, duration
 * and last-write time in turn, returning false at the first failure. GetPresets builds fresh
 * FileFilter instances on each call. IsPreset compares a filter field by field against them and
 * returns the first preset name that matches. The sub-filter objects are held by reference and can
 * be replaced through the properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using LogLevel = Logging.LogLevel;
using AudioBotPlugIns;

namespace AudioBot
{
    /// <summary>
    /// A class to describe all the file filter parameters and check against files
    /// </summary>
    public class FileFilter
    {
        private string m_filterName = "";
        private string m_namePattern = "";
        /// <summary>
        /// The date bounds default to the widest range a DateTimePicker accepts, so a new filter
        /// does not reject files by date unless these are narrowed.
        /// </summary>
        private DateTime m_dateTime1 = DateTimePicker.MinimumDateTime;
        private DateTime m_dateTime2 = DateTimePicker.MaximumDateTime;
        /// <summary>
        /// Duration limits are in seconds, since Validate divides frames by sample rate. The
        /// defaults accept anything from zero up to one million seconds.
        /// </summary>
        private float m_minDuration = 0;
        private float m_maxDuration = 1000000;
        /// <summary>
        /// Each sub-filter is created here, so a freshly constructed filter has non-null criteria
        /// objects that Validate and IsPreset can read without checks.
        /// </summary>
        private SampleRateFilter m_sampleRates = new SampleRateFilter();
        private ChannelsFilter m_channels = new ChannelsFilter();
        private BitDepthFilter m_bitDepths = new BitDepthFilter();
        private MetaDataFilter m_metaData = new MetaDataFilter();
        private FormatFilter m_format = new FormatFilter();

        /// <summary>Get/Set the name of the filter</summary>
        public string Name
        {
            get { return m_filterName; }
            set { m_filterName = value; }
        }

        /// <summary>Get/Set the persisted name pattern of the filter</summary>
        public string NamePattern
        {
            get { return m_namePattern; }
            set { m_namePattern = value; }
        }

        /// <summary>Get/Set the persisted lower date-time that must be met by the file filter</summary>
        public DateTime DateTime1
        {
            get { return m_dateTime1; }
            set { m_dateTime1 = value; }
        }

        /// <summary>Get/Set the persisted higher date-time that must be met by the file filter</summary>
        public DateTime DateTime2
        {
            get { return m_dateTime2; }
            set { m_dateTime2 = value; }
        }

        /// <summary>Get/Set the persisted minimum duration of files selected by the file filter</summary>
        public float MinDuration
        {
            get { return m_minDuration; }
            set { m_minDuration = value; }
        }

        /// <summary>Get/Set the persisted maximum duration of files selected by the file filter</summary>
        public float MaxDuration
        {
            get { return m_maxDuration; }
            set { m_maxDuration = value; }
        }

        /// <summary>Get/Set the persisted SampleRateFilter instance to test against</summary>
        public SampleRateFilter SampleRates
        {
            get { return m_sampleRates; }
            set { m_sampleRates = value; }
        }

        /// <summary>Get/Set the persisted ChannelsFilter instance to test against</summary>
        public ChannelsFilter Channels
        {
            get { return m_channels; }
            set { m_channels = value; }
        }

        /// <summary>Get/Set the persisted BitDepthFilter instance to test against</summary>
        public BitDepthFilter BitDepths
        {
            get { return m_bitDepths; }
            set { m_bitDepths = value; }
        }

        /// <summary>Get/Set the persisted MetaDataFilter instance to test against</summary>
        public MetaDataFilter MetaData
        {
            get { return m_metaData; }
            set { m_metaData = value; }
        }

        /// <summary>Get/Set the persisted FormatFilter instance to test against</summary>
        public FormatFilter Format
        {
            get { return m_format; }
            set { m_format = value; }
        }

        /// <summary>
        /// Runs the file against the file filter to determine whether the file passes all of the filter criteria
        /// </summary>
        /// <param name="path">The path of the file to validate</param>
        /// <returns>True if the file passes the file filter or false otherwise</returns>
        public bool Validate(string path)
        {
            // Lower-casing makes the extension test case-insensitive, so "Take.WAV" is treated as
            // ".wav". Both ".aif" and ".aiff" depend on the single Aiff flag. A path with no
            // extension matches none of the cases and is rejected before the file is opened.
            string ext = Path.GetExtension(path).ToLower();
            if (!((ext == ".wav" && m_format.Wave) ||
               (ext == ".aif" && m_format.Aiff) ||
               (ext == ".aiff" && m_format.Aiff) ||
               (ext == ".mp3" && m_format.MP3) ||
               (ext == ".ogg" && m_format.OggVorbis) ||
               (ext == ".flac" && m_format.Flac)))
            {
                return false;
            }
            // Only files whose extension passed are read. A null header means the file could not
            // be parsed and counts as a failure.
            AudioFile header = AudioUtils.GetAudioHeader(path);
            if (header == null)
            {
                return false;
            }
            // Only the six listed rates can be matched by their own flag, so any other rate, such
            // as 32000 Hz, passes only when the Any flag is set. Any also lets every listed rate
            // through regardless of its individual flag.
            if (!((header.SampleRate == 8000 && m_sampleRates.SR8kHz) ||
                (header.SampleRate == 11025 && m_sampleRates.SR11kHz) ||
                (header.SampleRate == 22050 && m_sampleRates.SR22kHz) ||
                (header.SampleRate == 44100 && m_sampleRates.SR44kHz) ||
                (header.SampleRate == 48000 && m_sampleRates.SR48kHz) ||
                (header.SampleRate == 96000 && m_sampleRates.SR96kHz) ||
                m_sampleRates.Any))
            {
                return false;
            }
            // Pcm32 and Float32 share the Bit32 flag, so a 32-bit float file passes whenever
            // 32-bit integer files would.
            if (!((header.BitDepth == AudioFile.BitDepthType.Pcm8 && m_bitDepths.Bit8) ||
                (header.BitDepth == AudioFile.BitDepthType.Pcm16 && m_bitDepths.Bit16) ||
                (header.BitDepth == AudioFile.BitDepthType.Pcm24 && m_bitDepths.Bit24) ||
                ((header.BitDepth == AudioFile.BitDepthType.Pcm32 || header.BitDepth == AudioFile.BitDepthType.Float32) && m_bitDepths.Bit32) ||
                m_bitDepths.Any))
            {
                return false;
            }
            // Channel counts of 3, 5 or 7 have no flag of their own and pass only through Any.
            if (!((header.Channels == 1 && m_channels.Mono) ||
                (header.Channels == 2 && m_channels.Stereo) ||
                (header.Channels == 4 && m_channels.Quad) ||
                (header.Channels == 6 && m_channels.Surround51) ||
                (header.Channels == 8 && m_channels.Surround71) ||
                m_channels.Any))
            {
                return false;
            }
            // Casting Frames to float before dividing keeps the fractional part: 66150 frames at
            // 44100 Hz gives 1.5 seconds rather than 1. Both duration bounds are inclusive.
            float duration = ((float)header.Frames / header.SampleRate);
            if (duration < m_minDuration || duration > m_maxDuration)
            {
                return false;
            }
            FileInfo fi = new FileInfo(path);
            // The file's last write time is compared against the two bounds inclusively, and
            // creation time is not consulted.
            if (fi.LastWriteTime < m_dateTime1 || fi.LastWriteTime > m_dateTime2)
            {
                return false;
            }
            // Even when the channel filter accepts quad or surround, files with more than two
            // channels are rejected here. A warning is written to the program log so the skip is
            // visible.
            if (header.Channels > 2)
            {
                Program.LogFile.Write("Skipping multichannel file: " + path, LogLevel.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns whether the instance is similar to a preset
        /// </summary>
        /// <param name="filter">The FileFilter instance to test</param>
        /// <returns>The name of the preset if found otherwise null</returns>
        public static string IsPreset(FileFilter filter)
        {
            // The preset list is rebuilt on each call, so the relative-time presets carry bounds
            // taken from the current clock.
            List<FileFilter> presets = FileFilter.GetPresets();
            foreach (FileFilter p in presets)
            {
                // Every duration, metadata, bit-depth, sample-rate, channel, format and
                // name-pattern setting must be equal. Exact date equality is required only for
                // presets other than the two relative-time ones, because their bounds move with
                // the clock.
                if ((filter.MinDuration == p.MinDuration) &&
                   (filter.MaxDuration == p.MaxDuration) &&
                   (filter.MetaData.With == p.MetaData.With) &&
                   (filter.MetaData.Without == p.MetaData.Without) &&
                   (filter.BitDepths.Bit8 == p.BitDepths.Bit8) &&
                   (filter.BitDepths.Bit16 == p.BitDepths.Bit16) &&
                   (filter.BitDepths.Bit24 == p.BitDepths.Bit24) &&
                   (filter.BitDepths.Bit32 == p.BitDepths.Bit32) &&
                   (filter.BitDepths.Any == p.BitDepths.Any) &&
                   (filter.SampleRates.SR8kHz == p.SampleRates.SR8kHz) &&
                   (filter.SampleRates.SR11kHz == p.SampleRates.SR11kHz) &&
                   (filter.SampleRates.SR22kHz == p.SampleRates.SR22kHz) &&
                   (filter.SampleRates.SR44kHz == p.SampleRates.SR44kHz) &&
                   (filter.SampleRates.SR48kHz == p.SampleRates.SR48kHz) &&
                   (filter.SampleRates.SR96kHz == p.SampleRates.SR96kHz) &&
                   (filter.SampleRates.Any == p.SampleRates.Any) &&
                   (filter.Channels.Mono == p.Channels.Mono) &&
                   (filter.Channels.Stereo == p.Channels.Stereo) &&
                   (filter.Channels.Quad == p.Channels.Quad) &&
                   (filter.Channels.Surround51 == p.Channels.Surround51) &&
                   (filter.Channels.Surround71 == p.Channels.Surround71) &&
                   (filter.Channels.Any == p.Channels.Any) &&
                   (filter.Format.Aiff == p.Format.Aiff) &&
                   (filter.Format.Wave == p.Format.Wave) &&
                   (filter.Format.MP3 == p.Format.MP3) &&
                   (filter.Format.OggVorbis == p.Format.OggVorbis) &&
                   (filter.Format.Flac == p.Format.Flac) &&
                   (filter.NamePattern == p.NamePattern) &&
                   ((p.Name == "Files created or modified during the last week" || p.Name == "Files created or modified in the last 24 hours") ||
                   ((filter.DateTime1 == p.DateTime1) && (filter.DateTime2 == p.DateTime2))))
                {
                    // For the relative-time presets the length of the window stands in for the
                    // dates. A filter running from a given hour one day to the same hour seven
                    // days later matches the week preset. A window one minute longer does not
                    // match, and the loop moves on to the next preset.
                    if (p.Name == "Files created or modified during the last week" && filter.DateTime2.Subtract(filter.DateTime1) != new TimeSpan(7, 0, 0, 0))
                    {
                        continue;
                    }
                    if (p.Name == "Files created or modified in the last 24 hours" && filter.DateTime2.Subtract(filter.DateTime1) != new TimeSpan(0, 24, 0, 0))
                    {
                        continue;
                    }
                    // Presets are tried in the order GetPresets adds them, so the first matching
                    // name is returned.
                    return p.Name;
                }
            }
            return null;
        }

        /// <summary>Returns a list of presets for the file filter settings</summary>
        public static List<FileFilter> GetPresets()
        {
            // Each preset sets every compared field explicitly, including the list-based settings
            // of the sub-filters, so IsPreset sees a complete definition for all four presets.
            List<FileFilter> presets = new List<FileFilter>();
            FileFilter preset = new FileFilter();
            preset.Name = "All files";
            preset.m_namePattern = "";
            preset.MinDuration = 0;
            preset.MaxDuration = 1000000;
            preset.DateTime1 = DateTimePicker.MinimumDateTime;
            preset.DateTime2 = DateTimePicker.MaximumDateTime;
            preset.Channels.Numbers = new List<uint>();
            preset.SampleRates.Frequencies = new List<float>();
            preset.BitDepths.Bits = new List<uint>();
            preset.MetaData.With = true;
            preset.MetaData.Without = true;
            preset.Format.Formats = new List<string>() { ".wav", ".aif", ".mp3", ".ogg", ".flac" };
            presets.Add(preset);

            preset = new FileFilter();
            preset.Name = "Files in CD format";
            preset.m_namePattern = "";
            preset.MinDuration = 0;
            preset.MaxDuration = 1000000;
            preset.DateTime1 = DateTimePicker.MinimumDateTime;
            preset.DateTime2 = DateTimePicker.MaximumDateTime;
            preset.Channels.Numbers = new List<uint>() { 2 };
            preset.SampleRates.Frequencies = new List<float>() { 44100 };
            preset.BitDepths.Bits = new List<uint>() { 16 };
            preset.MetaData.With = true;
            preset.MetaData.Without = true;
            preset.Format.Formats = new List<string>() { ".wav" };
            presets.Add(preset);

            preset = new FileFilter();
            preset.Name = "Files created or modified during the last week";
            preset.m_namePattern = "";
            preset.MinDuration = 0;
            preset.MaxDuration = 1000000;
            // The two relative-time presets end at the moment this method runs and start exactly
            // seven days or 24 hours earlier, matching the spans that IsPreset tests for.
            preset.DateTime1 = DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0));
            preset.DateTime2 = DateTime.Now;
            preset.Channels.Numbers = new List<uint>();
            preset.SampleRates.Frequencies = new List<float>();
            preset.BitDepths.Bits = new List<uint>();
            preset.MetaData.With = true;
            preset.MetaData.Without = true;
            preset.Format.Formats = new List<string>() { ".wav", ".aif", ".mp3", ".ogg", ".flac" };
            presets.Add(preset);

            preset = new FileFilter();
            preset.Name = "Files created or modified in the last 24 hours";
            preset.m_namePattern = "";
            preset.MinDuration = 0;
            preset.MaxDuration = 1000000;
            preset.DateTime1 = DateTime.Now.Subtract(new TimeSpan(0, 24, 0, 0));
            preset.DateTime2 = DateTime.Now;
            preset.Channels.Numbers = new List<uint>();
            preset.SampleRates.Frequencies = new List<float>();
            preset.BitDepths.Bits = new List<uint>();
            preset.MetaData.With = true;
            preset.MetaData.Without = true;
            preset.Format.Formats = new List<string>() { ".wav", ".aif", ".mp3", ".ogg", ".flac" };
            presets.Add(preset);

            return presets;
        }
    }
}
