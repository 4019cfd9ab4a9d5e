using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using cylerel;
using cylerel.Controls;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace cylerelAudioExporter
{
    /// <summary>The PDF catalogue (see PDFOptions), drawn with PDFsharp and the cylerel.Controls renderers.</summary>
    internal static class PdfCatalogue
    {
        /// <summary>
        /// All coordinates are in PDFsharp's default unit, points.
        /// </summary>
        private const double Margin = 40;
        private const int NumBands = 20;

        public static void Write(List<Sound> sounds, PDFOptions options)
        {
            // Fonts are installed before the first XFont is created.
            PdfFonts.Install();
            XFont title = new XFont("Verdana", 28, XFontStyleEx.Bold);
            XFont subTitle = new XFont("Verdana", 16, XFontStyleEx.Regular);
            XFont heading = new XFont("Verdana", 18, XFontStyleEx.Bold);
            XFont name = new XFont("Verdana", 10, XFontStyleEx.Bold);
            XFont text = new XFont("Verdana", 8, XFontStyleEx.Regular);

            PdfDocument document = new PdfDocument();
            document.Info.Title = options.Title;

            // The first page is always the title page. NewPage draws the footer on it and on every
            // later page.
            XGraphics gfx = NewPage(document, options, text);
            double width = gfx.PageSize.Width;
            Center(gfx, options.Title, title, 250);
            Center(gfx, options.SubTitle1, subTitle, 300);
            Center(gfx, options.SubTitle2, subTitle, 330);
            if (options.DisplayDate)
                Center(gfx, DateTime.Now.ToString("D", CultureInfo.InvariantCulture), text, 380);
            Center(gfx, sounds.Count + " audio files", text, 400);

            // A TitlePage document always gets the listing, whatever DisplayListing says.
            if (options.Type == PDFOptions.DocumentType.TitlePage || options.DisplayListing)
            {
                // Starting y at the page height forces a fresh Listing page before the first
                // entry.
                double y = gfx.PageSize.Height;
                for (int i = 0; i < sounds.Count; i++)
                {
                    // Each entry takes 44 points (36 for its properties plus an 8-point gap). A
                    // new page starts once y passes three margins above the bottom.
                    if (y > gfx.PageSize.Height - 3 * Margin)
                    {
                        gfx = NewPage(document, options, text);
                        gfx.DrawString("Listing", heading, XBrushes.Black, Margin, Margin + 18);
                        y = Margin + 45;
                    }
                    y = DrawProperties(gfx, (i + 1) + ". ", sounds[i], name, text, y) + 8;
                }
            }

            if (options.Type == PDFOptions.DocumentType.WaveformOnly)
            {
                // A SamplesPerPage of 0 is treated as 1.
                int perPage = (int)Math.Max(1, options.SamplesPerPage);
                // Example: on an 842-point-high page with 4 per page, each slot is (842 - 120) / 4
                // = 180.5 points.
                double slot = (gfx.PageSize.Height - 3 * Margin) / perPage;
                for (int i = 0; i < sounds.Count; i++)
                {
                    if (i % perPage == 0)
                        gfx = NewPage(document, options, text);
                    double y = DrawProperties(gfx, "", sounds[i], name, text, Margin + (i % perPage) * slot);
                    // The waveform fills the slot below the properties, minus a 10-point gap. Its
                    // height can reach 0 or less when slots are small, and DrawWaveform then skips
                    // it.
                    DrawWaveform(gfx, sounds[i].ReadSignals(), options, new XRect(Margin, y, width - 2 * Margin, Margin + (i % perPage + 1) * slot - y - 10));
                }
            }
            else if (options.Type == PDFOptions.DocumentType.Slices)
            {
                foreach (Sound sound in sounds)
                {
                    gfx = NewPage(document, options, text);
                    // The stacked layout is a 200-point waveform, a 15-point gap, a 200-point
                    // spectrogram, another gap, then 150 points of bands: 580 points below y.
                    double y = DrawProperties(gfx, "", sound, name, text, Margin) + 5;
                    double w = width - 2 * Margin;
                    Signal[] signals = sound.ReadSignals();
                    DrawWaveform(gfx, signals, options, new XRect(Margin, y, w, 200));
                    DrawSpectra(gfx, signals, options, new XRect(Margin, y + 215, w, 200), new XRect(Margin, y + 430, w, 150));
                }
            }

            document.Save(options.ExportPath);
            document.Close();
        }

        private static XGraphics NewPage(PdfDocument document, PDFOptions options, XFont font)
        {
            XGraphics gfx = XGraphics.FromPdfPage(document.AddPage());
            if (!string.IsNullOrEmpty(options.Footer))
                Center(gfx, options.Footer, font, gfx.PageSize.Height - Margin / 2);
            return gfx;
        }

        private static void Center(XGraphics gfx, string line, XFont font, double y)
        {
            if (!string.IsNullOrEmpty(line))
                gfx.DrawString(line, font, XBrushes.Black, new XRect(0, y - font.Size, gfx.PageSize.Width, font.Size * 1.5), XStringFormats.Center);
        }

        /// <summary>Name, properties and folder from y down; returns the y below them.</summary>
        private static double DrawProperties(XGraphics gfx, string prefix, Sound sound, XFont name, XFont text, double y)
        {
            string[] cells = sound.Cells();
            gfx.DrawString(prefix + sound.Name, name, XBrushes.Black, Margin, y + 10);
            // Indices 1 to 6 are format, channels, rate, bit depth, frames and duration, in the
            // order of Sound.Columns.
            gfx.DrawString(cells[1] + ", " + cells[2] + " ch, " + cells[3] + " Hz, " + cells[4] + "-bit, " + cells[5] + " frames, " + cells[6] + " s",
                           text, XBrushes.Black, Margin + 10, y + 22);
            gfx.DrawString(Path.GetDirectoryName(sound.Path), text, XBrushes.Gray, Margin + 10, y + 32);
            return y + 36;
        }

        private static void DrawWaveform(XGraphics gfx, Signal[] signals, PDFOptions options, XRect rect)
        {
            if (signals.Length == 0 || signals[0].Length == 0 || rect.Height <= 0)
                return;
            SignalDisplayParameters parameters = new SignalDisplayParameters { Signals = signals, ColorPreset = options.WaveColors };
            DrawBitmap(gfx, rect, (g, r) => SignalDisplayRenderer.Render(g, ref r, ref parameters));
        }

        /// <summary>The first channel's spectrogram, and its spectrum averaged into bands.</summary>
        private static void DrawSpectra(XGraphics gfx, Signal[] signals, PDFOptions options, XRect spectrogramRect, XRect bandsRect)
        {
            if (signals.Length == 0 || signals[0].Length == 0)
                return;
            Spectrogram spectrogram = new Spectrogram(signals[0].Data, 512, 256, cylerel.DSP.Window.WindowType.Hanning, signals[0].SampleRate);
            SpectrogramDisplayParameters sp = new SpectrogramDisplayParameters
            {
                Spectrogram = spectrogram, MinFrame = 0, MaxFrame = spectrogram.Frames.Length - 1,
                DisplayMode = SpectrogramDisplayParameters.Mode.Decibels, ColorPreset = options.SpectrogramColors
            };
            DrawBitmap(gfx, spectrogramRect, (g, r) => SpectrogramDisplayRenderer.Render(g, ref r, ref sp, 1));

            float[] bands = new float[NumBands];
            foreach (Spectrum frame in spectrogram.Frames)
                for (int k = 0; k < frame.Magnitudes.Length; k++)
                    bands[k * NumBands / frame.Magnitudes.Length] += Math.Abs(frame.Magnitudes[k]);
            new Signal(bands, 0).Normalize();
            SpectralBandsDisplayParameters bp = new SpectralBandsDisplayParameters { Bands = bands, ColorPreset = options.SpectralBandsColors };
            DrawBitmap(gfx, bandsRect, (g, r) => SpectralBandsDisplayRenderer.Render(g, ref r, ref bp));
        }

        private delegate Bitmap Renderer(Graphics g, Rectangle rect);

        // Rendered at two pixels per point, handed to PDFsharp as PNG.
        private static void DrawBitmap(XGraphics gfx, XRect rect, Renderer render)
        {
            using (Bitmap canvas = new Bitmap((int)(rect.Width * 2), (int)(rect.Height * 2)))
            using (Graphics g = Graphics.FromImage(canvas))
            using (Bitmap bitmap = render(g, new Rectangle(0, 0, canvas.Width, canvas.Height)))
            {
                MemoryStream png = new MemoryStream();
                bitmap.Save(png, ImageFormat.Png);
                // The stream is rewound so XImage reads the PNG from its first byte.
                png.Position = 0;
                // The 2x bitmap is scaled back into rect, so its size on the page is rect's size.
                gfx.DrawImage(XImage.FromStream(png), rect);
            }
        }
    }
}
