/*
 * Collects running statistics for one audio batch run and turns them into saved state or a report.
 * A run starts with StartBatch, or ResumeBatch to continue the clock from a stored elapsed time.
 * CompleteBatchItem is called once per finished file with a BatchStatistic, and CompleteBatch with
 * the reason the run stopped. CompleteBatchItem folds each item into success and failure counts,
 * per-format tallies, minimum, maximum and average size and duration, and three pairs of parallel
 * lists that count files per sample rate, bit depth and channel count. Write and Read move that
 * state to and from a Statistics XML element. Export renders it as spreadsheet XML, HTML or PDF
 * according to the project's report options, and most public members lock on the instance so calls
 * from different threads run one at a time.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms.DataVisualization.Charting;
using cylerel.Io;
using AudioBot.Properties;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace AudioBot
{
	/// <summary>
	/// Holds all counters as plain fields guarded by lock (this); the export methods read the
	/// fields directly, so they see whatever state the last CompleteBatchItem or CompleteBatch left
	/// behind.
	/// </summary>
	public class BatchStatistics
	{
		//! Enum
		public enum StoppingReason
		{
			/// <summary>
			/// CompleteBatch stores one of these values, and every report prints it with ToString,
			/// so renaming a member changes the text shown as the reason of termination.
			/// </summary>
			Normal = 0,
			User,
			Error
		}

		// General Batch Processing Info
		private DateTime m_startTime = DateTime.MinValue;
		/// <summary>
		/// Set only by CompleteBatch and reset to MinValue by ClearImpl. Write does not save it or
		/// the start time, so after Read both print as DateTime.MinValue in a report.
		/// </summary>
		private DateTime m_stoppingTime = DateTime.MinValue;
		/// <summary>
		/// True from StartBatch or ResumeBatch until CompleteBatch. It decides whether
		/// ProcessingTimeInSeconds reads the live clock or the stored m_processingTime. ClearImpl
		/// does not touch it, so Clear and Read keep its current value.
		/// </summary>
		private bool m_batchActive = false;
		/// <summary>
		/// After any CompleteBatchItem this is never below m_filesSuccess + m_filesFailed, because
		/// that method raises it to the sum when it lags.
		/// </summary>
		private uint m_totalFiles = 0;
		private uint m_filesSuccess = 0;
		private uint m_filesFailed = 0;
		private StoppingReason m_stoppingReason = StoppingReason.Normal;
		/// <summary>
		/// Wall-clock seconds from m_startTime to the last UpdateProcessingTime, CompleteBatchItem
		/// or CompleteBatch call. It is a snapshot, not a running sum.
		/// </summary>
		private float m_processingTime = 0.0f;
		/// <summary>
		/// Sum of each item's own StopTime - StartTime. This can differ from m_processingTime,
		/// which also counts the time between items.
		/// </summary>
		private float m_accumulatedProcessingTime = 0.0f;
		private float m_maxProcessingTimePerFile = 0.0f;
		/// <summary>
		/// Starts at float.MaxValue so the first item's duration always replaces it. CompleteBatch
		/// or PrepareForReportWriting turn a value still at float.MaxValue into 0, so an empty
		/// batch reports 0.
		/// </summary>
		private float m_minProcessingTimePerFile = float.MaxValue;
		private float m_averageProcessingTimePerFile = 0.0f;
		/// <summary>
		/// Held as Int64 while the per-file size fields are UInt32, so the total can exceed 4 GiB
		/// even though each file's size fits 32 bits.
		/// </summary>
		private Int64 m_totalDataProcessed = 0;
		/// <summary>
		/// Same sentinel pattern as the minimum time: UInt32.MaxValue until the first item, and
		/// reset to 0 before reporting if no item arrived.
		/// </summary>
		private UInt32 m_minDataProcessedPerFile = UInt32.MaxValue;
		private UInt32 m_maxDataProcessedPerFile = 0;
		private UInt32 m_averageDataProcessedPerFile = 0;
		/// <summary>
		/// Input format tallies, one per supported format. UpdateBatchItemInput raises at most one
		/// of them per item when the format enum matches, and may raise none for an unrecognised
		/// extension.
		/// </summary>
		private UInt32 m_numWaveFilesIn = 0;
		private UInt32 m_numAiffFilesIn = 0;
		private UInt32 m_numMp3FilesIn = 0;
		private UInt32 m_numOggFilesIn = 0;
		private UInt32 m_numFlacFilesIn = 0;
		/// <summary>
		/// Output format tallies, filled by UpdateBatchItemOutput with the same rules as the input
		/// tallies but using the output format or filename.
		/// </summary>
		private UInt32 m_numWaveFilesOut = 0;
		private UInt32 m_numAiffFilesOut = 0;
		private UInt32 m_numMp3FilesOut = 0;
		private UInt32 m_numOggFilesOut = 0;
		private UInt32 m_numFlacFilesOut = 0;
		/// <summary>
		/// One entry per CompleteBatchItem in completion order. A path processed twice appears
		/// twice.
		/// </summary>
		private List<string> m_inputFilePaths = new List<string>();		
		/// <summary>
		/// Parallel with m_numFilesPerSampleRate: index i of one pairs with index i of the other.
		/// Entries appear in order of first occurrence, and Read and Write rely on both lists
		/// having the same length.
		/// </summary>
		private List<float> m_sampleRates = new List<float>();
		private List<UInt32> m_numFilesPerSampleRate = new List<UInt32>();
		/// <summary>
		/// Parallel with m_numFilesPerBitDepth, kept the same way as the sample rate lists.
		/// </summary>
		private List<UInt32> m_bitDepths = new List<UInt32>();
		private List<UInt32> m_numFilesPerBitDepth = new List<UInt32>();
		/// <summary>
		/// Parallel with m_numFilesPerChannelsNumber. Each entry is a distinct channel count seen
		/// in the batch.
		/// </summary>
		private List<UInt32> m_numChannels = new List<UInt32>();
		private List<UInt32> m_numFilesPerChannelsNumber = new List<UInt32>();
		/// <summary>
		/// Starts at DateTime.MaxValue so the first file's LastModified always wins the comparison.
		/// It is reset to MinValue before reporting if no file arrived.
		/// </summary>
		private DateTime m_oldestFileProcessed = DateTime.MaxValue;
		private DateTime m_mostRecentFileProcessed = DateTime.MinValue;
		/// <summary>
		/// The two metadata counters always sum to the number of items passed through
		/// UpdateBatchItemInput, because each item raises exactly one of them.
		/// </summary>
		private UInt32 m_numFilesWithMetadata = 0;
		private UInt32 m_numFilesWithoutMetadata = 0;
		
		//--------------------------------------------------------------------

		// Accessors
		//--------------------------------------------------------------------

		public uint TotalFiles 					{ get { lock (this) { return m_totalFiles; } }}
		/// <summary>
		/// Each getter takes the same instance lock as the mutators, so it never runs in the middle
		/// of CompleteBatchItem, Read or ClearImpl on another thread.
		/// </summary>
		public uint SuccessfulFiles				{ get { lock (this) { return m_filesSuccess; }}}
		public uint FailedFiles					{ get { lock (this) { return m_filesFailed; }}}
		public StoppingReason StopReason		{ get { lock (this) { return m_stoppingReason; }}}
		
		/// <summary>
		/// Returns live elapsed time while a batch is active and the stored snapshot otherwise, so
		/// progress displays keep moving between item completions.
		/// </summary>
		public float ProcessingTimeInSeconds 
		{ 
			get 
			{
			    lock (this) 
			    {
					if (m_batchActive)
					{
						// Example: StartBatch at 10:00:00 and a read at 10:00:42.5 gives 42.5 s.
						// After ResumeBatch the shifted m_startTime makes this include the earlier
						// run's seconds.
						TimeSpan diffTime = DateTime.Now - m_startTime;
						return (float)diffTime.TotalSeconds;
					}
		   			else
						return m_processingTime;  
			    }
			} 
		}
		/// <summary>
		/// Before CompleteBatch or PrepareForReportWriting, an empty batch reports float.MaxValue
		/// here rather than 0.
		/// </summary>
		public float MaxProcessingTimePerFile 	{ get { lock (this) { return m_maxProcessingTimePerFile; }}}
		public float MinProcessingTimePerFile 	{ get { lock (this) { return m_minProcessingTimePerFile; }}}
		public float AverageProcessingTimePerFile { get { lock (this) { return m_averageProcessingTimePerFile; }}}		

		/// <summary>
		/// Before CompleteBatch or PrepareForReportWriting, MinDataProcessedPerFile reports
		/// UInt32.MaxValue when no item has completed.
		/// </summary>
		public Int64 TotalDataProcessed 		{ get { lock (this) { return m_totalDataProcessed; }}}
		public UInt32 MinDataProcessedPerFile 	{ get { lock (this) { return m_minDataProcessedPerFile; }}}
		public UInt32 MaxDataProcessedPerFile 	{ get { lock (this) { return m_maxDataProcessedPerFile; }}}
		public UInt32 AverageDataProcessedPerFile { get { lock (this) { return m_averageDataProcessedPerFile; }}}		
		
		public UInt32 NumWaveFilesIn			{ get { lock (this) { return m_numWaveFilesIn; }}}
		public UInt32 NumAiffFilesIn			{ get { lock (this) { return m_numAiffFilesIn; }}}
		public UInt32 NumMP3FilesIn				{ get { lock (this) { return m_numMp3FilesIn; }}}
		public UInt32 NumOggFilesIn				{ get { lock (this) { return m_numOggFilesIn; }}}
		public UInt32 NumFlacFilesIn			{ get { lock (this) { return m_numFlacFilesIn; }}}
		public UInt32 NumWaveFilesOut			{ get { lock (this) { return m_numWaveFilesOut; }}}
		public UInt32 NumAiffFilesOut			{ get { lock (this) { return m_numAiffFilesOut; }}}
		public UInt32 NumMP3FilesOut			{ get { lock (this) { return m_numMp3FilesOut; }}}
		public UInt32 NumOggFilesOut			{ get { lock (this) { return m_numOggFilesOut; }}}
		public UInt32 NumFlacFilesOut			{ get { lock (this) { return m_numFlacFilesOut; }}}

		/// <summary>
		/// AsReadOnly wraps the live list rather than copying it, so the returned view reflects
		/// later CompleteBatchItem, Clear or Read calls. Pair it with NumFilesPerBitDepth by index.
		/// </summary>
		public ReadOnlyCollection<UInt32> BitDepths 		{ get { lock (this) { return m_bitDepths.AsReadOnly(); }}}
		public ReadOnlyCollection<UInt32> NumFilesPerBitDepth { get { lock (this) { return m_numFilesPerBitDepth.AsReadOnly(); }}}
		
		public ReadOnlyCollection<UInt32> NumChannels 		{ get { lock (this) { return m_numChannels.AsReadOnly(); }}}
		public ReadOnlyCollection<UInt32> NumFilesPerChannelsNumber { get { lock (this) { return m_numFilesPerChannelsNumber.AsReadOnly(); }}}
		
		/// <summary>
		/// Sample rates are floats and are matched by exact equality in UpdateBatchItemInput, so
		/// two rates that differ only in a fraction get separate entries.
		/// </summary>
		public ReadOnlyCollection<float> SampleRates 		{ get { lock (this) { return m_sampleRates.AsReadOnly(); }}}
		public ReadOnlyCollection<UInt32> NumFilesPerSampleRate { get { lock (this) { return m_numFilesPerSampleRate.AsReadOnly(); }}}

		/// <summary>
		/// Holds DateTime.MaxValue until a file completes or CompleteBatch resets it to MinValue.
		/// </summary>
		public DateTime	OldestFileProcessed 	{ get { lock (this) { return m_oldestFileProcessed; }}}
		public DateTime	MostRecentFileProcessed { get { lock (this) { return m_mostRecentFileProcessed; }}}
		public uint FilesWithMetadata			{ get { lock (this) { return m_numFilesWithMetadata; }}}
		public uint FilesWithoutMetadata		{ get { lock (this) { return m_numFilesWithoutMetadata; }}}

		//--------------------------------------------------------------------
		
		// Main interface		
		//--------------------------------------------------------------------

		//! Check
		public void Check()
		{
			lock (this)
			{
				// is there anything to do ?
			}
		}

		//! Clear
		/*!
		 *  Clear current statistics
		 */
		public void Clear()
		{
			// Resets every statistic except m_batchActive. An active batch's clock keeps running
			// from the now-MinValue start time until StartBatch or ResumeBatch sets it again.
			lock (this)
			{
			    ClearImpl();	
			}
		}

		//! Start a new batch
		public void StartBatch()
		{
			// ClearImpl runs first so counters and lists from a previous batch or a Read never
			// leak into the new one. The start time is then taken after the reset.
			lock (this)
			{
				ClearImpl();

				// Initial processing time
				m_startTime = DateTime.Now;
				m_totalFiles = 0;
				// From here ProcessingTimeInSeconds reports live time until CompleteBatch clears
				// this flag.
				m_batchActive = true;
			}
		}

		//! Resume a batch
		public void ResumeBatch()
		{
			// Continues a batch without clearing counters. Setting m_startTime to now minus the
			// stored seconds makes all later elapsed-time calculations include the earlier run.
			// Example: m_processingTime 120.0 and a resume at 14:00:00 gives a start of 13:58:00,
			// so a read at 14:00:30 reports 150 s.
			lock (this)
			{
				// Continue to accumulate from here
				m_startTime = DateTime.Now - TimeSpan.FromSeconds(m_processingTime);
				// The counters loaded by Read or kept from the previous run stay as they are; only
				// the clock and the flag change.
				m_batchActive = true;
			}
		}
		
		//! Update processing time 
		public void UpdateProcessingTime()
		{
			// Refreshes the stored elapsed time without completing an item or changing
			// m_batchActive. The value is seconds since m_startTime, so it is only meaningful
			// after StartBatch or ResumeBatch set that start time.
			lock (this)
			{
				// Accumulate the time
				TimeSpan deltaTime = (DateTime.Now - m_startTime);
				m_processingTime = (float)deltaTime.TotalSeconds;
			}
		}

		//! Complete an item in the batch processing
		public void CompleteBatchItem(BatchStatistic statistic)
		{
			// Folds one finished item into every statistic under a single lock, so readers see
			// either none or all of its effects.
			lock (this)
			{
				// Accumulate the time
				TimeSpan deltaTime = (DateTime.Now - m_startTime);
				m_processingTime = (float)deltaTime.TotalSeconds;
				
				// Accumulate formats
				UpdateBatchItemInput(statistic);
				// Both updaters run before the success and failure counters. A failed item
				// therefore still adds its formats, sample rate, bit depth, channels, timestamp,
				// size and duration.
				UpdateBatchItemOutput(statistic);
				
				// Count the files
				if (statistic.WasSuccessful)
					m_filesSuccess++;
				else
					m_filesFailed++;
				
				// At the moment we have two potentially different counts on the number of files,
				// 1) m_filesSuccess + m_filesFailed (incremented on each file complete)
				// 2) m_totalFiles (assigned from BatchProcessor.NumberOfTasks, the number of tasks in the queue)
				if (m_totalFiles < m_filesSuccess + m_filesFailed)
					m_totalFiles = m_filesSuccess + m_filesFailed;
			
				// File processed
				m_inputFilePaths.Add(statistic.FilenameIn);
				
				// File Processing 'inner' timings
				float statTimeInS =(float)(statistic.StopTime - statistic.StartTime).TotalSeconds;
				// Example: items taking 1.5 s, 2.0 s and 4.0 s accumulate 7.5 s. The average below
				// is 7.5 / 3 = 2.5 s, the minimum 1.5 s and the maximum 4.0 s.
				m_accumulatedProcessingTime += statTimeInS;
				
				// Compute the average file time
				m_averageProcessingTimePerFile = m_accumulatedProcessingTime / (m_filesSuccess + m_filesFailed);
				
				// Data Processed
				m_totalDataProcessed += statistic.TotalSize;                             
				// The divisor was raised just above, so it is at least 1 here. The integer
				// division truncates: 1,000 bytes over 3 files gives 333.
				m_averageDataProcessedPerFile = (UInt32)(m_totalDataProcessed / (m_filesSuccess + m_filesFailed));
				
				// File Processing 'inner' timing per file
				if (m_minProcessingTimePerFile > statTimeInS)
					m_minProcessingTimePerFile = statTimeInS;
				// The min and max updates compare against the sentinels set by ClearImpl, so the
				// first item always sets both.
				if (m_maxProcessingTimePerFile < statTimeInS)
					m_maxProcessingTimePerFile = statTimeInS;
					
				// Data Processing 'inner' timing per file
				if (m_minDataProcessedPerFile > statistic.TotalSize)
					m_minDataProcessedPerFile = statistic.TotalSize;
				// TotalSize feeds the Int64 total above and these UInt32 extremes. For the
				// comparison and assignment to compile it must fit UInt32.
				if (m_maxDataProcessedPerFile < statistic.TotalSize)
					m_maxDataProcessedPerFile = statistic.TotalSize;		
			}
		}

		// This method will prepare the batch data for output to report
		// in case the batch was interrupted (i.e. m_stoppingReason) or 
		// aborted (i.e. m_batchActive left to true)
		public void PrepareForReportWriting()
		{
			// The file sizes are not read until the file is written
			if (m_minDataProcessedPerFile == UInt32.MaxValue)
				m_minDataProcessedPerFile = 0;
			// The file sizes are not read until the file is written
			if (m_minProcessingTimePerFile == float.MaxValue)
				m_minProcessingTimePerFile = 0;
			
			// Applies the same sentinel resets as CompleteBatch but leaves m_batchActive, the stop
			// time and the stored elapsed time alone. A still-active batch therefore keeps
			// reporting live time in an export.
			if (m_oldestFileProcessed == DateTime.MaxValue)
				m_oldestFileProcessed = DateTime.MinValue;			
		}
		
		//! Complete the current batch
		/*!
		 *  The processed time is updated and the batch completed
		 */
		public void CompleteBatch(StoppingReason reason)
		{
			// Records the final elapsed time and stop time, then replaces any remaining min and
			// oldest sentinels with zero-like values so reports never print MaxValue.
			lock (this)
			{
				// Accumulate the time
				TimeSpan deltaTime = (DateTime.Now - m_startTime);
				// Taken before m_batchActive is cleared, so ProcessingTimeInSeconds switches from
				// live time to this exact snapshot without a gap.
				m_processingTime = (float)deltaTime.TotalSeconds;
				
				// Termination time
				m_stoppingTime = DateTime.Now;
				
				// Stored as given, and shown by name in every report.
				m_stoppingReason = reason;

				// The file sizes are not read until the file is written
				if (m_minDataProcessedPerFile == UInt32.MaxValue)
					m_minDataProcessedPerFile = 0;
				// The file sizes are not read until the file is written
				if (m_minProcessingTimePerFile == float.MaxValue)
					m_minProcessingTimePerFile = 0;
				
				// DateTime.MaxValue means no file passed through UpdateBatchItemInput. MinValue is
				// what the reports then show.
				if (m_oldestFileProcessed == DateTime.MaxValue)
					m_oldestFileProcessed = DateTime.MinValue;
					
				// Must come last: from here ProcessingTimeInSeconds returns the stored
				// m_processingTime instead of reading the clock.
				m_batchActive = false;
			}
		}
		
		//! Export
		/*!
		 *  Write reports if configured
		 */
		public void Export(ref Project project)
		{
			// The exporters run inside this lock and call ProcessingTimeInSeconds, which locks
			// again. Monitor locks are re-entrant on the same thread, so this does not block.
			lock (this)
			{
				// Nothing is written unless the project's "Report" export switch is on.
				if (project.Output.ExportSwitches["Report"])
				{
					// Picks exactly one format from the report options. A type not listed here
					// writes nothing, but the open step below still runs.
					switch (project.Output.Report.Report)
					{
					case ReportOptions.ReportType.EXCEL:
						// ExportExcel and ExportHTML catch their own exceptions and show a
						// message. ExportPDF only guards its save step, so drawing or chart errors
						// propagate out of Export.
						ExportExcel(project.Output.Report.ReportPath);
						break;
					case ReportOptions.ReportType.HTML:
						ExportHTML(project.Output.Report.ReportPath);
						break;
					case ReportOptions.ReportType.PDF:
						ExportPDF(project.Output.Report.ReportPath);
						break;
					}
					// Runs after the chosen exporter returns, including when that exporter showed
					// a write error.
					if (project.Output.Report.OpenReport)
						Process.Start(project.Output.Report.ReportPath);
				}
			}
		}

		//! Read
		public bool Read(XmlNode node)
		{
			// Replaces the whole state. ClearImpl empties the lists first, so reading twice does
			// not duplicate entries. m_batchActive is not changed.
			lock (this)
			{
				ClearImpl();
			
				// The path begins with "//", so it searches the whole owning document, not just
				// below node. Anything other than exactly one Statistics element throws.
				XmlNodeList nodeList = node.SelectNodes("//Statistics");
				if (nodeList.Count != 1)
					throw new Exception();
					
				XmlNode xmlNode = nodeList[0];
				// A missing attribute makes the indexer return null, and .Value then throws. Read
				// reports failure only by exception and never returns false.
				m_totalFiles				= Convert.ToUInt32(xmlNode.Attributes["TotalFiles"].Value);
				m_filesSuccess 				= Convert.ToUInt32(xmlNode.Attributes["FilesSuccess"].Value);
				m_filesFailed 				= Convert.ToUInt32(xmlNode.Attributes["FilesFailed"].Value);

				// Convert.ToSingle parses with the current culture, matching how Write formatted
				// the value. The decimal separator must therefore be the same when reading as when
				// writing.
				m_processingTime 			= Convert.ToSingle(xmlNode.Attributes["ProcessingTime"].Value);
				m_accumulatedProcessingTime = Convert.ToSingle(xmlNode.Attributes["AccumulatedProcessingTime"].Value);
				m_maxProcessingTimePerFile 	= Convert.ToSingle(xmlNode.Attributes["MaxProcessingTimePerFile"].Value);
				m_minProcessingTimePerFile 	= Convert.ToSingle(xmlNode.Attributes["MinProcessingTimePerFile"].Value);
				m_averageProcessingTimePerFile = Convert.ToSingle(xmlNode.Attributes["AverageProcessingTimePerFile"].Value);

				// Attribute names here must match those emitted by Write exactly, since each one
				// is looked up by name.
				m_totalDataProcessed		= Convert.ToInt64(xmlNode.Attributes["TotalDataProcessed"].Value);
				m_minDataProcessedPerFile 	= Convert.ToUInt32(xmlNode.Attributes["MinDataProcessedPerFile"].Value);
				m_maxDataProcessedPerFile	= Convert.ToUInt32(xmlNode.Attributes["MaxDataProcessedPerFile"].Value);
				m_averageDataProcessedPerFile = Convert.ToUInt32(xmlNode.Attributes["AverageDataProcessedPerFile"].Value);

				m_numWaveFilesIn			= Convert.ToUInt32(xmlNode.Attributes["NumWaveFilesIn"].Value);
				m_numAiffFilesIn			= Convert.ToUInt32(xmlNode.Attributes["NumAiffFilesIn"].Value);
				m_numMp3FilesIn				= Convert.ToUInt32(xmlNode.Attributes["NumMp3FilesIn"].Value);
				m_numOggFilesIn				= Convert.ToUInt32(xmlNode.Attributes["NumOggFilesIn"].Value);
				m_numFlacFilesIn			= Convert.ToUInt32(xmlNode.Attributes["NumFlacFilesIn"].Value);

				m_numWaveFilesOut			= Convert.ToUInt32(xmlNode.Attributes["NumWaveFilesOut"].Value);
				m_numAiffFilesOut			= Convert.ToUInt32(xmlNode.Attributes["NumAiffFilesOut"].Value);
				m_numMp3FilesOut			= Convert.ToUInt32(xmlNode.Attributes["NumMp3FilesOut"].Value);
				m_numOggFilesOut			= Convert.ToUInt32(xmlNode.Attributes["NumOggFilesOut"].Value);
				m_numFlacFilesOut			= Convert.ToUInt32(xmlNode.Attributes["NumFlacFilesOut"].Value);

				// Convert.ToDateTime parses the current-culture text that DateTime.ToString
				// produced in Write. The round trip keeps only the precision that text format
				// holds.
				m_oldestFileProcessed 		= Convert.ToDateTime(xmlNode.Attributes["OldestFileProcessed"].Value);
				m_mostRecentFileProcessed 	= Convert.ToDateTime(xmlNode.Attributes["MostRecentFileProcessed"].Value);
				m_numFilesWithMetadata		= Convert.ToUInt32(xmlNode.Attributes["NumFilesWithMetadata"].Value);
				m_numFilesWithoutMetadata	= Convert.ToUInt32(xmlNode.Attributes["NumFilesWithoutMetadata"].Value);
				
				// Files
				XmlNodeList nodeListFiles = xmlNode.SelectNodes("//Files");
				// Exactly one Files element is required anywhere in the document, or Read throws.
				if (nodeListFiles.Count != 1)
					throw new Exception();
					
				// Because of the leading "//", this selects every File element in the document,
				// not only those inside the Files element found above.
				XmlNodeList nodeListFile = nodeListFiles[0].SelectNodes("//File");
				foreach (XmlNode n in nodeListFile)
				{
					m_inputFilePaths.Add(n.Attributes["Path"].Value);
				}
				
				// SampleRates
				XmlNodeList nodeListSampleRates = xmlNode.SelectNodes("//SampleRates");
				if (nodeListSampleRates.Count != 1)
					throw new Exception();
					
				XmlNodeList SampleRates = nodeListSampleRates[0].SelectNodes("//SampleRate");
				foreach (XmlNode n in SampleRates)
				{
					// Each SampleRate element adds one entry to both parallel lists, keeping their
					// indexes aligned.
					m_sampleRates.Add(Convert.ToSingle(n.Attributes["Value"].Value));
					m_numFilesPerSampleRate.Add(Convert.ToUInt32(n.Attributes["NumFiles"].Value));
				}
			
				// BitDepths
				XmlNodeList nodeListBitDepths = xmlNode.SelectNodes("//BitDepths");
				if (nodeListBitDepths.Count != 1)
					throw new Exception();
				
				// Same document-wide selection as the Files loop. Each BitDepth adds a value and
				// its count together.
				XmlNodeList BitDepths = nodeListBitDepths[0].SelectNodes("//BitDepth");
				foreach (XmlNode n in BitDepths)
				{
					m_bitDepths.Add(Convert.ToUInt32(n.Attributes["Value"].Value));
					m_numFilesPerBitDepth.Add(Convert.ToUInt32(n.Attributes["NumFiles"].Value));
				}

				// Num Channels
				XmlNodeList nodeListNumChannels = xmlNode.SelectNodes("//NumChannelss");
				// The container is named "NumChannelss", which is the spelling Write emits. The
				// item elements inside it are "NumChannels", and that exact name does not match
				// the container.
				if (nodeListNumChannels.Count != 1)
					throw new Exception();
				
				XmlNodeList NumChannels = nodeListNumChannels[0].SelectNodes("//NumChannels");
				foreach (XmlNode n in NumChannels)
				{
					m_numChannels.Add(Convert.ToUInt32(n.Attributes["Value"].Value));
					m_numFilesPerChannelsNumber.Add(Convert.ToUInt32(n.Attributes["NumFiles"].Value));
				}			

				// Reached only when every lookup and conversion succeeded.
				return true;
			}
		}
		
		//! Write
		public bool Write(ref XmlTextWriter writer) 
		{
			// Emits one Statistics element whose attributes hold the scalar values and whose
			// children hold the file list and the three value/count tables. Read expects this
			// exact shape.
			lock (this)
			{
				// General information
				writer.WriteStartElement("Statistics");

				// All attributes must be written before the first child element is started, which
				// is why the scalar values come before the Files block.
				writer.WriteAttributeString("TotalFiles", m_totalFiles.ToString());
				writer.WriteAttributeString("FilesSuccess", m_filesSuccess.ToString());
				writer.WriteAttributeString("FilesFailed", m_filesFailed.ToString());

				// Floats and integers are formatted with the current culture. Read parses them
				// back the same way.
				writer.WriteAttributeString("ProcessingTime", m_processingTime.ToString());
				writer.WriteAttributeString("AccumulatedProcessingTime", m_accumulatedProcessingTime.ToString());
				writer.WriteAttributeString("MaxProcessingTimePerFile", m_maxProcessingTimePerFile.ToString());
				writer.WriteAttributeString("MinProcessingTimePerFile", m_minProcessingTimePerFile.ToString());
				writer.WriteAttributeString("AverageProcessingTimePerFile", m_averageProcessingTimePerFile.ToString());

				writer.WriteAttributeString("TotalDataProcessed", m_totalDataProcessed.ToString());
				writer.WriteAttributeString("MinDataProcessedPerFile", m_minDataProcessedPerFile.ToString());
				writer.WriteAttributeString("MaxDataProcessedPerFile", m_maxDataProcessedPerFile.ToString());
				writer.WriteAttributeString("AverageDataProcessedPerFile", m_averageDataProcessedPerFile.ToString());

				writer.WriteAttributeString("NumWaveFilesIn", m_numWaveFilesIn.ToString());
				writer.WriteAttributeString("NumAiffFilesIn", m_numAiffFilesIn.ToString());
				writer.WriteAttributeString("NumMp3FilesIn", m_numMp3FilesIn.ToString());
				writer.WriteAttributeString("NumOggFilesIn", m_numOggFilesIn.ToString());
				writer.WriteAttributeString("NumFlacFilesIn", m_numFlacFilesIn.ToString());

				writer.WriteAttributeString("NumWaveFilesOut", m_numWaveFilesOut.ToString());
				writer.WriteAttributeString("NumAiffFilesOut", m_numAiffFilesOut.ToString());
				writer.WriteAttributeString("NumMp3FilesOut", m_numMp3FilesOut.ToString());
				writer.WriteAttributeString("NumOggFilesOut", m_numOggFilesOut.ToString());
				writer.WriteAttributeString("NumFlacFilesOut", m_numFlacFilesOut.ToString());

				// DateTime.ToString uses the current culture's general format. Any time-of-day
				// precision finer than that format holds is lost on reading.
				writer.WriteAttributeString("OldestFileProcessed", m_oldestFileProcessed.ToString());
				writer.WriteAttributeString("MostRecentFileProcessed", m_mostRecentFileProcessed.ToString());
				writer.WriteAttributeString("NumFilesWithMetadata", m_numFilesWithMetadata.ToString());
				writer.WriteAttributeString("NumFilesWithoutMetadata", m_numFilesWithoutMetadata.ToString());
				
				// Files
				writer.WriteStartElement("Files");
				// One File element per processed path, duplicates included, in completion order.
				foreach (string path in m_inputFilePaths)
				{
					writer.WriteStartElement("File");
					writer.WriteAttributeString("Path", path);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				
				// SampleRates
				writer.WriteStartElement("SampleRates");
				// Indexing both parallel lists with the same i keeps each value next to its own
				// count.
				for (int i = 0; i < m_sampleRates.Count; ++i)
				{
					writer.WriteStartElement("SampleRate");
					writer.WriteAttributeString("Value", m_sampleRates[i].ToString());
					writer.WriteAttributeString("NumFiles", m_numFilesPerSampleRate[i].ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				// BitDepths
				writer.WriteStartElement("BitDepths");
				for (int i = 0; i < m_bitDepths.Count; ++i)
				{
					writer.WriteStartElement("BitDepth");
					writer.WriteAttributeString("Value", m_bitDepths[i].ToString());
					writer.WriteAttributeString("NumFiles", m_numFilesPerBitDepth[i].ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				// NumChannels
				writer.WriteStartElement("NumChannelss");
				// The container name "NumChannelss" and item name "NumChannels" must stay paired
				// with the names Read searches for.
				for (int i = 0; i < m_numChannels.Count; ++i)
				{
					writer.WriteStartElement("NumChannels");
					writer.WriteAttributeString("Value", m_numChannels[i].ToString());
					writer.WriteAttributeString("NumFiles", m_numFilesPerChannelsNumber[i].ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				
				// Closes the Statistics element opened at the start.
				writer.WriteEndElement();

				// Always returns true. Any writer failure surfaces as an exception instead.
				return true;
			}
		}
	
		//--------------------------------------------------------------------

		//! Export Excel
		public void ExportExcel(string fileName)
		{
			// Try...Catch pour gérer le cas des fichiers bloqués en écriture
			try
			{
				// 1) Statistics file

				XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.ASCII);
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 4;

				writer.WriteStartDocument();
				// Written raw right after WriteStartDocument, so it sits between the XML
				// declaration and the root element.
				writer.WriteRaw("\n<?mso-application progid=\"Excel.Sheet\"?>");

				// Element and attribute names carry the "ss:" prefix as literal text, and the
				// namespace declaration is written as an ordinary attribute on the root.
				writer.WriteStartElement("ss:Workbook");
				writer.WriteAttributeString("xmlns:ss", "urn:schemas-microsoft-com:office:spreadsheet");

				// Styles
				writer.WriteStartElement("ss:Styles");
				// Defines the three style names, "Title", "Header" and "Cell", that every
				// ExportCell call below refers to by name. Renaming one here requires renaming its
				// uses.
				ExcelUtils.ExportStyleDefinition(ref writer, "Title",  Color.DarkOrange, true,  false, "Center");
				ExcelUtils.ExportStyleDefinition(ref writer, "Header", Color.LightGray,  true, false, "Center");
				ExcelUtils.ExportStyleDefinition(ref writer, "Cell",   Color.White, false, false, "Left");
				writer.WriteEndElement();

				// Worksheet Statistics

				writer.WriteStartElement("ss:Worksheet");
				writer.WriteAttributeString("ss:Name", "Statistics");

				writer.WriteStartElement("ss:Table");
				// Three column widths for the label, value and third column. Only the format table
				// uses the third column.
				ExcelUtils.ExportColumnDefinition(ref writer, 200);
				ExcelUtils.ExportColumnDefinition(ref writer, 100);
				ExcelUtils.ExportColumnDefinition(ref writer, 100);

				// Every row is an ss:Row element opened and closed around its cells. An ss:Row
				// with no cells produces the blank spacer rows between sections.
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Title", "AudioBot Report");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "General Info");
				ExcelUtils.ExportCell(ref writer, "Header", "");
				writer.WriteEndElement();
				
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Batch start");
				ExcelUtils.ExportCell(ref writer, "Cell", m_startTime.ToString());
				writer.WriteEndElement();
				
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Batch termination");
				ExcelUtils.ExportCell(ref writer, "Cell", m_stoppingTime.ToString());
				writer.WriteEndElement();
				
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Reason of termination");
				ExcelUtils.ExportCell(ref writer, "Cell", m_stoppingReason.ToString());
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Total files processed");
				// Numeric values go to ExportCell as numbers rather than text; the overload for
				// each type is in ExcelUtils.
				ExcelUtils.ExportCell(ref writer, "Cell", m_totalFiles);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Successful processing");
				ExcelUtils.ExportCell(ref writer, "Cell", m_filesSuccess);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Failed processing");
				ExcelUtils.ExportCell(ref writer, "Cell", m_filesFailed);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "Processed data");
				ExcelUtils.ExportCell(ref writer, "Header", "Size in bytes");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Total");
				// The Int64 total is passed unchanged, so totals above the UInt32 range still
				// appear in full.
				ExcelUtils.ExportCell(ref writer, "Cell", m_totalDataProcessed);
				writer.WriteEndElement();
					
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Average / file");
				ExcelUtils.ExportCell(ref writer, "Cell", m_averageDataProcessedPerFile);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Smallest");
				ExcelUtils.ExportCell(ref writer, "Cell", m_minDataProcessedPerFile);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Largest");
				ExcelUtils.ExportCell(ref writer, "Cell", m_maxDataProcessedPerFile);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "Processing time");
				ExcelUtils.ExportCell(ref writer, "Header", "Duration in s");
				writer.WriteEndElement();
					
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Total");
				// Uses the property rather than the field, so an export during an active batch
				// shows live elapsed time.
				ExcelUtils.ExportCell(ref writer, "Cell", ProcessingTimeInSeconds);
				writer.WriteEndElement();
				
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Average / file");
				ExcelUtils.ExportCell(ref writer, "Cell", m_averageProcessingTimePerFile);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Shortest");
				ExcelUtils.ExportCell(ref writer, "Cell", m_minProcessingTimePerFile);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Longest");
				ExcelUtils.ExportCell(ref writer, "Cell", m_maxProcessingTimePerFile);
				writer.WriteEndElement();
			
				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();
				
				// Formats
				
				writer.WriteStartElement("ss:Row");
				// The format section is the only one with three cells per row: the name, the read
				// count and the written count.
				ExcelUtils.ExportCell(ref writer, "Header", "Format");
				ExcelUtils.ExportCell(ref writer, "Header", "Read");
				ExcelUtils.ExportCell(ref writer, "Header", "Written");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Aiff");
				ExcelUtils.ExportCell(ref writer, "Cell", m_numAiffFilesIn);
				ExcelUtils.ExportCell(ref writer, "Cell", m_numAiffFilesOut);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Flac");
				ExcelUtils.ExportCell(ref writer, "Cell", m_numFlacFilesIn);
				ExcelUtils.ExportCell(ref writer, "Cell", m_numFlacFilesOut);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Mp3");
				ExcelUtils.ExportCell(ref writer, "Cell", m_numMp3FilesIn);
				ExcelUtils.ExportCell(ref writer, "Cell", m_numMp3FilesOut);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Ogg");
				ExcelUtils.ExportCell(ref writer, "Cell", m_numOggFilesIn);
				ExcelUtils.ExportCell(ref writer, "Cell", m_numOggFilesOut);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Wave");
				ExcelUtils.ExportCell(ref writer, "Cell", m_numWaveFilesIn);
				ExcelUtils.ExportCell(ref writer, "Cell", m_numWaveFilesOut);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "Files timestamps");
				ExcelUtils.ExportCell(ref writer, "Header", "");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Oldest file");
				// Timestamps are written as culture-formatted text, so the reader sees them in the
				// writing machine's format.
				ExcelUtils.ExportCell(ref writer, "Cell", m_oldestFileProcessed.ToString());
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Most recent file");
				ExcelUtils.ExportCell(ref writer, "Cell", m_mostRecentFileProcessed.ToString());
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "Sample rate (Hz)");
				ExcelUtils.ExportCell(ref writer, "Header", "Files");
				writer.WriteEndElement();

				// Sample rates
				for (int i = 0; i < m_sampleRates.Count; ++i)
				{
					writer.WriteStartElement("ss:Row");
					// The cast drops any fraction: 44100.0 becomes 44100, and 22050.5 would show
					// as 22050. The HTML report prints the float text instead.
					ExcelUtils.ExportCell(ref writer, "Cell", (uint)m_sampleRates[i]);
					ExcelUtils.ExportCell(ref writer, "Cell", m_numFilesPerSampleRate[i]);
					writer.WriteEndElement();
				}
				
				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "Bit depths");
				ExcelUtils.ExportCell(ref writer, "Header", "Files");
				writer.WriteEndElement();

				// Bit Depths
				for (int i = 0; i < m_bitDepths.Count; ++i)
				{
					writer.WriteStartElement("ss:Row");
					// Rows follow the list order, which is the order in which each bit depth first
					// appeared.
					ExcelUtils.ExportCell(ref writer, "Cell", m_bitDepths[i]);
					ExcelUtils.ExportCell(ref writer, "Cell", m_numFilesPerBitDepth[i]);
					writer.WriteEndElement();
				}

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "Channels");
				ExcelUtils.ExportCell(ref writer, "Header", "Files");
				writer.WriteEndElement();

				// Num Channels
				for (int i = 0; i < m_numChannels.Count; ++i)
				{
					writer.WriteStartElement("ss:Row");
					ExcelUtils.ExportCell(ref writer, "Cell", m_numChannels[i]);
					ExcelUtils.ExportCell(ref writer, "Cell", m_numFilesPerChannelsNumber[i]);
					writer.WriteEndElement();
				}

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Header", "Metadata");
				ExcelUtils.ExportCell(ref writer, "Header", "Files");
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "With");
				ExcelUtils.ExportCell(ref writer, "Cell", m_numFilesWithMetadata);
				writer.WriteEndElement();
				
				writer.WriteStartElement("ss:Row");
				ExcelUtils.ExportCell(ref writer, "Cell", "Without");
				ExcelUtils.ExportCell(ref writer, "Cell", m_numFilesWithoutMetadata);
				writer.WriteEndElement();

				writer.WriteStartElement("ss:Row");
				writer.WriteEndElement();
				
				writer.WriteEndElement(); //ss:Table
				writer.WriteEndElement(); // ss:Worksheet

				// Sheet statistics file paths
				if (Program.Project.Output.Report.IncludeFiles)
				{
					// The file list sheet depends on the global Program.Project rather than a
					// project passed in, so it follows that object's current report options.
					writer.WriteStartElement("ss:Worksheet");
					writer.WriteAttributeString("ss:Name", "samples");

					writer.WriteStartElement("ss:Table");
					ExcelUtils.ExportColumnDefinition(ref writer, 500);

					writer.WriteStartElement("ss:Row");
					ExcelUtils.ExportCell(ref writer, "Title", "AudioBot Report");
					writer.WriteEndElement();

					writer.WriteStartElement("ss:Row");
					writer.WriteEndElement();

					writer.WriteStartElement("ss:Row");
					ExcelUtils.ExportCell(ref writer, "Header", "Files");
					writer.WriteEndElement();
					
					foreach(string path in m_inputFilePaths)
					{				
						writer.WriteStartElement("ss:Row");
						// One row per processed path in completion order, duplicates included.
						ExcelUtils.ExportCell(ref writer, "Cell", path);
						writer.WriteEndElement();
					}
					
					writer.WriteEndElement(); //ss:Table
					writer.WriteEndElement(); // ss:Worksheet
				}
				
				// Closes the workbook root. The document end and Close below flush the file to
				// disk.
				writer.WriteEndElement(); // ss:Workbook

				writer.WriteEndDocument();
				writer.Close();
			}
			catch (Exception e)
			{
				// Any exception from creating, writing or closing the file ends the export with a
				// message box instead of propagating to Export.
				UserMessage.Show("There was an issue writing the report: " + fileName + Environment.NewLine + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		//! Export HTML
		private void ExportHTML(string fileName)
		{
			try
			{
				// File.CreateText creates or overwrites the file and writes UTF-8.
				TextWriter writer = File.CreateText(fileName);
				writer.WriteLine("<HTML>");
				HtmlUtils.WriteHeader(ref writer, "AudioBot Report","AudioBot Sonorex audio batch processor");            
				writer.WriteLine("<BODY>");
				writer.WriteLine("<center>");
				writer.WriteLine("<h1>AudioBot</h1>");
				writer.WriteLine("(c) Sonorex 2013 All rights reserved.");
				writer.WriteLine("<h2>Batch Processing Report</h2>");
				writer.WriteLine("</center>");
				writer.WriteLine("<br><br>");

				writer.WriteLine("General Info:");
				writer.WriteLine("<br><br>");
				// The first index selects label (0) or value (1), and the second selects the
				// entry. How the entries are laid out is decided by HtmlUtils.WriteTable.
				string[,] data_statistics = new string[2, 6];
				data_statistics[0, 0] = "Batch start";
				data_statistics[1, 0] = m_startTime.ToString();

				data_statistics[0, 1] = "Batch termination";
				data_statistics[1, 1] = m_stoppingTime.ToString();

				data_statistics[0, 2] = "Reason of termination";
				data_statistics[1, 2] = m_stoppingReason.ToString();

				data_statistics[0, 3] = "Total files processed";
				data_statistics[1, 3] = m_totalFiles.ToString();

				data_statistics[0, 4] = "Successful processing";
				data_statistics[1, 4] = m_filesSuccess.ToString();

				data_statistics[0, 5] = "Failed processing";
				data_statistics[1, 5] = m_filesFailed.ToString();
				HtmlUtils.WriteTable(ref writer, data_statistics);
				writer.WriteLine("<br><br>");
				
				writer.WriteLine("Data processed:");
				writer.WriteLine("<br><br>");
				// Entry 0 holds the section's header pair, "Processed data" and "Size in bytes",
				// with the four figures following it.
				string[,] data_statistics_size = new string[2, 5];
				data_statistics_size[0, 0] = "Processed data";
				data_statistics_size[1, 0] = "Size in bytes";

				data_statistics_size[0, 1] = "Total";
				data_statistics_size[1, 1] = m_totalDataProcessed.ToString();

				data_statistics_size[0, 2] = "Average / file";
				data_statistics_size[1, 2] = m_averageDataProcessedPerFile.ToString();

				data_statistics_size[0, 3] = "Smallest";
				data_statistics_size[1, 3] = m_minDataProcessedPerFile.ToString();

				data_statistics_size[0, 4] = "Largest";
				data_statistics_size[1, 4] = m_maxDataProcessedPerFile.ToString();
				HtmlUtils.WriteTable(ref writer, data_statistics_size);
				writer.WriteLine("<br><br>");

				writer.WriteLine("Processing time:");
				writer.WriteLine("<br><br>");
				// Like the size table, entry 0 is a header pair and entries 1 to 4 hold total,
				// average, shortest and longest.
				string[,] data_statistics_time = new string[2, 5];
				data_statistics_time[0, 0] = "Processing time";
				data_statistics_time[1, 0] = "Duration in s";

				data_statistics_time[0, 1] = "Total";
				data_statistics_time[1, 1] = ProcessingTimeInSeconds.ToString();

				data_statistics_time[0, 2] = "Average / file";
				data_statistics_time[1, 2] = m_averageProcessingTimePerFile.ToString();

				data_statistics_time[0, 3] = "Shortest";
				data_statistics_time[1, 3] = m_minProcessingTimePerFile.ToString();

				data_statistics_time[0, 4] = "Longest";
				data_statistics_time[1, 4] = m_maxProcessingTimePerFile.ToString();
				HtmlUtils.WriteTable(ref writer, data_statistics_time);
				writer.WriteLine("<br><br>");

				writer.WriteLine("Types of files processed:");
				writer.WriteLine("<br><br>");
				// The rows hold the read and written counts per format.
				string[,] data_statistics_types = new string[3, 6];
				data_statistics_types[0, 0] = "Format";
				data_statistics_types[1, 0] = "Read";
				data_statistics_types[2, 0] = "Written";

				data_statistics_types[0, 1] = "Aiff";
				data_statistics_types[1, 1] = m_numAiffFilesIn.ToString();
				data_statistics_types[2, 1] = m_numAiffFilesOut.ToString();

				data_statistics_types[0, 2] = "Flac";
				data_statistics_types[1, 2] = m_numFlacFilesIn.ToString();
				data_statistics_types[2, 2] = m_numFlacFilesOut.ToString();

				data_statistics_types[0, 3] = "Mp3";
				data_statistics_types[1, 3] = m_numMp3FilesIn.ToString();
				data_statistics_types[2, 3] = m_numMp3FilesOut.ToString();

				data_statistics_types[0, 4] = "Ogg";
				data_statistics_types[1, 4] = m_numOggFilesIn.ToString();
				data_statistics_types[2, 4] = m_numOggFilesOut.ToString();

				data_statistics_types[0, 5] = "Wave";
				data_statistics_types[1, 5] = m_numWaveFilesIn.ToString();
				data_statistics_types[2, 5] = m_numWaveFilesOut.ToString();
				HtmlUtils.WriteTable(ref writer, data_statistics_types);
				writer.WriteLine("<br><br>");

				writer.WriteLine("Sample rates:");
				writer.WriteLine("<br><br>");
				// Sized from the current list count. With no processed files the table has zero
				// entries.
				string[,] data_sample_rates = new string[2, m_sampleRates.Count];
				for (int i = 0; i < m_sampleRates.Count; ++i)
				{
					// Float-to-string concatenation uses the current culture, so 44100 becomes
					// "44100 Hz", and a fractional rate keeps its culture-specific decimal
					// separator.
					data_sample_rates[0, i] = m_sampleRates[i] + " Hz";
					data_sample_rates[1, i] = m_numFilesPerSampleRate[i].ToString();
				}
				HtmlUtils.WriteTable(ref writer, data_sample_rates);
				writer.WriteLine("<br><br>");

				writer.WriteLine("Bit depths:");
				writer.WriteLine("<br><br>");
				string[,] data_bit_depths = new string[2, m_bitDepths.Count];
				for (int i = 0; i < m_bitDepths.Count; ++i)
				{
					data_bit_depths[0, i] = m_bitDepths[i] + " bit";
					data_bit_depths[1, i] = m_numFilesPerBitDepth[i].ToString();
				}
				HtmlUtils.WriteTable(ref writer, data_bit_depths);
				writer.WriteLine("<br><br>");

				writer.WriteLine("Channels:");
				writer.WriteLine("<br><br>");
				string[,] data_num_Channels = new string[2, m_numChannels.Count];
				for (int i = 0; i < m_numChannels.Count; ++i)
				{
					// Concatenating with an empty string converts the uint values to text.
					data_num_Channels[0, i] = "" + m_numChannels[i];
					data_num_Channels[1, i] = "" + m_numFilesPerChannelsNumber[i];
				}
				HtmlUtils.WriteTable(ref writer, data_num_Channels);
				writer.WriteLine("<br><br>");
		
				writer.WriteLine("Metadata:");
				writer.WriteLine("<br><br>");
				string[,] data_meta = new string[2, 2];
				data_meta[0, 0] = "With";
				data_meta[1, 0] = m_numFilesWithMetadata.ToString();
				data_meta[0, 1] = "Without";
				data_meta[1, 1] = m_numFilesWithoutMetadata.ToString();
				HtmlUtils.WriteTable(ref writer, data_meta);
				writer.WriteLine("<br><br>");
				
				writer.WriteLine("Timestamps:");
				writer.WriteLine("<br><br>");
				// Oldest and newest LastModified times. After CompleteBatch they show
				// DateTime.MinValue when no file completed.
				string[,] data_time = new string[2, 2];
				data_time[0, 0] = "Oldest file";
				data_time[1, 0] = m_oldestFileProcessed.ToString();
				data_time[0, 1] = "Most recent file";
				data_time[1, 1] = m_mostRecentFileProcessed.ToString();
				HtmlUtils.WriteTable(ref writer, data_time);
				writer.WriteLine("<br><br>");
				
				// Like the other exporters, the file list depends on the global Program.Project.
				if (Program.Project.Output.Report.IncludeFiles)
				{
					writer.WriteLine("List of files processed:");
					HtmlUtils.WriteList(ref writer, m_inputFilePaths);
					writer.WriteLine("<br><br>");
				}
				
				writer.WriteLine("</BODY>");
				writer.WriteLine("</HTML>");
				writer.Close();
			}
			catch
			{
				// Any failure, whether file creation or a WriteTable call, ends with this message.
				UserMessage.Show("Unable to write the report file: \n" + fileName + "\nMake sure that the file is not already open, that it is not read-only, and that you have access rights.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//! Wait for a file to be writable ?
		private bool WaitForFile(string path)
		{
			// just check if the file exists... !!!
			FileInfo fileInfo = new FileInfo(path);
			// A file that does not exist is treated as writable straight away.
			if (!fileInfo.Exists)
				return true;
				
			try
			{
				// Polls every 50 ms with no upper bound, so it waits as long as IsFileLocked keeps
				// returning true.
				while (IsFileLocked(fileInfo))
				{
					Thread.Sleep(50);
				}
			}
			catch (Exception)
			{
				// can't access the file !
				return false;
			}
			
			return true;
		}
		
		//! 
		private static bool IsFileLocked(FileInfo file)
		{
			FileStream stream = null;
			
			try
			{
				// Opening with FileShare.None fails with an IOException when another handle has
				// the file open. The catch turns that into true.
				stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
			}
			catch (IOException)
			{
				//the file is unavailable because it is:
				//still being written to
				//or being processed by another thread
				//or does not exist (has already been processed)
				return true;
			}
			finally
			{
				// Closes the probe handle at once so it does not itself keep the file locked.
				if (stream != null)
					stream.Close();
			}

			//file is not locked
			return false;
		}

		//! Export PDF
		private void ExportPDF(string fileName)
		{
			// Runs before any XFont is created, so the font setup is in place when the fonts below
			// are built.
			cylerelAudioExporter.PdfFonts.Install();
			// Create a new PDF document
			PdfDocument document = new PdfDocument();
			document.Info.Title = "AudioBot Report";
			
			// Create an empty page
			PdfPage page = document.AddPage();
			// Get an XGraphics object for drawing
			XGraphics gfx = XGraphics.FromPdfPage(page);
			// Create a font
			XFont fontHeading = new XFont("Verdana", 25, XFontStyleEx.Regular);
			// All statistic lines on page one use this 15-point font; the heading uses 25 points.
			XFont fontConstants = new XFont("Verdana", 15, XFontStyleEx.Regular);
			// Draw the text
			gfx.DrawString("Batch Processing Report", fontHeading, XBrushes.Black, new XRect(0, 100, page.Width, 200), XStringFormats.Center);
			Image im; 
			im = Resources.AudioBot_White_Background;
			// The fractional arguments are positions in whatever units PDFUtils.DrawImage uses;
			// the same calls recur on later pages.
			PDFUtils.DrawImage(gfx, im, 0.27 , 0.15);
			im = Resources.cylerel_White_Background;
			PDFUtils.DrawImage(gfx, im, 0.55 , 1.21);

			// General Batch Info
			double l = 300;
			// l is the vertical position in points. Lines in a group step 20 points and groups
			// step 30: 300, 320 and 340 for the batch lines, then 370 for the first file count.
			gfx.DrawString("Batch start: " + m_startTime.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Batch termination: " + m_stoppingTime.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Reason of termination: " + m_stoppingReason.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 30;
			gfx.DrawString("Total files processed: " + m_totalFiles.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Successful processing: " + m_filesSuccess.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Failed processing: " + m_filesFailed.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 30;
			gfx.DrawString("Total processed data: " + m_totalDataProcessed.ToString() + " bytes", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Average / file: " + m_averageDataProcessedPerFile.ToString() + " bytes", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Smallest: " + m_minDataProcessedPerFile.ToString() + " bytes", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Largest: " + m_maxDataProcessedPerFile.ToString() + " bytes", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 30;
			// Uses the property, so a still-active batch prints live elapsed time.
			gfx.DrawString("Total processing time: " + ProcessingTimeInSeconds.ToString() + " s", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Average / file: " + m_averageProcessingTimePerFile.ToString() + " s", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Shortest: " + m_minProcessingTimePerFile.ToString() + " s", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Longest: " + m_maxProcessingTimePerFile.ToString() + " s", fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 30;
			gfx.DrawString("Oldest file: " + m_oldestFileProcessed.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);
			l += 20;
			gfx.DrawString("Most recent file: " + m_mostRecentFileProcessed.ToString(), fontConstants, XBrushes.Black, new XRect(40, l, page.Width, 50), XStringFormats.TopLeft);

			// make a new page							
			page = document.AddPage();
			// A fresh XGraphics is needed because each one draws only on the page it was created
			// for.
			gfx = XGraphics.FromPdfPage(page);
			
			// Add the logo to the document
			im = Resources.cylerel_White_Background;
			PDFUtils.DrawImage(gfx, im, 0.55, 1.21);

			// Create the chart ...

			// sample rates
			Chart chart = ChartUtils.CreatePieChart();
			// Assumes CreatePieChart returns a chart that already has a title and a series named
			// "Default".
			chart.Titles[0].Text = "Sample Rates";
			
			// Slice sizes are the file counts. The labels built next come from the matching sample
			// rate at the same index.
			double[] pieData = new double[m_sampleRates.Count];
			for (int i = 0; i < m_sampleRates.Count; ++i)
			{
				pieData[i] = m_numFilesPerSampleRate[i];
			}
			
			string[] pieLabels = new string[m_sampleRates.Count];
			for (int i = 0; i < m_sampleRates.Count; ++i)
			{
				pieLabels[i] = m_sampleRates[i] + " Hz";
			}

			// DataBindXY pairs label i with value i, so both arrays must be built from the same
			// parallel lists.
			chart.Series["Default"].Points.DataBindXY(pieLabels, pieData);
			
			// Save the chart as image
			string filename = Path.GetTempFileName();
			// GetTempFileName creates a unique empty file. SaveImage writes the chart into it as a
			// bitmap, which DrawImage then places on the page.
			chart.SaveImage(filename, ChartImageFormat.Bmp);
			
			// The four charts on this page sit in a 2 by 2 grid: 0.2 and 0.7 across, 0.15 and 0.5
			// down. The format charts add a third row at 0.85.
			PDFUtils.DrawImage(gfx, filename, 0.2, 0.15);

			// bit depth
			chart = ChartUtils.CreatePieChart();
			chart.Titles[0].Text = "Bit Depths";
			
			pieData = new double[m_bitDepths.Count];
			for (int i = 0; i < m_bitDepths.Count; ++i)
			{
				pieData[i] = m_numFilesPerBitDepth[i];
			}
			
			pieLabels = new string[m_bitDepths.Count];
			for (int i = 0; i < m_bitDepths.Count; ++i)
			{
				// Labels read like "16-bit". Slice order follows first appearance in the batch.
				pieLabels[i] = m_bitDepths[i] + "-bit";
			}
			
			chart.Series["Default"].Points.DataBindXY(pieLabels, pieData);
			
			// Save the chart as image
			filename = Path.GetTempFileName();
			chart.SaveImage(filename, ChartImageFormat.Bmp);
			
			PDFUtils.DrawImage(gfx, filename, 0.7, 0.15);

			// Channels
			chart = ChartUtils.CreatePieChart();
			chart.Titles[0].Text = "Channels";
			
			pieData = new double[m_numChannels.Count];
			for (int i = 0; i < m_numChannels.Count; ++i)
			{
				pieData[i] = m_numFilesPerChannelsNumber[i];
			}
			
			pieLabels = new string[m_numChannels.Count];
			for (int i = 0; i < m_numChannels.Count; ++i)
			{
				pieLabels[i] = m_numChannels[i].ToString();
			}
			
			chart.Series["Default"].Points.DataBindXY(pieLabels, pieData);
			
			// Save the chart as image
			filename = Path.GetTempFileName();
			chart.SaveImage(filename, ChartImageFormat.Bmp);
			
			PDFUtils.DrawImage(gfx, filename, 0.2, 0.5);
			
			// Meta data
			chart = ChartUtils.CreatePieChart();
			chart.Titles[0].Text = "Metadata";
			
			// Always two slices, even when one count is 0.
			pieData = new double [] { m_numFilesWithMetadata, m_numFilesWithoutMetadata };
			
			pieLabels = new string[] { "With", "Without" };
			
			chart.Series["Default"].Points.DataBindXY(pieLabels, pieData);
			
			// Save the chart as image
			filename = Path.GetTempFileName();
			chart.SaveImage(filename, ChartImageFormat.Bmp);
			
			PDFUtils.DrawImage(gfx, filename, 0.7, 0.5);
			
			// Format
			
			chart = ChartUtils.CreatePieChart();
			chart.Titles[0].Text = "Files in per format";
			
			// Slice order Aiff, Flac, Mp3, Ogg, Wave matches the label array below and the order
			// of the spreadsheet and HTML format tables.
			pieData = new double [] { m_numAiffFilesIn, m_numFlacFilesIn, m_numMp3FilesIn, m_numOggFilesIn, m_numWaveFilesIn };
			
			pieLabels = new string[] { "Aiff", "Flac", "Mp3", "Ogg", "Wave" };
			
			chart.Series["Default"].Points.DataBindXY(pieLabels, pieData);
			
			// Save the chart as image
			filename = Path.GetTempFileName();
			chart.SaveImage(filename, ChartImageFormat.Bmp);
			
			PDFUtils.DrawImage(gfx, filename, 0.2, 0.85);

			// Format
			
			chart = ChartUtils.CreatePieChart();
			chart.Titles[0].Text = "Files out per format";
			
			// Same order as the input chart, so the two pies can be compared slice by slice.
			pieData = new double [] { m_numAiffFilesOut, m_numFlacFilesOut, m_numMp3FilesOut, m_numOggFilesOut, m_numWaveFilesOut };
			
			pieLabels = new string[] { "Aiff", "Flac", "Mp3", "Ogg", "Wave" };
			
			chart.Series["Default"].Points.DataBindXY(pieLabels, pieData);
			
			// Save the chart as image
			filename = Path.GetTempFileName();
			chart.SaveImage(filename, ChartImageFormat.Bmp);
			
			PDFUtils.DrawImage(gfx, filename, 0.7, 0.85);


			// Sample paths ...
			if (Program.Project.Output.Report.IncludeFiles)
			{
				// Only used as the starting size; GetFittingFont may replace the font with a
				// smaller one.
				double metadataFontSize = 8.0;
				XFont fontTitle = new XFont("Verdana", 20, XFontStyleEx.Regular);
				XFont fontText = new XFont("Verdana", metadataFontSize, XFontStyleEx.Italic);

				// Transfer string
				string[] inpath = m_inputFilePaths.ToArray();

				// Fixed page capacity of 40 paths.
				int numFileOnPage = 40;
				// Example: 95 paths give ceil(95 / 40) = 3 pages, holding 40, 40 and 15 paths.
				// With no paths the loop adds no page.
				int numPageFiles = (int)Math.Ceiling((float)inpath.Length / (float)numFileOnPage);
				for (int i = 0; i < numPageFiles; ++ i)
				{
					// make a new page	
					page = document.AddPage();
					gfx = XGraphics.FromPdfPage(page);

					// The fitting font is computed once, on the first page, from the full path
					// array and the width limit, and is reused on every later page.
					if (i == 0)
					{
						// Check dimensions on first strings
						fontText = PDFUtils.GetFittingFont(gfx, inpath, fontText, 0.8 * page.Width, 0.25);
					}

					// Title
					if (i == 0)
						PDFUtils.DrawString(gfx, "Samples processed", 0, 0, 1, 0.2, fontTitle, XStringFormats.Center);
					else
						PDFUtils.DrawString(gfx, "Samples processed (cont.)", 0, 0, 1, 0.2, fontTitle, XStringFormats.Center);

					// write paths
					double marginX = 0.1;
					// Each row moves down 0.02 from this top margin, so row 39 sits at 0.15 + 0.78
					// = 0.93 of the page.
					double marginY = 0.15;

					for (int j = 0; j < numFileOnPage; ++ j)
					{
						// Global index into the path array. On page 3 (i = 2), row 0 is index 80.
						uint ind = (uint)(i * numFileOnPage + j);
						// Stops the last page from reading past the array when it holds fewer than
						// 40 paths.
						if (ind < inpath.Length)
						{
							// Numbering is one-based, so index 80 is printed as "81 - " followed
							// by the path.
							PDFUtils.DrawString(gfx, (ind + 1) + " - " + inpath[ind] , marginX, marginY + j*0.02, 0.35, 0.05, fontText, XStringFormats.TopLeft);
						}
					}
				}
			}

			// Save the document...
			try
			{
				// Only saving sits inside this try. A failure here shows the message, and the
				// document is then not closed.
				document.Save(fileName);
				document.Close();
			}
			catch (System.Exception)
			{
				UserMessage.Show("Unable to write the report file: \n" + fileName + "\nMake sure that the file is not already open, that it is not read-only, and that you have access rights.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		// Implementation 
		//-----------------------------------------------------

		//! ClearImpl
		private void ClearImpl()
		{
			// Initial Values
			m_totalFiles = 0;
			// Resets every scalar and list, but not m_batchActive, which only StartBatch,
			// ResumeBatch and CompleteBatch change. Callers hold the lock before calling it.
			m_filesSuccess = 0;
			m_filesFailed = 0;
			// Start and stop times go back to MinValue. ProcessingTimeInSeconds would measure from
			// that value if the batch flag were still set.
			m_startTime = DateTime.MinValue;
			m_stoppingTime = DateTime.MinValue;
			m_stoppingReason = StoppingReason.Normal;
			m_processingTime = 0.0f;
			m_accumulatedProcessingTime = 0.0f;
			m_maxProcessingTimePerFile = 0.0f;
			// The min sentinels are MaxValue so that the first CompleteBatchItem always replaces
			// them.
			m_minProcessingTimePerFile = float.MaxValue;
			m_averageProcessingTimePerFile = 0.0f;
			m_totalDataProcessed = 0;
			m_minDataProcessedPerFile = UInt32.MaxValue;
			m_maxDataProcessedPerFile = 0;
			m_averageDataProcessedPerFile = 0;
			m_numWaveFilesIn = 0;
			m_numAiffFilesIn = 0;
			m_numMp3FilesIn = 0;
			m_numOggFilesIn = 0;
			m_numFlacFilesIn = 0;
			m_numWaveFilesOut = 0;
			m_numAiffFilesOut = 0;
			m_numMp3FilesOut = 0;
			m_numOggFilesOut = 0;
			m_numFlacFilesOut = 0;
			
			// The lists are cleared in place, so read-only views returned earlier by the getters
			// now appear empty.
			m_inputFilePaths.Clear();
			m_sampleRates.Clear();
			m_numFilesPerSampleRate.Clear();
			m_bitDepths.Clear();
			m_numFilesPerBitDepth.Clear();
			m_numChannels.Clear();
			m_numFilesPerChannelsNumber.Clear();

			// Oldest starts at MaxValue and most recent at MinValue, so the first file's
			// LastModified sets both.
			m_oldestFileProcessed = DateTime.MaxValue;
			m_mostRecentFileProcessed = DateTime.MinValue;
			m_numFilesWithMetadata = 0;
			m_numFilesWithoutMetadata = 0;
		}

		//! UpdateBatchItemInput
		private void UpdateBatchItemInput(BatchStatistic statistic)
		{
			// Counts the input format. An enum value outside the five cases falls through to the
			// extension check in the default branch.
			switch (statistic.FormatIn)
			{
				case AudioFormat.AIFF:
					m_numAiffFilesIn++;
					break;

				case AudioFormat.FLAC:
					m_numFlacFilesIn++;
					break;

				case AudioFormat.MP3:
					m_numMp3FilesIn++;
					break;

				case AudioFormat.OGG:
					m_numOggFilesIn++;
					break;

				case AudioFormat.WAVE:
					m_numWaveFilesIn++;
					break;
					
                // Takes the extension of the input filename and compares it case-insensitively
                // with each supported format's extension. If nothing matches, no format tally
                // grows, so format totals can be below the file count.
                default:
					// file extension do not match any known formats ..
					// check if the file extension is in the supported formats?
					string ext = Path.GetExtension(statistic.FilenameIn);
					// Each supported format whose extension equals ext raises its own tally.
					foreach (AudioFormat a in AudioFileReader.SupportedAudioFormats) 
					{
						if (ext.Equals(AudioFileReader.GetExtensionUsingAudioFormat(a), StringComparison.InvariantCultureIgnoreCase)) 
						{
							switch (a) 
							{
								case AudioFormat.AIFF:
									m_numAiffFilesIn++;
									break;

								case AudioFormat.FLAC:
									m_numFlacFilesIn++;
									break;

								case AudioFormat.MP3:
									m_numMp3FilesIn++;
									break;

								case AudioFormat.OGG:
									m_numOggFilesIn++;
									break;

								case AudioFormat.WAVE:
									m_numWaveFilesIn++;
									break;
							}
						}
					}
					break;
			}
				
			// First evaluate the sample rate
			if (!m_sampleRates.Contains(statistic.SampleRate))
			{
				// A rate seen for the first time is appended with a count of 1. Example: rates
				// 44100, 48000, 44100 give [44100, 48000] with counts [2, 1].
				m_sampleRates.Add(statistic.SampleRate);
				m_numFilesPerSampleRate.Add(1);
			}
			else
			{
				// The linear lookup finds the position already holding this rate, and the matching
				// counter is raised.
				int index = m_sampleRates.IndexOf(statistic.SampleRate);
				m_numFilesPerSampleRate[index]++;
			}

			// then evaluate bit depth
			UInt32 bitdepth = statistic.BitDepth;
			
			// Same first-seen-then-count scheme as the sample rates, keyed on the exact bit depth
			// value.
			if (!m_bitDepths.Contains(bitdepth))
			{
				m_bitDepths.Add(bitdepth);
				m_numFilesPerBitDepth.Add(1);
			}
			else
			{
				int index = m_bitDepths.IndexOf(bitdepth);
				m_numFilesPerBitDepth[index]++;
			}
			
			// and then channels
			if (!m_numChannels.Contains(statistic.Channels))
			{
				// Channel counts use the same scheme, keeping m_numChannels and its count list the
				// same length.
				m_numChannels.Add(statistic.Channels);
				m_numFilesPerChannelsNumber.Add(1);
			}
			else
			{
				int index = m_numChannels.IndexOf(statistic.Channels);
				m_numFilesPerChannelsNumber[index]++;
			}

			// Evaluate timestamps
			if (m_oldestFileProcessed > statistic.LastModified)
				m_oldestFileProcessed = statistic.LastModified;
			// Both extremes use the item's LastModified; a single file sets both to the same time.
			if (m_mostRecentFileProcessed < statistic.LastModified)
				m_mostRecentFileProcessed = statistic.LastModified;
			
			// Eventually metadata (this only if we read metadata...)
			if (statistic.HasMetadata)
				m_numFilesWithMetadata++;
			else
				m_numFilesWithoutMetadata++;
		}

		//! UpdateBatchItemOutput
		private void UpdateBatchItemOutput(BatchStatistic statistic)
		{
			// Mirrors the input switch but uses the output format, so an item's output tally can
			// differ from its input tally.
			switch (statistic.FormatOut)
			{
				case AudioFormat.AIFF:
					m_numAiffFilesOut++;
					break;

				case AudioFormat.FLAC:
					m_numFlacFilesOut++;
					break;

				case AudioFormat.MP3:
					m_numMp3FilesOut++;
					break;

				case AudioFormat.OGG:
					m_numOggFilesOut++;
					break;

				case AudioFormat.WAVE:
					m_numWaveFilesOut++;
					break;
					
                default:
					// file extension do not match any known formats ..
					// check if the file extension is in the supported formats?
					string ext = "";
					// The output filename is preferred for the extension. An empty string, as when
					// nothing was written, falls back to the input filename.
					if (statistic.FilenameOut != "")
						ext = Path.GetExtension(statistic.FilenameOut);
					else
						ext = Path.GetExtension(statistic.FilenameIn);
					
					// Matching works as on the input side: case-insensitive, against each
					// supported format's extension, with no tally raised when nothing matches.
					foreach (AudioFormat a in AudioFileReader.SupportedAudioFormats) 
					{
						if (ext.Equals(AudioFileReader.GetExtensionUsingAudioFormat(a), StringComparison.InvariantCultureIgnoreCase)) 
						{
							switch (a) 
							{
								case AudioFormat.AIFF:
									m_numAiffFilesOut++;
									break;

								case AudioFormat.FLAC:
									m_numFlacFilesOut++;
									break;

								case AudioFormat.MP3:
									m_numMp3FilesOut++;
									break;

								case AudioFormat.OGG:
									m_numOggFilesOut++;
									break;

								case AudioFormat.WAVE:
									m_numWaveFilesOut++;
									break;
							}
						}
					}
					break;
			}
		}

	}
}
