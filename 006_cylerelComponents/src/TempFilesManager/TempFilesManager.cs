/*
 * Tracks temporary files in one folder. The constructor creates the folder, or lists the files
 * already in it. Callers then register or unregister names. The manager can clear the folder, make
 * an unused file name inside it, or list tracked files older than a given age. Only
 * ClearTempFolder deletes files.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace cylerel.Components.TempFilesManager {
	public class TempFilesManager {
		private string m_folder;
		private List<string> m_files = new List<string>();

		private TempFilesManager() {}

		public TempFilesManager(string folder) {
			if (!Directory.Exists(folder)) {
				try {
					Directory.CreateDirectory(folder);
				} catch {
					MessageBox.Show("Unable to create temp folder: "+folder+Environment.NewLine+ "Please make sure taht the path is correct and that you have right access.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// When creation fails, the error is shown and the constructor stops here, so
					// m_folder stays null.
					return;
				}
			}
			else {
				string [] tmp = Directory.GetFiles(folder);
				foreach(string s in tmp) {
					m_files.Add(s);
				}
			}
			m_folder = folder;
		}

		public bool ClearTempFolder() {
			string [] tmp = Directory.GetFiles(m_folder);
			bool ret = true;

			foreach(string s in tmp) {
				try {
					File.Delete(s);
					m_files.Remove(s);
				} catch {
					ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// The name returned here is not added to m_files; call AddTempFileName to register it.
		/// </summary>
		public string GetNewTempFileName() {
			bool done = false;
			string filename = "";

			while(!done) {
				// GetTempFileName creates an empty file in the system temp directory. That file is
				// deleted at once, and only its name is reused inside m_folder. The loop retries
				// until no file with that name exists there.
				filename = Path.GetTempFileName();
				File.Delete(filename);
				filename = Path.GetFileName(filename);
				filename = m_folder + Path.DirectorySeparatorChar + filename;
				if (!File.Exists(filename)) {
					done = true;
				}
			}
			return filename;
		}

		public bool AddTempFileName(string fileName) {
			if (m_files.Contains(fileName))
				return false;
			m_files.Add(fileName);
			return true;
		}

		public bool RemoveTempFileName(string fileName) {
			if (!m_files.Contains(fileName))
				return false;

			m_files.Remove(fileName);
			return true;
		}

		public List<string> GetOlderFilesToRemove(TimeSpan duration) {
			List<string> files = new List<string>();

			foreach(string s in m_files) {
				DateTime dt = File.GetCreationTime(s);
				TimeSpan ts = DateTime.Now - dt;
				if (ts > duration) {
					files.Add(s);
				}
			}
			return files;
		}
	}
}
