namespace AudioBotPlugIns
{
public interface IImporterPlugIn : IPlugIn
{
	// list of extensions (e.g. "WAV", "R3D"...)
	string[] Extensions {
		get;
	}

	/// <summary>
	/// Decodes one file into an AudioFile for the host.
	/// </summary>
	AudioFile Import(string fileName);
};

}
