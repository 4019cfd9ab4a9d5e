/*
 * Shows a folder's path, audio info and file info in three labels, and plays that folder's audio
 * files through the shared Program.Playback. Each property setter stores its string and copies it
 * straight into its label, so the labels only change through these setters. Play stops the current
 * signal, then decodes and plays the next entry of Files, wrapping round. Loop and Stop only pass
 * their state or command on to Playback.
 */
using System;
using System.Windows.Forms;

namespace AudioBot.Controls
{
    public partial class FolderInfoControl : UserControl
    {
        string m_path = "";
        string m_fileInfo = "";
        string m_audioInfo = "";

        public string Path
        {
            get
            {
                return m_path;
            }

            set
            {
                m_path = value;
                m_labelPath.Text = m_path;
            }
        }

        public string AudioInfo
        {
            get
            {
                return m_audioInfo;
            }

            set
            {
                m_audioInfo = value;
                m_labelAudioInfo.Text = m_audioInfo;
            }
        }

        public string FileInfo
        {
            get
            {
                return m_fileInfo;
            }

            set
            {
                m_fileInfo = value;
                m_labelFileInfo.Text = m_fileInfo;
            }
        }

        public FolderInfoControl()
        {
            InitializeComponent();
        }

        private void FolderInfoControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>The folder's files; each Play plays the next, from the first after the last.</summary>
        public string[] Files { get { return m_files; } set { m_files = value; m_nextFile = 0; } }
        string[] m_files = new string[0];
        /// <summary>
        /// Counts Play presses since Files was last assigned; it is reduced modulo the file count
        /// only when used.
        /// </summary>
        int m_nextFile;

        /// <summary>
        /// Stopping first ends whatever is playing before the next file starts. With files a, b and
        /// c, m_nextFile runs 0, 1, 2, 3, and the modulo picks a, b, c, a. An empty Files plays
        /// nothing.
        /// </summary>
        private void m_btnPlay_Click(object sender, EventArgs e)
        {
            Program.Playback.StopSignal();
            if (Files.Length > 0)
                Program.Playback.PlaySignal(AudioUtils.GetAudioData(Files[m_nextFile++ % Files.Length], null, out bool wasCancelled));
        }

        /// <summary>
        /// Mirrors the toggle button's Pressed state into the shared Playback.Loop flag.
        /// </summary>
        private void m_btnLoop_Click(object sender, EventArgs e)
        {
            Program.Playback.Loop = m_btnLoop.Pressed;
        }

        private void m_btnStop_Click(object sender, EventArgs e)
        {
            Program.Playback.StopSignal();
        }
    }
}
