using Microsoft.Win32;

namespace cylerel.Components.FileAssociation
{
    /// <summary>
    /// The HKEY_CLASSES_ROOT entry of a file extension (e.g. ".wav"); its default value is the ProgID.
    /// </summary>
    public class FileAssociationInfo
    {
        private string m_extension;

        public FileAssociationInfo(string extension)
        {
            m_extension = extension.StartsWith(".") ? extension : "." + extension;
        }

        public bool Exists
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(m_extension))
                    return key != null;
            }
        }

        public string ProgID
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(m_extension))
                    return key == null ? null : key.GetValue("") as string;
            }
            set
            {
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(m_extension))
                    key.SetValue("", value);
            }
        }

        public void Create(string progId)
        {
            ProgID = progId;
        }
    }

    /// <summary>
    /// The HKEY_CLASSES_ROOT entry of a program (ProgID) with its shell verbs.
    /// </summary>
    public class ProgramAssociationInfo
    {
        private string m_progId;

        public ProgramAssociationInfo(string progId)
        {
            m_progId = progId;
        }

        public bool Exists
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(m_progId))
                    return key != null;
            }
        }

        public void Create()
        {
            Registry.ClassesRoot.CreateSubKey(m_progId).Close();
        }

        /// <summary>
        /// Writes the verb's command under ProgID\shell\verb\command, replacing one already there.
        /// </summary>
        public void AddVerb(ProgramVerb verb)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(m_progId + @"\shell\" + verb.Name + @"\command"))
                key.SetValue("", verb.Command);
        }
    }

    /// <summary>
    /// A shell verb ("open", …) and the command line it runs.
    /// </summary>
    public class ProgramVerb
    {
        public string Name { get; private set; }
        public string Command { get; private set; }

        public ProgramVerb(string name, string command)
        {
            Name = name;
            Command = command;
        }
    }
}
