/*
 * Lets the user set the folder path kept in the project's single-file NewFolderFlat options. On
 * Load, the stored path is copied into the text box. The browse button can replace that text
 * through a folder dialog. On Leave, the text is written back to the project. Until Leave fires,
 * edits live only in the text box and the project keeps the old value.
 */
using AudioBot.Controls;
using System;
using System.ComponentModel;
using System.Drawing.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using cylerel;

namespace AudioBot.Controls.Single_File_Output
{
    public partial class FlatFolderCtrl : UserControl
    {
        public FlatFolderCtrl()
        {
            InitializeComponent();
        }

        #region Control events

        /// <summary>
        /// Seeds the dialog with the typed path so it opens there; any result other than OK leaves
        /// the text box as it was.
        /// </summary>
        private void m_btnSinglePathBrowse_Click(object sender, EventArgs e)
        {
            m_folderBrowserDialog.Description =
                "Select the folder where you want to save the files.";
            m_folderBrowserDialog.SelectedPath = m_txtSinglePath.Text;

            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                m_txtSinglePath.Text = m_folderBrowserDialog.SelectedPath;
            }
        }

        #endregion

        #region GUI config methods

        /// <summary>
        /// Copies the stored path into the text box; with no project loaded nothing changes and the
        /// box keeps its current text.
        /// </summary>
        public void SetSettings()
        {
            if (Program.Project != null)
            {
                SingleFileOptions.NewFolderFlatOptions newFolderFlat = 
                    Program.Project.Output.SingleFile.NewFolderFlat;
                m_txtSinglePath.Text = newFolderFlat.Path;
            }
        }

        /// <summary>
        /// Writes the text back exactly as typed, empty text included; unlike SetSettings it does
        /// not check Program.Project, so callers must ensure a project exists.
        /// </summary>
        public void GetSettings()
        {
            SingleFileOptions.NewFolderFlatOptions newFolderFlat =
                Program.Project.Output.SingleFile.NewFolderFlat;
            newFolderFlat.Path = m_txtSinglePath.Text;
        }

        #endregion

        /// <summary>
        /// Applies the shared background colour, then fills the field from the project.
        /// </summary>
        private void FlatFolderCtrl_Load(object sender, EventArgs e)
        {
            this.BackColor = Program.CylerelLightGray;
            SetSettings();
        }

        /// <summary>
        /// Leave is where edits reach the project; the null check guards GetSettings, which has
        /// none of its own.
        /// </summary>
        private void FlatFolderCtrl_Leave(object sender, EventArgs e)
        {
            if (Program.Project != null)
                GetSettings();
        }

    }
}
