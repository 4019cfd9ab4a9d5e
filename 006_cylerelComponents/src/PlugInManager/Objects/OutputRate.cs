/*
 * How often outputs are produced; each value is a distinct power of two.
 */
namespace cylerel.Components.PlugInManager.Objects {
	public enum OutputRate { PerAnalysis = 1, PerBlock = 2, PerSamples = 4, Irregular = 8 };
}
