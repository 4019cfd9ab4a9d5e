using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics;
namespace cylerel.Components.Logger
{
    //*******************************************************************************
    /// <summary>
    /// The Logger object is a thread-safe generic text logging object.
    /// </summary>
    /// <remarks>
    /// Writes log entries to the log file in a thread-safe manner. Uses a queue object
    /// that can be written to in a non-blocking manner. The log file is output to one
    /// new line every time a log entry is written. The text of the entry can contain
    /// carriage returns and other new-line characters. The field delimiter can be changed
    /// using the new line string. This logger also supports tasks, which span more than
    /// one log entry time period and are bounded by a task start and task end.
    /// </remarks>
    public class Logger
    {
        #region Task Management
        //*******************************************************************************
        /// <summary>
        /// Start a new task with the specified task identifier and name.
        /// </summary>
        /// <param name="taskId">The task identifier to identify this task with in the log.</param>
        /// <param name="taskName">The name of the task to display in the list of task starts.</param>
        public void TaskStart(System.Guid taskId, string taskName) {TaskStart(taskId, taskName, PriorityNone);}

        //*******************************************************************************
        /// <summary>
        /// Start a new task with the specified identifier, name and priority.
        /// </summary>
        /// <param name="taskId">The task identifier to identify this task with in the log.</param>
        /// <param name="taskName">The name of the task to display in the list of task starts.</param>
        /// <param name="priority">The priority of this task.</param>
        /// <returns>The Task object created to log these tasks.</returns>
        public object TaskStart(System.Guid taskId, string taskName, int priority)
        {
            // Inside this namespace the bare name Task is the logger's own task type. It outranks
            // System.Threading.Tasks.Task from the using directive, which is why the file-writer
            // task is written out in full.
            Task pTask = new Task();
            pTask.Id = taskId;
            pTask.Name = taskName;
            pTask.Priority = priority;
            // Ids are not checked for duplicates. A second TaskStart with the same id adds another
            // record, and lookups always find the earliest one.
            lock (m_activeTasks) m_activeTasks.Add(pTask);
            // The record is returned for the caller, but the other task methods take the Guid, not
            // this object.
            return pTask;
        }

        //*******************************************************************************
        /// <summary>
        /// Write an entry to the task identified in the parameter
        /// </summary>
        /// <param name="taskId">The identifier of the task to modify</param>
        /// <param name="text">The text to write to the task's list of entries</param>
        public void TaskWriteEntry(System.Guid taskId, string text) {TaskWriteEntry(taskId, text, PriorityNone);}

        //*******************************************************************************
        /// <summary>
        /// Write an entry to the task identified in the parameter
        /// </summary>
        /// <param name="taskId">The identifier of the task to modify</param>
        /// <param name="text">The text to write to the task's list of entries</param>
        /// <param name="priority">The priority of this write</param>
        public void TaskWriteEntry(Guid taskId, string text, int priority)
        {
            // This throws ArgumentNullException for Guid.Empty or for an id that is not active.
            // Entries are timestamped when written, not when the task ends.
            Task pTask = VerifyTaskObject(taskId);
            pTask.Entries.Add(new TaskEntry(DateTime.Now, text, priority));
        }

        //*******************************************************************************
        /// <summary>
        /// End the specified task and write it to the output storage queue.
        /// </summary>
        /// <param name="taskId">The task to end and write to the log file.</param>
        /// <param name="result">The result of the task.</param>
        public void TaskEnd(Guid taskId, string result)
        {
            //Do we have the task?
            Task pTask = VerifyTaskObject(taskId);
            pTask.Result = result;

            //Is it out of threshold?
            if(pTask.Priority != PriorityNone && pTask.Priority > PriorityThreshold)
            {
                // The filter rule is shared with WriteEntry. PriorityNone is always kept, and any
                // other priority is kept only when it is at most PriorityThreshold. With threshold
                // 3, a priority 5 task is dropped with all its entries and a priority 3 task is
                // written.
                lock (m_activeTasks) m_activeTasks.Remove(pTask);
                return;
            }
            
            //Write the task
            pTask.TimeStampEnd = DateTime.Now;
            // The end time must be set before formatting. Each formatted line then passes through
            // WriteEntry, so it gets the same columns and wrapping as a plain entry.
            string[] text = pTask.FormatTask(PriorityThreshold);
            foreach (string sz in text)
            {
                WriteEntry(sz, pTask.Priority);
                if (EchoLogToConsole == true)
                    Console.WriteLine(sz);
            }

            //Remove the task
            lock (m_activeTasks) m_activeTasks.Remove(pTask);
        }

