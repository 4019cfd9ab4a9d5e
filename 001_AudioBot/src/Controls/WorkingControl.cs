using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AudioBot.Controls
{
    /// <summary>
    /// This user control includes a progress bar, a list of processing items
    /// and the batch statistics.
    /// </summary>
    public partial class WorkingControl : UserControl
    {
        /// <summary>
        /// A Windows Forms timer, so ticks run on the UI thread and the handler can update controls
        /// directly.
        /// </summary>
        private Timer m_timer = new Timer();
        private const int UpdateIntervalMs = 50;
        /// <summary>
        /// Each final action takes 15 of the 100 progress points; two actions leave 70 for item
        /// work.
        /// </summary>
        private const float RatioPerFinalAction = 0.15f;
        private bool m_batchHasStarted;
        private bool m_lastIsPerformingFinalExport;

        public WorkingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call when a batch progress starts
        /// </summary>
        public void ProgressUpdatesStart()
        {
            // Reset so the waiting placeholder can show again and the first final-action refresh
            // clears the item list.
            m_batchHasStarted = false;
            m_lastIsPerformingFinalExport = false;
            m_timer.Enabled = true;
        }

        /// <summary>
        /// Call when a batch progress stops
        /// </summary>
        public void ProgressUpdatesStop()
        {
            // Stopped first so no tick overwrites the full list drawn below.
            m_timer.Enabled = false;
            // Set before the final refresh so the waiting placeholder is not added to the finished
            // list.
            m_batchHasStarted = true;
            RefreshListAndBar(true, true, true);
            RefreshStatisticsControl();
            m_lastIsPerformingFinalExport = false;
        }

        private void WorkingControl_Load(object sender, EventArgs e)
        {
            m_progressBar.Minimum = 0;
            m_progressBar.Maximum = 1000; // Corresponds to .1%
            m_progressBar.Value = 0;
            m_txtTotalPercentage.Text = "0%";
            m_timer.Tick += new EventHandler(m_timer_tick);
            m_timer.Interval = UpdateIntervalMs;
        }

        private void WorkingControl_Resize(object sender, EventArgs e)
        {
            m_lstSummary.Height = m_statistics.Top - m_lstSummary.Top - 10;
        }

        private void m_timer_tick(object sender, EventArgs e)
        {            
            // Ticks list only items in progress; ProgressUpdatesStop draws the full list once.
            RefreshListAndBar(false, true, false);
            RefreshStatisticsControl();
        }

        private void RefreshListAndBar(bool showUnstarted,
            bool showInProgress, bool showCompleted)
        {
            int value = Program.Batch.ItemQueue.GetTotalProgress();
            if (Program.Batch.ItemQueue == null ||
                Program.Batch.ItemQueue.BatchItems == null ||
                Program.Batch.ItemQueue.BatchItems.Count == 0)
            {
                // If there are no batch items to count, then
                // progress will stick at 0%.

                value = 100;
            }
            else
            {
                value = Program.Batch.ItemQueue.GetTotalProgress();
            }

            // Each final action we need to perform, we allow for a certain overall
            // progress duration by reducing progress for batch item work.

            float reduceRatio = Program.Batch.NumFinalActions *
                WorkingControl.RatioPerFinalAction;
            float ratioItemWork = 1f - reduceRatio;
            // Example: two final actions give reduceRatio 0.3, so item progress 80 becomes 56, and
            // final-action progress 50 adds 15, for 71.
            value = (int)((float)value * ratioItemWork);

            // Progress towards each final action.

            value += (int)((float)Program.Batch.FinalActionProgress * reduceRatio);
            // Read once into locals so the whole refresh works from one snapshot of the
            // final-action state.
            bool isPerformingFinalExport = Program.Batch.IsPerformingFinalAction;
            string[] finalActionList = Program.Batch.FinalActionText.ToArray();

            // Prevent progress from going beyond specified boundaries.

            if (value < m_progressBar.Minimum)
            {
                value = m_progressBar.Minimum;
            }

            if (value > m_progressBar.Maximum)
            {
                value = m_progressBar.Maximum;
            }

            // Display a progress bar with values 0..1000
            // Display a percentage using only values 0..100
            value *= 10;

            // Animate in progress value, except when we near completeness, when we prefer to finish abruptly.
            if (value == m_progressBar.Maximum)
            {
                // At Maximum the intermediate step goes one below, since one above would pass
                // Maximum.
                m_progressBar.Value = value;
                m_progressBar.Value = value - 1;
            }
            else
            {
                m_progressBar.Value = value + 1;
            }

            m_progressBar.Value = value;
            // Integer division truncates, so 725 shows as 72%.
            m_txtTotalPercentage.Text = (value / 10).ToString() + "%";

            // We change from a list of batch items to final actions to be performed.

            if ((!m_lastIsPerformingFinalExport) && isPerformingFinalExport
                || !isPerformingFinalExport)
            {
                // The list is kept only while final actions continue from the last refresh, so its
                // count equals the number of actions already shown.
                m_lstSummary.Items.Clear();
            }

            m_lstSummary.BeginUpdate();

            // Only the timer's flag combination shows "Watching..." instead of items; the stop
            // refresh still lists them.
            if ((!showUnstarted) && showInProgress && (!showCompleted) &&
                Program.Batch.IsWatching)
            {
                m_lstSummary.Items.Add("Watching...");
            }
            else if (isPerformingFinalExport)
            {
                // Append to the list the latest final actions as they are reported in, one
                // by one. The new ones are after the list's current count.

                for (int i = m_lstSummary.Items.Count; i < finalActionList.Length; ++i)
                {
                    // Newest goes on top; the count-based start index still skips actions already
                    // listed.
                    m_lstSummary.Items.Insert(0, finalActionList[i]);
                }
            }
            else
            {
                List<BatchItem> batchItems = Program.Batch.ItemQueue.DuplicateQueue();
                bool someItemStarted = false;

                foreach (BatchItem item in batchItems)
                {
                    // Any status other than Ready, including Failed or Cancelled, counts as
                    // started.
                    if (item.ItemStatus != BatchItem.Status.NotStarted)
                    {
                        someItemStarted = true;
                    }

                    if (item.ItemStatus == BatchItem.Status.Cancelled &&
                        showCompleted)
                    {                      
                        m_lstSummary.Items.Add(item.FilePathIn + ": Cancelled");
                    }
                    else if (item.ItemStatus == BatchItem.Status.Paused &&
                        showCompleted)
                    {
                       m_lstSummary.Items.Add(item.FilePathIn + ": Processing - " +
                            item.Progress.ToString() + "%");
                    }
                    else if (item.ItemStatus == BatchItem.Status.NotStarted &&
                        showUnstarted)
                    {
                        m_lstSummary.Items.Add(item.FilePathIn + ": " +
                            item.CurOperationDescriptor);
                    }
                    else if (item.ItemStatus == BatchItem.Status.InProgress &&
                        showInProgress)
                    {
                        m_lstSummary.Items.Add(item.FilePathIn + ": " +
                            item.Progress.ToString() + "% " +
                            item.CurOperationDescriptor);
                    }
                    else if (item.ItemStatus == BatchItem.Status.Succeeded &&
                        showCompleted)
                    {
                        m_lstSummary.Items.Add(item.FilePathIn + ": " +
                            item.CurOperationDescriptor);
                    }
                    else if (item.ItemStatus == BatchItem.Status.Failed)
                    {
                        if (showCompleted)
                        {
                            m_lstSummary.Items.Add(item.FilePathIn + ": Failed");
                        }
                    }
                }

                // Once set, the flag stays true until the next ProgressUpdatesStart, so the
                // placeholder does not come back mid-batch.
                if (!m_batchHasStarted && !someItemStarted)
                {
                    // It's still waiting on a batch item that's burning a long
                    // while immediately after creation.
                    m_lstSummary.Items.Add("Awaiting batch items...");
                }
                else if (someItemStarted)
                {
                    // Once a batch item has started, ignore the "waiting..." flag.
                    m_batchHasStarted = true;
                }
            }

            m_lstSummary.EndUpdate();

            m_lastIsPerformingFinalExport = isPerformingFinalExport;
        }

        private void RefreshStatisticsControl()
        {
            m_statistics.Stats = Program.Batch.ItemQueue.Statistics;
        }
    }
}
