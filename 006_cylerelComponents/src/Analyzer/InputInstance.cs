namespace cylerel.Components.Analyzer
{
    //***********************************************************************************
    /// <summary>
    /// An instance of an input source with its own set of input parameters
    /// </summary>
    public class InputInstance
    {
        #region Private
        //***********************************************************************************
        /// <summary>
        /// The input parameter object
        /// </summary>
        private InputParameters m_inputParameters;

        //***********************************************************************************
        /// <summary>
        /// Denotes whether this instance is finished
        /// </summary>
        private bool m_bFinished;

        //***********************************************************************************
        /// <summary>
        /// The data offset to start to process for the next frame
        /// </summary>
        private uint m_dataOffset;
        #endregion

        #region Members
        //***********************************************************************************
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="inputParameters">Parameters to set in this instance</param>
        public InputInstance(InputParameters inputParameters)
        {
            m_inputParameters = inputParameters;
            // Every instance starts at offset 0 and unfinished. Nothing here advances them, so the
            // caller moves DataOffset and sets Finished. Being a uint, the byte offset cannot pass
            // 4294967295.
            m_dataOffset = 0;
            m_bFinished = false;
        }
        #endregion

        #region Methods
        //***********************************************************************************
        /// <summary>
        /// Return the input parameters
        /// </summary>
        public InputParameters InputParameters{get{return m_inputParameters;} set{m_inputParameters = value;}}

        //***********************************************************************************
        /// <summary>
        /// Denotes whether or not the input instance is finished with its total input limit.
        /// </summary>
        public bool Finished {get{return m_bFinished;} set{m_bFinished = value;}}

        //***********************************************************************************
        /// <summary>
        /// The offset, in bytes, that the next frame will start conversion on, in the input data
        /// </summary>
        public uint DataOffset {get{return m_dataOffset;} set{m_dataOffset = value;}}
        #endregion
    }
}
