/*
 * Lets the user choose an output folder and keeps a text box in step with the project's
 * single-file NewFolderSameName options. Load fills the text box from the stored Path through
 * SetSettings. Leave hands the text box value back through GetSettings, so edits reach the project
 * only when focus leaves the control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AudioBot.Controls.Single_File_Output
{
    public partial class SameFileNameNewFolderCtrl : UserControl
    {
        public SameFileNameNewFolderCtrl()
        {
            InitializeComponent();
        }

        private void m_btnSinglePathBrowse_Click(object sender, EventArgs e)
        {

            m_folderBrowserDialog.Description = "Select the folder where you want to save the files.";
            // Seeding the dialog with the current text opens it at the folder already entered, if
            // there is one.
            m_folderBrowserDialog.SelectedPath = m_txtSinglePath.Text;
            // Cancelling leaves the typed path untouched.
            if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                m_txtSinglePath.Text = m_folderBrowserDialog.SelectedPath;
            }
        }

        //***************************************************************
        // void SetSettings()
        // void GetSettings()
        // Description: reads/writes the GUI settings of form to global
        // struct
        //***************************************************************
        public void SetSettings()
        {
            // With no project loaded, the text box keeps whatever it already shows.
            if (Program.Project != null)
            {
                SingleFileOptions.NewFolderSameNameOptions NewFolderSameName = Program.Project.Output.SingleFile.NewFolderSameName;
                m_txtSinglePath.Text = NewFolderSameName.Path;
            }
        }

        public void GetSettings()
        {
            // With no project loaded there is nothing to write to.
            if (Program.Project != null)
            {
                SingleFileOptions.NewFolderSameNameOptions NewFolderSameName = Program.Project.Output.SingleFile.NewFolderSameName;
                NewFolderSameName.Path = m_txtSinglePath.Text;
            }
        }

        private void SameFileNameNewFolderCtrl_Load(object sender, EventArgs e)
        {
            BackColor = Program.CylerelLightGray;

            SetSettings();
        }

        /// <summary>
        /// Runs as focus leaves this control, so a path chosen here is passed to GetSettings before
        /// another control takes focus.
        /// </summary>
        private void SameFileNameNewFolderCtrl_Leave(object sender, EventArgs e)
        {
            GetSettings();
        }
    }
}