        //*******************************************************************************
        /// <summary>
        /// Set the header for the specifeid task
        /// </summary>
        /// <param name="taskId">The identifier of the task to let ebe modified</param>
        /// <param name="header">The header for the evnet</param>
        public void TaskSetHeader(Guid taskId, string header)
        {
            Task pTask = VerifyTaskObject(taskId);
            pTask.Header = header;
        }

        //*******************************************************************************
        /// <summary>
        /// Set the footer for the specified task
        /// </summary>
        /// <param name="taskId">The task to let modified</param>
        /// <param name="footer">The footer for the task</param>
        public void TaskSetFooter(Guid taskId, string footer)
        {
            Task pTask = VerifyTaskObject(taskId);
            pTask.Footer = footer;
        }
        #endregion

        #region Public
        //*******************************************************************************
        /// <summary>
        /// Write a single entry to the log file.
        /// </summary>
        /// <param name="text">The text to write to the log file.</param>
        public void WriteEntry(string text){WriteEntry(text, PriorityNone);}

        //*******************************************************************************
        /// <summary>
        /// Write a single entry to the log file with the specified priority.
        /// </summary>
        /// <param name="text">The text to write to the log file.</param>
        /// <param name="priority">The priority of this entry.</param>
        public void WriteEntry(string text, int priority) {WriteEntry(text, priority, null);}

        //*******************************************************************************
        /// <summary>
        /// Write a single entry to the log file with the specified category.
        /// </summary>
        /// <param name="text">The text to write to the log file.</param>
        /// <param name="category">The category that this message belongs to.</param>
        public void WriteEntry(string text, Category category) {WriteEntry(text, PriorityNone, category);}

        //*******************************************************************************
        /// <summary>
        /// Write a single entry to the log file with the specified category.
        /// </summary>
        /// <param name="text">The text to write to the log file.</param>
        /// <param name="priority">The priority of this entry.</param>
        /// <param name="category">The category that this message belongs to.</param>
        public void WriteEntry(string text, int priority, Category category)
        {
            //Are we not logging this entry?
            if (priority != PriorityNone && priority > PriorityThreshold)
                return;

            //Format the string
            StringBuilder builder = new StringBuilder();
            // A width of 0 means the column is left out of the row.
            uint width = 0;
            // The Text column width drives wrapping. Each wrapped piece becomes its own row, with
            // the other columns repeated on it.
            uint textWidth = Format.GetColumnWidth(LogFormatColumn.ColumnType.Text);
            // WrapText splits on NewLine first, so each embedded NewLine starts a new row. Null or
            // empty text gives one row with an empty Text column.
            string[] wrappedText = WrapText(text, textWidth);
            string entry = "";

            foreach (string sz in wrappedText)
            {
                // Columns print in the order held by Format.Format. A column type not handled by
                // the switch keeps width 0 and is omitted.
                foreach (LogFormatColumn column in Format.Format)
                {
                    //Reset these
                    entry = "";
                    width = 0;
                    switch (column.Column)
                    {
                        case LogFormatColumn.ColumnType.Priority:
                            width = Format.GetColumnWidth(LogFormatColumn.ColumnType.Priority);
                            // PriorityNone prints as blank padding rather than as int.MaxValue.
                            if (priority != Logger.PriorityNone)
                                entry = priority.ToString();
                            break;

                        case LogFormatColumn.ColumnType.Category:
                            width = Format.GetColumnWidth(LogFormatColumn.ColumnType.Category);
                            if (category != null && category.Name != "")
                                entry = category.Name;
                            break;

                        case LogFormatColumn.ColumnType.DateAndTime:
                            width = Format.GetColumnWidth(LogFormatColumn.ColumnType.DateAndTime);
                            // The time is taken per row using the current culture, so the rows of
                            // one wrapped entry can show different seconds.
                            entry = DateTime.Now.ToString();
                            break;

                        case LogFormatColumn.ColumnType.Text:
                            width = textWidth;
                            entry = sz;
                            break;
                    }

                    //Are we printing?
                    if (width != 0)
                    {
                        // Padding and then cutting makes every printed column exactly its width,
                        // with no separator between columns. At width 5, "abc" becomes "abc  " and
                        // "abcdefg" becomes "abcde".
                        entry = entry.PadRight((int)width);
                        if (entry.Length > width)
                            entry = entry.Substring(0, (int)width);
                        builder.Append(entry);
                    }
                }

                //Add carriage return for this line
                if (NewLine.Length > Format.Width)
                    throw new ArgumentException("text string is longer than the log width permits");

                // Every row, the last included, ends with NewLine, so a queued entry is never
                // empty while NewLine is non-empty.
                builder.Append(NewLine);                
            }

            //Add the string so that it may be written out later
            string sz2 = builder.ToString();
            // The add does not block the caller. Only the writer task started by Open drains this
            // queue to disk.
            m_itemsToWriteToLog.Add(sz2);

            //Are we writing to console?
            if (EchoLogToConsole == true)
                Console.WriteLine(sz2);
        }

