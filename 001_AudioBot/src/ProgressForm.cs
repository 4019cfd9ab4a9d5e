using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Win32;

namespace AudioBot
{
	/// <summary>
	/// System.Windows.Forms.Form that serve as a progress bar center of the currently selected process
	/// </summary>
	public class ProgressForm : Form
    {
		public delegate void PercentUpdate();

		private List<string> m_reports = new List<string>();

		private bool m_bAborted = false;
		private bool m_bFailed = false;

		private uint FormDelayMilliseconds = 1000;
		//there is no visible update to the progress bar during this UI delay time

		private UInt16 m_percentage;

		private List<string> m_reportTexts = new List<string>();					
		private List<Label> m_reportLabels = new List<Label>();
		private System.Windows.Forms.Label m_timeLabel;
		
		private bool m_bDisplayTime = true;
		private uint m_time;

		private cylerelProgressBar m_progressBar;
		private System.Windows.Forms.Label m_labelPercentage;
		private cylerel.Controls.cylerelButton m_btnCancel;

		private Worker m_worker;

		private bool m_enableVisiblityTimer = false;

		/// <summary>
		/// Bound to PercentMethod in the constructor and invoked on the UI thread for each progress
		/// update.
		/// </summary>
		public ProgressForm.PercentUpdate percentDelegate;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.ComponentModel.BackgroundWorker m_backgroundWorker;
		private Win32.HiPerfTimer m_timer = new HiPerfTimer();

		/// <summary>
		/// Did the operation fail ?
		/// </summary>
		public bool Failed
		{
			get
			{
				return m_bFailed;
			}
			set
			{
				m_bFailed = value;
			}
		}
		/// <summary>
		/// Was the operation aborted ?
		/// </summary>
		public bool Aborted
		{
			get
			{
				return m_bAborted;
			}
		}
		/// <summary>
		/// List with the report names
		/// </summary>
		public List<string> Reports
		{
			get
			{
				return m_reports;
			}
			set
			{
				m_reports = value;
			}
		}
		/// <summary>
		/// Wheter to display time or not
		/// </summary>
		public bool DisplayTime
		{
			get
			{
				return m_bDisplayTime;
			}
			set
			{
				m_bDisplayTime = value;
			}
		}
		/// <summary>
		/// The Worker object that will run the system operation
		/// </summary>
		public Worker WorkerObject
		{
			get
			{
				return m_worker;
			}
			set
			{
				m_worker = value;
			}
		}

		private System.Windows.Forms.Timer m_visibleTimer;
		private System.Windows.Forms.Timer m_initialDelayTimer;
		public bool EnableVisiblityTimer
		{
			get
			{
				return m_enableVisiblityTimer;
			}
			set
			{
				m_enableVisiblityTimer = value;
			}
		}

		/// <summary>
		/// The form constructor
		/// </summary>
		public ProgressForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//allow cross threading access on this form
			//since the progress form never uses a working thread other than the user's
			//but the worker (do not delete this action)
			CheckForIllegalCrossThreadCalls = false;

			//allow aborting the work with the form's abort button
			m_backgroundWorker.WorkerSupportsCancellation = true;

			//starting percentage
			m_percentage = 0;

			//cross-threading delagate from (background worker event handler to the form's percentage update!)
			percentDelegate = new PercentUpdate(PercentMethod);
		}

		private void ProgressForm_Load(object sender, EventArgs e)
		{
			//fill the form from the reports
			CreateControls();
		}

