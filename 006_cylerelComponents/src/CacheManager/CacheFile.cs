using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace cylerel.Components.CacheManager
{
    /// <summary>
    /// File containing the cached data
    /// </summary>
    public class CacheFile
    {
        /// <summary>
        /// Version of the cache file
        /// </summary>
        private Version m_version = new Version(1, 0);
        /// <summary>
        /// path of the file
        /// </summary>
        private string m_path;
        /// <summary>
        /// Source file data
        /// </summary>
        private List<FileData> m_files = new List<FileData>();

        /// <summary>
        /// Accessor to member m_path
        /// </summary>
        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        /// <summary>
        /// Accessor to member m_version
        /// </summary>
        public Version Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        /// <summary>
        /// Returns the number of stored source files
        /// </summary>
        /// <returns>Number of source files</returns>
        public int GetNumFiles()
        {
            return m_files.Count;
        }
        
        /// <summary>
        /// Returns the source file at a index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Source file if it exists otherwise null</returns>
        public FileData GetFile(int index)
        {
            // Any index outside 0 to Count - 1 returns null and never throws.
            if (index >= 0 && index < m_files.Count)
                return m_files[index];
            
            return null;
        }

        /// <summary>
        /// Adds a source file to the resource file
        /// </summary>
        /// <param name="fileData">Source file</param>
        /// <returns>true if added otherwise false</returns>
        public bool AddFile(FileData fileData)
        {
            //Do not add a path that already exists
            if (GetFile(fileData.FileName) != null)
                return false;

            //Add file
            m_files.Add(fileData);
            
            return true;
        }

        /// <summary>
        /// Gets source file from path
        /// </summary>
        /// <param name="path">Path of the source file</param>
        /// <returns>Source file if it exists otherwise null</returns>
        public FileData GetFile(string path)
        {
            foreach (FileData file in m_files)
            {
                if (file.FileName == path)
                    return file;
            }

            return null;
        }

        /// <summary>
        /// Removes source file
        /// </summary>
        /// <param name="path">Path of the source file</param>
        /// <returns>true if source file was removed, otherwise false</returns>
        public bool RemoveFile(string path)
        {
            // The loop returns right after Remove, so the enumerator is not used on the changed
            // list.
            foreach (FileData file in m_files)
            {
                if (file.FileName == path)
                {
                    m_files.Remove(file);
                    return true;
                }
            }

            return false;
        }
    }

}
