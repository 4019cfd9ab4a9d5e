/*
 * Stores the user's application preferences, tool paths, plug-in search folders, two notification
 * configurations and the last window state, and persists them under two keys in the current user's
 * registry hive. The constructor fills defaults, partly by probing Program Files for installed
 * tools and plug-in folders. Read then overwrites fields from the registry where values exist, and
 * Write saves them back. Settings values go under one key with Paths and Notifications subkeys.
 * Window position, the minimize and maximize flags and the previous project go under a separate
 * session key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AudioBot
{
    public class Settings
    {
        // Accessors
        public bool StopOnError
        {
            get
            {
                return m_bStopOnError;
            }
            set
            {
                m_bStopOnError = value;
            }
        }
        public bool AddSubfolders
        {
            get
            {
                return m_bAddSubfolders;
            }
            set
            {
                m_bAddSubfolders = value;
            }
        }
        public bool InputFilesAutoPlay
        {
            get
            {
                return m_bInputFilesAutoPlay;
            }
            set
            {
                m_bInputFilesAutoPlay = value;
            }
        }
        public bool PlayFolderContents
        {
            get
            {
                return m_bPlayFolderContents;
            }
            set
            {
                m_bPlayFolderContents = value;
            }
        }
        public bool PlayBeforeProcessing
        {
            get
            {
                return m_bPlayBeforeProcessing;
            }
            set
            {
                m_bPlayBeforeProcessing = value;
            }
        }
        public bool PlayAfterProcessing
        {
            get
            {
                return m_bPlayAfterProcessing;
            }
            set
            {
                m_bPlayAfterProcessing = value;
            }
        }
        public bool ConfirmBeforeRemovingFiles
        {
            get
            {
                return m_bConfirmBeforeRemovingFiles;
            }
            set
            {
                m_bConfirmBeforeRemovingFiles = value;
            }
        }
        public bool ConfirmBeforeRemovingPlugIns
        {
            get
            {
                return m_bConfirmBeforeRemovingPlugIns;
            }
            set
            {
                m_bConfirmBeforeRemovingPlugIns = value;
            }
        }
        public bool ExpandFolders
        {
            get
            {
                return m_bExpandFolders;
            }
            set
            {
                m_bExpandFolders = value;
            }
        }
        public bool LoadPreviousProject
        {
            get
            {
                return m_bLoadPreviousProject;
            }
            set
            {
                m_bLoadPreviousProject = value;
            }
        }
        public string PreviousProject
        {
            get
            {
                // Saved under the session key together with the window state, not under the
                // settings key.
                return m_previousProject;
            }
            set
            {
                m_previousProject = value;
            }
        }
        public Notification FinishedNotification
        {
            get
            {
                // Returns the same Notification object, so changes made through it are what Write
                // saves.
                return m_finishedNotification;
            }
            set
            {
                m_finishedNotification = value;
            }
        }
        public Notification ErrorNotification
        {
            get
            {
                return m_errorNotification;
            }
            set
            {
                m_errorNotification = value;
            }
        }
        public List<string> VSTFolders
        {
            get
            {
                // The setter replaces the list reference, whereas Read clears and refills the
                // existing list in place; a list obtained before a later assignment is no longer
                // the one saved.
                return m_VSTFolders;
            }
            set
            {
                m_VSTFolders = value;
            }
        }
        public List<string> VampFolders
        {
            get
            {
                return m_VampFolders;
            }
            set
            {
                m_VampFolders = value;
            }
        }
        public string FMODExecutable
        {
            get
            {
                // Empty when the constructor's probe found no executable and the registry holds
                // none.
                return m_FMODExecutable;
            }
            set
            {
                m_FMODExecutable = value;
            }
        }
        public string WwiseExecutable
        {
            get
            {
                return m_WwiseExecutable;
            }
            set
            {
                m_WwiseExecutable = value;
            }
        }
        public string ADX2Executable
        {
            get
            {
                return m_ADX2Executable;
            }
            set
            {
                m_ADX2Executable = value;
            }
        }
        public string SampleEditor
        {
            get
            {
                return m_sampleEditor;
            }
            set
            {
                m_sampleEditor = value;
            }
        }
        public string DefaultSoundFolder
        {
            get
            {
                return m_defaultSoundFolder;
            }
            set
            {
                m_defaultSoundFolder = value;
            }
        }
        public string DefaultProjectFolder
        {
            get
            {
                return m_defaultProjectFolder;
            }
            set
            {
                m_defaultProjectFolder = value;
            }
        }
        public string DefaultListFolder
        {
            get
            {
                return m_defaultListFolder;
            }
            set
            {
                m_defaultListFolder = value;
            }
        }
        public string LogFilesFolder
        {
            get
            {
                return m_logFilesFolder;
            }
            set
            {
                m_logFilesFolder = value;
            }
        }
        public bool HasLastPosition
        {
            get
            {
                // Set to true only by Read when a LastPosition value exists. The constructor sets
                // it false, and while it is false LastPosition holds an empty Rectangle.
                return m_hasLastPosition;
            }
            set
            {
                m_hasLastPosition = value;
            }
        }
        public Rectangle LastPosition
        {
            get
            {
                return m_lastPosition;
            }
            set
            {
                m_lastPosition = value;
            }
        }
        public bool WasMinimized
        {
            get
            {
                return m_wasMinimized;
            }
            set
            {
                m_wasMinimized = value;
            }
        }
        public bool WasMaximized
        {
            get
            {
                return m_wasMaximized;
            }
            set
            {
                m_wasMaximized = value;
            }
        }
        public string LicenseKey
        {
            get
            {
                // Saved as a plain string value in the settings key and read back with an empty
                // default.
                return m_licenseKey;
            }
            set
            {
                m_licenseKey = value;
            }
        }

        // Constants
        public const string LogFileName = "AudioBotLog.log"; // file in the user profile which stores the application log data

        // Datamembers
        bool m_bInputFilesAutoPlay = true;      // play the input files if single file selected
        /// <summary>
        /// Read replaces these initial values with false whenever a flag's registry value is
        /// missing, except ExpandFolders, which keeps its current value.
        /// </summary>
        bool m_bStopOnError = false;            // stop processing when an error occurs
        bool m_bPlayFolderContents = false;     // play folder contents
        bool m_bAddSubfolders = true;           // include contents of subfolders
        bool m_bPlayBeforeProcessing = false;   // play before processing
        bool m_bPlayAfterProcessing = false;    // play after processing
        bool m_bConfirmBeforeRemovingFiles = true;  // confirm before removing a file from the file list
        bool m_bConfirmBeforeRemovingPlugIns = true;    // confirm before removing a plug-in from the processing chain
        bool m_bExpandFolders = true;   // expand folders when loaded
        bool m_bLoadPreviousProject = true;     // when the application opens, reopen the last project if the project exists

        /// <summary>
        /// Both notifications start with placeholder server and account values set in the
        /// constructor, and they are saved under the Error and Finished names.
        /// </summary>
        Notification m_finishedNotification = new Notification();
        Notification m_errorNotification = new Notification();

        List<string> m_VSTFolders = new List<string>();
        List<string> m_VampFolders = new List<string>();

        /// <summary>
        /// These empty strings are replaced in the constructor: the three default folders point at
        /// the user's Documents folder and the log folder at a path under local application data.
        /// </summary>
        string m_defaultSoundFolder = "";
        string m_defaultProjectFolder = "";
        string m_defaultListFolder = "";

        string m_FMODExecutable = "";
        string m_WwiseExecutable = "";
        string m_ADX2Executable = "";
        string m_sampleEditor = "";
        string m_previousProject = "";
        string m_logFilesFolder = "";

        /// <summary>
        /// Subkey paths under the current user's hive. Write creates them if needed; Read only
        /// opens them and skips a section when its key is absent.
        /// </summary>
        string m_settingsKey = "SOFTWARE\\Cylerel\\AudioBot\\Settings";
        string m_lastSessionKey = "SOFTWARE\\Cylerel\\AudioBot\\LastSession";

        /// <summary>
        /// Window state for the last session; it lives only under the session key, apart from the
        /// other settings.
        /// </summary>
        bool m_hasLastPosition;
        Rectangle m_lastPosition;
        bool m_wasMinimized;
        bool m_wasMaximized;

        string m_licenseKey = "";

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public Settings()
        {
            // Set some default values in case we're reading from the registry for the first time
            ErrorNotification.SoundPath = System.Environment.GetEnvironmentVariable("windir") + "\\Media\\Windows Notify.wav";
            // Both notifications are given the same placeholder account and server values.
            ErrorNotification.TwitterAccount = "@UserName";
            ErrorNotification.EmailAddress = "email@domain.com";
            ErrorNotification.Server = "examplesmtp.server.com";
            ErrorNotification.Username = "yourusername";
            ErrorNotification.Password = "";
            // Port 25 with SSL off is the starting mail setup for both notifications until the
            // registry or the user changes it.
            ErrorNotification.Port = 25;
            ErrorNotification.UseSslEncryption = false;

            FinishedNotification.SoundPath = System.Environment.GetEnvironmentVariable("windir") + "\\Media\\Windows Notify.wav";
            // Off Windows there is no such sound: an empty path plays none
            if (System.Environment.GetEnvironmentVariable("windir") == null)
                ErrorNotification.SoundPath = FinishedNotification.SoundPath = "";
            FinishedNotification.TwitterAccount = "@UserName";
            FinishedNotification.EmailAddress = "email@domain.com";
            FinishedNotification.Server = "examplesmtp.server.com";
            FinishedNotification.Username = "yourusername";
            FinishedNotification.Password = "";
            FinishedNotification.Port = 25;
            FinishedNotification.UseSslEncryption = false;


            ADX2Executable = "";


            // FMOD
            string FMODDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\FMOD SoundSystem";
            // The newest subfolder by creation time is taken as the install to use; with no
            // subfolders the executable is looked for in the folder itself.
            if (System.IO.Directory.Exists(FMODDirectory))
            {
                // TopDirectoryOnly limits the search to direct children of the folder.
                string[] FMODSubdirectories = System.IO.Directory.GetDirectories(FMODDirectory, "*", System.IO.SearchOption.TopDirectoryOnly);
                DateTime creationTime = DateTime.MinValue;
                foreach (string subdir in FMODSubdirectories)
                {
                    DateTime tempTime = System.IO.Directory.GetCreationTime(subdir);
                    // The strict comparison keeps the first of several subfolders that share a
                    // creation time, and starting from DateTime.MinValue lets any real time win
                    // the first comparison.
                    if (tempTime > creationTime)
                    {
                        FMODDirectory = subdir;
                        creationTime = tempTime;
                    }
                }

                FMODDirectory = FMODDirectory + System.IO.Path.DirectorySeparatorChar + "FMOD Studio.exe";
                // The property is set only if the executable exists, so it stays empty when
                // nothing was found.
                if (System.IO.File.Exists(FMODDirectory))
                    FMODExecutable = FMODDirectory;
            }

            // Wwise
            string WwiseDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\Audiokinetic";
            // This search looks under the 32-bit Program Files folder and, like the one above,
            // takes the newest subfolder by creation time.
            if (System.IO.Directory.Exists(WwiseDirectory))
            {
                string[] WwiseSubdirectories = System.IO.Directory.GetDirectories(WwiseDirectory);
                DateTime creationTime = DateTime.MinValue;
                // With no subfolders tempDir stays empty, so the candidate paths below begin at
                // the current drive's root.
                string tempDir = "";
                foreach (string subdir in WwiseSubdirectories)
                {
                    // DirectoryInfo.CreationTime is compared the same way as the GetCreationTime
                    // call above.
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(subdir);
                    if (di.CreationTime > creationTime)
                    {
                        tempDir = subdir;
                        creationTime = di.CreationTime;
                    }
                }

                string Path64 = tempDir + "\\Authoring\\x64\\release\\bin\\Wwise.exe";
                string Path32 = tempDir + "\\Authoring\\win32\\release\\bin\\Wwise.exe";

                // The 64-bit build is preferred. The 32-bit path is checked only when the 64-bit
                // one is absent, and finding neither leaves the value empty.
                if (System.IO.File.Exists(Path64))
                    WwiseExecutable = Path64;
                else if (System.IO.File.Exists(Path32))
                    WwiseExecutable = Path32;
            }

            // VST folders
            string programFiles86 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);
            string programFiles64 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            // Candidates are tried in order: the 64-bit Program Files folder, then the 32-bit one,
            // then the C: drive root.
            string[] possibleVstFolders = { programFiles64 + "\\VST Plugins", programFiles64 + "\\VST Plug-ins", programFiles64 + "\\VSTPlugins", programFiles64 + "\\VST", programFiles86 + "\\VST Plugins", programFiles86 + "\\VST Plug-ins", programFiles86 + "\\VSTplugins", programFiles86 + "\\VST", "C:\\VST plugins", "C:\\VST plug-ins", "C:\\VSTplugins", "C:\\VST" };
            foreach (string str in possibleVstFolders)
            {
                if (System.IO.Directory.Exists(str))
                {
                    VSTFolders.Add(str);
                    // Only the first existing candidate is added, so this probe contributes at
                    // most one folder.
                    break;
                }
            }

            SampleEditor = "";
            // All three default folders start at the user's Documents folder; Read keeps them if
            // the Paths subkey lacks a value.
            DefaultSoundFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            DefaultProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            DefaultListFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // The value ends with a directory separator after the subfolder name.
            LogFilesFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "cylerel") + System.IO.Path.DirectorySeparatorChar;

            // LastPosition is left as an empty Rectangle until Read finds a saved one.
            m_hasLastPosition = false;
            m_wasMinimized = false;
            m_wasMaximized = false;

            m_licenseKey = "";
        }

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public void Write() // Write to the registry
        {
            // CreateSubKey opens the key or creates it, so a first save needs no setup. A null
            // result skips all settings, but the session values below are still saved.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_settingsKey);
            if (rk != null)
            {
                // Booleans are passed as objects, which the registry API stores in their string
                // form, True or False; Read's Convert.ToBoolean parses that text back.
                rk.SetValue("StopOnError", this.m_bStopOnError);
                rk.SetValue("InputFilesAutoPlay", this.m_bInputFilesAutoPlay);
                rk.SetValue("PlayFolderContents", this.m_bPlayFolderContents);
                rk.SetValue("AddSubfolders", this.m_bAddSubfolders);
                rk.SetValue("PlayBeforeProcessing", this.m_bPlayBeforeProcessing);
                rk.SetValue("PlayAfterProcessing", this.m_bPlayAfterProcessing);
                rk.SetValue("ExpandFolders", this.m_bExpandFolders);
                rk.SetValue("ConfirmBeforeRemovingFiles", this.m_bConfirmBeforeRemovingFiles);
                rk.SetValue("ConfirmBeforeRemovingPlugIns", this.m_bConfirmBeforeRemovingPlugIns);
                rk.SetValue("LoadPreviousProject", this.m_bLoadPreviousProject);
                rk.SetValue("LicenseKey", this.m_licenseKey);

                // Folder and executable paths go under a Paths subkey, and the two folder lists go
                // under their own subkeys below it.
                Microsoft.Win32.RegistryKey paths = rk.CreateSubKey("Paths");
                paths.SetValue("DefaultProjectFolder", this.m_defaultProjectFolder);
                paths.SetValue("DefaultSoundFolder", this.m_defaultSoundFolder);
                paths.SetValue("DefaultListFolder", this.m_defaultListFolder);
                paths.SetValue("WwiseExecutable", this.m_WwiseExecutable);
                paths.SetValue("FMODExecutable", this.m_FMODExecutable);
                paths.SetValue("ADX2Executable", this.m_ADX2Executable);
                paths.SetValue("SampleEditor", this.m_sampleEditor);
                paths.SetValue("LogFilesFolder", this.m_logFilesFolder);

                Microsoft.Win32.RegistryKey VSTFolders = paths.CreateSubKey("VSTFolders");
                // Values numbered 1 to 100 are deleted first, with missing ones ignored because of
                // the false flag. A list shorter than the last save then leaves no old tail for
                // Read's consecutive scan to pick up; for example, saving two folders after three
                // removes VSTFolder3.
                for (int index = 1; index <= 100; index++)
                    VSTFolders.DeleteValue("VSTFolder" + index.ToString(), false);
                // Numbering is 1-based: list entry 0 becomes VSTFolder1.
                for (int index = 1; index <= m_VSTFolders.Count; index++)
                    VSTFolders.SetValue("VSTFolder" + index.ToString(), m_VSTFolders[index-1]);
                VSTFolders.Close();

                Microsoft.Win32.RegistryKey VampFolders = paths.CreateSubKey("VampFolders");
                for (int index = 1; index <= 100; index++)
                    VampFolders.DeleteValue("VampFolder" + index.ToString(), false);
                // Vamp folders use the same delete-then-write numbering as the VST folders.
                for (int index = 1; index <= m_VampFolders.Count; index++)
                    VampFolders.SetValue("VampFolder" + index.ToString(), m_VampFolders[index-1]);
                VampFolders.Close();

                paths.Close();

                // Each notification writes its own values under this subkey, told apart by the
                // Error or Finished name.
                Microsoft.Win32.RegistryKey notifications = rk.CreateSubKey("Notifications");
                m_errorNotification.Write(notifications, "Error");
                m_finishedNotification.Write(notifications, "Finished");
                notifications.Close();

                // Subkeys are closed before their parent, and each handle is released once its
                // values are set.
                rk.Close();
            }

            // The session key is written independently of whether the settings key above could be
            // opened.
            Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_lastSessionKey);
            if (rk2 != null)
            {
                System.Drawing.RectangleConverter rectConverter = new System.Drawing.RectangleConverter();
                // RectangleConverter writes X, Y, Width and Height as one string using the current
                // culture's list separator, for example 10, 20, 800, 600; Read parses it with the
                // same converter.
                rk2.SetValue("LastPosition", rectConverter.ConvertToString(m_lastPosition));
                rk2.SetValue("WasMinimized", m_wasMinimized.ToString());
                rk2.SetValue("WasMaximized", m_wasMaximized.ToString());
                rk2.SetValue("PreviousProject", m_previousProject);

                rk2.Close();
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public void Read() // Read from the registry
        {
            // OpenSubKey returns null when the key has never been written, which leaves every
            // constructor default in place.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(m_settingsKey);
            if (rk != null)
            {
                // GetValue returns null for a missing value and Convert.ToBoolean(null) gives
                // false, so a missing flag becomes false even where the field's initial value is
                // true.
                m_bStopOnError = Convert.ToBoolean(rk.GetValue("StopOnError"));
                m_bInputFilesAutoPlay = Convert.ToBoolean(rk.GetValue("InputFilesAutoPlay"));
                m_bPlayFolderContents = Convert.ToBoolean(rk.GetValue("PlayFolderContents"));
                m_bAddSubfolders = Convert.ToBoolean(rk.GetValue("AddSubfolders"));
                m_bPlayBeforeProcessing = Convert.ToBoolean(rk.GetValue("PlayBeforeProcessing"));
                m_bPlayAfterProcessing = Convert.ToBoolean(rk.GetValue("PlayAfterProcessing"));
                m_bConfirmBeforeRemovingFiles = Convert.ToBoolean(rk.GetValue("ConfirmBeforeRemovingFiles"));
                m_bConfirmBeforeRemovingPlugIns = Convert.ToBoolean(rk.GetValue("ConfirmBeforeRemovingPlugIns"));
                // Only this flag passes its current value as the default, so it stays true when
                // absent.
                m_bExpandFolders = Convert.ToBoolean(rk.GetValue("ExpandFolders", m_bExpandFolders));
                m_bLoadPreviousProject = Convert.ToBoolean(rk.GetValue("LoadPreviousProject"));
                m_licenseKey = (string)rk.GetValue("LicenseKey", "");

                Microsoft.Win32.RegistryKey paths = rk.OpenSubKey("Paths");
                if (paths != null)
                {
                    // Each path passes the current field as the default, so values the constructor
                    // probed survive when the registry lacks them.
                    m_defaultProjectFolder = (string)paths.GetValue("DefaultProjectFolder", m_defaultProjectFolder);
                    m_defaultSoundFolder = (string)paths.GetValue("DefaultSoundFolder", m_defaultSoundFolder);
                    m_defaultListFolder = (string)paths.GetValue("DefaultListFolder", m_defaultListFolder);
                    m_WwiseExecutable = (string)paths.GetValue("WwiseExecutable", m_WwiseExecutable);
                    m_FMODExecutable = (string)paths.GetValue("FMODExecutable", m_FMODExecutable);
                    m_ADX2Executable = (string)paths.GetValue("ADX2Executable", m_ADX2Executable);
                    m_sampleEditor = (string)paths.GetValue("SampleEditor", m_sampleEditor);
                    m_logFilesFolder = (string)paths.GetValue("LogFilesFolder", m_logFilesFolder);
                    Microsoft.Win32.RegistryKey VSTFolders = paths.OpenSubKey("VSTFolders");
                    if (VSTFolders != null)
                    {
                        // The list is cleared only when the VSTFolders subkey exists; without it
                        // the constructor's probed folder stays.
                        m_VSTFolders.Clear();
                        bool readingValues = true;
                        int index = 1;
                        // Reading stops at the first missing number: with VSTFolder1 and
                        // VSTFolder3 present, only the first is loaded.
                        while (readingValues)
                        {
                            string str = (string)VSTFolders.GetValue("VSTFolder" + index.ToString());
                            if (str != null)
                            {
                                m_VSTFolders.Add(str);
                                index++;
                            }
                            else
                                readingValues = false;
                        }
                        VSTFolders.Close();
                    }

                    Microsoft.Win32.RegistryKey VampFolders = paths.OpenSubKey("VampFolders");
                    if (VampFolders != null)
                    {
                        // Same consecutive scan as for the VST folders, starting from VampFolder1.
                        m_VampFolders.Clear();
                        bool readingValues = true;
                        int index = 1;
                        while (readingValues)
                        {
                            string str = (string)VampFolders.GetValue("VampFolder" + index.ToString());
                            if (str != null)
                            {
                                m_VampFolders.Add(str);
                                index++;
                            }
                            else
                                readingValues = false;
                        }
                        VampFolders.Close();
                    }

                    paths.Close();

                    // Notifications are opened from the settings key but only inside the Paths
                    // branch, so they load only when a Paths subkey exists.
                    Microsoft.Win32.RegistryKey notifications = rk.OpenSubKey("Notifications");
                    if (notifications != null)
                    {
                        m_errorNotification.Read(notifications, "Error");
                        m_finishedNotification.Read(notifications, "Finished");
                        notifications.Close();
                    }

                }

                rk.Close();
            }

            Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(m_lastSessionKey);
            if (rk2 != null)
            {
                m_previousProject = (string)rk2.GetValue("PreviousProject", m_previousProject);
                // The minimize and maximize flags default to false when absent, and otherwise
                // parse the True or False text that Write stores.
                m_wasMinimized = Convert.ToBoolean(rk2.GetValue("WasMinimized", false));
                m_wasMaximized = Convert.ToBoolean(rk2.GetValue("WasMaximized", false));
                
                // HasLastPosition becomes true only when a saved string is found and parsed; a
                // missing value resets it to false and leaves LastPosition untouched.
                if (rk2.GetValue("LastPosition") != null)
                {
                    System.Drawing.RectangleConverter rectConverter = new System.Drawing.RectangleConverter();
                    string val = (string)rk2.GetValue("LastPosition");
                    // Parsing uses the same converter as Write, so 10, 20, 800, 600 becomes a
                    // Rectangle at X 10, Y 20 with width 800 and height 600.
                    m_lastPosition = (Rectangle)rectConverter.ConvertFromString(val);
                    m_hasLastPosition = true;
                }
                else
                    m_hasLastPosition = false;
                
                rk2.Close();
            }

        }

    }
}
