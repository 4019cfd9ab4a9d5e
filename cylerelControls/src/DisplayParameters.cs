using System.Drawing;

namespace cylerel.Controls
{
    /// <summary>Colour ramps for feature data and spectrograms (see Utils.PaletteColor).</summary>
    public enum Palettes { Mono, Gray, Hot, Cool, Rainbow }

    /// <summary>What SignalDisplayRenderer draws: the signals (one per channel) in a colour preset.</summary>
    public class SignalDisplayParameters
    {
        /// <summary>Center: the fill is brightest on the zero line; Gradient: it runs from top to bottom.</summary>
        public enum FillingMode { Center, Gradient }
        public enum Preset { Orange, Blue, Green, Gray }

        public Signal[] Signals { get; set; }
        public Preset ColorPreset { get; set; }

        // Background 1/2, signal 1/2, edge of each preset, in the order of Preset.
        internal static readonly Color[][] Colors =
        {
            new[] { Color.FromArgb(64, 64, 64), Color.FromArgb(30, 30, 30), Color.Orange, Color.FromArgb(241, 90, 36), Color.DarkOrange },
            new[] { Color.LightSteelBlue, Color.LightSlateGray, Color.LightCyan, Color.DarkSlateGray, Color.Black },
            new[] { Color.FromArgb(20, 40, 20), Color.Black, Color.LightGreen, Color.DarkGreen, Color.Lime },
            new[] { Color.White, Color.Silver, Color.Gray, Color.Black, Color.Black },
        };
    }

    public class MarkerDisplayParameters
    {
        public enum MarkerLabelPosition { Top, Bottom }

        public bool DisplayLabel { get; set; } = true;
        public string FontName { get; set; } = "Arial";
        public ushort FontSize { get; set; } = 10;
        public FontStyle FontStyle { get; set; } = FontStyle.Regular;
        public Color LabelColor { get; set; } = Color.Yellow;
        public Color MarkerColor { get; set; } = Color.Red;
        public MarkerLabelPosition LabelPosition { get; set; } = MarkerLabelPosition.Top;
    }

    public class RegionDisplayParameters
    {
        public enum RegionLabelPosition { Top, Bottom }

        public Color BackColor1 { get; set; } = Color.DarkRed;
        public Color BackColor2 { get; set; } = Color.Gold;
        public Color BorderColor { get; set; } = Color.Red;
        public Color EdgeColor { get; set; } = Color.Black;
        public Color LabelColor { get; set; } = Color.Yellow;
        public Color SignalColor1 { get; set; } = Color.Goldenrod;
        public Color SignalColor2 { get; set; } = Color.Orange;
        public bool DisplayBorders { get; set; } = true;
        public bool DisplayLabel { get; set; } = true;
        public string FontName { get; set; } = "Arial";
        public ushort FontSize { get; set; } = 10;
        public FontStyle FontStyle { get; set; } = FontStyle.Regular;
        public RegionLabelPosition LabelPosition { get; set; } = RegionLabelPosition.Top;
    }

    /// <summary>What SpectrogramDisplayRenderer draws: frames MinFrame..MaxFrame of a spectrogram.</summary>
    public class SpectrogramDisplayParameters
    {
        public enum Preset { Hot, Gray, Cool, Rainbow }
        /// <summary>Normal maps magnitudes linearly to colours, Decibels maps them over a 60 dB range.</summary>
        public enum Mode { Normal, Decibels }

        public Spectrogram Spectrogram { get; set; }
        public int MinFrame { get; set; }
        public int MaxFrame { get; set; }
        public Mode DisplayMode { get; set; }
        public Preset ColorPreset { get; set; }

        internal static Palettes PaletteOf(Preset p)
        {
            switch (p)
            {
                case Preset.Gray: return Palettes.Gray;
                case Preset.Cool: return Palettes.Cool;
                case Preset.Rainbow: return Palettes.Rainbow;
                default: return Palettes.Hot;
            }
        }
    }

    /// <summary>What SpectralBandsDisplayRenderer draws: band levels (0..1) as NumBands bars.</summary>
    public class SpectralBandsDisplayParameters
    {
        public enum Preset { Orange, Blue, Green, Gray }

        public class BandsAnalysisSettings
        {
            /// <summary>Number of bars drawn; Bands is interpolated over them (0 = one bar per band).</summary>
            public int NumBands { get; set; }
        }

        public float[] Bands { get; set; }
        public BandsAnalysisSettings AnalysisSettings { get; set; } = new BandsAnalysisSettings();
        public Preset ColorPreset { get; set; }
    }
}
