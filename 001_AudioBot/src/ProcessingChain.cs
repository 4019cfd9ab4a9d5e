/*
 * Keeps an ordered list of processing items that wrap three kinds of audio plug-in, and loads,
 * saves, copies and prunes that list. Read rebuilds the list from a ProcessingChain element,
 * asking Program.PlugInManager to find or create each plug-in and dropping with a warning any it
 * cannot. Write hands each item its own serialization in order. The copy constructor builds a
 * fresh chain from another one for a given channel count and sample rate, feeding each item the
 * output rate of the item before it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using cylerel;
using cylerel.VstHost;
using cylerel.PluginHost.Vamp;
using AudioBotPlugIns;

namespace AudioBot
{
    public class ProcessingChain
    {
        // Accessors
        public List<IProcessingChainItem> PlugInInstances
        {
            get
            {
                // The live list is returned, so items added through it are saved by Write like any
                // others.
                return m_processingChain;
            }
        }

        public bool RequiresFileAnalysis
        {
            get
            {
                // True as soon as any item needs file analysis; an empty chain gives false.
                foreach (IProcessingChainItem item in m_processingChain)
                {
                    if (item.RequiresFileAnalysis)
                        return true;
                }

                return false;
            }
        }

        // Data members
        List<IProcessingChainItem> m_processingChain = new List<IProcessingChainItem>();

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public ProcessingChain()
        {
        }

        public ProcessingChain(ProcessingChain otherChain, uint numChannels, uint targetSampleRate)
        {
            // Rates chain through the items: with a target of 44100 and a first item whose
            // SampleRateOutput is 48000, the second item is initialized at 48000.
            uint inputSampleRate = targetSampleRate;
            foreach (IProcessingChainItem item in otherChain.PlugInInstances)
            {
                IProcessingChainItem newItem = item.CreateAndInitializeDuplicateInstance(numChannels, inputSampleRate);
                // A null duplicate is skipped and leaves inputSampleRate unchanged, so the next
                // item gets the output rate of the last item actually kept.
                if (newItem != null)
                {
                    PlugInInstances.Add(newItem);
                    inputSampleRate = newItem.SampleRateOutput;
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public void RemoveMissingPlugins()
        {
            // Walking from the end keeps the indices of items not yet visited valid when RemoveAt
            // shifts later entries down.
            for (int i = m_processingChain.Count - 1; i >= 0; i--)
            {
                if (!Program.PlugInManager.DoesSourcePlugInExist(m_processingChain[i]))
                {
                    // Each removed item is terminated first, while it can still be reached through
                    // the list.
                    m_processingChain[i].Terminate();
                    m_processingChain.RemoveAt(i);

                }
            }
        }

        public void Clear()
        {
            // Only empties the list; no item is terminated here, unlike in RemoveMissingPlugins.
            m_processingChain.Clear();
        }

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public void Read(XmlNode node)
        {
            // The old chain is discarded before parsing, so a missing or repeated ProcessingChain
            // element below leaves an empty chain.
            m_processingChain.Clear();

            // The leading // searches the whole owning document, and anything but exactly one
            // ProcessingChain element throws before any item is read.
            XmlNodeList nodeList = node.SelectNodes("//ProcessingChain");
            if(nodeList.Count != 1)
                throw new System.Exception();
            XmlNode chain = nodeList[0];

            XmlNodeList itemsList = chain.SelectNodes("ProcessingItem");

            foreach(XmlNode item in itemsList)
            {
                // itemName stays empty until a plug-in is found, so an exception thrown earlier,
                // such as for a missing Type attribute or a malformed GUID, reports the name as
                // ''.
                string itemName = "";
                try
                {
                    XmlNode typeNode = item.SelectSingleNode("PlugIn");
                    string type = typeNode.Attributes["Type"].Value;

                    // Any Type value other than the three handled here is skipped with no message.
                    if (type == "AudioBot")
                    {
                        XmlNode nameNode = typeNode.SelectSingleNode("Name");
                        string name = nameNode.Attributes["Value"].Value;
                        XmlNode guidNode = typeNode.SelectSingleNode("GUID");
                        // The Guid constructor throws FormatException on a malformed value, which
                        // the catch below turns into a warning.
                        System.Guid guid = new System.Guid(guidNode.Attributes["Value"].Value);

                        // The cast throws InvalidCastException if the created instance is not an
                        // IProcessingPlugIn; a null result passes the cast and is handled as not
                        // found.
                        IProcessingPlugIn plugInInstance = (IProcessingPlugIn)Program.PlugInManager.CreateCylerelPlugInInstance(guid);
                        if (plugInInstance == null)
                        {
                            string message = "The plugIn '" + name + "' could not be found." + System.Environment.NewLine + "It will be removed from the Processing Chain.";
                            UserMessage.Show(message, "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            Program.LogFile.Write(message, Logging.LogLevel.Error);
                        }
                        else
                        {
                            itemName = plugInInstance.Name;

                            // Parameters are read into the plug-in before it is wrapped and added,
                            // so a failure here leaves it out of the chain.
                            Program.PlugInManager.ReadParameters(item, plugInInstance);
                            ProcessingChainItemCylerel cylerelItem = new ProcessingChainItemCylerel(plugInInstance);
                            m_processingChain.Add(cylerelItem);
                        }
                    }
                    else if (type == "VST")
                    {
                        XmlNode nameNode = typeNode.SelectSingleNode("Name");
                        string name = nameNode.Attributes["Value"].Value;
                        // VST and Vamp plug-ins are looked up by the stored Name value rather than
                        // by a GUID.
                        PluginInfo pluginInfo = Program.PlugInManager.FindVSTPlugIn(name);
                        if (pluginInfo == null)
                        {
                            string message = "The plugIn '" + name + "' could not be found." + System.Environment.NewLine + "It will be removed from the Processing Chain.";
                            UserMessage.Show(message, "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            Program.LogFile.Write(message, Logging.LogLevel.Error);
                        }
                        else
                        {
                            itemName = pluginInfo.Product;
                            ProcessingChainItemVST vstItem = new ProcessingChainItemVST(pluginInfo);
                            vstItem.ReadParameters(item);
                            m_processingChain.Add(vstItem);
                        }
                    }
                    else if (type == "Vamp")
                    {
                        XmlNode nameNode = typeNode.SelectSingleNode("Name");
                        string name = nameNode.Attributes["Value"].Value;
                        Plugin vampInfo = Program.PlugInManager.FindVampPlugIn(name);
                        if (vampInfo == null)
                        {
                            string message = "The plugIn '" + name + "' could not be found." + System.Environment.NewLine + "It will be removed from the Processing Chain.";
                            UserMessage.Show(message, "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            Program.LogFile.Write(message, Logging.LogLevel.Error);
                        }
                        else
                        {
                            itemName = vampInfo.Name;
                            ProcessingChainItemVamp vampItem = new ProcessingChainItemVamp(vampInfo);
                            vampItem.ReadParameters(item);
                            // Vamp items read their outputs from the same ProcessingItem element
                            // as well as their parameters.
                            vampItem.ReadOutputs(item);
                            m_processingChain.Add(vampItem);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure drops only the current item, and the loop goes on with the next
                    // one. The exception text is shown to the user, but only the generic message
                    // is logged.
                    string message = "The plugIn '" + itemName + "' could not be created." + System.Environment.NewLine + "It will be removed from the Processing Chain.";
                    UserMessage.Show(message + "Exception: " + e.Message, "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    Program.LogFile.Write(message, Logging.LogLevel.Error);
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////

        public void Write(ref XmlTextWriter writer)
        {
            // Items are written in list order, which is the order Read adds them back; each item
            // writes its own XML inside this element.
            writer.WriteStartElement("ProcessingChain");

            foreach (IProcessingChainItem item in m_processingChain)
            {
                item.Write(ref writer);
            }

            writer.WriteEndElement();
        }
    }
}
