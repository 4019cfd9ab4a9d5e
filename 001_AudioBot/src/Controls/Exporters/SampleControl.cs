/*
 * Edits the project's single-file output options: the file output mode, the output format, two
 * processing-chain flags, and six sub-panes, one per mode. On load it fills both combo boxes,
 * stacks the sub-panes at one spot, and copies the project's settings into the controls through
 * SetSettings. GetSettings writes the controls back into Program.Project.Output.SingleFile and
 * then asks each sub-pane to write its own part. Format and checkbox changes save at once unless
 * m_ignoreFormatComboBoxEvents is set; mode changes save only when the control is left or another
 * save runs.
 */
using System;
using System.Windows.Forms;
using cylerel.Io;
using cylerel.Controls;
using AudioBot.Controls.Single_File_Output;
using System.Drawing;

namespace AudioBot.Controls.Exporters
{
    public partial class SampleControl : UserControl
    {
        /// <summary>
        /// Placeholder entry at index 0 of the format box; GetSettings maps it to Preserve and any
        /// other entry to Convert.
        /// </summary>
        private const string OriginalFormat = "original format";

        /// <summary>
        /// While true, the format and checkbox handlers return without calling GetSettings, so
        /// programmatic changes are not written back into the project.
        /// </summary>
        private bool m_ignoreFormatComboBoxEvents;

        public SampleControl()
        {
            InitializeComponent();
        }

        private void SampleControl_Load(object sender, EventArgs e)
        {
            // Set before filling the format box, because selecting index 0 here would otherwise
            // fire SelectedIndexChanged and save before the project's settings are loaded.
            m_ignoreFormatComboBoxEvents = true;

            //file modes
            m_cbFileOutputMode.Items.Add("replace files with processed ones");
            // Item positions matter: the index is cast to and from SingleFileOptions.OutputMode,
            // and UpdatePanes ties indices 1 to 6 to panes, so "replace" at index 0 shows no pane.
            m_cbFileOutputMode.Items.Add("write in same folder with new file names");
            m_cbFileOutputMode.Items.Add("write in new folder with new file names");
            m_cbFileOutputMode.Items.Add("write in a new folder with same file names");
            m_cbFileOutputMode.Items.Add("write in flat folder with unique names");
            m_cbFileOutputMode.Items.Add("get new names from reference file");
            m_cbFileOutputMode.Items.Add("write in one single file");

            // output format
            int index = m_cbOutputFormat.Items.Add(OriginalFormat);
            m_cbOutputFormat.SelectedIndex = index;
            // Formats are listed by their ToString text, which GetSettings matches against this
            // same enumeration to recover the value.
            foreach (AudioFormat fmt in AudioFileWriter.SupportedAudioFormats)
            {
                m_cbOutputFormat.Items.Add(fmt.ToString());
            }
            
            // Every pane gets one size and one top-left point 10 pixels under the label, replacing
            // the designer layout; with the label at (27, 43) and 14 high that is (27, 67).
            Point svTop = new Point(m_labelFileOutput.Left, m_labelFileOutput.Bottom + 10);
            Size svSize = new Size(500, 130);

            m_flatFolderCtrl.Size = svSize;
            m_newFileNameNewFolderCtrl.Size = svSize;
            m_newFileNameSameFolderCtrl.Size = svSize;
            m_sameFileNameNewFolderCtrl.Size = svSize;
            m_referenceFileCtrl.Size = svSize;
            m_bigFileCtrl.Size = svSize;//big file

            m_flatFolderCtrl.Location = svTop;
            m_newFileNameNewFolderCtrl.Location = svTop;
            m_newFileNameSameFolderCtrl.Location = svTop;
            m_sameFileNameNewFolderCtrl.Location = svTop;
            m_referenceFileCtrl.Location = svTop;
            m_bigFileCtrl.Location = svTop;//bigfile


            // With no mode selected yet (index -1) this hides every pane; SetSettings then sets
            // the mode index, whose change handler runs UpdatePanes again.
            UpdatePanes();        
            SetSettings();

            // From here on, user edits to the format box and checkboxes save immediately.
            m_ignoreFormatComboBoxEvents = false;

            cylerelGroupbox1.ColorSection = System.Drawing.Color.FromArgb(82, 82, 82);
            Renaming.ColorSection = System.Drawing.Color.FromArgb(82, 82, 82);
        }

