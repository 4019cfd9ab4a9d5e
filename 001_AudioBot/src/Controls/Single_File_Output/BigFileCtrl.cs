/*
 * Edits the single-file "big file" output options of the current project: the target path and the
 * silence inserted between sounds, in milliseconds. The options load into the controls on Load and
 * are written back on Leave. Both directions do nothing while Program.Project is null.
 */
using System;
using System.Windows.Forms;

namespace AudioBot.Controls.Single_File_Output
{
    public partial class BigFileCtrl : UserControl
    {
        public BigFileCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the user pick the target path, starting in the default sound folder and asking
        /// before overwriting.
        /// </summary>
        private void m_btnBigFileNameBrowse_Click(object sender, EventArgs e)
        {
            m_saveFileDialog.InitialDirectory = Program.Settings.DefaultSoundFolder;
            m_saveFileDialog.Filter = cylerel.Io.AudioFileWriter.FileFilterSave;
            m_saveFileDialog.OverwritePrompt = true;
            if(m_saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_txtBigFileName.Text = m_saveFileDialog.FileName;
            }
        }

        public void SetSettings()
        {
            if (Program.Project != null)
            {
                SingleFileOptions.BigFileOptions opt = Program.Project.Output.SingleFile.BigFile;
                m_txtBigFileName.Text = opt.Path;
                // The spin box allows 0 to 100000, and a stored duration outside that range makes
                // the Value assignment throw.
                m_numSilenceDuration.Value = (decimal)opt.SilenceDuration;
            }
        }

        public void GetSettings()
        {
            if (Program.Project != null)
            {
                SingleFileOptions.BigFileOptions opt = Program.Project.Output.SingleFile.BigFile;
                opt.Path = m_txtBigFileName.Text;
                // The spin box shows no decimal places, so its value is a whole number from 0 to
                // 100000 and fits a uint.
                opt.SilenceDuration = (uint)m_numSilenceDuration.Value;
            }
        }

        private void BigFileCtrl_Load(object sender, EventArgs e)
        {
            BackColor = Program.CylerelLightGray;
            SetSettings();
        }

        /// <summary>
        /// Leave saves the edits back to the project whenever focus moves out of the control.
        /// </summary>
        private void BigFileCtrl_Leave(object sender, EventArgs e)
        {
            GetSettings();
        }

    }
}
