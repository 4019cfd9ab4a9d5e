/*
 * Declares a callback type carrying two unsigned counts: files and folders.
 */
namespace AudioBot
{
	public delegate void AddFilesComplete(uint totalFiles, uint totalFolders);
}
