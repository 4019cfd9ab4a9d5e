/*
 * Maps old audio file names or folders to new ones, using a reference list loaded from a text
 * file, a plain XML file or an Excel XML spreadsheet. The constructor and ReadFile pick a reader
 * by extension (and, for .xml, by a header check); each reader rebuilds the shared lowercase
 * dictionary and records the file path and its write time. GetNewFileName resolves a path against
 * that dictionary by full path, then bare file name, then trailing folder suffix.
 * CheckForUpdatedFile compares the stored write time with the file on disk and reloads when it
 * differs, clearing everything if the file is gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace AudioBot
{
    public class RenamingReference
    {
        /// <summary>
        /// Throws only for an unsupported extension; read errors inside the readers are shown to
        /// the user and leave FilePath empty instead of throwing.
        /// </summary>
        public RenamingReference(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLower();

            if (extension == ".txt")
            {
                ReadTextFile(fileName);
            }
            else if (extension == ".xml")
            {
                if (IsExcelXMLFile(fileName))
                    ReadExcelFile(fileName);
                else
                    ReadXMLFile(fileName);
            }
            else
                throw new Exception("RenamingReference: this type of file is not supported.");
        }

        public string FilePath
        {
            get { return m_filePath; }
        }

        /// <summary>
        /// Gets the new name of the file based on the original path (absolute or relative)
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetNewFileName(string fileName)
        {
            // Returns an empty string when nothing matches, since none of the four final branches
            // applies to an empty linkedNewName.
            string newPath = "";
            string linkedNewName = "";
            string path = "";

            string name = Path.GetFileName(fileName);
            // Keys are lower-case, so the lookup is lowered too; the original-case name is kept in
            // name for appending to directory targets, and the folder comes from originalPath
            // (case matters off Windows).
            string originalPath = fileName;
            fileName = fileName.ToLower();

            if (m_names.ContainsKey(fileName))
            {
                linkedNewName = m_names[fileName];
                path = Path.GetDirectoryName(originalPath);
            }
            else
                if (m_names.ContainsKey(Path.GetFileName(fileName)))
                {
                    linkedNewName = m_names[Path.GetFileName(fileName)];
                    path = Path.GetDirectoryName(originalPath);
                }
                else
                {
                    // Tries every trailing run of path segments. The loop goes from the shortest
                    // suffix to the longest and later hits overwrite earlier ones, so the longest
                    // match wins. A key may match the whole suffix (currentDir) or the suffix
                    // without its file name (subSubDir, a folder key). For example,
                    // "c:\music\rock\song.mp3" with the key "rock" matches subSubDir at i = 2, so
                    // oldDir is "rock\song.mp3".
                    string[] dirs = fileName.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                    string currentDir = "";
                    string subSubDir = "";
                    string oldDir = "";
                    string fileNewName = "";
                    for (int i = dirs.Length - 1; i >= 0; i--)
                    {
                        currentDir = "";
                        subSubDir = "";


                        for (int j = i; j < dirs.Length; j++)
                        {
                            currentDir += j == i ? dirs[j] : Path.DirectorySeparatorChar + dirs[j];
                            if (j < dirs.Length - 1)
                                subSubDir += j == i ? dirs[j] : Path.DirectorySeparatorChar + dirs[j];
                        }
                        if (m_names.ContainsKey(currentDir))
                        {
                            oldDir = currentDir;
                            fileNewName = m_names[currentDir];
                        }
                        else if (subSubDir != "" && m_names.ContainsKey(subSubDir))
                        {
                            oldDir = currentDir;
                            fileNewName = m_names[subSubDir];
                        }
                    }
                    if (fileNewName != "")
                    {
                        linkedNewName = fileNewName;
                        // Cuts the matched suffix off the original-case path to keep the untouched
                        // leading folders: "c:\music\rock\song.mp3" minus "rock\song.mp3" gives
                        // "c:\music\", then the trailing separator is trimmed.
                        path = originalPath.Substring(0, fileName.Length - oldDir.Length);
                        path = path.TrimEnd(Path.DirectorySeparatorChar);
                    }

                }
            // A target with an extension is treated as a file name and a target without one as a
            // folder, so the original name is appended to it. Rooted targets are used as they are,
            // and relative ones go under path. In the example, "classic" becomes
            // "c:\music\classic\song.mp3".
            if (Path.GetExtension(linkedNewName) != "" && Path.IsPathRooted(linkedNewName))
                newPath = linkedNewName;
            else if (Path.GetExtension(linkedNewName) != "" && !Path.IsPathRooted(linkedNewName))
                newPath = path + Path.DirectorySeparatorChar + linkedNewName;
            else if (linkedNewName != "" && Path.IsPathRooted(linkedNewName))
                newPath = linkedNewName + Path.DirectorySeparatorChar + name;
            else if (linkedNewName != "" && !Path.IsPathRooted(linkedNewName))
                newPath = path + Path.DirectorySeparatorChar + linkedNewName + Path.DirectorySeparatorChar + name;

            return newPath;
        }

        /// <summary>
        /// Returns true when the loaded list is current or was reloaded, and false when nothing is
        /// loaded, the file has vanished (which also empties the dictionary), or ReadFile threw.
        /// Reader errors are caught inside the readers themselves, so they do not reach the catch
        /// here.
        /// </summary>
        public bool CheckForUpdatedFile()
        {
            if (m_filePath == "")
                return false;

            // Check if file exists
            if (!File.Exists(m_filePath))
            {
                m_filePath = "";
                m_lastModifiedTimestamp = DateTime.MinValue;
                m_names.Clear();
                return false;
            }


            // DateTime.MinValue marks "never loaded", so it always forces a reload.
            if (m_lastModifiedTimestamp != DateTime.MinValue &&
                m_lastModifiedTimestamp == File.GetLastWriteTime(m_filePath))
                return true;

            try
            {
                ReadFile(m_filePath);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same dispatch as the constructor, so both places must change together if a
        /// format is added.
        /// </summary>
        private void ReadFile(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLower();

            if (extension == ".txt")
            {
                ReadTextFile(fileName);
            }
            else if (extension == ".xml")
            {
                if (IsExcelXMLFile(fileName))
                    ReadExcelFile(fileName);
                else
                    ReadXMLFile(fileName);
            }
            else
                throw new Exception("RenamingReference: this type of file is not supported.");
        }

        /// <summary>
        /// Recognises an Excel 2003 XML spreadsheet by its second line, the mso-application
        /// processing instruction. Any read error counts as not Excel.
        /// </summary>
        private bool IsExcelXMLFile(string fileName)
        {
            bool isExcel = false;
            try
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(fileName, System.Text.Encoding.ASCII);
                reader.ReadLine();
                isExcel = reader.ReadLine() == "<?mso-application progid=\"Excel.Sheet\"?>";
                reader.Close();
            }
            catch { }
            return isExcel;
        }

        /// <summary>
        /// Line format is "old &gt; new". Lines starting with "??" are skipped, and lines without
        /// exactly two non-empty parts around '&gt;' are ignored. Both names are trimmed of
        /// backslashes and spaces and lowercased to match the lookup in GetNewFileName.
        /// </summary>
        private void ReadTextFile(string fileName)
        {
            try
            {
                m_names.Clear();

                System.IO.StreamReader rd = new System.IO.StreamReader(fileName, System.Text.Encoding.UTF8);
                string str;
                while ((str = rd.ReadLine()) != null)
                {
                    str = str.Trim();
                    if (!str.StartsWith("??"))
                    {
                        string[] strs = str.Split(new char[] { '>' }, StringSplitOptions.RemoveEmptyEntries);
                        if (strs.Length == 2)
                        {
                            string oldName = strs[0].Trim(new char[] { '\\', ' ' }).ToLower();
                            string newName = strs[1].Trim(new char[] { '\\', ' ' }).ToLower();

                            // A duplicate old name makes Add throw. The catch below then reports
                            // it and clears FilePath, but entries added before it stay in the
                            // dictionary.
                            if (oldName != "" && newName != "")
                                m_names.Add(oldName, newName);
                        }
                    }
                }

                rd.Close();

                m_filePath = fileName;
                m_lastModifiedTimestamp = File.GetLastWriteTime(fileName);

            }
            catch (Exception ex)
            {
                UserMessage.Show("There was an issue reading the playlist: " + fileName + System.Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_filePath = "";
                m_lastModifiedTimestamp = DateTime.MinValue;
            }
        }

        private void ReadXMLFile(string fileName)
        {
            try
            {
                m_names.Clear();
                // DTDs are parsed but, with no resolver, external entities and DTDs are not
                // fetched.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Parse;
                settings.XmlResolver = null;
                XDocument doc;
                using (XmlReader xmlReader = XmlReader.Create(fileName, settings))
                    doc = XDocument.Load(xmlReader);
                var files =

                    from file in doc.Descendants("file")

                    select file;

                foreach (var file in files)
                {
                    // A file element missing either attribute throws a NullReferenceException
                    // here, which the catch reports like any other read error.
                    string oldName = file.Attribute("originalName").Value.Trim(new char[] { '\\', ' ' }).ToLower();
                    string newName = file.Attribute("newName").Value.Trim(new char[] { '\\', ' ' }).ToLower();

                    if (oldName != "" && newName != "")
                        m_names.Add(oldName, newName);
                }

                m_filePath = fileName;
                m_lastModifiedTimestamp = File.GetLastWriteTime(fileName);

            }
            catch (Exception ex)
            {
                UserMessage.Show("There was an issue reading the XML reference file " + fileName + System.Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_filePath = "";
                m_lastModifiedTimestamp = DateTime.MinValue;
            }
        }

        /// <summary>
        /// ExcelUtils.Import fills the title row and the data rows. Only the first two columns of
        /// each row are used, as old name and new name.
        /// </summary>
        private void ReadExcelFile(string fileName)
        {
            try
            {
                m_names.Clear();

                List<string> titlesList = new List<string>();
                List<List<string>> dataList = new List<List<string>>();

                if (ExcelUtils.Import(fileName, ref titlesList, ref dataList))
                {
                    // Rows shorter than two cells would still fail at list[1]. That throws into
                    // the catch below.
                    if (titlesList.Count < 2)
                        throw new Exception("The Excel sheet must have two columns at least");

                    foreach (var list in dataList)
                    {
                        string oldName = list[0].Trim(new char[] { '\\', ' ' }).ToLower();
                        string newName = list[1].Trim(new char[] { '\\', ' ' }).ToLower();

                        if (oldName != "" && newName != "")
                            m_names.Add(oldName, newName);

                    }

                    m_filePath = fileName;
                    m_lastModifiedTimestamp = File.GetLastWriteTime(fileName);

                }
                else
                {
                    UserMessage.Show("There was a problem reading the file '" + fileName + "'." + System.Environment.NewLine + "Please make sure '" + Path.GetDirectoryName(fileName) + "' is a valid XML file and that you have access rights.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_filePath = "";
                    m_lastModifiedTimestamp = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                UserMessage.Show("There was an issue reading the Excel file: " + fileName + System.Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_filePath = "";
                m_lastModifiedTimestamp = DateTime.MinValue;
            }
        }

        private string m_filePath = "";
        private DateTime m_lastModifiedTimestamp = DateTime.MinValue;

        /// <summary>
        /// Keys are the lowercased, trimmed old names (full paths, file names or folder suffixes),
        /// and values are the lowercased new names or folders.
        /// </summary>
        SortedDictionary<string, string> m_names = new SortedDictionary<string, string>();


    }
}
