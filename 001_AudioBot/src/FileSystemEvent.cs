/*
 * Declares a callback type that receives a single path string.
 */
namespace AudioBot
{
	public delegate void FileSystemEvent(string path);
}
