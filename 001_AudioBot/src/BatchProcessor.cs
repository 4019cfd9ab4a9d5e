/*
 * Runs a batch's final export and spotting steps and keeps the thread-shared queue of files the
 * batch works through. The two BatchFinalAction subclasses each take a BatchFinalActionParameters
 * bag. The exports subclass walks the project's export switches and hands the file list to the
 * static AudioExporter or to a plug-in exporter with a matching name. The spot subclass does the
 * same with the static WaveSpotter. Both turn each task's percentage into one overall 0–100 figure
 * and forward task text to the log delegate, checking the cancellation source from inside the
 * callbacks. BatchItem holds one file's paths, format choice and status and saves itself as an XML
 * element, while BatchItemQueue locks on itself to hand NotStarted items to workers, park idle
 * workers' wait handles until AddItem or Close sets them, and reconcile its list with a project on
 * Resume.
 */
#region Using directives
using System;
using System.Collections.Generic;
using cylerelAudioExporter;
using cylerel;
using AudioBot;
using System.IO;
using AudioBotPlugIns;
using Logging;
using System.Threading;
using System.Xml;
using cylerel.WaveSpotting;

#endregion

namespace AudioBot
{
    // ///////////////////////////////////////////////////////////////////////////////////////////
    class BatchFinalActionParameters
    {
        /// <summary>
        /// Supplies the export and spot switch dictionaries and the per-format option objects that
        /// the final actions read.
        /// </summary>
        public Project Project { get; set; }
        /// <summary>
        /// When true, exporters and spotters receive a one-element array holding BigFilePath, and
        /// FilePaths is not read.
        /// </summary>
        public bool UseBigFilePath { get; set; }
        public string BigFilePath { get; set; }
        public string[] FilePaths { get; set; }
        public List<IExporterPlugIn> Exporters { get; set; }
        public BatchStatistics BatchStatistics { get; set; }
        /// <summary>
        /// Called with a BatchLogEventArgs for each error and each task line; it is invoked without
        /// a null check, so it must be set before PerformFinalAction runs.
        /// </summary>
        public Log LogDelegate { get; set; }
        /// <summary>
        /// Only IsCancellationRequested is read, and it is passed back through every progress and
        /// task callback so a running export or spot can see the request.
        /// </summary>
        public System.Threading.CancellationTokenSource CancellationToken { get; set; }
    }
    // ///////////////////////////////////////////////////////////////////////////////////////////
    abstract class BatchFinalAction
    {
        /// <summary>
        /// State shared by one PerformFinalAction call and the event handlers it subscribes; both
        /// subclasses reset it at the start of each call.
        /// </summary>
        protected bool m_isInProgress = false;
        /// <summary>
        /// Overall percentage for the whole action, 0–100, exposed through Progress; it is only
        /// ever raised during a call, then forced to 100 at the end.
        /// </summary>
        protected int m_progress = 0;
        /// <summary>
        /// Number of enabled switches, used as the divisor that splits 100 into equal slices, one
        /// per task.
        /// </summary>
        protected int m_numTasks = 0;
        /// <summary>
        /// Start of the current task's slice, kept as a float so fractional slices add up
        /// correctly; with 3 tasks each slice is 33.33, which an int would truncate to 33 each time
        /// and total 99.
        /// </summary>
        protected float m_nextstartProgressAsFloat = 0.0f;
        /// <summary>
        /// Prefix put in front of task lines during a built-in or plug-in export, for example
        /// "Exporting PDF: &lt;task&gt;"; it stays empty for the report and for every spot step.
        /// </summary>
        protected string m_Description = "";
        protected List<string> m_accumulatedText = new List<string>();
        /// <summary>
        /// Kept so the static-event handlers, which only receive sender and event args, can reach
        /// the statistics, log delegate and cancellation source of the current call.
        /// </summary>
        protected BatchFinalActionParameters m_parameters;
        /// <summary>
        /// Runs the whole action synchronously on the calling thread; both subclasses return true
        /// even when a step threw, because each failure is only logged.
        /// </summary>
        public abstract bool PerformFinalAction(BatchFinalActionParameters parameters);

        public BatchFinalAction()
        {
            // Starts every instance from the same zeroed state that ResetProgress gives.
            ResetProgress();
        }

        public int Progress { get { return m_progress; } }
        public bool IsInProgress { get { return m_isInProgress; } }
        /// <summary>
        /// Returns the live list rather than a copy; ResetProgress assigns a new list instead of
        /// clearing this one, so a caller holding the old reference keeps the old lines.
        /// </summary>
        public List<string> ActionText { get { return m_accumulatedText; } }