		/// <summary>
		/// Fill the form with controls based on the reports and time display settings
		/// </summary>
		private void CreateControls()
		{
			int offsetx = 10;
			int offsety = 20;

			// Each report gets a name label and a value label 50 px to its right, in rows 20 px
			// apart. m_reportLabels and m_reportTexts stay index-aligned with m_reports.
			foreach (string report in m_reports)
			{
				//current report name with the colon caption
				AddLabel(offsetx, offsety, report + ":");
				//report text
				Label label = AddLabel(offsetx + 50, offsety, "---");
				m_reportLabels.Add(label);
				m_reportTexts.Add("---");
				offsety += 20;
			}

			//time?
			if (m_bDisplayTime)
			{
				AddLabel(offsetx, offsety, "Time:");
				m_timeLabel = AddLabel(offsetx + 50, offsety, "---");
				offsety += 20;
			}

			offsety += 10;

			//progress bar
			this.m_progressBar = new cylerelProgressBar();
			this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_progressBar.Location = new System.Drawing.Point(12, offsety);
			this.m_progressBar.Name = "m_progressBar";
			this.m_progressBar.Size = new System.Drawing.Size(482, 18);
			this.m_progressBar.TabIndex = 3;

			//define the range and color of the progress bar
			m_progressBar.Minimum = 0;
			m_progressBar.Maximum = 1000;
			m_progressBar.BarColor1 = Program.CylerelOrange;
			
			//add to form
			this.Controls.Add(m_progressBar);

			// 
			// m_labelPercentage
			// 
			this.m_labelPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_labelPercentage.AutoSize = true;
			this.m_labelPercentage.Location = new System.Drawing.Point(500, offsety + 1);
			this.m_labelPercentage.Name = "m_labelPercentage";
			this.m_labelPercentage.Size = new System.Drawing.Size(24, 13);
			this.m_labelPercentage.TabIndex = 4;
			this.m_labelPercentage.Text = "0 %";
			this.m_labelPercentage.ForeColor = Color.Silver;

			//add to form
			this.Controls.Add(this.m_labelPercentage);

			//set maximum size of the form (defined by the number of reports displayed and the progress bar)
			this.MaximumSize = new System.Drawing.Size(1000, offsety + 40 + 30 + 12);

			//resize form
			this.ClientSize = new System.Drawing.Size(541, offsety + 40 + 30);

			//
			// m_btnCancel
			// 

			//don't show it for the rescan VST plugins worker
			if (!(WorkerObject is RescanVSTPlugInsWorker))
			{
				offsety += 40;
				this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
				this.m_btnCancel.Location = new System.Drawing.Point(233, offsety);
				this.m_btnCancel.Name = "m_btnCancel";
				this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
				this.m_btnCancel.TabIndex = 6;
				this.m_btnCancel.ButtonText = "Abort";
				this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			
				//add to form
				this.Controls.Add(m_btnCancel);
			}

			//delay timer
			m_initialDelayTimer.Interval = (int)FormDelayMilliseconds;
			// With the visibility timer on, the form stays transparent for 1000 ms. A job that
			// completes sooner closes the form before it is ever seen.
			if (m_enableVisiblityTimer)
			{
				Opacity = 0;
				m_initialDelayTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Add a report name label
		/// </summary>
		/// <param name="offsetx">position x</param>
		/// <param name="offsety">position y</param>
		/// <param name="text">report name</param>
		/// <returns></returns>
		private Label AddLabel(int offsetx, int offsety, string text)
		{
			System.Windows.Forms.Label label = new Label();
			label.AutoSize = true;
			label.Location = new System.Drawing.Point(offsetx, offsety);
			label.Name = "label";
			label.Size = new System.Drawing.Size(35, 13);
			label.TabIndex = 2;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			label.Text = text;
			label.ForeColor = Color.Silver;

			//add to form
			this.Controls.Add(label);

			return label;
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show(
				"Are you sure you want to abort this operation ?",
				"Confirmation",
				System.Windows.Forms.MessageBoxButtons.OKCancel,
				System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
			{
				//cancels the background worker (called only wither the DoWork function and Report event handle are well behaved)
				m_backgroundWorker.CancelAsync();
				// CancelAsync only raises CancellationPending. This flag lets the caller tell an
				// abort from a normal finish after the form closes.
				m_bAborted = true;
			}
		}

		private void ProgressForm_Shown(object sender, EventArgs e)
		{
			// The worker starts in Shown, after Load has built the labels and lists that Update
			// writes into.
			m_timer.Start();
			m_visibleTimer.Start();

			//Launch the worker
			m_backgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Runs on a thread-pool thread. The worker receives this form and reports back through
		/// Update.
		/// </summary>
		private void m_backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			//Worker
			m_worker.Process(this);
		}

		private void m_backgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			try
			{
				//current percentage
				this.Invoke(percentDelegate);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The form closes whether the work finished, failed or was aborted. Callers read Aborted
		/// and Failed afterwards.
		/// </summary>
		private void m_backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			//stop the timer
			m_visibleTimer.Stop();
			m_timer.Stop();

			//an exception thrown by the worker marks the operation as failed
			if (e.Error != null)
			{
				m_bFailed = true;
			}

			//always close the form at completion
			Close();
		}

		/// <summary>
		/// Called by the worker to update the progress
		/// </summary>
		/// <param name="reports">reports of the background thread operation</param>
		/// <param name="percentage">percentage of progress</param>
		public void Update(string[] reports, UInt16 percentage)
		{
			//get the reports
			for (int i = 0; i < reports.Length; i++)
			{
				m_reportTexts[i] = reports[i];
			}

			m_percentage = percentage;

			//raise the background worker's event
			m_backgroundWorker_ProgressChanged(this, null);
		}

		/// <summary>
		/// Milliseconds update of the timer
		/// </summary>
		private void m_visibleTimer_Tick(object sender, EventArgs e)
		{
			// Elapsed time is summed from tick intervals, not read from a clock. The interval is
			// never set, so it is the 100 ms default.
			m_time += (uint)m_visibleTimer.Interval;
			TimeSpan interval = TimeSpan.FromMilliseconds(m_time);
			if (m_timeLabel != null)
			{
				// For example, 3723045 ms shows as 01:02:03:045. Only the Hours component is
				// shown, so whole days do not appear.
				m_timeLabel.Text = String.Format("{0:D2}:{1:D2}:{2:D2}:{3:D3}",
						interval.Hours, interval.Minutes, interval.Seconds, interval.Milliseconds);
			}
		}

		/// <summary>
		/// Progres percentage update on the main thread (cross-threading delagate)
		/// </summary>
		public void PercentMethod()
		{
			//report text for the different tasks running in the background thread
			for (int i = 0; i < m_reports.Count; i++)
			{
				m_reportLabels[i].Text = m_reportTexts[i];
			}

			//percentage update
			m_labelPercentage.Text = m_percentage.ToString() + " %";

			// The bar runs from 0 to 1000, so 37 % becomes 370. percentage is expected within 0 to
			// 100 to stay inside Maximum.
			int progress = m_percentage * 10;
			m_progressBar.Value = progress;
		}

		public void OnUpdateProgress(object sender, ProgressUpdateEventArgs e)
		{
			// For example, 3 of 8 tasks gives 37.5, which is truncated to 37. Two texts are
			// passed, so Reports needs at least two names.
			UInt16 percentage = (UInt16)(((float)e.NumTasks * 100) / (float)e.TotalTasks);
			Update(new string[] { e.Task, e.Filename }, percentage);
		}

		private void m_initialDelayTimer_Tick(object sender, EventArgs e)
		{
			m_initialDelayTimer.Enabled = false;

			//make the delayed fade-in visible
			if (m_enableVisiblityTimer)
			{
				Opacity = 100;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
			this.m_labelPercentage = new System.Windows.Forms.Label();
			this.m_btnCancel = new cylerel.Controls.cylerelButton();
			this.m_backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.m_visibleTimer = new System.Windows.Forms.Timer(this.components);
			this.m_initialDelayTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// m_labelPercentage
			// 
			this.m_labelPercentage.Location = new System.Drawing.Point(0, 0);
			this.m_labelPercentage.Name = "m_labelPercentage";
			this.m_labelPercentage.Size = new System.Drawing.Size(100, 23);
			this.m_labelPercentage.TabIndex = 0;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.BackColor = System.Drawing.Color.Transparent;
			this.m_btnCancel.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
			this.m_btnCancel.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
			this.m_btnCancel.ButtonText = null;
			this.m_btnCancel.CornerRadius = 4;
			this.m_btnCancel.ForeColor = System.Drawing.Color.Silver;
			this.m_btnCancel.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
			this.m_btnCancel.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
			this.m_btnCancel.Location = new System.Drawing.Point(0, 0);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Pressed = false;
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 0;
			this.m_btnCancel.Toggle = false;
			// 
			// m_backgroundWorker
			// 
			this.m_backgroundWorker.WorkerReportsProgress = true;
			this.m_backgroundWorker.WorkerSupportsCancellation = true;
			this.m_backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_backgroundWorker_DoWork);
			this.m_backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.m_backgroundWorker_ProgressChanged);
			this.m_backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_backgroundWorker_RunWorkerCompleted);
			// 
			// m_visibleTimer
			// 
			this.m_visibleTimer.Enabled = true;
			this.m_visibleTimer.Tick += new System.EventHandler(this.m_visibleTimer_Tick);
			// 
			// m_initialDelayTimer
			// 
			this.m_initialDelayTimer.Tick += new System.EventHandler(this.m_initialDelayTimer_Tick);
			// 
			// ProgressForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
			this.ClientSize = new System.Drawing.Size(541, 160);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(1000, 300);
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Progress status";
			this.Load += new System.EventHandler(this.ProgressForm_Load);
			this.Shown += new System.EventHandler(this.ProgressForm_Shown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
