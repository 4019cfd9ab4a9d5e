using System.Drawing;
namespace AudioBot.Controls.Single_File_Output
{
    partial class ReferenceFileCtrl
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
            this.m_btnReferenceFileBrowse = new cylerel.Controls.cylerelButton();
            this.m_txtReferenceFile = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            //
            // m_btnReferenceFileBrowse
            //
            this.m_btnReferenceFileBrowse.BackColor = System.Drawing.Color.Transparent;
            this.m_btnReferenceFileBrowse.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnReferenceFileBrowse.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnReferenceFileBrowse.ButtonText = "...";
            this.m_btnReferenceFileBrowse.CornerRadius = 4;
            this.m_btnReferenceFileBrowse.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnReferenceFileBrowse.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnReferenceFileBrowse.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnReferenceFileBrowse.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnReferenceFileBrowse.Location = new System.Drawing.Point(267, 6);
            this.m_btnReferenceFileBrowse.Name = "m_btnReferenceFileBrowse";
            this.m_btnReferenceFileBrowse.Pressed = false;
            this.m_btnReferenceFileBrowse.Size = new System.Drawing.Size(30, 23);
            this.m_btnReferenceFileBrowse.TabIndex = 59;
            this.m_btnReferenceFileBrowse.Toggle = false;
            this.m_btnReferenceFileBrowse.Click += new System.EventHandler(this.m_btnReferenceFileBrowse_Click);
            //
            // m_txtReferenceFile
            //
            this.m_txtReferenceFile.BackColor = System.Drawing.SystemColors.Window;
            this.m_txtReferenceFile.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtReferenceFile.Location = new System.Drawing.Point(73, 6);
            this.m_txtReferenceFile.Name = "m_txtReferenceFile";
            this.m_txtReferenceFile.Size = new System.Drawing.Size(188, 22);
            this.m_txtReferenceFile.TabIndex = 58;
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Silver;
            this.label3.Location = new System.Drawing.Point(9, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 14);
            this.label3.TabIndex = 57;
            this.label3.Text = "Reference";
            //
            // ReferenceFileCtrl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.Controls.Add(this.m_btnReferenceFileBrowse);
            this.Controls.Add(this.m_txtReferenceFile);
            this.Controls.Add(this.label3);
            this.Name = "ReferenceFileCtrl";
            this.Size = new System.Drawing.Size(332, 60);
            this.Load += new System.EventHandler(this.ReferenceFileCtrl_Load);
            this.Leave += new System.EventHandler(this.ReferenceFileCtrl_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private cylerel.Controls.cylerelButton m_btnReferenceFileBrowse;
        private System.Windows.Forms.TextBox m_txtReferenceFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog;
    }
}
