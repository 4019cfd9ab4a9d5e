/*
 * Removes quiet stretches from audio. A dB threshold, a minimum quiet length and an RMS window
 * length control what counts as quiet. Process hands the work to ProcessorsTemp.RemoveQuietParts,
 * which writes the kept frames into the output buffer and returns how many there are. Process then
 * lowers the whole-file frame count by the number of frames dropped from the segment. The plug-in
 * asks the host for a per-file analysis pass, but AnalyzeFile only reports completion.
 */
using System;
using System.Diagnostics;

using AudioBotPlugIns;

using cylerel.DSP;

namespace AudioBot
{
    [AudioBotPluginAttribute(PlugInType.Processing)]
    public class RemoveSilence : IProcessingPlugIn
    {
        ProcessingPlugInInfo m_pluginInfo = new ProcessingPlugInInfo();

        /// <summary>
        /// The defaults match the attribute defaults: 0.1 s minimum length, −32 dB threshold and a
        /// 0.01 s window.
        /// </summary>
        float m_minDuration = 0.1f;
        float m_threshold = -32.0f;
        float m_resolution = 0.01f;

        [PlugInNumberParameter("Mimimum duration", "The quiet part must be at least that long to be removed.", "s", 0.1f, 0.0f, 100000.0f)]
        public float MinDuration
        {
            get { return m_minDuration; }
            set { m_minDuration = value; }
        }

        /// <summary>
        /// The threshold range runs from −96 dB to 0 dB.
        /// </summary>
        [PlugInNumberParameter("Threshold", "The threshold is the level in dB under which the signal is considered as quiet.", "dB", -32.0f, -96.0f, 0.0f)]
        public float Threshold
        {
            get { return m_threshold; }
            set { m_threshold = value; }
        }

        [PlugInNumberParameter("Resolution", "This is the duration in seconds of the analysis window on which the RMS is calculated.", "s", 0.01f, 0.001f, 10.0f)]
        public float Resolution
        {
            get { return m_resolution; }
            set { m_resolution = value; }
        }

        #region IPlugIn implementation

        public string Name
        {
            get { return "RemoveSilence"; }
        }

        public string Description
        {
            get { return "Remove silence or quiet parts of a sound, before, after or everywhere."; }
        }

        public string Author
        {
            get { return "Contoso"; }
        }

        public Guid GUID
        {
            get { return new Guid("6981AD74-594F-447c-B88D-4D6B4B549D54"); }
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

        public void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;

            float[] out_data = audioSegmentOut.Data;
            UInt32 out_offset = 0;

            // The sample rate is passed as a float, and the segment's offset is not passed. The
            // helper may replace out_data through the ref, and its return value becomes the output
            // segment's length.
            audioSegmentOut.SegmentFrames = ProcessorsTemp.RemoveQuietParts(audioSegmentIn.Data, audioSegmentIn.SegmentFrames, audioSegmentIn.Channels, (float)audioSegmentIn.SampleRate, audioSegmentIn.Frames,
                                                                            ref out_data,
                                                                            this.Threshold, this.MinDuration, this.Resolution,
                                                                            progressUpdate, out wasCancelled);

            ((AudioFile)audioSegmentOut).Data = out_data;
            // out_offset is not passed to the helper, so the output segment always starts at 0.
            audioSegmentOut.SegmentOffsetInFrames = out_offset;

            // For example, a 4096-frame segment cut down to 3000 frames lowers the file total by
            // 1096. A result that is not shorter leaves Frames unchanged.
            if (audioSegmentOut.SegmentFrames < audioSegmentIn.SegmentFrames)
            {
                ((AudioFile)audioSegmentOut).Frames -= (audioSegmentIn.SegmentFrames - audioSegmentOut.SegmentFrames);
            }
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
            get { return true; }
        }

        /// <summary>
        /// Does no analysis; it only reports completion through a new tracker.
        /// </summary>
        public void AnalyzeFile(AudioFile audioFileIn, AudioFile audioFileWork, AudioBotPlugIns.Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;

            ProgressTracker progressTracker = new ProgressTracker();

            progressTracker.CompleteAndFire(progressUpdate);
        }

        #endregion

        public ProcessingPlugInInfo Info
        {
            get { return m_pluginInfo; }
        }
    }
}
