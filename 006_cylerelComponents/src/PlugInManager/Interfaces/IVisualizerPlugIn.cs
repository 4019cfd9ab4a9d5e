/*
 * A plug-in that is also a mediator client, builds its Control from a preferences manager and
 * edits preferences under a key.
 */
using System.Windows.Forms;
using cylerel.Components.Mediator;
using cylerel.Components.PreferencesManager;

namespace cylerel.Components.PlugInManager.Interfaces {
	public interface IVisualizerPlugIn : IPlugIn, IMediatorClient {
		Control CreateVisualizer(ref PreferencesManager.PreferencesManager preferencesManager);
		bool EditPreferences(string parentKey);
	}
}
