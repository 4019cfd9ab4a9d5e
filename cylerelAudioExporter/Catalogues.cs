/*
 * Writes the catalogue exports from the list of Sound objects. The XML writer emits one AudioFile
 * element per sound, with optional FileInfo and AudioInfo children. The HTML and Excel writers
 * both build a table whose header is Sound.Columns and whose rows come from Sound.Cells, so both
 * follow the column order defined on Sound. Numbers are formatted with the invariant culture
 * throughout.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace cylerelAudioExporter
{
    /// <summary>The file catalogues: XML, HTML and Excel 2003 XML (SpreadsheetML).</summary>
    internal static class Catalogues
    {
        public static void WriteXml(List<Sound> sounds, XMLOptions options)
        {
            // UTF16 maps to Encoding.Unicode, ASCII to Encoding.ASCII, and anything else to UTF-8
            // without a byte order mark.
            Encoding encoding = options.Encoding == XMLOptions.EncodingType.UTF16 ? Encoding.Unicode
                              : options.Encoding == XMLOptions.EncodingType.ASCII ? Encoding.ASCII : new UTF8Encoding(false);
            CultureInfo c = CultureInfo.InvariantCulture;
            using (XmlTextWriter w = new XmlTextWriter(options.ExportPath, encoding))
            {
                // An indentation of 0 turns formatting off, so the whole document is written
                // without line breaks.
                w.Formatting = options.Indentation > 0 ? Formatting.Indented : Formatting.None;
                w.Indentation = options.Indentation;
                w.WriteStartDocument();
                // The comment goes before the root element; a null or empty comment writes
                // nothing.
                if (!string.IsNullOrEmpty(options.Comment))
                    w.WriteComment(options.Comment);
                w.WriteStartElement("AudioFiles");
                w.WriteAttributeString("Count", sounds.Count.ToString(c));
                foreach (Sound s in sounds)
                {
                    w.WriteStartElement("AudioFile");
                    w.WriteAttributeString("Name", s.Name);
                    w.WriteAttributeString("Path", s.Path);
                    if (options.ExportFileInfo)
                    {
                        w.WriteStartElement("FileInfo");
                        w.WriteAttributeString("Size", s.Size.ToString(c));
                        // The sortable "s" pattern gives an ISO 8601 local time without a zone
                        // offset.
                        w.WriteAttributeString("Created", s.Created.ToString("s", c));
                        w.WriteAttributeString("Modified", s.Modified.ToString("s", c));
                        w.WriteEndElement();
                    }
                    if (options.ExportAudioInfo)
                    {
                        w.WriteStartElement("AudioInfo");
                        w.WriteAttributeString("Format", s.Format);
                        w.WriteAttributeString("Channels", s.Channels.ToString(c));
                        w.WriteAttributeString("SampleRate", s.SampleRate.ToString(c));
                        w.WriteAttributeString("BitDepth", s.BitDepth.ToString(c));
                        w.WriteAttributeString("Frames", s.Frames.ToString(c));
                        // Uses three decimals, the same text as the Duration cell in the HTML and
                        // Excel catalogues.
                        w.WriteAttributeString("Duration", s.Duration.ToString("0.000", c));
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        /// <summary>ExportPath is a folder (export.html goes into it) or an .htm/.html file.</summary>
        public static void WriteHtml(List<Sound> sounds, HTMLOptions options)
        {
            string path = options.ExportPath;
            string extension = Path.GetExtension(path).ToLowerInvariant();
            // The extension test ignores case: out/List.HTML is written as a file, while out/list
            // becomes out/list/export.html. An existing folder is treated as a folder even when
            // its name ends in .html.
            if (Directory.Exists(path) || (extension != ".html" && extension != ".htm"))
            {
                Directory.CreateDirectory(path);
                path = Path.Combine(path, "export.html");
            }
            // The page is built in memory and written in one call, as UTF-8 without a byte order
            // mark to match the meta charset. An existing file is overwritten.
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>Audio files</title></head>\n<body>\n");
            html.Append("<h1>Audio files</h1>\n<table border=\"1\">\n<tr>");
            foreach (string column in Sound.Columns)
                html.Append("<th>").Append(WebUtility.HtmlEncode(column)).Append("</th>");
            html.Append("</tr>\n");
            foreach (Sound s in sounds)
            {
                html.Append("<tr>");
                foreach (string cell in s.Cells())
                    html.Append("<td>").Append(WebUtility.HtmlEncode(cell)).Append("</td>");
                html.Append("</tr>\n");
            }
            html.Append("</table>\n</body>\n</html>\n");
            File.WriteAllText(path, html.ToString(), new UTF8Encoding(false));
        }

        public static void WriteExcel(List<Sound> sounds, ExcelOptions options)
        {
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            using (XmlTextWriter w = new XmlTextWriter(options.ExportPath, new UTF8Encoding(false)))
            {
                w.Formatting = Formatting.Indented;
                w.WriteStartDocument();
                // Marks the file with Excel as the application to open it.
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                // Workbook sits in the spreadsheet namespace and also declares the ss prefix that
                // the Name and Type attributes use.
                w.WriteStartElement("Workbook", ss);
                w.WriteAttributeString("xmlns", "ss", null, ss);
                w.WriteStartElement("Worksheet");
                w.WriteAttributeString("ss", "Name", ss, "Audio files");
                w.WriteStartElement("Table");
                WriteRow(w, ss, Sound.Columns, false);
                foreach (Sound s in sounds)
                    WriteRow(w, ss, s.Cells(), true);
                // Closes Table, Worksheet and Workbook in that order.
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        // Every cell but the file path and the format is a number.
        private static void WriteRow(XmlTextWriter w, string ss, string[] cells, bool typed)
        {
            w.WriteStartElement("Row");
            for (int i = 0; i < cells.Length; i++)
            {
                w.WriteStartElement("Cell");
                w.WriteStartElement("Data");
                // Index 2 is the first Number column: in a data row, channels, sample rate, bit
                // depth, frames and duration are typed. Header rows stay String because typed is
                // false.
                w.WriteAttributeString("ss", "Type", ss, typed && i > 1 ? "Number" : "String");
                w.WriteString(cells[i]);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}
