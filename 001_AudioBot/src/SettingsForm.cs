/*
 * Shows and edits the application's general settings in a dialog, working on the object taken from
 * Program.Settings when the form loads. Checkbox handlers write each option to that object as soon
 * as it changes, and browse buttons write a path as soon as their dialog returns OK. Typed paths
 * are only copied back on OK, after the notification control and every path pass validation. One
 * list box shows either the VST or the VAMP folder list, chosen by m_plugInType; add, remove and
 * clear change the list box and the matching settings list at the same index. A rescan checkbox
 * built in code sets the flag exposed by RescanPendingVST.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cylerel.Controls;

namespace AudioBot
{
    public partial class SettingsForm : Form
    {
        #region Private Data

        /// <summary>
        /// Assigned from Program.Settings in SettingsForm_Load; every handler reads and writes
        /// settings through this field, so it must be set before any of them runs.
        /// </summary>
        Settings m_genSettings;

        /// <summary>
        /// Copy of the VST folder list taken during Load, kept for comparing against the list box
        /// in DidFoldersChangeVST.
        /// </summary>
        List<string> m_foldersOrigVST = new List<string>();

        // To handle the VAMP/VST 
        private enum PlugInFolders { VST, VAMP };
        /// <summary>
        /// Selects which settings list the shared list box mirrors; the add, remove and clear
        /// handlers branch on it.
        /// </summary>
        private PlugInFolders m_plugInType;

        // For rescanning VST plugins
        private bool m_userRescanRequestedVST;
        /// <summary>
        /// Created in SetupRescanVSTPluginsCheckBox rather than by the designer, so it stays null
        /// until Load runs; UpdateButtons uses it without a null check.
        /// </summary>
        private cylerelCheckbox m_chkRescanVSTPlugins;

        #endregion

        #region Construction
        public SettingsForm()
        {
            InitializeComponent();

            // No rescan is requested until the user ticks the rescan checkbox.
            m_userRescanRequestedVST = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Lets the caller read, after the dialog closes, whether the rescan checkbox was left
        /// ticked.
        /// </summary>
        public bool RescanPendingVST
        {
            get { return m_userRescanRequestedVST; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Order matters here: settings must be fetched first, and the rescan checkbox must exist
        /// before SetPlugInFolders, because that call ends in UpdateButtons.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // Make sure the reference is OK
            m_genSettings = Program.Settings;

            // Resets the flag on every load so a request from an earlier showing does not carry
            // over.
            m_userRescanRequestedVST = false;

            // Set up the "Rescan plugins" checkbox
            SetupRescanVSTPluginsCheckBox();

            // Paths page
            m_txtSampleEditor.Text = m_genSettings.SampleEditor;
            // Text boxes are only a view here; ValidatePaths copies their contents back into
            // settings when OK is pressed.
            m_txtWwiseExecutable.Text = m_genSettings.WwiseExecutable;
            m_txtFMODExecutable.Text = m_genSettings.FMODExecutable;
            m_txtADX2Executable.Text = m_genSettings.ADX2Executable;
            m_txtDefaultProjectFolder.Text = m_genSettings.DefaultProjectFolder;
            m_txtDefaultSoundFolder.Text = m_genSettings.DefaultSoundFolder;
            m_txtDefaultListFolder.Text = m_genSettings.DefaultListFolder;
            m_txtLogFilesFolder.Text = m_genSettings.LogFilesFolder;

            // Plug-ins page
            m_btnVST.Pressed = true;
            // The VST list is shown first, and SetPlugInFolders fills the list box and sets
            // m_plugInType before the snapshot below is taken.
            m_btnVAMP.Pressed = false;
            SetPlugInFolders(PlugInFolders.VST);
            // Snapshot of the VST folders as they were on opening.
            m_foldersOrigVST.AddRange(m_genSettings.VSTFolders);

            // Options page
            m_chkLoadPreviousProject.Checked = m_genSettings.LoadPreviousProject;
            m_chkAddSubfolders.Checked = m_genSettings.AddSubfolders;
            m_chkAbortIfError.Checked = m_genSettings.StopOnError;
            m_chkExpandFolders.Checked = m_genSettings.ExpandFolders;
            m_chkInputAutoPlay.Checked = m_genSettings.InputFilesAutoPlay;
            m_chkFolderAutoPlay.Checked = m_genSettings.PlayFolderContents;
            m_chkInputConfirmBeforeDelete.Checked = m_genSettings.ConfirmBeforeRemovingFiles;
            m_chkConfirmBeforeRemovingPlugins.Checked = m_genSettings.ConfirmBeforeRemovingPlugIns;
                        
            // Notifications page
            m_btnError.Pressed = false;
            // Finished starts selected, matching the notification control's designer value of
            // NotificationType.Finished.
            m_btnFinished.Pressed = true;
            // Refreshes the notification control now that the form's settings are in place.
            groupNotificationsControl1.UpdateControls();

            UpdateButtons();

            // Overrides the designer size of 844 by 490 and moves the OK button at run time.
            this.ClientSize = new System.Drawing.Size(852, 491);
            okButton.Location = new System.Drawing.Point(390, 465);

        }

        /// <summary>
        /// Builds the rescan checkbox and places it in the Paths group below the plug-in folder
        /// buttons.
        /// </summary>
        void SetupRescanVSTPluginsCheckBox()
        {
            // Create the checkbox programmatically
            m_chkRescanVSTPlugins = new cylerelCheckbox();

            m_chkRescanVSTPlugins.AutoSize = true;
            m_chkRescanVSTPlugins.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_chkRescanVSTPlugins.Text = "Rescan VST plug-ins after closing this window";
            m_chkRescanVSTPlugins.TabIndex = 37;
            m_chkRescanVSTPlugins.Checked = false;
            // Group-box coordinates: the Add, Remove and Clear buttons sit at y 328 with height
            // 23, ending at 351, so the checkbox lies just below them.
            m_chkRescanVSTPlugins.Location = new Point(141, 357);
            m_chkRescanVSTPlugins.CheckedChanged += new EventHandler(m_chkRescanVSTPlugins_CheckedChanged);
            
            cylerelGroupbox3.Controls.Add(m_chkRescanVSTPlugins);
        }


        /// <summary>
        /// The form has no control box, so this is the only way the shown code closes it, and it
        /// stays open while either validation fails.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Validate notifications
            if ((!ValidateNotifications()) || (!ValidatePaths()))
                return;

            // Runs only after both checks pass, so the notification control's values are only read
            // once they are known to be valid.
            groupNotificationsControl1.GetSettings();

            // Checkbox options and browsed paths were already written while the dialog was open;
            // closing does not undo them.
            Close();
        }



        /// <summary>
        /// Each option checkbox writes its state straight into settings on every change, without
        /// waiting for OK.
        /// </summary>
        private void m_chkLoadPreviousProject_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.LoadPreviousProject = m_chkLoadPreviousProject.Checked;
        }

        private void m_chkAddSubfolders_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.AddSubfolders = m_chkAddSubfolders.Checked;
        }

        private void m_chkInputConfirmBeforeDelete_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.ConfirmBeforeRemovingFiles = m_chkInputConfirmBeforeDelete.Checked;
        }

        private void m_chkInputAutoPlay_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.InputFilesAutoPlay = m_chkInputAutoPlay.Checked;
        }

        private void m_chkFolderAutoPlay_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.PlayFolderContents = m_chkFolderAutoPlay.Checked;
        }

        private void m_chkAbortIfError_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.StopOnError = m_chkAbortIfError.Checked;
        }

        private void m_chkExpandFolders_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.ExpandFolders = m_chkExpandFolders.Checked;
        }

        private void m_chkConfirmBeforeRemovingPlugins_CheckedChanged(object sender, EventArgs e)
        {
            m_genSettings.ConfirmBeforeRemovingPlugIns = m_chkConfirmBeforeRemovingPlugins.Checked;
        }

        private bool ValidateNotifications()
        {
            // Delegates the check to the notification control, whose own rules decide the result.
            return groupNotificationsControl1.ValidateNotifications();
        }


        /// <summary>
        /// Finished and Error behave as a radio pair: choosing one unpresses the other and switches
        /// which notification type the control edits.
        /// </summary>
        private void m_btnFinished_Click(object sender, EventArgs e)
        {
            groupNotificationsControl1.TypeOfNotification = AudioBot.Controls.GroupNotificationsControl.NotificationType.Finished;
            m_btnError.Pressed = false;
            m_btnFinished.Pressed = true;
        }

        private void m_btnError_Click(object sender, EventArgs e)
        {
            groupNotificationsControl1.TypeOfNotification = AudioBot.Controls.GroupNotificationsControl.NotificationType.Error;
            m_btnFinished.Pressed = false;
            m_btnError.Pressed = true;
        }



        #endregion

        #region Paths

        /// <summary>
        /// The folder dialog opens on the current setting; on OK both the setting and the text box
        /// take the chosen path, and on cancel neither changes.
        /// </summary>
        private void m_btnDefaultProjectFolderBrowse_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_folderBrowserDialog.Description = "Select the default project folder.";
            m_folderBrowserDialog.SelectedPath = m_genSettings.DefaultProjectFolder;

            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                m_genSettings.DefaultProjectFolder = m_folderBrowserDialog.SelectedPath;
                m_txtDefaultProjectFolder.Text = m_folderBrowserDialog.SelectedPath;
            }
        }

        private void m_btnDefaultSoundFolder_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_folderBrowserDialog.Description = "Select the default sound folder.";
            m_folderBrowserDialog.SelectedPath = m_genSettings.DefaultSoundFolder;

            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                m_genSettings.DefaultSoundFolder = m_folderBrowserDialog.SelectedPath;
                m_txtDefaultSoundFolder.Text = m_folderBrowserDialog.SelectedPath;
            }
        }

        private void m_btnDefaultListFolder_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_folderBrowserDialog.Description = "Select the default list folder.";
            m_folderBrowserDialog.SelectedPath = m_genSettings.DefaultListFolder;

            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                m_genSettings.DefaultListFolder = m_folderBrowserDialog.SelectedPath;
                m_txtDefaultListFolder.Text = m_folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// The open-file dialog is shared by four pickers, so its file name is cleared to keep an
        /// earlier choice from showing; it starts in Program Files with an .exe filter and an
        /// all-files fallback.
        /// </summary>
        private void m_btnFMODExecutable_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_openFileDialog.FileName = "";
            m_openFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            m_openFileDialog.Filter = "Executables|*.exe|All files|*.*";
            m_openFileDialog.Multiselect = false;

            if (m_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Stored immediately; ValidatePaths later copies the text box back, so the two
                // agree unless the user edits the box afterwards.
                m_genSettings.FMODExecutable = m_openFileDialog.FileName;
                m_txtFMODExecutable.Text = m_openFileDialog.FileName;
            }
        }

        private void m_btnWwiseExecutable_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_openFileDialog.FileName = "";
            m_openFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            m_openFileDialog.Filter = "Executables|*.exe|All files|*.*";
            m_openFileDialog.Multiselect = false;

            if (m_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_genSettings.WwiseExecutable = m_openFileDialog.FileName;
                m_txtWwiseExecutable.Text = m_openFileDialog.FileName;
            }
        }


        private void m_btnADX2Executable_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_openFileDialog.FileName = "";
            m_openFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            m_openFileDialog.Filter = "Executables|*.exe|All files|*.*";
            m_openFileDialog.Multiselect = false;

            if (m_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_genSettings.ADX2Executable = m_openFileDialog.FileName;
                m_txtADX2Executable.Text = m_openFileDialog.FileName;
            }
        }


        private void m_btnSampleEditor_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_openFileDialog.FileName = "";
            m_openFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            m_openFileDialog.Filter = "Executables|*.exe|All files|*.*";
            m_openFileDialog.Multiselect = false;

            if (m_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_genSettings.SampleEditor = m_openFileDialog.FileName;
                m_txtSampleEditor.Text = m_openFileDialog.FileName;
            }
        }

        private void m_btnLogFilesFolder_Click(object sender, EventArgs e)
        {
            // Try to show the OpenFile dialog
            m_folderBrowserDialog.Description = "Select the log files folder.";
            m_folderBrowserDialog.SelectedPath = m_genSettings.LogFilesFolder;

            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                m_genSettings.LogFilesFolder = m_folderBrowserDialog.SelectedPath;
                m_txtLogFilesFolder.Text = m_folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Enables Clear when the list holds any folder and Remove only while an item is selected.
        /// The rescan checkbox shows only in the VST view, and with no VST folders it is unticked
        /// and disabled.
        /// </summary>
        private void UpdateButtons()
        {
            m_btnClearPlugInFolders.Enabled = (m_lbPlugInFolders.Items.Count != 0);
            m_btnRemovePlugInFolder.Enabled = (m_lbPlugInFolders.SelectedIndex != -1);

            if (m_plugInType == PlugInFolders.VST)
            {
                m_chkRescanVSTPlugins.Visible = true;

                if (m_lbPlugInFolders.Items.Count == 0)
                    m_chkRescanVSTPlugins.Checked = false;
                m_chkRescanVSTPlugins.Enabled = (m_lbPlugInFolders.Items.Count != 0);
                
            }
            else
            {
                // In the VAMP view the checkbox is hidden but keeps its checked state, so a
                // pending rescan request survives switching views.
                m_chkRescanVSTPlugins.Visible = false;
            }
        }

        /// <summary>
        /// Clears only the settings list for the type on view, along with the list box; the other
        /// type's folders are untouched.
        /// </summary>
        private void m_btnClearPlugInFolder_Click(object sender, EventArgs e)
        {
            if (m_plugInType == PlugInFolders.VST)
                m_genSettings.VSTFolders.Clear();
            else if (m_plugInType == PlugInFolders.VAMP)
                m_genSettings.VampFolders.Clear();

            m_lbPlugInFolders.Items.Clear();
            UpdateButtons();
        }

        /// <summary>
        /// The chosen folder goes into the list box and into the settings list for the current
        /// type, appended to both so their indices stay aligned for removal.
        /// </summary>
        private void m_btnAddPlugInFolder_Click(object sender, EventArgs e)
        {
            m_folderBrowserDialog.Description = "Select the folder where your plugins are.";

            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                string folder = m_folderBrowserDialog.SelectedPath;

                // Contains compares strings exactly, so a path differing only in letter case, such
                // as C:\VST and c:\vst, counts as a new folder.
                if (m_lbPlugInFolders.Items.Contains(folder))
                {
                    MessageBox.Show("This folder is already in the list.", "Not adding the folder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (m_plugInType == PlugInFolders.VST)
                    m_genSettings.VSTFolders.Add(folder);
                else if (m_plugInType == PlugInFolders.VAMP)
                    m_genSettings.VampFolders.Add(folder);

                m_lbPlugInFolders.Items.Add(folder);

                // Adding the first folder to an empty list ticks the rescan checkbox; this happens
                // whichever type is on view.
                if (m_lbPlugInFolders.Items.Count == 1)
                    m_chkRescanVSTPlugins.Checked = true;

                UpdateButtons();
            }
        }

        private void m_btnRemovePlugInFolder_Click(object sender, EventArgs e)
        {
            // The list box index is also used on the settings list, relying on both holding the
            // same folders in the same order, as SetPlugInFolders and the add handler keep them.
            int index = m_lbPlugInFolders.SelectedIndex;

            if (index != -1)
            {
                if (m_plugInType == PlugInFolders.VST)
                    m_genSettings.VSTFolders.RemoveAt(index);
                else if (m_plugInType == PlugInFolders.VAMP)
                    m_genSettings.VampFolders.RemoveAt(index);

                m_lbPlugInFolders.Items.RemoveAt(index);
                UpdateButtons();
            }
        }

        private void m_lbPlugInFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private bool DidFoldersChangeVST()
        {
            // A differing count means a change without further work; e.g. two folders on opening
            // and three now returns true.
            if (m_lbPlugInFolders.Items.Count != m_foldersOrigVST.Count)
                return true;

            // With equal counts, both being zero means nothing changed.
            if ((m_lbPlugInFolders.Items.Count == 0) && (m_foldersOrigVST.Count == 0))
                return false;

            // Search for items in the new list that are not in the old list
            foreach (string folderVST in m_lbPlugInFolders.Items)
            {
                // Matching ignores letter case, so an original C:\VST and a current c:\vst count
                // as the same folder.
                if (m_foldersOrigVST.Find(delegate(string x)
                {
                    return x.Equals(folderVST, StringComparison.InvariantCultureIgnoreCase);
                }) == null)
                    return true;
            }

            // Search for items in the old list that are not in the new list
            foreach (string folder in m_foldersOrigVST)
            {
                bool found = false;
                // The inner loop has no break and scans every item even after a match; the result
                // is the same.
                foreach (string folder1 in m_lbPlugInFolders.Items)
                {
                    if (folder1.Equals(folder, StringComparison.InvariantCultureIgnoreCase))
                        found = true;
                }

                if (!found)
                    return true;
            }

            // Nothing changed
            return false;
        }

        #endregion

        private bool ValidatePaths()
        {
            // An empty box skips its check, so a setting can be cleared; a non-empty executable
            // path must name an existing file.
            if ((m_txtSampleEditor.Text != "") && (!System.IO.File.Exists(m_txtSampleEditor.Text)))
            {
                MessageBox.Show("The path to the Sample Editor is invalid.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if ((m_txtWwiseExecutable.Text != "") && (!System.IO.File.Exists(m_txtWwiseExecutable.Text)))
            {
                MessageBox.Show("The path to the Wwise executable is invalid.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if ((m_txtFMODExecutable.Text != "") && (!System.IO.File.Exists(m_txtFMODExecutable.Text)))
            {
                MessageBox.Show("The path to the FMOD executable is invalid.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if ((m_txtADX2Executable.Text != "") && (!System.IO.File.Exists(m_txtADX2Executable.Text)))
            {
                MessageBox.Show("The path to the ADX 2 executable is invalid.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


            // Folder settings, when not empty, must name an existing directory.
            if ((m_txtDefaultSoundFolder.Text != "") && (!System.IO.Directory.Exists(m_txtDefaultSoundFolder.Text)))
            {
                MessageBox.Show("The default sound folder specified does not exist.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if ((m_txtDefaultProjectFolder.Text != "") && (!System.IO.Directory.Exists(m_txtDefaultProjectFolder.Text)))
            {
                MessageBox.Show("The default project folder specified does not exist.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if ((m_txtDefaultListFolder.Text != "") && (!System.IO.Directory.Exists(m_txtDefaultListFolder.Text)))
            {
                MessageBox.Show("The default list folder specified does not exist.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if ((m_txtLogFilesFolder.Text != "") && (!System.IO.Directory.Exists(m_txtLogFilesFolder.Text)))
            {
                MessageBox.Show("The log files folder specified does not exist.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Validate plug-in folders
            for (int i = 0; i < m_lbPlugInFolders.Items.Count; i++)
            {
                // The cast is sound because only strings are ever added to the list box.
                if (!System.IO.Directory.Exists((string)m_lbPlugInFolders.Items[i]))
                {
                    MessageBox.Show("The VST folder " + (string)m_lbPlugInFolders.Items[i] + " does not exist.", "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // Reached only when every check passed; a failed check returns before anything is
            // written, so typed paths either all apply or none do.
            m_genSettings.SampleEditor = m_txtSampleEditor.Text;
            m_genSettings.WwiseExecutable = m_txtWwiseExecutable.Text;
            m_genSettings.FMODExecutable = m_txtFMODExecutable.Text;
            m_genSettings.ADX2Executable = m_txtADX2Executable.Text;
            m_genSettings.DefaultSoundFolder = m_txtDefaultSoundFolder.Text;
            m_genSettings.DefaultProjectFolder = m_txtDefaultProjectFolder.Text;
            m_genSettings.DefaultListFolder = m_txtDefaultListFolder.Text;
            m_genSettings.LogFilesFolder = m_txtLogFilesFolder.Text;

            return true;
        }

        #region VST/VAMP

        /// <summary>
        /// VST and VAMP act as a radio pair: the pressed states are set first, then the list box is
        /// refilled for the chosen type.
        /// </summary>
        private void m_btnVST_ButtonClicked(object sender, EventArgs e)
        {
            m_btnVAMP.Pressed = false;
            m_btnVST.Pressed = true;
            SetPlugInFolders(PlugInFolders.VST);
        }

        private void m_btnVAMP_ButtonClicked(object sender, EventArgs e)
        {
            m_btnVAMP.Pressed = true;
            m_btnVST.Pressed = false;
            SetPlugInFolders(PlugInFolders.VAMP);
        }

        private void m_chkRescanVSTPlugins_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the checkbox into the flag read through RescanPendingVST.
            m_userRescanRequestedVST = m_chkRescanVSTPlugins.Checked;
            UpdateButtons();
        }

        private void SetPlugInFolders(PlugInFolders type)
        {
            // Clearing the list box drops any selection, so Remove is disabled after the refill.
            m_lbPlugInFolders.Items.Clear();

            if (type == PlugInFolders.VST)
            {
                foreach (string folder in m_genSettings.VSTFolders)
                    m_lbPlugInFolders.Items.Add(folder);
            }
            else if (type == PlugInFolders.VAMP)
            {
                foreach (string folder in m_genSettings.VampFolders)
                    m_lbPlugInFolders.Items.Add(folder);
            }

            // Set after filling, so the UpdateButtons call that follows sees the new type and
            // shows or hides the rescan checkbox for it.
            m_plugInType = type;
            UpdateButtons();
        }

        #endregion
    }
}