        //*******************************************************************************
        /// <summary>
        /// Open the specified path for logging. The log file must be opened or nothing will happen.
        /// </summary>
        /// <param name="fileMode">The file mode to open the file with</param>
        public void Open(FileMode fileMode){CloseWriter(); m_fileMode = fileMode; m_taskFileWrite = System.Threading.Tasks.Task.Factory.StartNew(() => {TaskWriteToFile();});}

        //*******************************************************************************
        /// <summary>
        /// Close the log object, please
        /// </summary>
        public void Close()
        {
            // Tasks still open are ended with their result so far and written before the writer
            // stops.
            if (WriteActiveTasksOnClose)
            {
                Task[] openTasks;
                lock (m_activeTasks) openTasks = m_activeTasks.ToArray();
                foreach (Task pTask in openTasks)
                    TaskEnd(pTask.Id, pTask.Result);
            }

            //Stop running
            m_cts.Cancel();
            // Waiting lets the writer drain everything queued before Close, because its loop runs
            // while items remain even after cancellation. An exception inside the writer task is
            // rethrown here as AggregateException.
            if (m_taskFileWrite != null)
                m_taskFileWrite.Wait();
            m_taskFileWrite = null;
        }

        //*******************************************************************************
        /// <summary>
        /// Get all log file entries in string form.
        /// </summary>
        /// <returns>All the log text available</returns>
        public string GetLogText()
        {
            //Acquire lock
            lock (m_logFileLock)
            {
                //Does this exist?
                if (m_pathToLog == null || m_pathToLog == "")
                    throw new Exception("Path has to be set before log text can be returned");

                //Does it exist yet?
                if (File.Exists(m_pathToLog) == false)
                    throw new Exception("Log file does not exist");

                //Get the stream position marker to restore
                StreamReader reader = null;
                // This records whether the reader is ours to close. A reader over the writer's
                // stream must stay open, since closing it would close that stream.
                bool bNew = false;

                //See if our stream is still open
                if (m_writer != null && m_writer.BaseStream != null)
                {
                    // Flushing first puts StreamWriter's buffered text into the file before it is
                    // read.
                    m_writer.Flush();
                    // The position is saved and restored below, so the writer keeps appending
                    // where it was.
                    reader = new StreamReader(m_writer.BaseStream);
                }
                else
                {
                    // The writer task closes the file whenever the queue is empty, so this branch
                    // is the usual one when logging is idle.
                    reader = new StreamReader(m_pathToLog);
                    bNew = true;
                }

                //Check the reader
                if (reader == null || reader.BaseStream == null || reader.BaseStream.CanRead == false)
                    throw new Exception("Logger was unable to create a valid read stream for the log file");

                //Read to the end
                long position = reader.BaseStream.Position;
                reader.BaseStream.Position = 0;
                string data = reader.ReadToEnd();
                // Restoring the position stops the next write from landing at the end of what was
                // just read.
                reader.BaseStream.Position = position;

                if (bNew == true)
                    reader.Close();

                return data;
            }
        }

