using System;
using System.Collections.Generic;
using System.Linq;


namespace cylerel.Components.Logger
{
    /// <summary>
    /// Support class for the logger, similar to LoggerEntry
    /// </summary>
    class Task
    {
        /// <summary>
        /// Id of the task, Guid
        /// </summary>
        public Guid Id { get { return m_id; } set { m_id = value; } }
        /// <summary>
        /// Task name
        /// </summary>
        public string Name { get { return m_name; } set { m_name = value; } }
        /// <summary>
        /// Task entries
        /// </summary>
        public List<TaskEntry> Entries { get { return m_entries; } set { m_entries = value; } }
        /// <summary>
        /// Task result (success / No Success)
        /// </summary>
        public string Result { get { return m_result; } set { m_result = value; } }
        /// <summary>
        /// Task Start time log entry
        /// </summary>
        public DateTime TimeStampStart { get { return m_timeStampStart; } set { m_timeStampStart = value; } }
        /// <summary>
        /// Task end time log entry
        /// </summary>
        public DateTime TimeStampEnd { get { return m_timeStampEnd; } set { m_timeStampEnd = value; } }
        /// <summary>
        /// Priority of the task
        /// </summary>
        public int Priority { get { return m_priority; } set { m_priority = value; } }
        /// <summary>
        /// Task header
        /// </summary>
        public string Header { get { return m_header; } set { m_header = value; } }
        /// <summary>
        /// Task footer
        /// </summary>
        public string Footer { get { return m_footer; } set { m_footer = value; } }

        /// <summary>
        /// Task Id
        /// </summary>
        private Guid m_id = Guid.Empty;
        /// <summary>
        /// Task name
        /// </summary>
        private string m_name = "";
        /// <summary>
        /// Task log entries
        /// </summary>
        private List<TaskEntry> m_entries = new List<TaskEntry>();
        /// <summary>
        /// Task result
        /// </summary>
        private string m_result = "";
        /// <summary>
        /// Task log entry start time
        /// </summary>
        private DateTime m_timeStampStart = DateTime.Now;
        /// <summary>
        /// Task log entry start end
        /// </summary>
        private DateTime m_timeStampEnd = DateTime.Now;
        /// <summary>
        /// Priority of the task
        /// </summary>
        private int m_priority = Logger.PriorityNone;
        /// <summary>
        /// Task header
        /// </summary>
        private string m_header = "";
        /// <summary>
        /// Task footer
        /// </summary>
        private string m_footer = "";

        /// <summary>
        /// Formats the log output for the task
        /// </summary>
        /// <param name="minPriority">only entries with a priority equal to or less than minPriority will be accepted</param>
        /// <returns>Formated log output</returns>
        public string[] FormatTask(int minPriority)
        {
            List<string> items = new List<string>();

            // The header and footer appear only when they are not empty, while the start and end
            // lines are always written.
            if (m_header.Length > 0)
                items.Add(m_header);

            items.Add(string.Format("{0} {1}", m_timeStampStart.ToString(), m_name));

            foreach (TaskEntry entry in m_entries)
            {
                // Lower numbers are more important here: an entry passes when its value is at most
                // minPriority. PriorityNone entries are always kept.
                if ((entry.Priority == Logger.PriorityNone) || (entry.Priority <= minPriority))
                    items.Add(string.Format("{0} {1}", entry.TimeStamp.ToString(), entry.Text));
            }

            // The end line holds m_result and not the name. Timestamps use the current culture's
            // default format.
            items.Add(string.Format("{0} {1}", m_timeStampEnd.ToString(), m_result));

            if (m_footer.Length > 0)
                items.Add(m_footer);

            return items.ToArray();
        }
    }
}
