using System;

namespace cylerel.Components.Analyzer
{
    /// <summary>
    /// Framing of one plug-in input: frames of Length samples (0 = the whole file as one frame),
    /// advanced by Slide samples, each windowed with WindowType before it is handed on.
    /// </summary>
    [Serializable()]
    public abstract class InputParameters
    {
        public uint Length { get; set; }
        public uint Slide { get; set; }
        public DSP.Window.WindowType WindowType { get; set; }
    }

    /// <summary>Parameters of a time-domain (Signal) input.</summary>
    [Serializable()]
    public class SignalInputParameters : InputParameters { }

    /// <summary>Parameters of a magnitude spectrum (Spectrum) input.</summary>
    [Serializable()]
    public class SpectrumInputParameters : InputParameters { }

    /// <summary>Parameters of a Cepstrum input.</summary>
    [Serializable()]
    public class CepstrumInputParameters : InputParameters { }
}
