/*
 * Builds a folder tree in a TreeView from a list of file paths, changing the view only through
 * Invoke so the nodes are added on the thread that owns it. Each path that passes Program.Filter
 * is split into folder names. Each name is found or created under the previous level's node, and a
 * file node goes under the last one. NumFolders and NumFiles on the shared parameter object grow
 * as nodes are created. After EndUpdate the completion callback receives them, whether the loop
 * finished, was aborted or threw.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace AudioBot
{
    public class AddFilesWorker : Worker
    {
        private AddFileParameters m_parameters;

        public AddFilesWorker(AddFileParameters parameters)
        {
            m_parameters = parameters;
        }

        public override void Process(ProgressForm progressForm)
        {
            // With no view or no paths, the method returns before BeginUpdate, so the completion
            // callback is not called either.
            if (m_parameters == null || m_parameters.DestTreeView == null || m_parameters.FilePaths == null || m_parameters.FilePaths.Count == 0)
            {
                return;
            }

            // A single reused array: its only element is overwritten with the current path before
            // each progress report.
            string[] args = { "file" };

            // Suspends repainting while many nodes are added; the matching EndUpdate sits in the
            // finally block so it runs on every exit.
            m_parameters.DestTreeView.Invoke(new MethodInvoker(delegate
            {
                m_parameters.DestTreeView.BeginUpdate();
            }));
            
            try {
                for (int i = 0; i < m_parameters.FilePaths.Count; i++)
                {
                    string fulPath = m_parameters.FilePaths[i];

                    if (Program.Filter.Validate(fulPath))
                    {
                        char[] pathSeparators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
                        // Splitting on both separators and dropping empty entries makes "C:\a\\b"
                        // and "C:/a/b" give the same folder names; folderPath keeps a leading "/".
                        string[] fileFolders = Path.GetDirectoryName(fulPath).Split(pathSeparators, StringSplitOptions.RemoveEmptyEntries);
                        string folderPath = fulPath.StartsWith("/") ? "/" : "";
                        // A null parentNode means the search is still at the tree's top level, so
                        // the first folder is looked up in the view's own Nodes.
                        TreeNode parentNode = null;
                        TreeNode[] match;
                        
                        foreach (string folder in fileFolders)
                        {
                            if (parentNode == null)
                            {
                                // Find with false searches direct children only, by Name; names
                                // are set to the folder text below, so a second path under the
                                // same folder finds the node made for the first.
                                match = m_parameters.DestTreeView.Nodes.Find(folder, false);
                            }
                            else
                            {
                                match = parentNode.Nodes.Find(folder, false);
                            }

                            if (match.Length == 0)
                            {
                                TreeNode newNode = new TreeNode(folder, 0, 0);
                                m_parameters.NumFolders++;
                                // folderPath grows in both branches, so it always ends as the full
                                // folder path with a trailing separator, e.g. "C:\" then
                                // "C:\Music\", and serves as both Tag and FileWatchers key.
                                folderPath += folder + Path.DirectorySeparatorChar;

                                // Image index 2 marks folders that have a file watcher; plain
                                // folders keep index 0 and files use index 3.
                                if (Program.Project.Input.FileWatchers.Contains(folderPath))
                                {
                                    newNode.ImageIndex = newNode.SelectedImageIndex = 2;
                                }
                                newNode.Tag = folderPath;
                                newNode.Name = folder;
                                
                                if (parentNode == null)
                                {
                                    // Invoke blocks until the node is added, so the next Find, on
                                    // this or the following path, already sees it.
                                    m_parameters.DestTreeView.Invoke(new MethodInvoker(delegate
                                    {
                                        m_parameters.DestTreeView.Nodes.Add(newNode);
                                    }));
                                }
                                else
                                {
                                    m_parameters.DestTreeView.Invoke(new MethodInvoker(delegate
                                    {
                                        parentNode.Nodes.Add(newNode);
                                        if (Program.Settings.ExpandFolders)
                                        {
                                            parentNode.Expand();
                                        }
                                    }));
                                }

                                parentNode = newNode;
                            }
                            else
                            {
                                folderPath += folder + Path.DirectorySeparatorChar;
                                parentNode = match[0];

                                if (Program.Settings.ExpandFolders)
                                {
                                    m_parameters.DestTreeView.Invoke(new MethodInvoker(delegate
                                    {
                                        // Expands the ancestors of an existing folder, starting
                                        // from its parent, so the path down to it becomes visible.
                                        for (TreeNode n = parentNode.Parent; n != null; n = n.Parent)
                                        {
                                            n.Expand();
                                        }
                                    }));
                                }
                            }

                            if (progressForm.Aborted)
                            {
                                break;
                            }
                        }

                        // Leaves the outer loop on abort instead of adding a file node under a
                        // partly built folder chain.
                        if (progressForm.Aborted)
                        {
                            break;
                        }

                        string fileName = Path.GetFileName(fulPath);

                        // A file whose name already exists under the same folder is skipped and
                        // not counted.
                        if (parentNode.Nodes.Find(fileName, false).Length == 0)
                        {
                            TreeNode fileNode = new TreeNode(fileName, 3, 3);
                            fileNode.Tag = fulPath;
                            fileNode.Name = fileName;
                            
                            m_parameters.DestTreeView.Invoke(new MethodInvoker(delegate
                            {
                                parentNode.Nodes.Add(fileNode);
                                if (Program.Settings.ExpandFolders)
                                {
                                    parentNode.Expand();
                                }
                            }));

                            m_parameters.NumFiles++;
                        }
                    }

                    // Progress is the share of paths handled: with 5 paths, i = 2 gives 2 / 4 *
                    // 100 = 50, and the last path gives 100.
                    ushort progress = (ushort)(((float)i / (float)(m_parameters.FilePaths.Count - 1)) * 100);
                    args[0] = fulPath;
                    // Every path is reported, including ones the filter rejected.
                    progressForm.Update(args, progress);
                }
            }
            catch (Exception) { }
            finally
            {
                // Runs even after an exception has been swallowed above, so the view always
                // resumes painting.
                m_parameters.DestTreeView.Invoke(new MethodInvoker(delegate
                {
                    m_parameters.DestTreeView.EndUpdate();
                }));
                
                if (m_parameters.AddFilesComplete != null)
                {
                    m_parameters.AddFilesComplete(m_parameters.NumFiles, m_parameters.NumFolders);
                }
            }
        }
    }
}
