/*
 * Inserts silence, a given audio file or a randomly picked file from a folder into the processed
 * audio, at the start, at the end or at a time offset. Init resolves and reads the file to insert
 * and resets m_signalInserted. Process is then called once per segment. It adds the inserted
 * length to the whole-file frame count and shifts the output offset of segments that lie after the
 * insert point. For the one segment that contains the insert point, it writes the frames before
 * that point, the inserted frames and the rest of the segment, enlarging the output buffer when
 * needed; every other segment is copied through.
 */
using System;
using System.IO;
using System.Diagnostics;

using AudioBotPlugIns;


namespace AudioBot
{
    [AudioBotPluginAttribute(PlugInType.Processing)]
    public class InsertSignal : IProcessingPlugIn
    {
        ProcessingPlugInInfo m_pluginInfo = new ProcessingPlugInInfo();

        #region Properties

        /// <summary>
        /// Start and End ignore Offset; with Offset, Process moves a point that lies past the end
        /// of the file to the end.
        /// </summary>
        public enum InsertPoint { Start = 0, Offset = 1, End = 2 }; 
        InsertPoint m_insertPoint;

        /// <summary>
        /// Silence uses SilenceDuration; the two file types use Path and are read in Init.
        /// </summary>
        public enum TypeSignal { Silence = 0, SoundFile = 1, RandomSoundFile = 2 }; 
        TypeSignal m_signalType;

        string m_path = "";
        /// <summary>
        /// Seconds; Process converts it to frames with the input's sample rate.
        /// </summary>
        float m_offset;
        float m_silenceDuration;
        /// <summary>
        /// Stays null until Init reads a file; while it is null, Process uses an insert length of
        /// zero for the two file types.
        /// </summary>
        AudioFile m_audioFileToInsert;

        [PlugInEnumParameter("Insertion Point", "Where the signal or silence will be inserted: at the begining, at the end, or at a given offset.", "", (short)InsertPoint.Start, new string[] { "Start", "Offset", "End" })]
        public InsertPoint InsertionPosition
        {
            get { return m_insertPoint; }
            set { m_insertPoint = value; }
        }

        [PlugInNumberParameter("Offset", "The position in time where the silence or signal must be inserted (expressed in seconds).", "s", 0.0f, 0.0f, 100.0f)]
        public float Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        [PlugInEnumParameter("Signal Type", "Type of signal to insert (silence, sample file, random sample file from a folder).", "", (short)TypeSignal.Silence, new string[] { "Silence", "Sample file", "Random sample file" })]
        public TypeSignal SignalType
        {
            get { return m_signalType; }
            set { m_signalType = value; }
        }

        [PlugInNumberParameter("Silence duration", "The duration of the silence to be added, expressed in seconds.", "s", 0.0f, 0.0f, 100.0f)]
        public float SilenceDuration
        {
            get { return m_silenceDuration; }
            set { m_silenceDuration = value; }
        }

        [PlugInStringParameter("Path", "Path of the file to insert or of the folder from which to select a file.", "", AudioBotPlugIns.StringType.FolderPath)]
        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        #endregion

        #region IPlugIn implementation

        public string Name
        {
            get { return "Insert Signal"; }
        }

        public string Description
        {
            get { return "Insert a signal or silence into the processed sound."; }
        }

        public string Author
        {
            get { return "Contoso"; }
        }

        public Guid GUID
        {
            get { return new Guid("1d949360-905b-480b-bcc2-3c4ab33ca2a0"); }
        }

        public Version Version
        {
            get { return new Version(1, 0, 0, 0); }
        }

        public PlugInType Type
        {
            get { return PlugInType.Processing; }
        }
 
        public bool HasEditor
        {
            get { return false; }
        }

        public bool EditParameters()
        {
            return false;
        }

        /// <summary>
        /// Set when the segment holding the insert point has been expanded. After that, later
        /// segments, including one that starts exactly at the insert point, are shifted instead of
        /// receiving the signal again. Only Init clears it.
        /// </summary>
        bool m_signalInserted = false;
        Logger m_logger;

