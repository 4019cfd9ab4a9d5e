/*
 * Declares a callback type receiving an old path and a new path.
 */
namespace AudioBot
{
	public delegate void FileSystemRenameEvent(string pathOld, string pathNew);
}
