/*
 * Reads and writes lists of audio file paths in four playlist formats: plain text, spreadsheet
 * XML, M3U and WPL. On any exception a reader shows an error message box and returns whatever it
 * had collected, so callers get an empty or partial list instead of an exception. The M3U and WPL
 * readers resolve relative entries against the playlist's own folder through GetAbsolutePath, and
 * they keep only existing paths with an audio extension. HasPlaylistExtension tells callers which
 * extensions these readers cover.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

using System.Xml.Linq;
using System.Drawing;
using System.Xml;

namespace AudioBot
{
    /// <summary>
    /// Static class providing support for playlist file format
    /// (ref: http://en.wikipedia.org/wiki/Playlist) handling.
    /// </summary>
	public static class Playlist
	{
        /// <summary>
        /// Keeps the first cell of each row from ExcelUtils.Import only when that cell is non-empty
        /// and names an existing file. Relative names are checked against the current directory,
        /// not the playlist's folder. If Import returns false, a message box is shown and the list
        /// comes back empty.
        /// </summary>
        public static List<string> ReadExcelXML(string fileName)
		{
			List<string> files = new List<string>();

			try
			{
				List<string> colNames = new List<string>();
				List<List<string>> cells = new List<List<string>>();

				if(ExcelUtils.Import(fileName, ref colNames, ref cells))
				{
					foreach (List<string> row in cells)
					{
						// The empty check runs first. A row with no cells throws at row[0], and
						// the catch ends the scan with the rows found so far.
						if ((row[0] != "") && (File.Exists(row[0])))
						{
							files.Add(row[0]);
						}
					}
				}
				else
				{
					MessageBox.Show("There was a problem reading the file '" + fileName + "'." + Environment.NewLine +
						"Please make sure '"+ fileName + "' is a valid XML file and that you have access rights.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("There was an issue reading the playlist: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

            return files;
           }

        /// <summary>
        /// Writes a one-worksheet spreadsheet XML document: a "File" header row, then one row per
        /// path in list order, all in one column of width 500. Paths are written as given, not made
        /// absolute.
        /// </summary>
        public static void WriteExcelXML(string fileName, List<string> files)
		{
			try
			{
				XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.ASCII);

				writer.Formatting = Formatting.Indented;
				writer.Indentation = 4;

				writer.WriteStartDocument();

				// Writing this processing instruction raw, right after the XML declaration, marks
				// the file as a spreadsheet. The ss prefix used below is bound by hand on the root
				// element.
				writer.WriteRaw("\n<?mso-application progid=\"Excel.Sheet\"?>");
				{
					writer.WriteStartElement("ss:Workbook");
					writer.WriteAttributeString("xmlns:ss", "urn:schemas-microsoft-com:office:spreadsheet");
					
					// write style definitions
					writer.WriteStartElement("ss:Styles");
					ExcelUtils.ExportStyleDefinition(ref writer, "Header", Color.LightGray, true, false, "Center");
					ExcelUtils.ExportStyleDefinition(ref writer, "Cell", Color.White, false, false, "Left");
					writer.WriteEndElement();		// ss:Styles

					// start new worksheet
					writer.WriteStartElement("ss:Worksheet");

					// write worksheet properties
					writer.WriteAttributeString("ss:Name", "samples list");
					
					writer.WriteStartElement("ss:Table");

					// write column definitions
					ExcelUtils.ExportColumnDefinition(ref writer, 500);

					// write names
					writer.WriteStartElement("ss:Row");
					
					ExcelUtils.ExportCell(ref writer, "Header", "File");
					
					writer.WriteEndElement();		// ss:Row

					// write measures list
					for(int i = 0; i < files.Count; i++)
					{
						// write new row
						writer.WriteStartElement("ss:Row");

						ExcelUtils.ExportCell(ref writer, "Cell", files[i]);
						
						writer.WriteEndElement();		// ss:Row
					}

					writer.WriteEndElement();		// ss:Table

					writer.WriteEndElement();		// ss:Worksheet
				}
				writer.WriteEndElement();		// ss:Workbook

				writer.WriteEndDocument();

				writer.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show("There was an issue writing the list: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
        
        /// <summary>
        /// Returns every line as it is, including blank lines and paths that do not exist. There is
        /// no extension filter, and decoding is ASCII to match WriteText.
        /// </summary>
        public static List<string> ReadText(string fileName)
        {
            List<string> files = new List<string>();
            
			try
			{
				StreamReader reader = new StreamReader(fileName, Encoding.ASCII);

				string line;
				while ((line = reader.ReadLine()) != null)
				{
                    files.Add(line);
				}

				reader.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show("There was an issue reading the playlist: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

            return files;
        }

        /// <summary>
        /// Writes one path per line and replaces any existing file, since append is false.
        /// </summary>
        public static void WriteText(string fileName, List<string> files)
        { 
            try
			{
				StreamWriter writer = new StreamWriter(fileName, false, Encoding.ASCII);

				foreach (string file in files)
				{
					writer.WriteLine(file);
				}

				writer.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show("There was an issue writing the list: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
        }
        
        /// <summary>
        /// Skips blank lines and '#' lines, such as the #EXTM3U and #EXTINF lines WriteM3U emits.
        /// For C:\Music\list.m3u, the entry "..\Other\a.wav" resolves to C:\Other\a.wav.
        /// </summary>
        public static List<string> ReadM3U(string fileName)
        { 
            List<string> files = new List<string>();
            
			try
			{
				StreamReader reader = new StreamReader(fileName, Encoding.UTF8);

				string line;
				while ((line = reader.ReadLine()) != null)
				{
                    // The empty test must come first, because Substring(0, 1) on an empty line
                    // would throw and end the read.
                    if(line != "" && line.Substring(0, 1) != "#" && AudioUtils.HasAudioExtension(line))
                    {
                        line = GetAbsolutePath(Path.GetDirectoryName(fileName), line);
                        
                        if(File.Exists(line))
                        {
                            files.Add(line);
                        }
                    }
				}

				reader.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show("There was an issue reading the playlist: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

            return files;
        } 
        
        /// <summary>
        /// For each path, writes an #EXTINF line with duration 0 and the file name as title, then
        /// the absolute path, then a blank line. The absolute path is resolved against the current
        /// directory. StreamWriter's default UTF-8 matches ReadM3U, which skips the blank lines.
        /// </summary>
        public static void WriteM3U(string fileName, List<string> files)
        { 
            try
			{
                FileStream fs = File.Create(fileName);
                StreamWriter writer = new StreamWriter(fs);

                writer.WriteLine("#EXTM3U");

				foreach (string file in files)
				{
                    writer.WriteLine("#EXTINF:0," + Path.GetFileName(file));   
                    writer.WriteLine(Path.GetFullPath(file));
                    writer.WriteLine();
				}

				writer.Close();
                fs.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show("There was an issue writing the playlist: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
        }
        
        /// <summary>
        /// Takes the src attribute of every element named media at any depth. A plain name matches
        /// only elements in no namespace. A media element without src throws, which ends the scan
        /// with the entries found before it.
        /// </summary>
        public static List<string> ReadWPL(string fileName)
        { 
            List<string> files = new List<string>();
            
            try 
			{
                XDocument doc = XDocument.Load(fileName);
                var items = doc.Descendants("media");
            
                foreach(var i in items)
                {
                    string file = i.Attribute("src").Value;
                    if(AudioUtils.HasAudioExtension(file))
                    {
                        file = GetAbsolutePath(Path.GetDirectoryName(fileName), file);
                        
                        if(File.Exists(file))
                        {
                            files.Add(file);
                        }
                    }
                }
			}
			catch(Exception ex)
			{
				MessageBox.Show("There was an issue reading the playlist: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

            return files;
        } 
        
        /// <summary>
        /// File.Create is outside the try, so a failure to create the file reaches the caller
        /// instead of a message box. The finally block closes the writer and the stream on every
        /// other path.
        /// </summary>
        public static void WriteWPL(string fileName, List<string> files)
        { 
            FileStream fs = File.Create(fileName);
            StreamWriter writer = new StreamWriter(fs);
            
            try 
			{
                writer.WriteLine("<?wpl version=\"1.0\"?>");
                writer.WriteLine("<smil>");
                writer.WriteLine("\t<head>");
                writer.WriteLine("\t\t<author>cylerel AudioBot</author>");
                // SecurityElement.Escape turns XML special characters in the title and paths into
                // entities, and ReadWPL's parser turns them back.
                writer.WriteLine("\t\t<title>"+ System.Security.SecurityElement.Escape(Path.GetFileNameWithoutExtension(fileName)) + "</title>");
                writer.WriteLine("\t</head>");
                writer.WriteLine("\t<body>");
                writer.WriteLine("\t\t<seq>");
                foreach(string file in files)
                    writer.WriteLine("\t\t\t<media src=\"" + System.Security.SecurityElement.Escape(file) + "\"/>");
                writer.WriteLine("\t\t</seq>");
                writer.WriteLine("\t</body>");
                writer.WriteLine("</smil>");
            }
            catch(Exception ex)
            {
				MessageBox.Show("There was an issue writing the playlist: " + fileName + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            finally
            {
    			writer.Close();
                fs.Close();
            }
        }
        
        /// <summary>
        /// The match ignores case, so "List.M3U" passes. A path with no extension yields "" and
        /// returns false.
        /// </summary>
        public static bool HasPlaylistExtension(string path)
        {
            string ext = Path.GetExtension(path).ToLower();
            if(ext == ".txt" || ext == ".xml" || ext == ".wpl" || ext == ".m3u")
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Rooted paths are returned unchanged, without normalization. Otherwise, folder C:\Music
        /// and "sub\..\a.mp3" give C:\Music\a.mp3. If folder is itself relative, the result is
        /// resolved against the current directory.
        /// </summary>
        static private string GetAbsolutePath(string folder, string relativePath)
        {
            if(Path.IsPathRooted(relativePath))
            {
                return relativePath;
            }
            
            string path = Path.Combine(folder, relativePath);
            // GetFullPath collapses ".." and "." segments.
            path = Path.GetFullPath(path);
            return path;
        }
    }
}
