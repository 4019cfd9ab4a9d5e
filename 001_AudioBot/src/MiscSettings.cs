using System.Collections.Generic;
using System.Xml;

namespace AudioBot
{
    /// <summary>
    /// The command lines a project runs before and after a batch. Both lists are written as
    /// Command elements and read back in the same order.
    /// </summary>
    public class MiscSettings
    {
        // Accessors
        public List<string> PreBatchCommands
        {
            get { return m_preBatchCommands; }
            set { m_preBatchCommands = value; }
        }
        public List<string> PostBatchCommands
        {
            get { return m_postBatchCommands; }
            set { m_postBatchCommands = value; }
        }

        // Data Members
        List<string> m_preBatchCommands = new List<string>();
        List<string> m_postBatchCommands = new List<string>();

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("Misc");
            WriteCommands(writer, "PreBatchCommands", m_preBatchCommands);
            WriteCommands(writer, "PostBatchCommands", m_postBatchCommands);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads both lists from the Misc node; a missing list reads as empty.
        /// </summary>
        public void Read(XmlNode node, int xmlVersion)
        {
            ReadCommands(node, "PreBatchCommands", m_preBatchCommands);
            ReadCommands(node, "PostBatchCommands", m_postBatchCommands);
        }

        private static void WriteCommands(XmlTextWriter writer, string name, List<string> commands)
        {
            writer.WriteStartElement(name);
            foreach (string command in commands)
            {
                writer.WriteStartElement("Command");
                writer.WriteAttributeString("Text", command);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static void ReadCommands(XmlNode node, string name, List<string> commands)
        {
            commands.Clear();
            foreach (XmlNode command in node.SelectNodes(name + "/Command"))
            {
                commands.Add(command.Attributes["Text"].Value);
            }
        }
    }
}
