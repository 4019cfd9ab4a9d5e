using System;
using System.Windows.Forms;

namespace AudioBot
{
    /// <summary>
    /// Error boxes of the batch and project code. The GUI sets Interactive and gets a message box;
    /// the CLI (no message loop, maybe no display) gets the text on the log and standard error.
    /// </summary>
    public static class UserMessage
    {
        public static bool Interactive;

        public static void Show(string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            if (Interactive)
            {
                MessageBox.Show(text, caption, buttons, icon);
                return;
            }

            Program.LogFile.Write(caption + ": " + text, Logging.LogLevel.Error);
            if (!Program.LogFile.EchoLogToConsole)
                Console.Error.WriteLine(caption + ": " + text);
        }
    }
}
