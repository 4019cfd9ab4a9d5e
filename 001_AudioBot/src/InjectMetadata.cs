/*
 * Writes one text metadata value into each processed file's metadata and leaves the audio
 * untouched. The value is named either by the selected attribute or by a custom name. Init clears
 * a flag, and the first Process call after it writes the value and raises the flag, so later
 * segments of the same run skip the write. Every Process call reports completion to the progress
 * callback and then swaps the two segment references, handing the unchanged input on as the
 * output.
 */
using System;
using AudioBotPlugIns;
using System.Windows.Forms;

namespace AudioBot
{
    [AudioBotPluginAttribute(PlugInType.Processing)]
    public class InjectMetadata : IProcessingPlugIn
    {
        /// <summary>
        /// Except for Custom, each member's ToString name is the metadata name that Process writes,
        /// so renaming a member changes the name stored in files.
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
        }

        // local storage for plug-in info
        private ProcessingPlugInInfo m_pluginInfo = new ProcessingPlugInInfo();

        private MetadataAttribute m_metadataAttribute = MetadataAttribute.Custom;
        /// <summary>
        /// The default selects Custom, matching the field's initial value; the list order must
        /// match the enum order.
        /// </summary>
        [PlugInEnumParameter("Metadata Attribute", "Metadata attribute to inject.", "", (short)MetadataAttribute.Custom, new string[] { "Artist", "Title", "Album", "Date", "Comment", "RootNote", "Custom" })]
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
        /// Used only when Attribute is Custom, and passed through as the metadata name without any
        /// check.
        /// </summary>
        private string m_metadataCustomName = "";
        [PlugInStringParameter("Metadata Custom Name", "Name of the metadata object to add when the 'custom' attribute is selected.", "", StringType.Default)]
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
        /// The value written under the chosen name; every file of the run gets the same text.
        /// </summary>
        private string m_metadataText = "";
        [PlugInStringParameter("Metadata Text", "Text to add to the metadata object.", "", StringType.Default)]
        public string MetadataText
        {
            get
            {
                return m_metadataText;
            }
            set
            {
                m_metadataText = value;
            }
        }

        /// <summary>
        /// Set by the first Process call after Init and cleared only by Init, so the metadata is
        /// written once per run rather than once per segment.
        /// </summary>
        bool m_performedSet;

        #region IPlugIn Members

        public string Name
        {
            get { return "Inject Metadata"; }
        }

        public string Description
        {
            get { return "Adds the same metadata to all the files."; }
        }

        public string Author
        {
            get { return "Cylerel"; }
        }

        public Guid GUID
        {
            get { return new Guid("BA190F8A-3EDB-4452-8867-EEF6406FD996"); }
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
        /// Returns false and shows nothing, consistent with HasEditor being false.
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

            // set metadata
            if (!m_performedSet)
            {
                string metaDataAttribute = "";
                // Custom takes the user's name; any other member uses its enum name, e.g. RootNote
                // gives the name "RootNote".
                if (m_metadataAttribute == MetadataAttribute.Custom)
                {
                    metaDataAttribute = m_metadataCustomName;
                }
                else
                {
                    metaDataAttribute = m_metadataAttribute.ToString();
                }
                // The value goes into the input segment's metadata, and that segment becomes the
                // output after the swap below.
                AudioMetadataUtils.SetAudioBotMetaDataValueText(audioSegmentIn.MetaData, metaDataAttribute, m_metadataText);

                m_performedSet = true;
            }

            // inform
            ProgressTracker progress = new ProgressTracker();
            // Progress is reported complete at once because there is no per-sample work.
            progress.CompleteAndFire(progressUpdate);

            // swap buffers
            AudioFileSegment temp = audioSegmentIn;
            // After the swap the caller's output reference holds the original segment with its
            // metadata change, and the input reference holds the former output buffer.
            audioSegmentIn = audioSegmentOut;
            audioSegmentOut = temp;
        }

        public void Init(Logger logger)
        {
            // Re-arms the one-time write so the next run sets the metadata again.
            m_performedSet = false;
        }

        public void Terminate()
        {
        }

        public bool RequiresPerFileAnalysis
        {
            get { return false; }
        }

        /// <summary>
        /// Does nothing but report no cancellation; RequiresPerFileAnalysis is false.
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
