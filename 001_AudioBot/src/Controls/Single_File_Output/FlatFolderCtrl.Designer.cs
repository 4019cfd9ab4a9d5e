namespace AudioBot.Controls.Single_File_Output
{
    partial class FlatFolderCtrl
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
            this.SuspendLayout();
            // 
            // m_btnSinglePathBrowse
            // 
            this.m_btnSinglePathBrowse.BackColor = System.Drawing.Color.Transparent;
            this.m_btnSinglePathBrowse.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSinglePathBrowse.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnSinglePathBrowse.ButtonText = "...";
            this.m_btnSinglePathBrowse.CornerRadius = 4;
            this.m_btnSinglePathBrowse.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnSinglePathBrowse.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnSinglePathBrowse.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnSinglePathBrowse.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnSinglePathBrowse.Location = new System.Drawing.Point(267, 6);
            this.m_btnSinglePathBrowse.Name = "m_btnSinglePathBrowse";
            this.m_btnSinglePathBrowse.Pressed = false;
            this.m_btnSinglePathBrowse.Size = new System.Drawing.Size(30, 23);
            this.m_btnSinglePathBrowse.TabIndex = 59;
            this.m_btnSinglePathBrowse.Toggle = false;
            this.m_btnSinglePathBrowse.Click += new System.EventHandler(this.m_btnSinglePathBrowse_Click);
            // 
            // m_txtSinglePath
            // 
            this.m_txtSinglePath.BackColor = System.Drawing.SystemColors.Window;
            this.m_txtSinglePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtSinglePath.Location = new System.Drawing.Point(73, 6);
            this.m_txtSinglePath.Name = "m_txtSinglePath";
            this.m_txtSinglePath.Size = new System.Drawing.Size(188, 22);
            this.m_txtSinglePath.TabIndex = 58;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.Location = new System.Drawing.Point(9, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 14);
            this.label2.TabIndex = 57;
            this.label2.Text = "New path";
            // 
            // FlatFolderCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.Controls.Add(this.m_btnSinglePathBrowse);
            this.Controls.Add(this.m_txtSinglePath);
            this.Controls.Add(this.label2);
            this.Name = "FlatFolderCtrl";
            this.Size = new System.Drawing.Size(356, 78);
            this.Load += new System.EventHandler(this.FlatFolderCtrl_Load);
            this.Leave += new System.EventHandler(this.FlatFolderCtrl_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private cylerel.Controls.cylerelButton m_btnSinglePathBrowse;
        private System.Windows.Forms.TextBox m_txtSinglePath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;
    }
}
