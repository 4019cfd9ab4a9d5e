using cylerel.Controls;

namespace AudioBot.Controls
{
    partial class WorkingControl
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
            this.m_txtTotalPercentage = new System.Windows.Forms.Label();
            this.m_statistics = new StatisticsControl();
            this.m_lstSummary = new cylerelListView();
            this.m_progressBar = new cylerelProgressBar();
            this.SuspendLayout();
            // 
            // m_txtTotalPercentage
            // 
            this.m_txtTotalPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtTotalPercentage.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtTotalPercentage.ForeColor = System.Drawing.Color.Silver;
            this.m_txtTotalPercentage.Location = new System.Drawing.Point(822, 28);
            this.m_txtTotalPercentage.Name = "m_txtTotalPercentage";
            this.m_txtTotalPercentage.Size = new System.Drawing.Size(52, 19);
            this.m_txtTotalPercentage.TabIndex = 2;
            this.m_txtTotalPercentage.Text = "0 %";
            this.m_txtTotalPercentage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_statistics
            // 
            this.m_statistics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_statistics.Location = new System.Drawing.Point(3, 387);
            this.m_statistics.Name = "m_statistics";
            this.m_statistics.Size = new System.Drawing.Size(871, 173);
            this.m_statistics.Stats = null;
            this.m_statistics.TabIndex = 4;
            // 
            // m_lstSummary
            // 
            this.m_lstSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lstSummary.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_lstSummary.FormattingEnabled = true;
            this.m_lstSummary.ItemHeight = 20;
            this.m_lstSummary.Location = new System.Drawing.Point(4, 53);
            this.m_lstSummary.Name = "m_lstSummary";
            this.m_lstSummary.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.m_lstSummary.Size = new System.Drawing.Size(870, 344);
            this.m_lstSummary.TabIndex = 3;
            // 
            // m_progressBar
            // 
            this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_progressBar.BarColor1 = System.Drawing.Color.FromArgb(241, 90, 36);
            this.m_progressBar.BarColor2 = System.Drawing.Color.FromArgb(255, 150, 60);
            this.m_progressBar.BarPadding = 1;
            this.m_progressBar.BorderColor = System.Drawing.Color.LightGray;
            this.m_progressBar.BorderThickness = 2;
            this.m_progressBar.Location = new System.Drawing.Point(3, 24);
            this.m_progressBar.Maximum = 100;
            this.m_progressBar.Minimum = 0;
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(813, 23);
            this.m_progressBar.Style = cylerelProgressBar.BarStyle.Gradient;
            this.m_progressBar.TabIndex = 0;
            this.m_progressBar.Value = 50;
            // 
            // WorkingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.Controls.Add(this.m_statistics);
            this.Controls.Add(this.m_lstSummary);
            this.Controls.Add(this.m_txtTotalPercentage);
            this.Controls.Add(this.m_progressBar);
            this.DoubleBuffered = true;
            this.Name = "WorkingControl";
            this.Size = new System.Drawing.Size(893, 573);
            this.Load += new System.EventHandler(this.WorkingControl_Load);
            this.Resize += new System.EventHandler(this.WorkingControl_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        private cylerelProgressBar m_progressBar;
        private System.Windows.Forms.Label m_txtTotalPercentage;
        private cylerelListView m_lstSummary;
        private StatisticsControl m_statistics;
    }
}
