/*
 * Hosts the main window, where four panes share one client rectangle and only the pane picked by
 * m_displayedPane is shown, switched by UpdatePanes. The Start button switches between "Start" and
 * "Stop" by its text: starting subscribes to the Program.Batch events, and the paused, stopped and
 * error handlers restore the buttons and rebuild the input pane from the batch item queue. Batch
 * progress is kept in a per-project ".lastbatch" file that is read after a project is opened and
 * written or deleted on load, new and close. m_checkForBatchResume carries whether the next Start
 * should offer to resume, and any pane edit clears it. Window bounds and settings are restored on
 * load and saved on close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cylerel.Controls;
using AudioBot;
using Microsoft.VisualBasic.ApplicationServices;
using cylerelLicensing;
using Logging;

namespace AudioBot
{
    public partial class MainForm : Form
    {
        // Batch start behavior will vary according to the displayed panes and the settings used.
        // Because we may not be able to follow the user's explicit instructions in these situations,
        // we will need to help the user along.
        private bool m_checkForBatchResume;
        /// <summary>
        /// Set by BatchError and read by BatchComplete and BatchPaused, which send one more error
        /// notification when the batch ends and then clear it; Start also resets it for each new
        /// run.
        /// </summary>
        private bool m_wasBatchError;
        /// <summary>
        /// Set only when licensing fails in MainForm_Shown, so that the Close call that follows
        /// skips the exit confirmation in MainForm_FormClosing.
        /// </summary>
        private bool m_wasLicenseError;

        /// <summary>
        /// Built in code by SetupOutputExplainLabel, not by the designer; it must exist before the
        /// first UpdatePanes call, which sets its visibility.
        /// </summary>
        private Label m_lblOutputExplain;

        /// <summary>
        /// Only builds the designer layout; settings, log output and pane geometry wait for
        /// MainForm_Load.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Settings are read first because the saved position, the maximized flag and the batch
        /// stop-on-error option below all come from them.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Read settings
            Program.Settings.Read();

            // Get last position
            if (Program.Settings.HasLastPosition)
            {
                // The saved bounds are used only if they overlap the working area of a connected
                // screen; e.g. a position saved on a second monitor that is now unplugged clears
                // HasLastPosition and leaves the designer's centered start position.
                Screen[] screens = Screen.AllScreens;
                bool foundOnScreen = false;
                foreach (Screen screen in screens)
                {
                    Rectangle wArea = screen.WorkingArea;
                    if (Program.Settings.LastPosition.IntersectsWith(wArea))
                    {
                        Left = Program.Settings.LastPosition.Left;
                        Top = Program.Settings.LastPosition.Top;
                        Width = Program.Settings.LastPosition.Width;
                        Height = Program.Settings.LastPosition.Height;
                        foundOnScreen = true;
                        break;
                    }
                }
                if (foundOnScreen == false)
                    Program.Settings.HasLastPosition = false;
            }

            // Maximizing after the bounds are applied keeps the restored rectangle as the
            // normal-state size.
            if (Program.Settings.WasMaximized)
                this.WindowState = FormWindowState.Maximized;

            // Write that we're starting
            Program.LogFile.Write("Fully licensed version", Logging.LogLevel.Information);

            // Dump assembly information into log
            Program.DumpAssemblyInfoToLog(4);

            // Set main client area
            Point p = new Point(m_btnInput.Left, m_btnInput.Bottom + 10);
            // All panes fill the area under the tab buttons and above the bottom bar; with the
            // designer values the height is 491 - (8 + 28) - 10 = 445 and the width is Width - 2 ×
            // 13.
            Size s = new Size((Width - m_btnInput.Left * 2), m_cylerelBar.Top - m_btnInput.Bottom - 10);
            // The four panes share one location and size; UpdatePanes makes only one visible at a
            // time.
            m_inputCtrl.Location = p;
            m_processCtrl.Location = p;
            m_outputCtrl.Location = p;
            m_workingCtrl.Location = p;
            m_inputCtrl.Size = s;
            m_processCtrl.Size = s;
            m_outputCtrl.Size = s;
            m_workingCtrl.Size = s;

            // Set up events
            m_inputCtrl.ProjectChanged += ProjectChanged;
            // Any edit made in these panes clears the resume flag, so a saved batch is not resumed
            // against a changed project.
            m_processCtrl.ProjectChanged += ProjectChanged;
            m_outputCtrl.ProjectChanged += ProjectChanged;

            // Set up labels
            SetupOutputExplainLabel();

            // Set up panes
            UpdatePanes();
            m_btnInput.ButtonText = "Input";
            // Start is usable when the input pane holds files or the project has watched folders,
            // since either counts as input.
            m_btnStart.Enabled = (m_inputCtrl.NumFiles != 0 || Program.Project.Input.FileWatchers.Count > 0);

            // Done!
        }

        /// <summary>
        /// Runs after the window is visible, so the licence prompt and the project loading happen
        /// over the shown form.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Adapt form
            MainForm_Resize(this, new EventArgs());
            this.BringToFront();
            this.Activate();

			// Ensure license
			LicensingResult rc = Program.Licensing.ObtainLicense(false);
			// On failure the flag lets MainForm_FormClosing skip its confirmation, and the return
			// keeps any project from being loaded into a closing form.
			if (rc != LicensingResult.OK)
			{
                m_wasLicenseError = true;
				Close();
				return;
			}

            // Check for a resumable batch
            m_checkForBatchResume = false;

            // Check for a project named in the arguments
            string[] args = System.Environment.GetCommandLineArgs();
            // A project is opened from the command line only when there is exactly one argument
            // after the executable path and some argument contains ".bpp"; this path returns
            // before the previous project is loaded and does not call ReadLastBatchProgress.
            if (args.Length == 2)
            {
                if (args.ToList().Exists(arg => arg.Contains(".bpp")))
                {
                    Program.Project.Read(args[1]);		// args[0] is executable path
                    m_inputCtrl.SetFiles(Program.Project.Input.Files);
                    m_inputCtrl.SetWatchers(Program.Project.Input.FileWatchers);
                    m_processCtrl.UpdateControls();
                    m_outputCtrl.UpdateControls();
                    this.Text = Program.ApplicationName + " - " + Program.Project.Path;
                    return;
                }
            }

            // Load previous project
            if (Program.Settings.LoadPreviousProject && Program.Settings.PreviousProject != "")
            {
                // Project.Read sets Project.Path first, which ReadLastBatchProgress needs to
                // locate the progress file for this project.
                Program.Project.Read(Program.Settings.PreviousProject);
                m_inputCtrl.SetFiles(Program.Project.Input.Files);
                m_inputCtrl.SetWatchers(Program.Project.Input.FileWatchers);
                m_processCtrl.UpdateControls();
                m_outputCtrl.UpdateControls();
                this.Text = Program.ApplicationName + " - " + Program.Settings.PreviousProject;
                ReadLastBatchProgress();
            }
        }

        /// <summary>
        /// Only the pane size is recomputed here; the location set in MainForm_Load stays. The
        /// bottom buttons are pinned 40 pixels above the client bottom, e.g. 543 - 40 = 503 as in
        /// the designer.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            m_cylerelBar.Resized();
            Size s = new Size((Width - m_btnInput.Left * 2), m_cylerelBar.Top - m_btnInput.Bottom - 10);
            m_inputCtrl.Size = s;
            m_processCtrl.Size = s;
            m_outputCtrl.Size = s;
            m_workingCtrl.Size = s;
            m_btnNew.Top = ClientSize.Height - 40;
            m_btnLoad.Top = ClientSize.Height - 40;
            m_btnSave.Top = ClientSize.Height - 40;
            m_btnStart.Top = ClientSize.Height - 40;
            m_btnSettings.Top = ClientSize.Height - 40;
            m_btnAbout.Top = ClientSize.Height - 40;
        }

        /// <summary>
        /// The bounds are captured before base.WndProc carries out the maximize or minimize, so the
        /// stored rectangle is the normal-state one and not the maximized or minimized one.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_SYSCOMMAND = 0x112;
            if (m.Msg == WM_SYSCOMMAND)
            {
                if (m.WParam == new IntPtr(0xF030) || m.WParam == new IntPtr(0xF020)) // Maximize or minimize
                {
                    Program.Settings.LastPosition = new Rectangle(Left, Top, Width, Height);
                    Program.Settings.HasLastPosition = true;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Input, Process and Output each have a tab button; Working has none and is shown only
        /// while a batch runs.
        /// </summary>
        public enum DisplayPane
        {
            Input,
            Process,
            Output,
            Working
        }

        private DisplayPane m_displayedPane;
        public DisplayPane DisplayedPane
        {
            get { return m_displayedPane; }
            set { m_displayedPane = value; }
        }

        public cylerelButton StartButton
        {
            get { return m_btnStart; }
        }

        /// <summary>
        /// Placed at x = 384, just right of the Output button (267 + 111 = 378), and uses the font
        /// and color of the file-count label.
        /// </summary>
        private void SetupOutputExplainLabel()
        {
            this.m_lblOutputExplain = new Label();

            this.m_lblOutputExplain.Font = this.m_labelNumberFiles.Font;
            this.m_lblOutputExplain.ForeColor = this.m_labelNumberFiles.ForeColor;
            this.m_lblOutputExplain.TextAlign = ContentAlignment.MiddleLeft;
            this.m_lblOutputExplain.Text = "Click on a tab to set the parameters of an exporter.\nClick on a tab's light to activate it (orange) or deactivate it (white).";
            this.m_lblOutputExplain.Size = new Size(600 - 160, 28);
            this.m_lblOutputExplain.Location = new Point(384, 8);
            this.Controls.Add(m_lblOutputExplain);
        }

        private void UpdatePanes()
        {
            // The chained assignments set each tab's Pressed state and its pane's visibility from
            // one comparison, so the pressed tab always matches the visible pane; in Working no
            // tab is pressed.
            m_inputCtrl.Visible = m_btnInput.Pressed = (m_displayedPane == DisplayPane.Input);
            m_processCtrl.Visible = m_btnProcess.Pressed = (m_displayedPane == DisplayPane.Process);
            m_outputCtrl.Visible = m_btnOutput.Pressed = (m_displayedPane == DisplayPane.Output);
            m_lblOutputExplain.Visible = m_outputCtrl.Visible;  // Output pane only
            m_workingCtrl.Visible = (m_displayedPane == DisplayPane.Working);
            m_labelNumberFiles.Visible = m_inputCtrl.Visible;   // Input pane only
        }

        public Label NumberFilesLabel
        {
            get { return m_labelNumberFiles; }
        }

        /// <summary>
        /// The action depends on the button text; validation and the playback stop below run for
        /// both Start and Stop.
        /// </summary>
        private void m_btnStart_Click(object sender, EventArgs e)
        {
            // Validate all settings
            String message;
            if (Program.Project.ValidateSettings(out message) == false)
            {
                MessageBox.Show(message, "Cannot proceed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // If playing, stop
            Program.Playback.StopSignal();

            // Check to see if we're starting or stopping
            if (m_btnStart.ButtonText == "Start")
            {
                m_wasBatchError = false;

				// Validate that the user wants to process at least one output
                bool atLeastOneOutput = false;
                // One enabled entry in either the export switches or the spot switches is enough
                // to start.
                foreach (KeyValuePair<String, Boolean> i in Program.Project.Output.ExportSwitches) 
				{
					if (i.Value == true) 
					{
                        atLeastOneOutput = true;
						break;
					}
				}
                foreach (KeyValuePair<String, Boolean> i in Program.Project.Output.SpotSwitches) 
				{
					if (i.Value == true) 
					{
                        atLeastOneOutput = true;
						break;
					}
				}
                if (!atLeastOneOutput)
                {
                    MessageBox.Show("Please enable an output", "Cannot proceed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

				// Export settings to be used by Audio Exporter
                Program.Project.Output.Wwise.EditorPath = Program.Settings.WwiseExecutable;
                Program.Project.Output.FMODStudio.EditorPath = Program.Settings.FMODExecutable;
                Program.Project.Output.ADX2.EditorPath = Program.Settings.ADX2Executable;

                // Fetch the picked files
                UInt32 nfiles = 0;
                UInt32 ndirs = 0;
                List<string> folderList = new List<string>();
                // The input pane's list replaces the project's files and watchers, so the batch
                // always processes what the pane currently shows; watched folders alone are enough
                // to start.
                Program.Project.Input.Files = m_inputCtrl.GetFilesList(null, ref ndirs, ref nfiles, false, ref folderList);
                Program.Project.Input.FileWatchers = folderList;
                if (Program.Project.Input.Files.Count == 0 && folderList.Count == 0)
                {
                    MessageBox.Show("No input files are present to process", "Cannot proceed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                // Show working pane
                m_displayedPane = DisplayPane.Working;
                UpdatePanes();
                
                // Subscribe to the batch event
                Program.Batch.BatchStopped += BatchComplete;
                Program.Batch.BatchPaused += BatchPaused;
                Program.Batch.BatchError += BatchError;

                // Perhaps we're resuming a batch that was paused and is available, but only for non-single-file batches
                bool resumeBatch = false;
                if (m_checkForBatchResume)
                {
                    // Resume is offered only when the flag was set by ReadLastBatchProgress or
                    // BatchPaused and the single-file mode is not BigFile; the flag is cleared
                    // whether or not the question was asked.
                    if (Program.Project.Output.SingleFile.Mode != SingleFileOptions.OutputMode.BigFile)
                    {
                        if (MessageBox.Show("Would you like to resume the last batch operation?", "Question", 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            resumeBatch = true;
                        }
                    }
                        
                    // Only ask this once
                    m_checkForBatchResume = false;
                }

                // Initiate the batch!
                if (resumeBatch == false)
                {
                    // A new batch gets a fresh parameter set built from the current project,
                    // plug-in manager, filter and stop-on-error setting.
                    Batch.BatchParams newBatch = new Batch.BatchParams();
                    newBatch.Project = Program.Project;
                    newBatch.PlugInManager = Program.PlugInManager;
                    newBatch.Filter = Program.Filter;
                    newBatch.QuitBatchOnError = Program.Settings.StopOnError;
                    Program.Batch.Start(newBatch);
                }
                else
                {
                    // Resuming keeps the item queue already held by Program.Batch and only
                    // refreshes these references before Resume.
                    Program.Batch.Project = Program.Project;
                    Program.Batch.PlugInManager = Program.PlugInManager;
                    Program.Batch.Filter = Program.Filter;
                    Program.Batch.QuitBatchOnError = Program.Settings.StopOnError;
                    Program.Batch.Resume();
                }
                
                // Start the progress updates
                m_workingCtrl.ProgressUpdatesStart();

                // Change the start button
                m_btnStart.ButtonText = "Stop";
                // With the text now "Stop", UpdateButtons disables every other button until the
                // batch ends.
                UpdateButtons();
                return;
            }
            else if (m_btnStart.ButtonText == "Stop")
            {
                // Change the start button, but disable it until we're really finished
                m_btnStart.Enabled = false;

                // Check for watching batch
                if(Program.Batch.IsWatching == true)
                {
                    // If the user deselected all exports and spots, then all we need to do is stop the task
					bool atLeastOneOutput = false;
					foreach (KeyValuePair<String, Boolean> i in Program.Project.Output.ExportSwitches) 
					{
						if (i.Value == true) 
						{
							atLeastOneOutput = true;
							break;
						}
					}
					foreach (KeyValuePair<String, Boolean> i in Program.Project.Output.SpotSwitches) 
					{
						if (i.Value == true) 
						{
							atLeastOneOutput = true;
							break;
						}
					}
					// In a watching batch with all outputs turned off, the text is reset here;
					// otherwise it stays "Stop" until BatchComplete resets it after the batch
					// stops.
					if(atLeastOneOutput == false)
					{
						m_btnStart.ButtonText = "Start";
                        m_workingCtrl.ProgressUpdatesStop();
					}

					Program.Batch.Stop();
					return;
				}

                // Else it's just a normal stop
                Program.Batch.Pause();
                m_btnStart.ButtonText = "Start";
                m_workingCtrl.ProgressUpdatesStop();
                return;        
            }
        }

        private void UpdateButtons()
        {
            // Every button except Start is enabled only while Start reads "Start", i.e. while no
            // batch is running.
            bool enableSwitch = false;
            if (m_btnStart.ButtonText == "Start")
                enableSwitch = true;

            m_btnInput.Enabled = enableSwitch;
            m_btnProcess.Enabled = enableSwitch;
            m_btnOutput.Enabled = enableSwitch;
            m_btnSettings.Enabled = enableSwitch;
            m_btnAbout.Enabled = enableSwitch;
            m_btnNew.Enabled = enableSwitch;
            m_btnLoad.Enabled = enableSwitch;
            m_btnSave.Enabled = enableSwitch;
        }

        /// <summary>
        /// Runs when the batch stops: resume is no longer offered, and the input pane is made to
        /// match the item queue before the buttons are released.
        /// </summary>
        private void BatchComplete(object sender, EventArgs e)
        {
            // Stop the progress updates
            m_workingCtrl.ProgressUpdatesStop();

            // Unsubscribe from the batch events
            Program.Batch.BatchPaused -= BatchPaused;
            Program.Batch.BatchStopped -= BatchComplete;
            Program.Batch.BatchError -= BatchError;

            // Don't allow the project to resume
            m_checkForBatchResume = false;

            // Update the input pane to match the contents of the ItemQueue
            SynchronizeInputPaneToBatchItemQueue();

            // Change the start button
            m_btnStart.ButtonText = "Start";
            m_btnStart.Enabled = true;
            UpdateButtons();

            // Show a message box of completion and perform any completion actions (email, sms)
            DoCompletionNotifications(true, true, true);

            // Perform error notifications if we had an error
            if (m_wasBatchError == true)
            {
                DoErrorNotifications("", "", false, true, false);
            }
            m_wasBatchError = false;
        }

        /// <summary>
        /// A pause keeps the queue, so the flag is set and the next Start asks whether to resume;
        /// no completion notification is sent.
        /// </summary>
        private void BatchPaused(object sender, EventArgs e)
        {
            // Stop the progress updates
            m_workingCtrl.ProgressUpdatesStop();

            // Unsubscribe from the batch events
            Program.Batch.BatchPaused -= BatchPaused;
            Program.Batch.BatchStopped -= BatchComplete;
            Program.Batch.BatchError -= BatchError;

            // Allow the project to resume partial operations
            m_checkForBatchResume = true;

            // Update the input pane to match the contents of the ItemQueue
            SynchronizeInputPaneToBatchItemQueue();

	        // Change the start button
            m_btnStart.ButtonText = "Start";
            m_btnStart.Enabled = true;
            UpdateButtons();

            // Perform error notifications if we had an error
            if (m_wasBatchError == true)
            {
                DoErrorNotifications("", "", false, true, false);
            }
            m_wasBatchError = false;
        }

        /// <summary>
        /// Each error is reported at once with mail and sound; the flag makes the end-of-batch
        /// handler send the deferred short error message.
        /// </summary>
        private void BatchError(object sender, BatchErrorEventArgs e)
        {
            // Show a message box of completion and perform any completion actions (email, sms)
            DoErrorNotifications(e.ErrorMessage, e.File, true, false, true);
            m_wasBatchError = true;

            // Update the input pane to match the contents of the ItemQueue
            SynchronizeInputPaneToBatchItemQueue();
        }

        private void ProjectChanged(object sender, EventArgs e)
        {
            m_checkForBatchResume = false;
        }

        /// <summary>
        /// The texts are built here and the settings' notification object decides, by the three
        /// flags, which channels actually send.
        /// </summary>
        private void DoCompletionNotifications(bool sendEmail, bool sendTweet, bool playSound)
        {
            // Prepare strings
            String subject = "AudioBot Batch Completion";
            String body = DateTime.Now.ToString() + ": AudioBot batch completed. Log can be viewed at: " + Environment.NewLine + Program.LogFile.LogPath +
                Environment.NewLine + "On: " + Environment.MachineName;
            String tweet = DateTime.Now.ToString() + ": AudioBot batch completed. Log can be viewed at: " + Program.LogFile.LogPath;
            Program.Settings.FinishedNotification.Notify(subject, body, sendEmail, tweet, sendTweet, playSound);
        }

        private void DoErrorNotifications(String errorMessage, String file, bool sendEmail, bool sendTweet, bool playSound)
        {
            // Prepare strings
            String subject = "AudioBot Batch Error";
            String body = DateTime.Now.ToString() + ": An error occured during the current batch operation." + "\n\n" + 
                "The file which experienced the error is: " + file + "\n\n" + 
                "The error message is as follows:" + "\n" + errorMessage + "\n\n" + 
                "The log can be viewed at: " + "\n" + Program.LogFile.LogPath + "\n" +  
                "On: " + Environment.MachineName;
            String tweet = DateTime.Now.ToString() + ": AudioBot" + " batch error!! Log can be viewed at: " + Program.LogFile.LogPath;
            Program.Settings.ErrorNotification.Notify(subject, body, sendEmail, tweet, sendTweet, playSound);
        }

        /// <summary>
        /// Takes one snapshot of the pane's files, then removes those that are not queue inputs and
        /// adds queue inputs missing from the snapshot, compared without case; e.g. pane {a, b} and
        /// queue {B, c} remove a and add c.
        /// </summary>
        private void SynchronizeInputPaneToBatchItemQueue()
        {
            // Fetch list of input pane files in list format
            UInt32 nfiles = 0;
            UInt32 ndirs = 0;
            List<string> folderList = new List<string>();
            List<string> files = m_inputCtrl.GetFilesList(null, ref ndirs, ref nfiles, false, ref folderList);

            // Remove files from the input pane that are not inputs of the item queue
            String[] itemQueueFilePaths = Program.Batch.ItemQueue.ListInputFilePaths();
            foreach (String file in files)
            {
                if (Program.Batch.ItemQueue.IsFileAnInput(file) == false)
                {
                    m_inputCtrl.RemoveFile(file);
                }
            }

            // Add item queue files that are missing from the input pane
            List<String> filesToAdd = new List<string>();
            foreach (String file in itemQueueFilePaths)
            {
                bool isPresent = false;
                foreach (String file2 in files)
                {
                    if (file2.Equals(file, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isPresent = true;
                        break;
                    }
                }
                if (isPresent == false)
                {
                    filesToAdd.Add(file);
                }
            }
            if (filesToAdd.Count > 0)
            {
                m_inputCtrl.AddFiles(filesToAdd);
            }
        }

        private void m_btnInput_Click(object sender, EventArgs e)
        {
            m_displayedPane = DisplayPane.Input;
            UpdatePanes();
        }

        private void m_btnProcess_Click(object sender, EventArgs e)
        {
            m_displayedPane = DisplayPane.Process;
            UpdatePanes();
        }

        private void m_btnOutput_Click(object sender, EventArgs e)
        {
            m_displayedPane = DisplayPane.Output;
            UpdatePanes();
        }

        private void m_btnSettings_Click(object sender, EventArgs e)
        {
            // The dialog is modal, so RescanPendingVST is read only after the user has closed it.
            SettingsForm f = new SettingsForm();
            f.ShowDialog();

            if(f.RescanPendingVST == true)
                RescanVSTPlugInsIfRequired(f.RescanPendingVST);
        }

        /// <summary>
        /// The tree is refreshed first, then plug-ins that no longer exist are dropped from the
        /// processing chain, and only then are the controls updated, so they show the pruned chain.
        /// </summary>
        private void RescanVSTPlugInsIfRequired(bool rescanRequired)
        {
            if (rescanRequired == false)
                return;

            ProgressForm f = new ProgressForm();
            f.Text = "Scanning VST plugins...";
            f.Reports.Add("PlugIn");
            f.DisplayTime = true;
            f.WorkerObject = new RescanVSTPlugInsWorker();
            f.ShowDialog();

            m_processCtrl.RefreshProcessingsTree();	// Refresh in case something's been removed

            // Remove missing processing
            Program.Project.Process.ProcessingChain.RemoveMissingPlugins();
            // Update all controls
            m_processCtrl.UpdateControls();
        }

        private void m_btnAbout_Click(object sender, EventArgs e)
        {
            AboutForm f = new AboutForm();
            f.ShowDialog();
        }

        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            // Clearing FileName keeps the dialog from being prefilled with the last chosen file.
            m_openFileDialog.FileName = "";
            m_openFileDialog.InitialDirectory = Program.Settings.DefaultProjectFolder;
            m_openFileDialog.Filter = "Batch Processor Projects|*.bpp|All files|*.*";
            m_openFileDialog.Multiselect = false;

            if (m_openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            // The batch's progress is written, while the batch still counts as in progress, and
            // the batch stopped before Project.Read replaces Project.Path, because
            // GenerateLastBatchFilePath derives the file name from the current project path; after
            // the read, the old project's progress file could no longer be reached.
            WriteLastBatchProgress();
            Program.Batch.Stop();
            m_checkForBatchResume = false; // Don't allow to continue with purely old data

            Program.Project.Read(m_openFileDialog.FileName);
            m_inputCtrl.SetFiles(Program.Project.Input.Files);
            m_inputCtrl.SetWatchers(Program.Project.Input.FileWatchers);
            m_processCtrl.UpdateControls();
            m_outputCtrl.UpdateControls();
            this.Text = Program.ApplicationName + " - " + m_openFileDialog.FileName;
            m_displayedPane = DisplayPane.Input;
            UpdatePanes();
            // Called after Project.Read has set the new path, so the progress file of the newly
            // opened project is the one read.
            ReadLastBatchProgress();  // We don't ask about loading with Settings.LoadPreviousProject
        }

        /// <summary>
        /// The project's lists are refreshed from the input pane before writing, so the saved file
        /// matches the pane; if the Save As dialog is cancelled, those lists stay updated but
        /// nothing is written.
        /// </summary>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            UInt32 nfiles = 0;
            UInt32 ndirs = 0;
            List<string> folderList = new List<string>();
            Program.Project.Input.Files = m_inputCtrl.GetFilesList(null, ref ndirs, ref nfiles, false, ref folderList);
            Program.Project.Input.FileWatchers = folderList;

            // An empty path means the project was never saved or was cleared by New, so the user
            // is asked for a file name.
            if (Program.Project.Path == "")
            {
                m_saveFileDialog.InitialDirectory = Program.Settings.DefaultProjectFolder;
                m_saveFileDialog.Filter = "Batch Processor Projects|*.bpp|All files|*.*";

                if (m_saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;

                Program.Project.Write(m_saveFileDialog.FileName);
                this.Text = Program.ApplicationName + " - " + m_saveFileDialog.FileName;
            }
            else
            {
                Program.Project.Write(Program.Project.Path);
                this.Text = Program.ApplicationName + " - " + Program.Project.Path;
            }
        }

        private void m_btnNew_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to create a new project? The current project will be lost if you didn't save it.",
                "Confirmation request", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            // Remove the last batch
            if (Program.Batch.InProgress)
            {
                Program.Batch.Pause();
                WriteLastBatchProgress();
            }
            else
            {
                RemoveLastBatchProgress();
            }
            m_checkForBatchResume = false;
            Program.Batch.Stop();

            m_inputCtrl.RemoveAllFiles();   // EnableWaveform() depends on this
            m_inputCtrl.EnableWaveform(false);
            m_processCtrl.ClearProcessingChain();
            this.Text = Program.ApplicationName;
            m_btnStart.ButtonText = "Start";

            // With both paths empty, GenerateLastBatchFilePath returns "" and the next start does
            // not reload the discarded project.
            Program.Project.Path = "";
            Program.Settings.PreviousProject = "";

            m_displayedPane = DisplayPane.Input;
            m_inputCtrl.UpdateButtons();
            UpdatePanes();
        }

        /// <summary>
        /// After a licence failure the form closes without asking; otherwise answering No cancels
        /// the close and nothing below runs.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Check to see if we're really quitting
            if (m_wasLicenseError == false && MessageBox.Show("Do you really want to exit AudioBot?",
                "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }

            // Double check this in case the worker didn't do it
            if (Program.Batch.IsWatching)
            {
                Program.Batch.Cancel();
                RemoveLastBatchProgress();
            }
            else if (Program.Batch.InProgress)
            {
                Program.Batch.Pause();
                WriteLastBatchProgress();
            }
            else
            {
                RemoveLastBatchProgress();
            }
            m_checkForBatchResume = false;
            Program.Batch.Stop();

            // Get last position
            if (this.WindowState == FormWindowState.Normal)
            {
                Program.Settings.LastPosition = new Rectangle(Left, Top, Width, Height);
                Program.Settings.HasLastPosition = true;
            }
            Program.Settings.WasMinimized = (this.WindowState == FormWindowState.Minimized);
            Program.Settings.WasMaximized = (this.WindowState == FormWindowState.Maximized);

            // Close log
            Program.LogFile.Close();

            // Write settings
            Program.Settings.Write();

            // If playing, stop
            Program.Playback.StopSignal();
            Program.Playback.Stop();
        }

        /// <summary>
        /// Program.Batch needs the project, plug-in manager and filter before Read so the restored
        /// queue can refer to them; a file that fails to read is deleted.
        /// </summary>
        private void ReadLastBatchProgress()
        {
            String lastBatchPath = GenerateLastBatchFilePath();
            if (lastBatchPath == "")
            {
                return;
            }

            if (File.Exists(lastBatchPath) == true)
            {
                Program.Batch.Project = Program.Project;
                Program.Batch.PlugInManager = Program.PlugInManager;
                Program.Batch.Filter = Program.Filter;
                if (Program.Batch.Read(lastBatchPath) == true)
                {
                    m_checkForBatchResume = true;

                    // Do a sanity check to make sure the number of files match
                    if (m_inputCtrl.NumFiles != Program.Batch.ItemQueue.BatchItems.Count)
                    {
                        RemoveLastBatchProgress();
                        m_checkForBatchResume = false;
                    }
                }
                else
                {
                    RemoveLastBatchProgress();
                }
            }
        }

        /// <summary>
        /// Saves the queue only while a batch is in progress; otherwise any older progress file for
        /// this project is removed, so a stale batch is never offered.
        /// </summary>
        private void WriteLastBatchProgress()
        {
            String lastBatchPath = GenerateLastBatchFilePath();
            if (lastBatchPath == "")
            {
                return;
            }

            if (Program.Batch.InProgress)
            {
                Program.Batch.Write(lastBatchPath);
            }
            else
            {
                // If there's no batch in progress, remove the last batch progress
                if (File.Exists(lastBatchPath) == true)
                {
                    RemoveLastBatchProgress();
                }
            }
        }

        /// <summary>
        /// Does nothing for an unsaved project, whose progress path is "".
        /// </summary>
        private void RemoveLastBatchProgress()
        {
            String lastBatchPath = GenerateLastBatchFilePath();
            if (lastBatchPath == "")
            {
                return;
            }

            if (File.Exists(lastBatchPath) == true)
            {
                File.Delete(lastBatchPath);
            }
        }

        /// <summary>
        /// Only the project's file name without extension is used, so "D:\a\Mix.bpp" and
        /// "E:\b\Mix.bpp" map to the same "Mix.lastbatch" under the local application data folder.
        /// </summary>
        private String GenerateLastBatchFilePath()
        {
            if (Program.Project.Path == "")
            {
                return "";
            }

            // Build path: <LocalApplicationData>\SampleVendor\AudioBot\ProjectName.lastbatch
            String path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            path = Path.Combine(path, "SampleVendor", Program.ApplicationName) + Path.DirectorySeparatorChar;
            path = path + Path.GetFileNameWithoutExtension(Program.Project.Path) + ".lastbatch";
            return path;
        }

        /// <summary>
        /// Draws two orange strokes, 5 pixels wide, between each pair of adjacent tab buttons; the
        /// end points are taken from the buttons' edges, so the strokes follow the buttons if they
        /// move.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Pen pen = new Pen(Program.CylerelOrange, 5f);
            g.DrawLine(pen, m_btnProcess.Left - 4, m_btnProcess.Top + 17, m_btnInput.Right + 4, m_btnInput.Top + 6);
            g.DrawLine(pen, m_btnProcess.Left - 4, m_btnProcess.Top + 13, m_btnInput.Right + 4, m_btnInput.Bottom - 6);
            g.DrawLine(pen, m_btnOutput.Left - 4, m_btnOutput.Top + 17, m_btnProcess.Right + 4, m_btnProcess.Top + 6);
            g.DrawLine(pen, m_btnOutput.Left - 4, m_btnOutput.Top + 13, m_btnProcess.Right + 4, m_btnProcess.Bottom - 6);

            base.OnPaint(e);
        }
    }
}
