namespace AudioBot.Controls.Single_File_Output
{
    partial class NewFileNameSameFolderCtrl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_fileNameBuilderCtrl = new FileNameBuilderControl();
            this.fileNameBuilderControl1 = new FileNameBuilderControl();
            this.fileNameBuilderControl2 = new FileNameBuilderControl();
            this.fileNameBuilderControl3 = new FileNameBuilderControl();
            this.fileNameBuilderControl4 = new FileNameBuilderControl();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_fileNameBuilderCtrl
            // 
            this.m_fileNameBuilderCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_fileNameBuilderCtrl.Location = new System.Drawing.Point(72, 0);
            this.m_fileNameBuilderCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.m_fileNameBuilderCtrl.Name = "m_fileNameBuilderCtrl";
            this.m_fileNameBuilderCtrl.Size = new System.Drawing.Size(390, 82);
            this.m_fileNameBuilderCtrl.TabIndex = 0;
            // 
            // fileNameBuilderControl1
            // 
            this.fileNameBuilderControl1.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.fileNameBuilderControl1.Location = new System.Drawing.Point(0, 0);
            this.fileNameBuilderControl1.Margin = new System.Windows.Forms.Padding(0);
            this.fileNameBuilderControl1.Name = "fileNameBuilderControl1";
            this.fileNameBuilderControl1.Size = new System.Drawing.Size(446, 67);
            this.fileNameBuilderControl1.TabIndex = 0;
            // 
            // fileNameBuilderControl2
            // 
            this.fileNameBuilderControl2.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.fileNameBuilderControl2.Location = new System.Drawing.Point(0, 0);
            this.fileNameBuilderControl2.Margin = new System.Windows.Forms.Padding(0);
            this.fileNameBuilderControl2.Name = "fileNameBuilderControl2";
            this.fileNameBuilderControl2.Size = new System.Drawing.Size(446, 67);
            this.fileNameBuilderControl2.TabIndex = 0;
            // 
            // fileNameBuilderControl3
            // 
            this.fileNameBuilderControl3.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.fileNameBuilderControl3.Location = new System.Drawing.Point(0, 0);
            this.fileNameBuilderControl3.Margin = new System.Windows.Forms.Padding(0);
            this.fileNameBuilderControl3.Name = "fileNameBuilderControl3";
            this.fileNameBuilderControl3.Size = new System.Drawing.Size(446, 67);
            this.fileNameBuilderControl3.TabIndex = 0;
            // 
            // fileNameBuilderControl4
            // 
            this.fileNameBuilderControl4.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.fileNameBuilderControl4.Location = new System.Drawing.Point(0, 0);
            this.fileNameBuilderControl4.Margin = new System.Windows.Forms.Padding(0);
            this.fileNameBuilderControl4.Name = "fileNameBuilderControl4";
            this.fileNameBuilderControl4.Size = new System.Drawing.Size(446, 67);
            this.fileNameBuilderControl4.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(5, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 14);
            this.label1.TabIndex = 61;
            this.label1.Text = "New name";
            // 
            // NewFileNameSameFolderCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_fileNameBuilderCtrl);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "NewFileNameSameFolderCtrl";
            this.Size = new System.Drawing.Size(468, 93);
            this.Load += new System.EventHandler(this.NewFileNameSameFolderCtrl_Load);
            this.Leave += new System.EventHandler(this.NewFileNameSameFolderCtrl_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FileNameBuilderControl fileNameBuilderControl1;
        private FileNameBuilderControl fileNameBuilderControl2;
        private FileNameBuilderControl fileNameBuilderControl3;
        private FileNameBuilderControl fileNameBuilderControl4;
        private FileNameBuilderControl m_fileNameBuilderCtrl;
        private System.Windows.Forms.Label label1;
    }
}
