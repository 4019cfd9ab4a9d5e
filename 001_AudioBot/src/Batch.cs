namespace AudioBot
{
    using AudioBotPlugIns;
    using LogLevel = Logging.LogLevel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Xml;
    using cylerel.Io;

    /// <summary>
    /// Class implementing a batch processor
    /// </summary>
    public class Batch
    {
        #region Subclasses
        /// <summary>
        /// Enum that describes the status of the batch
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// Batch is started in response to Start() being called
            /// </summary>
            Starting,

            /// <summary>
            /// Batch has been started
            /// </summary>
            Started,

            /// <summary>
            /// Batch is pauesd in response to Pause() being called
            /// </summary>
            Pausing,

            /// <summary>
            /// Batch is paused
            /// </summary>
            Paused,

            /// <summary>
            /// Batch is stopping in response to Stop() being called
            /// </summary>
            Stopping,

            /// <summary>
            /// Batch is stopped
            /// </summary>
            Stopped
        };

        /// <summary>
        /// Enune the describes the desired batch target. This allows status updates and statistics to be
        /// correctly balanced, allowing the UI to reflect these changes.
        /// </summary>
        public enum StatusTarget
        {
            Stop,
            Restart,
            Pause,
            Resume,
        }

        /// <summary>
        /// Delegate for the BatchComplete event.
        /// </summary>
        public delegate void BatchCompleteHandler(object sender, EventArgs e);

        /// <summary>
        /// Delegate for the BatchError event.
        /// </summary>
        public delegate void BatchErrorHandler(object sender, BatchErrorEventArgs e);

        /// <summary>
        /// Holds parameters that define the batch operation to start
        /// </summary>
        public class BatchParams
        {
            /// <summary>
            /// Project used to guide the batch settings
            /// </summary>
            public Project Project;

            /// <summary>
            /// Pointer to the plug-in manager so that any plug-ins specified by the chain can be loaded
            /// </summary>
            public PlugInManager PlugInManager;

            /// <summary>
            /// Input file filter, used to determine whether a file should be operated on
            /// </summary>
            public FileFilter Filter;

            /// <summary>
            /// Indicates whether to quit the batch operation if an error occurs
            /// </summary>
            public bool QuitBatchOnError;
        };

        /// <summary>
        /// Parameters used to instantiate the batch operation task
        /// </summary>
        private class TaskBatchParams
        {
            public bool ClearQueue = true;
        }

        /// <summary>
        /// Parameters used to instantiate a batch operation thread task
        /// </summary>
        private class TaskProcessBatchItemsParams
        {
            public bool WaitForNewBatchItems;
            public float[][] Buffers = new float[2][];
        }

        /// <summary>
        /// Parameters used to instantiate a file watcher thread task
        /// </summary>
        private class TaskFileWatcherParams
        {
            public List<string> WatchedFolders;
        };
        #endregion

        #region Fields

        /// <summary>
        /// The current status of the batch processing
        /// </summary>
        private Status m_status = Status.Stopped;

        /// <summary>
        /// Batch status target - differs from status during transitions to +ve event statistics reporting over -ve event
        /// </summary>
        private StatusTarget m_targetStatus;

        /// <summary>
        /// Saved batch params used to start a pending batch operation
        /// </summary>
        private BatchParams m_pendingBatchParams;

        /// <summary>
        /// Batch processing task that waits for batch items on a thread from thread pool
        /// </summary>
        private Task m_taskBatch;

        /// <summary>
        /// Cancellation to use in the event that the task should be cancelled
        /// </summary>
        private CancellationTokenSource m_cts;

        /// <summary>
        /// The maximum number of tasks that can be instantiated concurrently
        /// </summary>
        private int m_maxNumTasks;

        /// <summary>
        /// The current number of batch processing tasks that are running
        /// </summary>
        private int m_numTasks;

        /// <summary>
        /// Watch file task finish monitor
        /// </summary>
        private EventWaitHandle m_fileWatcherTaskQuitEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// The batch project that dictates the operation of the batch
        /// </summary>
        private Project m_project;

        /// <summary>
        /// The.plug-in manager that manages all plug-ins used during the batch operation
        /// </summary>
        private PlugInManager m_plugInManager;

        /// <summary>
        /// Filter used to determine which input files should be operated on by the batch
        /// </summary>
        private FileFilter m_filter;

        /// <summary>
        /// Queue containing batch jobs for processing when the batch is initiated
        /// </summary>
        private BatchItemQueue m_batchItemQueue = new BatchItemQueue();

        /// <summary>
        /// Determines whether to quit batch processing from the Project if there is an error
        /// </summary>
        private bool m_quitBatchOnError;

        /// <summary>
        /// Flag indicating if there was an error during processing
        /// </summary>
        private bool m_wasAnError;

        /// <summary>
        /// Flag indicating whether the batch procredding was externally cancelled (not stopped)
        /// </summary>
        private bool m_wasCancelled;

        /// <summary>
        /// The final action processes used to terminate the batch process after all items have been processed. 
        /// Default actions are the exports and the spot action
        /// </summary>
        private List<BatchFinalAction> m_finalActions = new List<BatchFinalAction> {

            new BatchFinalActionExports(),
            new BatchFinalActionSpot()
        };

        /// <summary>
        /// Big file processing options. Set to null unless doing a big file operation.
        /// </summary>
        SingleFileOptions.BigFileOptions m_bigFileOptions;

        /// <summary>
        /// Buffers used for big file processing
        /// </summary>
        private float[,][] m_buffers = new float[MaxNumTasks, MaxNumChannels][];

        /// <summary>
        /// Event to signal the completion of the batch.
        /// </summary>
        private BatchCompleteHandler m_batchStopped;

        /// <summary>
        /// Event to signal the pausing of the batch process.
        /// </summary>
        private BatchCompleteHandler m_batchPaused;

        /// <summary>
        /// Event to signal an error condition.
        /// </summary>
        private BatchErrorHandler m_batchError;

        #endregion

        #region Constants

        private string m_rootDirectory = "";

        // These define maximum sizes for the batch processing
        private const int MaxNumTasks = 5;
        /// <summary>
        /// 500 MiB budget shared by all item tasks; PreprocessBatchQueue divides it by each task's
        /// buffer bytes to pick how many tasks to run, capped at MaxNumTasks.
        /// </summary>
        private const int TargetMemoryUsage = 1048576 * 500;
        /// <summary>
        /// Frames read per segment outside file-analysis mode: 131072 frames, so a stereo segment
        /// holds 262144 floats.
        /// </summary>
        private const int InitialReadSizeInFrames = 1048576 / 8;
        private const int MaxNumChannels = 2;

        // The following declare parameters for the progress tracker 
        private const uint PercentageRead = 25;
        private const uint PercentageWrite = 25;
        /// <summary>
        /// Progress weights must sum to 100; with read and write at 25 each, processing gets 50.
        /// </summary>
        private const uint PercentageProcess = 100 - PercentageRead - PercentageWrite;

        // Maximum allowable length of a path name
        private const int MaxPathLen = 260;

        // Current version of the batch file XML format
        private const int XmlVersion = 1;

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public Batch()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Current status of the batch operation
        /// </summary>
        public Status BatchStatus
        {
            get
            {
                return m_status;
            }

            set
            {
                m_status = value;
            }
        }

        /// <summary>
        /// The file processing job queue for this batch operation - held in klist box in the main form
        /// </summary>
        public BatchItemQueue ItemQueue
        {
            get
            {
                return m_batchItemQueue;
            }
        }

        /// <summary>
        /// Number of final actions that have been added
        /// </summary>
        public int NumFinalActions
        {
            get
            {
                return m_finalActions.Count;
            }
        }

        /// <summary>
        /// Text describing the final current action being performed, if there is one
        /// </summary>
        public List<string> FinalActionText
        {
            get
            {
                foreach (BatchFinalAction finalAction in m_finalActions)
                {
                    if (finalAction.IsInProgress)
                    {
                        return finalAction.ActionText;
                    }
                }

                return new List<string>();
            }
        }

        /// <summary>
        /// Indicates the progress of all final actions
        /// </summary>
        public int FinalActionProgress
        {
            get
            {
                int progress = 0;

                foreach (BatchFinalAction finalAction in m_finalActions)
                {
                    progress += finalAction.Progress;
                }

                if (m_finalActions.Count > 0)
                {
                    progress /= m_finalActions.Count;
                }

                return progress;
            }
        }

        /// <summary>
        /// Indicates wthere any of the final actions are being progressed
        /// </summary>
        public bool IsPerformingFinalAction
        {
            get
            {
                foreach (BatchFinalAction finalAction in m_finalActions)
                {
                    if (finalAction.IsInProgress)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Indicates whether the batch operation is being executed
        /// </summary>
        public bool InProgress
        {
            get
            {
                return m_status != Status.Stopped && m_status != Status.Stopping;
            }
        }

        /// <summary>
        /// Determines whether the batch is simply watching for file updates. This will only 
        /// return true if all the batch processing tasks are idle, waiting for new items, 
        /// and the batch is in progress
        /// </summary>
        public bool IsWatching
        {
            get
            {
                // Zero idle tasks is excluded so that a batch with no running item tasks is not
                // reported as watching.
                return m_batchItemQueue.NumIdleTasks != 0 && m_batchItemQueue.NumIdleTasks == m_numTasks && InProgress == true;
            }
        }

        /// <summary>
        /// The software project defining the batch operation
        /// </summary>
        public Project Project
        {
            set
            {
                m_project = value;
            }
        }

        /// <summary>
        /// The plug-in manager - used to load all plugins required to perform the requested batch operation
        /// </summary>
        public PlugInManager PlugInManager
        {
            set
            {
                m_plugInManager = value;
            }
        }

        /// <summary>
        /// The file filter. This is used to validate input files and is set to the Validate method of the FileFilter - see Project. 
        /// The filter validates the FilePathIn and if true the operation is applied. If false, it is skipped.
        /// </summary>
        public FileFilter Filter
        {
            set
            {
                m_filter = value;
            }
        }

        /// <summary>
        /// Determines whether to quit batch processing if an error occurs
        /// </summary>
        public bool QuitBatchOnError
        {
            set
            {
                m_quitBatchOnError = value;
            }
        }

        /// <summary>
        /// Indicates whether a batch process ended as a result of an error
        /// </summary>
        public bool WasAnError
        {
            get
            {
                return m_wasAnError;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Method is used to initiate the batch operation
        /// </summary>
        /// <param name="parameters">defines the detail of the batch operation to be applied</param>
        /// <returns>no return</returns>
        /// <example>
        /// Batch.BatchParams batchParams = new Batch.BatchParams();
        /// batchParams.Project = ...;
        /// batchParams.PlugInmanager = ...;
        /// batchParams.Filter = ...;
        /// batchParams.QuitBatchOnError = true;
        /// 
        /// m_batch.Start(batchParams);
        /// </example>
        public void Start(BatchParams parameters)
        {
            if ((m_status == Status.Starting) || (m_status == Status.Started))
            {
                return;
            }

            // During a stop or pause the parameters are kept. HandleBatchEnd starts the new batch
            // once the current task has finished.
            if ((m_status == Status.Stopping) || (m_status == Status.Pausing))
            {
                m_pendingBatchParams = parameters;
                m_targetStatus = StatusTarget.Restart;

                return;
            }

            // A paused batch is discarded and a new one is started with a cleared queue.
            if (m_status == Status.Paused)
            {
                m_status = Status.Stopped;
            }

            if (parameters == null)
                return;

            if (parameters.Project == null)
                return;

            if (parameters.PlugInManager == null)
                return;

            if (parameters.Filter == null)
                return;

            m_project = parameters.Project;
            m_plugInManager = parameters.PlugInManager;
            m_filter = parameters.Filter;
            m_quitBatchOnError = parameters.QuitBatchOnError;

            StartBatch(true);
        }

        /// <summary>
        /// Method is used to resume a paused batch operation
        /// </summary>
        public void Resume()
        {
            if ((m_status == Status.Starting) || (m_status == Status.Started))
            {
                return;
            }

            if ((m_status == Status.Stopping) || (m_status == Status.Pausing))
            {
                m_targetStatus = StatusTarget.Resume;

                return;
            }

            if (m_status == Status.Stopped)
            {
                // Paused is the only status that is resumed here; resuming needs the queue that
                // was kept when pausing.
                throw new Exception("Batch.Resume - makes no sense to resume a stopped batch");
            }

            m_batchItemQueue.Resume(m_project);
            StartBatch(false);
        }

        /// <summary>
        /// Method is used to stop a batch operation
        /// </summary>
        public void Stop()
        {
            StopBatch(false);
        }

        /// <summary>
        /// Method is used to cancel a batch operation
        /// </summary>
        public void Cancel()
        {
            StopBatch(true);
        }

        /// <summary>
        /// Method is used to stop a batch operation while retaining details of the pending batch items
        /// </summary>
        public void Pause()
        {
            if (m_status == Status.Paused || m_status == Status.Pausing)
            {
                return;
            }

            if (m_status == Status.Started || m_status == Status.Starting)
            {
                m_targetStatus = StatusTarget.Pause;
                m_status = Status.Pausing;
                m_cts.Cancel();
                m_fileWatcherTaskQuitEvent.Set();
            }
            else if (m_status == Status.Stopping)
            {
                m_targetStatus = StatusTarget.Pause;
                m_status = Status.Pausing;
            }
        }

        /// <summary>
        /// Method is used to read a file and load batch items that have not been completed in a prior operation
        /// </summary>
        /// <param name="path">the name of the file to read</param>
        /// <returns>true if the parameters have been read from the file successfully</returns>
        /// <example>
        /// m_batch.Read("path');
        /// </example>
        public bool Read(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            int version = 1;
            XmlDocument batchXmlFile = new XmlDocument();
            // External entities and DTDs in the file are not resolved.
            batchXmlFile.XmlResolver = null;

            try
            {
                batchXmlFile.Load(path);

                XmlNode root = batchXmlFile.DocumentElement;
                XmlAttribute attrNode = null;

                if (root == null)
                {
                    throw new Exception();
                }

                if (!root.Name.Equals("BatchProgress"))
                {
                    throw new Exception();
                }

                // A root with no attributes is read as version 1; files from newer format versions
                // are rejected.
                if (root.Attributes == null || root.Attributes.Count == 0)
                {
                    version = 1;
                }
                else
                {
                    attrNode = root.Attributes["Version"];

                    if (attrNode == null)
                    {
                        throw new Exception();
                    }

                    version = Convert.ToInt32(attrNode.Value);
                }
                if (version > XmlVersion)
                {
                    throw new Exception();
                }

                // XPath expression is referenced from here: http://msdn.microsoft.com/en-us/library/wb06ct18.aspx
                XmlNodeList nodeList = root.SelectNodes("//BatchItems");

                if (nodeList.Count != 1)
                {
                    throw new Exception();
                }

                Read(nodeList[0]);

                // Items loaded from disk leave the batch Paused, so Resume continues them.
                if (m_batchItemQueue.BatchItems.Count > 0) { m_status = Status.Paused; }
            }

            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method is used to write a file containing outstanding batch operation items
        /// </summary>
        /// <param name="path">the name of the file to write</param>
        /// <returns>true if the parameters have been written to the file successfully</returns>
        /// <example>
        /// m_batch.Write("path');
        /// </example>
        public bool Write(string path)
        {
            if (path == "")
            {
                throw new Exception("Batch.Write - Invalid path passed in");
            }

            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }

            XmlTextWriter writer = null;

            try
            {
                writer = new XmlTextWriter(path, Encoding.UTF8);
            }

            catch
            {
                UserMessage.Show("Unable to write the file: \n"
                                + path + "\nMake sure that the file is not read-only, and that you have access rights.", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            XmlUtils.Writer = writer;
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 4;
            writer.WriteStartDocument();

            writer.WriteComment("File generated by Cylerel " + Program.ApplicationName);
            writer.WriteStartElement("BatchProgress");
            writer.WriteAttributeString("Version", XmlVersion.ToString());
            Write(ref writer);

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();

            return true;
        }

        /// <summary>
        /// Method is used to read a file into the  object
        /// </summary>
        /// <param name="node">node of the parsed XML file containing the parameters</param>
        /// <returns>true if the parameters have been read from file successfully</returns>
        /// <example>
        /// m_batch.Read(node');
        /// </example>
        public bool Read(XmlNode node)
        {
            bool success = m_batchItemQueue.Read(node);

            return success;
        }

        /// <summary>
        /// Method is used to write data out to a file
        /// </summary>
        /// <param name="writer">the output text automatically generates formated XML</param>
        /// <returns>true if the parameters have been written to file successfully</returns>
        /// <example>
        /// m_batch.Write('writer');
        /// </example>
        public bool Write(ref XmlTextWriter writer)
        {
            bool success = m_batchItemQueue.Write(ref writer);

            return success;
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// Method performs the required initialisation and then sets the batch going
        /// </summary>
        /// <param name="clearQueue">will clear any outstanding batch item queue</param>
        private void StartBatch(bool clearQueue)
        {
            // A stop or pause of an earlier batch may have set the quit event with no watcher to
            // clear it. It is cleared before the status changes, so a stop from now on is kept.
            m_fileWatcherTaskQuitEvent.Reset();
            m_status = Status.Starting;
            m_cts = new CancellationTokenSource();
            m_wasAnError = false;
            m_wasCancelled = false;

            TaskBatchParams batchTaskParams = new TaskBatchParams();
            batchTaskParams.ClearQueue = clearQueue;

            m_taskBatch = new Task(TaskBatch, batchTaskParams, m_cts.Token);

            m_taskBatch.ContinueWith(t =>
            {
                HandleBatchEnd();
            }); // after all tasks are complete, run the continuation task Complete work and raised completion event

            m_taskBatch.Start();
        }

        /// <summary>
        /// Method is used to stop a batch operation
        /// </summary>
        /// <param name="cancel">false to leave the batch item queue so it can be resumed later</param>
        public void StopBatch(bool cancel)
        {
            if (m_status == Status.Stopped)
            {
                return;
            }

            if ((m_status == Status.Stopping) || (m_status == Status.Pausing))
            {
                m_targetStatus = StatusTarget.Stop;

                return;
            }

            if (m_status == Status.Paused)
            {
                m_batchItemQueue.Clear();
                m_status = Status.Stopped;

                return;
            }

            // Read before the status changes, because IsWatching depends on InProgress, which is
            // false once the status is Stopping.
            bool isWatching = IsWatching;

            m_targetStatus = StatusTarget.Stop;
            m_status = Status.Stopping;

            // While only watching, no item is being processed, so cancellation is not requested.
            // The quit event ends the watcher, then the queue is closed and the idle tasks return.
            if (!isWatching)
            {
                if (cancel)
                {
                    m_wasCancelled = true;
                }

                m_cts.Cancel();
            }

            m_fileWatcherTaskQuitEvent.Set(); // cause the file watcher task to stop
        }

        /// <summary>
        /// Method implements the actions that must occur when a batch process has ended
        /// </summary>
        private void HandleBatchEnd()
        {
            m_cts = null;
            m_taskBatch = null;

            // The target always returns to Stop after a transition is handled, so a later stop
            // from any path ends the batch.
            if (m_targetStatus == StatusTarget.Stop)
            {
                m_targetStatus = StatusTarget.Stop;
                m_status = Status.Stopped;
                OnBatchStopped(new EventArgs());
            }
            else if (m_targetStatus == StatusTarget.Pause)
            {
                m_targetStatus = StatusTarget.Stop;
                m_status = Status.Paused;
                OnBatchPaused(new EventArgs());
            }
            else if ((m_targetStatus == StatusTarget.Resume) || (m_targetStatus == StatusTarget.Restart))
            {
                // The status is set to Paused before a restart or resume, so StartBatch sees a
                // settled state. TaskBatch only runs while the status is Starting.
                m_status = Status.Paused;
                bool clearQueue = false;
                
                if (m_targetStatus == StatusTarget.Resume)
                {
                    m_batchItemQueue.Resume(m_project);
                }
                else if (m_targetStatus == StatusTarget.Restart)
                {
                    clearQueue = true;

                    // Set the batch operation params and start the batch
                    m_project = m_pendingBatchParams.Project;
                    m_plugInManager = m_pendingBatchParams.PlugInManager;
                    m_filter = m_pendingBatchParams.Filter;
                }

                m_targetStatus = StatusTarget.Stop;
                StartBatch(clearQueue);
            }
        }
        #endregion

        #region TaskMethods
        /// <summary>
        /// Task that implements the batch operation, delegating the batch item processing and watch file processing to other threads
        /// </summary>
        private void TaskBatch(object objectParam)
        {
            // The status can change before the task gets to run, for example through a quick Stop.
            // In that case the task does nothing, and the continuation still runs HandleBatchEnd.
            if (m_status != Status.Starting)
                return;

            if (!(objectParam is TaskBatchParams))
            {
                throw new ArgumentException("TaskBatch input parameter is wrong type");
            }

            TaskBatchParams parameters = objectParam as TaskBatchParams;

            foreach (BatchFinalAction finalAction in m_finalActions)
            {
                finalAction.ResetProgress();
            }

            // InitializeBatchItem sets this again for each input through an out parameter, so the
            // last input decides big-file mode.
            m_bigFileOptions = null;

            // Add each input file specified and instantiate a project processor for each one. 
            // Each project processor instance does not start executing until tasks are instantiated that execute the batch
            if (parameters.ClearQueue)
            {      
                m_project.ResetOutputFilePathIndexing();
                lock (StripMetadata.ClearedLogs) StripMetadata.ClearedLogs.Clear();

                m_batchItemQueue.Clear();
                m_batchItemQueue.Open = true;

                // Determine root directory - this is used for memory matching.
                List<string> paths = new List<string>(m_project.InputFiles);
                paths.AddRange(m_project.Input.FileWatchers);
                m_rootDirectory = PathUtils.DetermineRootDirectory(paths);

                for (int index = 0; index < m_project.InputFiles.Count; index++)
                {
                    BatchItem item = new BatchItem();

                    InitializeBatchItem(ref item, m_project.InputFiles[index]);

                    m_batchItemQueue.AddItem(item, false);
                }

                // In big-file mode every item writes to the same combined output, so output names
                // are not made unique.
                if (m_bigFileOptions == null)
                {
                    m_batchItemQueue.MakeOutputFilesUnique();
                }

                m_batchItemQueue.Statistics.StartBatch();
            }
            else // resume paused batch
            {
                m_batchItemQueue.Statistics.ResumeBatch();
            }

            // Spawn file watching task if required. This will take responsibility for terminating the batch operation. Otherwise the last batch thread will do the job
            // as this requires a continuation task (HandleBatchEnd).
            Task fileWatcherTask = null;

            if (m_project.Input.FileWatchers != null && m_project.Input.FileWatchers.Count > 0)
            {
                TaskFileWatcherParams parameter = new TaskFileWatcherParams();
                parameter.WatchedFolders = m_project.Input.FileWatchers;

                fileWatcherTask = Task.Factory.StartNew(TaskFileWatcher, parameter, m_cts.Token);
            }

            Log(new BatchLogEventArgs("Batch operation started...", LogLevel.Information));
            Log(new BatchLogEventArgs("Number of input items: " + m_batchItemQueue.BatchItems.Count, LogLevel.Information));
            
            m_numTasks = 0;

            // Fails only in single-file Preserve mode with mixed input formats. Items are marked
            // done or failed so the report and export steps can still run.
            if (!PreprocessBatchQueue(m_project, m_buffers, out m_maxNumTasks))
            {
                Log(new BatchLogEventArgs("Unable to start batch: cannot use single file output mode when there the input file list contains multiple formats...", LogLevel.Error));

                bool sampleOnlyRequired = m_project.Output.SampleOnlyRequired;
                bool sampleRequired = m_project.Output.ExportSwitches["Sample"];

                foreach (BatchItem item in m_batchItemQueue.BatchItems)
                {
                    IsFilePathValid(item.FilePathOut);
                    bool chainPresent = m_project.Process.ProcessingChain.PlugInInstances.Count > 0;
                    item.FilePathToUseForExport = BatchItem.ExportFilePath.Input;

                    if (sampleOnlyRequired || (chainPresent && sampleRequired))
                    {
                        item.CurOperationDescriptor = "Failed";
                        item.ItemStatus = BatchItem.Status.Failed;
                    }
                    else
                    {
                        item.CurOperationDescriptor = "Completed";
                        item.ItemStatus = BatchItem.Status.Succeeded;
                    }

                    item.Progress = 100;
                }

                m_fileWatcherTaskQuitEvent.Set(); // terminate monitoring task
                m_batchItemQueue.Statistics.PrepareForReportWriting();
                PerformFinalBatchActions();
                m_batchItemQueue.Statistics.CompleteBatch(BatchStatistics.StoppingReason.Error);
                m_status = Status.Stopping;
                return;
            }

            // Instantiate batch item tasks and request them to start processing.
            if (m_bigFileOptions != null)
            {
                // Big-file output is one stream written in order, so only one task may write.
                m_maxNumTasks = 1;
            }

            Task[] taskArray = new Task[m_maxNumTasks];

            // Run any pre-batch commands
            ProcessDosCommands(m_project.Misc.PreBatchCommands);

            for (int i = 0; i < taskArray.Length; i++)
            {
                TaskProcessBatchItemsParams parameter = new TaskProcessBatchItemsParams();

                parameter.WaitForNewBatchItems = (fileWatcherTask != null);
                parameter.Buffers[0] = m_buffers[i, 0];
                parameter.Buffers[1] = m_buffers[i, 1];

                Task task = new Task(TaskBatchItem, parameter, m_cts.Token);

                try
                {
                    task.Start();
                    taskArray[i] = task;
                }
                catch
                {
                }
            }

            // Set only after the item tasks have started, so Pause and Stop before this point
            // still see Starting.
            m_status = Status.Started;

            try
            {
                // Wait for all batch processing tasks to complete 
                if (fileWatcherTask == null)
                {
                    Task.WaitAll(taskArray);
                }
                else
                {
                    // Wait for the monitor task to complete, and then close the queue...
                    fileWatcherTask.Wait();
                    // The queue is closed only after the watcher ends. Until then idle tasks keep
                    // waiting for new files instead of returning.
                    m_batchItemQueue.Close();

                    // Before waiting for the batch item processing tasks to complete...
                    Task.WaitAll(taskArray);
                }

                // Run any post-batch commands
                ProcessDosCommands(m_project.Misc.PostBatchCommands);

                if (m_wasAnError && m_quitBatchOnError && !m_wasCancelled)
                {
                    m_batchItemQueue.Statistics.CompleteBatch(BatchStatistics.StoppingReason.Error);
                }
                else if (m_wasCancelled)
                {
                    m_batchItemQueue.Statistics.CompleteBatch(BatchStatistics.StoppingReason.User);
                }
                else
                {
                    m_batchItemQueue.Statistics.CompleteBatch(BatchStatistics.StoppingReason.Normal);
                }
            }
            catch (AggregateException)
            {
            }
            catch (Exception)
            {
            }

            PerformFinalBatchActions();
            Log(new BatchLogEventArgs("Batch operation complete...", LogLevel.Information));

            // Quit the file watcher task thread (if it exists)
            m_status = Status.Stopping;
        }

        /// <summary>
        /// Task that implements the batch item processing, including chaining
        /// </summary>
        private void TaskBatchItem(object objectParam)
        {
            string exceptionMessage = "";
            FileStream fileWrite = null;
            AudioFileWriter audioFileWriter = null;
            AudioFileInfo fileWriterInfo = null;
            BatchStatistic batchStatistic = new BatchStatistic();
            Resample[] resampleChain = null;
            Resample rsWrite = null;

            TaskProcessBatchItemsParams parameters = (TaskProcessBatchItemsParams)objectParam;

            ManualResetEvent presenceEvent = new ManualResetEvent(true);
            float[][] buffers = parameters.Buffers;
            // Counted so IsWatching can tell when every item task is idle. The increment is not
            // interlocked.
            m_numTasks++;

            // If the queue is empty and the file watcher is running, the presence event is reset.
            // The task then blocks until a watched file adds an item, and fetches again without
            // waiting.
            BatchItem batchItem = m_batchItemQueue.GetNextItem(parameters.WaitForNewBatchItems, presenceEvent);

            if (!presenceEvent.WaitOne(0))
            {
                presenceEvent.WaitOne();
                batchItem = m_batchItemQueue.GetNextItem(false, null);
            }

            while (batchItem != null)
            {
                batchStatistic.StartTime = DateTime.Now;
                batchStatistic.FilenameIn = batchItem.FilePathIn;
                batchStatistic.FilenameOut = batchItem.FilePathOut;
                // An item reset to NotStarted was changed on disk while queued or running. It is
                // treated as cancelled here so it is dropped and picked up again rather than
                // counted as failed.
                bool wasCancelled = m_cts.IsCancellationRequested || batchItem.ItemStatus == BatchItem.Status.NotStarted;
                bool wasProcessed = false;
                FileStream fileRead = null;
                AudioFileReader audioFileReader = null;
                ProcessingChain chain = null;
                ProcessingChainData chainData = null;
                BatchLogEventArgs logEventArgs = new BatchLogEventArgs("New processing task: " + batchItem.FilePathIn, true, false, Guid.NewGuid(), LogLevel.Information);
                Log(logEventArgs);

                if (!wasCancelled)
                {
                    try
                    {
                        try
                        {
                            batchItem.CurOperationDescriptor = "Processing...";
                            bool validOutputPath = IsFilePathValid(batchItem.FilePathOut);
                            bool chainPresent = m_project.Process.ProcessingChain.PlugInInstances.Count > 0;
                            bool outputModeOverridden = batchItem.OutputFormatMode != SingleFileOptions.OutputFormatMode.Preserve;
                            bool inputAndOutputFilePathsTheSame = batchItem.FilePathIn.Equals(batchItem.FilePathOut, StringComparison.InvariantCultureIgnoreCase);

                            bool sampleRequired = m_project.Output.ExportSwitches["Sample"];
                            bool sampleOnlyRequired = m_project.Output.SampleOnlyRequired;
                            bool reportOnlyRequired = m_project.Output.ReportOnlyRequired;

                            // Preconditions to ensure we don't need to process the file

                            bool bigFileExport = (m_bigFileOptions != null) && validOutputPath && (sampleRequired || chainPresent);
                            // With no chain, no format change and no big-file output, the input is
                            // copied as it is instead of decoded.
                            bool mustCopyInputFile = !chainPresent && !outputModeOverridden && !bigFileExport;
                            bool analysisExportOrSampleOnly = reportOnlyRequired || mustCopyInputFile || (!sampleRequired && !chainPresent);
                            bool fileNeedsToBeCopied = sampleRequired && mustCopyInputFile && !inputAndOutputFilePathsTheSame;

                            // Generate error message if the output path is badly formed
                            if (!validOutputPath)
                            {
                                if (batchItem.FilePathOut == "")
                                {
                                    Log(new BatchLogEventArgs("An output filename for this task was not generated: " + batchItem.FilePathIn, false, false, logEventArgs.LogTaskId, LogLevel.Error));
                                }
                                else if (batchItem.FilePathOut.Length >= MaxPathLen)
                                {
                                    Log(new BatchLogEventArgs("The length of the generated output filename for this task exceeds 260 characters: " + batchItem.FilePathOut, false, false, logEventArgs.LogTaskId, LogLevel.Error));
                                }
                                else if (Path.GetFileNameWithoutExtension(batchItem.FilePathOut) == "")
                                {
                                    Log(new BatchLogEventArgs("An invalid output filename was generated for the task: " + batchItem.FilePathIn, false, false, logEventArgs.LogTaskId, LogLevel.Error));
                                }

                                InitializeBatchItemsStatistic(batchItem, ref batchStatistic, ref fileRead, ref audioFileReader);
                                batchItem.Progress = 100;
                                batchItem.FilePathToUseForExport = BatchItem.ExportFilePath.Input; // pretend for purposes of report compilation
                                // With a bad path no output is written. The item still counts as
                                // processed unless sample output was required.
                                wasProcessed = !sampleOnlyRequired && (!chainPresent || !sampleRequired);
                            }

                            else if (analysisExportOrSampleOnly)
                            {
                                InitializeBatchItemsStatistic(batchItem, ref batchStatistic, ref fileRead, ref audioFileReader);

                                // Copy the input file to the desired output path if switched accordingly
                                if (fileNeedsToBeCopied)
                                {
                                    if (!Directory.Exists(Path.GetDirectoryName(batchItem.FilePathOut)))
                                    {
                                        Directory.CreateDirectory(Path.GetDirectoryName(batchItem.FilePathOut));
                                    }

                                    File.Copy(batchItem.FilePathIn, batchItem.FilePathOut, true);
                                }

                                batchItem.Progress = 100;
                                batchItem.FilePathToUseForExport = fileNeedsToBeCopied ? BatchItem.ExportFilePath.Output : BatchItem.ExportFilePath.Input;
                                wasProcessed = true;
                            }
                            else
                            {
                                // We're definitely going to process the file, not being copied across

                                // initialize reader ...
                                InitializeReader(batchItem, batchStatistic, ref fileRead, ref audioFileReader);

                                // Initialize the file writer
                                InitializeWriterFileInfo(batchItem.UniqueFilePathOut, audioFileReader, batchItem, batchStatistic, ref fileWriterInfo);

                                // Instantiate and initialize the process chain to the supplied sample rate, bit depth and Project
                                InitializeChain(buffers, audioFileReader, fileWriterInfo, out chainData, out chain, out resampleChain);

                                ProgressTracker progress = new ProgressTracker();

                                if (!chain.RequiresFileAnalysis)
                                {
                                    progress.CurOperation = 0;
                                    // Progress steps when processing by segments: one read, one
                                    // write and one step per plug-in for each full segment. For
                                    // 1,000,000 frames and 2 plug-ins, (2*1000000 +
                                    // 2*1000000)/131072 = 30, and a partial last segment adds 2 +
                                    // 2 more.
                                    progress.NumOperations = (uint)((2 * audioFileReader.FileInfo.NumFrames + (uint)m_project.Process.ProcessingChain.PlugInInstances.Count * audioFileReader.FileInfo.NumFrames) / InitialReadSizeInFrames);

                                    if (audioFileReader.FileInfo.NumFrames % InitialReadSizeInFrames != 0)
                                    {
                                        progress.NumOperations += (uint)(2 + m_project.Process.ProcessingChain.PlugInInstances.Count);
                                    }
                                }
                                else if (chain.RequiresFileAnalysis)
                                {
                                    // In analysis mode each stage reports 0 to 100 percent: read
                                    // and write take 100 each, every plug-in takes 100 to process
                                    // and another 100 if it analyses first.
                                    progress.NumOperations = 2 * 100;

                                    foreach (IProcessingChainItem chainItem in m_project.Process.ProcessingChain.PlugInInstances)
                                    {
                                        progress.NumOperations += 100;

                                        if (chainItem.RequiresFileAnalysis)
                                        {
                                            progress.NumOperations += 100;
                                        }
                                    }
                                }

                                bool yetToReachEndOfFile = true;

                                while (yetToReachEndOfFile)
                                {
                                    // Read a segment of source data for import - returns false if EOF
                                    yetToReachEndOfFile = ProcessRead(audioFileReader, batchItem, chainData, chain.RequiresFileAnalysis, progress, out wasCancelled);

                                    if (wasCancelled)
                                    {
                                        break;
                                    }

                                    // Now initiate the chain operation (filtering)
                                    ProcessChain(chainData, chain, batchItem, resampleChain, progress, out wasCancelled);

                                    if (wasCancelled)
                                    {
                                        break;
                                    }

                                    // Write the segment of chain processed source to destination
                                    ProcessWrite(ref fileWrite, ref audioFileWriter, fileWriterInfo, batchItem, chainData, ref rsWrite, chain.RequiresFileAnalysis, progress, out wasCancelled);

                                    if (wasCancelled)
                                    {
                                        break;
                                    }

                                    if (!chain.RequiresFileAnalysis)
                                    {
                                        UpdateBatchItemProgress(batchItem, progress);
                                    }
                                }

                                if (!wasCancelled)
                                {
                                    wasProcessed = true;
                                }
                            }

                            if (!wasCancelled && wasProcessed)
                            {
                                Log(new BatchLogEventArgs("Processing task complete", false, true, logEventArgs.LogTaskId, LogLevel.Information));
                            }
                            else if (!wasCancelled)
                            {
                                Log(new BatchLogEventArgs("Processing task failed:", false, true, logEventArgs.LogTaskId, LogLevel.Information));
                            }
                        }
                        catch(Exception ex)
                        {
                            exceptionMessage = "Exception: " + ex.Message;

                            if (ex.InnerException != null)
                            {
                                exceptionMessage += Environment.NewLine + "Inner exception: " + ex.InnerException.Message;
                            }

                            Log(new BatchLogEventArgs("Processing task failed: " + exceptionMessage, false, true, logEventArgs.LogTaskId, LogLevel.Error));
                        }
                    }
                    finally
                    {
                        TerminateReader(ref fileRead, ref audioFileReader);
                        TerminateChain(ref chain, batchItem.FilePathOut);

                        if (m_bigFileOptions == null)
                        {
                            // Processing writes to UniqueFilePathOut. The temporary file is copied
                            // over FilePathOut only when the two paths differ and the item
                            // finished; a failed copy fails the item.
                            string copyError = TerminateWriter(ref fileWrite, ref audioFileWriter, batchItem, !wasCancelled && wasProcessed && batchItem.FilePathOut != batchItem.UniqueFilePathOut);
                            if (copyError != null)
                            {
                                wasProcessed = false;
                                exceptionMessage = "Exception: " + copyError;
                            }
                        }
                        else
                        {
                            if (m_bigFileOptions.SilenceDuration > 0 && audioFileWriter != null && chainData != null)
                            {
                                // Gap of silence after each big-file part, converted from
                                // milliseconds to frames. For 500 ms at 44100 Hz that is 22050
                                // frames, written in chunks the size of the input buffer.
                                uint samplesOfSilence = (uint)(((float)m_bigFileOptions.SilenceDuration / 1000) * audioFileWriter.FileInfo.SampleRate);

                                while (samplesOfSilence > 0)
                                {
                                    uint frames = (uint)((AudioBotPlugIns.AudioFile)chainData.Input).Data.Length / audioFileWriter.FileInfo.NumChannels;

                                    if (frames > samplesOfSilence)
                                    {
                                        frames = samplesOfSilence;
                                    }

                                    for (int i = 0; i < frames; i++)
                                    {
                                        for (int ch = 0; ch < audioFileWriter.FileInfo.NumChannels; ch++)
                                        {
                                            ((AudioBotPlugIns.AudioFile)chainData.Input).Data[i * audioFileWriter.FileInfo.NumChannels + ch] = 0;
                                        }
                                    }

                                    chainData.Input.SegmentFrames = frames;

                                    ProcessWrite(ref fileWrite, ref audioFileWriter, fileWriterInfo, batchItem, chainData, ref rsWrite, false, null, out wasCancelled);
                                    samplesOfSilence -= frames;
                                }
                            }
                        }
                    }
                }

                if (batchItem.ItemStatus == BatchItem.Status.NotStarted)
                {
                    Log(new BatchLogEventArgs("Processing task was restarted due to file change: " + batchItem.FilePathIn, LogLevel.Information));
                }
                else if (wasCancelled)
                {
                    m_wasCancelled = true;

                    if (m_targetStatus == StatusTarget.Stop)
                    {
                        Log(new BatchLogEventArgs("Processing task cancelled", false, true, logEventArgs.LogTaskId, LogLevel.Information));
                        batchItem.CurOperationDescriptor = "Cancelled";
                        batchItem.ItemStatus = BatchItem.Status.Cancelled;
                    }
                    else if (m_targetStatus == StatusTarget.Pause)
                    {
                        Log(new BatchLogEventArgs("Processing task paused", false, true, logEventArgs.LogTaskId, LogLevel.Information));
                        batchItem.CurOperationDescriptor = "Paused";
                        batchItem.ItemStatus = BatchItem.Status.Paused;
                    }
                }
                else if (wasProcessed)
                {
                    batchItem.CurOperationDescriptor = "Completed";
                    batchItem.ItemStatus = BatchItem.Status.Succeeded;
                    batchItem.Progress = 100;
                    batchStatistic.StopTime = DateTime.Now;
                    batchStatistic.WasSuccessful = true;
                    m_batchItemQueue.Statistics.CompleteBatchItem(batchStatistic);
                }
                else if (!wasProcessed)
                {
                    batchItem.CurOperationDescriptor = "Failed";
                    batchItem.ItemStatus = BatchItem.Status.Failed;
                    batchItem.Progress = 100;
                    batchStatistic.StopTime = DateTime.Now;
                    batchStatistic.WasSuccessful = false;
                    m_batchItemQueue.Statistics.CompleteBatchItem(batchStatistic);

                    m_wasAnError = true;
                    OnBatchError(new BatchErrorEventArgs(exceptionMessage, batchItem.FilePathIn));
                }

                try
                {
                    if (batchItem.ItemStatus != BatchItem.Status.Succeeded)
                    {
                        // Removes a partial or stale output for anything that did not succeed,
                        // including cancelled and failed items; in Overwrite mode that is the
                        // temporary file, never the input.
                        File.Delete(batchItem.UniqueFilePathOut);
                    }
                }
                catch (Exception)
                {
                }

                if (wasCancelled || m_status == Status.Stopping)
                {
                    TerminateBigFile(ref fileWrite, ref audioFileWriter, batchItem, true);
                    break; // call it quits...
                }
                else if (m_wasAnError && m_quitBatchOnError)
                {
                    TerminateBigFile(ref fileWrite, ref audioFileWriter, batchItem, true);

                    m_targetStatus = StatusTarget.Stop;
                    m_status = Status.Stopping;
                    m_cts.Cancel();
                    m_fileWatcherTaskQuitEvent.Set(); // terminate monitoring task
                    break;
                }

                batchItem = m_batchItemQueue.GetNextItem(parameters.WaitForNewBatchItems, presenceEvent);

                if (!presenceEvent.WaitOne(0))
                {
                    presenceEvent.WaitOne();
                    batchItem = m_batchItemQueue.GetNextItem(false, null);
                }

                // The last task to find the queue empty closes the combined output and keeps the
                // file.
                if (batchItem == null && m_bigFileOptions != null)
                {
                    TerminateBigFile(ref fileWrite, ref audioFileWriter, batchItem, false);
                }
            }
        }

        /// <summary>
        /// Task that implements watching Windows folder structure for changes and new files, and adding these to the batch item queue for processing
        /// </summary>
        private void TaskFileWatcher(object objectParam)
        {
            if (!(objectParam is TaskFileWatcherParams))
            {
                throw new ArgumentException("BatchFileWatcherTask input parameter is wrong type");
            }

            TaskFileWatcherParams parameters = objectParam as TaskFileWatcherParams;
            BatchWatchedFile[] batchWatchedFiles = new BatchWatchedFile[parameters.WatchedFolders.Count];
            bool atLeastOneWatchFolderExists = false;

            // Set up the batch watch files
            for (int i = 0; i < batchWatchedFiles.Length; i++)
            {
                if (Directory.Exists(parameters.WatchedFolders[i]))
                {
                    batchWatchedFiles[i] = new BatchWatchedFile(parameters.WatchedFolders[i], FileChanged, FileRenamed, FileDeleted);
                    batchWatchedFiles[i].Start(); // start watching the folder specified for new files
                    atLeastOneWatchFolderExists = true;
                }
            }

            if (atLeastOneWatchFolderExists)
            {
                m_fileWatcherTaskQuitEvent.WaitOne();
                // The event is manual-reset, so it is cleared here to let a later batch's watcher
                // wait again.
                m_fileWatcherTaskQuitEvent.Reset();
            }

            for (int i = 0; i < batchWatchedFiles.Length; i++)
            {
                if (batchWatchedFiles[i] != null)
                {
                    batchWatchedFiles[i].Stop();
                }
            }
        }

        /// <summary>
        /// Called by the file watcher in response to a file changed event
        /// </summary>
        /// <param name="path">path to the file that has changed</param>
        private void FileChanged(string path)
        {
            if (m_batchItemQueue.IsFileAnOutput(path))
                return; // don't watch outputs

            if (!m_filter.Validate(path))
                return;

            // Blocks until the writer releases the file. If the file cannot be opened for another
            // reason, for example because it has gone, the event is ignored.
            if (!WaitForFile(path))
            {
                return;
            }

            BatchItem item = new BatchItem(); // item to add to queue

            InitializeBatchItem(ref item, path);

            if (m_bigFileOptions == null)
            {
                m_batchItemQueue.MakeOutputFilesUnique();
            }

            m_batchItemQueue.AddItem(item, true);
        }

        /// <summary>
        /// Called by the file watcher in response to a file renamed event
        /// </summary>
        /// <param name="oldPath">path to the old file</param>
        /// <param name="newPath">path to the new file</param>
        private void FileRenamed(string oldPath, string newPath)
        {
            // Ensure that old file was an input file
            if (m_batchItemQueue.IsFileAnOutput(oldPath))
                return; // don't watch outputs

            if (!m_batchItemQueue.IsFileAnInput(oldPath))
                return;

            if (!WaitForFile(newPath))
            {
                return;
            }

            // Delete any corresponding output file
            string outputPath = m_batchItemQueue.OutputPathFromInputPath(oldPath);
            m_batchItemQueue.RemoveFile(oldPath);

            try
            {
                // An output that is the input file itself is never deleted.
                if (outputPath != "" && !oldPath.Equals(outputPath, StringComparison.InvariantCultureIgnoreCase) && File.Exists(outputPath))
                {
                    File.Delete(outputPath);
                }
            }
            catch (Exception)
            {
            }

            // Replace with new file
            BatchItem item = new BatchItem(); // item to add to queue
            InitializeBatchItem(ref item, newPath);

            if (m_bigFileOptions == null)
            {
                m_batchItemQueue.MakeOutputFilesUnique();
            }

            m_batchItemQueue.AddItem(item, true);
        }

        /// <summary>
        /// Called by the file watcher in response to a file deleted event
        /// </summary>
        /// <param name="path">path to the file that has been deleted</param>
        private void FileDeleted(string path)
        {
            // Ensure that deleted file was an input file
            if (!m_batchItemQueue.IsFileAnInput(path))
                return;

            // Delete any corresponding output file
            string outputPath = m_batchItemQueue.OutputPathFromInputPath(path);
            m_batchItemQueue.RemoveFile(path);

            try
            {
                if (outputPath != "" && !path.Equals(outputPath, StringComparison.InvariantCultureIgnoreCase) && File.Exists(outputPath))
                {
                    File.Delete(outputPath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method waits until the file can be opened. This resolves issue where copy is still releasing file lock and we cannot access it
        /// </summary>
        /// <param name="path">path that is locked</param>
        /// <returns>True if the file can be accessed</returns>
        private bool WaitForFile(string path)
        {
            FileInfo info = new FileInfo(path);

            try
            {
                while (IsFileLocked(info))
                {
                    Thread.Sleep(50);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method to determine whether a file is locked (in use)
        /// </summary>
        /// <param name="file">file to check</param>
        /// <returns>true if file is locked</returns>
        private static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException) when (File.Exists(file.FullName))
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //a file that does not exist (has gone) throws on to the caller
                return true;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Method determines the largest input file by checking size and also returns the number of channels specified for output. This information is used 
        /// to determine the buffer size and to allocate memory accordingly.
        /// </summary>
        /// <param name="project">reference to the Project item containing all the required operation's parameters</param>
        /// <param name="buffers">pointer to the buffers to run the process operation</param>
        /// <param name="numberOfTasksToDeploy">number of batch item tasks that the buffers allow for</param>
        private bool PreprocessBatchQueue(Project project, float[,][] buffers, out int numberOfTasksToDeploy)
        {
            numberOfTasksToDeploy = 1;

            int largestSizeOfInput = 0;
            int bufferSize = InitialReadSizeInFrames * MaxNumChannels;
            uint maxChannels = 1;
            bool requiresSameOutputFormat = m_bigFileOptions != null && m_project.Output.SingleFile.FormatMode == SingleFileOptions.OutputFormatMode.Preserve;
            AudioFormat expectedFormat = default(AudioFormat);

            foreach (string inputPath in project.InputFiles)
            {
                FileStream fileRead = null;
                AudioFileReader reader = null;

                try
                {
                    fileRead = new FileStream(inputPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    reader = new AudioFileReader(fileRead);

                    if (project.Process.ProcessingChain.RequiresFileAnalysis)
                    {
                        // With file analysis the whole file is read as one segment, so the buffer
                        // must hold every sample of the largest input.
                        largestSizeOfInput = (int)(reader.FileInfo.NumFrames * reader.FileInfo.NumChannels);
                        if (bufferSize < largestSizeOfInput)
                        {
                            bufferSize = largestSizeOfInput;
                        }
                    }

                    if (maxChannels < reader.FileInfo.NumChannels)
                    {
                        maxChannels = reader.FileInfo.NumChannels;
                    }

                    // The first readable file sets the reference format. In single-file Preserve
                    // mode any later file in another format fails preprocessing. Files that cannot
                    // be opened are skipped without failing.
                    if (expectedFormat == default(AudioFormat))
                    {
                        expectedFormat = reader.FileInfo.Format;
                    }
                    else if (requiresSameOutputFormat && expectedFormat != reader.FileInfo.Format)
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader = null;
                    }

                    if (fileRead != null)
                    {
                        fileRead.Close();
                        fileRead = null;
                    }
                }
            }

            foreach (IProcessingChainItem chainItem in project.Process.ProcessingChain.PlugInInstances)
            {
                if (maxChannels < chainItem.MinimumChannelsInput)
                {
                    // Buffer grows in whole-number steps when a plug-in needs more channels than
                    // any input has; for example 1 to 2 channels doubles it.
                    bufferSize *= chainItem.MinimumChannelsInput / (int)maxChannels;
                    maxChannels = (uint)chainItem.MinimumChannelsInput;
                }
            }

            // Tasks that fit in the memory budget: two buffers of bufferSize floats, four bytes
            // each. With no analysis bufferSize is 262144, so 524288000 / (262144 * 2 * 4) = 250,
            // capped to 5. A whole-file buffer of 100 million samples gives 0 here, so one task
            // runs, past the budget.
            int maxNumTasks = TargetMemoryUsage / (bufferSize * MaxNumChannels * 4);

            if (maxNumTasks > MaxNumTasks)
            {
                maxNumTasks = MaxNumTasks;
            }
            else if (maxNumTasks < 1)
            {
                maxNumTasks = 1;
            }

            // Prepare the the buffers to handle the largest file encountered
            for (int task = 0; task < maxNumTasks; task++)
            {
                for (int ch = 0; ch < MaxNumChannels; ch++)
                {
                    if (buffers[task, ch] == null || buffers[task, ch].Length < bufferSize)
                    {
                        buffers[task, ch] = new float[bufferSize];
                    }
                }
            }

            numberOfTasksToDeploy = maxNumTasks;
            return true;
        }
        #endregion

        #region InternalEvents
        /// <summary>
        /// Event is used for internal communication that the batch has completed
        /// </summary>
        public event BatchCompleteHandler BatchStopped
        {
            add
            {
                BatchCompleteHandler temp = m_batchStopped;
                BatchCompleteHandler comparand;
                do
                {
                    comparand = temp;
                    BatchCompleteHandler value2 = (BatchCompleteHandler)System.Delegate.Combine(comparand, value);
                    // Lock-free subscribe: if another thread changed the list in the meantime, the
                    // combine is retried.
                    temp = System.Threading.Interlocked.CompareExchange(ref m_batchStopped, value2, comparand);

                }
                while (temp != comparand);
            }

            remove
            {
                BatchCompleteHandler temp = m_batchStopped;
                BatchCompleteHandler comparand;

                do
                {
                    comparand = temp;
                    BatchCompleteHandler value2 = (BatchCompleteHandler)System.Delegate.Remove(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref m_batchStopped, value2, comparand);

                }
                while (temp != comparand);
            }
        }

        /// <summary>
        /// Event is used for internal communication that the batch has paused
        /// </summary>
        public event BatchCompleteHandler BatchPaused
        {
            add
            {
                BatchCompleteHandler temp = m_batchPaused;
                BatchCompleteHandler comparand;

                do
                {
                    comparand = temp;
                    BatchCompleteHandler value2 = (BatchCompleteHandler)System.Delegate.Combine(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref m_batchPaused, value2, comparand);

                }
                while (temp != comparand);
            }

            remove
            {
                BatchCompleteHandler temp = m_batchPaused;
                BatchCompleteHandler comparand;

                do
                {
                    comparand = temp;
                    BatchCompleteHandler value2 = (BatchCompleteHandler)System.Delegate.Remove(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref m_batchPaused, value2, comparand);

                }
                while (temp != comparand);
            }
        }

        /// <summary>
        /// Event is used for internal communication that the batch has encountered an error
        /// </summary>
        public event BatchErrorHandler BatchError
        {
            add
            {
                BatchErrorHandler temp = m_batchError;
                BatchErrorHandler comparand;

                do
                {
                    comparand = temp;
                    BatchErrorHandler value2 = (BatchErrorHandler)System.Delegate.Combine(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref m_batchError, value2, comparand);

                }
                while (temp != comparand);
            }

            remove
            {
                BatchErrorHandler temp = m_batchError;
                BatchErrorHandler comparand;

                do
                {
                    comparand = temp;
                    BatchErrorHandler value2 = (BatchErrorHandler)System.Delegate.Remove(comparand, value);
                    temp = System.Threading.Interlocked.CompareExchange(ref m_batchError, value2, comparand);

                }
                while (temp != comparand);
            }
        }

        /// <summary>
        /// Receives batch item completion event.
        /// </summary>
        /// <param name="e">arguments.</param>
        private void OnBatchStopped(EventArgs e)
        {
            if (m_batchStopped != null)
            {
                foreach (Delegate dele in m_batchStopped.GetInvocationList())
                {
                    ISynchronizeInvoke syncer = dele.Target as ISynchronizeInvoke;

                    if (syncer == null)
                    {
                        dele.DynamicInvoke(new object[] { this, e });
                    }
                    else
                    {
                        // Handlers on controls are marshalled to their UI thread; other handlers
                        // run on the batch thread.
                        syncer.BeginInvoke(dele, new object[] { this, e });
                    }
                }
            }
        }

        /// <summary>
        /// Receives batch paused event.
        /// </summary>
        /// <param name="e">Event args.</param>
        private void OnBatchPaused(EventArgs e)
        {
            if (m_batchPaused != null)
            {
                foreach (Delegate dele in m_batchPaused.GetInvocationList())
                {
                    ISynchronizeInvoke syncer = dele.Target as ISynchronizeInvoke;

                    if (syncer == null)
                    {
                        dele.DynamicInvoke(new object[] { this, e });
                    }
                    else
                    {
                        syncer.BeginInvoke(dele, new object[] { this, e });
                    }
                }
            }
        }

        /// <summary>
        /// Receives batch error event.
        /// </summary>
        /// <param name="e">Event args.</param>
        private void OnBatchError(BatchErrorEventArgs e)
        {
            if (m_batchError != null)
            {
                foreach (Delegate dele in m_batchError.GetInvocationList())
                {
                    ISynchronizeInvoke syncer = dele.Target as ISynchronizeInvoke;

                    if (syncer == null)
                    {
                        dele.DynamicInvoke(new object[] { this, e });
                    }
                    else
                    {
                        syncer.BeginInvoke(dele, new object[] { this, e });
                    }
                }
            }
        }

        /// <summary>
        /// Necessary to write out log entries
        /// </summary>
        /// <param name="e">parameters to the log event</param>
        private void Log(BatchLogEventArgs e)
        {
            // A message with a task ID but no start or end flag goes into that task's log section.
            if (!e.StartTask && !e.EndTask && e.LogTaskId != Guid.Empty)
            {
                Program.LogFile.TaskWrite(e.LogTaskId, e.LogMessage);
            }
            else if (!e.StartTask && !e.EndTask)
            {
                Program.LogFile.Write(e.LogMessage, e.LogLevel);
            }
            else if (e.StartTask)
            {
                Program.LogFile.TaskStart(e.LogTaskId, e.LogMessage, e.LogLevel);
            }
            else if (e.EndTask && e.LogTaskId != Guid.Empty)
            {
                Program.LogFile.TaskEnd(e.LogTaskId, e.LogMessage);
                e.LogTaskId = Guid.Empty;
            }
        }
        #endregion

        #region ProcessWrapperMethods

        /// <summary>
        /// Initialises a batch item
        /// </summary>
        /// <param name="batchItem">reference to the batch item to initialise</param>
        /// <param name="pathIn">input file path for the file that has been watched or loaded</param>
        private void InitializeBatchItem(ref BatchItem batchItem, string pathIn)
        {
            batchItem.FilePathIn = pathIn;
            batchItem.FilePathOut = m_project.GenerateOutputFilePathUsingInputFilePath(pathIn, m_rootDirectory, out m_bigFileOptions);

            try
            {
                // A stale output from an earlier run is removed so the new output is not mistaken
                // for finished work. An output equal to the input is kept.
                if (batchItem.FilePathOut != "" && !batchItem.FilePathIn.Equals(batchItem.FilePathOut, StringComparison.InvariantCultureIgnoreCase) && File.Exists(batchItem.FilePathOut))
                {
                    File.Delete(batchItem.FilePathOut);
                }
            }
            catch (Exception)
            {
            }

            batchItem.OutputFormatMode = m_project.Output.SingleFile.FormatMode;
            batchItem.OverridenOutputFormat = m_project.Output.SingleFile.OverridenFormat;
            batchItem.CurOperationDescriptor = "Queued";
            batchItem.ItemStatus = BatchItem.Status.NotStarted;
            batchItem.Progress = 0;
        }

        /// <summary>
        /// Initialises opens/creates the input and output files and create adds a first batch item statistic
        /// </summary>
        /// <param name="batchItem">reference to the batch item to initialise</param>
        /// <param name="batchStatistic">reference to a new batch statistic</param>
        /// <param name="fileRead">input file stream to open/create</param>
        /// <param name="audioFileReader">reference to path for the initialised reader</param>
        private void InitializeBatchItemsStatistic(BatchItem batchItem, ref BatchStatistic batchStatistic,  ref FileStream fileRead, ref AudioFileReader audioFileReader)
        {
            if (!File.Exists(batchItem.FilePathIn))
            {
                return;
            }

            if (fileRead == null)
            {
                fileRead = new FileStream(batchItem.FilePathIn, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            if (m_project.Output.ExportSwitches["Report"])
            {
                audioFileReader = new AudioFileReader(fileRead);

                batchStatistic.FormatIn = audioFileReader.FileInfo.Format;
                batchStatistic.BitDepth = audioFileReader.FileInfo.BitDepthAsUInt;
                batchStatistic.Channels = audioFileReader.FileInfo.NumChannels;
                batchStatistic.SampleRate = audioFileReader.FileInfo.SampleRate;
                batchStatistic.HasMetadata = audioFileReader.FileInfo.Metadata.Formats.Count > 0;
            }
            else
            {
                batchStatistic.FormatIn = AudioFileReader.IdentifyFileFormat(fileRead, false);
            }

            batchStatistic.FormatOut = batchStatistic.FormatIn;
            batchStatistic.TotalSize = (uint)fileRead.Length;
            batchStatistic.LastModified = File.GetLastWriteTime(batchItem.FilePathIn);
        }

        /// <summary>
        /// Initialises opens/creates the input file and initializes the audio file reader and batch statistic
        /// </summary>
        /// <param name="batchItem">reference to the batch item to initialise</param>
        /// <param name="batchStatistic">reference to a new batch statistic</param>
        /// <param name="fileRead">input file stream to open/create</param>
        /// <param name="audioFileReader">path for the initialised reader</param>
        private void InitializeReader(BatchItem batchItem, BatchStatistic batchStatistic, ref FileStream fileRead, ref AudioFileReader audioFileReader)
        {
            // Open reader or fail if it does not exist or cannot be opened
            fileRead = new FileStream(batchItem.FilePathIn, FileMode.Open, FileAccess.Read, FileShare.Read);
            audioFileReader = new AudioFileReader(fileRead);

            if (audioFileReader.FileInfo.NumChannels > MaxNumChannels)
            {
                throw new Exception("Unable to process file as it contains too many channels");
            }

            batchStatistic.FormatIn = audioFileReader.FileInfo.Format;
            batchStatistic.LastModified = File.GetLastWriteTime(batchItem.FilePathIn);
            batchStatistic.BitDepth = audioFileReader.FileInfo.BitDepthAsUInt;
            batchStatistic.Channels = audioFileReader.FileInfo.NumChannels;
            batchStatistic.SampleRate = audioFileReader.FileInfo.SampleRate;
            batchStatistic.HasMetadata = audioFileReader.FileInfo.Metadata.Formats.Count > 0;
            batchStatistic.TotalSize = (uint)fileRead.Length;
        }

        /// <summary>
        /// Initialises the process chain C# objects
        /// </summary>
        /// <param name="buffers">a pointer to the buffers to use for the two data channels</param>
        /// <param name="audioFileReader">the input file read helper which contains information about the file stream</param>
        /// <param name="fileWriterInfo">describes the parameters of the output file</param>
        /// <param name="processChainData">reference to the object holding channel data</param>
        /// <param name="chain">reference to the object holding the chain for processing</param>
        /// <param name="resampleChain">array of resampling devices for transparent manipulation of channel count and sample rate</param>
        private void InitializeChain(float[][] buffers, AudioFileReader audioFileReader, AudioFileInfo fileWriterInfo, out ProcessingChainData processChainData, out ProcessingChain chain, out Resample[] resampleChain)
        {
            chain = null;
            processChainData = null;
            resampleChain = null;

            // Processing chain constructor finalises sample rate and bit depth for processing
            chain = new ProcessingChain(m_project.Process.ProcessingChain, fileWriterInfo.NumChannels, (uint)fileWriterInfo.SampleRate);

            processChainData = new ProcessingChainData();

            processChainData.ReadOffsetInFrames = 0;

            processChainData.Input = new AudioFileSegment();
            processChainData.Input.Data = buffers[0];
            processChainData.Input.Channels = audioFileReader.FileInfo.NumChannels;
            processChainData.Input.Frames = (uint)audioFileReader.FileInfo.NumFrames;
            processChainData.Input.SegmentFrames = 0; // will be set in the read loop
            processChainData.Input.SegmentOffsetInFrames = 0; // will be set in the read loop
            processChainData.Input.SampleRate = (uint)audioFileReader.FileInfo.SampleRate;
            processChainData.Input.BitDepth = AudioUtils.AudioIoBitDepthToAudioBotBitDepth(audioFileReader.FileInfo.BitDepth);
            processChainData.Input.FileName = audioFileReader.FileInfo.FilePath;
            AudioMetadataUtils.AudioIoMetadataToAudioBotMetaData(fileWriterInfo, processChainData.Input.MetaData);

            // Data channels are initialised in the read loop according to segment frames requested
            processChainData.Work = new AudioFileSegment();
            processChainData.Work.Data = buffers[1];
            processChainData.Work.Channels = audioFileReader.FileInfo.NumChannels;
            processChainData.Work.Frames = (uint)audioFileReader.FileInfo.NumFrames;
            processChainData.Work.SegmentFrames = 0; // will be set in the read loop
            processChainData.Work.SegmentOffsetInFrames = 0; // will be set in the read loop
            processChainData.Work.SampleRate = (uint)audioFileReader.FileInfo.SampleRate;
            processChainData.Work.BitDepth = AudioUtils.AudioIoBitDepthToAudioBotBitDepth(audioFileReader.FileInfo.BitDepth);
            processChainData.Work.FileName = audioFileReader.FileInfo.FilePath;
            AudioMetadataUtils.AudioIoMetadataToAudioBotMetaData(fileWriterInfo, processChainData.Work.MetaData);

            resampleChain = new Resample[chain.PlugInInstances.Count];
        }
        
        /// <summary>
        /// Sets up the file writer information parameterised (Init writer will initialise it)
        /// </summary>
        /// <param name="path">path of the file to write</param>
        /// <param name="audioFileReader">the input file's parameters</param>
        /// <param name="batchItem">reference to the batch item to initialise</param>
        /// <param name="batchStatistic">reference to a new batch statistic</param>
        /// <param name="fileWriteInfo">reference to an object used to set up the writer</param>
        private void InitializeWriterFileInfo(string path, AudioFileReader audioFileReader, BatchItem batchItem, BatchStatistic batchStatistic, ref AudioFileInfo fileWriteInfo)
        {
            if (batchItem.OutputFormatMode == SingleFileOptions.OutputFormatMode.Preserve ||
                (batchItem.OutputFormatMode == SingleFileOptions.OutputFormatMode.Convert && batchItem.OverridenOutputFormat == (int)audioFileReader.FileInfo.Format))
            {
                fileWriteInfo = new AudioFileInfo(audioFileReader.FileInfo);
            }
            else if (batchItem.OutputFormatMode == SingleFileOptions.OutputFormatMode.Convert)
            {
                fileWriteInfo = new AudioFileInfo(audioFileReader.FileInfo, (AudioFormat)batchItem.OverridenOutputFormat);
            }

            fileWriteInfo.FilePath = path;
            batchStatistic.FormatOut = audioFileReader.FileInfo.Format;
        }

        /// <summary>
        /// Initialises opens/creates the output file and initializes the audio file writer
        /// </summary>
        /// <param name="batchItem">reference to the batch item to initialise</param>
        /// <param name="fileWriteInfo">file parameters to use to create the writer</param>
        /// <param name="fileWrite">reference to the output file stream to open/create</param>
        /// <param name="audioFileWriter">reference to path for the initialised writer</param>
        private void InitializeWriter(BatchItem batchItem, AudioFileInfo fileWriteInfo, ref FileStream fileWrite, ref AudioFileWriter audioFileWriter)
        {
            string path = batchItem.UniqueFilePathOut;

            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }

            if (fileWrite == null)
            {
                fileWrite = new FileStream(path, FileMode.Create);
            }

            if (fileWrite != null && audioFileWriter == null)
            {
                audioFileWriter = new AudioFileWriter(fileWrite, fileWriteInfo);
            }
        }

        /// <summary>
        /// Method used to process pre and post process dos commands
        /// </summary>
        private void ProcessDosCommands(List<string> commandList)
        {
            if (commandList == null || commandList.Count == 0)
            {
                return;
            }

            string path = "";
            
            try
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "cylerel", Program.ApplicationName, Path.DirectorySeparatorChar == '/' ? "temp.sh" : "temp.bat");

                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                }

                StreamWriter writer = null;
                writer = new StreamWriter(path, false, Encoding.ASCII);

                foreach (string command in commandList)
                {
                    writer.WriteLine(command);
                }

                writer.Close();

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = path;
                startInfo.CreateNoWindow = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.UseShellExecute = false;
                if (Path.DirectorySeparatorChar == '/') { startInfo.FileName = "/bin/sh"; startInfo.Arguments = "\"" + path + "\""; }

                Process process;
                // The script runs hidden (through /bin/sh off Windows). The call blocks until the
                // commands finish.
                process = System.Diagnostics.Process.Start(startInfo);
                process.WaitForExit();
            }
            catch (Exception exception)
            {
                Log(new BatchLogEventArgs("Failed to execute pre or post batch command: " + exception.Message, LogLevel.Error));
            }
            finally
            {
                try
                {
                    if (path != "")
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Method reads data from input file
        /// </summary>
        /// <param name="audioFileReader">the input file read helper which contains information about the file stream</param>
        /// <param name="batchitem">the current batch item (input and output file paths) being implemented in the batch process</param>
        /// <param name="processChainData">the chain data into which the file is being loaded prior to its being maniplated in the chain</param>
        /// <param name="wasCancelled">indicattes wheteher the read method was cancelled</param>
        /// <returns>true if more data is available after this segment</returns>
        private bool ProcessRead(AudioFileReader audioFileReader, BatchItem batchitem, ProcessingChainData processChainData, bool fileAnalysisRequired, ProgressTracker progress, out bool wasCancelled)
        {
            wasCancelled = false;
            uint initialOperationTotal = progress.CurOperation;

            // Read in a block of data - there should always be enough data for the following processes (flush the buffer at the end to 0)
            uint segmentLength = InitialReadSizeInFrames * audioFileReader.FileInfo.NumChannels;

            if (fileAnalysisRequired)
            {
                segmentLength = audioFileReader.FileInfo.NumChannels * (uint)audioFileReader.FileInfo.NumFrames;
            }

            // In analysis mode the task's shared buffer can be too small for this file, so a
            // larger one is given to this item only.
            if (fileAnalysisRequired && processChainData.Input.Data.Length < segmentLength)
            {
                processChainData.Input.Data = new float[segmentLength];
            }

            float[] buffer = processChainData.Input.Data;
            // The offset builds up from the frame counts actually read, because a read can return
            // fewer frames than requested.
            processChainData.ReadOffsetInFrames += processChainData.LastReadInFrames;  // cannot rely on the xChannel.SegmentOffset...
            processChainData.Input.Channels = audioFileReader.FileInfo.NumChannels;
            processChainData.Input.SegmentOffsetInFrames = processChainData.ReadOffsetInFrames;
            processChainData.Input.Frames = (uint)audioFileReader.FileInfo.NumFrames;
            processChainData.Input.SegmentFrames = segmentLength / audioFileReader.FileInfo.NumChannels;
            processChainData.Input.SampleRate = (uint)audioFileReader.FileInfo.SampleRate;
            processChainData.Input.FileName = audioFileReader.FileInfo.FilePath;
            processChainData.Input.BitDepth = AudioUtils.AudioIoBitDepthToAudioBotBitDepth(audioFileReader.FileInfo.BitDepth);

            // Update the segment buffer according to the sample rate and requested frames (does not have to be same as allocated...)
            processChainData.Input.SegmentFrames = audioFileReader.Read(ref buffer, 0, processChainData.Input.SegmentFrames, delegate(uint percent, string taskDescriptor)
            {
                if (fileAnalysisRequired)  // We get the progress from file analysis from different chain items...
                {
                    // We use the last bit of the progress to update the file reading progress
                    progress.CurOperation = initialOperationTotal + percent;
                    UpdateBatchItemProgress(batchitem, progress);
                }

                return m_cts.IsCancellationRequested || batchitem.ItemStatus == BatchItem.Status.NotStarted;  // flag to cancel!
            }, out wasCancelled);

            if (processChainData.Input.SegmentFrames > 0 && !fileAnalysisRequired)
            {
                progress.CurOperation++; // (make sure that last percent is 100!!)
            }
            else if (processChainData.Input.SegmentFrames > 0)
            {
                // The reader returned a different frame count than the header gave, so every frame
                // total is set to the real count. Without this the end-of-file check and the chain
                // would use the wrong length.
                if (processChainData.Input.SegmentFrames != processChainData.Input.Frames)
                {
                    processChainData.Input.Frames = processChainData.Input.SegmentFrames;
                    processChainData.Work.Frames = processChainData.Input.SegmentFrames;
                    audioFileReader.FileInfo.NumFrames = processChainData.Input.SegmentFrames;
                }

                progress.CurOperation = initialOperationTotal + 100; // finalise the progress according to the ProcessRead
            }

            processChainData.LastReadInFrames = processChainData.Input.SegmentFrames;  // used for next read...

            // Return false when file is read...
            if (processChainData.Input.SegmentFrames == 0)
            {
                return false;
            }

            // True while frames remain past this segment; a read that returns 0 frames ends the
            // loop.
            return (processChainData.Input.SegmentOffsetInFrames + processChainData.Input.SegmentFrames < audioFileReader.FileInfo.NumFrames);
        }

        /// <summary>
        /// Method processes data read from source
        /// </summary>
        /// <param name="processChainData">the data object being processed in the chain</param>
        /// <param name="chain">the processing chain</param>
        /// <param name="batchitem">the current batch item (input and output file paths) being implemented in the batch process</param>
        /// <param name="resampleChain">an array of resample devices, one per chain element, used to convert input sample rates to expected sample rate</param>
        /// <param name="progress">the progress (out of 100) of the process being performed on the file</param>
        /// <param name="wasCancelled">true if the operation was cancelled</param>
        private void ProcessChain(ProcessingChainData processChainData, ProcessingChain chain, BatchItem batchitem, Resample[] resampleChain, ProgressTracker progress, out bool wasCancelled)
        {
            wasCancelled = false;

            if (processChainData.Input.SegmentFrames > 0)
            {
                uint expectedChannels = 0;
                ProcessProgress processProgress = null;
                uint initialOperationTotal = progress.CurOperation;

                for (int item = 0; item < chain.PlugInInstances.Count; item++)
                {
                    IProcessingChainItem chainItem = chain.PlugInInstances[item];

                    // Update to the number of channels that this will accept
                    expectedChannels = processChainData.Input.Channels;

                    if (expectedChannels < chainItem.MinimumChannelsInput)
                    {
                        expectedChannels = (uint)chainItem.MinimumChannelsInput;
                    }
                    else if (expectedChannels > chainItem.MaximumChannelsInput)
                    {
                        expectedChannels = (uint)chainItem.MaximumChannelsInput;
                    }

                    processChainData.AdaptInput(expectedChannels, chainItem.SampleRateInput, ref resampleChain[item]);

                    // Process the analysis stage in the chain item
                    initialOperationTotal = progress.CurOperation;

                    if (chainItem.RequiresFileAnalysis)
                    {
                        chainItem.Analyse(processChainData, delegate(uint percent, string taskDescriptor)
                                    {
                                        if (chainItem.RequiresFileAnalysis)
                                        {
                                            progress.CurOperation = initialOperationTotal + percent;
                                            UpdateBatchItemProgress(batchitem, progress);
                                        }

                                        return m_cts.IsCancellationRequested || batchitem.ItemStatus == BatchItem.Status.NotStarted;  // flag to cancel!
                                    }, out wasCancelled);
                    }

                    if (chainItem.RequiresFileAnalysis)
                    {
                        progress.CurOperation = initialOperationTotal + 100; // make sure we're finalised
                    }

                    // Process the read data
                    initialOperationTotal = progress.CurOperation;

                    // The process callback is created once and reused for every plug-in. It reads
                    // initialOperationTotal, which is set again before each plug-in.
                    chainItem.Process(processChainData, processProgress ?? (processProgress = delegate(uint percent, string taskDescriptor)
                    {
                        if (chain.RequiresFileAnalysis)  // We get the progress from file analysis from different chain items...
                        {
                            // We use the last bit of the progress to update the file reading progress
                            progress.CurOperation = initialOperationTotal + percent;
                            UpdateBatchItemProgress(batchitem, progress);
                        }

                        return m_cts.IsCancellationRequested || batchitem.ItemStatus == BatchItem.Status.NotStarted;  // flag to cancel!
                    }), out wasCancelled);

                    // Each plug-in writes to Work, and the swap makes that result the next
                    // plug-in's Input.
                    processChainData.SwapBuffers();

                    if (!chain.RequiresFileAnalysis)
                    {
                        progress.CurOperation++; // make sure that the last pecentage is 100
                    }
                    else
                    {
                        progress.CurOperation = initialOperationTotal + 100; // make sure we're finalised
                    }

                    if (wasCancelled)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Method writes data to desination
        /// </summary>
        /// <param name="fileWrite">reference to the output file stream</param>
        /// <param name="batchItem">the current batch item (input and output file paths) being implemented in the batch process</param>
        /// <param name="processChainData">the data object being written to the output file after processing in the chain</param>
        /// <param name="wasCancelled">true if the operation was cancelled</param>
        private void ProcessWrite(ref FileStream fileWrite, ref AudioFileWriter audioFileWriter, AudioFileInfo fileWriteInfo, BatchItem batchItem, ProcessingChainData processChainData, ref Resample resampleWrite, bool fileAnalysisRequired, ProgressTracker progress, out bool wasCancelled)
        {
            wasCancelled = false;
            uint initialOperationTotal = 0;

            if (progress != null)
            {
                initialOperationTotal = progress.CurOperation;
            }

            if (processChainData.Input.SegmentFrames > 0)
            {
                // The writer is created at the first segment, so the output can take the channel
                // count, rate and bit depth the chain actually produced.
                if (audioFileWriter == null)
                {
                    AudioMetadataUtils.AudioBotMetaDataToAudioIoMetadata(processChainData.Input.MetaData, fileWriteInfo);

                    // Set the file specs to that of the chain processed data (must clear metadata if re-saving...)
                    if (m_project.Output.SingleFile.KeepChainFormatModifications)
                    {
                        fileWriteInfo.Reinitialize(processChainData.Input.Channels, processChainData.Input.SampleRate, AudioUtils.AudioBotBitDepthToAudioIoBitDepth(processChainData.Input.BitDepth));
                    }

                    InitializeWriter(batchItem, fileWriteInfo, ref fileWrite, ref audioFileWriter);
                }

                processChainData.AdaptInput(audioFileWriter.FileInfo.NumChannels, (uint)audioFileWriter.FileInfo.SampleRate, ref resampleWrite);

                if (m_project.Output.SingleFile.ClipChainOutput)
                {
                    processChainData.ClipInput();
                }

                audioFileWriter.Write(processChainData.Input.Data, processChainData.Input.SegmentFrames, delegate(uint percent, string taskDescriptor)
                {
                    if (progress != null)
                    {
                        if (fileAnalysisRequired)  // We provide the last bit of the processing progress here as this is all manipulation of file output
                        {
                            // We use the last bit of the progress to update the file reading progress
                            progress.CurOperation = initialOperationTotal + percent;
                            UpdateBatchItemProgress(batchItem, progress);
                        }
                    }

                    return m_cts.IsCancellationRequested || batchItem.ItemStatus == BatchItem.Status.NotStarted; // flag to cancel!
                }, out wasCancelled);

                if (progress != null && !fileAnalysisRequired)
                {
                    progress.CurOperation++;  // make sure it gets to 100!
                }
                else if (progress != null)
                {
                    progress.CurOperation = initialOperationTotal + 100; // finalise the progress according to the ProcessWrite
                }
            }
        }

        /// <summary>
        /// Method terminates the input file
        /// </summary>
        /// <param name="fileRead">the input file stream</param>
        /// <param name="audioFileReader">the input file read helper which contains information about the file stream</param>
        private void TerminateReader(ref FileStream fileRead, ref AudioFileReader audioFileReader)
        {
            if (audioFileReader != null)
            {
                audioFileReader.Close();
                audioFileReader = null;
            }

            if (fileRead != null)
            {
                fileRead.Close();
                fileRead = null;
            }
        }

        /// <summary>
        /// Method terminates the process chain
        /// </summary>
        /// <param name="chain">reference to the object holding the chain for processing</param>
        private void TerminateChain(ref ProcessingChain chain, string destPath)
        {
            if (chain != null)
            {
                foreach (IProcessingChainItem chainItem in chain.PlugInInstances)
                {
                    chainItem.ProcessComplete();
                    chainItem.WriteOutputs(destPath);
                    chainItem.Terminate();
                }

                chain.Clear();
                chain = null;
            }
        }

        /// <summary>
        /// Method terminates the output file
        /// </summary>
        /// <param name="fileWrite">the output file stream</param>
        /// <param name="audioFileWriter">reference to the output file write helper which contains information about the file stream</param>
        /// <param name="batchItem">reference to the batch item specifying input and test output file paths</param>
        /// <param name="copy">true to copy the intermediate file generated to the output file path</param>
        /// <returns>the message of the copy's error, or null when it did not fail</returns>
        private string TerminateWriter(ref FileStream fileWrite, ref AudioFileWriter audioFileWriter, BatchItem batchItem, bool copy)
        {
            string path = "";
            string copyError = null;

            if (fileWrite != null)
            {
                path = fileWrite.Name;
            }

            if (audioFileWriter != null)
            {
                audioFileWriter.Close();
                audioFileWriter = null;
            }

            if (fileWrite != null)
            {
                fileWrite.Close();
                fileWrite = null;
            }

            if (copy && path != "")
            {
                try
                {
                    System.IO.File.Copy(path, batchItem.FilePathOut, true);
                }
                catch (Exception ex)
                {
                    copyError = ex.Message;
                }

                try
                {
                    File.Delete(path);
                }
                catch (Exception)
                {
                }
            }

            return copyError;
        }

        /// <summary>
        /// Method terminates the output file for a big file operation, optionally deleting the file if it's not fully complete
        /// </summary>
        /// <param name="fileWrite">the output file stream</param>
        /// <param name="audioFileWriter">reference to the output file write helper which contains information about the file stream</param>
        /// <param name="batchItem">reference to the batch item specifying input and test output file paths</param>
        /// <param name="delete">true to delete the output file on termination, false to retain it</param>
        private void TerminateBigFile(ref FileStream fileWrite, ref AudioFileWriter audioFileWriter, BatchItem batchItem, bool delete)
        {
            if (m_bigFileOptions != null)
            {
                TerminateWriter(ref fileWrite, ref audioFileWriter, batchItem, false);

                try
                {
                    if (delete && batchItem != null)
                    {
                        File.Delete(batchItem.FilePathOut);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Method performs final action after the batch operation
        /// </summary>
        private void PerformFinalBatchActions()
        {
            // Exports and reports are skipped when the batch was cancelled or quit because of an
            // error.
            if ((m_wasAnError && m_quitBatchOnError) || m_wasCancelled)
            {
                return; // Don't do the final actions
            }

            bool chainPresent = m_project.Process.ProcessingChain.PlugInInstances.Count > 0;
            bool sampleRequired = m_project.Output.ExportSwitches["Sample"];
            bool bigFileAvailableForExport = m_bigFileOptions != null && File.Exists(m_bigFileOptions.PathWrite) && (sampleRequired || chainPresent);

            BatchFinalActionParameters parameters = new BatchFinalActionParameters();
            parameters.Project = m_project;
            parameters.UseBigFilePath = bigFileAvailableForExport;

            if (bigFileAvailableForExport)
            {
                parameters.BigFilePath = m_bigFileOptions.PathWrite;
            }
            else
            {
                parameters.FilePaths = m_batchItemQueue.ListCompletedFilePathsForExport();
            }

            parameters.Exporters = m_plugInManager.Exporters;
            parameters.BatchStatistics = m_batchItemQueue.Statistics;
            parameters.LogDelegate = Log;
            parameters.CancellationToken = m_cts;

            foreach (BatchFinalAction finalAction in m_finalActions)
            {
                finalAction.PerformFinalAction(parameters);
            }
        }

        /// <summary>
        /// Upadate the overall operation progress for a batch item - ensure progress is rising
        /// </summary>
        /// <param name="batchItem">item to update</param>
        /// <param name="progress">current progress tracker</param>
        private void UpdateBatchItemProgress(BatchItem batchItem, ProgressTracker progress)
        {
            // Progress only ever increases, so jumps between stages never make the bar go back.
            if (batchItem.Progress < progress.Percent)
            {
                batchItem.Progress = progress.Percent;
            }
        }

        /// <summary>
        /// Method determines whether the input path is valid (length, format and character patterns).
        /// Isn't currently checking valid file extensions against file format specification
        /// </summary>
        /// <param name="path">full path including filename and extension that needs validation</param>
        /// <returns>True, if path is considered valid, false otherwise</returns>
        private bool IsFilePathValid(string path)
        {
            // Only rooted paths are accepted: drive-letter paths such as C:\ on Windows, paths
            // starting with / elsewhere; UNC and relative paths are rejected.
            return (path != "" &&
                    path.Length > 3 &&
                    path.Length < MaxPathLen &&
                    Path.GetFileNameWithoutExtension(path) != "" &&
                    (Path.DirectorySeparatorChar == '/' ? path[0] == '/' : path[1] == ':' &&
                    path[2] == '\\'));
        }

        #endregion
    }
}
