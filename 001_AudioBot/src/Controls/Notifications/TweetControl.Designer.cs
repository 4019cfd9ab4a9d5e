namespace AudioBot.Controls.Notifications
{
    partial class TweetControl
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
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtTwitterAccount = new System.Windows.Forms.TextBox();
            this.m_btnAuthorize = new cylerel.Controls.cylerelButton();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label2.Font = new System.Drawing.Font("Calibri", 9F);
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.Location = new System.Drawing.Point(2, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 14);
            this.label2.TabIndex = 31;
            this.label2.Text = "Account";
            // 
            // m_txtTwitterAccount
            // 
            this.m_txtTwitterAccount.Location = new System.Drawing.Point(70, 3);
            this.m_txtTwitterAccount.Name = "m_txtTwitterAccount";
            this.m_txtTwitterAccount.Size = new System.Drawing.Size(227, 20);
            this.m_txtTwitterAccount.TabIndex = 32;
            // 
            // m_btnAuthorize
            // 
            this.m_btnAuthorize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.m_btnAuthorize.BackColor = System.Drawing.Color.Transparent;
            this.m_btnAuthorize.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnAuthorize.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnAuthorize.ButtonText = "Authorize";
            this.m_btnAuthorize.CornerRadius = 4;
            this.m_btnAuthorize.ForeColor = System.Drawing.Color.Silver;
            this.m_btnAuthorize.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnAuthorize.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnAuthorize.Location = new System.Drawing.Point(90, 32);
            this.m_btnAuthorize.Name = "m_btnAuthorize";
            this.m_btnAuthorize.Pressed = false;
            this.m_btnAuthorize.Size = new System.Drawing.Size(125, 23);
            this.m_btnAuthorize.TabIndex = 33;
            this.m_btnAuthorize.Toggle = false;
            this.m_btnAuthorize.Click += new System.EventHandler(this.m_btnAuthorize_Click);
            // 
            // TweetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.Controls.Add(this.m_btnAuthorize);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_txtTwitterAccount);
            this.Name = "TweetControl";
            this.Size = new System.Drawing.Size(304, 58);
            this.Load += new System.EventHandler(this.TweetControl_Load);
            this.Leave += new System.EventHandler(this.TweetControl_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtTwitterAccount;
        private cylerel.Controls.cylerelButton m_btnAuthorize;
    }
}
