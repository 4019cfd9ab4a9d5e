namespace AudioBot.Controls.Notifications
{
    partial class SoundControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.m_btnSoundPath = new cylerel.Controls.cylerelButton();
            this.m_txtSoundPath = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label3.Font = new System.Drawing.Font("Calibri", 9F);
            this.label3.ForeColor = System.Drawing.Color.Silver;
            this.label3.Location = new System.Drawing.Point(3, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 14);
            this.label3.TabIndex = 31;
            this.label3.Text = "Path";
            // 
            // m_btnSoundPath
            // 
            this.m_btnSoundPath.BackColor = System.Drawing.Color.Transparent;
            this.m_btnSoundPath.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnSoundPath.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnSoundPath.ButtonText = "...";
            this.m_btnSoundPath.CornerRadius = 4;
            this.m_btnSoundPath.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_btnSoundPath.ForeColor = System.Drawing.Color.Silver;
            this.m_btnSoundPath.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnSoundPath.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnSoundPath.Location = new System.Drawing.Point(232, 3);
            this.m_btnSoundPath.Name = "m_btnSoundPath";
            this.m_btnSoundPath.Pressed = false;
            this.m_btnSoundPath.Size = new System.Drawing.Size(27, 23);
            this.m_btnSoundPath.TabIndex = 33;
            this.m_btnSoundPath.Toggle = false;
            this.m_btnSoundPath.Click += new System.EventHandler(this.m_btnSoundPath_Click);
            // 
            // m_txtSoundPath
            // 
            this.m_txtSoundPath.Location = new System.Drawing.Point(38, 3);
            this.m_txtSoundPath.Name = "m_txtSoundPath";
            this.m_txtSoundPath.Size = new System.Drawing.Size(188, 20);
            this.m_txtSoundPath.TabIndex = 32;
            // 
            // SoundControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_btnSoundPath);
            this.Controls.Add(this.m_txtSoundPath);
            this.Name = "SoundControl";
            this.Size = new System.Drawing.Size(300, 65);
            this.Load += new System.EventHandler(this.SoundControl_Load);
            this.Leave += new System.EventHandler(this.SoundControl_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private cylerel.Controls.cylerelButton m_btnSoundPath;
        private System.Windows.Forms.TextBox m_txtSoundPath;
    }
}
