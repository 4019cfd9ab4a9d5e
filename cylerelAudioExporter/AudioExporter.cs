/*
 * Runs an export. Each input file is read into a Sound holding its file and audio properties, and
 * the options object's runtime type then picks the catalogue or project writer that receives the
 * whole list. Progress and the current task go out through static events whose argument objects
 * carry a Cancel flag. The private Task and Percentage helpers raise them and turn a set flag into
 * false, which makes Export return false. ExportFinished is raised from a finally block, so
 * listeners hear it after success, cancellation or an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using cylerel;
using cylerel.Io;

namespace cylerelAudioExporter
{
    /// <summary>
    /// Carries progress from 0 to 100 for one export; a new instance is made for each report.
    /// </summary>
    public class NewCompletionPercentageEventArgs : EventArgs
    {
        public NewCompletionPercentageEventArgs(float percentage) { Percentage = percentage; }
        public float Percentage { get; private set; }
        /// <summary>Set by a handler to stop the export.</summary>
        public bool Cancel { get; set; }
    }

    public class NewPerformedTaskEventArgs : EventArgs
    {
        public NewPerformedTaskEventArgs(string task) { Task = task; }
        public string Task { get; private set; }
        /// <summary>Set by a handler to stop the export.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Writes the export that the options' type names from the given audio files. Progress goes
    /// out through the static events; a handler that sets Cancel stops the export before its file
    /// is written.
    /// </summary>
    public static class AudioExporter
    {
        public delegate void ExportFinishedEventHandler(object sender, EventArgs e);
        public delegate void NewCompletionPercentageEventHandler(object sender, NewCompletionPercentageEventArgs e);
        public delegate void NewPerformedTaskEventHandler(object sender, NewPerformedTaskEventArgs e);

        public static event ExportFinishedEventHandler ExportFinished;
        public static event NewCompletionPercentageEventHandler NewCompletionPercentage;
        public static event NewPerformedTaskEventHandler NewPerformedTask;

        /// <summary>Returns false when a handler cancelled the export (nothing is written then).</summary>
        public static bool Export(string[] files, Options options)
        {
            // When both are null, files is the one named.
            if (files == null || options == null)
                throw new ArgumentNullException(files == null ? "files" : "options");
            try
            {
                PDFOptions pdf = options as PDFOptions;
                List<Sound> sounds = new List<Sound>();
                // Progress is spread over reading: with 4 files the reports are 20, 40, 60 and 80.
                // A cancel at any report returns before the next file is opened and before any
                // output is written.
                for (int i = 0; i < files.Length; i++)
                {
                    if (!Task("Reading " + Path.GetFileName(files[i])))
                        return false;
                    sounds.Add(new Sound(files[i]));
                    // Reading takes the first 80 %, writing the rest.
                    if (!Percentage(80f * (i + 1) / files.Length))
                        return false;
                }
                // Last point where a cancel stops the export; past here the writer runs to its
                // end.
                if (!Task("Writing " + options.ExportPath))
                    return false;

                // Each options class derives directly from Options or EditorOptions, so at most
                // one test matches. A type with no branch throws, and ExportFinished still fires.
                if (options is XMLOptions)
                    Catalogues.WriteXml(sounds, (XMLOptions)options);
                else if (options is HTMLOptions)
                    Catalogues.WriteHtml(sounds, (HTMLOptions)options);
                else if (options is ExcelOptions)
                    Catalogues.WriteExcel(sounds, (ExcelOptions)options);
                else if (pdf != null)
                    PdfCatalogue.Write(sounds, pdf);
                else if (options is FMODStudioOptions)
                    Projects.WriteFmodStudio(sounds, (FMODStudioOptions)options);
                else if (options is WWiseOptions)
                    Projects.WriteWwise(sounds, (WWiseOptions)options);
                else if (options is ADX2Options)
                    Projects.WriteAdx2(sounds, (ADX2Options)options);
                else
                    throw new ArgumentException("No export for " + options.GetType().Name);

                // The result is ignored because the output already exists, so a cancel here still
                // returns true.
                Percentage(100);
                return true;
            }
            finally
            {
                // Sender is null because the class is static.
                ExportFinished?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// New event arguments are made per call, so a Cancel set earlier does not carry over. With
        /// no handlers attached, the export goes on.
        /// </summary>
        private static bool Task(string task)
        {
            NewPerformedTaskEventArgs e = new NewPerformedTaskEventArgs(task);
            NewPerformedTask?.Invoke(null, e);
            return !e.Cancel;
        }

        private static bool Percentage(float percentage)
        {
            NewCompletionPercentageEventArgs e = new NewCompletionPercentageEventArgs(percentage);
            NewCompletionPercentage?.Invoke(null, e);
            return !e.Cancel;
        }
    }

    /// <summary>One exported file: its file and audio properties; its samples are read when drawn.</summary>
    internal class Sound
    {
        /// <summary>
        /// Header order must match the order of the values that Cells returns.
        /// </summary>
        public static readonly string[] Columns = { "File", "Format", "Channels", "Sample rate (Hz)", "Bit depth", "Frames", "Duration (s)" };

        /// <summary>
        /// Only properties are kept, and the stream is closed before returning. An unreadable file
        /// throws out of Export.
        /// </summary>
        public Sound(string path)
        {
            FileInfo file = new FileInfo(path);
            Path = file.FullName;
            Size = file.Length;
            Created = file.CreationTime;
            Modified = file.LastWriteTime;
            using (Stream stream = File.OpenRead(path))
            {
                AudioFileReader reader = new AudioFileReader(stream);
                AudioFileInfo info = reader.FileInfo;
                Format = info.Format.ToString();
                Channels = info.NumChannels;
                SampleRate = info.SampleRate;
                BitDepth = info.BitDepthAsUInt;
                Frames = info.NumFrames;
                reader.Close();
            }
        }

        public string Path;
        public string Name { get { return System.IO.Path.GetFileName(Path); } }
        public long Size;
        public DateTime Created, Modified;
        public string Format;
        public uint Channels;
        public float SampleRate;
        public uint BitDepth;
        public ulong Frames;
        /// <summary>
        /// Duration is frames over sample rate; for example, 96000 frames at 48000 Hz is 2.0 s. A
        /// zero rate gives 0 instead of a division result.
        /// </summary>
        public double Duration { get { return SampleRate > 0 ? Frames / SampleRate : 0; } }

        /// <summary>The values of Columns, as text.</summary>
        public string[] Cells()
        {
            // Invariant culture keeps '.' as the decimal mark, so Excel Number cells read the same
            // in every locale.
            CultureInfo c = CultureInfo.InvariantCulture;
            return new[] { Path, Format, Channels.ToString(c), SampleRate.ToString(c), BitDepth.ToString(c),
                           Frames.ToString(c), Duration.ToString("0.000", c) };
        }

        /// <summary>The samples of each channel, read from the file.</summary>
        public Signal[] ReadSignals()
        {
            // One interleaved buffer holds all channels; for example, 1000 stereo frames take 2000
            // floats.
            float[] data = new float[Frames * Channels];
            uint read;
            using (Stream stream = File.OpenRead(Path))
            {
                AudioFileReader reader = new AudioFileReader(stream);
                bool cancelled;
                read = reader.Read(ref data, 0, (uint)Frames, null, out cancelled);
                reader.Close();
            }
            Signal[] signals = new Signal[Channels];
            // Deinterleaves: channel ch takes entries ch, ch + Channels, ch + 2·Channels and so
            // on. Each channel's length is the count that Read returned.
            for (int ch = 0; ch < signals.Length; ch++)
            {
                float[] channel = new float[read];
                for (int i = 0; i < channel.Length; i++)
                    channel[i] = data[i * Channels + ch];
                signals[ch] = new Signal(channel, SampleRate);
            }
            return signals;
        }
    }
}