        public void ResetProgress()
        {
            m_Description = "";
            m_isInProgress = false;
            m_accumulatedText = new List<string>();
            m_progress = 0;
            m_numTasks = 0;
            m_nextstartProgressAsFloat = 0.0f;
        }
    }
    // ///////////////////////////////////////////////////////////////////////////////////////////
    sealed class BatchFinalActionExports : BatchFinalAction
    {
        /// <summary>
        /// Makes two passes over ExportSwitches: the first counts the enabled non-Sample entries to
        /// size the progress slices, and the second runs each one in dictionary order. Example:
        /// Report, XML and PDF enabled gives m_numTasks 3, and progress reads 33 after Report and
        /// 66 after XML; after PDF the float total may fall a hair under 100 and truncate to 99,
        /// which the final assignment corrects to 100.
        /// </summary>
        public override bool PerformFinalAction(BatchFinalActionParameters parameters)
        {
            m_parameters = parameters;
            m_isInProgress = true;
            m_Description = "";
            m_progress = 0;
            m_nextstartProgressAsFloat = 0.0f;
            m_numTasks = 0;
            bool isExportRequired = false;

            // Sample is left out of the count here, and its empty case in the second pass runs
            // nothing, so it never takes a slice of the bar.
            foreach (KeyValuePair<string, bool> pair in parameters.Project.Output.ExportSwitches)
            {
                if (pair.Key != "Sample" && pair.Value == true)
                {
                    isExportRequired = true;
                    m_numTasks++;
                }
            }

            // Created on the first plug-in export and reused for later plug-ins; the lambda reads
            // m_Description and m_nextstartProgressAsFloat when it is invoked, so it always
            // reports against whichever export is current.
            StatusUpdate statusDelegate = null;

            // With no export enabled, nothing runs and the method falls straight through to the
            // 100 percent completion.
            if (isExportRequired == true)
            {
                foreach (KeyValuePair<string, bool> pair in parameters.Project.Output.ExportSwitches)
                {
                    if (pair.Value == true)
                    {
                        // Cleared per entry so a description from the previous format never
                        // prefixes the next format's task lines.
                        m_Description = "";
                        cylerelAudioExporter.Options curCylerelExportOptions = null;
                        IExporterPlugIn curPluginExporter = null;
                        switch (pair.Key)
                        {
                            // The report goes through the batch statistics rather than an
                            // exporter; Export takes its project by ref, and a property cannot be
                            // passed by ref, so a local copy is passed instead.
                            case "Report":
                                m_accumulatedText.Add("Exporting Report...");
                                Project projTemp = parameters.Project;
                                // A failing report is logged, and the progress slice below is
                                // still added, so the bar keeps moving past it.
                                try { parameters.BatchStatistics.Export(ref projTemp); }
                                catch (Exception e) { parameters.LogDelegate(new BatchLogEventArgs("Report error: " + e.Message, Logging.LogLevel.Error)); }
                                m_nextstartProgressAsFloat += 100.0f / m_numTasks;
                                m_progress = (int)m_nextstartProgressAsFloat;
                                break;
                            // Each built-in format only picks its description and options object
                            // here; the shared block after the switch runs the export.
                            case "XML":
                                m_Description = "Exporting XML";
                                curCylerelExportOptions = parameters.Project.Output.XML;
                                break;
                            case "HTML":
                                m_Description = "Exporting HTML";
                                curCylerelExportOptions = parameters.Project.Output.HTML;
                                break;
                            case "PDF":
                                m_Description = "Exporting PDF";
                                curCylerelExportOptions = parameters.Project.Output.PDF;
                                break;
                            case "Excel":
                                m_Description = "Exporting Excel";
                                curCylerelExportOptions = parameters.Project.Output.Excel;
                                break;
                            case "FMOD":
                                m_Description = "Exporting FMOD project";
                                curCylerelExportOptions = parameters.Project.Output.FMODStudio;
                                break;
                            case "Wwise":
                                m_Description = "Exporting Wwise project";
                                curCylerelExportOptions = parameters.Project.Output.Wwise;
                                break;
                            case "ADX2":
                                m_Description = "Exporting ADX2 project";
                                curCylerelExportOptions = parameters.Project.Output.ADX2;
                                break;
                            case "Sample":
                                break;
                            // Any other key is compared with each plug-in's Name by exact,
                            // case-sensitive string equality; with no match both locals stay null,
                            // so the entry runs nothing and adds no progress slice.
                            default:
                                foreach (IExporterPlugIn exporter in parameters.Exporters)
                                {
                                    if (exporter.Name == pair.Key)
                                    {
                                        curPluginExporter = exporter;
                                        break;
                                    }
                                }
                                break;
                        }
                        if (curPluginExporter != null)
                        {
                            m_Description = "Exporting " + curPluginExporter.Name;
                        }

                        // Built-in path: the handlers are attached to the static AudioExporter
                        // events for this one Export call and detached in finally, so a throwing
                        // export does not leave this instance subscribed while the next format
                        // runs.
                        if (curCylerelExportOptions != null)
                        {
                            try
                            {
                                AudioExporter.ExportFinished += new AudioExporter.ExportFinishedEventHandler(AudioExporter_ExportFinished);
                                AudioExporter.NewCompletionPercentage += new AudioExporter.NewCompletionPercentageEventHandler(AudioExporter_NewCompletionPercentage);
                                AudioExporter.NewPerformedTask += new AudioExporter.NewPerformedTaskEventHandler(AudioExporter_NewPerformedTask);

                                if (parameters.UseBigFilePath)
                                {

                                    AudioExporter.Export(new string[] { parameters.BigFilePath }, curCylerelExportOptions);
                                }
                                else
                                {
                                    // The same file array goes to every format in turn.
                                    AudioExporter.Export(parameters.FilePaths, curCylerelExportOptions);
                                }
                            }
                            catch (Exception e)
                            { parameters.LogDelegate(new BatchLogEventArgs("AudioExporter error: " + e.Message, Logging.LogLevel.Error)); }
                            finally
                            {
                                // Removing a newly built delegate detaches the one added above,
                                // because delegates compare equal when they have the same target
                                // and method.
                                AudioExporter.NewPerformedTask -= new AudioExporter.NewPerformedTaskEventHandler(AudioExporter_NewPerformedTask);
                                AudioExporter.NewCompletionPercentage -= new AudioExporter.NewCompletionPercentageEventHandler(AudioExporter_NewCompletionPercentage);
                                AudioExporter.ExportFinished -= new AudioExporter.ExportFinishedEventHandler(AudioExporter_ExportFinished);
                            }

                            // The slice is added whether the export succeeded or threw, so each
                            // enabled task moves the bar exactly once.
                            m_nextstartProgressAsFloat += 100.0f / m_numTasks;
                            m_progress = (int)m_nextstartProgressAsFloat;
                        }
                        else if (curPluginExporter != null)
                        {
                            try
                            {
                                // Plug-ins take a List of paths, so the chosen paths are copied
                                // into a new list for each plug-in call.
                                List<string> filePaths = null;
                                if (parameters.UseBigFilePath)
                                {
                                    filePaths = new List<string>(new string[] { parameters.BigFilePath });
                                }
                                else
                                {
                                    filePaths = new List<string>(parameters.FilePaths);
                                }
                                if (statusDelegate == null)
                                {
                                    // ///////////////////////////////////////////////////////////////////////////////////////////
                                    statusDelegate = (string task, float percent) =>
                                    {
                                        // Clamps to 0–100 first. Example with 4 tasks, while the
                                        // second task runs: slice start 25, percent 50, so 25 +
                                        // 50/4 = 37.5 and m_progress becomes 37.
                                        percent = Math.Min(100, Math.Max(0, percent));
                                        float startProgress = m_nextstartProgressAsFloat + percent / m_numTasks;
                                        // Progress is only raised, never lowered, so a plug-in
                                        // that reports a smaller percentage after a larger one
                                        // cannot move the bar backwards.
                                        if (m_progress < startProgress)
                                        {
                                            m_progress = (int)startProgress;
                                        }

                                        parameters.BatchStatistics.UpdateProcessingTime();

                                        string descAndTask = "";
                                        // A null or empty task adds no line; a task with no
                                        // description is logged without a prefix.
                                        if (m_Description != "" && task != null && task != "")
                                        {
                                            descAndTask = m_Description + ": " + task;
                                        }
                                        else if (task != null && task != "")
                                        {
                                            descAndTask = task;
                                        }
                                        if (descAndTask != "")
                                        {
                                            m_accumulatedText.Add(descAndTask);
                                            parameters.LogDelegate(new BatchLogEventArgs(descAndTask, Logging.LogLevel.Information));
                                        }
                                        return !parameters.CancellationToken.IsCancellationRequested;
                                    };
                                    // ///////////////////////////////////////////////////////////////////////////////////////////
                                }
                                // The call blocks until the plug-in returns; the cancellation
                                // result of the delegate is the only way this code passes a stop
                                // request to it.
                                curPluginExporter.Export(filePaths, statusDelegate);
                            }
                            catch (Exception e)
                            { parameters.LogDelegate(new BatchLogEventArgs("Custom Exporter \"" + curPluginExporter.Name + "\" error: " + e.Message, Logging.LogLevel.Error)); }

                            m_nextstartProgressAsFloat += 100.0f / m_numTasks;
                            m_progress = (int)m_nextstartProgressAsFloat;
                        }
                    }
                }
            }
            // Forced to 100 even when no task ran or when the float slices summed just below 100.
            m_progress = 100;
            m_nextstartProgressAsFloat = 100.0f;
            m_isInProgress = false;
            return true;
        }

