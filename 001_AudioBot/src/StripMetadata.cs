/*
 * Marks the text metadata entries of each processed file for deletion and passes the audio on
 * unchanged. It marks either every text entry or only those whose name matches the chosen
 * attribute or custom name. Init resets a once-per-run flag and clears the optional log file at
 * most once per batch, using the static ClearedLogs set. The first Process call after Init does
 * the marking and appends a record of each marked entry to that log. Both the log clearing and the
 * log appends lock ClearedLogs, so items processed in parallel never touch the file at the same
 * time.
 */
using System;
using System.Text;
using AudioBotPlugIns;
using System.Windows.Forms;
using System.IO;

namespace AudioBot
{
    [AudioBotPluginAttribute(PlugInType.Processing)]
    public class StripMetadata : IProcessingPlugIn
    {
        /// <summary>
        /// Members other than Custom and All are matched against metadata names by their ToString
        /// text; All matches every text entry.
        /// </summary>
        public enum MetadataAttribute
        {
            Artist,
            Title,
            Album,
            Date,
            Comment,
            RootNote,
            Custom,
            All
        }

        // local storage for plug-in info
        private ProcessingPlugInInfo m_pluginInfo = new ProcessingPlugInInfo();

        private MetadataAttribute m_metadataAttribute = MetadataAttribute.All;
        /// <summary>
        /// The default selects All, the last entry of the list; the list order must match the enum
        /// order.
        /// </summary>
        [PlugInEnumParameter("Strip Mode", "The type of metadata to strip.", "", (short)MetadataAttribute.All, new string[] {"Artist", "Title", "Album", "Date", "Comment", "RootNote", "Custom", "All"})]
        public MetadataAttribute Attribute
        {
            get
            {
                return m_metadataAttribute;
            }
            set
            {
                m_metadataAttribute = value;
            }
        }

        /// <summary>
        /// Used only in Custom mode, and compared for exact, case-sensitive equality with each
        /// entry's name.
        /// </summary>
        private string m_metadataCustomName = "";
        [PlugInStringParameter("Metadata Custom Name", "Name of the metadata type that will be stripped when in 'Custom' mode.", "", StringType.Default)]
        public string MetadataCustomName
        {
            get
            {
                return m_metadataCustomName;
            }
            set
            {
                m_metadataCustomName = value;
            }
        }

        /// <summary>
        /// Empty disables logging; otherwise each stripped entry is appended here.
        /// </summary>
        private string m_file = "";
        /// <summary>
        /// This property hides System.IO.File inside the class, which is why Init names
        /// System.IO.File in full.
        /// </summary>
        [PlugInStringParameter("File", "File which will received all the stripped metadata.", "", StringType.FileWritePath)]
        public string File
        {
            get { return m_file; }
            set { m_file = value; }
        }

        /// <summary>
        /// Set after the first Process call following Init, so later segments skip the strip.
        /// </summary>
        bool m_performedStrip;

        #region IPlugIn Members

            public string Name
            {
                get { return "Strip Metadata"; }
            }

            public string Description
            {
                get { return "Removes all the metadata from the files."; }
            }

            public string Author
            {
                get { return "Cylerel"; }
            }

            public Guid GUID
            {
                get { return new Guid("52AC3EAC-2E00-464f-BE6A-C01E4A9D5461"); }
            }

            public Version Version
            {
                get { return new Version((1), (0), (0), (0)); }
            }

            public PlugInType Type
            {
                get { return PlugInType.Processing; }
            }

            public bool HasEditor
            {
                get { return false; }
            }

            /// <summary>
            /// Returns false without showing anything, matching HasEditor.
            /// </summary>
            public bool EditParameters()
            {
                return false;
            }

        #endregion

        #region IProcessingPlugIn Members