        //*******************************************************************************
        /// <summary>
        /// Set the long date pattern of the current thread's culture.
        /// </summary>
        /// <param name="format">The date pattern to use</param>
        public void SetDateTimeFormat(string format) {Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongDatePattern = format;}
        #endregion

        #region Private
        //*******************************************************************************
        /// <summary>
        /// Share the reader for thread-safe acquisition/read-out of lines from the log file.
        /// </summary>
        private StreamReader m_reader;

        //*******************************************************************************
        /// <summary>
        /// The stream and streamwrites created by file opening/writing
        /// </summary>
        private StreamWriter m_writer;

        //*******************************************************************************
        /// <summary>
        /// The task that writes systematically to the file
        /// </summary>
        private System.Threading.Tasks.Task m_taskFileWrite;

        //*******************************************************************************
        /// <summary>
        /// The default new line string used for all instance loggers
        /// </summary>
        private string DefaultNewLine = "\r\n";

        //***********************************************************************************
        /// <summary>
        /// The saved file mode used in opening for when we need to reopen the file
        /// </summary>
        private FileMode m_fileMode = FileMode.Append;

        //*******************************************************************************
        /// <summary>
        /// The path to set the log object
        /// </summary>
        private string m_pathToLog = "";

        //*******************************************************************************
        /// <summary>
        /// The lock object for use with the log file.
        /// </summary>
        private object m_logFileLock = new object();

        //*******************************************************************************
        /// <summary>
        /// The cancellation token for stopping the file writing thread
        /// </summary>
        private CancellationTokenSource m_cts = new CancellationTokenSource();

        //*******************************************************************************
        /// <summary>
        /// The active tasks being outputted to this logger
        /// </summary>
        private List<Task> m_activeTasks = new List<Task>();

        //*******************************************************************************
        /// <summary>
        /// The set of items to write to the log file
        /// </summary>
        private BlockingCollection<string> m_itemsToWriteToLog = new BlockingCollection<string>();
        #endregion

        #region Properties
        //*******************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        public Logger()
        {
            Format = new LogFormat();
            Header = "";
            // uint.MaxValue turns off trimming in ResizeStream.
            MaxSizeInBytes = uint.MaxValue;
            // NewLine is used three ways: it ends every row, it is the sequence WrapText splits
            // on, and it is the line boundary ResizeStream trims to. It must be no longer than
            // Format.Width, or WriteEntry throws.
            NewLine = DefaultNewLine;
            // No priority can exceed int.MaxValue, so with this default every entry passes the
            // filter.
            PriorityThreshold = PriorityNone;
            WriteActiveTasksOnClose = true;
        }

        //*******************************************************************************
        /// <summary>
        /// String containing the path to te log.
        /// </summary>
        public string PathToLog{get{return m_pathToLog;}set{m_pathToLog = value;}}

        //*******************************************************************************
        /// <summary>
        /// The format of the log object
        /// </summary>
        public LogFormat Format{get;set;}

        //*******************************************************************************
        /// <summary>
        /// The header string to write to the top of the log
        /// </summary>
        public string Header { get; set; }

        //*******************************************************************************
        /// <summary>
        /// The maximum size in bytes to allow the log file to be. This will be kept to a 
        /// maximum at all times by shifting the contents of the log file upon event overflow.
        /// </summary>
        public uint MaxSizeInBytes { get; set; }

        //*******************************************************************************
        /// <summary>
        /// The new line string to put on the end of each log file entry
        /// </summary>
        public string NewLine { get; set; }

        //*******************************************************************************
        /// <summary>
        /// The priority threshold under which the log file always outputs data. Above
        /// this priority, the log messages are discarded. Use to eliminate very high
        /// frequency status logging. Default behavior is to log all messages.
        /// </summary>
        public int PriorityThreshold { get; set; }

        //*******************************************************************************
        /// <summary>
        /// Write any active tasksto the log before closing it.
        /// </summary>
        /// <remarks>
        /// When using opening and closing the log file at the same time from the same source,
        /// one wants to make sure to write any last active tasks to the log.
        /// </remarks>
        public bool WriteActiveTasksOnClose { get; set; }

