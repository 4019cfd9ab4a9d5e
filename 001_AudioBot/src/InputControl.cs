/*
 * Manages the input tree. Files and folders are added through a modal progress dialog that runs
 * AddFilesWorker, folders can be toggled as watched, and selecting a node previews either a file's
 * waveform and metadata or a folder's contents. A node's kind is read from its ImageIndex alone,
 * so the image indices also serve as the node type and must stay in step with the image list built
 * in InitializeComponent. m_numFiles is a running count kept by the add callback and by RemoveNode
 * rather than recounted. UpdateButtons publishes that count to the MainForm's label and Start
 * button. Changes to the file set go through FilesChanged, which refreshes the buttons and raises
 * ProjectChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using AudioBot.Controls;
using cylerel.Controls;
using cylerel.Io;

namespace AudioBot
{
    /// <summary>
    /// The Input pane: the tree of input files under their folders, watched folders, and the
    /// preview of the selected file or folder. Node images: folder 0, watched folder 2, file 3;
    /// each node's Tag holds its path (folders end with a separator).
    /// </summary>
    public class InputControl : UserControl
    {
        /// <summary>
        /// These are indices into m_imageList in the order its images are added in
        /// InitializeComponent. Reordering those images changes which nodes count as folders,
        /// watched folders or files.
        /// </summary>
        private const int ImageFolder = 0;
        private const int ImageWatchedFolder = 2;
        private const int ImageFile = 3;

        private TreeView m_treeFiles;
        private ImageList m_imageList;
        private cylerelButton m_btnAddFiles;
        private cylerelButton m_btnAddFolder;
        private cylerelButton m_btnWatchFolder;
        private cylerelButton m_btnRemove;
        private cylerelButton m_btnClear;
        private cylerelButton m_btnLoadList;
        private cylerelButton m_btnSaveList;
        private cylerelButton m_btnDuplicates;
        private ComboBox m_cbFilter;
        private Label m_lblFilter;
        private WaveInfoControl m_waveInfo;
        private FolderInfoControl m_folderInfo;
        private MetadataControl m_metadata;

        /// <summary>
        /// A running count that is adjusted on each add and removal rather than recounted, and
        /// clamped at zero on removal.
        /// </summary>
        private uint m_numFiles = 0;
        private bool m_waveformEnabled = true;

        public event EventHandler ProjectChanged;

        public InputControl()
        {
            InitializeComponent();
        }

        /// <summary>The number of files in the tree.</summary>
        public uint NumFiles
        {
            get { return m_numFiles; }
        }

        /// <summary>Replaces the tree's files with the given ones.</summary>
        public void SetFiles(List<string> files)
        {
            // Clearing the tree also drops the watched markings, so SetWatchers has to run after
            // SetFiles for them to show.
            m_treeFiles.Nodes.Clear();
            m_numFiles = 0;
            AddFiles(files);
        }

        /// <summary>Shows the given folders in the tree as watched folders.</summary>
        public void SetWatchers(List<string> watchers)
        {
            // GetFolderNode creates the branch when the folder has no files in the tree, so a
            // watched folder that is empty still appears.
            foreach (string folder in watchers)
            {
                TreeNode node = GetFolderNode(folder);
                node.ImageIndex = node.SelectedImageIndex = ImageWatchedFolder;
            }
            UpdateButtons();
        }

        /// <summary>
        /// Lists the files below root (the whole tree when root is null), counting the folders and
        /// files passed and collecting the watched folders. With topLevelOnly, only root's own
        /// files are listed.
        /// </summary>
        public List<string> GetFilesList(TreeNode root, ref uint ndirs, ref uint nfiles, bool topLevelOnly, ref List<string> watchedFolders)
        {
            List<string> files = new List<string>();
            // ndirs, nfiles and watchedFolders are passed by ref through the recursion, so one
            // call totals the whole subtree; root itself is not counted. For example, a root
            // holding a.wav and sub/b.wav yields 2 files and 1 folder.
            TreeNodeCollection nodes = root == null ? m_treeFiles.Nodes : root.Nodes;
            foreach (TreeNode node in nodes)
            {
                if (node.ImageIndex == ImageFile)
                {
                    files.Add((string)node.Tag);
                    nfiles++;
                    continue;
                }
                ndirs++;
                if (node.ImageIndex == ImageWatchedFolder)
                    watchedFolders.Add((string)node.Tag);
                // With topLevelOnly set, subfolders are still counted and their watched flags
                // collected, but their files are not listed.
                if (!topLevelOnly)
                    files.AddRange(GetFilesList(node, ref ndirs, ref nfiles, false, ref watchedFolders));
            }
            return files;
        }

        /// <summary>Removes a file from the tree, and the folders it leaves empty.</summary>
        public void RemoveFile(string file)
        {
            // Find matches node keys (Name), so file nodes are expected to be keyed by their file
            // name. The case-insensitive Tag comparison then picks the node with this exact path
            // among same-named files in different folders.
            TreeNode[] found = m_treeFiles.Nodes.Find(Path.GetFileName(file), true);
            foreach (TreeNode node in found)
            {
                if (node.ImageIndex == ImageFile && string.Equals((string)node.Tag, file, StringComparison.InvariantCultureIgnoreCase))
                {
                    RemoveNode(node);
                    break;
                }
            }
            // Runs even when no node matched, so ProjectChanged is raised in either case.
            FilesChanged();
        }

        /// <summary>
        /// Adds files, the audio files of folders (with their subfolders when the AddSubfolders
        /// setting is on) and the files named by playlists, through the file filter.
        /// </summary>
        public void AddFiles(List<string> paths)
        {
            List<string> files = new List<string>();
            foreach (string path in paths)
            {
                // Each path is checked first as a folder, then as an existing playlist. Anything
                // else, including paths that do not exist, goes to the worker as a file.
                if (Directory.Exists(path))
                    files.AddRange(ListAudioFiles(path));
                else if (Playlist.HasPlaylistExtension(path) && File.Exists(path))
                    files.AddRange(ReadPlaylist(path));
                else
                    files.Add(path);
            }
            // With nothing to add, this returns before the progress dialog and without raising
            // ProjectChanged.
            if (files.Count == 0)
                return;

            AddFileParameters parameters = new AddFileParameters();
            parameters.DestTreeView = m_treeFiles;
            parameters.FilePaths = files;
            // m_numFiles grows by the totalFiles the worker reports, not by files.Count.
            parameters.AddFilesComplete = delegate(uint totalFiles, uint totalFolders) { m_numFiles += totalFiles; };

            ProgressForm progressForm = new ProgressForm();
            progressForm.Text = "Adding files...";
            progressForm.Reports.Add("File");
            progressForm.WorkerObject = new AddFilesWorker(parameters);
            // FilesChanged runs only after the modal dialog has closed.
            progressForm.ShowDialog(this);
            FilesChanged();
        }

        /// <summary>Empties the tree and the preview.</summary>
        public void RemoveAllFiles()
        {
            m_treeFiles.Nodes.Clear();
            m_numFiles = 0;
            ShowPreview(null);
            FilesChanged();
        }

        /// <summary>Shows or hides the waveform preview.</summary>
        public void EnableWaveform(bool enable)
        {
            m_waveformEnabled = enable;
            if (!enable)
                Program.Playback.StopSignal();
            // Re-enabling the waveform makes it visible again only when a file node is selected.
            m_waveInfo.Visible = enable && m_treeFiles.SelectedNode != null && m_treeFiles.SelectedNode.ImageIndex == ImageFile;
        }

        /// <summary>
        /// Enables the buttons that need files or a selection, and shows the file count and the
        /// Start button's state on the main window.
        /// </summary>
        public void UpdateButtons()
        {
            bool hasNodes = m_treeFiles.Nodes.Count > 0;
            TreeNode selected = m_treeFiles.SelectedNode;
            m_btnRemove.Enabled = selected != null;
            m_btnWatchFolder.Enabled = selected != null && selected.ImageIndex != ImageFile;
            m_btnClear.Enabled = hasNodes;
            // Save needs at least one file and Duplicates at least two. The count decides rather
            // than the tree, so a tree holding only empty watched folders enables Clear but
            // neither of these.
            m_btnSaveList.Enabled = m_numFiles > 0;
            m_btnDuplicates.Enabled = m_numFiles > 1;

            // FindForm returns null until the control sits on a MainForm, as during
            // InitializeComponent, and the main-window update is skipped then.
            MainForm mainForm = FindForm() as MainForm;
            if (mainForm != null)
            {
                // A count of 1 gives "1 file"; 0 and 2 give "0 files" and "2 files".
                mainForm.NumberFilesLabel.Text = m_numFiles + (m_numFiles == 1 ? " file" : " files");
                // Start is enabled even with no files, as long as some folder is watched.
                mainForm.StartButton.Enabled = m_numFiles > 0 || HasWatchedFolders();
            }
        }

        private bool HasWatchedFolders()
        {
            uint ndirs = 0, nfiles = 0;
            List<string> watched = new List<string>();
            // Walks the whole tree only to collect the watched folders; the counts are discarded.
            GetFilesList(null, ref ndirs, ref nfiles, false, ref watched);
            return watched.Count > 0;
        }

        private List<string> ListAudioFiles(string folder)
        {
            List<string> files = new List<string>();
            SearchOption option = Program.Settings.AddSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string file in Directory.GetFiles(folder, "*.*", option))
                if (AudioUtils.HasAudioExtension(file))   // the file filter then applies the chosen formats
                    files.Add(file);
            // Sorted case-insensitively so that files are added in name order regardless of case,
            // for example "A.wav" before "b.wav".
            files.Sort(StringComparer.InvariantCultureIgnoreCase);
            return files;
        }

        private static List<string> ReadPlaylist(string path)
        {
            // The extension is lowercased, so ".M3U" reads as M3U. Any other playlist extension,
            // such as .txt, is read as plain text.
            switch (Path.GetExtension(path).ToLower())
            {
                case ".xml": return Playlist.ReadExcelXML(path);
                case ".m3u": return Playlist.ReadM3U(path);
                case ".wpl": return Playlist.ReadWPL(path);
                default: return Playlist.ReadText(path);
            }
        }

        // Finds or creates the branch of a folder path, in the way AddFilesWorker builds it.
        private TreeNode GetFolderNode(string folder)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // A leading "/" is kept because the split drops it. For C:\Music\Drums, the tags
            // become C:\, C:\Music\ and C:\Music\Drums\.
            string folderPath = folder.StartsWith("/") ? "/" : "";
            TreeNodeCollection nodes = m_treeFiles.Nodes;
            TreeNode node = null;
            foreach (string name in folder.Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                folderPath += name + Path.DirectorySeparatorChar;
                // Passing false makes Find search only this level, by node key. A new node takes
                // the name as both key and text, and the Tag is rewritten on found nodes as well.
                TreeNode[] match = nodes.Find(name, false);
                node = match.Length > 0 ? match[0] : nodes.Add(name, name, ImageFolder, ImageFolder);
                node.Tag = folderPath;
                nodes = node.Nodes;
            }
            // Returns null for a path with no name parts, such as "/".
            return node;
        }

        private void RemoveNode(TreeNode node)
        {
            TreeNode parent = node.Parent;
            // A file node counts itself because GetFilesList counts only children. A folder starts
            // at zero and the walk adds the files beneath it.
            uint ndirs = 0, nfiles = node.ImageIndex == ImageFile ? 1u : 0u;
            List<string> watched = new List<string>();
            GetFilesList(node, ref ndirs, ref nfiles, false, ref watched);
            // Math.Min keeps the unsigned count from wrapping below zero: removing 5 files when
            // the count is 3 leaves 0.
            m_numFiles -= Math.Min(m_numFiles, nfiles);
            node.Remove();
            // Walks upward removing the folders this removal left empty. It stops at a folder that
            // still has children or at a watched folder, which stays even when empty.
            while (parent != null && parent.Nodes.Count == 0 && parent.ImageIndex != ImageWatchedFolder)
            {
                TreeNode next = parent.Parent;
                parent.Remove();
                parent = next;
            }
        }

        private void FilesChanged()
        {
            UpdateButtons();
            if (ProjectChanged != null)
                ProjectChanged(this, EventArgs.Empty);
        }

        private void ShowPreview(TreeNode node)
        {
            bool isFile = node != null && node.ImageIndex == ImageFile;
            m_waveInfo.Visible = isFile && m_waveformEnabled;
            m_folderInfo.Visible = node != null && !isFile;
            m_metadata.Visible = isFile;
            if (node == null)
                return;

            string path = (string)node.Tag;
            if (isFile)
            {
                m_waveInfo.FolderPath = "";
                if (m_waveformEnabled)
                    m_waveInfo.DisplayNewWaveFile(path);
                // Metadata is read even when the waveform is off. A read failure leaves an empty
                // table.
                m_metadata.Metadata = ReadMetadata(path);
                if (Program.Settings.InputFilesAutoPlay && m_waveInfo.AudioFile != null)
                {
                    Program.Playback.StopSignal();
                    Program.Playback.PlaySignal(m_waveInfo.AudioFile);
                }
            }
            else
            {
                uint ndirs = 0, nfiles = 0;
                List<string> watched = new List<string>();
                List<string> files = GetFilesList(node, ref ndirs, ref nfiles, false, ref watched);
                m_folderInfo.Path = path;
                m_folderInfo.Files = files.ToArray();
                m_folderInfo.AudioInfo = nfiles + " files in " + ndirs + " folders";
                m_folderInfo.FileInfo = node.ImageIndex == ImageWatchedFolder ? "watched folder" : "";
                // Folder contents go to the waveform preview only when the setting is on, the
                // folder has files and the waveform is enabled. Otherwise the preview stays
                // hidden, as set above.
                if (Program.Settings.PlayFolderContents && files.Count > 0 && m_waveformEnabled)
                {
                    m_waveInfo.Files = files.ToArray();
                    m_waveInfo.FolderPath = path;
                    m_waveInfo.Visible = true;
                }
            }
        }

        private static Dictionary<string, string> ReadMetadata(string path)
        {
            Dictionary<string, string> metadata = new Dictionary<string, string>();
            try
            {
                // The stream is closed at the end of the using block even if reading throws.
                using (FileStream stream = File.OpenRead(path))
                {
                    AudioFileReader reader = new AudioFileReader(stream);
                    // A later pair with the same key overwrites an earlier one instead of
                    // throwing.
                    foreach (KeyValuePair<string, string> pair in AudioMetadataUtils.GetMetadataAsDuple(reader.FileInfo))
                        metadata[pair.Key] = pair.Value;
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                // Failures are logged as warnings and leave an empty or partly filled table, so
                // one unreadable file does not stop the preview.
                Program.LogFile.Write("Cannot read the metadata of " + path + ": " + e.Message, Logging.LogLevel.Warning);
            }
            return metadata;
        }

        private void m_treeFiles_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowPreview(e.Node);
            // The buttons depend on the selection, so they are refreshed on every selection.
            UpdateButtons();
        }

        private void m_btnAddFiles_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Filter = AudioFileReader.FileFilterOpen;
                dialog.InitialDirectory = Program.Settings.DefaultSoundFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddFiles(new List<string>(dialog.FileNames));
            }
        }

        private void m_btnAddFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = Program.Settings.DefaultSoundFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddFiles(new List<string> { dialog.SelectedPath });
            }
        }

        /// <summary>Switches watching of the selected folder on or off.</summary>
        private void m_btnWatchFolder_Click(object sender, EventArgs e)
        {
            TreeNode node = m_treeFiles.SelectedNode;
            if (node == null || node.ImageIndex == ImageFile)
                return;
            // Toggles between the plain and the watched folder image. The image index is the only
            // record of watching, and GetFilesList reads it later.
            node.ImageIndex = node.SelectedImageIndex = node.ImageIndex == ImageWatchedFolder ? ImageFolder : ImageWatchedFolder;
            ShowPreview(node);
            // Calls FilesChanged even though no file changed, so the Start button and the project
            // follow the new watched state.
            FilesChanged();
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            TreeNode node = m_treeFiles.SelectedNode;
            if (node == null)
                return;
            // A Yes is needed only when the setting is on; any other answer cancels.
            if (Program.Settings.ConfirmBeforeRemovingFiles &&
                MessageBox.Show("Remove " + node.Text + " from the input list?", Program.ApplicationName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // Removing a folder removes everything beneath it, and the count drops by all of its
            // files.
            RemoveNode(node);
            // Shows whichever node is selected after the removal, or clears the preview when none
            // is.
            ShowPreview(m_treeFiles.SelectedNode);
            FilesChanged();
        }

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            if (Program.Settings.ConfirmBeforeRemovingFiles &&
                MessageBox.Show("Remove all files from the input list?", Program.ApplicationName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            RemoveAllFiles();
        }

        private void m_btnLoadList_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Playlists (*.xml;*.txt;*.m3u;*.wpl)|*.xml;*.txt;*.m3u;*.wpl";
                dialog.InitialDirectory = Program.Settings.DefaultListFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddFiles(new List<string> { dialog.FileName });
            }
        }

        private void m_btnSaveList_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Excel list (*.xml)|*.xml|Text list (*.txt)|*.txt|M3U playlist (*.m3u)|*.m3u|Windows Media playlist (*.wpl)|*.wpl";
                dialog.InitialDirectory = Program.Settings.DefaultListFolder;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                uint ndirs = 0, nfiles = 0;
                List<string> watched = new List<string>();
                // Only file paths are written; watched folders are not.
                List<string> files = GetFilesList(null, ref ndirs, ref nfiles, false, ref watched);
                // FilterIndex is 1-based and follows the order of the filter string above. Index
                // 4, and any other value, writes WPL.
                switch (dialog.FilterIndex)
                {
                    case 1: Playlist.WriteExcelXML(dialog.FileName, files); break;
                    case 2: Playlist.WriteText(dialog.FileName, files); break;
                    case 3: Playlist.WriteM3U(dialog.FileName, files); break;
                    default: Playlist.WriteWPL(dialog.FileName, files); break;
                }
            }
        }

        /// <summary>
        /// Looks for files with the same audio; offers to keep only the first file of each group.
        /// </summary>
        private void m_btnDuplicates_Click(object sender, EventArgs e)
        {
            uint ndirs = 0, nfiles = 0;
            List<string> watched = new List<string>();
            // The worker is shared through Program, so its Files list is replaced on every search.
            Program.DuplicateWorker.Files = GetFilesList(null, ref ndirs, ref nfiles, false, ref watched);

            ProgressForm progressForm = new ProgressForm();
            progressForm.Text = "Looking for duplicates...";
            progressForm.Reports.Add("File");
            progressForm.WorkerObject = Program.DuplicateWorker;
            progressForm.ShowDialog(this);

            if (!Program.DuplicateWorker.FoundDuplicate)
            {
                MessageBox.Show("No duplicates were found.", Program.ApplicationName);
                return;
            }
            List<string> duplicates = new List<string>();
            string text = "";
            foreach (List<string> group in Program.DuplicateWorker.DuplicatePaths)
            {
                if (group == null || group.Count < 2)
                    continue;
                text += string.Join(Environment.NewLine, group.ToArray()) + Environment.NewLine + Environment.NewLine;
                // All but the first path of each group are queued for removal: a group of a, b and
                // c keeps a and removes b and c.
                duplicates.AddRange(group.GetRange(1, group.Count - 1));
            }
            if (MessageBox.Show("These files have the same audio:" + Environment.NewLine + Environment.NewLine + text +
                "Remove all but the first file of each group from the input list?", Program.ApplicationName, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Each RemoveFile raises ProjectChanged, so it is raised once per removed file.
                foreach (string file in duplicates)
                    RemoveFile(file);
            }
        }

        private void m_cbFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The preset list is indexed by combo position, so the items must stay in GetPresets
            // order as filled in InitializeComponent. The handler is attached only after the
            // initial selection is set, so initializing never reassigns Program.Filter.
            Program.Filter = FileFilter.GetPresets()[m_cbFilter.SelectedIndex];
        }

        private void m_treeFiles_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, as copies; any other data shows the no-drop cursor.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void m_treeFiles_DragDrop(object sender, DragEventArgs e)
        {
            // The as cast yields null for a drop without file names, and such a drop is ignored.
            string[] paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (paths != null)
                AddFiles(new List<string>(paths));
        }

        private static Bitmap CreateNodeImage(Color color, bool isFile)
        {
            // Files are drawn as a tall rectangle and folders as a wide one, on 16×16 bitmaps
            // matching the image list's size.
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(color))
            {
                if (isFile)
                    g.FillRectangle(brush, 4, 1, 9, 14);
                else
                    g.FillRectangle(brush, 1, 4, 14, 10);
            }
            return bitmap;
        }

        private cylerelButton CreateButton(string text, int x, EventHandler click)
        {
            // Every button sits 3 px from the top and is 85 px wide; the callers space them 90 px
            // apart.
            cylerelButton button = CommandsControl.CreateButton(text, new Point(x, 3), new Size(85, 23));
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            m_imageList = new ImageList();
            m_treeFiles = new TreeView();
            m_cbFilter = new ComboBox();
            m_lblFilter = new Label();
            m_waveInfo = new WaveInfoControl();
            m_folderInfo = new FolderInfoControl();
            m_metadata = new MetadataControl();
            SuspendLayout();

            m_imageList.ImageSize = new Size(16, 16);
            m_imageList.Images.Add(CreateNodeImage(Color.Goldenrod, false));
            m_imageList.Images.Add(CreateNodeImage(Color.Gold, false));
            m_imageList.Images.Add(CreateNodeImage(Color.DarkOrange, false));
            m_imageList.Images.Add(CreateNodeImage(Color.Silver, true));

            m_btnAddFiles = CreateButton("Add files", 3, m_btnAddFiles_Click);
            m_btnAddFolder = CreateButton("Add folder", 93, m_btnAddFolder_Click);
            m_btnWatchFolder = CreateButton("Watch", 183, m_btnWatchFolder_Click);
            m_btnRemove = CreateButton("Remove", 273, m_btnRemove_Click);
            m_btnClear = CreateButton("Clear", 363, m_btnClear_Click);
            m_btnLoadList = CreateButton("Load list", 453, m_btnLoadList_Click);
            m_btnSaveList = CreateButton("Save list", 543, m_btnSaveList_Click);
            m_btnDuplicates = CreateButton("Duplicates", 633, m_btnDuplicates_Click);

            m_lblFilter.ForeColor = Color.Silver;
            m_lblFilter.Location = new Point(726, 7);
            m_lblFilter.Size = new Size(40, 18);
            m_lblFilter.Text = "Filter:";

            m_cbFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbFilter.Location = new Point(768, 4);
            m_cbFilter.Size = new Size(210, 21);
            foreach (FileFilter preset in FileFilter.GetPresets())
                m_cbFilter.Items.Add(preset.Name);
            string presetName = FileFilter.IsPreset(Program.Filter);
            m_cbFilter.SelectedIndex = presetName == null ? -1 : m_cbFilter.Items.IndexOf(presetName);
            m_cbFilter.SelectedIndexChanged += new EventHandler(m_cbFilter_SelectedIndexChanged);

            m_treeFiles.AllowDrop = true;
            m_treeFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            m_treeFiles.BackColor = Color.DarkGray;
            m_treeFiles.ForeColor = Color.White;
            m_treeFiles.HideSelection = false;
            m_treeFiles.ImageList = m_imageList;
            m_treeFiles.Location = new Point(3, 32);
            m_treeFiles.Size = new Size(310, 310);
            m_treeFiles.AfterSelect += new TreeViewEventHandler(m_treeFiles_AfterSelect);
            m_treeFiles.DragEnter += new DragEventHandler(m_treeFiles_DragEnter);
            m_treeFiles.DragDrop += new DragEventHandler(m_treeFiles_DragDrop);

            m_waveInfo.Location = new Point(320, 32);
            m_waveInfo.Visible = false;
            m_folderInfo.Location = new Point(320, 32);
            m_folderInfo.Visible = false;
            m_metadata.Location = new Point(320, 215);
            m_metadata.Size = new Size(657, 127);
            m_metadata.Visible = false;

            Controls.Add(m_lblFilter);
            Controls.Add(m_cbFilter);
            Controls.Add(m_treeFiles);
            Controls.Add(m_waveInfo);
            Controls.Add(m_folderInfo);
            Controls.Add(m_metadata);
            BackColor = Color.FromArgb(42, 42, 42);
            Name = "InputControl";
            Size = new Size(1019, 348);
            ResumeLayout(false);
            UpdateButtons();
        }
    }
}
