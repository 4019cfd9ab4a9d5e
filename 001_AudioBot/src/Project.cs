/*
 * Keeps a project's four settings groups (input, processing, output and misc) and saves them to,
 * or loads them from, an XML file. The file's root element is "Project" and carries a Version
 * attribute. Read checks the root and the revision, then finds exactly one element for each
 * section and passes it, with the revision, to that group's own Read. Write sends the groups to
 * one shared writer in the same order. Either method, when it succeeds, records the path as the
 * program's previous project. The class also builds each output file path from an input path
 * according to the chosen single-file mode, and checks the output settings before files are
 * exported.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace AudioBot
{
    public class Project
    {
      /// MEMBERS

        // XML files are versioned, in order to maintain backward compatibility
        private const int       xmlVersion = 2;

        /// <summary>
        /// Set only by a successful Read or Write, or through the Path property.
        /// </summary>
        string                  m_path = "";               // path on disk

        /// <summary>
        /// Each group starts with its defaults; Read hands the matching XML section to the group's
        /// own Read, and the property setters can replace a whole group.
        /// </summary>
        InputSettings           m_inputSettings = new InputSettings();
        ProcessSettings         m_processSettings = new ProcessSettings();
        OutputSettings          m_outputSettings = new OutputSettings();
        MiscSettings            m_miscSettings = new MiscSettings();

      /// PUBLIC METHODS

        public Project()
        {
        }

        /// <summary>
        /// A missing file returns false with no message; any other failure while loading shows one
        /// error message and returns false. In that case m_path is not changed, but groups whose
        /// sections came before the failing one have already been given to their Read calls.
        /// </summary>
        public bool Read(string path)
        {
            if (!File.Exists(path))
                return false;

            int xmlRevision = 1;

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities while it
            // loads.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(path);
                XmlNode rootNode = xmlDoc.DocumentElement;
                XmlAttribute att = null;

                // These bare exceptions only send control to the catch block, which shows the
                // general error message.
                if (rootNode == null)
                    throw new Exception();

                if (!rootNode.Name.Equals("Project"))
                    throw new Exception();

                // attributes
                if (rootNode.Attributes == null || rootNode.Attributes.Count == 0)
                {
                    xmlRevision = 1; // xml v1 didn't have the tag itself
                }
                else
                {
                    // Once the root has any attribute, Version is required; a root with other
                    // attributes but no Version is rejected.
                    att = rootNode.Attributes["Version"];
                    if (att == null)
                        throw new Exception();
                    // A value that is not a number makes Convert throw, which is caught below like
                    // the other errors.
                    xmlRevision = Convert.ToInt32(att.Value);
                }

                // Files newer than xmlVersion are refused; an older revision is passed on to each
                // section reader.
                if (xmlRevision > xmlVersion)
                    throw new Exception();

                // input
                XmlNodeList inputList = rootNode.SelectNodes("Input");
                // SelectNodes("Input") matches only direct children of the root, so a missing
                // section or a repeated one is an error.
                if (inputList.Count != 1)
                    throw new Exception();
                { m_inputSettings.Read(inputList[0], xmlRevision); }

                // processing
                XmlNodeList processList = rootNode.SelectNodes("Processing");
                if (processList.Count != 1)
                    throw new Exception();
                { m_processSettings.Read(processList[0], xmlRevision); }

                // output
                XmlNodeList outputList = rootNode.SelectNodes("Output");
                if (outputList.Count != 1)
                    throw new Exception();
                { m_outputSettings.Read(outputList[0], xmlRevision); }

                // misc
                XmlNodeList miscList = rootNode.SelectNodes("Misc");
                if (miscList.Count != 1)
                    throw new Exception();
                { m_miscSettings.Read(miscList[0], xmlRevision); }
            }
            catch
            {
                UserMessage.Show("Error while reading the XML file: \n" + path + "\nIf you edited it, please make sure it is a valid XML file.",
                                 "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            // The path is stored only after all four sections were read.
            m_path = path;
            Program.Settings.PreviousProject = m_path;

            return true;
        }

        public bool Write(string path)
        {
            XmlTextWriter xmlWriter = null;

            try
            {
                // UTF-16 output; XmlTextWriter creates the file or replaces an existing one at
                // this path.
                xmlWriter = new XmlTextWriter(path, System.Text.Encoding.Unicode);
            }
            catch
            {
                UserMessage.Show("Unable to write the file: \n" + path + "\nMake sure that the file is not read-only, and that you have access rights.",
                                 "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            // The shared XmlUtils.Writer is set to this writer before any section's Write is
            // called.
            XmlUtils.Writer = xmlWriter;
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.Indentation = 4;

            xmlWriter.WriteStartDocument();

            xmlWriter.WriteComment("File generated by Examplesoft " + Program.ApplicationName);
            // The root carries the Version that Read checks, so revision 2 sections are read back.
            xmlWriter.WriteStartElement("Project");
            xmlWriter.WriteAttributeString("Version", xmlVersion.ToString());

            // global
            {
                // Read finds the sections by name, so this order is not needed to load the file
                // again.
                m_inputSettings.Write(ref xmlWriter);
                m_processSettings.Write(ref xmlWriter);
                m_outputSettings.Write(ref xmlWriter);
                m_miscSettings.Write(ref xmlWriter);
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Close flushes the writer and releases the file before the path is recorded.
            xmlWriter.Close();

            m_path = path;
            Program.Settings.PreviousProject = m_path;

            return true;
        }

      /// UTILS

        /// <param name="xmlDoc">The XmlDocument loaded with the XML file.</param>
        /// <returns>The node containing the processing settings, or
        /// NULL otherwise.</returns>
        public static XmlNode ObtainProcessingNode(XmlDocument xmlDoc)
        {
            // Returns null for a null document or for a root that is not named "Project". A
            // missing root, a Version problem, a revision that is too new, or anything other than
            // exactly one Processing element throws to the caller.
            if (xmlDoc == null)
                return null;

            int xmlRevision = 1;

            // ROOT
            { 
                XmlNode rootNode = xmlDoc.DocumentElement;
                XmlAttribute att = null;

                if (rootNode == null)
                    throw new Exception();

                if (rootNode.Name.Equals("Project"))
                {
                    // attributes
                    if (rootNode.Attributes == null || rootNode.Attributes.Count == 0)
                    {
                        xmlRevision = 1; // xml v1 didn't have the tag itself
                    }
                    else
                    {
                        att = rootNode.Attributes["Version"];
                        if (att == null)
                            throw new Exception();
                        xmlRevision = Convert.ToInt32(att.Value);
                    }

                    if (xmlRevision > xmlVersion)
                        throw new Exception();

                    // processing
                    XmlNodeList processList = rootNode.SelectNodes("//Processing");

                    if (processList.Count != 1)
                        throw new Exception();

                    return processList[0];
                }
            }

            // error
            return null;
        }

        /// <summary>
        /// Resets the number counters of the two modes that generate new file names.
        /// </summary>
        public void ResetOutputFilePathIndexing()
        {
            Output.SingleFile.SameFolderNewName.ResetNumberIndices();
            Output.SingleFile.NewFolderNewName.ResetNumberIndices();
        }
        
        /// <summary>
        /// Builds the output path for one input file from the single-file mode; rootDirectory is
        /// only used by the NewFolderSameName and NewFolderNewName modes.
        /// </summary>
        public string GenerateOutputFilePathUsingInputFilePath(string inputFilePath, string rootDirectory, out SingleFileOptions.BigFileOptions bigFileOptions)
        {
            // Stays null unless the mode is BigFile.
            bigFileOptions = null;

            string outputPath = "";

            string s1 = System.IO.Path.GetFileNameWithoutExtension(inputFilePath);
            string s2 = System.IO.Path.GetExtension(inputFilePath);

            SingleFileOptions so = Output.SingleFile;

            #region Path mode
            // A mode not listed here leaves outputPath as "".
            switch (so.Mode)
            {
                case SingleFileOptions.OutputMode.Overwrite:
                    outputPath = inputFilePath;
                    break;
                case SingleFileOptions.OutputMode.NewFolderFlat:
                    // For example, folder "D:\out" and input "C:\a\b.wav" give "D:\out\b.wav".
                    outputPath = so.NewFolderFlat.Path + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(inputFilePath);
                    break;
                case SingleFileOptions.OutputMode.NewFolderSameName:
                    // With a root, every occurrence of the root text is removed from the input
                    // path, which keeps the subfolders below it. Without one, the drive or network
                    // computer is stripped off instead.
                    if (rootDirectory != "")
                        outputPath = so.NewFolderSameName.Path + System.IO.Path.DirectorySeparatorChar + inputFilePath.Replace(rootDirectory, "");
                    else                
                        outputPath = so.NewFolderSameName.Path + System.IO.Path.DirectorySeparatorChar + PathUtils.RemoveDriveOrNetworkComputerFromPath(inputFilePath);
                    break;
                case SingleFileOptions.OutputMode.SameFolderNewName:
                    outputPath = so.SameFolderNewName.GeneratePath(inputFilePath);
                    break;
                case SingleFileOptions.OutputMode.BigFile:
                    outputPath = so.BigFile.Path;
                    // PathWrite starts equal to Path and changes only if the extension is
                    // overridden below.
                    so.BigFile.PathWrite = so.BigFile.Path;
                    bigFileOptions = so.BigFile;
                    break;
                case SingleFileOptions.OutputMode.CopyFromReferenceFile:
                    outputPath = so.FileReference.GeneratePath(inputFilePath);
                    break;
                case SingleFileOptions.OutputMode.NewFolderNewName:
                    outputPath = so.NewFolderNewName.GeneratePath(inputFilePath, rootDirectory);
                    break;

            }
            #endregion

            // override file extension if forced to convert to a different format
            if (so.FormatMode == SingleFileOptions.OutputFormatMode.Convert)
            {
                // For example, if the forced format's extension is ".flac", then "D:\out\b.wav"
                // becomes "D:\out\b.flac". Because the comparison ignores case, ".FLAC" against
                // ".flac" leaves the path as it is.
                cylerel.Io.AudioFormat format = (cylerel.Io.AudioFormat)so.OverridenFormat;
                string outputExtension = cylerel.Io.AudioFileWriter.GetExtensionUsingAudioFormat(format);

                if (!System.IO.Path.GetExtension(outputPath).Equals(outputExtension, StringComparison.InvariantCultureIgnoreCase))
                {
                    outputPath = System.IO.Path.ChangeExtension(outputPath, outputExtension);

                    // In BigFile mode Path keeps the name the user chose, and only PathWrite takes
                    // the converted extension.
                    if (so.Mode == SingleFileOptions.OutputMode.BigFile)
                        so.BigFile.PathWrite = outputPath;
                }
            }

            return outputPath;
        }

        /// <summary>
        /// Runs the input, processing and output checks in that order and returns the message of
        /// the first check that fails.
        /// </summary>
        public bool ValidateSettings(out string errorMessage)
        {
            errorMessage = "";

            if (!ValidateInputSettings(out errorMessage))
                return false;
            if (!ValidateProcessSettings(out errorMessage))
                return false;
            if (!ValidateOutputSettings(out errorMessage))
                return false;

            return true;
        }

        public bool ValidateInputSettings(out string errorMessage)
        {
            errorMessage = "";

            return true;
        }

        public bool ValidateProcessSettings(out string errorMessage)
        {
            errorMessage = "";

            return true;
        }

        public bool ValidateOutputSettings(out string errorMessage)
        {
            // This is the same object that the Output property returns.
            SingleFileOptions so = m_outputSettings.SingleFile;

            errorMessage = "";

            // The single-file checks run only when the "Sample" export switch is on. Overwrite and
            // SameFolderNewName need no folder check.
            if (Output.ExportSwitches["Sample"])
            {
                // editing single files
                if ((so.Mode == SingleFileOptions.OutputMode.NewFolderFlat && !Directory.Exists(so.NewFolderFlat.Path)) ||
                    (so.Mode == SingleFileOptions.OutputMode.NewFolderNewName && !Directory.Exists(so.NewFolderNewName.Path)) ||
                    (so.Mode == SingleFileOptions.OutputMode.NewFolderSameName && !Directory.Exists(so.NewFolderSameName.Path)))
                {
                    errorMessage = "The folder specified for the export of the single audio files is not valid. Please check the 'Output' tab.";
                    return false;
                }

                if (so.Mode == SingleFileOptions.OutputMode.CopyFromReferenceFile && !File.Exists(so.FileReference.Path))
                {
                    errorMessage = "The reference file specified for the export of the single audio files is not valid. Please check the 'Output' tab.";
                    return false;
                }

                if (so.Mode == SingleFileOptions.OutputMode.BigFile)
                {
                    // An empty path fails here, before the Path helpers parse it.
                    string path = so.BigFile.Path;

                    if (path == "")
                    {
                        errorMessage = "The path specified to export the single audio files into a big one is not valid. Please check the 'Output' tab.";
                        return false;
                    }

                    // For example, "D:\out\all.wav" gives "D:\out", "all.wav" and ".wav". A bare
                    // "all.wav" has an empty directory, and "D:\out\" has an empty file name, so
                    // both fail.
                    string directoryName = System.IO.Path.GetDirectoryName(path);
                    string fileName = System.IO.Path.GetFileName(path);
                    string extension = System.IO.Path.GetExtension(path);

                    if (directoryName == "" || !Directory.Exists(directoryName) || fileName == "")
                    {
                        errorMessage = "The path specified to export the single audio files into a big one is not valid. Please check the 'Output' tab.";
                        return false;
                    }

                    if (extension == "")
                    {
                        errorMessage = "The path specified to export the single audio files into a big one has no extension. Please check the 'Output' tab.";
                        return false;
                    }
                }
            }

            // Checked only when PDF export is on; any of the four text fields that
            // StringUtils.ContainsUnicodeCharacter flags makes the check fail.
            if (Output.ExportSwitches["PDF"])
            {
                if (StringUtils.ContainsUnicodeCharacter(Output.PDF.Footer) ||
                    StringUtils.ContainsUnicodeCharacter(Output.PDF.SubTitle1) ||
                    StringUtils.ContainsUnicodeCharacter(Output.PDF.SubTitle2) ||
                    StringUtils.ContainsUnicodeCharacter(Output.PDF.Title))
                {
                    errorMessage = "The PDF exporter cannot have non-ASCII characters in the title, subtitles or footer. Please check the 'Output' tab.";
                    return false;
                }
            }

            return true;
        }

        public List<string> InputFiles
        {
            // Returns whatever list the input settings hold for Files.
            get { return m_inputSettings.Files; }
        }

        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        /// <summary>
        /// These setters replace a whole group, and the replacement is what Write saves next.
        /// </summary>
        public InputSettings Input
        {
            get { return m_inputSettings; }
            set { m_inputSettings = value; }
        }

        public ProcessSettings Process
        {
            get { return m_processSettings; }
            set { m_processSettings = value; }
        }

        public OutputSettings Output
        {
            get { return m_outputSettings; }
            set { m_outputSettings = value; }
        }

        public MiscSettings Misc
        {
            get { return m_miscSettings; }
            set { m_miscSettings = value; }
        }

    }
}
