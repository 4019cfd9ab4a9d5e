using System;
using System.IO;
using cylerel.Components.Logger;

namespace Logging
{
    /// <summary>
    /// Level of a log entry; written to the log's priority column as its number.
    /// </summary>
    public enum LogLevel
    {
        Normal,
        Information,
        Warning,
        Error,
        Alarm
    }

    /// <summary>
    /// The application log: plain entries and task sections (start, lines, end) written through
    /// cylerel.Components.Logger.Logger. Calls may come from several threads at once.
    /// </summary>
    public class Logging
    {
        private readonly object m_lock = new object();
        private Logger m_logger;
        private string m_logPath = "";
        private bool m_echoLogToConsole;

        public bool EchoLogToConsole
        {
            get { return m_echoLogToConsole; }
            set
            {
                lock (m_lock)
                {
                    m_echoLogToConsole = value;
                    if (m_logger != null)
                        m_logger.EchoLogToConsole = value;
                }
            }
        }

        public string LogPath
        {
            get { return m_logPath; }
        }

        /// <summary>
        /// Opens the log file for appending, creating it and its folder when absent. Entries
        /// written before Open or after Close are dropped.
        /// </summary>
        public void Open(string fullPath)
        {
            lock (m_lock)
            {
                Close();
                string folder = Path.GetDirectoryName(fullPath);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                m_logPath = fullPath;
                m_logger = new Logger();
                m_logger.PathToLog = fullPath;
                m_logger.EchoLogToConsole = m_echoLogToConsole;
                m_logger.Open(FileMode.Append);
            }
        }

        /// <summary>
        /// Writes out everything queued and closes the file.
        /// </summary>
        public void Close()
        {
            lock (m_lock)
            {
                if (m_logger != null)
                    m_logger.Close();
                m_logger = null;
            }
        }

        public void Write(string message)
        {
            lock (m_lock)
            {
                if (m_logger != null)
                    m_logger.WriteEntry(message);
            }
        }

        public void Write(string message, LogLevel level)
        {
            lock (m_lock)
            {
                if (m_logger != null)
                    m_logger.WriteEntry(message, (int)level);
            }
        }

        /// <summary>
        /// Starts a task section; its lines are written together when TaskEnd is called.
        /// </summary>
        public void TaskStart(Guid taskId, string message, LogLevel level)
        {
            lock (m_lock)
            {
                if (m_logger != null)
                    m_logger.TaskStart(taskId, message, (int)level);
            }
        }

        public void TaskWrite(Guid taskId, string message)
        {
            lock (m_lock)
            {
                if (m_logger != null)
                    m_logger.TaskWriteEntry(taskId, message);
            }
        }

        public void TaskEnd(Guid taskId, string message)
        {
            lock (m_lock)
            {
                if (m_logger != null)
                    m_logger.TaskEnd(taskId, message);
            }
        }
    }
}
