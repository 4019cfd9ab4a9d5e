using System;
using Logging;

namespace AudioBot
{
    /// <summary>
    /// Class to encapsulate event when batch processing progress is updated to enable Event-driven Model View Controller Pattern  EMVCP - https://dotnetfiddle.net/XlBE8c / https://stackoverflow.com/a/20791040 / https://dotnetfiddle.net/GS7R0F
    /// </summary>
    public class BatchProgressUpdateEventArgs : EventArgs
    {
        public enum UpdateType
        {
            /// <summary>
            /// This is the initial placeholder update to give the UI something to show before any results are returned
            /// </summary>
            Initial,

            /// <summary>
            /// As each file processor batch finishes normally indicating the number given
            /// </summary>
            FileProcessingUpdate,

            /// <summary>
            /// When all batches are finished
            /// </summary>
            FileProcessingComplete,

            /// <summary>
            /// final export of files underway
            /// </summary>
            FinalExport,

            /// <summary>
            /// Start watching for new files
            /// </summary>
            StartedWatching,
            
            /// <summary>
            /// Batch process finished
            /// </summary>
            Final
        }

        /// <summary>
        /// A public field that any handler can change after the event is raised.
        /// </summary>
        public UpdateType Type;

        /// <param name="type">The stage of batch processing this update reports</param>
        public BatchProgressUpdateEventArgs(UpdateType type)
        {
            Type = type;
        }
    }

    /// <summary>
    /// Class to encapsulate event when a log message is raised
    /// </summary>
    public class BatchLogEventArgs : EventArgs
    {
        /// <summary>
        /// StartTask and EndTask are set independently, so a single message may both open and close
        /// a task, or do neither.
        /// </summary>
        public bool StartTask;
        public bool EndTask;
        /// <summary>
        /// Each constructor assigns the given message over this default, so a null argument still
        /// leaves LogMessage null.
        /// </summary>
        public string LogMessage = "";
        public LogLevel LogLevel = LogLevel.Information;
        /// <summary>
        /// Guid.Empty is the default when a message belongs to no nested task; the two-argument
        /// constructor never sets this field.
        /// </summary>
        public Guid LogTaskId = Guid.Empty;

        /// <param name="logMessage">Whatever message that is formatted to be logged</param>
        /// <param name="startTask">Whether this log message is starting a new nested task</param>
        /// <param name="endTask">Whether this log message is ending the nested task</param>
        /// <param name="logTaskId">A unique id for the nested task</param>
        /// <param name="logLevel">The LogLevel for this log</param>
        public BatchLogEventArgs(string logMessage, bool startTask, bool endTask, Guid logTaskId, LogLevel logLevel)
        {
            StartTask = startTask;
            EndTask = endTask;
            LogMessage = logMessage;
            LogLevel = logLevel;
            LogTaskId = logTaskId;
        }

        /// <param name="logMessage">Gets passed to LogMessage and signifies an event that started, ended, Logged or showed the user other information</param>
        public BatchLogEventArgs(string logMessage, LogLevel logLevel)
        {
            // The short form never marks a nested task, so StartTask and EndTask are both false
            // and LogTaskId keeps its Guid.Empty default.
            StartTask = false;
            EndTask = false;
            LogMessage = logMessage;
            LogLevel = logLevel;
        }

    }
    /// <summary>
    /// Carries an error message together with the file it concerns, so the user interface can show
    /// which file failed.
    /// </summary>
    public class BatchErrorEventArgs : EventArgs
    {
        public string File;
        /// <param name="errorMessage">Whatever error message resulted from the attempt to run the batch</param>
        public BatchErrorEventArgs(string errorMessage, string file)
        {
            ErrorMessage = errorMessage;
            File = file;
        }
        /// <summary>
        /// The constructor always overwrites this default, so a null errorMessage argument leaves
        /// ErrorMessage null.
        /// </summary>
        public string ErrorMessage = "";
    }
}