        //*******************************************************************************
        /// <summary>
        /// Set whether you want to echo the entire log to the console for novel visualization of the data.
        /// </summary>
        public bool EchoLogToConsole { get; set; }

        //*******************************************************************************
        /// <summary>
        /// Priority that will not be logged unless forced.
        /// </summary>
        public static int PriorityNone = Int32.MaxValue;
        #endregion

        #region Internal
        //*******************************************************************************
        /// <summary>
        /// Open the file in another thread.
        /// </summary>
        private void TaskWriteToFile()
        {
            //Open for writing
            if (OpenWriter(m_fileMode) == false)
                return;

            //Reset text to write
            string szTextToWrite = "";
            // The stopwatch measures how long the file has stayed open during a burst of writes.
            // The loop condition keeps draining after Close has cancelled, until the queue is
            // empty. An exception from WriteTextToStream ends this task.
            Stopwatch clock = new Stopwatch();
            clock.Start();
            
            //Wait for stuff to write
            while (m_itemsToWriteToLog.Count > 0 || m_cts.IsCancellationRequested == false)
            {
                //Get the next item OR wait for it (and close the log file to allow access)
                if (m_itemsToWriteToLog.TryTake(out szTextToWrite) == false)
                {
                    //Close the log
                    clock.Stop();
                    // Closing while idle releases the file so GetLogText and other processes can
                    // open it.
                    CloseWriter();               

                    //Wait for the next event
                    try
                    {
                        // A timeout of -1 waits with no limit. Cancellation raises
                        // OperationCanceledException instead of returning.
                        m_itemsToWriteToLog.TryTake(out szTextToWrite, -1, m_cts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        // Close came while idle; entries queued before it are still written.
                        if (m_itemsToWriteToLog.TryTake(out szTextToWrite) == false)
                            break;
                    }

                    //Reopen the log
                    if (OpenWriter(FileMode.Append) == false)
                        break;

                    clock.Start();
                }
                else if (clock.Elapsed.TotalSeconds >= 1)
                {
                    // During a long burst the file is closed and reopened at least every second.
                    // Because Append recreates an absent file, a log deleted meanwhile comes back.
                    clock.Stop();

                    //Close the log
                    CloseWriter();

                    //Reopen the log
                    if (OpenWriter(FileMode.Append) == false)
                        break;

                    clock.Start();
                }

                //Write the log text
                WriteTextToStream(szTextToWrite);
            }
            clock.Stop();

            //Close the log file
            CloseWriter();
        }

        //*******************************************************************************
        /// <summary>
        /// Open the streamreader for the path
        /// </summary>
        /// <returns>True if the stream opened, false otherwise.</returns>
        private bool OpenReader()
        {
            //Does this exist?
            if (m_pathToLog == null || m_pathToLog == "")
                throw new Exception("No path has been set");

            //Create a new stream reader
            while (m_cts.IsCancellationRequested == false)
            {
                // An IOException, such as the file being held elsewhere, is retried every 250 ms
                // until it opens or cancellation is requested. Any other exception gives up at
                // once with false.
                try
                {
                    //Open
                    FileStream stream = new FileStream(m_pathToLog, FileMode.Open, FileAccess.Read);
                    m_reader = new StreamReader(stream);
                }
                catch (IOException)
                {
                    m_reader = null;
                    Thread.Sleep(250);
                    continue;
                }
                catch (System.Exception)
                {
                    return false;
                }
                break;            
            }

            return m_reader != null;
        }

        //*******************************************************************************
        /// <summary>
        /// Open the streamwriter for the log path
        /// </summary>
        /// <param name="fileMode">The file mode to open the file with</param>
        /// <returns>True if the stream opened, false otherwise.</returns>
        private bool OpenWriter(FileMode fileMode)
        {
            //Does this exist?
            if (m_pathToLog == null || m_pathToLog == "")
                throw new Exception("No path has been set");

            //Create a new stream writer
            do
            {
                // This follows the same retry rule as OpenReader: an IOException is retried every
                // 250 ms while not cancelled. After cancellation one attempt is still made, so
                // the writer can drain the queue on Close.
                try
                {
                    FileStream stream = null;

                    //Check for the new file; the writer is set up under the lock that GetLogText
                    //reads it under
                    lock (m_logFileLock)
                    switch (fileMode)
                    {
                        // Create, CreateNew and Truncate all map to FileMode.Create. Existing
                        // content is discarded, CreateNew does not fail on an existing file, and
                        // Truncate does not fail on a missing one.
                        case FileMode.Create:
                        case FileMode.CreateNew:
                        case FileMode.Truncate:
                            //Open stream and writer
                            stream = new FileStream(m_pathToLog, FileMode.Create, FileAccess.ReadWrite);
                            m_writer = new StreamWriter(stream);
                            // A newly created file has length zero, which WriteHeaderToStream
                            // requires.
                            WriteHeaderToStream();
                            break;

                        // Open and Append both open or create the file and append at its end. The
                        // header is written only when the file is empty.
                        case FileMode.Open:
                        case FileMode.Append:
                            //Does it exist yet?
                            if (File.Exists(m_pathToLog) == true)
                                //The file may not be there if someone deletes the file
                                stream = new FileStream(m_pathToLog, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                            else
                                stream = new FileStream(m_pathToLog, FileMode.Create, FileAccess.ReadWrite);

                            //Create the stream writer
                            m_writer = new StreamWriter(stream);
                            if(m_writer.BaseStream.Length == 0)
                                WriteHeaderToStream();

                            //Seek to the end if it's there
                            if (stream.Length > 0)
                                stream.Position = stream.Length;
                            break;

                        // This path uses File.AppendText or File.CreateText and never writes the
                        // header, even for a new file.
                        case FileMode.OpenOrCreate:
                            //Does it exist yet?
                            if (File.Exists(m_pathToLog) == true)
                                //The file may not be there if someone deletes the file
                                m_writer = File.AppendText(m_pathToLog);
                            else
                                m_writer = File.CreateText(m_pathToLog);
                            break;
                    }
                }
                catch (IOException)
                {
                    m_writer = null;
                    Thread.Sleep(250);
                    continue;
                }
                catch (System.Exception)
                {
                    // Errors that are not IOException, such as UnauthorizedAccessException, fail
                    // at once without retrying.
                    return false;
                }
                break;            
            } while (m_cts.IsCancellationRequested == false);

            // The result is false when a retried open was cancelled.
            return m_writer != null;
        }

        private void CloseReader(){if (m_reader != null) m_reader.Close(); m_reader = null;}
        /// <summary>
        /// Closing the writer also closes its FileStream. Calling it again with nothing open does
        /// nothing.
        /// </summary>
        private void CloseWriter() {lock (m_logFileLock) {if (m_writer != null)m_writer.Close(); m_writer = null;}}

        //*******************************************************************************
        /// <summary>
        /// Verify that the stream is non-null
        /// </summary>
        private void VerifyStream()
        {
            // This throws when called while no writer is open, which includes the gaps when the
            // writer task has closed the file.
            if (m_writer == null || m_writer.BaseStream == null)
                throw new Exception("The streamwriter has not yet been opened");
        }

        //*******************************************************************************
        /// <summary>
        /// Take a look at the size of the stream and compare to the maximum permitted size. If
        /// we have exceeded this limit, then remove old entries and stream them back in the log file.
        /// </summary>
        /// <remarks>
        /// Use when logging long enough that the log file becomes too big for one's purpose. Using this
        /// method, one can manage the length of the log file on the fly. You can use a maximum size of
        /// uint.MaxValue to eliminate this limitation.
        /// </remarks>
        private void ResizeStream()
        {
            //Check size
            if (MaxSizeInBytes != uint.MaxValue && m_writer.BaseStream.Length > MaxSizeInBytes)
            {
                //Close writer
                CloseWriter();

                //Read and trim
                string text = "";
                // The header's byte count is reserved out of the limit, because
                // OpenWriter(FileMode.Create) writes the header again before the kept tail. With
                // MaxSizeInBytes 1000, a 40-byte header and a 1200-byte file, the last 960 bytes
                // are kept.
                int headerSizeInBytes = Encoding.UTF8.GetByteCount(Header);
                // If the header alone reaches the limit or the file cannot be read, text stays
                // empty and the file is recreated holding only the header.
                if (headerSizeInBytes < MaxSizeInBytes && OpenReader())
                {
                    //Read in all the file
                    text = m_reader.ReadToEnd();

                    //Close the file
                    CloseReader();

                    //Trim
                    byte[] sizeBytes = Encoding.UTF8.GetBytes(text);
                    // The cut is by bytes and can fall inside a multi-byte UTF-8 character. The
                    // broken character then sits in the partial first line, which is removed below
                    // when a NewLine follows it.
                    text = Encoding.UTF8.GetString(sizeBytes, sizeBytes.Length - (int)MaxSizeInBytes + headerSizeInBytes, (int)MaxSizeInBytes - headerSizeInBytes);

                    //Check for new line completion
                    int startIndex = -1;
                    bool bFoundOne = false;
                    // This finds the first character after the first run of NewLines, so
                    // everything before it is dropped as a partial line. For example,
                    // "ial\r\nnext" gives startIndex 5. The first line is dropped even when the
                    // cut fell exactly on a line start. If there is no NewLine, startIndex stays
                    // -1 and the whole tail is kept.
                    for (int i = 0; i < text.Length - (NewLine.Length - 1); i++)
                    {
                        if (text.Substring(i, NewLine.Length) == NewLine)
                        {
                            //Found it
                            i += NewLine.Length - 1;
                            bFoundOne = true;
                            continue;
                        }

                        //Ignore
                        if (bFoundOne == true && text.Substring(i, NewLine.Length) != NewLine)
                        {
                            //Found end of first new line after new line
                            startIndex = i;
                            break;
                        }
                    }

                    //Trim if needed
                    if (startIndex > 0)
                        text = text.Remove(0, startIndex);

                    //Write trimmed version
                    sizeBytes = System.Text.Encoding.UTF8.GetBytes(text);
                }

                //Reopen the output for writing
                if (OpenWriter(FileMode.Create) == false)
                {
                    // If the file cannot be recreated, it is left as it was and writing continues
                    // at its end.
                    OpenWriter(FileMode.Append);
                    return;
                }

                //Write trimmed version
                if (text != "")
                    m_writer.Write(text);

                //Flush always
                m_writer.Flush();
            }
        }

        //*******************************************************************************
        /// <summary>
        /// Write the header to the stream
        /// </summary>
        /// <remarks>
        /// Should only be called once an open command is given. The stream writer should
        /// not call any other methods before calling this method.
        /// </remarks>
        private void WriteHeaderToStream()
        {
            //Is this null or zero-length?
            if (Header == null || Header == "")
                return;

            // This throws if no writer is open, and again if the file already has content, so the
            // header only ever starts a file.
            VerifyStream();
            if (m_writer.BaseStream.Length != 0)
                throw new Exception("Unable to write header as file length is not zero");

            //Acquire lock on this file
            lock (m_logFileLock)
            {
                // This is reached from ResizeStream through OpenWriter while the lock is already
                // held. That works because Monitor locks are re-entrant on the same thread. The
                // header is trimmed in bytes so that header plus NewLine fits the limit: with a
                // limit of 100 and a 2-byte NewLine, a 150-byte header keeps its first 98 bytes.
                string szHeader = Header;
                byte[] sizeBytes = Encoding.UTF8.GetBytes(szHeader);
                int newLineByteCount = Encoding.UTF8.GetByteCount(NewLine);

                //Trim if needed - just in case a header is a ridiculous length
                if (sizeBytes.Length + newLineByteCount > MaxSizeInBytes)
                    szHeader = Encoding.UTF8.GetString(sizeBytes, 0, (int)MaxSizeInBytes - newLineByteCount);

                //Write
                m_writer.Write(szHeader);
                m_writer.Write(NewLine);
                // Flushing is needed before ResizeStream, which checks BaseStream.Length, and that
                // length does not include text still buffered in the StreamWriter.
                m_writer.Flush();

                //Resize just in case we are up against it
                ResizeStream();
            }
        }

        //*******************************************************************************
        /// <summary>
        /// Write text to the stream
        /// </summary>
        /// <param name="text">Entry with or without new lines</param>
        /// <remarks>
        /// Use bare text without new lines. The maximum log entry size is maximum log line length - 
        /// NewLine.Length. New line length is set to two by default, but can be changed by the user.
        /// </remarks>
        private void WriteTextToStream(string text)
        {
            //Throw if null or empty
            if (text == null)
                throw new ArgumentNullException("text is null");
            // Queued entries always end in NewLine, so they pass this check whenever NewLine is
            // non-empty.
            if (text.Length == 0)
                throw new ArgumentException("text string has a length of zero");

            //Verify the stream
            VerifyStream();

            //Acquire lock on this file
            lock (m_logFileLock)
            {
                //Write potentially multi-line string out to stream
                m_writer.Write(text);
                // Flushing makes the length ResizeStream sees real, and makes the text visible to
                // GetLogText.
                m_writer.Flush();

                //Resize just in case we are up against it
                ResizeStream();            
            }
        }

        //*******************************************************************************
        /// <summary>
        /// Wrap a block of text by splitting the text up according to the maximum length and breaking on the
        /// first previous whitespace character.
        /// </summary>
        /// <param name="text">The text input to wrap.</param>
        /// <param name="max">The maximum line length to wrap to.</param>
        /// <returns>An array of strings that are less than or equal to the maximum plus one possible character.</returns>
        private string[] WrapText(string text, uint max)
        {
            //Verify text
            if (text == null || text == "")
                return new string[]{""};

            //Get lines
            string[] lines = text.Split(new string[]{NewLine}, StringSplitOptions.None);

            //Iterate over all lines for equal or greater than max
            List<string> output = new List<string>();
            // Lines longer than max are cut at the last space seen in the window, and that space
            // is dropped. With no space, the cut falls at exactly max. At max 10, "aaaa bbbb cccc
            // dddd" gives "aaaa bbbb" and "cccc dddd". At max 4, "abcdefghij" gives "abcd", "efgh"
            // and "ij".
            int indexWhitespace = -1;
            int indexBegin = 0;

            // Only the exact NewLine sequence splits lines. A lone "\n" stays inside a line when
            // NewLine is "\r\n".
            foreach (string sz in lines)
            {
                //Do I need to wrap this?
                if (sz.Length <= max)
                {
                    output.Add(sz);
                    continue;
                }

                //We know I have to wrap this, so let's do it.
                indexWhitespace = -1;
                indexBegin = 0;
                for (int i = 0; i < sz.Length; i++)
                {
                    //Check for whitespace
                    if (sz[i] == ' ')
                        indexWhitespace = i;

                    //Is this the max? If not, continue
                    if((i - indexBegin) != max)
                        continue;

                    //If we didn't find any whitespace, then we have to use the 
                    //end length
                    if (indexWhitespace == -1)
                    {
                        output.Add(sz.Substring(indexBegin, i - indexBegin));
                        indexBegin = i;
                    }
                    else
                    {
                        output.Add(sz.Substring(indexBegin, indexWhitespace - indexBegin));
                        i = indexWhitespace + 1;
                        indexBegin = i;
                        indexWhitespace = -1;
                    }

                    //Check to see if there is anything left
                    if (sz.Length - indexBegin <= max)
                    {
                        output.Add(sz.Substring(indexBegin, sz.Length - indexBegin));
                        break;
                    }
                }                
            }

            // There is at least one element for any input, so WriteEntry always emits at least one
            // row.
            return output.ToArray();
        }

        //*******************************************************************************
        /// <summary>
        /// Verify that the specified task identifier exists in the task active list
        /// </summary>
        /// <param name="taskId">The identifier of the task to find</param>
        /// <returns>A task object with the specified identifier</returns>
        private Task VerifyTaskObject(System.Guid taskId)
        {
            //Do we have it?
            if (taskId == System.Guid.Empty)
                throw new ArgumentNullException("VerifyTaskObject - taskId argument is empty");

            //Return the task
            Task pTask;
            lock (m_activeTasks) pTask = m_activeTasks.Find(delegate(Task t) { return t.Id == taskId; });
            // Both an empty id and an unknown id throw ArgumentNullException. An id is valid only
            // from TaskStart until TaskEnd removes it.
            if (pTask == null)
                throw new ArgumentNullException("VerifyTaskObject - task doesn't exist");
            return pTask;
        }
        #endregion
    }
}