        #region AudioExporter Events Dispatcher
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void AudioExporter_ExportFinished(object sender, EventArgs e)
        {
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void AudioExporter_NewCompletionPercentage(object sender, cylerelAudioExporter.NewCompletionPercentageEventArgs e)
        {
            // Same slice mapping as the plug-in lambda. Example with 2 tasks during the second
            // one: start 50, percent 80, giving 50 + 40 = 90.
            float percent = Math.Min(100, Math.Max(0, e.Percentage));
            float startProgress = m_nextstartProgressAsFloat + percent / m_numTasks;
            if (m_progress < startProgress)
            {
                m_progress = (int)startProgress;
            }

            // Refreshes the batch statistics' processing time on every progress report.
            m_parameters.BatchStatistics.UpdateProcessingTime();

            // Hands the cancellation state back to the exporter through the event args on every
            // progress report.
            e.Cancel = m_parameters.CancellationToken.IsCancellationRequested;
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void AudioExporter_NewPerformedTask(object sender, cylerelAudioExporter.NewPerformedTaskEventArgs e)
        {
            // Builds the same "description: task" line as the plug-in path; an empty task string
            // produces no line.
            string descAndTask = "";
            if (m_Description != "" && e.Task != "")
            {
                descAndTask = m_Description + ": " + e.Task;
            }
            else if (e.Task != "")
            {
                descAndTask = e.Task;
            }
            if (descAndTask != "")
            {
                m_accumulatedText.Add(descAndTask);
                // Each line goes both to ActionText and to the log delegate at Information level.
                m_parameters.LogDelegate(new BatchLogEventArgs(descAndTask, Logging.LogLevel.Information));
            }

            // Task events carry the cancellation state back to the exporter as well, so a stop
            // request is seen whether the exporter is reporting progress or tasks.
            e.Cancel = m_parameters.CancellationToken.IsCancellationRequested;
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////////////
        #endregion // AudioExporter Events Dispatcher
    }
    // ///////////////////////////////////////////////////////////////////////////////////////////
    sealed class BatchFinalActionSpot : BatchFinalAction
    {
        /// <summary>
        /// Mirrors the export action, using SpotSwitches and the static WaveSpotter and with no
        /// plug-in branch. Every enabled switch counts toward m_numTasks; an enabled key with no
        /// case below runs nothing and adds no slice, and the final assignment to 100 covers it.
        /// </summary>
        public override bool PerformFinalAction(BatchFinalActionParameters parameters)
        {
            m_parameters = parameters;
            m_isInProgress = true;
            m_Description = "";
            m_progress = 0;
            m_nextstartProgressAsFloat = 0.0f;
            m_numTasks = 0;
            bool isSpottingRequired = false;

            foreach (KeyValuePair<string, bool> pair in parameters.Project.Output.SpotSwitches)
            {
                if (pair.Value == true)
                {
                    isSpottingRequired = true;
                    m_numTasks++;
                }
            }
            if (isSpottingRequired == true)
            {
                foreach (KeyValuePair<string, bool> pair in parameters.Project.Output.SpotSwitches)
                {
                    if (pair.Value == true)
                    {
                        // Nothing in this method sets m_Description to anything but empty, so
                        // spotter task lines are logged without a prefix.
                        m_Description = "";
                        cylerel.WaveSpotting.Options curWaveSpotterOptions = null;
                        switch (pair.Key)
                        {
                            case "Cubase":
                                // The "Spotting to ..." line goes only to ActionText, not to the
                                // log delegate.
                                m_accumulatedText.Add("Spotting to Cubase...");
                                curWaveSpotterOptions = parameters.Project.Output.CubaseOptions;
                                break;
                            case "Nuendo":
                                m_accumulatedText.Add("Spotting to Nuendo...");
                                curWaveSpotterOptions = parameters.Project.Output.NuendoOptions;
                                break;
                            case "ProTools":
                                m_accumulatedText.Add("Spotting to ProTools...");
                                curWaveSpotterOptions = parameters.Project.Output.ProToolsOptions;
                                break;
                            case "Reaper":
                                m_accumulatedText.Add("Spotting to Reaper...");
                                curWaveSpotterOptions = parameters.Project.Output.ReaperOptions;
                                break;
                        }
                        if (curWaveSpotterOptions != null)
                        {
                            try
                            {
                                // Same attach-for-one-call, detach-in-finally pattern as the
                                // exporter, so a spot that throws does not leave these handlers on
                                // the static events.
                                WaveSpotter.SpotFinished += new WaveSpotter.SpotFinishedEventHandler(WaveSpotter_ExportFinished);
                                WaveSpotter.NewCompletionPercentage += new WaveSpotter.NewCompletionPercentageEventHandler(WaveSpotter_NewCompletionPercentage);
                                WaveSpotter.NewPerformedTask += new WaveSpotter.NewPerformedTaskEventHandler(WaveSpotter_NewPerformedTask);

                                if (parameters.UseBigFilePath)
                                {

                                    WaveSpotter.Spot(new string[] { parameters.BigFilePath }, curWaveSpotterOptions);
                                }
                                else
                                {
                                    // The same file array goes to each spotting target in turn.
                                    WaveSpotter.Spot(parameters.FilePaths, curWaveSpotterOptions);
                                }
                            }
                            catch (Exception e)
                            { parameters.LogDelegate(new BatchLogEventArgs("WaveSpotter error: " + e.Message, Logging.LogLevel.Error)); }
                            finally
                            {
                                WaveSpotter.NewPerformedTask -= new WaveSpotter.NewPerformedTaskEventHandler(WaveSpotter_NewPerformedTask);
                                WaveSpotter.NewCompletionPercentage -= new WaveSpotter.NewCompletionPercentageEventHandler(WaveSpotter_NewCompletionPercentage);
                                WaveSpotter.SpotFinished -= new WaveSpotter.SpotFinishedEventHandler(WaveSpotter_ExportFinished);
                            }

                            // The slice is added after success or failure alike, so each matched
                            // target moves the bar once.
                            m_nextstartProgressAsFloat += 100.0f / m_numTasks;
                            m_progress = (int)m_nextstartProgressAsFloat;
                        }
                    }
                }
            }
            // Forced to 100 even when slices fell short through rounding or unmatched keys.
            m_progress = 100;
            m_nextstartProgressAsFloat = 100.0f;
            m_isInProgress = false;
            return true;
        }
        #region WaveSpotter Events Dispatcher
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void WaveSpotter_ExportFinished(object sender, EventArgs e)
        {
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void WaveSpotter_NewCompletionPercentage(object sender, cylerel.WaveSpotting.NewCompletionPercentageEventArgs e)
        {
            // Same slice mapping as the export action; with 4 targets during the third, start 50,
            // percent 100, giving 75.
            float percent = Math.Min(100, Math.Max(0, e.Percentage));
            float startProgress = m_nextstartProgressAsFloat + percent / m_numTasks;
            if (m_progress < startProgress)
            {
                m_progress = (int)startProgress;
            }

            m_parameters.BatchStatistics.UpdateProcessingTime();

            // Sends the cancellation state back to the spotter through the event args.
            e.Cancel = m_parameters.CancellationToken.IsCancellationRequested;
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void WaveSpotter_NewPerformedTask(object sender, cylerel.WaveSpotting.NewPerformedTaskEventArgs e)
        {
            // With m_Description always empty here, the line is just the spotter's task text;
            // empty text produces no line.
            string descAndTask = "";
            if (m_Description != "" && e.Task != "")
            {
                descAndTask = m_Description + ": " + e.Task;
            }
            else if (e.Task != "")
            {
                descAndTask = e.Task;
            }
            if (descAndTask != "")
            {
                m_accumulatedText.Add(descAndTask);
                m_parameters.LogDelegate(new BatchLogEventArgs(descAndTask, Logging.LogLevel.Information));
            }

            e.Cancel = m_parameters.CancellationToken.IsCancellationRequested;
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////////////
        #endregion // WaveSpotter Events Dispatcher
    }
    // ///////////////////////////////////////////////////////////////////////////////////////////
    public class BatchItem
    {
        /// <summary>
        /// One file's entry in the batch: where it is read from, where the result is written, which
        /// of the two paths exporters receive, and how far processing has got.
        /// </summary>
        public enum ExportFilePath { Input, Output };
        /// <summary>
        /// Only Succeeded survives a save and reload; every other status is written as Incomplete
        /// and read back as NotStarted.
        /// </summary>
        public enum Status { NotStarted, InProgress, Succeeded, Failed, Cancelled, Paused };

        public string FilePathIn = "";
        public string FilePathOut = "";
        /// <summary>
        /// Output by default, so exporters receive the processed file unless an item is set to
        /// Input.
        /// </summary>
        public ExportFilePath FilePathToUseForExport = ExportFilePath.Output;

        public SingleFileOptions.OutputFormatMode OutputFormatMode;
        /// <summary>
        /// Written and read only together with OutputFormatMode.
        /// </summary>
        public int OverridenOutputFormat;

        /// <summary>
        /// Percentage for this item, averaged over all items by GetTotalProgress; Read sets it to 0
        /// or 100.
        /// </summary>
        public uint Progress;
        public string CurOperationDescriptor = "";
        public Status ItemStatus;

        /// <summary>
        /// Random 32-digit hex id (format "N" has no hyphens), fixed for the object's lifetime. The
        /// copy constructor does not copy it, because field initializers also run there, so a copy
        /// gets its own id and a different UniqueFilePathOut.
        /// </summary>
        private readonly string m_tempFileId = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Leaves every path empty, Status NotStarted and Progress 0 until the caller fills them
        /// in.
        /// </summary>
        public BatchItem() { }

        // ///////////////////////////////////////////////////////////////////////////////////////////
        public BatchItem(BatchItem other)
        {
            // Copies every public field, which is how DuplicateQueue produces snapshots the
            // workers cannot change.
            this.FilePathIn = other.FilePathIn;
            this.FilePathOut = other.FilePathOut;
            this.FilePathToUseForExport = other.FilePathToUseForExport;
            this.OutputFormatMode = other.OutputFormatMode;
            this.OverridenOutputFormat = other.OverridenOutputFormat;
            this.Progress = other.Progress;
            this.CurOperationDescriptor = other.CurOperationDescriptor;
            this.ItemStatus = other.ItemStatus;
        }

        // ///////////////////////////////////////////////////////////////////////////////////////////
        public string UniqueFilePathOut
        {
            // Example: with input and output both "C:\in\a.wav", or differing only in letter case,
            // the result is the local application data folder, then a subfolder per
            // Program.ApplicationName, then "<id>_a.wav". The folder is not created here, and any
            // other item returns FilePathOut unchanged.
            get
            {
                // When an item is written back over its input, the output is redirected into the
                // per-user application data folder so processing never reads and writes the same
                // file; the item's own id before the file name keeps same-named inputs from
                // different folders apart.
                if (FilePathIn.Equals(FilePathOut, StringComparison.InvariantCultureIgnoreCase))
                {
                    string filePath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    filePath = Path.Combine(filePath, "Cylerel", Program.ApplicationName) + Path.DirectorySeparatorChar;
                    filePath += m_tempFileId + "_" + Path.GetFileName(FilePathOut);
                    return filePath;
                }
                else
                {
                    return FilePathOut;
                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool Read(System.Xml.XmlNode node)
        {
            // FileIn, FileOut, FilePathToUseForExport and Status are required: a missing one gives
            // a null attribute whose Value access throws, and Enum.Parse throws on a name it does
            // not know. The method returns true whenever it does not throw.
            FilePathIn = node.Attributes["FileIn"].Value;
            FilePathOut = node.Attributes["FileOut"].Value;
            FilePathToUseForExport = (ExportFilePath)Enum.Parse(typeof(ExportFilePath), node.Attributes["FilePathToUseForExport"].Value);
            // The output format is absent from older files; those items preserve the format.
            if (node.Attributes["OutputFormatMode"] != null)
            {
                OutputFormatMode = (SingleFileOptions.OutputFormatMode)Enum.Parse(typeof(SingleFileOptions.OutputFormatMode), node.Attributes["OutputFormatMode"].Value);
                // Read only when OutputFormatMode is present, so the two attributes must appear
                // together.
                OverridenOutputFormat = Convert.ToInt32(node.Attributes["OverridenOutputFormat"].Value);
            }

            // Anything but "Complete" requeues the item with zero progress, so a reload runs every
            // unfinished item again.
            string newStatus = node.Attributes["Status"].Value;
            if (newStatus == "Complete")
            {
                ItemStatus = Status.Succeeded;
                CurOperationDescriptor = "Completed";
                Progress = 100;
            }
            else
            {
                ItemStatus = Status.NotStarted;
                CurOperationDescriptor = "Queued";
                Progress = 0;
            }

            return true;
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool Write(ref System.Xml.XmlTextWriter writer)
        {
            // Writes the same attributes Read expects, always including the two format attributes,
            // so a file saved here passes the format check in Read.
            writer.WriteStartElement("BatchItem");
            writer.WriteAttributeString("FileIn", FilePathIn);
            writer.WriteAttributeString("FileOut", FilePathOut);
            writer.WriteAttributeString("FilePathToUseForExport", FilePathToUseForExport.ToString());
            writer.WriteAttributeString("OutputFormatMode", OutputFormatMode.ToString());
            writer.WriteAttributeString("OverridenOutputFormat", OverridenOutputFormat.ToString());
            // Failed, Cancelled, Paused and InProgress all become Incomplete.
            if (ItemStatus == Status.Succeeded)
            {
                writer.WriteAttributeString("Status", "Complete");
            }
            else
            {
                writer.WriteAttributeString("Status", "Incomplete");
            }
            writer.WriteEndElement();
            return true;
        }
    }
    // ///////////////////////////////////////////////////////////////////////////////////////////
    public class BatchItemQueue
    {
        #region Private member variables ///////////////////////////////////////////////////////////
        /// <summary>
        /// The queue locks on itself around the list and the idle handles. BatchItems, Open and
        /// Statistics do not take the lock, and BatchItems returns a read-only wrapper over this
        /// live list rather than a copy.
        /// </summary>
        private List<BatchItem> m_batchItems = new List<BatchItem>();
        /// <summary>
        /// Wait handles of workers that found no work; AddItem sets the oldest one, and Close sets
        /// all of them and empties the list.
        /// </summary>
        private List<EventWaitHandle> m_idleTasks = new List<EventWaitHandle>();
        private BatchStatistics m_statistics = new BatchStatistics();
        #endregion // Private member variables

        #region Constructor ////////////////////////////////////////////////////////////////////////
        public BatchItemQueue()
        {
            // A closed queue drops AddItem calls, and GetNextItem will not park workers; Resume
            // reopens it.
            Open = false;
        }
        #endregion // constructor

        #region Public properties //////////////////////////////////////////////////////////////////

        // ///////////////////////////////////////////////////////////////////////////////////////////
        public System.Collections.ObjectModel.ReadOnlyCollection<BatchItem> BatchItems { get { return m_batchItems.AsReadOnly(); } }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool Open { get; set; }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool HasItemsPending
        {
            // True when at least one item is NotStarted; InProgress and Paused items do not count.
            get
            {
                bool exitMonitor = false;
                bool result = false;
                try
                {
                    // The Enter overload with a ref flag sets exitMonitor only once the lock is
                    // really held, so finally calls Exit only for a lock that was taken; every
                    // locked member below uses the same pattern.
                    System.Threading.Monitor.Enter(this, ref exitMonitor);

                    result = m_batchItems.Find(item => { return item.ItemStatus == BatchItem.Status.NotStarted; }) != null;
                }
                finally
                {
                    if (exitMonitor)
                    {
                        System.Threading.Monitor.Exit(this);

                    }
                }
                return result;
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public int NumIdleTasks
        {
            get
            {
                bool exitMonitor = false;
                int result = 0;
                try
                {
                    System.Threading.Monitor.Enter(this, ref exitMonitor);

                    // Counts workers now parked on a wait handle, which is the number AddItem can
                    // still wake.
                    result = m_idleTasks.Count;

                }
                finally
                {
                    if (exitMonitor)
                    {
                        System.Threading.Monitor.Exit(this);

                    }
                }
                return result;
            }
        }

        // ///////////////////////////////////////////////////////////////////////////////////////////
        public BatchStatistics Statistics { get { return m_statistics; } }
        #endregion // Public properties

        #region Public methods /////////////////////////////////////////////////////////////////////
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public int GetTotalProgress()
        {
            // Averages item progress with integer division. Example: items at 100, 50 and 0 give
            // 150/3 = 50, and items at 100, 0 and 0 give 33; an empty list gives 0.
            int result;
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                result = 0;
                if (m_batchItems != null)
                {
                    foreach (BatchItem item in m_batchItems)
                    {
                        result += (int)item.Progress;
                    }
                    if (m_batchItems.Count > 0)
                    {
                        result /= m_batchItems.Count;
                    }
                }

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
            return result;
        }

        // ///////////////////////////////////////////////////////////////////////////////////////////
        public BatchItem GetNextItem(bool waitForNewBatchItems, EventWaitHandle waitHandle)
        {
            // Claims the first NotStarted item by marking it InProgress while holding the lock, so
            // two workers never receive the same item.
            BatchItem result = null;
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                result = m_batchItems.Find(item => { return item.ItemStatus == BatchItem.Status.NotStarted; });
                if (result != null)
                {
                    result.ItemStatus = BatchItem.Status.InProgress;
                }
                else if (waitForNewBatchItems == true && Open == true)
                {
                    // With no item and a wait requested on an open queue, the caller's handle is
                    // registered as idle and null is returned; a closed queue or no wait request
                    // also returns null but registers nothing.
                    m_idleTasks.Add(waitHandle);
                    // The handle is reset while the lock is still held, so a Set from AddItem or
                    // Close, which must take the same lock, always comes after the reset and
                    // cannot be wiped out by it.
                    waitHandle.Reset();
                }

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
            return result;
        }

        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void AddItem(BatchItem batchItem, bool taskStartRequired)
        {
            // Adds a new item or requeues the existing one, and optionally wakes one parked
            // worker.
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                // A closed queue silently ignores the item, and no worker is woken.
                if (Open == false)
                {
                    return;
                }
                // Matching here uses case-sensitive string equality on FilePathIn, while
                // RemoveFile and Resume ignore case.
                BatchItem item = m_batchItems.Find(candidate => { return candidate.FilePathIn == batchItem.FilePathIn; });
                if (item == null)
                {
                    m_batchItems.Add(batchItem);
                }
                else
                {
                    // On a match the stored item is reset to NotStarted at 0 percent, and the
                    // passed-in object is discarded, so its paths and format settings are not
                    // copied in.
                    item.ItemStatus = BatchItem.Status.NotStarted;
                    item.Progress = 0;
                    try
                    {
                        // Deletes a previous output only when it is a separate file from the
                        // input, so an item that overwrites its input never loses its source; a
                        // failed delete is ignored.
                        if (!batchItem.FilePathIn.Equals(batchItem.FilePathOut, StringComparison.InvariantCultureIgnoreCase) && System.IO.File.Exists(batchItem.FilePathOut))
                        {
                            System.IO.File.Delete(batchItem.FilePathOut);
                        }
                    }
                    catch (System.Exception) { /* who cares */  }
                }
                // if a thread is sleeping because there is no work and has been marked as idle, 
                // revive one to work on the new item
                if (taskStartRequired == true && m_idleTasks.Count > 0)
                {
                    // Wakes the handle that was parked first; its worker can then claim an item
                    // through GetNextItem.
                    EventWaitHandle nextHandle = m_idleTasks[0];
                    m_idleTasks.RemoveAt(0);
                    nextHandle.Set();
                }

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void RemoveFile(string filePath)
        {
            // A null or empty path is ignored without taking the lock.
            if (filePath == null || filePath == "")
            {
                return;
            }

            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);


                bool found = false;

                int i = 0;
                for (i = 0; i < m_batchItems.Count; i++)
                {
                    // Removes only the first item whose input path matches, ignoring case.
                    if (m_batchItems[i].FilePathIn.Equals(filePath, StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        found = true;
                        break;
                    }
                }
                if (found == true)
                {
                    m_batchItems.RemoveAt(i);
                }

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }

        // ///////////////////////////////////////////////////////////////////////////////////////////
        public List<BatchItem> DuplicateQueue()
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);
                {
                    // Each copy goes through the copy constructor, so callers can read the
                    // snapshot while workers go on changing the real items.
                    List<BatchItem> newList = new List<BatchItem>();
                    BatchItem item;
                    foreach (BatchItem other in m_batchItems)
                    {
                        item = new BatchItem(other);
                        newList.Add(item);
                    }
                    // The list is built under the lock, and finally releases the lock after this
                    // return value is ready.
                    return newList;

                }
            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void Resume(Project project)
        {
            bool exitMonitor = false;
            try
            {
                // Reopens the queue and brings its items in line with project.InputFiles, matching
                // paths without regard to letter case.
                System.Threading.Monitor.Enter(this, ref exitMonitor);


                Open = true;
                List<string> paths = new List<string>(project.InputFiles);
                paths.AddRange(project.Input.FileWatchers);
                // The root directory is taken from both input files and file watchers, and is used
                // below to build output paths for newly added inputs.
                string rootDirectory = PathUtils.DetermineRootDirectory(paths);
                // delete any BatchItems that do not correspond to members of project.InputFiles
                for (int i = m_batchItems.Count - 1; i >= 0; i--)
                {
                    bool foundMatch = false;
                    foreach (string path in project.InputFiles)
                    {
                        if (path.Equals(m_batchItems[i].FilePathIn, StringComparison.InvariantCultureIgnoreCase) == true)
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    if (foundMatch == false)
                    {
                        m_batchItems.RemoveAt(i);
                    }
                }

                // add new BatchItems for members of project.InputFiles that do not currently have any corresponding BatchItems
                foreach (string path in project.InputFiles)
                {
                    bool foundMatch = false;
                    foreach (BatchItem item in m_batchItems)
                    {
                        if (path.Equals(item.FilePathIn, StringComparison.InvariantCultureIgnoreCase) == true)
                        {
                            foundMatch = true;
                            break;
                        }
                    }
                    if (foundMatch == false)
                    {
                        BatchItem batchItem = new BatchItem();
                        batchItem.ItemStatus = BatchItem.Status.NotStarted;
                        batchItem.FilePathIn = path;
                        // New inputs get their output path and format as a fresh batch gives them.
                        batchItem.FilePathOut = project.GenerateOutputFilePathUsingInputFilePath(path, rootDirectory, out _);
                        batchItem.OutputFormatMode = project.Output.SingleFile.FormatMode;
                        batchItem.OverridenOutputFormat = project.Output.SingleFile.OverridenFormat;
                        m_batchItems.Add(batchItem);
                    }
                }

                // requeue all items except those that have already succeeded or failed
                foreach (BatchItem item in m_batchItems)
                {
                    // Failed items are left alone as well, so resuming does not retry them;
                    // InProgress, Cancelled and Paused items are requeued at 0 percent.
                    if (item.ItemStatus != BatchItem.Status.Succeeded && item.ItemStatus != BatchItem.Status.Failed)
                    {
                        item.ItemStatus = BatchItem.Status.NotStarted;
                        item.CurOperationDescriptor = "Queued";
                        item.Progress = 0;
                    }
                }

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void Clear()
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);
                {
                    // Only the items are removed; Open and any parked handles are left unchanged.
                    m_batchItems.Clear();

                }
            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void Close()
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);


                // Open is set false before the handles are set, so a woken worker that calls
                // GetNextItem again finds the queue closed and is not parked a second time.
                Open = false;
                foreach (EventWaitHandle handle in m_idleTasks)
                {
                    handle.Set();
                }
                // Emptied after waking, so NumIdleTasks reads 0 and a later AddItem has nothing to
                // set.
                m_idleTasks.Clear();

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool Read(XmlNode node)
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                // Cleared first, so if the document is rejected the queue is left empty rather
                // than holding half-loaded items.
                m_batchItems.Clear();


                // The "//" query searches the whole document that node belongs to, not just below
                // node, and exactly one BatchItems element is required; zero or several throw a
                // plain Exception.
                XmlNodeList batchItemRootNodes = node.SelectNodes(@"//BatchItems");
                if (batchItemRootNodes.Count != 1)
                {
                    throw (new Exception());
                }
                XmlNode batchItemRootNode = batchItemRootNodes[0];
                XmlNodeList batchItemNodes = batchItemRootNode.SelectNodes("BatchItem");
                foreach (XmlNode curNode in batchItemNodes)
                {
                    BatchItem item = new BatchItem();
                    // BatchItem.Read returns true whenever it does not throw, so in practice every
                    // BatchItem child is added, and a malformed one throws out of this method
                    // instead.
                    if (item.Read(curNode) == true)
                    {
                        m_batchItems.Add(item);
                    }
                }

                // Statistics are read from the same node after the items.
                m_statistics.Read(node);

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
            return true;
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool Write(ref XmlTextWriter writer)
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                // Writes a single BatchItems element, which is the element Read searches for,
                // followed by the statistics.
                writer.WriteStartElement("BatchItems");
                foreach (BatchItem item in m_batchItems)
                {
                    item.Write(ref writer);
                }
                writer.WriteEndElement();

                m_statistics.Write(ref writer);
            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
            return true;
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public void MakeOutputFilesUnique()
        {
            bool exitMonitor = false;
            try
            {
                // Gives duplicate output paths a numbered suffix, keeping the first item's path.
                // Example: three items with output "D:\o\a.wav" leave the first unchanged and give
                // the later two "D:\o\a 1.wav" and "D:\o\a 2.wav".
                System.Threading.Monitor.Enter(this, ref exitMonitor);


                String curPath = "";
                for (int i = 0; i < m_batchItems.Count; i++)
                {
                    curPath = m_batchItems[i].FilePathOut;
                    // An output with no name before the extension, such as an empty path, is never
                    // renamed as a duplicate source.
                    if (Path.GetFileNameWithoutExtension(curPath) == "")
                    {
                        continue;
                    }
                    int collisionCounter = 0;
                    for (int j = i + 1; j < m_batchItems.Count; j++)
                    {
                        // The comparison ignores letter case, so "A.WAV" and "a.wav" count as a
                        // collision.
                        if (curPath.Equals(m_batchItems[j].FilePathOut, StringComparison.InvariantCultureIgnoreCase) == true)
                        {
                            BatchItem item = m_batchItems[j];
                            item.FilePathOut = Path.GetDirectoryName(curPath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(curPath) + " " + (++collisionCounter) + Path.GetExtension(curPath);
                        }
                    }
                }
            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public string[] ListInputFilePaths()
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                // Returns the input paths in queue order, including items that are not finished.
                List<String> result = new List<String>();
                for (int i = 0; i < m_batchItems.Count; i++)
                {
                    result.Add(m_batchItems[i].FilePathIn);
                }
                return result.ToArray();

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public string[] ListCompletedFilePathsForExport()
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                List<String> result = new List<String>();
                for (int i = 0; i < m_batchItems.Count; i++)
                {
                    // Items set to Output contribute their FilePathOut only once they have
                    // succeeded; items set to Input contribute FilePathIn whatever their status.
                    // Example: a succeeded Output item, a failed Output item and a queued Input
                    // item give two paths.
                    if (m_batchItems[i].ItemStatus == BatchItem.Status.Succeeded && m_batchItems[i].FilePathToUseForExport == BatchItem.ExportFilePath.Output)
                    {
                        result.Add(m_batchItems[i].FilePathOut);
                    }
                    else if (m_batchItems[i].FilePathToUseForExport == BatchItem.ExportFilePath.Input)
                    {
                        result.Add(m_batchItems[i].FilePathIn);
                    }
                }
                return result.ToArray();

            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool IsFileAnInput(string path)
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                for (int i = 0; i < m_batchItems.Count; i++)
                {
                    // Compares with stored input paths, ignoring case.
                    if (path.Equals(m_batchItems[i].FilePathIn, StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public bool IsFileAnOutput(string path)
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                for (int i = 0; i < m_batchItems.Count; i++)
                {
                    // Compares with the stored FilePathOut, not UniqueFilePathOut, so a redirected
                    // application-data path does not match.
                    if (path.Equals(m_batchItems[i].FilePathOut, StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        public string OutputPathFromInputPath(string path)
        {
            bool exitMonitor = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref exitMonitor);

                for (int i = 0; i < m_batchItems.Count; i++)
                {
                    // Returns the output of the first item whose input matches, ignoring case, or
                    // an empty string when none does.
                    if (path.Equals(m_batchItems[i].FilePathIn, StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        return m_batchItems[i].FilePathOut;
                    }
                }
                return "";
            }
            finally
            {
                if (exitMonitor)
                {
                    System.Threading.Monitor.Exit(this);

                }
            }
        }
        // ///////////////////////////////////////////////////////////////////////////////////////////
        #endregion // Public methods
    }
}