        public void Process(ref AudioFileSegment audioSegmentIn, ref AudioFileSegment audioSegmentOut, Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;

            // remove metadata
            if (!m_performedStrip)
            {
                // Entries are only flagged, never removed, so the backward walk only means the log
                // lists them last to first.
                for (int i = audioSegmentIn.MetaData.Count - 1; i >= 0; --i)
                {
                    // Non-text entries are left alone, even in All mode.
                    if (audioSegmentIn.MetaData[i] is AudioFile.MetadataText)
                    {
                        AudioFile.MetadataText metadataText = (audioSegmentIn.MetaData[i] as AudioFile.MetadataText);

                        string checkAttribute = "";

                        if (m_metadataAttribute == MetadataAttribute.Custom)
                        {
                            checkAttribute = m_metadataCustomName;
                        }
                        else if (m_metadataAttribute != MetadataAttribute.All)
                        {
                            checkAttribute = m_metadataAttribute.ToString();
                        }
                        
                        // In All mode every text entry matches; otherwise only an exact name match
                        // counts, e.g. Title mode flags only entries named "Title".
                        if ((m_metadataAttribute == MetadataAttribute.All) || (checkAttribute == metadataText.Name))
                        {
                            // log
                            if (File != "")
                            {
                                StreamWriter writer = null;

                                // Items run in parallel tasks: one append at a time, or a
                                // concurrent open fails and its entry is lost.
                                System.Threading.Monitor.Enter(ClearedLogs);
                                try
                                {
                                    // Opened in append mode with ASCII encoding, so characters
                                    // outside ASCII are written as question marks.
                                    writer = new StreamWriter(File, true, System.Text.Encoding.ASCII);
                                    writer.WriteLine("Stripped Metadata from: {0}", audioSegmentIn.FileName);
                                    writer.WriteLine("    Metadata name: {0}", metadataText.Name);
                                    writer.WriteLine("    Metadata text: {0}", metadataText.Text);
                                }
                                catch (Exception)
                                {
                                }
                                finally
                                {
                                    if (writer != null)
                                        writer.Close();
                                    // The lock is released in finally, so a failed write cannot
                                    // leave other items blocked.
                                    System.Threading.Monitor.Exit(ClearedLogs);
                                }
                            }

                            // The entry is flagged for deletion even when the log write failed,
                            // since this follows the try block.
                            metadataText.Mode = AudioFile.Metadata.UpdateMode.Delete;
                        }
                    }
                }

                // Set once all entries are checked, so each run strips only on its first segment.
                m_performedStrip = true;
            }

            // inform
            ProgressTracker progress = new ProgressTracker();
            // Reported complete at once; there is no sample work.
            progress.CompleteAndFire(progressUpdate);

            // swap buffers
            AudioFileSegment temp = audioSegmentIn;
            // The caller's output reference ends up holding the original segment, deletion flags
            // included.
            audioSegmentIn = audioSegmentOut;
            audioSegmentOut = temp;
        }

        /// <summary>Logs cleared in this batch; Batch empties it when a new batch starts.</summary>
        internal static readonly System.Collections.Generic.HashSet<string> ClearedLogs = new System.Collections.Generic.HashSet<string>();

        public void Init(Logger logger)
        {
            try
            {
                // Init runs for every batch item, so the log from any earlier run is cleared only
                // by the first item of a batch; errors here are swallowed.
                lock (ClearedLogs)
                    if ((File != "") && ClearedLogs.Add(File) && System.IO.File.Exists(File))
                        System.IO.File.Delete(File);

                m_performedStrip = false;
            }
            catch (Exception)
            {
            }
        }

        public void Terminate()
        {
        }

        public bool RequiresPerFileAnalysis
        {
            get { return false; }
        }

        /// <summary>
        /// Does nothing but report no cancellation.
        /// </summary>
        public void AnalyzeFile(AudioFile audioFileIn, AudioFile audioFileWork, Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;
        }

        public ProcessingPlugInInfo Info
        {
            get { return m_pluginInfo; }
        }

        #endregion
    }
}
