/*
 * Kinds of values that a plug-in parameter can hold.
 */
namespace cylerel.Components.PlugInManager.Objects {
	public enum ParameterType { Integer, Float, Enum, Signal, Spectrum };
}
