/*
 * Shortens audio in one of two ways, chosen by the cropping mode: it drops a fixed number of
 * seconds from the start and the end, or it caps the total duration. The four public properties
 * carry attributes that the plug-in host reads to show and set the parameters. Process turns the
 * second-based settings into frames to work out the output file's total frame count. It then hands
 * the segment's samples and the same settings to ProcessorsTemp.Crop, which fills the output
 * buffer and returns how many frames it wrote. Init, Terminate and AnalyzeFile do no work, so
 * Process depends only on the property values set beforehand.
 */
using System;
using System.Diagnostics;

using AudioBotPlugIns;

using cylerel.DSP;
using CroppingMode = AudioBot.ProcessorsTemp.CroppingMode;

namespace AudioBot
{
    [AudioBotPluginAttribute(PlugInType.Processing)]
    public class Crop : IProcessingPlugIn
    {
        ProcessingPlugInInfo m_pluginInfo = new ProcessingPlugInInfo();

        /// <summary>
        /// This field has no initializer, so it holds the enum's zero value until the host sets
        /// CroppingMode.
        /// </summary>
        CroppingMode m_croppingMode;

        /// <summary>
        /// Seconds to drop from the start and from the end in RemoveFixedAmounts mode; by default
        /// nothing is removed.
        /// </summary>
        float m_cropLeft = 0.0f;
        float m_cropRight = 0.0f;
        /// <summary>
        /// Cap in seconds used only by EnsureMaxDuration mode.
        /// </summary>
        float m_maxDuration = 10.0f;

        [PlugInNumberParameter("Crop left", "Duration of signal to remove from the begining. Used when the mode is set to RemoveFixedAmounts.", "s", 0.0f, 0.0f, 100000.0f)]
        public float CropLeft
        {
            get { return m_cropLeft; }
            set { m_cropLeft = value; }
        }

        [PlugInNumberParameter("Crop right", "Duration of signal to remove from the end. Used when the mode is set to RemoveFixedAmounts.", "s", 0.0f, 0.0f, 100000.0f)]
        public float CropRight
        {
            get { return m_cropRight; }
            set { m_cropRight = value; }
        }

        [PlugInNumberParameter("Maximum duration", "Duration to which the signal must be truncated. Used when the mode is set to EnsureGivenDuration.", "s", 0.0f, 0.0f, 100000.0f)]
        public float MaxDuration
        {
            get { return m_maxDuration; }
            set { m_maxDuration = value; }
        }

        /// <summary>
        /// The default is stored as the enum value cast to short, and the name list gives the two
        /// selectable modes in this order.
        /// </summary>
        [PlugInEnumParameter("Cropping mode", "Cropping mode, can be RemoveFixedAmounts or EnsureMaxDuration.", "", (short)CroppingMode.RemoveFixedAmounts, new string[] { "RemoveFixedAmounts", "EnsureMaxDuration" })]
        public CroppingMode CroppingMode
        {
            get { return m_croppingMode; }
            set { m_croppingMode = value; }
        }

        #region IPlugIn implementation

        public string Name
        {
            get { return "Crop"; }
        }

        public string Description
        {
            get { return "Crop a sound by removing a fixed amount of data or by ensuring it has a given duration"; }
        }

        public string Author
        {
            get { return "Contoso"; }
        }

        public Guid GUID
        {
            get { return new Guid("067EA44E-951C-461c-9E4F-8DC1D07C95CA"); }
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
        /// Sets the output's whole-file frame count from the mode, then lets ProcessorsTemp.Crop
        /// write the segment. out_data and out_offset are passed by ref so the helper may replace
        /// the buffer and set the offset, and both are written back onto the output segment
        /// afterwards.
        /// </summary>
        public void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;

            float[] out_data = audioSegmentOut.Data;
            UInt32 out_offset = 0;

            //map the parameters
            if (CroppingMode == CroppingMode.RemoveFixedAmounts)
            {
                // Seconds become frames by truncation: 1.5 s at 44100 Hz gives 66150 frames.
                UInt32 cropLeftInFrames = (UInt32)(CropLeft * audioSegmentIn.SampleRate);
                UInt32 cropRightInFrames = (UInt32)(CropRight * audioSegmentIn.SampleRate);

                // If the two crops together reach or exceed the file length, the result is 0
                // frames rather than a wrapped unsigned value. For example, 100000 frames with
                // 60000 + 50000 cropped gives 0.
                if (audioSegmentIn.Frames > (cropLeftInFrames + cropRightInFrames))
                {
                    audioSegmentOut.Frames = audioSegmentIn.Frames - (cropLeftInFrames + cropRightInFrames);
                }
                else
                {
                    audioSegmentOut.Frames = 0;
                }
            }
            else if (CroppingMode == CroppingMode.EnsureMaxDuration)
            {
                // Compares the duration in seconds. For example, 600000 frames at 48000 Hz is 12.5
                // s, which is over the default 10 s cap, so Frames becomes 480000.
                if (((float)audioSegmentIn.Frames / (float)audioSegmentIn.SampleRate) > MaxDuration)
                {
                    audioSegmentOut.Frames = (UInt32)(MaxDuration * audioSegmentIn.SampleRate);
                }
                else
                {
                    audioSegmentOut.Frames = audioSegmentIn.Frames;
                }
            }

            // The helper gets the segment's position and length within the file, the file's total
            // frames and the raw second-based settings. Its return value becomes the output
            // segment's frame count, and wasCancelled comes straight from it.
            audioSegmentOut.SegmentFrames = ProcessorsTemp.Crop(audioSegmentIn.Data, audioSegmentIn.SegmentOffsetInFrames, audioSegmentIn.SegmentFrames, audioSegmentIn.Channels, audioSegmentIn.SampleRate, audioSegmentIn.Frames,
                                                                ref out_data, ref out_offset, 
                                                                CroppingMode, CropLeft, CropRight, MaxDuration,
                                                                progressUpdate, out wasCancelled);

            ((AudioFile)audioSegmentOut).Data = out_data;
            // out_offset starts at 0 and keeps whatever value the helper gave it.
            audioSegmentOut.SegmentOffsetInFrames = out_offset;
        }

        public void Init(Logger logger)
        {
            //nothing to init
        }

        public void Terminate()
        {
            //nothing to terminate
        }

        public bool RequiresPerFileAnalysis
        {
            get { return false; }
        }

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
