/*
 * A WinForms panel that hosts one group-exporters control, refreshes that control when the panel
 * loads, and passes the child's SwitchChanged on to listeners as its own ProjectChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AudioBot
{
    public class OutputControl : UserControl
    {
        private IContainer components;
        private AudioBot.Controls.GroupExportersControl m_groupExporterCtrl;

        public event EventHandler ProjectChanged;

        public OutputControl()
        {
            InitializeComponent();
            // This forwarding lets the host form react to exporter switch changes without
            // referencing the inner control.
            m_groupExporterCtrl.SwitchChanged += delegate { OnProjectChanged(EventArgs.Empty); };
        }

        private void OutputControl_Load(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Update controls
        /// </summary>
        public void UpdateControls()
        {            
            m_groupExporterCtrl.UpdateControls();
        }

        private void OnProjectChanged(EventArgs args)
        {
            if (ProjectChanged != null)
            {
                ProjectChanged(this, args);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The null check is needed because InitializeComponent never creates this container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_groupExporterCtrl = new AudioBot.Controls.GroupExportersControl();
            SuspendLayout();
            // 
            // m_groupExporterCtrl
            // 
            m_groupExporterCtrl.BackColor = Color.FromArgb(62, 62, 62);
            m_groupExporterCtrl.BorderStyle = BorderStyle.FixedSingle;
            m_groupExporterCtrl.Location = new Point(3, 3);
            m_groupExporterCtrl.Name = "m_groupExporterCtrl";
            m_groupExporterCtrl.Size = new Size(708, 565);
            m_groupExporterCtrl.TabIndex = 52;
            // 
            // OutputControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(42, 42, 42);
            Controls.Add(m_groupExporterCtrl);
            Name = "OutputControl";
            Size = new Size(727, 590);
            Load += new EventHandler(OutputControl_Load);
            ResumeLayout(false);
        }
    }    
}
