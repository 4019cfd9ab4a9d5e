using System;
using AudioBotPlugIns;

namespace AudioBot
{
    /// <summary>
    /// Processing plugin that normalizes audio files to a given level
    /// </summary>
    [AudioBotPluginAttribute(PlugInType.ProcessingPlugIn)]
    public class Normalize : IProcessingPlugIn
    {
        /// <summary>
        /// Get the name of the plugin
        /// </summary>
        public string Name { get { return "Normalize"; } }
        /// <summary>
        /// Get the description of the plugin
        /// </summary>
        public string Description { get { return "Normalizes the sounds to a given level."; } }
        /// <summary>
        /// Get the author(s) of the plugin
        /// </summary>
        public string Author { get { return "Cylerel"; } }
        /// <summary>
        /// Get the GUID unique identifer of the plugin
        /// </summary>
        public Guid GUID { get { return new Guid("E8392A84-6211-4ff0-85D1-09451840CAAB"); } }
        /// <summary>
        /// Get the version of the plugin
        /// </summary>
        public Version Version { get { return new Version(1, 0, 0, 0); } }
        /// <summary>
        /// Get the type of plugin
        /// </summary>
        public PlugInType Type { get { return PlugInType.ProcessingPlugIn; } }
        /// <summary>
        /// Returns whether the plugin provides an editor/UI
        /// </summary>
        public bool HasEditor { get { return false; } }
        /// <summary>
        /// Edit the parameters of the plugin
        /// </summary>
        /// <returns>True if the parameters changed</returns>
        public bool EditParameters() { return false; }

        /// <summary>
        /// Returns whether a plugin requires analysis on a per file basis
        /// </summary>
        public bool RequiresPerFileAnalysis { get { return true; } }

        /// <summary>
        /// Peforms analysis on a single file. It is guaranteed that this is never called from multiple threads and each
        /// file supplied by this call will always be the same file supplied to the subsequent Process call
        /// </summary>
        /// <param name="audioFileIn">The input audio file</param>
        /// <param name="audioFileWork">The work audio file</param>
        /// <param name="progressUpdate">The progress report callback</param>
        /// <param name="wasCancelled">Set this to true if the user cancels the processing</param>
        public void AnalyzeFile(AudioFile audioFileIn, AudioFile audioFileWork, Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            // The analysis result is kept for the next Process call, which depends on the in, work
            // and out files being the same file, as the documentation above promises.
            m_levelMaxAbs = ProcessorsTemp.NormalizeAnalyze(audioFileIn.Data, audioFileWork.Data, audioFileIn.Frames, audioFileIn.Channels, audioFileIn.SampleRate, m_normalizationMode, progressUpdate, out wasCancelled);
            m_hasAnalyzed = true;
        }

        /// <summary>
        /// Renders the sources audio data to the destination audio data
        /// The sample rates and channels of both sources and destination are the same
        /// AnalyzeFile is always called before each call to Process
        /// The Process method must copy the correct portion of the source data to the target based on the 
        /// SegmentOffsetInFrames and SegmentFrames fields of the audioSegmentIn parameter. SegmentFrames may be zero.
        /// </summary>
        /// <param name="audioSegmentIn">The input audio segment</param>
        /// <param name="audioSegmentOut">The output audio segment</param>
        /// <param name="progressUpdate">The progress report callback</param>
        /// <param name="wasCancelled">Set this to true if the user cancels the processing</param>
        public void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
            // Process cannot run without AnalyzeFile first. Init clears this flag, so each run has
            // to analyze again.
            if (!m_hasAnalyzed)
            {
                throw (new Exception("Normalize.Process - cannot process until the audio data has been analyzed"));
            }
            float[] data = audioSegmentOut.Data;
            // The level is set in dB and converted to a linear gain here. For example, 0 dB gives
            // 1.0 and about -6 dB gives 0.5. The number of frames written is the returned value.
            audioSegmentOut.SegmentFrames = ProcessorsTemp.Normalize(audioSegmentIn.Data, audioSegmentIn.SegmentFrames, audioSegmentIn.Channels, ref data, m_normalizationMode, cylerel.Converter.DBToLinear(m_level), m_levelMaxAbs, progressUpdate, out wasCancelled);
            // The buffer is passed by ref, so the callee can replace the array, and the segment
            // has to take whichever array comes back.
            audioSegmentOut.Data = data;
            // The output keeps the input offset so that its segment lines up with the source
            // position.
            audioSegmentOut.SegmentOffsetInFrames = audioSegmentIn.SegmentOffsetInFrames;
        }

        /// <summary>
        /// The default is 0 dB and the range is -96 to +6 dB.
        /// </summary>
        [PlugInNumberParameter("Level", "Level to which the sound will be normalized.", "dB", 0f, -96f, 6f, false)]
        public float Level { get { return m_level; } set { m_level = value; } }
        /// <summary>
        /// The order of the option labels has to follow the order of the NormalizationMode enum
        /// values, with index 0 as the default.
        /// </summary>
        [PlugInEnumParameter("Normalization Mode", "Normalization mode to use.", "", 0, new string[] 
			{"Peak Sample Linked", "Peak Sample Unlinked", "LUFS (Integrated)", "dBTP (True Peak)"})]
        public ProcessorsTemp.NormalizationMode ChannelsMode { get { return m_normalizationMode; } set { m_normalizationMode = value; } }

        /// <summary>
        /// Initializes the plugin - this is always called before the Process method
        /// Guaranteed to be called from a single thread
        /// </summary>
        /// <param name="logger"></param>
        public void Init(Logger logger)
        {
            // The per-file state is reset so that an earlier run's analysis is never reused.
            m_hasAnalyzed = false;
            m_levelMaxAbs = null;
        }
        /// <summary>
        /// Terminates and releases the plugin - this is always called after the Process method
        /// Guaranteed to be called from a single thread
        /// </summary>
        public void Terminate()
        {

        }

        ProcessingPlugInInfo m_pluginInfo = new ProcessingPlugInInfo();
        /// <summary>
        /// Returns additional information about the plugin
        /// </summary>
        public ProcessingPlugInInfo Info { get { return m_pluginInfo; } }

        private bool m_hasAnalyzed;
        private float[] m_levelMaxAbs;
        private float m_level;
        private ProcessorsTemp.NormalizationMode m_normalizationMode;
    }
}
