/*
 * Edits the project's single-file NewFolderNewName options, which hold a destination folder path
 * and the list of file-name items shown in the builder control. On Load, both values are copied
 * from Program.Project into the text box and the builder. The browse button can replace the path
 * through a folder dialog. On Leave, both are written back to the project. Until then, edits stay
 * in the controls.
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
    public partial class NewFileNameNewFolderCtrl : UserControl
    {
        public NewFileNameNewFolderCtrl()
        {
            InitializeComponent();
        }

        #region Control events

        /// <summary>
        /// Opens the dialog at the typed path; only an OK result replaces the text box contents.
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
        /// Fills the path and the name items from the project; when no project is loaded, neither
        /// control is changed.
        /// </summary>
        public void SetSettings()
        {
            if (Program.Project != null)
            {
                SingleFileOptions.NewFolderNewNameOptions newFolderNewName =
                    Program.Project.Output.SingleFile.NewFolderNewName;
                m_txtSinglePath.Text = newFolderNewName.Path;
                // Hands the stored item list to the builder control, which shows it for editing.
                m_fileNameBuilderCtrl.Items = newFolderNewName.Items;
            }
        }

        /// <summary>
        /// Stores the path text and the builder's current items; there is no Program.Project null
        /// check here, so it must run only when a project exists, as the Leave handler ensures.
        /// </summary>
        public void GetSettings()
        {
            SingleFileOptions.NewFolderNewNameOptions newFolderNewName =
                Program.Project.Output.SingleFile.NewFolderNewName;
            newFolderNewName.Path = m_txtSinglePath.Text;
            newFolderNewName.Items = m_fileNameBuilderCtrl.Items;
        }

        #endregion

        /// <summary>
        /// Sets the colour first, then loads the values.
        /// </summary>
        private void NewFileNameNewFolderCtrl_Load(object sender, EventArgs e)
        {
            this.BackColor = Program.CylerelLightGray;
            SetSettings();
        }

        /// <summary>
        /// Saves edits only when focus leaves the control and a project is loaded.
        /// </summary>
        private void NewFileNameNewFolderCtrl_Leave(object sender, EventArgs e)
        {
            if (Program.Project != null)
                GetSettings();
        }

    }
}
