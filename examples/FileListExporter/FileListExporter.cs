using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using AudioBotPlugIns;

namespace FileListExporter
{

/// <summary>
/// Example exporter plug-in: at the end of a batch it writes the paths of the exported files, one
/// per line, to FileList.txt in the folder its settings hold.
/// AudioBot loads every DLL in the PlugIns folder beside AudioBot.exe and creates each public,
/// non-abstract class carrying AudioBotPluginAttribute through its parameterless constructor.
/// </summary>
[AudioBotPlugin(PlugInType.Exporter)]
public class FileListExporter : IExporterPlugIn
{
	public const string FileName = "FileList.txt";

	// The folder FileList.txt is written to; the Documents folder until the user sets another.
	public string Folder { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

	TextBox m_folderBox;

	// Name is also the key of the export switch AudioBot adds for the plug-in (shown as its tab in
	// the Output pane) and of its settings in the project file, so keep it short and unchanged.
	public string Name { get { return "File List"; } }
	public string Description { get { return "Writes the list of exported files to a text file."; } }
	public string Author { get { return "AudioBot example"; } }
	public Guid GUID { get { return new Guid("6d7c1a52-3f0e-4b8e-9a55-2c41f1e0b7d3"); } }
	public Version Version { get { return new Version(1, 0); } }
	public PlugInType Type { get { return PlugInType.Exporter; } }

	// Exporters edit their settings in the pane CreateGUI returns, not in an editor window.
	public bool HasEditor { get { return false; } }
	public bool EditParameters() { return false; }

	// The Output pane shows this control as the plug-in's settings pane.
	public UserControl CreateGUI()
	{
		UserControl gui = new UserControl();
		gui.Size = new System.Drawing.Size(400, 60);
		Label label = new Label();
		label.Text = "Folder:";
		label.Location = new System.Drawing.Point(10, 13);
		label.AutoSize = true;
		m_folderBox = new TextBox();
		m_folderBox.Location = new System.Drawing.Point(60, 10);
		m_folderBox.Width = 320;
		gui.Controls.Add(label);
		gui.Controls.Add(m_folderBox);
		SetSettingsToGUI();
		return gui;
	}

	// Called when the pane loses focus: keep what the user typed.
	public void GetSettingsFromGUI()
	{
		if (m_folderBox != null)
			Folder = m_folderBox.Text;
	}

	// Called when a project is shown: display the current settings.
	public void SetSettingsToGUI()
	{
		if (m_folderBox != null)
			m_folderBox.Text = Folder;
	}

	// node is this plug-in's CustomExporter element of the project file (the one holding what
	// WriteSettings wrote).
	public void ReadSettings(XmlNode node)
	{
		XmlNode settings = node.SelectSingleNode("FileList");
		if (settings != null && settings.Attributes["Folder"] != null)
			Folder = settings.Attributes["Folder"].Value;
	}

	// Writes inside the CustomExporter element AudioBot opened for this plug-in. Don't name an
	// element "Exporter": AudioBot reads every Exporter element of the file as its own settings.
	public void WriteSettings(ref XmlTextWriter writer)
	{
		writer.WriteStartElement("FileList");
		writer.WriteAttributeString("Folder", Folder);
		writer.WriteEndElement();
	}

	// files: full paths of the batch's output files. updateCallback reports progress (0..100) and
	// returns false when the user has cancelled the batch.
	public bool Export(List<string> files, StatusUpdate updateCallback)
	{
		if (!updateCallback("Writing " + FileName, 0))
			return false;
		Directory.CreateDirectory(Folder);
		File.WriteAllLines(Path.Combine(Folder, FileName), files);
		updateCallback("", 100);
		return true;
	}
};

}
