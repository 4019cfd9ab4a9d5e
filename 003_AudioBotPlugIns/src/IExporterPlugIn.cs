using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace AudioBotPlugIns
{
public interface IExporterPlugIn : IPlugIn
{
	UserControl CreateGUI();
	void GetSettingsFromGUI();
	void SetSettingsToGUI();
	void ReadSettings(XmlNode node);
	/// <summary>
	/// writer is passed by ref, so an implementation may replace the caller's writer instance.
	/// </summary>
	void WriteSettings(ref XmlTextWriter writer);

	// files: full paths to files to export
	// callback: arguments are  task-to-do-description, global-progress-percentage(0..100)
	bool Export(List<string> files, StatusUpdate updateCallback);
};

}