        /// <summary>
        /// Shows at most one pane, chosen by the mode index; indices 0 and -1 leave all panes
        /// hidden.
        /// </summary>
        private void UpdatePanes()
        {
            m_flatFolderCtrl.Visible = m_cbFileOutputMode.SelectedIndex == 4;
            m_newFileNameNewFolderCtrl.Visible = m_cbFileOutputMode.SelectedIndex == 2;
            m_newFileNameSameFolderCtrl.Visible = m_cbFileOutputMode.SelectedIndex == 1;
            m_sameFileNameNewFolderCtrl.Visible = m_cbFileOutputMode.SelectedIndex == 3;
            m_referenceFileCtrl.Visible = m_cbFileOutputMode.SelectedIndex == 5;
            m_bigFileCtrl.Visible = m_cbFileOutputMode.SelectedIndex == 6;//bigfile

        }

        public void SetSettings()
        {
            //validate
            if (Program.Project != null)
            {
                //mark receovering flag, no need for events
                SingleFileOptions sfo = Program.Project.Output.SingleFile;
                // The stored enum's integer value is used directly as the list index, so the enum
                // order must match the item order.
                m_cbFileOutputMode.SelectedIndex = (int)sfo.Mode;
                // This stops the format selection and the checkboxes below from saving straight
                // back into the project before the sub-panes are refreshed.
                m_ignoreFormatComboBoxEvents = true;
                switch (sfo.FormatMode)
                {
                    case SingleFileOptions.OutputFormatMode.Preserve:
                        m_cbOutputFormat.SelectedItem = OriginalFormat;
                        break;
                    case SingleFileOptions.OutputFormatMode.Convert:
                        // OverridenFormat is kept as an int and turned back into the format's text
                        // to select the matching item.
                        m_cbOutputFormat.SelectedItem = ((AudioFormat)sfo.OverridenFormat).ToString();
                        break;
                }
                m_chkRetainChainFormat.Checked = sfo.KeepChainFormatModifications;
                m_chkClipChainOutput.Checked = sfo.ClipChainOutput;
                m_ignoreFormatComboBoxEvents = false;

                //big file
                m_bigFileCtrl.SetSettings();
                m_newFileNameNewFolderCtrl.SetSettings();
                m_newFileNameSameFolderCtrl.SetSettings();
                m_referenceFileCtrl.SetSettings();
                m_sameFileNameNewFolderCtrl.SetSettings();
                m_flatFolderCtrl.SetSettings();
            }
        }

        /// <summary>
        /// Every sub-pane saves its settings, whether or not it is visible.
        /// </summary>
        public void GetSettings()
        {
            SingleFileOptions sfo = Program.Project.Output.SingleFile;
            sfo.Mode = (SingleFileOptions.OutputMode)m_cbFileOutputMode.SelectedIndex;
            if((string)m_cbOutputFormat.SelectedItem == OriginalFormat)
            {
                sfo.FormatMode = SingleFileOptions.OutputFormatMode.Preserve;
            }
            else
            {
                sfo.FormatMode = SingleFileOptions.OutputFormatMode.Convert;

                // Stores the int value of the format whose text matches the selection; if none
                // matches, OverridenFormat keeps its previous value.
                foreach (AudioFormat fmt in AudioFileWriter.SupportedAudioFormats)
                {
                    if (fmt.ToString() == (string)m_cbOutputFormat.SelectedItem)
                    {
                        sfo.OverridenFormat = (int)fmt;
                        break;
                    }
                }
            }
            sfo.KeepChainFormatModifications = m_chkRetainChainFormat.Checked;
            sfo.ClipChainOutput = m_chkClipChainOutput.Checked;

            //big file
            m_bigFileCtrl.GetSettings();
            m_newFileNameNewFolderCtrl.GetSettings();
            m_newFileNameSameFolderCtrl.GetSettings();
            m_referenceFileCtrl.GetSettings();
            m_sameFileNameNewFolderCtrl.GetSettings();
            m_flatFolderCtrl.GetSettings();
        }

        /// <summary>
        /// The only handler here that saves a mode change made in the combo box.
        /// </summary>
        private void SampleControl_Leave(object sender, EventArgs e)
        {
            GetSettings();
        }

        private void m_cbOutputFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_ignoreFormatComboBoxEvents) return;
            GetSettings();
        }

        /// <summary>
        /// Only toggles pane visibility; the mode itself is not written to the project here.
        /// </summary>
        private void m_cbFileOutputMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePanes();
        }

        /// <summary>
        /// Guarded like the format box, so SetSettings can set the box without saving.
        /// </summary>
        private void m_chkRetainChainFormat_CheckedChanged(object sender, EventArgs e)
        {
            if (m_ignoreFormatComboBoxEvents) return;
            GetSettings();
        }

        private void m_chkClipChainOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (m_ignoreFormatComboBoxEvents) return;
            GetSettings();
        }


    }
}
