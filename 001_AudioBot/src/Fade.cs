using System;

using AudioBotPlugIns;

namespace AudioBot
{
    [AudioBotPluginAttribute(PlugInType.Processor)]
    public class Fade : IProcessingPlugIn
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
                return "Fade in/out";
            }
        }

        public String Description
        {
            get
            {
                return "Apply a fade-in and/or fade-out to the sound.";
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
                return new Guid("32CFB173-8A1B-4dd6-BCBA-0DA2911A5B21");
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


        #region Private variables for properties

        /// <summary>
        /// The 0.1 second defaults match the default value in each parameter attribute. Keep the
        /// two in step.
        /// </summary>
        private float m_durationIn = 0.1f;
        private float m_durationOut = 0.1f;
        /// <summary>
        /// Before any setter runs these hold the enum's zero value. The attributes name Linear as
        /// the default.
        /// </summary>
        private ProcessorsTemp.LevelCurve m_curveIn;
        private ProcessorsTemp.LevelCurve m_curveOut;

        #endregion


        #region Properties

        /// <summary>
        /// Seconds, from 0 to 100000, not integer, so ReadParameters restores them as float.
        /// </summary>
        [PlugInNumberParameter("Fade in duration", "Duration of the fade in", "s", 0.1f, 0, 100000, false)]
        public float DurationIn
        {
            get { return m_durationIn; }
            set { m_durationIn = value; }
        }

        [PlugInNumberParameter("Fade out duration", "Duration of the fade out", "s", 0.1f, 0, 100000, false)]
        public float DurationOut
        {
            get { return m_durationOut; }
            set { m_durationOut = value; }
        }

        /// <summary>
        /// The display names follow the enum's declaration order. Reordering either one breaks the
        /// match with LevelCurve values.
        /// </summary>
        [PlugInEnumParameter("Fade in curve", "Level curve to use to do the fade in.", "",
            (short)ProcessorsTemp.LevelCurve.Linear, new String[] { "Linear", "Exponential", "Inverse Exponential", "HalfSine" })]
        public ProcessorsTemp.LevelCurve FadeInCurve
        {
            get { return m_curveIn; }
            set { m_curveIn = value; }
        }

        [PlugInEnumParameter("Fade out curve", "Level curve to use to do the fade out.", "",
            (short)ProcessorsTemp.LevelCurve.Linear, new String[] { "Linear", "Exponential", "Inverse Exponential", "HalfSine" })]
        public ProcessorsTemp.LevelCurve FadeOutCurve
        {
            get { return m_curveOut; }
            set { m_curveOut = value; }
        }

        #endregion


        #region Interaction methods

        /// <summary>
        /// Fades the sound.
        /// </summary>
        public void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, Progress progressUpdate, out Boolean wasCancelled)
        {
            wasCancelled = false;

            // Setup an array for the export
            float[] dataOut = audioSegmentOut.Data;

            // ProcessorsTemp.Fade sets this, and it may end up below the input offset.
            UInt32 newStartSegmentOut = 0;

            // Note: the Fade function can fade in and out separately
            // while the plugIn has a simple in/out fade setup. The intent is 
            // for someone to assume that when they apply this
            // to an audio file that they want both a fade in and a fade out.
            // So, the plugIn will always run the fade process in both directions.
            audioSegmentOut.SegmentFrames = ProcessorsTemp.Fade(audioSegmentIn.Data, audioSegmentIn.SegmentOffsetInFrames, audioSegmentIn.SegmentFrames,
                    audioSegmentIn.Channels, audioSegmentIn.SampleRate, audioSegmentIn.Frames, ref dataOut, ref newStartSegmentOut,
                    DurationIn, DurationOut, FadeInCurve, FadeOutCurve, progressUpdate, out wasCancelled);

            // Assign the output array.
            audioSegmentOut.Data = dataOut;

            // This subtlety is that the fade operation may have "expanded" our 
            // working range backwards, so we might need our starting point to have "expanded"
            // as well.
            audioSegmentOut.SegmentOffsetInFrames = newStartSegmentOut;
        }

        /// <summary>
        /// Initialize the plugIn
        /// </summary>
        /// <param name="logger">Interacts with the message log system.</param>
        public void Init(Logger logger)
        {
        }

        /// <summary>
        /// Terminate the plugIn.
        /// </summary>
        public void Terminate()
        {
        }

        #endregion


        #region File analysis methods.

        public Boolean RequiresPerFileAnalysis
        {
            get
            {
                return false;
            }
        }

        public void AnalyzeFile(AudioFile audioFileIn, AudioFile audioFileWork, Progress progressUpdate, out Boolean wasCancelled)
        {
            wasCancelled = false;
        }

        #endregion

    }
}
