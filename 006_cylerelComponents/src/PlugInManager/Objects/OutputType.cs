/*
 * Kinds of values that a plug-in output can produce.
 */
namespace cylerel.Components.PlugInManager.Objects {
	public enum OutputType { Integer, Float, ArrayOfFloats, Segments, Range, Peaks, Modes, 
		Signal, Spectrum, Spectrogram, FrequencyTracks, Cepstrogram };
}
