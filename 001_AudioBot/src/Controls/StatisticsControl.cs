/*
 * Renders a BatchStatistics object as two blocks of text. Totals, times and sizes go on a
 * fixed-width left label, and the format, bit-depth, channel and sample-rate counts go on a label
 * that fills the rest. Setting Stats builds both strings while holding a lock on the statistics
 * object, then assigns each label only if its text differs.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace AudioBot.Controls
{
    /// <summary>
    /// Shows the running statistics of a batch on the Working pane: totals, times, sizes and the
    /// per-format, per-depth, per-channel and per-rate counts.
    /// </summary>
    public class StatisticsControl : UserControl
    {
        private Label m_lblTotals;
        private Label m_lblFormats;
        private BatchStatistics m_stats;

        public StatisticsControl()
        {
            BackColor = Color.FromArgb(42, 42, 42);
            m_lblTotals = new Label { Dock = DockStyle.Left, Width = 430, ForeColor = Color.Silver, Font = new Font("Calibri", 9F) };
            m_lblFormats = new Label { Dock = DockStyle.Fill, ForeColor = Color.Silver, Font = new Font("Calibri", 9F) };
            // The Fill label is added before the Left-docked one because WinForms docks controls
            // in reverse order of addition. This way the left label takes its 430 px first and the
            // fill label gets the remainder.
            Controls.Add(m_lblFormats);
            Controls.Add(m_lblTotals);
        }

        /// <summary>
        /// The statistics shown; null clears the display. The working pane sets it every 50 ms, so
        /// the labels change only when their text does.
        /// </summary>
        public BatchStatistics Stats
        {
            get { return m_stats; }
            set
            {
                m_stats = value;
                string totals = "", formats = "";
                if (value != null)
                    lock (value)   // as its members do: the batch adds to its lists meanwhile
                    {
                        totals = Totals(value);
                        formats = Formats(value);
                    }
                // The labels are assigned after the lock is released, so the batch is not held up
                // while they update.
                SetText(m_lblTotals, totals);
                SetText(m_lblFormats, formats);
            }
        }

        private static void SetText(Label label, string text)
        {
            if (label.Text != text)
                label.Text = text;
        }

        private static string Totals(BatchStatistics s)
        {
            // MaxValue marks a minimum before the first file is done (as BatchStatistics.CompleteBatch reads it).
            float minTime = s.MinProcessingTimePerFile == float.MaxValue ? 0 : s.MinProcessingTimePerFile;
            // The data minimum uses the same kind of marker: UInt32.MaxValue before any file is
            // done, shown as 0.
            uint minData = s.MinDataProcessedPerFile == UInt32.MaxValue ? 0 : s.MinDataProcessedPerFile;
            StringBuilder b = new StringBuilder();
            b.AppendLine(string.Format("Files: {0} total, {1} succeeded, {2} failed", s.TotalFiles, s.SuccessfulFiles, s.FailedFiles));
            // The time is rounded to one decimal place, so 12.345 s shows as 12.3 s.
            b.AppendLine(string.Format("Processing time: {0:0.0} s", s.ProcessingTimeInSeconds));
            b.AppendLine(string.Format("Time per file: {0:0.00} s min, {1:0.00} s average, {2:0.00} s max",
                minTime, s.AverageProcessingTimePerFile, s.MaxProcessingTimePerFile));
            b.AppendLine(string.Format("Data processed: {0} bytes", s.TotalDataProcessed));
            b.AppendLine(string.Format("Data per file: {0} min, {1} average, {2} max",
                minData, s.AverageDataProcessedPerFile, s.MaxDataProcessedPerFile));
            b.AppendLine(string.Format("Files with metadata: {0}, without: {1}", s.FilesWithMetadata, s.FilesWithoutMetadata));
            return b.ToString();
        }

        private static string Formats(BatchStatistics s)
        {
            StringBuilder b = new StringBuilder();
            b.AppendLine(string.Format("In: {0} WAV, {1} AIFF, {2} MP3, {3} OGG, {4} FLAC",
                s.NumWaveFilesIn, s.NumAiffFilesIn, s.NumMP3FilesIn, s.NumOggFilesIn, s.NumFlacFilesIn));
            b.AppendLine(string.Format("Out: {0} WAV, {1} AIFF, {2} MP3, {3} OGG, {4} FLAC",
                s.NumWaveFilesOut, s.NumAiffFilesOut, s.NumMP3FilesOut, s.NumOggFilesOut, s.NumFlacFilesOut));
            b.Append("Bit depths:");
            // The value lists and count lists are parallel, so entry i of BitDepths pairs with
            // entry i of NumFilesPerBitDepth. For example, [16, 24] with [10, 3] prints " 16-bit
            // ×10 24-bit ×3". The lock in Stats keeps the pairs in step while they are read.
            for (int i = 0; i < s.BitDepths.Count; i++)
                b.AppendFormat(" {0}-bit ×{1}", s.BitDepths[i], s.NumFilesPerBitDepth[i]);
            b.AppendLine();
            b.Append("Channels:");
            for (int i = 0; i < s.NumChannels.Count; i++)
                b.AppendFormat(" {0} ×{1}", s.NumChannels[i], s.NumFilesPerChannelsNumber[i]);
            b.AppendLine();
            b.Append("Sample rates:");
            for (int i = 0; i < s.SampleRates.Count; i++)
                b.AppendFormat(" {0} Hz ×{1}", s.SampleRates[i], s.NumFilesPerSampleRate[i]);
            b.AppendLine();
            return b.ToString();
        }
    }
}
