/*
 * Path helpers: finding the folder shared by a list of paths, classifying a path as file,
 * directory or missing, and stripping a drive letter or network computer prefix. The shared-folder
 * search touches the file system only for a single path; with several paths it works purely on the
 * strings.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AudioBot
{
    public class PathUtils
    {
        public enum PathType { DoesNotExist, IsFile, IsDirectory }

        /// <summary>
        /// Returns the longest leading folder shared by all paths, ending with the separator, or ""
        /// when there is none (also for the bare root "/"). Paths are compared segment by segment
        /// on the directory separator, ignoring case.
        /// Example: "C:\a\b\x.wav" and "c:\A\c\y.wav" give "C:\a\".
        /// </summary>
        public static string DetermineRootDirectory(List<string> paths)
        {
            if (paths == null || paths.Count == 0)
            {
                return "";
            }

            bool allSame = true;

            int count = 0;

            string workingResult = "";
            string curSegment = "";

            // With one path the file system decides: a file yields its folder plus a separator, an
            // existing directory is returned as given, and a missing path yields "".
            if (paths.Count == 1)
            {
                PathType pathType = DeterminePathType(paths[0]);
                if (pathType == PathType.IsFile)
                {
                    workingResult = System.IO.Path.GetDirectoryName(paths[0]) + Path.DirectorySeparatorChar;
                }
                else if (pathType == PathType.IsDirectory)
                {
                    workingResult = paths[0];
                }
                else
                {
                    return "";
                }
            }
            else
            {
                List<string[]> splitPaths = new List<string[]>();

                // split each path into its segments
                foreach (string p in paths)
                {
                    string[] splitDir = p.Split(new char[] { Path.DirectorySeparatorChar });
                    if (splitDir == null || splitDir.Length == 0)
                    {
                        return "";
                    }

                    splitPaths.Add(splitDir);
                }

                if (splitPaths.Count != paths.Count)
                {
                    throw new Exception("DetermineRootDirectory - error");
                }

                // count is the segment index; each pass takes that segment of the first path and
                // compares it with the same segment of every other path, stopping at the first
                // mismatch or at the end of the shortest path.
                while (allSame)
                {
                    curSegment = "";

                    for (int i = 0; i < splitPaths.Count; i++)
                    {
                        string[] parts = splitPaths[i];

                        if (count >= parts.Length)
                        {
                            allSame = false;
                            break;
                        }

                        if (i == 0)
                        {
                            curSegment = parts[count];
                            // An empty segment stops the scan. This happens with a leading "\\",
                            // a UNC path or a doubled separator, so such inputs give ""; a
                            // leading "/" (the root off Windows) is kept.
                            if (curSegment == "" && (count > 0 || Path.DirectorySeparatorChar == '\\'))
                            {
                                allSame = false;
                                break;
                            }
                        }
                        else
                        {
                            if (!curSegment.Equals(parts[count], StringComparison.InvariantCultureIgnoreCase))
                            {
                                allSame = false;
                                break;
                            }
                        }
                    }

                    if (allSame)
                    {
                        // Each matching segment is appended with a separator, and its casing comes
                        // from the first path; for "C:\a\b\x.wav" and "c:\A\c\y.wav" the passes
                        // build "C:\" and then "C:\a\", and stop at "b" against "c".
                        workingResult += curSegment + Path.DirectorySeparatorChar;
                    }

                    count++;
                }
            }


            // make sure the result ends with a separator
            if (workingResult != "" && !workingResult.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                workingResult += Path.DirectorySeparatorChar;
            }
            // On a '/'-separated system, paths that share only their leading empty segment build
            // exactly "/", and that result is cleared here.
            if (workingResult == "/")
            {
                workingResult = "";
            }

            return workingResult;
        }

        public static PathType DeterminePathType(string path)
        {
            // Anything that is neither an existing file nor an existing directory, including an
            // empty or malformed path, reports DoesNotExist.
            if (File.Exists(path) &&
                (File.GetAttributes(path) & FileAttributes.Directory) == 0)
            {
                return PathType.IsFile;
            }
            else if (Directory.Exists(path) &&
                (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                return PathType.IsDirectory;
            }
            else
            {
                return PathType.DoesNotExist;
            }
        }

        public static string RemoveDriveOrNetworkComputerFromPath(string path)
        {
            string returner = "";

            // if drive (mapped or strict) relative path
            if (path.IndexOf(":") == 1)
            {
                if (path.Length > 3)
                {
                    returner = path.Substring(3);
                }
            }
            else if (path.IndexOf("\\\\") == 0)
            {
                returner = path.Substring(2);

                if (returner.IndexOf("\\") > 0)
                {
                    returner = returner.Substring(returner.IndexOf("\\"));
                    returner = returner.Substring(1);
                }
                else
                {
                    returner = "";
                }
            }
            else if (path.IndexOf(Path.DirectorySeparatorChar) == 0)
            {
                returner = path.Substring(1);
            }
            else
            {
                returner = path;
            }

            return returner;
        }
    }
}
