/*
 * Holds two lists of path strings, input files and watched paths, and moves them to and from XML.
 * Write emits an Input element with Files and Watchers children, and each path becomes one File or
 * Watcher element holding the text in a Path attribute. Read expects that same shape and rebuilds
 * both lists in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace AudioBot
{
    public class InputSettings
    {
        // Accessors
        public List<string> Files
        {
            get
            {
                // Returns the live list, so callers that add or remove entries change what Write
                // will save.
                return m_files;
            }
            set
            {
                m_files = value;
            }
        }
        public List<string> FileWatchers
        {
            get
            {
                return m_fileWatchers;
            }
            set
            {
                m_fileWatchers = value;
            }
        }

        // Data Members
        List<string> m_files = new List<string>();
        List<string> m_fileWatchers = new List<string>();

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public void Write(ref XmlTextWriter writer)
        {
            // Elements nest as Input, then Files or Watchers, then File or Watcher; Read looks up
            // the Files and Watchers names, so renaming them here breaks loading.
            writer.WriteStartElement("Input");

            writer.WriteStartElement("Files");
            foreach (string file in m_files)
            {
                writer.WriteStartElement("File");
                writer.WriteAttributeString("Path", file);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Watchers");
            foreach (string watcher in m_fileWatchers)
            {
                writer.WriteStartElement("Watcher");
                writer.WriteAttributeString("Path", watcher);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public void Read(XmlNode node, int xmlVersion)
        {
            // Both lists are emptied before validation. A document without exactly one Files
            // element therefore leaves them empty rather than unchanged, and a missing Watchers
            // element after that leaves the files loaded but no watchers.
            m_files.Clear();
            m_fileWatchers.Clear();

            // The leading // searches the whole document that node belongs to, not only its
            // descendants, and any count other than one throws a plain Exception.
            XmlNodeList nodeList = node.SelectNodes("//Files");
            if (nodeList.Count != 1)
                throw new System.Exception();
            XmlNode files = nodeList[0];

            nodeList = files.SelectNodes("File");

            foreach (XmlNode file in nodeList)
            {
                // For a File element without a Path attribute the indexer returns null, so .Value
                // throws NullReferenceException and the read stops part way.
                string path = file.Attributes["Path"].Value;
                m_files.Add(path);
            }

            nodeList = node.SelectNodes("//Watchers");
            if (nodeList.Count != 1)
                throw new System.Exception();
            XmlNode watchers = nodeList[0];

            nodeList = watchers.SelectNodes("Watcher");
            foreach (XmlNode watcher in nodeList)
            {
                string path = watcher.Attributes["Path"].Value;
                m_fileWatchers.Add(path);
            }
        }
    }
}
