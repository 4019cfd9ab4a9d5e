/*
 * Lets the user pick a reference file path and keeps a text box in step with the project's
 * single-file FileReference options. Load fills the text box from the stored Path through
 * SetSettings. Leave copies the text back through GetSettings, so typed or browsed edits are
 * handed to the project only when focus leaves the control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AudioBot.Controls.Single_File_Output
{
    public partial class ReferenceFileCtrl : UserControl
    {
        public ReferenceFileCtrl()
        {
            InitializeComponent();
        }

        private void m_btnReferenceFileBrowse_Click(object sender, EventArgs e)
        {
            // Cleared so the dialog opens without a file name carried over from an earlier pick.
            m_openFileDialog.FileName = "";
            m_openFileDialog.InitialDirectory = Program.Settings.DefaultSoundFolder;
            // The first filter entry is shown by default and accepts both .xml and .txt.
            m_openFileDialog.Filter = "Reference files(*.xml;*.txt)|*.xml;*.txt|Excel XML files|*.xml|Text files|*.txt|All files|*.*";
            m_openFileDialog.Multiselect = false;

            // On Cancel the text box keeps its previous path.
            if (m_openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_txtReferenceFile.Text = m_openFileDialog.FileName;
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
            // With no project loaded, the text box is left as it is.
            if (Program.Project != null)
            {
                SingleFileOptions.FileReferenceOptions FileReferenceOpts = Program.Project.Output.SingleFile.FileReference;
                m_txtReferenceFile.Text = FileReferenceOpts.Path;
            }
        }
              
        public void GetSettings()
        {       
            // With no project loaded there is nothing to write to.
            if (Program.Project != null)
            {
                SingleFileOptions.FileReferenceOptions FileReferenceOpts = Program.Project.Output.SingleFile.FileReference;
                FileReferenceOpts.Path = m_txtReferenceFile.Text;
            }
        }

        private void ReferenceFileCtrl_Load(object sender, EventArgs e)
        {
            BackColor = Program.CylerelLightGray;

            SetSettings();
        }

        private void ReferenceFileCtrl_Leave(object sender, EventArgs e)
        {
            GetSettings();
        }
    }
}
