using System;
namespace cylerel.Components.Logger
{
    //***********************************************************************************
    /// <summary>
    /// An entry into a task class.
    /// </summary>
    internal class TaskEntry
    {
        #region Properties
        //***********************************************************************************
        /// <summary>
        /// The time that the entry was created in time
        /// </summary>
        private DateTime m_timeStamp = DateTime.Now;
        /// <summary>
        /// The field defaults never last, because the only constructor overwrites all three fields.
        /// </summary>
        public DateTime TimeStamp{get{return m_timeStamp;} set{m_timeStamp = value;}}

        //***********************************************************************************
        /// <summary>
        /// The text entry into this task member
        /// </summary>
        private string m_text = "";
        public string Text {get{return m_text;} set{m_text = value;}}

        //***********************************************************************************
        /// <summary>
        /// The priority of this individual task entry
        /// </summary>
        private int m_priority = Logger.PriorityNone;
        /// <summary>
        /// A value of PriorityNone means no priority was given. Any other value is compared against
        /// the logger's threshold.
        /// </summary>
        public int Priority {get{return m_priority;} set{m_priority = value;}}
        #endregion

        #region Members
        //***********************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="timeStamp">Timestamp to use</param>
        /// <param name="text">The text of this entry</param>
        /// <param name="priority">The priority of this entry</param>
        public TaskEntry(DateTime timeStamp, string text, int priority)
        {
            // TaskWriteEntry passes DateTime.Now, so this is the moment of the write, not the
            // task's start or end.
            m_timeStamp = timeStamp;
            m_text = text;
            m_priority = priority;
        }
        #endregion
    }
}
