/*
 * Edits only the file-name item list of the project's single-file SameFolderNewName options; these
 * options have no folder path. On Load, the stored items are copied into the builder control. On
 * Leave, the builder's items are copied back. Both steps are skipped when no project is loaded.
 */
using AudioBot.Controls;
using System;
using System.Drawing.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using cylerel;

namespace AudioBot.Controls.Single_File_Output
{
    public partial class NewFileNameSameFolderCtrl : UserControl
    {
        public NewFileNameSameFolderCtrl()
        {
            InitializeComponent();
        }

        #region GUI config methods

        /// <summary>
        /// Leaves the builder untouched when Program.Project is null.
        /// </summary>
        public void SetSettings()
        {
            if (Program.Project != null)
            {
                SingleFileOptions.SameFolderNewNameOptions sameFolderNewName =
                    Program.Project.Output.SingleFile.SameFolderNewName;
                m_fileNameBuilderCtrl.Items = sameFolderNewName.Items;
            }
        }

        /// <summary>
        /// Has no null check of its own; callers must ensure a project is loaded.
        /// </summary>
        public void GetSettings()
        {
            SingleFileOptions.SameFolderNewNameOptions sameFolderNewName =
                Program.Project.Output.SingleFile.SameFolderNewName;
            sameFolderNewName.Items = m_fileNameBuilderCtrl.Items;
        }

        #endregion

        private void NewFileNameSameFolderCtrl_Load(object sender, EventArgs e)
        {
            this.BackColor = Program.CylerelLightGray;
            SetSettings();
        }

        /// <summary>
        /// Edits reach the project only here, when focus leaves the control.
        /// </summary>
        private void NewFileNameSameFolderCtrl_Leave(object sender, EventArgs e)
        {
            if (Program.Project != null)
                GetSettings();
        }
    }
}
