/*
 * Helpers for drawing text and images onto a PDFsharp page, where most positions and sizes arrive
 * as fractions of the page and are multiplied by the page width or height to get points. Bitmaps
 * from System.Drawing are turned into an XImage through an in-memory PNG before drawing. The image
 * overloads without an explicit size draw at the image's natural size, converting pixels to points
 * through the image resolution.
 */
using PdfSharp.Drawing;

namespace AudioBot
{
    class PDFUtils
    {
        // PDFsharp 6 has no XImage.FromGdiPlusImage: the image goes through a PNG stream.
        private static XImage FromGdiPlusImage(System.Drawing.Image img)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            img.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            // Rewinding is needed because Save leaves the stream at its end; without it FromStream
            // would start reading after the image data.
            stream.Position = 0;
            return XImage.FromStream(stream);
        }

        public static void DrawString(XGraphics gfx, string text, double posx, double posy, double width, double height, XFont font, XStringFormat format)
        {
            // Fractions become points: on a 595-point-wide page, posx 0.1 gives x 59.5 and width
            // 0.8 gives 476.
            double ax = gfx.PageSize.Width * posx;
            double ay = gfx.PageSize.Height * posy;
            double awidth = gfx.PageSize.Width * width;
            double aheight = gfx.PageSize.Height * height;
            gfx.DrawString(text, font, XBrushes.Black, new XRect(ax, ay, awidth, aheight), format);
        }

        public static XFont GetFittingFont(XGraphics gfx, string[] lines, XFont font, double width, double delta)
        {
            bool found = false;

            double size = font.Size;
            
            // Each pass measures every line with the current font; the first line wider than width
            // shrinks the size by delta and restarts the pass, so the loop ends only when all
            // lines fit. Example: size 12 and delta 0.5 with one overlong line give 11.5, then 11,
            // and so on.
            while (!found)
            {
                found = true;

                foreach (string line in lines)
                {
                    double textWidth = gfx.MeasureString(line, font).Width;
                    if (textWidth > width)
                    {
                        size -= delta;
                        // The font is rebuilt from Name2 and Style, so only the size changes
                        // between passes.
                        font = new XFont(font.Name2, size, font.Style);

                        found = false;
                        break;
                    }
                }

            }

            return font;
        }

        public static void DrawImage(XGraphics gfx, string imageFile)
        {
            XImage img = XImage.FromFile(imageFile);
            // The translation centers the image on the page and stays on gfx, so later drawing
            // through the same gfx is shifted too.
            gfx.TranslateTransform((gfx.PageSize.Width - img.Size.Width) / 2, (gfx.PageSize.Height - img.Size.Height) / 2);
            
            // Pixels become points as pixels * 72 / dpi; a 300-pixel image at 96 dpi becomes 225
            // points.
            double width = img.PixelWidth * 72 / img.HorizontalResolution;
            double height = img.PixelHeight * 72 / img.HorizontalResolution;

            /* need to distinguish between image width (pixels) and page width (points) */
            gfx.DrawImage(img, 0, 0, width, height);
        }

        public static void DrawImage(XGraphics gfx, string imageFile, double posx, double posy )
        {
            XImage img = XImage.FromFile(imageFile);

            double width = img.PixelWidth * 72 / img.HorizontalResolution;
            double height = img.PixelHeight * 72 / img.HorizontalResolution;

            /* need to distinguish between image width (pixels) and page width (points) */
            double ax = gfx.PageSize.Width * posx * 72 / img.HorizontalResolution;
            double ay = gfx.PageSize.Height * posy * 72 / img.VerticalResolution;
            gfx.DrawImage(img, ax, ay, width, height);
        }

        public static void DrawImage(XGraphics gfx, System.Drawing.Image img)
        {
            XImage xImg = FromGdiPlusImage(img);

            gfx.TranslateTransform((gfx.PageSize.Width - xImg.Size.Width) / 2, (gfx.PageSize.Height - xImg.Size.Height) / 2);

            double width = xImg.PixelWidth * 72 / xImg.HorizontalResolution;
            double height = xImg.PixelHeight * 72 / xImg.HorizontalResolution;

            /* need to distinguish between image width (pixels) and page width (points) */
            gfx.DrawImage(xImg, 0, 0, width, height);
        }

        public static void DrawImage(XGraphics gfx, System.Drawing.Image img, double posx, double posy)
        {
            XImage xImg = FromGdiPlusImage(img);

            double width = xImg.PixelWidth * 72 / xImg.HorizontalResolution;
            double height = xImg.PixelHeight * 72 / xImg.HorizontalResolution;

            /* need to distinguish between image width (pixels) and page width (points) */
            double ax = gfx.PageSize.Width * posx * 72 / xImg.HorizontalResolution;
            double ay = gfx.PageSize.Height * posy * 72 / xImg.VerticalResolution;
            gfx.DrawImage(xImg, ax, ay, width, height);
        }

        public static void DrawImage(XGraphics gfx, System.Drawing.Image img, double posx, double posy, double width, double height)
        {
            XImage xImg = FromGdiPlusImage(img);

            double ax = gfx.PageSize.Width * posx;
            double ay = gfx.PageSize.Height * posy;
            double awidth = gfx.PageSize.Width * width;
            double aheight = gfx.PageSize.Height * height;
            // Unlike the other overloads, width and height here are page fractions, and the image
            // is stretched to that box whatever its pixel size or resolution.
            gfx.DrawImage(xImg, ax, ay, awidth, aheight);
        }
    }
}
