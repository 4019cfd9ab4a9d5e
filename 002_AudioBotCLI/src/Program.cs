/*
 * Runs one AudioBot project from the command line, using the shared AudioBot.Program objects for
 * settings, logging, licensing, plug-ins and the batch engine. Main checks its single argument and
 * refuses to run beside another AudioBotCLI or a running AudioBot. It then reads settings, opens
 * the log, checks the license and verifies that the project file exists. Finally it reads the
 * project, starts the batch and blocks on a wait handle until the batch's BatchStopped event
 * signals it. Every exit after the log is opened closes the log.
 */
using System;
using System.Threading;

using AudioBot;
using LogLevel = Logging.LogLevel;
using System.IO;
using AudioBotPlugIns;

using cylerelLicensing;

namespace AudioBotCLI
{
    class Program
    {
        /// <summary>
        /// Starts unsignaled, so Main's WaitOne blocks. Because it is AutoReset, a Set that arrives
        /// before WaitOne stays pending, and WaitOne then returns at once instead of missing the
        /// completion.
        /// </summary>
        private static EventWaitHandle m_taskWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

        /// <summary>
        /// BatchStopped handler. It runs on whichever thread raises the event and only releases the
        /// thread waiting in Main.
        /// </summary>
        private static void BatchComplete(object sender, EventArgs e)
        {
            if (m_taskWaitHandle != null)
                m_taskWaitHandle.Set();
        }

        static void Main(string[] args)
        {
            // We should have exactly one argument
            if (args.Length != 1)
            {
                // Incorrect number of arguments - display usage message
                Usage();

                // Quit the application
                return;
            }

            // The result includes this process itself, so a count of 2 or more means another copy
            // is already running.
            System.Diagnostics.Process[] appInstances = System.Diagnostics.Process.GetProcessesByName("AudioBotCLI");
            if (appInstances.Length > 1)
            {
                Console.WriteLine("Only a single instance of AudioBotCLI should be run at once...");

                return;
            }

            // The desktop AudioBot shares these program objects, so any running copy of it blocks
            // this tool.
            appInstances = System.Diagnostics.Process.GetProcessesByName("AudioBot"); 
            if (appInstances.Length > 0)
            {
                Console.WriteLine("You must close AudioBot before running the AudioBotCLI version...");

                return;
            }

            // Settings must be read before OpenLog, because the log path comes from
            // Settings.LogFilesFolder.
            LoadSettings();

            OpenLog();

            LogAndDisplay("Running AudioBotCLI...\n", LogLevel.Normal);

            // We should not be able to run if we are not licensed
            if (CheckLicense() != LicensingResult.Success)
            {
                LogAndDisplay("AudioBot is not licensed - quitting\n", LogLevel.Alarm);

                CloseLog();

                return;
            }

            string projectFile = args[0];
            
            // Try to ensure a valid project file relative to the working directory
            if (!File.Exists(projectFile))
            {
                LogAndDisplay("Project file does not exist: " + projectFile, LogLevel.Alarm);

                CloseLog();

                return;
            }

            try
            {
                LogAndDisplay("Initializing plug in manager...", LogLevel.Normal);

                // Exporters are only available after this call, so it must come before the export
                // switches are filled.
                AudioBot.Program.PlugInManager.Initialize(null, "");

				// Allow export switches for each exporter plugin
                foreach(IExporterPlugIn exporter in AudioBot.Program.PlugInManager.Exporters)
                    AudioBot.Program.Project.Output.ExportSwitches.Add(exporter.Name, false);

                LogAndDisplay("Reading the AudioBot project: " + projectFile + "\n", LogLevel.Normal);

                // Read returns false on failure instead of throwing, so this is handled apart from
                // the catch block below.
                if (AudioBot.Program.Project.Read(projectFile) == true)
                {
                    if (AudioBot.Program.Project.InputFiles != null && AudioBot.Program.Project.InputFiles.Count > 0)
                    {
                        // Handle the event that the batch completes
                        AudioBot.Program.Batch.BatchStopped += new AudioBot.Batch.BatchCompleteHandler(BatchComplete);

                	    // Build the batch params
                	    AudioBot.Batch.BatchParams p = new AudioBot.Batch.BatchParams();

                	    p.Project = AudioBot.Program.Project;
                	    p.PlugInManager = AudioBot.Program.PlugInManager;
                	    p.Filter = AudioBot.Program.Filter;
					    // QuitBatchOnError comes from the settings loaded at startup, not from the
					    // project file.
					    p.QuitBatchOnError = AudioBot.Program.Settings.StopOnError;
                
                        // Run the batch
                	    LogAndDisplay("Running the batch...", LogLevel.Normal);
                	
                	    // After Start, Main does nothing until BatchComplete sets the wait handle.
                	    AudioBot.Program.Batch.Start(p);

                        // Wait for the batch to complete
                        m_taskWaitHandle.WaitOne();
                    }
                    else
                    {
                        LogAndDisplay("There are no input files to process", LogLevel.Normal);
                    }
                }
                else
                {
                    LogAndDisplay("Failed to read the AudioBot project.", LogLevel.Alarm);
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the stack trace is dropped, and the finally block
                // still closes the log.
                LogAndDisplay("Exception in AudioBotCLI: " + e.Message, LogLevel.Alarm);
            }
            finally
            {
                // This also runs after an early success or failure inside the try, so every path
                // past the license check ends here, except the ones that return before the try.
                LogAndDisplay("Closing AudioBotCLI...\n", LogLevel.Normal);

                // Detach the batch complete handler
                AudioBot.Program.Batch.BatchStopped -= new AudioBot.Batch.BatchCompleteHandler(BatchComplete);

                CloseLog();
            }
        }

        private static LicensingResult CheckLicense()
        {
		    return AudioBot.Program.Licensing.ObtainLicense(true);
        }

        private static void LoadSettings()
        {
            AudioBot.Program.Settings.Read();	
        }

        private static void OpenLog()
        {
            AudioBot.Program.LogFile.EchoLogToConsole = true;

            // The folder is joined by plain concatenation, so it must end with a separator:
            // "Logs\" gives "Logs\AudioBotLog.log", but "Logs" gives "LogsAudioBotLog.log".
            AudioBot.Program.LogFile.Open(AudioBot.Program.Settings.LogFilesFolder + "AudioBotLog.log");
        }

        private static void CloseLog()
        {
            AudioBot.Program.LogFile.Close();
        }

        private static void Usage()
        {
            Console.WriteLine("Cylerel AudioBotCli - Command line version of Cylerel AudioBot");
            Console.WriteLine("");
            Console.WriteLine("AUDIOBOTCLI project");
            Console.WriteLine("");
            Console.WriteLine("  project      Specifies the AudioBot project to run");
            Console.WriteLine("");
        }

        /// <summary>
        /// Used for messages at every level. Each message goes to the log file and to the console.
        /// </summary>
        private static void LogAndDisplay(string message, LogLevel logLevel)
        {
            // Log the message
            AudioBot.Program.LogFile.Write(message, logLevel);
            
            // And display it
            Console.WriteLine(message);
        }
    }
}
