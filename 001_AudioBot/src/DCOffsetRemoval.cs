/*
 * Removes a DC offset from audio in two phases that share state in this instance. AnalyzeFile
 * passes the whole file to ProcessorsTemp.RemoveDcOffsetAnalyze, which fills the means and
 * adjustments arrays, and then sets a flag. Process sends each segment with those arrays to
 * ProcessorsTemp.RemoveDcOffset, writing into the output segment. Init clears all three fields, so
 * AnalyzeFile must run after Init and before any Process call.
 */
using System;

using AudioBotPlugIns;

namespace AudioBot
{
    [AudioBotPluginAttribute(PlugInType.Processor)]
    public class DCOffsetRemoval : IProcessingPlugIn
    {
        #region Meta methods & properties

        private ProcessingPlugInInfo m_pluginInfo = new ProcessingPlugInInfo();

        public ProcessingPlugInInfo Info
        {
            get
            {
                return m_pluginInfo;
            }
        }

        public String Name
        {
            get
            {
                return "DC Offset Removal";
            }
        }

        public String Description
        {
            get
            {
                return "Removes any DC offset present in the sound.";
            }
        }

        public String Author
        {
            get
            {
                return "Example Audio Labs";
            }
        }

        public Guid GUID
        {
            get
            {
                // PlugInManager finds plug-ins and checks chain items by comparing this GUID, so
                // it must stay fixed and must not match any other plug-in's GUID.
                return new Guid("C7C526A2-D32A-4da4-80E9-CBDC8AE199F7");
            }
        }

        public Version Version
        {
            get
            {
                return new Version(1, 0, 0, 0);
            }
        }

        public PlugInType Type
        {
            get
            {
                return PlugInType.Processor;
            }
        }

        public Boolean HasEditor
        {
            get
            {
                return false;
            }
        }

        public Boolean EditParameters()
        {
            return false;
        }

        #endregion


        #region Interaction methods

        /// <summary>
        /// Processes the sound.
        /// </summary>
        public void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, Progress progressUpdate, out Boolean wasCancelled)
        {
            wasCancelled = false;
            // Without this check, RemoveDcOffset would get the null arrays that Init leaves
            // behind.
            if (!m_hasAnalyzed)
            {
                throw new Exception("DCOffsetRemoval.Process - cannot process until the audio data has been analyzed");
            }

            // Setup an array for the export
            float[] dataOut = audioSegmentOut.Data;

            // This is the main routine that actually interacts with the sound to modify it.
            audioSegmentOut.SegmentFrames = ProcessorsTemp.RemoveDcOffset(audioSegmentIn.Data, audioSegmentIn.SegmentFrames, audioSegmentIn.Channels,
                ref dataOut, m_means, m_adjustments, progressUpdate, out wasCancelled);

            // Assign the output array.
            audioSegmentOut.Data = dataOut;

            // The output covers the same frames as the input, so the start offset is copied
            // unchanged.
            audioSegmentOut.SegmentOffsetInFrames = audioSegmentIn.SegmentOffsetInFrames;

        }

        /// <summary>
        /// Initialize the plugIn
        /// </summary>
        /// <param name="logger">Interacts with the message log system.</param>
        public void Init(Logger logger)
        {
            // Dropping the previous file's results forces a fresh AnalyzeFile, so one file's
            // values are never applied to another.
            m_hasAnalyzed = false;
            m_means = null;
            m_adjustments = null;
        }

        /// <summary>
        /// Terminate the plugIn.
        /// </summary>
        public void Terminate()
        {
        }

        #endregion


        #region File analysis methods.

        private Boolean m_hasAnalyzed = false;

        /// <summary>
        /// Filled only by AnalyzeFile and read only by Process, which passes both arrays through
        /// unchanged.
        /// </summary>
        private float[] m_means = null;
        private float[] m_adjustments = null;

        public Boolean RequiresPerFileAnalysis
        {
            get
            {
                // Returning true reports that this plug-in needs AnalyzeFile before it can
                // process.
                return true;
            }
        }

        public void AnalyzeFile(AudioFile audioFileIn, AudioFile audioFileWork, Progress progressUpdate, out Boolean wasCancelled)
        {
            wasCancelled = false;
            // The analysis takes the whole file's Data and Frames, not a segment, so every later
            // segment uses the same file-wide values.
            ProcessorsTemp.RemoveDcOffsetAnalyze(audioFileIn.Data, audioFileIn.Frames, audioFileIn.Channels, out m_means, out m_adjustments, progressUpdate, out wasCancelled);
            m_hasAnalyzed = true;
        }

        #endregion

    }
}
