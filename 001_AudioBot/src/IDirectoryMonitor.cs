/*
 * Contract for a monitor raising change, rename and delete events, with Start and Stop.
 */
namespace AudioBot
{
	public interface IDirectoryMonitor
	{
		event FileSystemEvent			Change;
		event FileSystemRenameEvent		Rename;
		event FileSystemEvent			Delete;
		
		void Start();
		void Stop();
	}
}