        /// <summary>
        /// For the two file types, works out which file to insert and reads it. Each problem is
        /// logged as an error and makes Init return early, which leaves m_audioFileToInsert
        /// unchanged.
        /// </summary>
        public void Init(Logger logger)
        {
            m_signalInserted = false;
            m_logger = logger;

            if ((this.SignalType == TypeSignal.SoundFile)
                || (this.SignalType == TypeSignal.RandomSoundFile))
            {
                string inputFilename = "";

                if (this.SignalType == TypeSignal.RandomSoundFile)
                {
                    //determine the path, check it has at least the root folder and default to all files
                    if (this.Path == "")
                    {
                        m_logger(LogLevel.Error, "Insert Signal: Source folder for random input file has not been specified.");
                        return;
                    }
                    else
                    {
                        // A path with no extension and no trailing separator is taken to be a
                        // folder; the separator is added so GetDirectoryName returns the folder
                        // itself rather than its parent.
                        if ((!System.IO.Path.HasExtension(m_path)) && 
                            (!this.Path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())))
                        {
                            this.Path += System.IO.Path.DirectorySeparatorChar;
                        }

                        // When the path names a file (it has an extension), the folder that
                        // contains it is searched instead.
                        string folder = System.IO.Path.GetDirectoryName(this.Path);

                        // Searches the folder and all of its subfolders.
                        string[] allFilenames = AudioUtils.GetFiles(folder, "", SearchOption.AllDirectories);
                        if (allFilenames.Length == 0)
                        {
                            m_logger(LogLevel.Error, "Insert Signal: No audio files were found in the following folder: " + this.Path + ". ");
                            return;
                        }
                        else
                        {
                            // A new default-seeded Random is made on each call, so each Init may
                            // pick a different file. With 3 files, Next(3) returns 0, 1 or 2.
                            Random rnd = new Random();
                            inputFilename = allFilenames[rnd.Next(allFilenames.Length)];
                        }
                    }
                }
                else
                {
                    if (this.Path == "")
                    {
                        m_logger(LogLevel.Error, "Insert Signal: No input file has been specified.");
                        return;
                    }
                    else
                    {
                        inputFilename = this.Path;
                    }
                }

                // For SoundFile, a path that does not exist is only logged in the else branch.
                // wasCancelled from the read is ignored, and a null result is treated as a failed
                // read.
                if ((inputFilename != "") && (System.IO.File.Exists(inputFilename)))
                {
                    bool wasCancelled = false;
                    m_audioFileToInsert = AudioUtils.GetAudioData(inputFilename, null, out wasCancelled);

                    if (m_audioFileToInsert == null)
                    {
                        m_logger(LogLevel.Error, "Insert Signal: Unable to read the file " + inputFilename + ". Make sure the file exists and that you have accesss rights.");
                        return;
                    }
                }
                else
                {
                    if (inputFilename != "")
                    {
                        m_logger(LogLevel.Error, "Insert Signal: Unable to read the file " + inputFilename + ". Make sure the file exists and that you have accesss rights.");
                    }
                }
            }
        }

        /// <summary>
        /// Handles one input segment. Because m_signalInserted carries over between calls, the
        /// insertion goes into the first processed segment whose range contains the insert point.
        /// </summary>
        public void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;

            ProgressTracker progressTracker = new ProgressTracker();

            //check that the file to insert exists in the given type
            if ((this.SignalType == TypeSignal.RandomSoundFile) || (this.SignalType == TypeSignal.SoundFile))
            {
                if (m_audioFileToInsert != null)
                {
                    //check the number of channels and SR and warn if discrepancy (but insert missing channels with 0s)
                    if (audioSegmentIn.Channels != m_audioFileToInsert.Channels)
                    {
                        // This is only a warning: channels are matched by index further down and
                        // no resampling is done, so the inserted frames are copied as they are.
                        m_logger(LogLevel.Warning, "The number of channels is not the same in the file to insert.");
                    }

                    if (audioSegmentIn.SampleRate != m_audioFileToInsert.SampleRate)
                    {
                        m_logger(LogLevel.Warning, "The sample rate of the file to insert is different.");
                    }
                }
            }

            UInt32 insertOffsetInFrames = 0;
            switch (this.InsertionPosition)
            {
                case InsertPoint.Start:
                    insertOffsetInFrames = 0;
                    break;
                case InsertPoint.Offset:
                    //m_offset is in seconds
                    insertOffsetInFrames = (UInt32)(m_offset * audioSegmentIn.SampleRate);

                    if (insertOffsetInFrames > audioSegmentIn.Frames)
                    {
                        insertOffsetInFrames = audioSegmentIn.Frames;
                        m_logger(LogLevel.Warning, "The insert point is past the end of the file, the signal wil lbe added at the end of the file instead.");
                    }

                    break;
                case InsertPoint.End:
                    // Frames is the whole file's length, not the segment's, so End means after the
                    // last segment.
                    insertOffsetInFrames = audioSegmentIn.Frames;
                    break;
            }

