namespace AudioBot.Controls.Single_File_Output
{
    partial class NewFileNameNewFolderCtrl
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
            this.m_btnSinglePathBrowse = new cylerel.Controls.cylerelButton();
            this.m_txtSinglePath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.m_fileNameBuilderCtrl = new FileNameBuilderControl();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_btnSinglePathBrowse
            // 
            this.m_btnSinglePathBrowse.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_btnSinglePathBrowse.BackColor = System.Drawing.Color.Transparent;
            this.m_btnSinglePathBrowse.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSinglePathBrowse.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSinglePathBrowse.ButtonText = "...";
            this.m_btnSinglePathBrowse.CornerRadius = 4;
            this.m_btnSinglePathBrowse.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnSinglePathBrowse.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnSinglePathBrowse.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnSinglePathBrowse.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnSinglePathBrowse.Location = new System.Drawing.Point(260, 2);
            this.m_btnSinglePathBrowse.Name = "m_btnSinglePathBrowse";
            this.m_btnSinglePathBrowse.Pressed = false;
            this.m_btnSinglePathBrowse.Size = new System.Drawing.Size(30, 23);
            this.m_btnSinglePathBrowse.TabIndex = 62;
            this.m_btnSinglePathBrowse.Toggle = false;
            this.m_btnSinglePathBrowse.Click += new System.EventHandler(this.m_btnSinglePathBrowse_Click);
            // 
            // m_txtSinglePath
            // 
            this.m_txtSinglePath.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_txtSinglePath.BackColor = System.Drawing.SystemColors.Window;
            this.m_txtSinglePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtSinglePath.Location = new System.Drawing.Point(66, 2);
            this.m_txtSinglePath.Name = "m_txtSinglePath";
            this.m_txtSinglePath.Size = new System.Drawing.Size(188, 22);
            this.m_txtSinglePath.TabIndex = 61;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.Location = new System.Drawing.Point(2, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 14);
            this.label2.TabIndex = 60;
            this.label2.Text = "New path";
            // 
            // m_fileNameBuilderCtrl
            // 
            this.m_fileNameBuilderCtrl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_fileNameBuilderCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_fileNameBuilderCtrl.Location = new System.Drawing.Point(65, 28);
            this.m_fileNameBuilderCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.m_fileNameBuilderCtrl.Name = "m_fileNameBuilderCtrl";
            this.m_fileNameBuilderCtrl.Size = new System.Drawing.Size(391, 82);
            this.m_fileNameBuilderCtrl.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(-2, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 14);
            this.label1.TabIndex = 60;
            this.label1.Text = "New name";
            // 
            // NewFileNameNewFolderCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.Controls.Add(this.m_btnSinglePathBrowse);
            this.Controls.Add(this.m_txtSinglePath);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_fileNameBuilderCtrl);
            this.Name = "NewFileNameNewFolderCtrl";
            this.Size = new System.Drawing.Size(487, 123);
            this.Load += new System.EventHandler(this.NewFileNameNewFolderCtrl_Load);
            this.Leave += new System.EventHandler(this.NewFileNameNewFolderCtrl_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FileNameBuilderControl m_fileNameBuilderCtrl;
        private cylerel.Controls.cylerelButton m_btnSinglePathBrowse;
        private System.Windows.Forms.TextBox m_txtSinglePath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;
        private System.Windows.Forms.Label label1;
    }
}
