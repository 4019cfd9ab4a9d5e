namespace AudioBot
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.m_cylerelBar = new cylerel.Controls.cylerelBar();
            this.m_workingCtrl = new AudioBot.Controls.WorkingControl();
            this.m_processCtrl = new ProcessControl();
            this.m_outputCtrl = new OutputControl();
            this.m_inputCtrl = new InputControl();
            this.m_btnAbout = new cylerel.Controls.cylerelButton();
            this.m_btnProcess = new cylerel.Controls.cylerelButton();
            this.m_btnSave = new cylerel.Controls.cylerelButton();
            this.m_btnNew = new cylerel.Controls.cylerelButton();
            this.m_btnLoad = new cylerel.Controls.cylerelButton();
            this.m_btnOutput = new cylerel.Controls.cylerelButton();
            this.m_btnStart = new cylerel.Controls.cylerelButton();
            this.m_btnSettings = new cylerel.Controls.cylerelButton();
            this.m_btnInput = new cylerel.Controls.cylerelButton();
            this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_labelNumberFiles = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_cylerelBar
            // 
            this.m_cylerelBar.BackColor = System.Drawing.Color.Transparent;
            this.m_cylerelBar.ForeColor = System.Drawing.Color.Transparent;
            this.m_cylerelBar.Location = new System.Drawing.Point(0, 491);
            this.m_cylerelBar.Name = "m_cylerelBar";
            this.m_cylerelBar.Size = new System.Drawing.Size(1000, 52);
            this.m_cylerelBar.TabIndex = 4;
            this.m_cylerelBar.TabStop = false;
            // 
            // m_workingCtrl
            // 
            this.m_workingCtrl.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.m_workingCtrl.Location = new System.Drawing.Point(30, 87);
            this.m_workingCtrl.Name = "m_workingCtrl";
            this.m_workingCtrl.Size = new System.Drawing.Size(150, 150);
            this.m_workingCtrl.TabIndex = 6;
            // 
            // m_processCtrl
            // 
            this.m_processCtrl.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.m_processCtrl.Location = new System.Drawing.Point(607, 125);
            this.m_processCtrl.Name = "m_processCtrl";
            this.m_processCtrl.Size = new System.Drawing.Size(340, 218);
            this.m_processCtrl.TabIndex = 3;
            // 
            // m_outputCtrl
            // 
            this.m_outputCtrl.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.m_outputCtrl.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_outputCtrl.ForeColor = System.Drawing.SystemColors.Window;
            this.m_outputCtrl.Location = new System.Drawing.Point(370, 100);
            this.m_outputCtrl.Name = "m_outputCtrl";
            this.m_outputCtrl.Size = new System.Drawing.Size(607, 266);
            this.m_outputCtrl.TabIndex = 2;
            // 
            // m_inputCtrl
            // 
            this.m_inputCtrl.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.m_inputCtrl.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_inputCtrl.Location = new System.Drawing.Point(13, 70);
            this.m_inputCtrl.Name = "m_inputCtrl";
            this.m_inputCtrl.Size = new System.Drawing.Size(1019, 348);
            this.m_inputCtrl.TabIndex = 1;
            // 
            // m_btnAbout
            // 
            this.m_btnAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnAbout.BackColor = System.Drawing.Color.Transparent;
            this.m_btnAbout.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnAbout.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnAbout.ButtonText = "About";
            this.m_btnAbout.CornerRadius = 4;
            this.m_btnAbout.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnAbout.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnAbout.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnAbout.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnAbout.Location = new System.Drawing.Point(772, 503);
            this.m_btnAbout.Name = "m_btnAbout";
            this.m_btnAbout.Pressed = false;
            this.m_btnAbout.Size = new System.Drawing.Size(111, 28);
            this.m_btnAbout.TabIndex = 0;
            this.m_btnAbout.Toggle = false;
            this.m_btnAbout.Click += new System.EventHandler(this.m_btnAbout_Click);
            // 
            // m_btnProcess
            // 
            this.m_btnProcess.BackColor = System.Drawing.Color.Transparent;
            this.m_btnProcess.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnProcess.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnProcess.ButtonText = "Process";
            this.m_btnProcess.CornerRadius = 4;
            this.m_btnProcess.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnProcess.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnProcess.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnProcess.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnProcess.Location = new System.Drawing.Point(140, 8);
            this.m_btnProcess.Name = "m_btnProcess";
            this.m_btnProcess.Pressed = false;
            this.m_btnProcess.Size = new System.Drawing.Size(111, 28);
            this.m_btnProcess.TabIndex = 0;
            this.m_btnProcess.Toggle = true;
            this.m_btnProcess.ButtonClicked += new System.EventHandler(this.m_btnProcess_Click);
            // 
            // m_btnSave
            // 
            this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnSave.BackColor = System.Drawing.Color.Transparent;
            this.m_btnSave.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSave.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSave.ButtonText = "Save";
            this.m_btnSave.CornerRadius = 4;
            this.m_btnSave.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnSave.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnSave.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnSave.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnSave.Location = new System.Drawing.Point(241, 503);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Pressed = false;
            this.m_btnSave.Size = new System.Drawing.Size(111, 28);
            this.m_btnSave.TabIndex = 0;
            this.m_btnSave.Toggle = false;
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // m_btnNew
            // 
            this.m_btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnNew.BackColor = System.Drawing.Color.Transparent;
            this.m_btnNew.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnNew.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnNew.ButtonText = "New";
            this.m_btnNew.CornerRadius = 4;
            this.m_btnNew.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnNew.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnNew.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnNew.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnNew.Location = new System.Drawing.Point(7, 503);
            this.m_btnNew.Name = "m_btnNew";
            this.m_btnNew.Pressed = false;
            this.m_btnNew.Size = new System.Drawing.Size(111, 28);
            this.m_btnNew.TabIndex = 0;
            this.m_btnNew.Toggle = false;
            this.m_btnNew.Click += new System.EventHandler(this.m_btnNew_Click);
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnLoad.BackColor = System.Drawing.Color.Transparent;
            this.m_btnLoad.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnLoad.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnLoad.ButtonText = "Load";
            this.m_btnLoad.CornerRadius = 4;
            this.m_btnLoad.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnLoad.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnLoad.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnLoad.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnLoad.Location = new System.Drawing.Point(124, 503);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Pressed = false;
            this.m_btnLoad.Size = new System.Drawing.Size(111, 28);
            this.m_btnLoad.TabIndex = 0;
            this.m_btnLoad.Toggle = false;
            this.m_btnLoad.Click += new System.EventHandler(this.m_btnLoad_Click);
            // 
            // m_btnOutput
            // 
            this.m_btnOutput.BackColor = System.Drawing.Color.Transparent;
            this.m_btnOutput.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnOutput.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnOutput.ButtonText = "Output";
            this.m_btnOutput.CornerRadius = 4;
            this.m_btnOutput.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnOutput.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnOutput.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnOutput.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnOutput.Location = new System.Drawing.Point(267, 8);
            this.m_btnOutput.Name = "m_btnOutput";
            this.m_btnOutput.Pressed = false;
            this.m_btnOutput.Size = new System.Drawing.Size(111, 28);
            this.m_btnOutput.TabIndex = 0;
            this.m_btnOutput.Toggle = true;
            this.m_btnOutput.ButtonClicked += new System.EventHandler(this.m_btnOutput_Click);
            // 
            // m_btnStart
            // 
            this.m_btnStart.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_btnStart.BackColor = System.Drawing.Color.Transparent;
            this.m_btnStart.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnStart.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnStart.ButtonText = "Start";
            this.m_btnStart.CornerRadius = 4;
            this.m_btnStart.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnStart.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnStart.GlowColor = System.Drawing.Color.DarkOrange;
            this.m_btnStart.GlowOn = true;
            this.m_btnStart.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnStart.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnStart.Location = new System.Drawing.Point(448, 503);
            this.m_btnStart.Name = "m_btnStart";
            this.m_btnStart.Pressed = false;
            this.m_btnStart.Size = new System.Drawing.Size(111, 28);
            this.m_btnStart.TabIndex = 0;
            this.m_btnStart.Toggle = false;
            this.m_btnStart.Click += new System.EventHandler(this.m_btnStart_Click);
            // 
            // m_btnSettings
            // 
            this.m_btnSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSettings.BackColor = System.Drawing.Color.Transparent;
            this.m_btnSettings.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSettings.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSettings.ButtonText = "Settings";
            this.m_btnSettings.CornerRadius = 4;
            this.m_btnSettings.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnSettings.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnSettings.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnSettings.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnSettings.Location = new System.Drawing.Point(655, 503);
            this.m_btnSettings.Name = "m_btnSettings";
            this.m_btnSettings.Pressed = false;
            this.m_btnSettings.Size = new System.Drawing.Size(111, 28);
            this.m_btnSettings.TabIndex = 0;
            this.m_btnSettings.Toggle = false;
            this.m_btnSettings.Click += new System.EventHandler(this.m_btnSettings_Click);
            // 
            // m_btnInput
            // 
            this.m_btnInput.BackColor = System.Drawing.Color.Transparent;
            this.m_btnInput.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnInput.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnInput.ButtonText = "Input";
            this.m_btnInput.CornerRadius = 4;
            this.m_btnInput.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnInput.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnInput.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnInput.HighlightColor2 = System.Drawing.Color.FromArgb(70, 70, 70);
            this.m_btnInput.Location = new System.Drawing.Point(13, 8);
            this.m_btnInput.Name = "m_btnInput";
            this.m_btnInput.Pressed = false;
            this.m_btnInput.Size = new System.Drawing.Size(111, 28);
            this.m_btnInput.TabIndex = 0;
            this.m_btnInput.Toggle = true;
            this.m_btnInput.ButtonClicked += new System.EventHandler(this.m_btnInput_Click);
            // 
            // m_labelNumberFiles
            // 
            this.m_labelNumberFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_labelNumberFiles.AutoSize = true;
            this.m_labelNumberFiles.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelNumberFiles.ForeColor = System.Drawing.Color.Silver;
            this.m_labelNumberFiles.Location = new System.Drawing.Point(840, 18);
            this.m_labelNumberFiles.Name = "m_labelNumberFiles";
            this.m_labelNumberFiles.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_labelNumberFiles.Size = new System.Drawing.Size(129, 14);
            this.m_labelNumberFiles.TabIndex = 16;
            this.m_labelNumberFiles.Text = "0 Files in 0 Directories";
            this.m_labelNumberFiles.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.ClientSize = new System.Drawing.Size(1000, 543);
            this.MinimumSize = new System.Drawing.Size(850, 713);
            this.Controls.Add(this.m_labelNumberFiles);
            this.Controls.Add(this.m_workingCtrl);
            this.Controls.Add(this.m_processCtrl);
            this.Controls.Add(this.m_outputCtrl);
            this.Controls.Add(this.m_inputCtrl);
            this.Controls.Add(this.m_btnAbout);
            this.Controls.Add(this.m_btnProcess);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_btnNew);
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_btnOutput);
            this.Controls.Add(this.m_btnStart);
            this.Controls.Add(this.m_btnSettings);
            this.Controls.Add(this.m_btnInput);
            this.Controls.Add(this.m_cylerelBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AudioBot";
            this.TransparencyKey = System.Drawing.Color.Pink;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private cylerel.Controls.cylerelButton m_btnInput;
        private cylerel.Controls.cylerelButton m_btnProcess;
        private cylerel.Controls.cylerelButton m_btnOutput;
        private cylerel.Controls.cylerelButton m_btnSettings;
        private cylerel.Controls.cylerelButton m_btnAbout;
        private cylerel.Controls.cylerelButton m_btnStart;
        private InputControl m_inputCtrl;
        private OutputControl m_outputCtrl;
        private ProcessControl m_processCtrl;
        private cylerel.Controls.cylerelBar m_cylerelBar;
        private AudioBot.Controls.WorkingControl m_workingCtrl;
        private cylerel.Controls.cylerelButton m_btnLoad;
        private cylerel.Controls.cylerelButton m_btnSave;
        private cylerel.Controls.cylerelButton m_btnNew;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
        private System.Windows.Forms.Label m_labelNumberFiles;
    }
}
