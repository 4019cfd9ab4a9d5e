using System;
using System.IO;
using PdfSharp.Fonts;

namespace cylerelAudioExporter
{
    /// <summary>
    /// PDFsharp 6 finds no system fonts under Mono: every family is resolved to Debian's DejaVu
    /// Sans (package fonts-dejavu-core); italic is simulated, as that package has no oblique face.
    /// Install must run before the first XFont is created.
    /// </summary>
    public class PdfFonts : IFontResolver
    {
        private const string FontFolder = "/usr/share/fonts/truetype/dejavu";

        private static readonly object s_lock = new object();

        public static void Install()
        {
            lock (s_lock)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new PdfFonts();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans", false, italic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(FontFolder, faceName + ".ttf"));
        }
    }
}
