/*
 * A settings panel for the XML exporter that edits the shared options object at
 * Program.Project.Output.XML. On Load it fills the encoding list and copies the stored options
 * into the widgets through SetSettings. When focus leaves the panel, GetSettings writes the widget
 * values back into that same object. The browse button only puts a chosen file path into the path
 * box.
 */
namespace AudioBot.Controls.Exporters
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using cylerel.Controls;
    using cylerelAudioExporter;

    public class XMLControl : UserControl
    {
        private IContainer components = null;
        private cylerelCheckbox m_chkExportAudioInfo;
        private cylerelCheckbox m_chkExportFileInfo;
        private cylerelButton m_btnExportPathBrowse;
        private System.Windows.Forms.Label label1;
        private TextBox m_txtExportPath;
        private System.Windows.Forms.NumericUpDown m_numIndentation;
        private System.Windows.Forms.Label label2;
        private ComboBox m_cbEncoding;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private TextBox m_textComment;
        private SaveFileDialog m_saveFileDialog;
        private cylerelGroupbox cylerelGroupbox1;

        public XMLControl()
        {
            this.InitializeComponent();
        }

        private void XMLControl_Load(object sender, EventArgs e)
        {
            // Names are added in the order Enum.GetNames returns them, which is by underlying
            // value. SetSettings and GetSettings treat a name's list position as the encoding's
            // numeric value.
            string[] encodingNames = Enum.GetNames(typeof(XMLOptions.EncodingType));

            foreach (string s in encodingNames)
            {
                this.m_cbEncoding.Items.Add(s);
            }

            // Load settings
            SetSettings();
        }

        // Export path button
        private void m_btnExportPathBrowse_Click(object sender, EventArgs e)
        {
            string initialDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // With a path already typed, the dialog opens in that path's folder. Otherwise it
            // opens in the user's Personal (Documents) folder.
            if (this.m_txtExportPath.Text != "")
            {
                initialDir = Path.GetDirectoryName(this.m_txtExportPath.Text);
            }

            this.m_saveFileDialog.InitialDirectory = initialDir;
            this.m_saveFileDialog.FileName = "";
            this.m_saveFileDialog.Filter = "XML files|*.xml|All files|*.*";
            this.m_saveFileDialog.OverwritePrompt = true;

            if (this.m_saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.m_txtExportPath.Text = this.m_saveFileDialog.FileName;
            }
        }

        public void SetSettings()
        {
            // Options
            XMLOptions options = Program.Project.Output.XML;
            this.m_txtExportPath.Text = options.ExportPath;
            this.m_textComment.Text = options.Comment;
            this.m_chkExportAudioInfo.Checked = options.ExportAudioInfo;
            this.m_chkExportFileInfo.Checked = options.ExportFileInfo;
            // The designer sets Maximum to 20 and leaves Minimum at its default of 0. A stored
            // indentation outside 0 to 20 makes this assignment throw.
            this.m_numIndentation.Value = (decimal)options.Indentation;
            this.m_cbEncoding.SelectedIndex = (int)options.Encoding;
        }

        public void GetSettings()
        {
            // Options
            XMLOptions options = Program.Project.Output.XML;
            options.ExportAudioInfo = m_chkExportAudioInfo.Checked;
            options.ExportFileInfo = m_chkExportFileInfo.Checked;
            options.Comment = this.m_textComment.Text;
            options.ExportPath = m_txtExportPath.Text;
            options.Indentation = (int)m_numIndentation.Value;
            options.Encoding = (XMLOptions.EncodingType)this.m_cbEncoding.SelectedIndex;
        }

        // Save settings
        private void XMLControl_Leave(object sender, EventArgs e)
        {
            // Leave fires when focus moves out of this control to another one. Edits only reach
            // the project options at that point.
            GetSettings();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's component container is disposed only on an explicit Dispose call, not
            // during finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_chkExportAudioInfo = new cylerelCheckbox();
            this.m_chkExportFileInfo = new cylerelCheckbox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtExportPath = new TextBox();
            this.m_numIndentation = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cbEncoding = new ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_textComment = new TextBox();
            this.m_saveFileDialog = new SaveFileDialog();
            this.m_btnExportPathBrowse = new cylerelButton();
            this.cylerelGroupbox1 = new cylerelGroupbox();

            ((System.ComponentModel.ISupportInitialize)(this.m_numIndentation)).BeginInit();
            ((System.Windows.Forms.Control)cylerelGroupbox1).SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chkExportAudioInfo
            // 
            this.m_chkExportAudioInfo.AutoSize = true;
            this.m_chkExportAudioInfo.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point,
                                                      ((byte)(0)));
            this.m_chkExportAudioInfo.ForeColor = Color.Silver;
            this.m_chkExportAudioInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chkExportAudioInfo.Location = new Point(133, 41);
            this.m_chkExportAudioInfo.Name = "m_chkExportAudioInfo";
            this.m_chkExportAudioInfo.Size = new System.Drawing.Size(116, 18);
            this.m_chkExportAudioInfo.TabIndex = 56;
            this.m_chkExportAudioInfo.Text = "Export audio info";
            // 
            // m_chkExportFileInfo
            // 
            this.m_chkExportFileInfo.AutoSize = true;
            this.m_chkExportFileInfo.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.m_chkExportFileInfo.ForeColor = System.Drawing.Color.Silver;
            this.m_chkExportFileInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chkExportFileInfo.Location = new System.Drawing.Point(23, 41);
            this.m_chkExportFileInfo.Name = "m_chkExportFileInfo";
            this.m_chkExportFileInfo.Size = new System.Drawing.Size(101, 18);
            this.m_chkExportFileInfo.TabIndex = 57;
            this.m_chkExportFileInfo.Text = "Export file info";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 14);
            this.label1.TabIndex = 54;
            this.label1.Text = "Path";
            // 
            // m_txtExportPath
            // 
            this.m_txtExportPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.m_txtExportPath.ForeColor = System.Drawing.Color.Black;
            this.m_txtExportPath.Location = new System.Drawing.Point(40, 3);
            this.m_txtExportPath.Name = "m_txtExportPath";
            this.m_txtExportPath.Size = new System.Drawing.Size(272, 22);
            this.m_txtExportPath.TabIndex = 53;
            // 
            // m_numIndentation
            // 
            this.m_numIndentation.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.m_numIndentation.ForeColor = System.Drawing.Color.Black;
            this.m_numIndentation.Location = new System.Drawing.Point(97, 76);
            this.m_numIndentation.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.m_numIndentation.Name = "m_numIndentation";
            this.m_numIndentation.Size = new System.Drawing.Size(41, 22);
            this.m_numIndentation.TabIndex = 58;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(13, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 14);
            this.label2.TabIndex = 54;
            this.label2.Text = "Indentation";
            // 
            // m_cbEncoding
            // 
            this.m_cbEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbEncoding.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.m_cbEncoding.ForeColor = System.Drawing.Color.Black;
            this.m_cbEncoding.FormattingEnabled = true;
            this.m_cbEncoding.Location = new System.Drawing.Point(97, 104);
            this.m_cbEncoding.Name = "m_cbEncoding";
            this.m_cbEncoding.Size = new System.Drawing.Size(81, 22);
            this.m_cbEncoding.TabIndex = 59;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Silver;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(28, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 14);
            this.label3.TabIndex = 54;
            this.label3.Text = "Encoding";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.label4.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Silver;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(26, 136);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 14);
            this.label4.TabIndex = 54;
            this.label4.Text = "Comment";
            // 
            // m_textComment
            // 
            this.m_textComment.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.m_textComment.ForeColor = System.Drawing.Color.Black;
            this.m_textComment.Location = new System.Drawing.Point(97, 132);
            this.m_textComment.Name = "m_textComment";
            this.m_textComment.Size = new System.Drawing.Size(305, 22);
            this.m_textComment.TabIndex = 53;
            // 
            // m_btnExportPathBrowse
            // 
            this.m_btnExportPathBrowse.BackColor = System.Drawing.Color.Transparent;
            this.m_btnExportPathBrowse.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnExportPathBrowse.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_btnExportPathBrowse.ButtonText = "...";
            this.m_btnExportPathBrowse.CornerRadius = 4;
            this.m_btnExportPathBrowse.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(0)));
            this.m_btnExportPathBrowse.ForeColor = System.Drawing.Color.Silver;
            this.m_btnExportPathBrowse.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_btnExportPathBrowse.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.m_btnExportPathBrowse.Location = new System.Drawing.Point(318, 3);
            this.m_btnExportPathBrowse.Name = "m_btnExportPathBrowse";
            this.m_btnExportPathBrowse.Pressed = false;
            this.m_btnExportPathBrowse.Size = new System.Drawing.Size(27, 23);
            this.m_btnExportPathBrowse.TabIndex = 55;
            this.m_btnExportPathBrowse.Toggle = false;
            this.m_btnExportPathBrowse.Click += new System.EventHandler(this.m_btnExportPathBrowse_Click);
            // 
            // cylerelGroupbox1
            // 
            ((System.Windows.Forms.Control)cylerelGroupbox1).BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            cylerelGroupbox1.ColorBorder = System.Drawing.Color.Silver;
            cylerelGroupbox1.ColorSection = System.Drawing.Color.FromArgb(82, 82, 82);
            cylerelGroupbox1.ColorText = System.Drawing.Color.Orange;
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)m_chkExportAudioInfo);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)m_cbEncoding);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)label4);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)m_chkExportFileInfo);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)m_numIndentation);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)m_textComment);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)label3);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Controls.Add((System.Windows.Forms.Control)label2);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Location = new System.Drawing.Point(6, 53);
            ((System.Windows.Forms.Control)cylerelGroupbox1).Name = "cylerelGroupbox1";
            ((System.Windows.Forms.Control)cylerelGroupbox1).Size = new System.Drawing.Size(439, 176);
            ((System.Windows.Forms.Control)cylerelGroupbox1).TabIndex = 89;
            cylerelGroupbox1.TabStop = false;
            ((System.Windows.Forms.Control)cylerelGroupbox1).Text = "Options";
            // 
            // XMLControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(62, 62, 62);
            this.Controls.Add((System.Windows.Forms.Control)cylerelGroupbox1);
            this.Controls.Add((System.Windows.Forms.Control)this.m_btnExportPathBrowse);
            this.Controls.Add((System.Windows.Forms.Control)this.label1);
            this.Controls.Add((System.Windows.Forms.Control)this.m_txtExportPath);
            this.Name = "XMLControl";
            this.Size = new System.Drawing.Size(474, 247);
            this.Load += new System.EventHandler(XMLControl_Load);
            this.Leave += new System.EventHandler(this.XMLControl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.m_numIndentation)).EndInit();
            ((System.Windows.Forms.Control)cylerelGroupbox1).ResumeLayout(false);
            ((System.Windows.Forms.Control)cylerelGroupbox1).PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
