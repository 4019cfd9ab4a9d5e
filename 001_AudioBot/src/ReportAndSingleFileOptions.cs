/*
 * Holds the settings of a report exporter and a single-file output exporter, and saves and loads
 * them as XML. Each class writes an Exporter element with a Name attribute. Its Read applies a
 * node only when that attribute matches and otherwise leaves every value unchanged.
 * SingleFileOptions owns one nested object per output-path scheme, writes all of them whatever
 * Mode is chosen, and reads each back by element name. The renaming schemes build file names from
 * FileNameBuilderControl items. Their Number counters advance on every generated path and restart
 * only through ResetNumberIndices.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using AudioBot.Controls.Single_File_Output;

namespace AudioBot
{
	public class ReportOptions
	{
		#region public enum
		public enum ReportType
		{
			EXCEL,
			HTML,
			PDF
		}
		#endregion
		
		#region private instance fields
		private ReportType m_reportType = ReportType.PDF;
		private string m_reportPath = "";
		private bool m_openReport = false;
		private bool m_includeFiles = false;
		#endregion

		#region public instance properties
		public ReportType Report
		{
			get
			{
				return m_reportType;
			}
			set
			{
				m_reportType = value;
			}
		}
		public string ReportPath
		{
			get
			{
				return m_reportPath;
			}
			set
			{
				m_reportPath = value;
			}
		}
		public bool OpenReport
		{
			get
			{
				return m_openReport;
			}
			set
			{
				m_openReport = value;
			}
		}
		public bool IncludeFiles
		{
			get
			{
				return m_includeFiles;
			}
			set
			{
				m_includeFiles = value;
			}
		}
		#endregion

		#region public instance methods

		// write ReportOptions to xml stream
		public void Write(ref XmlTextWriter writer)
		{
			// Values round-trip as text: the enum as its member name and the flags as "True" or
			// "False", the forms Read parses back. Only the element start and end use the writer
			// passed in. The sub-elements go through XmlUtils.WriteElement, which must write to
			// the same output for them to nest inside Exporter.
			writer.WriteStartElement("Exporter");
			writer.WriteAttributeString("Name", "Report");

			// write sub elements
			XmlUtils.WriteElement("ReportType", this.Report.ToString());
			XmlUtils.WriteElement("ReportPath", this.ReportPath);
			XmlUtils.WriteElement("OpenReport", this.OpenReport.ToString());
			XmlUtils.WriteElement("IncludeFiles", this.IncludeFiles.ToString());
			
			writer.WriteEndElement();		// Exporter
		}

		// read ReportOptions from xml node
		public void Read(XmlNode node)
		{
			// A node with no Name attribute throws here. Enum.Parse is case-sensitive and throws
			// on any text that is not a ReportType member name.
			if(node.Attributes["Name"].Value == "Report")
			{
				this.ReportPath = XmlUtils.GetValue(node, "ReportPath");
				this.Report = (ReportType)Enum.Parse(typeof(ReportType), XmlUtils.GetValue(node, "ReportType"));
				this.OpenReport = Convert.ToBoolean(XmlUtils.GetValue(node, "OpenReport"));
				this.IncludeFiles = Convert.ToBoolean(XmlUtils.GetValue(node, "IncludeFiles"));
			}
		}
		#endregion
	}

	/// <summary>
	/// Keeps the settings of every path scheme at once, so switching Mode and switching back loses
	/// nothing.
	/// </summary>
	public class SingleFileOptions
	{
		#region public enum
		public enum OutputMode
		{
			Overwrite,
			SameFolderNewName,
			NewFolderNewName,
			NewFolderSameName,
			NewFolderFlat,
			CopyFromReferenceFile,
			BigFile
		}

		public enum OutputFormatMode
		{
			Preserve,
			Convert
		}
		#endregion
		
		/// <summary>
		/// Wraps an optional RenamingReference built from an existing file. With no reference, Path
		/// reads as "" and GeneratePath returns "".
		/// </summary>
		public class FileReferenceOptions
		{
			#region private instance fields
			private RenamingReference m_renamingReference = null;
			#endregion

			#region public instance properties
			public string Path
			{
				get
				{
					if(m_renamingReference == null)
					{
						return "";
					}
					return m_renamingReference.FilePath;
				}
				set
				{
					// An empty or missing file is ignored and the current reference is kept, so
					// this setter can never clear it. Only Read resets it to none.
					if(value != "" && System.IO.File.Exists(value))
					{
						m_renamingReference = new RenamingReference(value);
					}
				}
			}
			#endregion

			#region public instance methods
			public string GeneratePath(string path)
			{
				if(m_renamingReference == null)
				{
					return "";
				}

				// A reference that fails CheckForUpdatedFile also yields "", the same result as
				// having no reference.
				if(!m_renamingReference.CheckForUpdatedFile())
				{
					return "";
				}
				return m_renamingReference.GetNewFileName(path);
			}

			// write FileReferenceOptions to xml stream
			public void Write(ref XmlTextWriter writer)
			{
				writer.WriteStartElement("FileReference");
			
				if(this.m_renamingReference != null)
				{
					XmlUtils.WriteElement("Path", this.m_renamingReference.FilePath);
				}
				else
				{
					XmlUtils.WriteElement("Path", "");
				}
			
				writer.WriteEndElement();		// FileReference
			}

			// read FileReferenceOptions from xml node
			public void Read(XmlNode node)
			{
				// Cleared first, so a saved path that is empty or no longer exists leaves no
				// reference, not the previous one.
				this.m_renamingReference = null;

				string path = XmlUtils.GetValue(node, "Path");
				if(path != "" && System.IO.File.Exists(path)) 
					this.m_renamingReference = new RenamingReference(path);
			}
			#endregion
		}
		
		/// <summary>
		/// Only Path and SilenceDuration are saved and loaded. PathWrite is held in memory only.
		/// </summary>
		public class BigFileOptions
		{
			#region private instance fields
			private string m_path = "";
			private string m_pathWrite = "";
			private uint m_silenceDuration = 0;
			#endregion

			#region public instance properties
			public string Path
			{
				get
				{
					return m_path;
				}
				set
				{
					m_path = value;
				}
			}
			public string PathWrite
			{
				get
				{
					return m_pathWrite;
				}
				set
				{
					m_pathWrite = value;
				}
			}
			public uint SilenceDuration
			{
				get
				{
					return m_silenceDuration;
				}
				set
				{
					m_silenceDuration = value;
				}
			}
			#endregion

			#region public instance methods
			// write BigFileOptions to xml stream
			public void Write(ref XmlTextWriter writer)
			{
				writer.WriteStartElement("BigFile");
			
				XmlUtils.WriteElement("Path", this.Path);
				XmlUtils.WriteElement("SilenceDuration", this.SilenceDuration.ToString());
			
				writer.WriteEndElement();		// BigFile
			}

			// read BigFileOptions from xml node
			public void Read(XmlNode node)
			{
				this.Path = XmlUtils.GetValue(node, "Path");
				// Convert.ToUInt32 throws on text that is negative, not numeric, or above
				// 4294967295.
				this.SilenceDuration = Convert.ToUInt32(XmlUtils.GetValue(node, "SilenceDuration"));
			}
			#endregion
		}
		
		public class NewFolderFlatOptions
		{
			#region private instance fields
			private string m_path = "";
			#endregion

			#region public instance properties
			public string Path
			{
				get
				{
					return m_path;
				}
				set
				{
					m_path = value;
				}
			}
			#endregion

			#region public instance methods
			// write NewFolderFlatOptions to xml stream
			public void Write(ref XmlTextWriter writer)
			{
				writer.WriteStartElement("NewFolderFlat");
			
				XmlUtils.WriteElement("Path", this.Path);
			
				writer.WriteEndElement();		// NewFolderFlat
			}

			// read NewFolderFlatOptions from xml node
			public void Read(XmlNode node)
			{
				this.Path = XmlUtils.GetValue(node, "Path");
			}
			#endregion
		}
		
		public class SameFolderNewNameOptions
		{
			#region private instance fields
			private List<FileNameBuilderControl.FileNameItem> m_items = new List<FileNameBuilderControl.FileNameItem>();
			#endregion

			#region public instance properties
			public List<FileNameBuilderControl.FileNameItem> Items
			{
				get
				{
					return m_items;
				}
				set
				{
					m_items = value;
				}
			}
			#endregion

			#region public instance methods
			/// <summary>
			/// Sets each Number item's counter back to the start value kept in its Info, which must
			/// convert to an int. Other item types are left alone.
			/// </summary>
			public void ResetNumberIndices()
			{
				foreach(FileNameBuilderControl.FileNameItem item in m_items)
				{
					if(item.Type == FileNameBuilderControl.FileNameItemType.Number)
					{
						item.CurValue = Convert.ToInt32(item.Info);
					}
				}
			}

			/// <summary>
			/// Builds a name in the source file's folder by joining the items in order, then always
			/// appends the source extension with its dot. Each Number item outputs its counter and
			/// then increments it. Items FileName, Text "_" and Number with counter 1 turn
			/// C:\a\song.wav into C:\a\song_1.wav, and a following C:\a\take.wav into
			/// C:\a\take_2.wav. An Extension item keeps its dot here.
			/// </summary>
			public string GeneratePath(string path)
			{
				string newPath = System.IO.Path.GetDirectoryName(path) + System.IO.Path.DirectorySeparatorChar;

				foreach(FileNameBuilderControl.FileNameItem item in m_items)
				{
					switch(item.Type)
					{
						case FileNameBuilderControl.FileNameItemType.Text:
							newPath += item.Info;
							break;
						case FileNameBuilderControl.FileNameItemType.Extension:
							newPath += System.IO.Path.GetExtension(path);
							break;
						case FileNameBuilderControl.FileNameItemType.FileName:
							newPath += System.IO.Path.GetFileNameWithoutExtension(path);
							break;
						case FileNameBuilderControl.FileNameItemType.Number:
							newPath += item.CurValue.ToString();
							item.CurValue++;
							break;
					}
				}
				newPath += System.IO.Path.GetExtension(path);

				return newPath;
			}

			// write SameFolderNewNameOptions to xml stream
			public void Write(ref XmlTextWriter writer)
			{
				writer.WriteStartElement("SameFolderNewName");
			
				FileNameBuilderControl.Write(ref writer, this.Items);

				writer.WriteEndElement();		// SameFolderNewName
			}

			// read SameFolderNewNameOptions from xml node
			public void Read(XmlNode node)
			{
				// Replaces the list object instead of refilling it, so any reference to the old
				// Items list no longer matches these options.
				this.Items = FileNameBuilderControl.Read(node);
			}
			#endregion
		}
		
		public class NewFolderNewNameOptions
		{
			#region private instance fields
			private string m_path = "";
			private List<FileNameBuilderControl.FileNameItem> m_items = new List<FileNameBuilderControl.FileNameItem>();
			#endregion

			#region public instance properties
			public string Path
			{
				get
				{
					return m_path;
				}
				set
				{
					m_path = value;
				}
			}
			public List<FileNameBuilderControl.FileNameItem> Items
			{
				get
				{
					return m_items;
				}
				set
				{
					m_items = value;
				}
			}
			#endregion

			#region public instance methods
			public void ResetNumberIndices()
			{
				foreach(FileNameBuilderControl.FileNameItem item in m_items)
				{
					if(item.Type == FileNameBuilderControl.FileNameItemType.Number)
					{
						item.CurValue = Convert.ToInt32(item.Info);
					}
				}
			}

			/// <summary>
			/// Rebuilds the source's folder layout under Path. Every occurrence of rootDirectory is
			/// removed from the source path, or, when rootDirectory is "",
			/// PathUtils.RemoveDriveOrNetworkComputerFromPath trims its start. Items then build the
			/// name as in SameFolderNewNameOptions, but an Extension item drops its dot. With Path
			/// D:\out, rootDirectory C:\src\ and source C:\src\a\b.wav, the folder is D:\out\a\,
			/// and items FileName, Text "_" and Extension give D:\out\a\b_wav.wav.
			/// </summary>
			public string GeneratePath(string path, string rootDirectory)
			{
				string newPath = this.Path + System.IO.Path.DirectorySeparatorChar;

				if(rootDirectory != "")
					path = path.Replace(rootDirectory, ""); 
				else
					path = PathUtils.RemoveDriveOrNetworkComputerFromPath(path);

				newPath += System.IO.Path.GetDirectoryName(path);

				// When the remaining path has no folder part, GetDirectoryName returns "". newPath
				// then already ends with a separator, and this check keeps it from being doubled.
				if(!newPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				{
					newPath += System.IO.Path.DirectorySeparatorChar;
				}

				foreach(FileNameBuilderControl.FileNameItem item in m_items)
				{
					switch(item.Type)
					{
						case FileNameBuilderControl.FileNameItemType.Text:
							newPath += item.Info;
							break;
						case FileNameBuilderControl.FileNameItemType.Extension:
							newPath += System.IO.Path.GetExtension(path).Replace(".", "");
							break;
						case FileNameBuilderControl.FileNameItemType.FileName:
							newPath += System.IO.Path.GetFileNameWithoutExtension(path);
							break;
						case FileNameBuilderControl.FileNameItemType.Number:
							newPath += item.CurValue.ToString();
							item.CurValue++;
							break;
					}
				}
				newPath += System.IO.Path.GetExtension(path);

				return newPath;
			}

			// write NewFolderNewNameOptions to xml stream
			public void Write(ref XmlTextWriter writer)
			{
				writer.WriteStartElement("NewFolderNewName");
			
				XmlUtils.WriteElement("Path", this.Path);
				FileNameBuilderControl.Write(ref writer, this.Items);

				writer.WriteEndElement();		// NewFolderNewName
			}

			// read NewFolderNewNameOptions from xml node
			public void Read(XmlNode node)
			{
				this.Path = XmlUtils.GetValue(node, "Path");
				this.Items = FileNameBuilderControl.Read(node);
			}
			#endregion
		}
		
		public class NewFolderSameNameOptions
		{
			#region private instance fields
			private string m_path = "";
			#endregion

			#region public instance properties
			public string Path
			{
				get
				{
					return m_path;
				}
				set
				{
					m_path = value;
				}
			}
			#endregion

			#region public instance methods
			// write NewFolderSameNameOptions to xml stream
			public void Write(ref XmlTextWriter writer)
			{
				writer.WriteStartElement("NewFolderSameName");
			
				XmlUtils.WriteElement("Path", this.Path);
			
				writer.WriteEndElement();		// NewFolderSameName
			}

			// read NewFolderSameNameOptions from xml node
			public void Read(XmlNode node)
			{
				this.Path = XmlUtils.GetValue(node, "Path");
			}
			#endregion
		}

		#region private instance fields
		/// <summary>
		/// Defaults are NewFolderSameName mode, the Preserve format mode (the enum's first member,
		/// since the field is not initialized), overridden format 0, both chain flags on, and empty
		/// nested options.
		/// </summary>
		private OutputMode m_singleFileOutputMode = OutputMode.NewFolderSameName;
		private OutputFormatMode m_singleFileOutputFormatMode;
		private int m_singleFileOverriddenOutputFormat;
		private bool m_keepChainFormatModifications = true;
		private bool m_clipChainOutput = true;
		private FileReferenceOptions m_fileReference = new FileReferenceOptions();
		private BigFileOptions m_bigFile = new BigFileOptions();
		private NewFolderFlatOptions m_newFolderFlat = new NewFolderFlatOptions();
		private SameFolderNewNameOptions m_sameFolderNewName = new SameFolderNewNameOptions();
		private NewFolderNewNameOptions m_newFolderNewName = new NewFolderNewNameOptions();
		private NewFolderSameNameOptions m_newFolderSameName = new NewFolderSameNameOptions();
		#endregion
		
		#region public instance properties
		public OutputMode Mode
		{
			get
			{
				return m_singleFileOutputMode;
			}
			set
			{
				m_singleFileOutputMode = value;
			}
		}
		public OutputFormatMode FormatMode
		{
			get
			{
				return m_singleFileOutputFormatMode;
			}
			set
			{
				m_singleFileOutputFormatMode = value;
			}
		}
		public int OverridenFormat
		{
			get
			{
				return m_singleFileOverriddenOutputFormat;
			}
			set
			{
				m_singleFileOverriddenOutputFormat = value;
			}
		}
		public bool KeepChainFormatModifications
		{
			get
			{
				return m_keepChainFormatModifications;
			}
			set
			{
				m_keepChainFormatModifications = value;
			}
		}
		public bool ClipChainOutput
		{
			get
			{
				return m_clipChainOutput;
			}
			set
			{
				m_clipChainOutput = value;
			}
		}
		public FileReferenceOptions FileReference
		{
			get
			{
				return m_fileReference;
			}
			set
			{
				m_fileReference = value;
			}
		}
		public BigFileOptions BigFile
		{
			get
			{
				return m_bigFile;
			}
			set
			{
				m_bigFile = value;
			}
		}
		public NewFolderFlatOptions NewFolderFlat
		{
			get
			{
				return m_newFolderFlat;
			}
			set
			{
				m_newFolderFlat = value;
			}
		}
		public SameFolderNewNameOptions SameFolderNewName
		{
			get
			{
				return m_sameFolderNewName;
			}
			set
			{
				m_sameFolderNewName = value;
			}
		}
		public NewFolderNewNameOptions NewFolderNewName
		{
			get
			{
				return m_newFolderNewName;
			}
			set
			{
				m_newFolderNewName = value;
			}
		}
		public NewFolderSameNameOptions NewFolderSameName
		{
			get
			{
				return m_newFolderSameName;
			}
			set
			{
				m_newFolderSameName = value;
			}
		}
		#endregion

		#region public instance methods
		// write SingleFileOptions to xml stream
		public void Write(ref XmlTextWriter writer)
		{
			// Writes the five scalar settings, then every nested options element whatever Mode is.
			// The element name "OverridenOutputFormat" must stay spelled the same here and in
			// Read.
			writer.WriteStartElement("Exporter");
			writer.WriteAttributeString("Name", "SingleFile");

			// write sub elements
			XmlUtils.WriteElement("OutputMode", this.Mode.ToString());
			XmlUtils.WriteElement("OutputFormatMode", this.FormatMode.ToString());
			XmlUtils.WriteElement("OverridenOutputFormat", this.OverridenFormat.ToString());
			XmlUtils.WriteElement("KeepChainFormatModifications", this.KeepChainFormatModifications.ToString());
			XmlUtils.WriteElement("ClipChainOutput", this.ClipChainOutput.ToString());

			// write BigFileOptions
			m_bigFile.Write(ref writer);

			// write FileReferenceOptions
			m_fileReference.Write(ref writer);

			// write NewFolderFlatOptions
			m_newFolderFlat.Write(ref writer);

			// write NewFolderNewNameOptions
			m_newFolderNewName.Write(ref writer);

			// write NewFolderSameNameOptions
			m_newFolderSameName.Write(ref writer);

			// write SameFolderNewNameOptions
			m_sameFolderNewName.Write(ref writer);

			writer.WriteEndElement();		// Exporter
		}

		// read SingleFileOptions from xml node
		public void Read(XmlNode node)
		{
			// As in ReportOptions, another Name is ignored and a missing Name attribute throws.
			// Mode or FormatMode text that is not a member name throws from Enum.Parse. The nested
			// elements are found with "//" XPath, which searches the whole owning document from
			// its root, not just below this node. Each of those element names must therefore
			// appear only once in the document for the right one to be read.
			if(node.Attributes["Name"].Value == "SingleFile")
			{
				this.Mode = (OutputMode)Enum.Parse(typeof(OutputMode), XmlUtils.GetValue(node, "OutputMode"));
				this.FormatMode = (OutputFormatMode)Enum.Parse(typeof(OutputFormatMode), XmlUtils.GetValue(node, "OutputFormatMode"));
				this.OverridenFormat = Convert.ToInt32(XmlUtils.GetValue(node, "OverridenOutputFormat"));
				this.KeepChainFormatModifications = Convert.ToBoolean(XmlUtils.GetValue(node, "KeepChainFormatModifications"));
				this.ClipChainOutput = Convert.ToBoolean(XmlUtils.GetValue(node, "ClipChainOutput"));

				// read BigFileOptions
				m_bigFile.Read(node.SelectSingleNode("//BigFile"));

				// read FileReferenceOptions
				m_fileReference.Read(node.SelectSingleNode("//FileReference"));

				// read NewFolderFlatOptions
				m_newFolderFlat.Read(node.SelectSingleNode("//NewFolderFlat"));

				// read NewFolderNewNameOptions
				m_newFolderNewName.Read(node.SelectSingleNode("//NewFolderNewName"));

				// read NewFolderSameNameOptions
				m_newFolderSameName.Read(node.SelectSingleNode("//NewFolderSameName"));

				// read SameFolderNewNameOptions
				m_sameFolderNewName.Read(node.SelectSingleNode("//SameFolderNewName"));
			}
		}
		#endregion
	}
}
