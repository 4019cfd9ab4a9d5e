/*
 * Holds the input paths and target tree for AddFilesWorker, the folder and file counts it raises,
 * and its completion callback.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace AudioBot
{
    public class AddFileParameters
    {
        public TreeView DestTreeView;
        public List<string> FilePaths;
        public uint NumFiles;
        public uint NumFolders;
        public AddFilesComplete AddFilesComplete;
    }
}