            //map the parameters
            UInt32 silenceDurationInFrames = (UInt32)(this.SilenceDuration * audioSegmentIn.SampleRate);
            UInt32 insertLengthInFrames = 0;

            // The inserted length is kept for every segment, so segments after the insert point
            // are shifted; the signal itself goes into one segment only.
            if (this.SignalType == TypeSignal.Silence)
            {
                insertLengthInFrames = silenceDurationInFrames;
            }
            else if ((SignalType == TypeSignal.SoundFile) ||
                    (SignalType == TypeSignal.RandomSoundFile))
            {
                if (m_audioFileToInsert != null)
                {
                    insertLengthInFrames = m_audioFileToInsert.Frames;
                }
            }

            //check whether the insert point is in the segment in which case the output will be bigger
            UInt32 segmentIn_StartInFrames = audioSegmentIn.SegmentOffsetInFrames;
            // The insert point counts as inside the segment when it equals either bound. So an End
            // insert lands in the last segment, and a point on a boundary between two segments
            // lands in the earlier one.
            UInt32 segmentIn_EndInFrames = audioSegmentIn.SegmentOffsetInFrames + audioSegmentIn.SegmentFrames;

            // Capacity of the current output buffer in frames, computed with the input's channel
            // count.
            UInt32 audioOut_FramesLength = (UInt32)((AudioFile)audioSegmentOut).Data.Length / ((AudioFile)audioSegmentIn).Channels;

            ((AudioFile)audioSegmentOut).Frames = ((AudioFile)audioSegmentIn).Frames + insertLengthInFrames;

            // Segments that start after the insert point, or at it once the signal has gone into the
            // segment before, move later in the output by the inserted length; the others keep
            // their offset.
            if ((audioSegmentIn.SegmentOffsetInFrames < insertOffsetInFrames) ||
                ((audioSegmentIn.SegmentOffsetInFrames == insertOffsetInFrames) && !m_signalInserted))
            {
                audioSegmentOut.SegmentOffsetInFrames = audioSegmentIn.SegmentOffsetInFrames;
            }
            else
            {
                // For example, with an insert point of 1000 and an insert length of 500, a segment
                // at input offset 4096 is written at 4596.
                audioSegmentOut.SegmentOffsetInFrames = audioSegmentIn.SegmentOffsetInFrames + insertLengthInFrames;
            }

            // Splits only the first segment that contains the insert point. For a segment covering
            // 0–4096 with the insert point at 1000, part1 is 1000 frames, part2 is the insert
            // length and part3 is 3096.
            if (!m_signalInserted && ((segmentIn_StartInFrames <= insertOffsetInFrames) && (segmentIn_EndInFrames >= insertOffsetInFrames)))
            {
                m_signalInserted = true;

                // Frames of this segment that come before the insert point, counted from the
                // segment's start.
                UInt32 segment_out_part1_frames = insertOffsetInFrames - segmentIn_StartInFrames;

                //check we don't go past the end of the memory: should never happen
                if (segment_out_part1_frames > audioOut_FramesLength)
                {
                    segment_out_part1_frames = audioOut_FramesLength;
                }

                UInt32 segment_out_part2_frames = insertLengthInFrames;
                // Frames of this segment from the insert point on; it is 0 when the point is at
                // the segment's end, as with End.
                UInt32 segment_out_part3_frames = audioSegmentIn.SegmentFrames - segment_out_part1_frames;

                // Only this branch can make a segment longer than its input. When the current
                // buffer cannot hold all three parts, it is replaced with a new one of exactly
                // that size, and the capacity is updated to match.
                if ((segment_out_part1_frames + segment_out_part2_frames + segment_out_part3_frames) > audioOut_FramesLength)
                {
                    ((AudioFile)audioSegmentOut).Data = new float[(segment_out_part1_frames + segment_out_part2_frames + segment_out_part3_frames) * ((AudioFile)audioSegmentOut).Channels];
                    audioOut_FramesLength = segment_out_part1_frames + segment_out_part2_frames + segment_out_part3_frames;
                }

                audioSegmentOut.SegmentFrames = segment_out_part1_frames + segment_out_part2_frames + segment_out_part3_frames;
                // Progress counts one operation for each frame written across all three parts.
                progressTracker.NumOperations = segment_out_part1_frames + segment_out_part2_frames + segment_out_part3_frames;

                for (UInt32 i = 0; i < segment_out_part1_frames; ++i)
                {
                    for (UInt32 c = 0; c < ((AudioFile)audioSegmentIn).Channels; ++c)
                    {
                        ((AudioFile)audioSegmentOut).Data[i * ((AudioFile)audioSegmentIn).Channels + c] = ((AudioFile)audioSegmentIn).Data[i * ((AudioFile)audioSegmentIn).Channels + c];
                    }

                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled == true)
                    {
                        break;
                    }
                }

