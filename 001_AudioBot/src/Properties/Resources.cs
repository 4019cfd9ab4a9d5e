using System.Drawing;
using System.IO;
using System.Reflection;

namespace AudioBot.Properties
{
    /// <summary>
    /// The program's images and sound, embedded beside this file (see AudioBot.csproj).
    /// </summary>
    internal static class Resources
    {
        private static Stream Open(string name)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("AudioBot.Properties." + name);
        }

        // A copy, so that the bitmap does not depend on the stream staying open.
        private static Bitmap LoadBitmap(string name)
        {
            using (Stream stream = Open(name + ".png"))
            using (Image image = Image.FromStream(stream))
                return new Bitmap(image);
        }

        internal static Bitmap AudioBot { get { return LoadBitmap("AudioBot"); } }
        internal static Bitmap AudioBot_White_Background { get { return LoadBitmap("AudioBot_White_Background"); } }
        internal static Bitmap cylerel_orange_on_dark_gray { get { return LoadBitmap("cylerel_orange_on_dark_gray"); } }
        internal static Bitmap cylerel_White_Background { get { return LoadBitmap("cylerel_White_Background"); } }

        /// <summary>A short WAV sound: a new stream at each call.</summary>
        internal static UnmanagedMemoryStream AudioBotSound { get { return (UnmanagedMemoryStream)Open("AudioBotSound.wav"); } }
    }
}
