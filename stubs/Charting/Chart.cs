// Stand-in for System.Windows.Forms.DataVisualization.Charting (MS Chart), whose Chart.SaveImage
// Mono does not implement. Only the members AudioBot's ChartUtils and BatchStatistics call; the
// only chart drawn is a pie (title, slices, labels), with System.Drawing.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum GradientStyle { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum BorderSkinStyle { None, Emboss }
    public enum LabelAutoFitStyles { None = 0, IncreaseFont = 1, DecreaseFont = 2, StaggeredLabels = 4, LabelsAngleStep30 = 8, LabelsAngleStep45 = 16, LabelsAngleStep90 = 32, WordWrap = 64 }
    public enum SeriesChartType { Point, Line, Column, Pie }
    public enum ChartImageFormat { Jpeg, Png, Bmp, Tiff, Gif, Emf }

    /// <summary>A list whose items are also found by name.</summary>
    public class ChartNamedElementCollection<T> : List<T> where T : ChartNamedElement
    {
        /// <summary>
        /// Gives null when no element has the name, whereas the library's collection throws an
        /// ArgumentException.
        /// </summary>
        public T this[string name] { get { return Find(e => e.Name == name); } }
    }

    public abstract class ChartNamedElement { public string Name { get; set; } }

    public class Title
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Color ForeColor { get; set; } = Color.Black;
        public ContentAlignment Alignment { get; set; } = ContentAlignment.TopCenter;
    }

    public class TitleCollection : List<Title>
    {
        public Title Add(string text) { Title t = new Title { Text = text }; Add(t); return t; }
    }

    public class Grid { public Color LineColor { get; set; } }
    public class LabelStyle { public Font Font { get; set; } }
    public class Area3DStyle { public bool Enable3D { get; set; } }
    public class BorderSkin { public BorderSkinStyle SkinStyle { get; set; } }

    public class Axis
    {
        public bool IsLabelAutoFit { get; set; } = true;
        public double Interval { get; set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }
        public Color LineColor { get; set; }
        public Grid MajorGrid { get; } = new Grid();
    }

    public class ChartArea : ChartNamedElement
    {
        public Color BackColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public int BorderWidth { get; set; }
        public int ShadowOffset { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Area3DStyle Area3DStyle { get; } = new Area3DStyle();
    }

    public class DataPoint
    {
        public string AxisLabel { get; set; }
        public double YValue { get; set; }
    }

    public class DataPointCollection : List<DataPoint>
    {
        /// <summary>Replaces the points: one per x value, labelled with it, valued by the first y list.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            IEnumerator y = yValues[0].GetEnumerator();
            foreach (object x in xValue)
            {
                y.MoveNext();
                Add(new DataPoint { AxisLabel = Convert.ToString(x), YValue = Convert.ToDouble(y.Current) });
            }
        }
    }

    public class Series : ChartNamedElement
    {
        private readonly Dictionary<string, string> m_custom = new Dictionary<string, string>();
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
        /// <summary>Custom properties ("PieLabelStyle" …): kept, not drawn differently.</summary>
        public string this[string name]
        {
            get { string v; return m_custom.TryGetValue(name, out v) ? v : null; }
            set { m_custom[name] = value; }
        }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        public Series Add(string name) { Series s = new Series { Name = name }; Add(s); return s; }
    }

    /// <summary>
    /// Not a Control (so that no display is needed); Location, Size and Dock are kept for the
    /// callers. SaveImage draws the first series as a pie.
    /// </summary>
    public class Chart
    {
        private static readonly Color[] s_palette = {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
            Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221), Color.FromArgb(202, 107, 75) };

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; } = new ChartNamedElementCollection<ChartArea>();
        public TitleCollection Titles { get; } = new TitleCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; } = Color.White;
        public Color BorderlineColor { get; set; } = Color.Black;
        public ChartDashStyle BorderlineDashStyle { get; set; }
        public int BorderlineWidth { get; set; } = 1;
        public BorderSkin BorderSkin { get; } = new BorderSkin();
        public Point Location { get; set; }
        public Size Size { get; set; } = new Size(300, 300);
        public DockStyle Dock { get; set; }

        /// <summary>
        /// Only Titles and the first series' points are drawn. ChartType, ChartAreas with their
        /// axes, and BorderSkin are ignored, unlike the library, which draws each series by its
        /// chart type in its area.
        /// </summary>
        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(Size.Width, Size.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    Draw(g);
                bitmap.Save(imageFileName, ToImageFormat(format));
            }
        }

        private void Draw(Graphics g)
        {
            Rectangle bounds = new Rectangle(Point.Empty, Size);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The background is plain white, or for any other GradientStyle a top-to-bottom
            // white-to-BackSecondaryColor gradient. The library draws each gradient style in its
            // own direction.
            if (BackGradientStyle == GradientStyle.None)
                g.Clear(Color.White);
            else
                using (Brush back = new LinearGradientBrush(bounds, Color.White, BackSecondaryColor, LinearGradientMode.Vertical))
                    g.FillRectangle(back, bounds);
            // Any dash style other than NotSet draws a solid line, whereas the library draws the
            // chosen dash pattern.
            if (BorderlineDashStyle != ChartDashStyle.NotSet && BorderlineWidth > 0)
                using (Pen border = new Pen(BorderlineColor, BorderlineWidth))
                    g.DrawRectangle(border, BorderlineWidth / 2, BorderlineWidth / 2, bounds.Width - BorderlineWidth, bounds.Height - BorderlineWidth);

            float top = 4;
            foreach (Title title in Titles)
            {
                SizeF size = g.MeasureString(title.Text, title.Font, bounds.Width);
                // Each title is centred whatever its Alignment says, which the library would
                // follow.
                using (Brush brush = new SolidBrush(title.ForeColor))
                    g.DrawString(title.Text, title.Font, brush, new RectangleF(0, top, bounds.Width, size.Height),
                        new StringFormat { Alignment = StringAlignment.Center });
                top += size.Height + 2;
            }
            if (Series.Count == 0)
                return;

            // The pie fills the middle of what is left; labels go outside, at each slice's middle angle.
            List<DataPoint> points = Series[0].Points;
            double total = 0;
            foreach (DataPoint p in points)
                total += Math.Max(0, p.YValue);
            float diameter = Math.Min(bounds.Width, bounds.Height - top) * 0.55f;
            RectangleF pie = new RectangleF((bounds.Width - diameter) / 2, top + (bounds.Height - top - diameter) / 2, diameter, diameter);
            PointF centre = new PointF(pie.X + diameter / 2, pie.Y + diameter / 2);
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                float angle = -90;
                for (int i = 0; i < points.Count && total > 0; i++)
                {
                    if (points[i].YValue <= 0)
                        continue;
                    float sweep = (float)(360 * points[i].YValue / total);
                    using (Brush brush = new SolidBrush(s_palette[i % s_palette.Length]))
                        g.FillPie(brush, pie.X, pie.Y, pie.Width, pie.Height, angle, sweep);
                    using (Pen pen = new Pen(Series[0].BorderColor))
                        g.DrawPie(pen, pie.X, pie.Y, pie.Width, pie.Height, angle, sweep);
                    double middle = (angle + sweep / 2) * Math.PI / 180;
                    string label = points[i].AxisLabel;
                    SizeF size = g.MeasureString(label, font);
                    float x = centre.X + (float)Math.Cos(middle) * (diameter / 2 + 6 + size.Width / 2) - size.Width / 2;
                    float y = centre.Y + (float)Math.Sin(middle) * (diameter / 2 + 6 + size.Height / 2) - size.Height / 2;
                    g.DrawString(label, font, Brushes.Black, x, y);
                    angle += sweep;
                }
            }
        }

        private static ImageFormat ToImageFormat(ChartImageFormat format)
        {
            switch (format)
            {
                case ChartImageFormat.Jpeg: return ImageFormat.Jpeg;
                case ChartImageFormat.Bmp: return ImageFormat.Bmp;
                case ChartImageFormat.Tiff: return ImageFormat.Tiff;
                case ChartImageFormat.Gif: return ImageFormat.Gif;
                case ChartImageFormat.Emf: return ImageFormat.Emf;
                default: return ImageFormat.Png;
            }
        }
    }
}
