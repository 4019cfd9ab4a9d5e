namespace AudioBot.Controls.Exporters
{
    partial class SampleControl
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
            this.m_cbFileOutputMode = new System.Windows.Forms.ComboBox();
            this.m_labelFileOutput = new System.Windows.Forms.Label();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.Renaming = new cylerel.Controls.cylerelGroupbox();
            this.m_flatFolderCtrl = new AudioBot.Controls.Single_File_Output.FlatFolderCtrl();
            this.m_referenceFileCtrl = new AudioBot.Controls.Single_File_Output.ReferenceFileCtrl();
            this.m_bigFileCtrl = new AudioBot.Controls.Single_File_Output.BigFileCtrl();
            this.m_newFileNameNewFolderCtrl = new AudioBot.Controls.Single_File_Output.NewFileNameNewFolderCtrl();
            this.m_newFileNameSameFolderCtrl = new AudioBot.Controls.Single_File_Output.NewFileNameSameFolderCtrl();
            this.m_sameFileNameNewFolderCtrl = new AudioBot.Controls.Single_File_Output.SameFileNameNewFolderCtrl();
            this.cylerelGroupbox1 = new cylerel.Controls.cylerelGroupbox();
            this.m_chkClipChainOutput = new cylerel.Controls.cylerelCheckbox();
            this.m_chkRetainChainFormat = new cylerel.Controls.cylerelCheckbox();
            this.m_cbOutputFormat = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Renaming.SuspendLayout();
            this.cylerelGroupbox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cbFileOutputMode
            // 
            this.m_cbFileOutputMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbFileOutputMode.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbFileOutputMode.FormattingEnabled = true;
            this.m_cbFileOutputMode.Location = new System.Drawing.Point(100, 40);
            this.m_cbFileOutputMode.Name = "m_cbFileOutputMode";
            this.m_cbFileOutputMode.Size = new System.Drawing.Size(300, 22);
            this.m_cbFileOutputMode.TabIndex = 57;
            this.m_cbFileOutputMode.SelectedIndexChanged += new System.EventHandler(this.m_cbFileOutputMode_SelectedIndexChanged);
            // 
            // m_labelFileOutput
            // 
            this.m_labelFileOutput.AutoSize = true;
            this.m_labelFileOutput.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_labelFileOutput.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelFileOutput.ForeColor = System.Drawing.Color.Silver;
            this.m_labelFileOutput.Location = new System.Drawing.Point(27, 43);
            this.m_labelFileOutput.Name = "m_labelFileOutput";
            this.m_labelFileOutput.Size = new System.Drawing.Size(67, 14);
            this.m_labelFileOutput.TabIndex = 54;
            this.m_labelFileOutput.Text = "File output";
            // 
            // Renaming
            // 
            this.Renaming.ColorBorder = System.Drawing.Color.Silver;
            this.Renaming.ColorSection = System.Drawing.Color.FromArgb(62, 62, 62);
            this.Renaming.ColorText = System.Drawing.Color.Orange;
            this.Renaming.Controls.Add(this.m_flatFolderCtrl);
            this.Renaming.Controls.Add(this.m_referenceFileCtrl);
            this.Renaming.Controls.Add(this.m_bigFileCtrl);
            this.Renaming.Controls.Add(this.m_cbFileOutputMode);
            this.Renaming.Controls.Add(this.m_newFileNameNewFolderCtrl);
            this.Renaming.Controls.Add(this.m_labelFileOutput);
            this.Renaming.Controls.Add(this.m_newFileNameSameFolderCtrl);
            this.Renaming.Controls.Add(this.m_sameFileNameNewFolderCtrl);
            this.Renaming.Location = new System.Drawing.Point(7, -1);
            this.Renaming.Name = "Renaming";
            this.Renaming.Size = new System.Drawing.Size(545, 200);
            this.Renaming.TabIndex = 63;
            this.Renaming.TabStop = false;
            this.Renaming.Text = "File Name";
            // 
            // m_flatFolderCtrl
            // 
            this.m_flatFolderCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_flatFolderCtrl.Location = new System.Drawing.Point(115, 77);
            this.m_flatFolderCtrl.Name = "m_flatFolderCtrl";
            this.m_flatFolderCtrl.Size = new System.Drawing.Size(356, 78);
            this.m_flatFolderCtrl.TabIndex = 62;
            // 
            // m_referenceFileCtrl
            // 
            this.m_referenceFileCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_referenceFileCtrl.Location = new System.Drawing.Point(71, 68);
            this.m_referenceFileCtrl.Name = "m_referenceFileCtrl";
            this.m_referenceFileCtrl.Size = new System.Drawing.Size(332, 60);
            this.m_referenceFileCtrl.TabIndex = 61;
            // 
            // m_bigFileCtrl
            // 
            this.m_bigFileCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_bigFileCtrl.Location = new System.Drawing.Point(62, 68);
            this.m_bigFileCtrl.Name = "m_bigFileCtrl";
            this.m_bigFileCtrl.Size = new System.Drawing.Size(365, 101);
            this.m_bigFileCtrl.TabIndex = 63;
            // 
            // m_newFileNameNewFolderCtrl
            // 
            this.m_newFileNameNewFolderCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_newFileNameNewFolderCtrl.Location = new System.Drawing.Point(17, 50);
            this.m_newFileNameNewFolderCtrl.Name = "m_newFileNameNewFolderCtrl";
            this.m_newFileNameNewFolderCtrl.Size = new System.Drawing.Size(505, 144);
            this.m_newFileNameNewFolderCtrl.TabIndex = 58;
            // 
            // m_newFileNameSameFolderCtrl
            // 
            this.m_newFileNameSameFolderCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_newFileNameSameFolderCtrl.Location = new System.Drawing.Point(17, 50);
            this.m_newFileNameSameFolderCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.m_newFileNameSameFolderCtrl.Name = "m_newFileNameSameFolderCtrl";
            this.m_newFileNameSameFolderCtrl.Size = new System.Drawing.Size(468, 93);
            this.m_newFileNameSameFolderCtrl.TabIndex = 60;
            // 
            // m_sameFileNameNewFolderCtrl
            // 
            this.m_sameFileNameNewFolderCtrl.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.m_sameFileNameNewFolderCtrl.Location = new System.Drawing.Point(40, 135);
            this.m_sameFileNameNewFolderCtrl.Name = "m_sameFileNameNewFolderCtrl";
            this.m_sameFileNameNewFolderCtrl.Size = new System.Drawing.Size(360, 52);
            this.m_sameFileNameNewFolderCtrl.TabIndex = 59;
            // 
            // cylerelGroupbox1
            // 
            this.cylerelGroupbox1.ColorBorder = System.Drawing.Color.Silver;
            this.cylerelGroupbox1.ColorSection = System.Drawing.Color.FromArgb(62, 62, 62);
            this.cylerelGroupbox1.ColorText = System.Drawing.Color.Orange;
            this.cylerelGroupbox1.Controls.Add(this.m_chkClipChainOutput);
            this.cylerelGroupbox1.Controls.Add(this.m_chkRetainChainFormat);
            this.cylerelGroupbox1.Controls.Add(this.m_cbOutputFormat);
            this.cylerelGroupbox1.Controls.Add(this.label1);
            this.cylerelGroupbox1.Location = new System.Drawing.Point(7, 202);
            this.cylerelGroupbox1.Name = "cylerelGroupbox1";
            this.cylerelGroupbox1.Size = new System.Drawing.Size(545, 108);
            this.cylerelGroupbox1.TabIndex = 64;
            this.cylerelGroupbox1.TabStop = false;
            this.cylerelGroupbox1.Text = "File Format";
            // 
            // m_chkClipChainOutput
            // 
            this.m_chkClipChainOutput.AutoSize = true;
            this.m_chkClipChainOutput.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkClipChainOutput.Checked = false;
            this.m_chkClipChainOutput.CheckEnabled = true;
            this.m_chkClipChainOutput.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkClipChainOutput.ForeColor = System.Drawing.Color.Silver;
            this.m_chkClipChainOutput.Location = new System.Drawing.Point(115, 84);
            this.m_chkClipChainOutput.Name = "m_chkClipChainOutput";
            this.m_chkClipChainOutput.Size = new System.Drawing.Size(164, 17);
            this.m_chkClipChainOutput.TabIndex = 58;
            this.m_chkClipChainOutput.Text = "Clip out of range samples";
            this.m_chkClipChainOutput.CheckedChanged += new System.EventHandler(this.m_chkClipChainOutput_CheckedChanged);
            // 
            // m_chkRetainChainFormat
            // 
            this.m_chkRetainChainFormat.AutoSize = true;
            this.m_chkRetainChainFormat.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.m_chkRetainChainFormat.Checked = false;
            this.m_chkRetainChainFormat.CheckEnabled = true;
            this.m_chkRetainChainFormat.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkRetainChainFormat.ForeColor = System.Drawing.Color.Silver;
            this.m_chkRetainChainFormat.Location = new System.Drawing.Point(115, 61);
            this.m_chkRetainChainFormat.Name = "m_chkRetainChainFormat";
            this.m_chkRetainChainFormat.Size = new System.Drawing.Size(312, 17);
            this.m_chkRetainChainFormat.TabIndex = 58;
            this.m_chkRetainChainFormat.Text = "Retain format changes made by the processing chain";
            this.m_chkRetainChainFormat.CheckedChanged += new System.EventHandler(this.m_chkRetainChainFormat_CheckedChanged);
            // 
            // m_cbOutputFormat
            // 
            this.m_cbOutputFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbOutputFormat.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbOutputFormat.FormattingEnabled = true;
            this.m_cbOutputFormat.Location = new System.Drawing.Point(115, 33);
            this.m_cbOutputFormat.Name = "m_cbOutputFormat";
            this.m_cbOutputFormat.Size = new System.Drawing.Size(149, 22);
            this.m_cbOutputFormat.TabIndex = 57;
            this.m_cbOutputFormat.SelectedIndexChanged += new System.EventHandler(this.m_cbOutputFormat_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(26, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 14);
            this.label1.TabIndex = 54;
            this.label1.Text = "Output format";
            // 
            // SampleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.Controls.Add(this.cylerelGroupbox1);
            this.Controls.Add(this.Renaming);
            this.Name = "SampleControl";
            this.Size = new System.Drawing.Size(579, 324);
            this.Load += new System.EventHandler(this.SampleControl_Load);
            this.Leave += new System.EventHandler(this.SampleControl_Leave);
            this.Renaming.ResumeLayout(false);
            this.Renaming.PerformLayout();
            this.cylerelGroupbox1.ResumeLayout(false);
            this.cylerelGroupbox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox m_cbFileOutputMode;
        private System.Windows.Forms.Label m_labelFileOutput;
        private Single_File_Output.NewFileNameNewFolderCtrl m_newFileNameNewFolderCtrl;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
        private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;
        private Single_File_Output.SameFileNameNewFolderCtrl m_sameFileNameNewFolderCtrl;
        private Single_File_Output.NewFileNameSameFolderCtrl m_newFileNameSameFolderCtrl;
        private Single_File_Output.ReferenceFileCtrl m_referenceFileCtrl;
        private Single_File_Output.FlatFolderCtrl m_flatFolderCtrl;
        private cylerel.Controls.cylerelGroupbox Renaming;
        private cylerel.Controls.cylerelGroupbox cylerelGroupbox1;
        private System.Windows.Forms.ComboBox m_cbOutputFormat;
        private System.Windows.Forms.Label label1;
        private Single_File_Output.BigFileCtrl m_bigFileCtrl;
        private cylerel.Controls.cylerelCheckbox m_chkClipChainOutput;
        private cylerel.Controls.cylerelCheckbox m_chkRetainChainFormat;

    }
}
