namespace AudioBot.Controls
{
    partial class FolderInfoControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_labelFileInfo;
        private System.Windows.Forms.Label m_labelPath;
        private System.Windows.Forms.Label m_labelAudioInfo;
        private cylerel.Controls.cylerelButton m_btnPlay;
        private cylerel.Controls.cylerelButton m_btnLoop;
        private cylerel.Controls.cylerelButton m_btnStop;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_labelFileInfo = new System.Windows.Forms.Label();
            this.m_labelPath = new System.Windows.Forms.Label();
            this.m_labelAudioInfo = new System.Windows.Forms.Label();
            this.m_btnPlay = new cylerel.Controls.cylerelButton();
            this.m_btnLoop = new cylerel.Controls.cylerelButton();
            this.m_btnStop = new cylerel.Controls.cylerelButton();
            this.SuspendLayout();
            // 
            // m_labelFileInfo
            // 
            this.m_labelFileInfo.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelFileInfo.ForeColor = System.Drawing.Color.Silver;
            this.m_labelFileInfo.Location = new System.Drawing.Point(13, 40);
            this.m_labelFileInfo.Name = "m_labelFileInfo";
            this.m_labelFileInfo.Size = new System.Drawing.Size(283, 13);
            this.m_labelFileInfo.TabIndex = 17;
            this.m_labelFileInfo.Text = "File Info";
            // 
            // m_labelPath
            // 
            this.m_labelPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelPath.ForeColor = System.Drawing.Color.Silver;
            this.m_labelPath.Location = new System.Drawing.Point(13, 4);
            this.m_labelPath.Name = "m_labelPath";
            this.m_labelPath.Size = new System.Drawing.Size(415, 18);
            this.m_labelPath.TabIndex = 19;
            this.m_labelPath.Text = "Path";
            // 
            // m_labelAudioInfo
            // 
            this.m_labelAudioInfo.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelAudioInfo.ForeColor = System.Drawing.Color.Silver;
            this.m_labelAudioInfo.Location = new System.Drawing.Point(13, 22);
            this.m_labelAudioInfo.Name = "m_labelAudioInfo";
            this.m_labelAudioInfo.Size = new System.Drawing.Size(302, 18);
            this.m_labelAudioInfo.TabIndex = 18;
            this.m_labelAudioInfo.Text = "Audio Info";
            // 
            // m_btnPlay
            // 
            this.m_btnPlay.BackColor = System.Drawing.Color.Transparent;
            this.m_btnPlay.BaseColor = System.Drawing.Color.FromArgb( 50, 50, 50);
            this.m_btnPlay.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnPlay.ButtonText = "Play";
            this.m_btnPlay.CornerRadius = 4;
            this.m_btnPlay.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnPlay.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnPlay.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnPlay.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnPlay.Location = new System.Drawing.Point(16, 65);
            this.m_btnPlay.Name = "m_btnPlay";
            this.m_btnPlay.Pressed = false;
            this.m_btnPlay.Size = new System.Drawing.Size(44, 23);
            this.m_btnPlay.TabIndex = 20;
            this.m_btnPlay.Toggle = false;
            this.m_btnPlay.Click += new System.EventHandler(this.m_btnPlay_Click);
            // 
            // m_btnLoop
            // 
            this.m_btnLoop.BackColor = System.Drawing.Color.Transparent;
            this.m_btnLoop.BaseColor = System.Drawing.Color.FromArgb( 50, 50, 50);
            this.m_btnLoop.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnLoop.ButtonText = "Loop";
            this.m_btnLoop.CornerRadius = 4;
            this.m_btnLoop.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnLoop.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnLoop.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnLoop.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnLoop.Location = new System.Drawing.Point(66, 65);
            this.m_btnLoop.Name = "m_btnLoop";
            this.m_btnLoop.Pressed = false;
            this.m_btnLoop.Size = new System.Drawing.Size(44, 23);
            this.m_btnLoop.TabIndex = 20;
            this.m_btnLoop.Toggle = true;
            this.m_btnLoop.Click += new System.EventHandler(this.m_btnLoop_Click);
            // 
            // m_btnStop
            // 
            this.m_btnStop.BackColor = System.Drawing.Color.Transparent;
            this.m_btnStop.BaseColor = System.Drawing.Color.FromArgb( 50, 50, 50);
            this.m_btnStop.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnStop.ButtonText = "Stop";
            this.m_btnStop.CornerRadius = 4;
            this.m_btnStop.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnStop.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnStop.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnStop.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnStop.Location = new System.Drawing.Point(116, 65);
            this.m_btnStop.Name = "m_btnStop";
            this.m_btnStop.Pressed = false;
            this.m_btnStop.Size = new System.Drawing.Size(44, 23);
            this.m_btnStop.TabIndex = 20;
            this.m_btnStop.Toggle = false;
            this.m_btnStop.Click += new System.EventHandler(this.m_btnStop_Click);
            // 
            // FolderInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb( 62, 62, 62);
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_btnStop);
            this.Controls.Add(this.m_btnLoop);
            this.Controls.Add(this.m_btnPlay);
            this.Controls.Add(this.m_labelFileInfo);
            this.Controls.Add(this.m_labelPath);
            this.Controls.Add(this.m_labelAudioInfo);
            this.Name = "FolderInfoControl";
            this.Size = new System.Drawing.Size(346, 98);
            this.Load += new System.EventHandler(this.FolderInfoControl_Load);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
