/*
 * Writes HTML fragments (a head block, a bordered table and list items) to a TextWriter, inserting
 * the given strings verbatim; the caller opens and closes the surrounding document.
 */
using System.Collections.Generic;
using System.IO;

namespace AudioBot
{
    public static class HtmlUtils
    {
        public static void WriteHeader(ref TextWriter writer, string title, string keywords)
        {
            writer.WriteLine("<HEAD>");
            writer.WriteLine("<TITLE>" + title + "</TITLE>");
            writer.WriteLine("<META NAME=\"Keywords\" CONTENT=\"" + keywords + "\"/>");
            writer.WriteLine("</HEAD>");
        }

        public static void WriteTable(ref TextWriter writer, string[,] data)
        {
            writer.WriteLine("<table border=\"2\">");

            // Rows come from the second dimension and cells from the first, so data[i, j] is
            // column i of row j; a string[3, 2] yields 2 rows of 3 cells.
            for (int j = 0; j < data.GetLength(1); j++)
            {
                writer.WriteLine("<tr>");
                for (int i = 0; i < data.GetLength(0); i++)
                {
                    writer.WriteLine("<td>");
                    writer.Write(data[i, j]);
                    writer.WriteLine("</td>");
                }
                writer.WriteLine("</tr>");
            }

            writer.WriteLine("</table>");
        }

        public static void WriteList(ref TextWriter writer, List<string> data)
        {
            // Only the li elements are written; the enclosing ul or ol tag is left to the caller.
            foreach (string s in data)
            {
                writer.WriteLine("<li>" + s + "</li>");
            }
        }
    }
}
