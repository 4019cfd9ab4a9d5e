/*
 * Builds a ready-styled 3D pie chart control with one chart area and one series, both named
 * "Default", and an empty bold title. Everything is set up front, so the returned chart only needs
 * data points and title text before it is shown.
 */
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Windows.Forms;

namespace AudioBot
{
    static class ChartUtils
    {
        public static Chart CreatePieChart()
        {
            Chart c = new Chart();

            ChartArea chartArea1 = new ChartArea { Name = "Default" };

            c.ChartAreas.Add(chartArea1);
            
            // Titles are cleared and one empty title is added so that Titles[0] always exists and
            // can be given text later without adding a title first.
            c.Titles.Clear();
            c.Titles.Add("");
            c.Titles[0].Font = new Font("Microsoft Sans Serif", 10, System.Drawing.FontStyle.Bold);
            c.Titles[0].ForeColor = Color.Black;
            c.Titles[0].Alignment = ContentAlignment.TopCenter;
            c.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            c.BackSecondaryColor = Color.White;
            // The frame is a solid 2-pixel border with an embossed skin, drawn over a
            // top-to-bottom gradient that ends in white.
            c.BorderlineColor = Color.FromArgb(26, 59, 105);
            c.BorderlineDashStyle = ChartDashStyle.Solid;
            c.BorderlineWidth = 2;
            c.BorderSkin.SkinStyle = System.Windows.Forms.DataVisualization.Charting.BorderSkinStyle.Emboss;
            c.ChartAreas["Default"].BackColor = Color.White;
            c.ChartAreas["Default"].BackSecondaryColor = Color.FromArgb(210, 210, 220);
            c.ChartAreas["Default"].BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.DiagonalRight;
            c.ChartAreas["Default"].BorderColor = Color.Black;
            c.ChartAreas["Default"].BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            c.ChartAreas["Default"].BorderWidth = 1;
            c.ChartAreas["Default"].ShadowOffset = 0;
            c.ChartAreas["Default"].AxisX.IsLabelAutoFit = false;
            c.ChartAreas["Default"].AxisX.Interval = 1f;
            c.ChartAreas["Default"].AxisX.LabelStyle.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
            c.ChartAreas["Default"].AxisX.LabelAutoFitStyle = System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.WordWrap;
            // Axis and grid lines use gray with alpha 64, so they show only faintly over the
            // area's gradient.
            c.ChartAreas["Default"].AxisX.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            c.ChartAreas["Default"].AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            c.ChartAreas["Default"].AxisY.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            c.ChartAreas["Default"].AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
            Series series1 = c.Series.Add("Default");
            series1.ChartArea = "Default";

            // Later lines reach the series both as Series["Default"] and as Series[0]; these are
            // the same object only because it is the sole series.
            c.Series["Default"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie;
            // PieLabelStyle and PieDrawingStyle are custom properties, set through the series
            // string indexer rather than through typed properties.
            c.Series["Default"]["PieLabelStyle"] = "Outside";
            c.ChartAreas["Default"].Area3DStyle.Enable3D = true;
            c.Series["Default"]["PieDrawingStyle"] = "SoftEdge";
            c.Series[0].BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            c.Series[0].BackSecondaryColor = Color.White;
            c.Series[0].BorderColor = Color.FromArgb(180, 26, 59, 105);

            // The 256 by 256 size holds only until the control is placed in a parent;
            // DockStyle.Fill then stretches it over the parent's client area.
            c.Location = new System.Drawing.Point(0, 0);
            c.Size = new System.Drawing.Size(256, 256);
            c.Dock = System.Windows.Forms.DockStyle.Fill;

            return c;
        }
    }
}
