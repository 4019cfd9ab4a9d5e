namespace AudioBot
{
    /// <summary>
    /// A class to monitor a path and invoke delegates when file changes occur
    /// The delegates are lock protected so they don't coincide with eachother
    /// </summary>  
    public class BatchWatchedFile
    {
        /// <summary>
        /// All three handlers take this lock, so the change, rename and delete delegates run one at
        /// a time, even when the monitor raises events from several threads.
        /// </summary>
        object m_lock = new object();
        public delegate void FileChanged(string path);
        public delegate void FileRenamed(string oldPath, string newPath);
        DirectoryMonitor m_monitor;
        FileChanged m_fileChanged;
        FileRenamed m_fileRenamed;
        FileChanged m_fileDeleted;

        /// <summary>
        /// Initializes a new instance of the BatchWatchedFile class
        /// </summary>
        /// <param name="path">The path to monitor for changes</param>
        /// <param name="fileChanged">The delegate that is invoked when the watched file changes</param>
        /// <param name="fileRenamed">The delegate that is invoked when the watched file is renamed</param> 
        /// <param name="fileDeleted">The delegate that is invoked when the watched file is deleted</param>
        public BatchWatchedFile(string path, FileChanged fileChanged, FileRenamed fileRenamed, FileChanged fileDeleted)
        {
            m_fileChanged = fileChanged;
            m_fileRenamed = fileRenamed;
            m_fileDeleted = fileDeleted;

            // The handlers are attached before Start is called, so no event can arrive while a
            // delegate field is still unset.
            m_monitor = new DirectoryMonitor(path);
            m_monitor.Change += new FileSystemEvent(OnFileChanged);
            m_monitor.Rename += new FileSystemRenameEvent(OnFileRenamed);
            m_monitor.Delete += new FileSystemEvent(OnFileDeleted);
        }

        /// <summary>Starts the BatchWatchedFile</summary>
        public void Start()
        {
            m_monitor.Start();
        }

        /// <summary>Stops the BatchWatchedFile</summary>
        public void Stop()
        {
            m_monitor.Stop();
        }

        /// <summary>Executed when the main path and file change</summary>
        private void OnFileChanged(string path)
        {
            lock (m_lock)
            {
                // A null delegate is allowed and just ignores that kind of event.
                if (m_fileChanged != null)
                {
                    m_fileChanged(path);
                }
            }
        }

        /// <summary>Executed when the main path and file is renamed</summary>
        private void OnFileRenamed(string pathOld, string pathNew)
        {
            lock (m_lock)
            {
                if (m_fileRenamed != null)
                {
                    m_fileRenamed(pathOld, pathNew);
                }
            }
        }

        /// <summary>Executed when the main path and file are deleted</summary>
        private void OnFileDeleted(string path)
        {
            lock (m_lock)
            {
                if (m_fileDeleted != null)
                {
                    m_fileDeleted(path);
                }
            }
        }
    }
}
