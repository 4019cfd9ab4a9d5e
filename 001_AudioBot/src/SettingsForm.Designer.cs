namespace AudioBot
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtDefaultSoundFolder = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_chkInputConfirmBeforeDelete = new cylerel.Controls.cylerelCheckbox();
            this.m_txtFMODExecutable = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.m_txtWwiseExecutable = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.m_chkAbortIfError = new cylerel.Controls.cylerelCheckbox();
            this.m_chkInputAutoPlay = new cylerel.Controls.cylerelCheckbox();
            this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.m_chkLoadPreviousProject = new cylerel.Controls.cylerelCheckbox();
            this.m_txtDefaultProjectFolder = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_chkExpandFolders = new cylerel.Controls.cylerelCheckbox();
            this.m_chkConfirmBeforeRemovingPlugins = new cylerel.Controls.cylerelCheckbox();
            this.m_chkAddSubfolders = new cylerel.Controls.cylerelCheckbox();
            this.m_txtSampleEditor = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.m_lbPlugInFolders = new System.Windows.Forms.ListBox();
            this.m_btnClearPlugInFolders = new cylerel.Controls.cylerelButton();
            this.m_btnRemovePlugInFolder = new cylerel.Controls.cylerelButton();
            this.m_btnAddPlugInFolder = new cylerel.Controls.cylerelButton();
            this.okButton = new cylerel.Controls.cylerelButton();
            this.m_btnSampleEditor = new cylerel.Controls.cylerelButton();
            this.m_btnWwiseExecutable = new cylerel.Controls.cylerelButton();
            this.m_btnDefaultSoundFolder = new cylerel.Controls.cylerelButton();
            this.m_btnFMODExecutable = new cylerel.Controls.cylerelButton();
            this.m_btnDefaultProjectFolderBrowse = new cylerel.Controls.cylerelButton();
            this.cylerelGroupbox1 = new cylerel.Controls.cylerelGroupbox();
            this.m_btnFinished = new cylerel.Controls.cylerelButton();
            this.m_btnError = new cylerel.Controls.cylerelButton();
            this.groupNotificationsControl1 = new AudioBot.Controls.GroupNotificationsControl();
            this.cylerelGroupbox2 = new cylerel.Controls.cylerelGroupbox();
            this.m_chkFolderAutoPlay = new cylerel.Controls.cylerelCheckbox();
            this.cylerelGroupbox3 = new cylerel.Controls.cylerelGroupbox();
            this.m_btnDefaultListFolder = new cylerel.Controls.cylerelButton();
            this.m_btnADX2Executable = new cylerel.Controls.cylerelButton();
            this.m_btnVST = new cylerel.Controls.cylerelButton();
            this.m_btnVAMP = new cylerel.Controls.cylerelButton();
            this.m_btnLogFilesFolder = new cylerel.Controls.cylerelButton();
            this.label5 = new System.Windows.Forms.Label();
            this.m_txtADX2Executable = new System.Windows.Forms.TextBox();
            this.m_txtDefaultListFolder = new System.Windows.Forms.TextBox();
            this.m_txtLogFilesFolder = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cylerelGroupbox1.SuspendLayout();
            this.cylerelGroupbox2.SuspendLayout();
            this.cylerelGroupbox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(13, 244);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 14);
            this.label1.TabIndex = 15;
            this.label1.Text = "64-bit plugin folders";
            // 
            // m_txtDefaultSoundFolder
            // 
            this.m_txtDefaultSoundFolder.Location = new System.Drawing.Point(141, 59);
            this.m_txtDefaultSoundFolder.Name = "m_txtDefaultSoundFolder";
            this.m_txtDefaultSoundFolder.Size = new System.Drawing.Size(237, 20);
            this.m_txtDefaultSoundFolder.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label6.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.Silver;
            this.label6.Location = new System.Drawing.Point(13, 62);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(121, 14);
            this.label6.TabIndex = 15;
            this.label6.Text = "Default sound folder";
            // 
            // m_chkInputConfirmBeforeDelete
            // 
            this.m_chkInputConfirmBeforeDelete.AutoSize = true;
            this.m_chkInputConfirmBeforeDelete.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkInputConfirmBeforeDelete.Checked = false;
            this.m_chkInputConfirmBeforeDelete.CheckEnabled = true;
            this.m_chkInputConfirmBeforeDelete.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkInputConfirmBeforeDelete.ForeColor = System.Drawing.Color.Silver;
            this.m_chkInputConfirmBeforeDelete.Location = new System.Drawing.Point(12, 92);
            this.m_chkInputConfirmBeforeDelete.Name = "m_chkInputConfirmBeforeDelete";
            this.m_chkInputConfirmBeforeDelete.Size = new System.Drawing.Size(263, 18);
            this.m_chkInputConfirmBeforeDelete.TabIndex = 3;
            this.m_chkInputConfirmBeforeDelete.Text = "Confirm before removing files from input list";
            this.m_chkInputConfirmBeforeDelete.CheckedChanged += new System.EventHandler(this.m_chkInputConfirmBeforeDelete_CheckedChanged);
            // 
            // m_txtFMODExecutable
            // 
            this.m_txtFMODExecutable.Location = new System.Drawing.Point(141, 111);
            this.m_txtFMODExecutable.Name = "m_txtFMODExecutable";
            this.m_txtFMODExecutable.Size = new System.Drawing.Size(237, 20);
            this.m_txtFMODExecutable.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label7.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Silver;
            this.label7.Location = new System.Drawing.Point(13, 114);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(102, 14);
            this.label7.TabIndex = 15;
            this.label7.Text = "FMOD executable";
            // 
            // m_txtWwiseExecutable
            // 
            this.m_txtWwiseExecutable.Location = new System.Drawing.Point(141, 137);
            this.m_txtWwiseExecutable.Name = "m_txtWwiseExecutable";
            this.m_txtWwiseExecutable.Size = new System.Drawing.Size(237, 20);
            this.m_txtWwiseExecutable.TabIndex = 12;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label8.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.Silver;
            this.label8.Location = new System.Drawing.Point(13, 140);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(107, 14);
            this.label8.TabIndex = 15;
            this.label8.Text = "Wwise executable";
            // 
            // m_chkAbortIfError
            // 
            this.m_chkAbortIfError.AutoSize = true;
            this.m_chkAbortIfError.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkAbortIfError.Checked = false;
            this.m_chkAbortIfError.CheckEnabled = true;
            this.m_chkAbortIfError.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkAbortIfError.ForeColor = System.Drawing.Color.Silver;
            this.m_chkAbortIfError.Location = new System.Drawing.Point(12, 168);
            this.m_chkAbortIfError.Name = "m_chkAbortIfError";
            this.m_chkAbortIfError.Size = new System.Drawing.Size(188, 18);
            this.m_chkAbortIfError.TabIndex = 7;
            this.m_chkAbortIfError.Text = "Abort batch processing if error";
            this.m_chkAbortIfError.CheckedChanged += new System.EventHandler(this.m_chkAbortIfError_CheckedChanged);
            // 
            // m_chkInputAutoPlay
            // 
            this.m_chkInputAutoPlay.AutoSize = true;
            this.m_chkInputAutoPlay.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkInputAutoPlay.Checked = false;
            this.m_chkInputAutoPlay.CheckEnabled = true;
            this.m_chkInputAutoPlay.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkInputAutoPlay.ForeColor = System.Drawing.Color.Silver;
            this.m_chkInputAutoPlay.Location = new System.Drawing.Point(12, 130);
            this.m_chkInputAutoPlay.Name = "m_chkInputAutoPlay";
            this.m_chkInputAutoPlay.Size = new System.Drawing.Size(253, 18);
            this.m_chkInputAutoPlay.TabIndex = 5;
            this.m_chkInputAutoPlay.Text = "Play sounds from input list when selected";
            this.m_chkInputAutoPlay.CheckedChanged += new System.EventHandler(this.m_chkInputAutoPlay_CheckedChanged);
            // 
            // m_chkLoadPreviousProject
            // 
            this.m_chkLoadPreviousProject.AutoSize = true;
            this.m_chkLoadPreviousProject.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkLoadPreviousProject.Checked = false;
            this.m_chkLoadPreviousProject.CheckEnabled = true;
            this.m_chkLoadPreviousProject.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkLoadPreviousProject.ForeColor = System.Drawing.Color.Silver;
            this.m_chkLoadPreviousProject.Location = new System.Drawing.Point(12, 35);
            this.m_chkLoadPreviousProject.Name = "m_chkLoadPreviousProject";
            this.m_chkLoadPreviousProject.Size = new System.Drawing.Size(202, 18);
            this.m_chkLoadPreviousProject.TabIndex = 0;
            this.m_chkLoadPreviousProject.Text = "Load previous project at opening";
            this.m_chkLoadPreviousProject.CheckedChanged += new System.EventHandler(this.m_chkLoadPreviousProject_CheckedChanged);
            // 
            // m_txtDefaultProjectFolder
            // 
            this.m_txtDefaultProjectFolder.Location = new System.Drawing.Point(141, 33);
            this.m_txtDefaultProjectFolder.Name = "m_txtDefaultProjectFolder";
            this.m_txtDefaultProjectFolder.Size = new System.Drawing.Size(237, 20);
            this.m_txtDefaultProjectFolder.TabIndex = 8;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label9.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.Silver;
            this.label9.Location = new System.Drawing.Point(13, 36);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(124, 14);
            this.label9.TabIndex = 15;
            this.label9.Text = "Default project folder";
            // 
            // m_chkExpandFolders
            // 
            this.m_chkExpandFolders.AutoSize = true;
            this.m_chkExpandFolders.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkExpandFolders.Checked = false;
            this.m_chkExpandFolders.CheckEnabled = true;
            this.m_chkExpandFolders.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkExpandFolders.ForeColor = System.Drawing.Color.Silver;
            this.m_chkExpandFolders.Location = new System.Drawing.Point(12, 73);
            this.m_chkExpandFolders.Name = "m_chkExpandFolders";
            this.m_chkExpandFolders.Size = new System.Drawing.Size(250, 18);
            this.m_chkExpandFolders.TabIndex = 2;
            this.m_chkExpandFolders.Text = "Automatically expand folders in input list";
            this.m_chkExpandFolders.CheckedChanged += new System.EventHandler(this.m_chkExpandFolders_CheckedChanged);
            // 
            // m_chkConfirmBeforeRemovingPlugins
            // 
            this.m_chkConfirmBeforeRemovingPlugins.AutoSize = true;
            this.m_chkConfirmBeforeRemovingPlugins.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkConfirmBeforeRemovingPlugins.Checked = false;
            this.m_chkConfirmBeforeRemovingPlugins.CheckEnabled = true;
            this.m_chkConfirmBeforeRemovingPlugins.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkConfirmBeforeRemovingPlugins.ForeColor = System.Drawing.Color.Silver;
            this.m_chkConfirmBeforeRemovingPlugins.Location = new System.Drawing.Point(12, 111);
            this.m_chkConfirmBeforeRemovingPlugins.Name = "m_chkConfirmBeforeRemovingPlugins";
            this.m_chkConfirmBeforeRemovingPlugins.Size = new System.Drawing.Size(327, 18);
            this.m_chkConfirmBeforeRemovingPlugins.TabIndex = 4;
            this.m_chkConfirmBeforeRemovingPlugins.Text = "Confirm before removing plug-ins from processing chain";
            this.m_chkConfirmBeforeRemovingPlugins.CheckedChanged += new System.EventHandler(this.m_chkConfirmBeforeRemovingPlugins_CheckedChanged);
            // 
            // m_chkAddSubfolders
            // 
            this.m_chkAddSubfolders.AutoSize = true;
            this.m_chkAddSubfolders.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkAddSubfolders.Checked = false;
            this.m_chkAddSubfolders.CheckEnabled = true;
            this.m_chkAddSubfolders.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkAddSubfolders.ForeColor = System.Drawing.Color.Silver;
            this.m_chkAddSubfolders.Location = new System.Drawing.Point(12, 54);
            this.m_chkAddSubfolders.Name = "m_chkAddSubfolders";
            this.m_chkAddSubfolders.Size = new System.Drawing.Size(287, 18);
            this.m_chkAddSubfolders.TabIndex = 1;
            this.m_chkAddSubfolders.Text = "Add folders and all their subfolders to input list";
            this.m_chkAddSubfolders.CheckedChanged += new System.EventHandler(this.m_chkAddSubfolders_CheckedChanged);
            // 
            // m_txtSampleEditor
            // 
            this.m_txtSampleEditor.Location = new System.Drawing.Point(141, 189);
            this.m_txtSampleEditor.Name = "m_txtSampleEditor";
            this.m_txtSampleEditor.Size = new System.Drawing.Size(237, 20);
            this.m_txtSampleEditor.TabIndex = 13;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label10.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.Silver;
            this.label10.Location = new System.Drawing.Point(13, 192);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(84, 14);
            this.label10.TabIndex = 15;
            this.label10.Text = "Sample editor";
            // 
            // m_lbPlugInFolders
            // 
            this.m_lbPlugInFolders.BackColor = System.Drawing.Color.Silver;
            this.m_lbPlugInFolders.FormattingEnabled = true;
            this.m_lbPlugInFolders.Location = new System.Drawing.Point(141, 266);
            this.m_lbPlugInFolders.Name = "m_lbPlugInFolders";
            this.m_lbPlugInFolders.Size = new System.Drawing.Size(237, 56);
            this.m_lbPlugInFolders.TabIndex = 15;
            this.m_lbPlugInFolders.SelectedIndexChanged += new System.EventHandler(this.m_lbPlugInFolders_SelectedIndexChanged);
            // 
            // m_btnClearPlugInFolders
            // 
            this.m_btnClearPlugInFolders.BackColor = System.Drawing.Color.Transparent;
            this.m_btnClearPlugInFolders.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnClearPlugInFolders.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnClearPlugInFolders.ButtonText = "Clear";
            this.m_btnClearPlugInFolders.CornerRadius = 4;
            this.m_btnClearPlugInFolders.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnClearPlugInFolders.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnClearPlugInFolders.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnClearPlugInFolders.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnClearPlugInFolders.Location = new System.Drawing.Point(303, 328);
            this.m_btnClearPlugInFolders.Name = "m_btnClearPlugInFolders";
            this.m_btnClearPlugInFolders.Pressed = false;
            this.m_btnClearPlugInFolders.Size = new System.Drawing.Size(75, 23);
            this.m_btnClearPlugInFolders.TabIndex = 39;
            this.m_btnClearPlugInFolders.Toggle = false;
            this.m_btnClearPlugInFolders.Click += new System.EventHandler(this.m_btnClearPlugInFolder_Click);
            // 
            // m_btnRemovePlugInFolder
            // 
            this.m_btnRemovePlugInFolder.BackColor = System.Drawing.Color.Transparent;
            this.m_btnRemovePlugInFolder.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnRemovePlugInFolder.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnRemovePlugInFolder.ButtonText = "Remove";
            this.m_btnRemovePlugInFolder.CornerRadius = 4;
            this.m_btnRemovePlugInFolder.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnRemovePlugInFolder.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnRemovePlugInFolder.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnRemovePlugInFolder.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnRemovePlugInFolder.Location = new System.Drawing.Point(222, 328);
            this.m_btnRemovePlugInFolder.Name = "m_btnRemovePlugInFolder";
            this.m_btnRemovePlugInFolder.Pressed = false;
            this.m_btnRemovePlugInFolder.Size = new System.Drawing.Size(75, 23);
            this.m_btnRemovePlugInFolder.TabIndex = 38;
            this.m_btnRemovePlugInFolder.Toggle = false;
            this.m_btnRemovePlugInFolder.Click += new System.EventHandler(this.m_btnRemovePlugInFolder_Click);
            // 
            // m_btnAddPlugInFolder
            // 
            this.m_btnAddPlugInFolder.BackColor = System.Drawing.Color.Transparent;
            this.m_btnAddPlugInFolder.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnAddPlugInFolder.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnAddPlugInFolder.ButtonText = "Add";
            this.m_btnAddPlugInFolder.CornerRadius = 4;
            this.m_btnAddPlugInFolder.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnAddPlugInFolder.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnAddPlugInFolder.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnAddPlugInFolder.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnAddPlugInFolder.Location = new System.Drawing.Point(141, 328);
            this.m_btnAddPlugInFolder.Name = "m_btnAddPlugInFolder";
            this.m_btnAddPlugInFolder.Pressed = false;
            this.m_btnAddPlugInFolder.Size = new System.Drawing.Size(75, 23);
            this.m_btnAddPlugInFolder.TabIndex = 37;
            this.m_btnAddPlugInFolder.Toggle = false;
            this.m_btnAddPlugInFolder.Click += new System.EventHandler(this.m_btnAddPlugInFolder_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.okButton.BackColor = System.Drawing.Color.Transparent;
            this.okButton.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.okButton.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.okButton.ButtonText = "OK";
            this.okButton.CornerRadius = 4;
            this.okButton.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.ForeColor = System.Drawing.Color.Silver;
            this.okButton.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.okButton.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.okButton.Location = new System.Drawing.Point(395, 467);
            this.okButton.Name = "okButton";
            this.okButton.Pressed = false;
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 16;
            this.okButton.Toggle = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // m_btnSampleEditor
            // 
            this.m_btnSampleEditor.BackColor = System.Drawing.Color.Transparent;
            this.m_btnSampleEditor.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSampleEditor.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSampleEditor.ButtonText = "...";
            this.m_btnSampleEditor.CornerRadius = 4;
            this.m_btnSampleEditor.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnSampleEditor.ForeColor = System.Drawing.Color.Silver;
            this.m_btnSampleEditor.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnSampleEditor.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnSampleEditor.Location = new System.Drawing.Point(384, 188);
            this.m_btnSampleEditor.Name = "m_btnSampleEditor";
            this.m_btnSampleEditor.Pressed = false;
            this.m_btnSampleEditor.Size = new System.Drawing.Size(29, 23);
            this.m_btnSampleEditor.TabIndex = 13;
            this.m_btnSampleEditor.TabStop = false;
            this.m_btnSampleEditor.Toggle = false;
            this.m_btnSampleEditor.Click += new System.EventHandler(this.m_btnSampleEditor_Click);
            // 
            // m_btnWwiseExecutable
            // 
            this.m_btnWwiseExecutable.BackColor = System.Drawing.Color.Transparent;
            this.m_btnWwiseExecutable.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnWwiseExecutable.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnWwiseExecutable.ButtonText = "...";
            this.m_btnWwiseExecutable.CornerRadius = 4;
            this.m_btnWwiseExecutable.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnWwiseExecutable.ForeColor = System.Drawing.Color.Silver;
            this.m_btnWwiseExecutable.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnWwiseExecutable.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnWwiseExecutable.Location = new System.Drawing.Point(384, 136);
            this.m_btnWwiseExecutable.Name = "m_btnWwiseExecutable";
            this.m_btnWwiseExecutable.Pressed = false;
            this.m_btnWwiseExecutable.Size = new System.Drawing.Size(29, 23);
            this.m_btnWwiseExecutable.TabIndex = 13;
            this.m_btnWwiseExecutable.TabStop = false;
            this.m_btnWwiseExecutable.Toggle = false;
            this.m_btnWwiseExecutable.Click += new System.EventHandler(this.m_btnWwiseExecutable_Click);
            // 
            // m_btnDefaultSoundFolder
            // 
            this.m_btnDefaultSoundFolder.BackColor = System.Drawing.Color.Transparent;
            this.m_btnDefaultSoundFolder.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnDefaultSoundFolder.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnDefaultSoundFolder.ButtonText = "...";
            this.m_btnDefaultSoundFolder.CornerRadius = 4;
            this.m_btnDefaultSoundFolder.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnDefaultSoundFolder.ForeColor = System.Drawing.Color.Silver;
            this.m_btnDefaultSoundFolder.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnDefaultSoundFolder.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnDefaultSoundFolder.Location = new System.Drawing.Point(384, 58);
            this.m_btnDefaultSoundFolder.Name = "m_btnDefaultSoundFolder";
            this.m_btnDefaultSoundFolder.Pressed = false;
            this.m_btnDefaultSoundFolder.Size = new System.Drawing.Size(29, 23);
            this.m_btnDefaultSoundFolder.TabIndex = 13;
            this.m_btnDefaultSoundFolder.TabStop = false;
            this.m_btnDefaultSoundFolder.Toggle = false;
            this.m_btnDefaultSoundFolder.Click += new System.EventHandler(this.m_btnDefaultSoundFolder_Click);
            // 
            // m_btnFMODExecutable
            // 
            this.m_btnFMODExecutable.BackColor = System.Drawing.Color.Transparent;
            this.m_btnFMODExecutable.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnFMODExecutable.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnFMODExecutable.ButtonText = "...";
            this.m_btnFMODExecutable.CornerRadius = 4;
            this.m_btnFMODExecutable.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnFMODExecutable.ForeColor = System.Drawing.Color.Silver;
            this.m_btnFMODExecutable.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnFMODExecutable.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnFMODExecutable.Location = new System.Drawing.Point(384, 110);
            this.m_btnFMODExecutable.Name = "m_btnFMODExecutable";
            this.m_btnFMODExecutable.Pressed = false;
            this.m_btnFMODExecutable.Size = new System.Drawing.Size(29, 23);
            this.m_btnFMODExecutable.TabIndex = 13;
            this.m_btnFMODExecutable.TabStop = false;
            this.m_btnFMODExecutable.Toggle = false;
            this.m_btnFMODExecutable.Click += new System.EventHandler(this.m_btnFMODExecutable_Click);
            // 
            // m_btnDefaultProjectFolderBrowse
            // 
            this.m_btnDefaultProjectFolderBrowse.BackColor = System.Drawing.Color.Transparent;
            this.m_btnDefaultProjectFolderBrowse.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnDefaultProjectFolderBrowse.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnDefaultProjectFolderBrowse.ButtonText = "...";
            this.m_btnDefaultProjectFolderBrowse.CornerRadius = 4;
            this.m_btnDefaultProjectFolderBrowse.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnDefaultProjectFolderBrowse.ForeColor = System.Drawing.Color.Silver;
            this.m_btnDefaultProjectFolderBrowse.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnDefaultProjectFolderBrowse.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnDefaultProjectFolderBrowse.Location = new System.Drawing.Point(384, 32);
            this.m_btnDefaultProjectFolderBrowse.Name = "m_btnDefaultProjectFolderBrowse";
            this.m_btnDefaultProjectFolderBrowse.Pressed = false;
            this.m_btnDefaultProjectFolderBrowse.Size = new System.Drawing.Size(29, 23);
            this.m_btnDefaultProjectFolderBrowse.TabIndex = 9;
            this.m_btnDefaultProjectFolderBrowse.TabStop = false;
            this.m_btnDefaultProjectFolderBrowse.Toggle = false;
            this.m_btnDefaultProjectFolderBrowse.Click += new System.EventHandler(this.m_btnDefaultProjectFolderBrowse_Click);
            // 
            // cylerelGroupbox1
            // 
            this.cylerelGroupbox1.ColorBorder = System.Drawing.Color.Silver;
            this.cylerelGroupbox1.ColorSection = System.Drawing.Color.FromArgb(62, 62, 62);
            this.cylerelGroupbox1.ColorText = System.Drawing.Color.Orange;
            this.cylerelGroupbox1.Controls.Add(this.m_btnFinished);
            this.cylerelGroupbox1.Controls.Add(this.m_btnError);
            this.cylerelGroupbox1.Controls.Add(this.groupNotificationsControl1);
            this.cylerelGroupbox1.Location = new System.Drawing.Point(12, 211);
            this.cylerelGroupbox1.Name = "cylerelGroupbox1";
            this.cylerelGroupbox1.Size = new System.Drawing.Size(392, 243);
            this.cylerelGroupbox1.TabIndex = 41;
            this.cylerelGroupbox1.TabStop = false;
            this.cylerelGroupbox1.Text = "Notifications";
            // 
            // m_btnFinished
            // 
            this.m_btnFinished.BackColor = System.Drawing.Color.Transparent;
            this.m_btnFinished.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnFinished.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnFinished.ButtonText = "Finished";
            this.m_btnFinished.CornerRadius = 4;
            this.m_btnFinished.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnFinished.ForeColor = System.Drawing.Color.Silver;
            this.m_btnFinished.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnFinished.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnFinished.Location = new System.Drawing.Point(124, 5);
            this.m_btnFinished.Name = "m_btnFinished";
            this.m_btnFinished.Pressed = false;
            this.m_btnFinished.Size = new System.Drawing.Size(75, 23);
            this.m_btnFinished.TabIndex = 8;
            this.m_btnFinished.Toggle = true;
            this.m_btnFinished.ButtonClicked += new System.EventHandler(this.m_btnFinished_Click);
            // 
            // m_btnError
            // 
            this.m_btnError.BackColor = System.Drawing.Color.Transparent;
            this.m_btnError.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnError.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnError.ButtonText = "Error";
            this.m_btnError.CornerRadius = 4;
            this.m_btnError.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnError.ForeColor = System.Drawing.Color.Silver;
            this.m_btnError.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnError.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnError.Location = new System.Drawing.Point(198, 5);
            this.m_btnError.Name = "m_btnError";
            this.m_btnError.Pressed = false;
            this.m_btnError.Size = new System.Drawing.Size(75, 23);
            this.m_btnError.TabIndex = 9;
            this.m_btnError.Toggle = true;
            this.m_btnError.ButtonClicked += new System.EventHandler(this.m_btnError_Click);
            // 
            // groupNotificationsControl1
            // 
            this.groupNotificationsControl1.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.groupNotificationsControl1.Location = new System.Drawing.Point(10, 30);
            this.groupNotificationsControl1.Name = "groupNotificationsControl1";
            this.groupNotificationsControl1.Size = new System.Drawing.Size(376, 210);
            this.groupNotificationsControl1.TabIndex = 0;
            this.groupNotificationsControl1.TypeOfNotification = AudioBot.Controls.GroupNotificationsControl.NotificationType.Finished;
            // 
            // cylerelGroupbox2
            // 
            this.cylerelGroupbox2.ColorBorder = System.Drawing.Color.Silver;
            this.cylerelGroupbox2.ColorSection = System.Drawing.Color.FromArgb(62, 62, 62);
            this.cylerelGroupbox2.ColorText = System.Drawing.Color.Orange;
            this.cylerelGroupbox2.Controls.Add(this.m_chkInputConfirmBeforeDelete);
            this.cylerelGroupbox2.Controls.Add(this.m_chkConfirmBeforeRemovingPlugins);
            this.cylerelGroupbox2.Controls.Add(this.m_chkFolderAutoPlay);
            this.cylerelGroupbox2.Controls.Add(this.m_chkInputAutoPlay);
            this.cylerelGroupbox2.Controls.Add(this.m_chkAbortIfError);
            this.cylerelGroupbox2.Controls.Add(this.m_chkLoadPreviousProject);
            this.cylerelGroupbox2.Controls.Add(this.m_chkAddSubfolders);
            this.cylerelGroupbox2.Controls.Add(this.m_chkExpandFolders);
            this.cylerelGroupbox2.Location = new System.Drawing.Point(12, 9);
            this.cylerelGroupbox2.Name = "cylerelGroupbox2";
            this.cylerelGroupbox2.Size = new System.Drawing.Size(392, 196);
            this.cylerelGroupbox2.TabIndex = 42;
            this.cylerelGroupbox2.TabStop = false;
            this.cylerelGroupbox2.Text = "Options";
            // 
            // m_chkFolderAutoPlay
            // 
            this.m_chkFolderAutoPlay.AutoSize = true;
            this.m_chkFolderAutoPlay.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkFolderAutoPlay.Checked = false;
            this.m_chkFolderAutoPlay.CheckEnabled = true;
            this.m_chkFolderAutoPlay.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkFolderAutoPlay.ForeColor = System.Drawing.Color.Silver;
            this.m_chkFolderAutoPlay.Location = new System.Drawing.Point(12, 149);
            this.m_chkFolderAutoPlay.Name = "m_chkFolderAutoPlay";
            this.m_chkFolderAutoPlay.Size = new System.Drawing.Size(215, 18);
            this.m_chkFolderAutoPlay.TabIndex = 6;
            this.m_chkFolderAutoPlay.Text = "Play folder contents when selected";
            this.m_chkFolderAutoPlay.CheckedChanged += new System.EventHandler(this.m_chkFolderAutoPlay_CheckedChanged);
            // 
            // cylerelGroupbox3
            // 
            this.cylerelGroupbox3.ColorBorder = System.Drawing.Color.Silver;
            this.cylerelGroupbox3.ColorSection = System.Drawing.Color.FromArgb(62, 62, 62);
            this.cylerelGroupbox3.ColorText = System.Drawing.Color.Orange;
            this.cylerelGroupbox3.Controls.Add(this.m_txtDefaultProjectFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_btnDefaultProjectFolderBrowse);
            this.cylerelGroupbox3.Controls.Add(this.m_lbPlugInFolders);
            this.cylerelGroupbox3.Controls.Add(this.m_btnFMODExecutable);
            this.cylerelGroupbox3.Controls.Add(this.m_btnClearPlugInFolders);
            this.cylerelGroupbox3.Controls.Add(this.m_btnDefaultListFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_btnDefaultSoundFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_btnRemovePlugInFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_btnADX2Executable);
            this.cylerelGroupbox3.Controls.Add(this.m_btnWwiseExecutable);
            this.cylerelGroupbox3.Controls.Add(this.m_btnAddPlugInFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_txtFMODExecutable);
            this.cylerelGroupbox3.Controls.Add(this.m_btnVST);
            this.cylerelGroupbox3.Controls.Add(this.m_btnVAMP);
            this.cylerelGroupbox3.Controls.Add(this.m_btnLogFilesFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_btnSampleEditor);
            this.cylerelGroupbox3.Controls.Add(this.label5);
            this.cylerelGroupbox3.Controls.Add(this.label6);
            this.cylerelGroupbox3.Controls.Add(this.m_txtADX2Executable);
            this.cylerelGroupbox3.Controls.Add(this.m_txtWwiseExecutable);
            this.cylerelGroupbox3.Controls.Add(this.m_txtDefaultListFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_txtDefaultSoundFolder);
            this.cylerelGroupbox3.Controls.Add(this.m_txtLogFilesFolder);
            this.cylerelGroupbox3.Controls.Add(this.label11);
            this.cylerelGroupbox3.Controls.Add(this.m_txtSampleEditor);
            this.cylerelGroupbox3.Controls.Add(this.label10);
            this.cylerelGroupbox3.Controls.Add(this.label2);
            this.cylerelGroupbox3.Controls.Add(this.label1);
            this.cylerelGroupbox3.Controls.Add(this.label8);
            this.cylerelGroupbox3.Controls.Add(this.label9);
            this.cylerelGroupbox3.Controls.Add(this.label7);
            this.cylerelGroupbox3.Location = new System.Drawing.Point(414, 9);
            this.cylerelGroupbox3.Name = "cylerelGroupbox3";
            this.cylerelGroupbox3.Size = new System.Drawing.Size(425, 445);
            this.cylerelGroupbox3.TabIndex = 43;
            this.cylerelGroupbox3.TabStop = false;
            this.cylerelGroupbox3.Text = "Paths";
            // 
            // m_btnDefaultListFolder
            // 
            this.m_btnDefaultListFolder.BackColor = System.Drawing.Color.Transparent;
            this.m_btnDefaultListFolder.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnDefaultListFolder.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnDefaultListFolder.ButtonText = "...";
            this.m_btnDefaultListFolder.CornerRadius = 4;
            this.m_btnDefaultListFolder.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnDefaultListFolder.ForeColor = System.Drawing.Color.Silver;
            this.m_btnDefaultListFolder.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnDefaultListFolder.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnDefaultListFolder.Location = new System.Drawing.Point(384, 84);
            this.m_btnDefaultListFolder.Name = "m_btnDefaultListFolder";
            this.m_btnDefaultListFolder.Pressed = false;
            this.m_btnDefaultListFolder.Size = new System.Drawing.Size(29, 23);
            this.m_btnDefaultListFolder.TabIndex = 13;
            this.m_btnDefaultListFolder.TabStop = false;
            this.m_btnDefaultListFolder.Toggle = false;
            this.m_btnDefaultListFolder.Click += new System.EventHandler(this.m_btnDefaultListFolder_Click);
            // 
            // m_btnADX2Executable
            // 
            this.m_btnADX2Executable.BackColor = System.Drawing.Color.Transparent;
            this.m_btnADX2Executable.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnADX2Executable.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnADX2Executable.ButtonText = "...";
            this.m_btnADX2Executable.CornerRadius = 4;
            this.m_btnADX2Executable.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnADX2Executable.ForeColor = System.Drawing.Color.Silver;
            this.m_btnADX2Executable.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnADX2Executable.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnADX2Executable.Location = new System.Drawing.Point(384, 162);
            this.m_btnADX2Executable.Name = "m_btnADX2Executable";
            this.m_btnADX2Executable.Pressed = false;
            this.m_btnADX2Executable.Size = new System.Drawing.Size(29, 23);
            this.m_btnADX2Executable.TabIndex = 13;
            this.m_btnADX2Executable.TabStop = false;
            this.m_btnADX2Executable.Toggle = false;
            this.m_btnADX2Executable.Click += new System.EventHandler(this.m_btnADX2Executable_Click);
            // 
            // m_btnVST
            // 
            this.m_btnVST.BackColor = System.Drawing.Color.Transparent;
            this.m_btnVST.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnVST.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnVST.ButtonText = "VST";
            this.m_btnVST.CornerRadius = 4;
            this.m_btnVST.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnVST.ForeColor = System.Drawing.Color.Silver;
            this.m_btnVST.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnVST.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnVST.Location = new System.Drawing.Point(141, 243);
            this.m_btnVST.Name = "m_btnVST";
            this.m_btnVST.Pressed = false;
            this.m_btnVST.Size = new System.Drawing.Size(67, 23);
            this.m_btnVST.TabIndex = 30;
            this.m_btnVST.Toggle = true;
            this.m_btnVST.ButtonClicked += new System.EventHandler(this.m_btnVST_ButtonClicked);
            // 
            // m_btnVAMP
            // 
            this.m_btnVAMP.BackColor = System.Drawing.Color.Transparent;
            this.m_btnVAMP.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnVAMP.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnVAMP.ButtonText = "VAMP";
            this.m_btnVAMP.CornerRadius = 4;
            this.m_btnVAMP.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnVAMP.ForeColor = System.Drawing.Color.Silver;
            this.m_btnVAMP.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnVAMP.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnVAMP.Location = new System.Drawing.Point(208, 243);
            this.m_btnVAMP.Name = "m_btnVAMP";
            this.m_btnVAMP.Pressed = false;
            this.m_btnVAMP.Size = new System.Drawing.Size(67, 23);
            this.m_btnVAMP.TabIndex = 30;
            this.m_btnVAMP.Toggle = true;
            this.m_btnVAMP.ButtonClicked += new System.EventHandler(this.m_btnVAMP_ButtonClicked);
            // 
            // m_btnLogFilesFolder
            // 
            this.m_btnLogFilesFolder.BackColor = System.Drawing.Color.Transparent;
            this.m_btnLogFilesFolder.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnLogFilesFolder.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnLogFilesFolder.ButtonText = "...";
            this.m_btnLogFilesFolder.CornerRadius = 4;
            this.m_btnLogFilesFolder.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnLogFilesFolder.ForeColor = System.Drawing.Color.Silver;
            this.m_btnLogFilesFolder.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnLogFilesFolder.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnLogFilesFolder.Location = new System.Drawing.Point(384, 214);
            this.m_btnLogFilesFolder.Name = "m_btnLogFilesFolder";
            this.m_btnLogFilesFolder.Pressed = false;
            this.m_btnLogFilesFolder.Size = new System.Drawing.Size(29, 23);
            this.m_btnLogFilesFolder.TabIndex = 13;
            this.m_btnLogFilesFolder.TabStop = false;
            this.m_btnLogFilesFolder.Toggle = false;
            this.m_btnLogFilesFolder.Click += new System.EventHandler(this.m_btnLogFilesFolder_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label5.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Silver;
            this.label5.Location = new System.Drawing.Point(13, 88);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(105, 14);
            this.label5.TabIndex = 15;
            this.label5.Text = "Default list folder";
            // 
            // m_txtADX2Executable
            // 
            this.m_txtADX2Executable.Location = new System.Drawing.Point(141, 163);
            this.m_txtADX2Executable.Name = "m_txtADX2Executable";
            this.m_txtADX2Executable.Size = new System.Drawing.Size(237, 20);
            this.m_txtADX2Executable.TabIndex = 12;
            // 
            // m_txtDefaultListFolder
            // 
            this.m_txtDefaultListFolder.Location = new System.Drawing.Point(141, 85);
            this.m_txtDefaultListFolder.Name = "m_txtDefaultListFolder";
            this.m_txtDefaultListFolder.Size = new System.Drawing.Size(237, 20);
            this.m_txtDefaultListFolder.TabIndex = 10;
            // 
            // m_txtLogFilesFolder
            // 
            this.m_txtLogFilesFolder.Location = new System.Drawing.Point(141, 215);
            this.m_txtLogFilesFolder.Name = "m_txtLogFilesFolder";
            this.m_txtLogFilesFolder.Size = new System.Drawing.Size(237, 20);
            this.m_txtLogFilesFolder.TabIndex = 14;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label11.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.Silver;
            this.label11.Location = new System.Drawing.Point(13, 218);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(87, 14);
            this.label11.TabIndex = 15;
            this.label11.Text = "Log files folder";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.Location = new System.Drawing.Point(13, 166);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 14);
            this.label2.TabIndex = 15;
            this.label2.Text = "ADX 2 executable";
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.ClientSize = new System.Drawing.Size(844, 490);
            this.ControlBox = false;
            this.Controls.Add(this.cylerelGroupbox2);
            this.Controls.Add(this.cylerelGroupbox1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cylerelGroupbox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.cylerelGroupbox1.ResumeLayout(false);
            this.cylerelGroupbox2.ResumeLayout(false);
            this.cylerelGroupbox2.PerformLayout();
            this.cylerelGroupbox3.ResumeLayout(false);
            this.cylerelGroupbox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private cylerel.Controls.cylerelButton okButton;
        private cylerel.Controls.cylerelButton m_btnDefaultSoundFolder;
        private System.Windows.Forms.TextBox m_txtDefaultSoundFolder;
        private System.Windows.Forms.Label label6;
        private cylerel.Controls.cylerelCheckbox m_chkInputConfirmBeforeDelete;
        private cylerel.Controls.cylerelButton m_btnFMODExecutable;
        private System.Windows.Forms.TextBox m_txtFMODExecutable;
        private System.Windows.Forms.Label label7;
        private cylerel.Controls.cylerelButton m_btnWwiseExecutable;
        private System.Windows.Forms.TextBox m_txtWwiseExecutable;
        private System.Windows.Forms.Label label8;
        private cylerel.Controls.cylerelCheckbox m_chkAbortIfError;
        private cylerel.Controls.cylerelCheckbox m_chkInputAutoPlay;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog;
        private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;
        private cylerel.Controls.cylerelCheckbox m_chkLoadPreviousProject;
        private cylerel.Controls.cylerelButton m_btnDefaultProjectFolderBrowse;
        private System.Windows.Forms.TextBox m_txtDefaultProjectFolder;
        private System.Windows.Forms.Label label9;
        private cylerel.Controls.cylerelCheckbox m_chkExpandFolders;
        private cylerel.Controls.cylerelCheckbox m_chkConfirmBeforeRemovingPlugins;
        private cylerel.Controls.cylerelCheckbox m_chkAddSubfolders;
        private cylerel.Controls.cylerelButton m_btnSampleEditor;
        private System.Windows.Forms.TextBox m_txtSampleEditor;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ListBox m_lbPlugInFolders;
        private cylerel.Controls.cylerelButton m_btnClearPlugInFolders;
        private cylerel.Controls.cylerelButton m_btnRemovePlugInFolder;
        private cylerel.Controls.cylerelButton m_btnAddPlugInFolder;
        private cylerel.Controls.cylerelGroupbox cylerelGroupbox1;
        private cylerel.Controls.cylerelGroupbox cylerelGroupbox2;
        private cylerel.Controls.cylerelGroupbox cylerelGroupbox3;
        private cylerel.Controls.cylerelButton m_btnVST;
        private cylerel.Controls.cylerelButton m_btnVAMP;
        private cylerel.Controls.cylerelButton m_btnDefaultListFolder;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_txtDefaultListFolder;
        private cylerel.Controls.cylerelButton m_btnLogFilesFolder;
        private System.Windows.Forms.TextBox m_txtLogFilesFolder;
        private System.Windows.Forms.Label label11;
        private AudioBot.Controls.GroupNotificationsControl groupNotificationsControl1;
        private cylerel.Controls.cylerelButton m_btnFinished;
        private cylerel.Controls.cylerelButton m_btnError;
        private cylerel.Controls.cylerelCheckbox m_chkFolderAutoPlay;
        private cylerel.Controls.cylerelButton m_btnADX2Executable;
        private System.Windows.Forms.TextBox m_txtADX2Executable;
        private System.Windows.Forms.Label label2;
    }
}
