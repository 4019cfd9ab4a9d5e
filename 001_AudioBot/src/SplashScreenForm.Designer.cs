namespace AudioBot
{
    partial class SplashScreenForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreenForm));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.m_lblCurTask = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblVersion = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_logoAudioBot = new System.Windows.Forms.PictureBox();
            this.m_picBanner = new System.Windows.Forms.PictureBox();
            this.m_progressBar = new AudioBot.cylerelProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_logoAudioBot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblCurTask
            // 
            this.m_lblCurTask.ForeColor = System.Drawing.Color.Silver;
            this.m_lblCurTask.Location = new System.Drawing.Point(11, 150);
            this.m_lblCurTask.Name = "m_lblCurTask";
            this.m_lblCurTask.Size = new System.Drawing.Size(393, 16);
            this.m_lblCurTask.TabIndex = 4;
            this.m_lblCurTask.Text = "label1";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(9, 327);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(233, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "(c) Vendor Studio 2013-2016. All rights reserved";
            // 
            // m_lblVersion
            // 
            this.m_lblVersion.ForeColor = System.Drawing.Color.Silver;
            this.m_lblVersion.Location = new System.Drawing.Point(20, 93);
            this.m_lblVersion.Name = "m_lblVersion";
            this.m_lblVersion.Size = new System.Drawing.Size(372, 13);
            this.m_lblVersion.TabIndex = 4;
            this.m_lblVersion.Text = "version 1.0.0 Build 4567";
            this.m_lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::AudioBot.Properties.Resources.cylerel_orange_on_dark_gray;
            this.pictureBox1.Location = new System.Drawing.Point(328, 301);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(76, 38);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // m_logoAudioBot
            // 
            this.m_logoAudioBot.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_logoAudioBot.Image = global::AudioBot.Properties.Resources.AudioBot;
            this.m_logoAudioBot.Location = new System.Drawing.Point(23, 12);
            this.m_logoAudioBot.Name = "m_logoAudioBot";
            this.m_logoAudioBot.Size = new System.Drawing.Size(369, 78);
            this.m_logoAudioBot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_logoAudioBot.TabIndex = 33;
            this.m_logoAudioBot.TabStop = false;
            // 
            // m_picBanner
            // 
            this.m_picBanner.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.m_picBanner.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_picBanner.Location = new System.Drawing.Point(11, 175);
            this.m_picBanner.Margin = new System.Windows.Forms.Padding(3, 9, 3, 9);
            this.m_picBanner.Name = "m_picBanner";
            this.m_picBanner.Size = new System.Drawing.Size(393, 114);
            this.m_picBanner.TabIndex = 35;
            this.m_picBanner.TabStop = false;
            // 
            // m_progressBar
            // 
            this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_progressBar.BarColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.m_progressBar.BarColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(150)))), ((int)(((byte)(60)))));
            this.m_progressBar.BarPadding = 1;
            this.m_progressBar.BorderColor = System.Drawing.Color.LightGray;
            this.m_progressBar.BorderThickness = 2;
            this.m_progressBar.Location = new System.Drawing.Point(11, 134);
            this.m_progressBar.Maximum = 100;
            this.m_progressBar.Minimum = 0;
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(393, 13);
            this.m_progressBar.Style = AudioBot.cylerelProgressBar.BarStyle.Solid;
            this.m_progressBar.TabIndex = 3;
            this.m_progressBar.Value = 0;
            // 
            // SplashScreenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.ClientSize = new System.Drawing.Size(414, 351);
            this.ControlBox = false;
            this.Controls.Add(this.m_picBanner);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_logoAudioBot);
            this.Controls.Add(this.m_lblVersion);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_lblCurTask);
            this.Controls.Add(this.m_progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashScreenForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreenForm";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_logoAudioBot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picBanner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Timer timer1;
        private cylerelProgressBar m_progressBar;
        private System.Windows.Forms.Label m_lblCurTask;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox m_logoAudioBot;
        private System.Windows.Forms.Label m_lblVersion;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox m_picBanner;
    }
}
