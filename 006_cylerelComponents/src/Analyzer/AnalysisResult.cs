using System.Collections.Generic;
namespace cylerel.Components.Analyzer
{
    //***********************************************************************************
    /// <summary>
    /// Denotes the results of a total analysis bin and the set of frames that have been processed for it.
    /// </summary>
    /// <remarks>
    /// This object holds the frame analyses done on a bin level set of files. A bin level processing iterates over
    /// a set of files that are an analysis level higher than a frame, and holds both the Analysis object created on
    /// that level alongside a set of FrameResults processed out of all the data the bin level iteration created.
    /// FrameResults are output from the analyzer and processed in the plug-in chain if one was set by an input transform.
    /// These results are detected peaks, variances, or any other statistical method that correlates a bin level data set
    /// with external numbers, true or estimates. Only one instance of an AnalysisResult will be created for a given input/analysis
    /// set. The analyzer object will maintain these classes, as well as the AnalysisFrameResult objects that the
    /// set of InputInstances generates while iterating over the files.
    /// </remarks>
    public class AnalysisResult
    {
        #region Members
        /// <summary>
        /// These start as null. Only the constructor sets both.
        /// </summary>
        private Analysis m_analysis = null;
        private List<AnalysisFrameResult> m_results = null;
        #endregion

        #region Properties
        //***********************************************************************************
        /// <summary>
        /// The analysis object that was used to generate the original data set. This will be a bin level or any
        /// higher level analysis instance, such as a subdirectory, a directory, a device, a full set,
        /// or any combination of the above.
        /// </summary>
        public Analysis Analysis {get{return m_analysis;} set{m_analysis = value;}}

        //***********************************************************************************
        /// <summary>
        /// The set of output FrameResults that represent total processing of this dataset. Utilize these to track
        /// correlation levels between bin analysis and external event detection or variance.
        /// </summary>
        public List<AnalysisFrameResult> Results {get{return m_results;} set{m_results = value;}}
        #endregion

        #region Methods
        //***********************************************************************************
        /// <summary>
        /// Construct with an analysis object.
        /// </summary>
        /// <param name="analysis">The analysis object to use for this bin-level total results.</param>
        public AnalysisResult(ref Analysis analysis)
        {
            // The ref argument is only read, never reassigned, so the caller's variable is
            // unchanged. It still forces callers to pass an assignable variable rather than an
            // expression.
            m_analysis = analysis;
            // Results is an empty list after construction, but the setter can replace it,
            // including with null.
            m_results = new List<AnalysisFrameResult>();
        }
        #endregion
    }
}
