/*
 * Edits the sound settings of two notifications, Finished and Error, through a single path text
 * box. DisplayFinished chooses which notification fills the text box, while the other
 * notification's path and both play-sound flags wait in private fields. Flipping DisplayFinished
 * swaps the text box with the hidden path and swaps the two flags, so neither notification's edits
 * are lost. SetSettings loads both notifications from Program.Settings on Load,
 * ValidateNotifications checks both paths, and GetSettings writes both back. Because the swap
 * keeps the fields aligned with DisplayFinished, each value goes back to the notification it came
 * from whichever one is shown.
 */
#region

using System;
using System.Windows.Forms;
using cylerel.Io;

#endregion

namespace AudioBot.Controls.Notifications
{
    public partial class SoundControl : UserControl
    {
        /// <summary>
        /// True while the text box shows the Finished notification; false while it shows the Error
        /// one.
        /// </summary>
        private bool m_displayFinished = true;
        /// <summary>
        /// Sound path of the notification that is not shown; it trades places with the text box
        /// text whenever DisplayFinished changes.
        /// </summary>
        private string m_otherSoundPath = "";
        /// <summary>
        /// Play-sound flag of the shown notification; m_otherEnabled holds the hidden
        /// notification's flag.
        /// </summary>
        private bool m_enabled;
        private bool m_otherEnabled;

        public SoundControl()
        {
            InitializeComponent();
        }

        public bool DisplayFinished
        {
            get { return m_displayFinished; }
            set
            {
                // Only a real change swaps; swapping on a repeated value would put the hidden path
                // into the box. Example: Finished path A is shown and Error path B is hidden;
                // setting false moves B into the box and A into m_otherSoundPath.
                if ((m_displayFinished != value))
                {
                    m_displayFinished = value;
                    var tempSoundPath = "";
                    var tempEnabled = false;
                    tempSoundPath = m_txtSoundPath.Text;
                    m_txtSoundPath.Text = m_otherSoundPath;
                    m_otherSoundPath = tempSoundPath;
                    tempEnabled = m_enabled;
                    m_enabled = m_otherEnabled;
                    m_otherEnabled = tempEnabled;
                }
            }
        }

        public bool EnabledNotification
        {
            // Only the shown notification's flag changes; the hidden one keeps its value until it
            // is swapped in.
            set { m_enabled = value; }
        }

        public bool EnabledFinished
        {
            get
            {
                // When Finished is shown its flag is m_enabled; otherwise it sits in
                // m_otherEnabled.
                if ((DisplayFinished == true))
                {
                    return m_enabled;
                }
                else
                {
                    return m_otherEnabled;
                }
            }
        }

        public bool EnabledError
        {
            get
            {
                // Mirror of EnabledFinished: the Error flag is m_enabled only while Error is
                // shown.
                if ((DisplayFinished == false))
                {
                    return m_enabled;
                }
                else
                {
                    return m_otherEnabled;
                }
            }
        }

        /// <summary>
        /// Checks the shown path first, then the hidden one, and accepts an empty path. At the
        /// first path whose file does not exist it shows one message naming that notification and
        /// returns false, so at most one message appears per call.
        /// </summary>
        public bool ValidateNotifications()
        {
            if (((m_txtSoundPath.Text != "") && !System.IO.File.Exists(m_txtSoundPath.Text)))
            {
                if ((m_displayFinished))
                {
                    MessageBox.Show("The path to the \"Finished\" notification sound does not exist.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The path to the \"Error\" notification sound does not exist.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                return false;
            }
            if (((m_otherSoundPath != "") && !System.IO.File.Exists(m_otherSoundPath)))
            {
                // The hidden path belongs to Finished when Error is shown, so the message choice
                // is inverted relative to the first check.
                if ((!m_displayFinished))
                {
                    MessageBox.Show("The path to the \"Finished\" notification sound does not exist.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The path to the \"Error\" notification sound does not exist.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// When DisplayFinished is false, the displayed notification is the Error one. Any unsaved
        /// edits in the control are overwritten.
        /// </summary>
        public void SetSettings()
        {
            Notification displayedNotification = null;
            Notification otherNotification = null;
            if ((DisplayFinished == true))
            {
                displayedNotification = Program.Settings.FinishedNotification;
                otherNotification = Program.Settings.ErrorNotification;
            }
            else
            {
                displayedNotification = Program.Settings.ErrorNotification;
                otherNotification = Program.Settings.FinishedNotification;
            }
            m_enabled = displayedNotification.PlaySound;
            m_txtSoundPath.Text = displayedNotification.SoundPath;

            // The hidden notification's values go into the fields that a later DisplayFinished
            // change swaps in.
            m_otherEnabled = otherNotification.PlaySound;
            m_otherSoundPath = otherNotification.SoundPath;
        }

        /// <summary>
        /// Inverse of SetSettings: writes both notifications into the Program.Settings objects in
        /// place, using the same displayed/other mapping. Text is stored as it stands; path
        /// checking happens only in ValidateNotifications.
        /// </summary>
        public void GetSettings()
        {
            Notification displayedNotification = null;
            Notification otherNotification = null;
            if ((DisplayFinished == true))
            {
                displayedNotification = Program.Settings.FinishedNotification;
                otherNotification = Program.Settings.ErrorNotification;
            }
            else
            {
                displayedNotification = Program.Settings.ErrorNotification;
                otherNotification = Program.Settings.FinishedNotification;
            }
            displayedNotification.PlaySound = m_enabled;
            displayedNotification.SoundPath = m_txtSoundPath.Text;

            otherNotification.PlaySound = m_otherEnabled;
            otherNotification.SoundPath = m_otherSoundPath;
        }

        /// <summary>
        /// Replaces the text box contents with the saved settings when the control loads.
        /// </summary>
        private void SoundControl_Load(object sender, EventArgs e)
        {
            SetSettings();
        }

        private void SoundControl_Leave(object sender, EventArgs e) {}

        /// <summary>
        /// Lets the user pick one file, starting in the default sound folder and filtered by
        /// AudioFileReader's open filter. Only a confirmed choice replaces the shown path; the
        /// hidden path is not touched.
        /// </summary>
        private void m_btnSoundPath_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.InitialDirectory = Program.Settings.DefaultSoundFolder;
            openFileDialog.Filter = AudioFileReader.FileFilterOpen;
            openFileDialog.Multiselect = false;
            if ((openFileDialog.ShowDialog() == DialogResult.OK))
            {
                m_txtSoundPath.Text = openFileDialog.FileName;
            }
        }
    }
}