                // A cancel in one part skips the parts after it.
                if (!wasCancelled)
                {
                    if ((this.SignalType == TypeSignal.SoundFile) ||
                        (this.SignalType == TypeSignal.RandomSoundFile))
                    {
                        for (UInt32 i = 0; i < segment_out_part2_frames; ++i)
                        {
                            for (UInt32 c = 0; c < ((AudioFile)audioSegmentIn).Channels; ++c)
                            {
                                // Output channels beyond the inserted file's channel count get
                                // zeros. Extra channels in the inserted file are dropped, because
                                // c only runs up to the input's channel count.
                                if (c > (m_audioFileToInsert.Channels - 1))
                                {
                                    ((AudioFile)audioSegmentOut).Data[(segment_out_part1_frames + i) * ((AudioFile)audioSegmentIn).Channels + c] = 0;
                                }
                                else
                                {
                                    ((AudioFile)audioSegmentOut).Data[(segment_out_part1_frames + i) * ((AudioFile)audioSegmentIn).Channels + c] = m_audioFileToInsert.Data[i * m_audioFileToInsert.Channels + c];
                                }
                            }

                            // The inserted file's data is interleaved by its own channel count,
                            // which is why it is read at i times its channels plus c.
                            progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                            if (wasCancelled == true)
                            {
                                break;
                            }
                        }
                    }
                    else if (this.SignalType == TypeSignal.Silence)
                    {
                        for (UInt32 i = 0; i < segment_out_part2_frames; ++i)
                        {
                            for (UInt32 c = 0; c < ((AudioFile)audioSegmentIn).Channels; ++c)
                            {
                                ((AudioFile)audioSegmentOut).Data[(segment_out_part1_frames + i) * ((AudioFile)audioSegmentIn).Channels + c] = 0;
                            }

                            progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                            if (wasCancelled == true)
                            {
                                break;
                            }
                        }
                    }

                    if (!wasCancelled)
                    {
                        for (UInt32 i = 0; i < segment_out_part3_frames; ++i)
                        {
                            for (UInt32 c = 0; c < ((AudioFile)audioSegmentIn).Channels; ++c)
                            {
                                ((AudioFile)audioSegmentOut).Data[(segment_out_part1_frames + segment_out_part2_frames + i) * ((AudioFile)audioSegmentIn).Channels + c] = ((AudioFile)audioSegmentIn).Data[(segment_out_part1_frames + i) * ((AudioFile)audioSegmentIn).Channels + c];
                            }

                            progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                            if (wasCancelled == true)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Copy-only path: the segment length is the smaller of the input segment's length
                // and the output's current SegmentFrames.
                UInt32 segmentLength = audioSegmentIn.SegmentFrames;

                if (segmentLength > audioSegmentOut.SegmentFrames)
                {
                    segmentLength = audioSegmentOut.SegmentFrames;
                }

                //just copy the segment
                for (int i = 0; i < segmentLength; ++i)
                {
                    // Both buffers are indexed from 0 with no offset, so each holds just this
                    // segment's frames.
                    for (int c = 0; c < ((AudioFile)audioSegmentIn).Channels; ++c)
                    {
                        ((AudioFile)audioSegmentOut).Data[i * ((AudioFile)audioSegmentIn).Channels + c] = ((AudioFile)audioSegmentIn).Data[i * ((AudioFile)audioSegmentIn).Channels + c];
                    }

                    progressTracker.IncrementAndFire(progressUpdate, out wasCancelled);
                    if (wasCancelled == true)
                    {
                        break;
                    }
                }

                audioSegmentOut.SegmentFrames = segmentLength;
            }
            // Completion is reported whether or not the work was cancelled.
            progressTracker.CompleteAndFire(progressUpdate);
        }

        public void Terminate()
        {
            //nothing to terminate
        }

        public bool RequiresPerFileAnalysis
        {
            get { return false; }
        }

        /// <summary>
        /// Nothing is analysed per file, so this only clears wasCancelled.
        /// </summary>
        public void AnalyzeFile(AudioFile audioFileIn, AudioFile audioFileWork, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            //this plugin requires no per file analysis
        }

        #endregion

        public ProcessingPlugInInfo Info
        {
            get { return m_pluginInfo; }
        }
    }
}
