namespace AudioBot.Controls.Single_File_Output
{
    partial class BigFileCtrl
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
            this.m_btnBigFileNameBrowse = new cylerel.Controls.cylerelButton();
            this.m_txtBigFileName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_numSilenceDuration = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSilenceDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnBigFileNameBrowse
            // 
            this.m_btnBigFileNameBrowse.BackColor = System.Drawing.Color.Transparent;
            this.m_btnBigFileNameBrowse.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnBigFileNameBrowse.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnBigFileNameBrowse.ButtonText = "...";
            this.m_btnBigFileNameBrowse.CornerRadius = 4;
            this.m_btnBigFileNameBrowse.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnBigFileNameBrowse.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnBigFileNameBrowse.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnBigFileNameBrowse.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnBigFileNameBrowse.Location = new System.Drawing.Point(291, 6);
            this.m_btnBigFileNameBrowse.Name = "m_btnBigFileNameBrowse";
            this.m_btnBigFileNameBrowse.Pressed = false;
            this.m_btnBigFileNameBrowse.Size = new System.Drawing.Size(30, 23);
            this.m_btnBigFileNameBrowse.TabIndex = 62;
            this.m_btnBigFileNameBrowse.Toggle = false;
            this.m_btnBigFileNameBrowse.Click += new System.EventHandler(this.m_btnBigFileNameBrowse_Click);
            // 
            // m_txtBigFileName
            // 
            this.m_txtBigFileName.BackColor = System.Drawing.SystemColors.Window;
            this.m_txtBigFileName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBigFileName.Location = new System.Drawing.Point(73, 6);
            this.m_txtBigFileName.Name = "m_txtBigFileName";
            this.m_txtBigFileName.Size = new System.Drawing.Size(212, 22);
            this.m_txtBigFileName.TabIndex = 61;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Silver;
            this.label3.Location = new System.Drawing.Point(9, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 14);
            this.label3.TabIndex = 60;
            this.label3.Text = "File name";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(9, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(141, 14);
            this.label1.TabIndex = 60;
            this.label1.Text = "Silence between sounds";
            // 
            // m_numSilenceDuration
            // 
            this.m_numSilenceDuration.Location = new System.Drawing.Point(157, 40);
            this.m_numSilenceDuration.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.m_numSilenceDuration.Name = "m_numSilenceDuration";
            this.m_numSilenceDuration.Size = new System.Drawing.Size(68, 20);
            this.m_numSilenceDuration.TabIndex = 63;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.Location = new System.Drawing.Point(231, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 14);
            this.label2.TabIndex = 60;
            this.label2.Text = "ms";
            // 
            // BigFileCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(62)))), ((int)(((byte)(62)))));
            this.Controls.Add(this.m_numSilenceDuration);
            this.Controls.Add(this.m_btnBigFileNameBrowse);
            this.Controls.Add(this.m_txtBigFileName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Name = "BigFileCtrl";
            this.Size = new System.Drawing.Size(365, 101);
            this.Load += new System.EventHandler(this.BigFileCtrl_Load);
            this.Leave += new System.EventHandler(this.BigFileCtrl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.m_numSilenceDuration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private cylerel.Controls.cylerelButton m_btnBigFileNameBrowse;
        private System.Windows.Forms.TextBox m_txtBigFileName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown m_numSilenceDuration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
    }
}
