/*
 * Reads and writes spreadsheets in the XML format built from Row, Cell and Data elements, with or
 * without an ss: prefix. Import streams the file forward with an XmlTextReader. It fills a list of
 * rows of cell strings, and the first row sets how many cells every row keeps. The export helpers
 * write to a writer the caller supplies: style definitions with font, alignment, four borders and
 * fill colour; column widths; and single cells typed as String or Number.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml; 
using System.Collections.Generic;
using AudioBotPlugIns;

namespace AudioBot
{
	public static class ExcelUtils
	{
	    /// <summary>
	    /// Columns and rows are appended to, not cleared. A missing file returns false silently. A
	    /// non-String Data type or any read exception shows a message and returns false, and
	    /// whatever was already added stays in both lists.
	    /// </summary>
	    public static bool Import(string fileName, ref List<string> columns, ref List<List<string>> rows)
        {
            if (! File.Exists(fileName)) return false;

            XmlTextReader xmlReader = new XmlTextReader(fileName);
            // With no resolver, external resources the document refers to, such as a DTD, are not
            // fetched.
            xmlReader.XmlResolver = null;

            int nRow = -1; // to skip the first row
            List<string> currentRow = null;
            // bCell is set between a Cell start and its end. bData marks that the current cell
            // already has text, so further text nodes are joined to it.
            bool bCell = false;
            bool bData = false;

            try
            {                
	            while(xmlReader.Read())
	            { 
		            switch (xmlReader.NodeType)
		            { 
                        case XmlNodeType.Element: // The node is an element. 
                            if (xmlReader.Name == "Row" || xmlReader.Name == "ss:Row")
                            {
                                ++nRow;
                                currentRow = new List<string>();
                            }
                            if (xmlReader.Name == "Cell" || xmlReader.Name == "ss:Cell")
                            {
                                // An empty self-closing Cell produces a start element but no end
                                // element, so bCell is still set when the next Cell starts, and an
                                // empty string holds that position.
                                if (bCell) currentRow.Add("");
                                bCell = true;
                                bData = false;
                            }
                            if ((xmlReader.Name == "Data" || xmlReader.Name == "ss:Data")
                                && (xmlReader.HasAttributes))
                            {
                                // Every attribute of a Data element is checked; an ss:Type other
                                // than String, such as Number, aborts the whole import.
                                while(xmlReader.MoveToNextAttribute())
                                    if(xmlReader.Name == "ss:Type" && xmlReader.Value.ToString() != "String")
                                    {
	                                       UserMessage.Show("The Excel file does not follow the correct template.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
	                                       xmlReader.Close();
	                                       return false;
	                                }
                            }
                            break;
                        case XmlNodeType.Text: 
                            // In the first row (nRow 0) each text node adds one placeholder to
                            // columns, so the column count equals that row's number of text nodes;
                            // later rows are trimmed or padded to it.
                            if (nRow == 0) columns.Add("col");
                            if(bCell)
                            {
                                // Text split over several nodes in one cell is joined onto the
                                // cell's last entry.
                                if (bData)
                                    currentRow[currentRow.Count - 1] += xmlReader.Value.ToString();
                                else
                                {
                                    // With 3 columns, a fourth text cell in a later row is
                                    // dropped, since bData is set and its end element adds
                                    // nothing.
                                    if (currentRow.Count < columns.Count)
                                        currentRow.Add(xmlReader.Value.ToString());
                                    bData = true;
                                }
                            }
                            break;
                        case XmlNodeType.Attribute:
                            if (nRow == 0) columns.Add("col");
                            if (bCell)
                            {
                                if (bData)
                                    currentRow[currentRow.Count - 1] += xmlReader.Value.ToString();
                                else
                                {
                                    if (currentRow.Count < columns.Count)
                                        currentRow.Add(xmlReader.Value.ToString());
                                    bData = true;
                                }
                            }
                            break;
                        case XmlNodeType.EndElement: //Display the end of the element.
                            if (xmlReader.Name == "Row" || xmlReader.Name == "ss:Row")
                            {
                                // Short rows are padded with empty strings: with 4 columns and 1
                                // cell, missingCells is 3. A longer row, which can come from empty
                                // cells, gets a negative count and is left as is.
                                if (currentRow.Count != columns.Count)
                                {
                                    int missingCells = columns.Count - currentRow.Count;
                                    for (int i = 0; i < missingCells; i++)
                                    {
                                        currentRow.Add("");
                                    }
                                }
                                rows.Add(currentRow);
                            }
                            if (xmlReader.Name == "Cell" || xmlReader.Name == "ss:Cell")
                            {
                                bCell = false;
                                // A cell that ended without any text still takes an empty slot,
                                // keeping later cells in their columns.
                                if (!bData)
                                    currentRow.Add("");
                            }
                            break;
		            }
	            }
            }
		    catch (Exception ex)
		    {
	            // Malformed XML and other read errors end up here.
	            UserMessage.Show(ex.Message, "Error");
	            xmlReader.Close();
	            return false;
            }

            xmlReader.Close();
		    return true;
	    }
		
	    public static void ExportStyleDefinition(ref XmlTextWriter writer, string name, Color color, bool bBold, bool bItalic, string justify)
	    {
		    writer.WriteStartElement("ss:Style");
		    writer.WriteAttributeString("ss:ID", name);
			
		    writer.WriteStartElement("ss:Font");
		    // Convert.ToUInt16 turns true into 1 and false into 0.
		    writer.WriteAttributeString("ss:Bold", Convert.ToUInt16(bBold).ToString());
		    writer.WriteAttributeString("ss:Italic", Convert.ToUInt16(bItalic).ToString());
		    writer.WriteEndElement();
			
		    writer.WriteStartElement("ss:Alignment");
		    writer.WriteAttributeString("ss:Horizontal", justify);
		    writer.WriteAttributeString("ss:Vertical", "Center");
		    writer.WriteAttributeString("ss:WrapText", "1");
		    writer.WriteEndElement();
			
		    writer.WriteStartElement("ss:Borders");
		    string[] borders = { "Bottom", "Left", "Right", "Top" };
		    for (int i = 0; i < borders.Length; i++)
		    {
			    writer.WriteStartElement("ss:Border");
			    writer.WriteAttributeString("ss:Position", borders[i]);
			    writer.WriteAttributeString("ss:LineStyle", "Continuous");
			    writer.WriteAttributeString("ss:Weight", "1");
			    writer.WriteEndElement();
		    }
		    writer.WriteEndElement();
			
		    writer.WriteStartElement("ss:Interior");
		    // Each channel becomes two lowercase hex digits: R 255, G 128, B 0 gives #ff8000.
		    writer.WriteAttributeString("ss:Color", string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B));
		    writer.WriteAttributeString("ss:Pattern", "Solid");
		    writer.WriteEndElement();
			
		    writer.WriteEndElement();
	    }
		
	    public static void ExportColumnDefinition(ref XmlTextWriter writer, int size)
	    {
		    writer.WriteStartElement("ss:Column");
		    writer.WriteAttributeString("ss:Width", size.ToString());
		    writer.WriteEndElement();
	    }
		
	    private static void ExportRow(ref XmlTextWriter writer, string text)
	    {
		    writer.WriteStartElement("ss:Row");
		    // The single cell uses the style ID "Cell".
		    ExportCell(ref writer, "Cell", text);
		    writer.WriteEndElement();
	    }
		
	    public static void ExportCell(ref XmlTextWriter writer, string style, object obj)
	    {
		    writer.WriteStartElement("ss:Cell");
		    writer.WriteAttributeString("ss:StyleID", style);
		    writer.WriteStartElement("ss:Data");
		    // The branch is picked from the runtime type name, so obj must not be null.
		    if (obj.GetType().Name == "String") 
		    {
			    writer.WriteAttributeString("ss:Type", "String");
			    // WriteString escapes text containing characters such as less-than or
			    // ampersand before it lands in the output.
			    writer.WriteString(obj.ToString());
		    }
		    else 
		    {
			    writer.WriteAttributeString("ss:Type", "Number");
			    // Numbers are written raw without escaping. Anything that is not UInt32, UInt16 or
			    // Int64 is unboxed as float, so only a boxed float fits there. N3 adds group
			    // separators and three decimals, so under en-US 1234.5f becomes 1,234.500.
			    if (obj.GetType().Name == "UInt32")
				    writer.WriteRaw(((UInt32) obj).ToString());
			    else if (obj.GetType().Name == "UInt16")
				    writer.WriteRaw(((UInt16) obj).ToString());
			    else if (obj.GetType().Name == "Int64")
				    writer.WriteRaw(((Int64) obj).ToString());
			else
				writer.WriteRaw(((float) obj).ToString("N3"));
		    }			
		    writer.WriteEndElement();
		    writer.WriteEndElement();
	    }		
    }
}
