/*
 * Declares a callback type receiving one BatchLogEventArgs argument.
 */
namespace AudioBot
{
    public delegate void Log(BatchLogEventArgs e);
}
