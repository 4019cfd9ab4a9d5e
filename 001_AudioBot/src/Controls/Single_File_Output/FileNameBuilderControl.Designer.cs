namespace AudioBot.Controls.Single_File_Output
{
    partial class FileNameBuilderControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private cylerel.Controls.cylerelButton m_btnExtension;
        private cylerel.Controls.cylerelButton m_btnFileName;
        private cylerel.Controls.cylerelButton m_btnClear;
        private cylerel.Controls.cylerelButton m_btnIndex;
        private cylerel.Controls.cylerelButton m_btnText;
        private System.Windows.Forms.Label m_lblInfo;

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
            this.m_btnExtension = new cylerel.Controls.cylerelButton();
            this.m_btnFileName = new cylerel.Controls.cylerelButton();
            this.m_btnClear = new cylerel.Controls.cylerelButton();
            this.m_btnIndex = new cylerel.Controls.cylerelButton();
            this.m_btnText = new cylerel.Controls.cylerelButton();
            this.m_lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_btnExtension
            // 
            this.m_btnExtension.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnExtension.BackColor = System.Drawing.Color.Transparent;
            this.m_btnExtension.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnExtension.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnExtension.ButtonText = "Extension";
            this.m_btnExtension.CornerRadius = 4;
            this.m_btnExtension.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnExtension.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnExtension.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnExtension.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnExtension.Location = new System.Drawing.Point(72, 27);
            this.m_btnExtension.Name = "m_btnExtension";
            this.m_btnExtension.Pressed = false;
            this.m_btnExtension.Size = new System.Drawing.Size(67, 23);
            this.m_btnExtension.TabIndex = 61;
            this.m_btnExtension.Toggle = false;
            this.m_btnExtension.Click += new System.EventHandler(this.m_btnExtension_Click);
            // 
            // m_btnFileName
            // 
            this.m_btnFileName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnFileName.BackColor = System.Drawing.Color.Transparent;
            this.m_btnFileName.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnFileName.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnFileName.ButtonText = "File name";
            this.m_btnFileName.CornerRadius = 4;
            this.m_btnFileName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnFileName.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnFileName.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnFileName.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnFileName.Location = new System.Drawing.Point(0, 27);
            this.m_btnFileName.Name = "m_btnFileName";
            this.m_btnFileName.Pressed = false;
            this.m_btnFileName.Size = new System.Drawing.Size(67, 23);
            this.m_btnFileName.TabIndex = 63;
            this.m_btnFileName.Toggle = false;
            this.m_btnFileName.Click += new System.EventHandler(this.m_btnFileName_Click);
            // 
            // m_btnClear
            // 
            this.m_btnClear.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnClear.BackColor = System.Drawing.Color.Transparent;
            this.m_btnClear.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnClear.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnClear.ButtonText = "Clear";
            this.m_btnClear.CornerRadius = 4;
            this.m_btnClear.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnClear.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnClear.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnClear.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnClear.Location = new System.Drawing.Point(327, 27);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Pressed = false;
            this.m_btnClear.Size = new System.Drawing.Size(60, 23);
            this.m_btnClear.TabIndex = 64;
            this.m_btnClear.Toggle = false;
            this.m_btnClear.Click += new System.EventHandler(this.m_btnClear_Click);
            // 
            // m_btnIndex
            // 
            this.m_btnIndex.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnIndex.BackColor = System.Drawing.Color.Transparent;
            this.m_btnIndex.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnIndex.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnIndex.ButtonText = "Index";
            this.m_btnIndex.CornerRadius = 4;
            this.m_btnIndex.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnIndex.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnIndex.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnIndex.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnIndex.Location = new System.Drawing.Point(211, 27);
            this.m_btnIndex.Name = "m_btnIndex";
            this.m_btnIndex.Pressed = false;
            this.m_btnIndex.Size = new System.Drawing.Size(60, 23);
            this.m_btnIndex.TabIndex = 62;
            this.m_btnIndex.Toggle = false;
            this.m_btnIndex.Click += new System.EventHandler(this.m_btnIndex_Click);
            // 
            // m_btnText
            // 
            this.m_btnText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnText.BackColor = System.Drawing.Color.Transparent;
            this.m_btnText.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnText.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50))))); ;
            this.m_btnText.ButtonText = "Text";
            this.m_btnText.CornerRadius = 4;
            this.m_btnText.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnText.ForeColor = System.Drawing.Color.LightGray;
            this.m_btnText.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnText.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnText.Location = new System.Drawing.Point(145, 27);
            this.m_btnText.Name = "m_btnText";
            this.m_btnText.Pressed = false;
            this.m_btnText.Size = new System.Drawing.Size(60, 23);
            this.m_btnText.TabIndex = 60;
            this.m_btnText.Toggle = false;
            this.m_btnText.Click += new System.EventHandler(this.m_btnText_Click);
            // 
            // m_lblInfo
            // 
            this.m_lblInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_lblInfo.ForeColor = System.Drawing.Color.Gray;
            this.m_lblInfo.Location = new System.Drawing.Point(1, 0);
            this.m_lblInfo.Name = "m_lblInfo";
            this.m_lblInfo.Size = new System.Drawing.Size(387, 23);
            this.m_lblInfo.TabIndex = 65;
            this.m_lblInfo.Text = "Use the buttons below to specify how to build new file names...";
            this.m_lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FileNameBuilderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(62)))), ((int)(((byte)(62)))));
            this.Controls.Add(this.m_lblInfo);
            this.Controls.Add(this.m_btnExtension);
            this.Controls.Add(this.m_btnFileName);
            this.Controls.Add(this.m_btnClear);
            this.Controls.Add(this.m_btnIndex);
            this.Controls.Add(this.m_btnText);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FileNameBuilderControl";
            this.Size = new System.Drawing.Size(390, 67);
            this.Load += new System.EventHandler(this.FileNameBuilderControl_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
