/*
 * Carries the state of a progress report: the current task, the file it concerns, and a task count
 * out of a total. All of these are fixed at construction and exposed read-only.
 */
using System;

namespace AudioBot
{
    public class ProgressUpdateEventArgs : EventArgs
    {
        private int m_numTasks;
        private int m_totalTasks;
        private string m_task = "";
        private string m_filename = "";

        /// <summary>
        /// Values are stored unchanged, with no checks on the counts.
        /// </summary>
        public ProgressUpdateEventArgs(string task, string filename, int numTasks, int totalTasks)
        {
            m_task = task;
            m_filename = filename;
            m_numTasks = numTasks;
            m_totalTasks = totalTasks;
        }

        public string Task
        {
            get { return (m_task); }
        }

        public string Filename
        {
            get { return (m_filename); }
        }

        public int NumTasks
        {
            get { return (m_numTasks); }
        }

        public int TotalTasks
        {
            get { return (m_totalTasks); }
        }
    }
}
