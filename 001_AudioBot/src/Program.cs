/*
 * Holds the application's shared objects and constants and starts the Windows Forms UI. Main stops
 * if another process with the application's name or the command-line tool is running. Otherwise it
 * reads the settings, starts the audio device watcher and runs AudioBotApp. While AudioBotApp
 * shows its splash screen, OnCreateMainForm opens the log, starts playback, scans plug-ins, caches
 * the about-box banner and adds one export switch for each exporter, and only then builds the main
 * form. The watcher is stopped once the app's run loop returns. The static fields are set up
 * before Main runs, so Settings exists when Main reads it and when OnCreateMainForm uses its log
 * folder.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.VisualBasic.ApplicationServices;

using cylerel.NAudioExtensions;
using LogLevel = Logging.LogLevel;

using AudioBotPlugIns;

namespace AudioBot
{
    public static class Program
    {
        public static string ApplicationName = "AudioBot";
        public static int ApplicationId = 7366228;

        // Log file header
        public static string LogHeader = "***********************" + Environment.NewLine
                                       + "Contoso AudioBot Log File" + Environment.NewLine
                                       + "***********************" + Environment.NewLine + Environment.NewLine;

        //Health check and update
        public static string TwitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
        public static string TwitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
        public static string AudioBotEmailAddress = "noreply@mail.example";

        //Configuration files
        public static string VstEffectsCacheFileName = "VstEffects.xml";

        //Classes
        public static PlugInManager PlugInManager = new PlugInManager();
        public static Project Project = new Project();
        public static Logging.Logging LogFile = new Logging.Logging();        
        public static DuplicateWorker DuplicateWorker = new DuplicateWorker();
        public static Playback Playback = new Playback();
        // The test host has no entry assembly; the program's own version stands in then.
        private static readonly Version AppVersion = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
        /// <summary>
        /// Each version part is cast to byte, so a part above 255 wraps; a build number of 300
        /// becomes 44.
        /// </summary>
        public static cylerel.Licensing.Licensing Licensing = new cylerel.Licensing.Licensing(Program.ApplicationId, (byte)AppVersion.Major, (byte)AppVersion.Minor, (byte)AppVersion.Build, (byte)AppVersion.Revision);
        public static Settings Settings = new Settings();
        public static FileFilter Filter = new FileFilter();
        public static Batch Batch = new Batch();
        /// <summary>
        /// Raises AudioDeviceChanged, which is forwarded to Playback. It is started before the app
        /// runs and stopped after the app returns.
        /// </summary>
        private static AudioDeviceWatcherWorker m_audioDeviceWatcherWorker = new AudioDeviceWatcherWorker();

        //Colors
        public static Color CylerelOrange = Color.FromArgb(241, 90, 36); // orange accent color
        public static Color CylerelDarkGray = Color.FromArgb(42, 42, 42); // main background color          
        public static Color CylerelMediumGray = Color.FromArgb(62, 62, 62); // Windows gradient brush, medium gray
        public static Color CylerelLightGray = Color.FromArgb(82, 82, 82); // Windows gradient brush, light gray

        /// <summary>
        /// Built on the Visual Basic application framework, so a splash screen is shown while the
        /// main form is being created.
        /// </summary>
        class AudioBotApp : WindowsFormsApplicationBase
        {
            protected override void OnCreateSplashScreen()
            {
                SplashScreen = new SplashScreenForm();
            }

            protected override void OnCreateMainForm()
            {
                // The folder string is joined directly to the file name, so it must already end
                // with a path separator.
                Program.LogFile.Open(Program.Settings.LogFilesFolder + "AudioBotLog.log");

                ProgressTracker progressTracker = new ProgressTracker();
                // Matches the four CurOperation increments below, one for each startup step.
                progressTracker.NumOperations = 4;

                this.SetStatus("Checking licensing....");

                progressTracker.CurOperation = progressTracker.CurOperation + 1;
                this.SetProgress((int)progressTracker.Percent);

                this.SetStatus("Starting playback engine....");

                // The engine starts at the playback default sample rate, before any project is
                // loaded.
                Program.Playback.Start(AudioBot.Playback.DefaultSampleRate);

                progressTracker.CurOperation = progressTracker.CurOperation + 1;
                this.SetProgress((int)progressTracker.Percent);

                this.SetStatus("Scanning plugins....");

                // Passes this SetStatus as a delegate so the plug-in manager can report on the
                // splash screen while it scans.
                Program.PlugInManager.Initialize(new PlugInManager.SetStatus(this.SetStatus), "Scanning plugins....");

                progressTracker.CurOperation = progressTracker.CurOperation + 1;
                this.SetProgress((int)progressTracker.Percent);

                this.SetStatus("Downloading banner....");

                // Just do it here so it's cached when we go to the about box
                AboutForm.DownloadBannerData();

                progressTracker.CurOperation = progressTracker.CurOperation + 1;
                this.SetProgress((int)progressTracker.Percent);

                // Adds every loaded exporter to the project output as switched off. This has to
                // come after the plug-in scan that fills Exporters.
                foreach (IExporterPlugIn exporter in Program.PlugInManager.Exporters)
                {
                    Program.Project.Output.ExportSwitches.Add(exporter.Name, false);
                }

                this.SetStatus("Initialization Complete....");

                // Created last, so every shared service above is ready when the main form is
                // built.
                this.MainForm = new MainForm();
            }

            private void SetStatus(string status)
            {
                // With no splash screen present, the update is dropped.
                if (SplashScreen == null) return;

                SplashScreenForm splashScreenForm = (SplashScreenForm)this.SplashScreen;
                splashScreenForm.Status = status;
            }

            private void SetProgress(int percent)
            {
                if (SplashScreen == null) return;

                SplashScreenForm splashScreenForm = (SplashScreenForm)this.SplashScreen;
                splashScreenForm.SetProgressInternal(percent);

            }
        }

        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Diagnostics.Process[] appInstances = System.Diagnostics.Process.GetProcessesByName(ApplicationName);
            // The count includes this process, so a value above one means another copy is running.
            if (appInstances.Length > 1)
            {
                MessageBox.Show("Cannot start " + ApplicationName + ": an instance is already running.");
                return;
            }

            appInstances = System.Diagnostics.Process.GetProcessesByName("AudioBotCLI");
            // This process has a different name, so any match at all means the command-line tool
            // is running.
            if (appInstances.Length > 0)
            {
                MessageBox.Show("You must close AudioBotCLI before running AudioBot...");
                return;
            }

            // Read the configuration
            Settings.Read();

            UserMessage.Interactive = true;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AudioDeviceWatcherStart();

            AudioBotApp app = new AudioBotApp();
            // Milliseconds the splash screen stays up even when startup finishes sooner.
            app.MinimumSplashScreenDisplayTime = 750;
            app.Run(Environment.GetCommandLineArgs());

            // Runs only after Run returns, that is, after the main form has closed.
            AudioDeviceWatcherStop();
        }

        private static void AudioDeviceWatcherStart()
        {
            // The handler is subscribed before Start, so changes raised right after starting are
            // still handled.
            m_audioDeviceWatcherWorker.AudioDeviceChanged += new EventHandler(m_audioDeviceWatcherWorker_AudioDeviceChanged);
            if (m_audioDeviceWatcherWorker != null)
            {
                m_audioDeviceWatcherWorker.Start();
            }
        }

        private static void AudioDeviceWatcherStop()
        {
            if (m_audioDeviceWatcherWorker != null)
            {
                m_audioDeviceWatcherWorker.Stop();
            }
            // Removing a new delegate instance still works, because delegates to the same static
            // method compare equal.
            m_audioDeviceWatcherWorker.AudioDeviceChanged -= new EventHandler(m_audioDeviceWatcherWorker_AudioDeviceChanged);
        }

        static void m_audioDeviceWatcherWorker_AudioDeviceChanged(object sender, EventArgs e)
        {
            Playback.HandleAudioDeviceChange();
        }

        /// <summary>
        /// Logs the name, file version and last write time of each loaded module whose name matches
        /// the list, ignoring case; other modules are skipped. indent spaces go before the name and
        /// twice that many before each detail line.
        /// </summary>
        public static void DumpAssemblyInfoToLog(uint indent)
        {
            string[] moduleFilters = { "AudioBot.exe", "AudioBotCLI.exe", "AudioBotPlugIns.dll", "interop.cylerel.PluginHost.Vamp.dll", "interop.cylerelIo.AudioFile.dll", "interop.cylerelVstHost.dll", "cylerelAudioExporter.dll", "cylerelComponents.dll", "cylerelControls.dll", "cylerelDSP.dll", "cylerelLicensing.dll", "cylerelSrc.dll", "cylerelWebSharing.dll" };

            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyName exeAssemblyName = thisExe.GetName();

            foreach (System.Diagnostics.ProcessModule module in System.Diagnostics.Process.GetCurrentProcess().Modules)
            {
                if (Array.Find<string>(moduleFilters, delegate(string x) { return (x.Equals(module.ModuleName, StringComparison.InvariantCultureIgnoreCase)); }) != null)
                {
                    string indentStr = new string(' ', (int)indent);

                    System.Diagnostics.FileVersionInfo fileVersion = module.FileVersionInfo;
                    string fileVersionStr = String.Format("{0}.{1}.{2}.{3}",
                                                            fileVersion.FileMajorPart,
                                                            fileVersion.FileMinorPart,
                                                            fileVersion.FileBuildPart,
                                                            fileVersion.FilePrivatePart);
                    DateTime lastModified = System.IO.File.GetLastWriteTime(module.FileName);

                    StringBuilder fileInfoSb = new StringBuilder();
                    fileInfoSb.AppendLine(indentStr + module.ModuleName);
                    fileInfoSb.AppendLine(indentStr + indentStr + "Version: " + fileVersionStr);
                    // "F" is the current culture's full date and long time pattern.
                    fileInfoSb.AppendLine(indentStr + indentStr + "Date: " + lastModified.ToString("F"));
                    LogFile.Write(fileInfoSb.ToString(), LogLevel.Information);
                }
            }
        }

        /// <summary>
        /// Builds the cache path under the user's local application data folder and creates its
        /// folder if it is missing, so callers can write to the path directly; the file itself is
        /// not created here.
        /// </summary>
        public static string GenerateVstEffectsCacheFilePath()
        {
            string cachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "contoso", Program.ApplicationName, VstEffectsCacheFileName);
            if (Directory.Exists(Path.GetDirectoryName(cachePath)) == false)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
            }
            return cachePath;
        }
    }
}
