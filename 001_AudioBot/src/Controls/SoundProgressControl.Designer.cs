namespace AudioBot.Controls
{
    partial class SoundProgressControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundProgressControl));
            cylerel.Controls.MarkerDisplayParameters markerDisplayParameters1 = new cylerel.Controls.MarkerDisplayParameters();
            cylerel.Controls.RegionDisplayParameters regionDisplayParameters1 = new cylerel.Controls.RegionDisplayParameters();
            this.signalDisplay1 = new cylerel.Controls.SignalDisplay();
            this.m_txtFileName = new System.Windows.Forms.Label();
            this.m_txtTasks = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // signalDisplay1
            // 
            this.signalDisplay1.AcceptDroppedFiles = false;
            this.signalDisplay1.AllowDrop = true;
            this.signalDisplay1.BackAngle = 45F;
            this.signalDisplay1.BackgroundColor1 = System.Drawing.Color.LightSteelBlue;
            this.signalDisplay1.BackgroundColor2 = System.Drawing.Color.LightSlateGray;
            this.signalDisplay1.DisplayEndOffset = ((uint)(0u));
            this.signalDisplay1.DisplayStartOffset = ((uint)(0u));
            this.signalDisplay1.EdgeColor = System.Drawing.Color.Black;
            this.signalDisplay1.FeatureData = ((System.Collections.Generic.List<System.Drawing.PointF>)(resources.GetObject("signalDisplay1.FeatureData")));
            this.signalDisplay1.FeaturePalette = cylerel.Controls.Palettes.Mono;
            this.signalDisplay1.FillingMode = cylerel.Controls.SignalDisplayParameters.FillingMode.Center;
            this.signalDisplay1.Location = new System.Drawing.Point(3, 3);
            markerDisplayParameters1.DisplayLabel = true;
            markerDisplayParameters1.FontName = "Arial";
            markerDisplayParameters1.FontSize = ((ushort)(10));
            markerDisplayParameters1.FontStyle = System.Drawing.FontStyle.Regular;
            markerDisplayParameters1.LabelColor = System.Drawing.Color.Yellow;
            markerDisplayParameters1.LabelPosition = cylerel.Controls.MarkerDisplayParameters.MarkerLabelPosition.Top;
            markerDisplayParameters1.MarkerColor = System.Drawing.Color.Red;
            this.signalDisplay1.MarkerParameters = markerDisplayParameters1;
            this.signalDisplay1.Markers = ((System.Collections.Generic.List<cylerel.Segment<float>>)(null));
            this.signalDisplay1.Name = "signalDisplay1";
            regionDisplayParameters1.BackColor1 = System.Drawing.Color.DarkRed;
            regionDisplayParameters1.BackColor2 = System.Drawing.Color.Gold;
            regionDisplayParameters1.BorderColor = System.Drawing.Color.Red;
            regionDisplayParameters1.DisplayBorders = true;
            regionDisplayParameters1.DisplayLabel = true;
            regionDisplayParameters1.EdgeColor = System.Drawing.Color.Black;
            regionDisplayParameters1.FontName = "Arial";
            regionDisplayParameters1.FontSize = ((ushort)(10));
            regionDisplayParameters1.FontStyle = System.Drawing.FontStyle.Regular;
            regionDisplayParameters1.LabelColor = System.Drawing.Color.Yellow;
            regionDisplayParameters1.LabelPosition = cylerel.Controls.RegionDisplayParameters.RegionLabelPosition.Top;
            regionDisplayParameters1.SignalColor1 = System.Drawing.Color.Goldenrod;
            regionDisplayParameters1.SignalColor2 = System.Drawing.Color.Orange;
            this.signalDisplay1.RegionParameters = regionDisplayParameters1;
            this.signalDisplay1.Regions = ((System.Collections.Generic.List<cylerel.Segment<object>>)(null));
            this.signalDisplay1.SignalColor1 = System.Drawing.Color.LightCyan;
            this.signalDisplay1.SignalColor2 = System.Drawing.Color.DarkSlateGray;
            this.signalDisplay1.Signals = ((cylerel.Signal[])(null));
            this.signalDisplay1.Size = new System.Drawing.Size(355, 38);
            this.signalDisplay1.TabIndex = 2;
            // 
            // m_txtFileName
            // 
            this.m_txtFileName.AutoSize = true;
            this.m_txtFileName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtFileName.ForeColor = System.Drawing.Color.Silver;
            this.m_txtFileName.Location = new System.Drawing.Point(365, 4);
            this.m_txtFileName.Name = "m_txtFileName";
            this.m_txtFileName.Size = new System.Drawing.Size(19, 14);
            this.m_txtFileName.TabIndex = 3;
            this.m_txtFileName.Text = "---";
            // 
            // m_txtTasks
            // 
            this.m_txtTasks.AutoSize = true;
            this.m_txtTasks.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtTasks.ForeColor = System.Drawing.Color.Silver;
            this.m_txtTasks.Location = new System.Drawing.Point(365, 27);
            this.m_txtTasks.Name = "m_txtTasks";
            this.m_txtTasks.Size = new System.Drawing.Size(19, 14);
            this.m_txtTasks.TabIndex = 3;
            this.m_txtTasks.Text = "---";
            // 
            // SoundProgressControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.Controls.Add(this.m_txtTasks);
            this.Controls.Add(this.m_txtFileName);
            this.Controls.Add(this.signalDisplay1);
            this.Name = "SoundProgressControl";
            this.Size = new System.Drawing.Size(749, 45);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private cylerel.Controls.SignalDisplay signalDisplay1;
        private System.Windows.Forms.Label m_txtFileName;
        private System.Windows.Forms.Label m_txtTasks;
    }
}
