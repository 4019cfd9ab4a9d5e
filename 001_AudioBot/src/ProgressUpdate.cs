/*
 * Event-handler-shaped delegate: a sender and a ProgressUpdateEventArgs.
 */
namespace AudioBot
{
	public delegate void ProgressUpdate(object sender, ProgressUpdateEventArgs e);
}
