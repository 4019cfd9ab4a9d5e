using System.IO;

namespace AudioBot
{
    /// <summary>
    /// Watches one folder (not its subfolders) through a FileSystemWatcher. A new or changed file
    /// raises Change, a renamed file Rename and a deleted file Delete, each with full paths.
    /// </summary>
    public class DirectoryMonitor : IDirectoryMonitor
    {
        public event FileSystemEvent Change;
        public event FileSystemRenameEvent Rename;
        public event FileSystemEvent Delete;

        private FileSystemWatcher m_watcher;

        public DirectoryMonitor(string path)
        {
            m_watcher = new FileSystemWatcher(path);
            m_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size;
            m_watcher.Created += delegate(object sender, FileSystemEventArgs e) { OnChange(e.FullPath); };
            m_watcher.Changed += delegate(object sender, FileSystemEventArgs e) { OnChange(e.FullPath); };
            m_watcher.Renamed += delegate(object sender, RenamedEventArgs e)
            {
                FileSystemRenameEvent handler = Rename;
                if (handler != null)
                    handler(e.OldFullPath, e.FullPath);
            };
            m_watcher.Deleted += delegate(object sender, FileSystemEventArgs e)
            {
                FileSystemEvent handler = Delete;
                if (handler != null)
                    handler(e.FullPath);
            };
        }

        public void Start()
        {
            m_watcher.EnableRaisingEvents = true;
        }

        public void Stop()
        {
            m_watcher.EnableRaisingEvents = false;
        }

        private void OnChange(string path)
        {
            // Folders created inside the watched one are not inputs.
            FileSystemEvent handler = Change;
            if (handler != null && File.Exists(path))
                handler(path);
        }
    }
}
