/*
 * Per-output settings: name, enabled flag and file path template.
 */
namespace AudioBot
{
    public class ProcessingChainOutput
    {
        public bool IsEnabled;
        public string Name = "";
        public string FilePath = "";
    }
}
