/*
 * Kinds of data that a plug-in input can take.
 */
namespace cylerel.Components.PlugInManager.Objects {
	public enum InputType { Signal, Spectrum, Cepstrum };
}
