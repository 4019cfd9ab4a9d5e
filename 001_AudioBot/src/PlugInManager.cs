using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using AudioBotPlugIns;

using cylerel.VstHost;

using cylerel.PluginHost.Vamp;

namespace AudioBot
{
    /// <summary>
    /// Manager of plugIns
    /// </summary>
    public class PlugInManager
    {
        /// <summary>
        /// Delegate used for status updates.
        /// </summary>
        /// <param name="status"></param>
        public delegate void SetStatus(string status);

        /// <summary>
        /// Returns the number of parameters that the specified plugIn has.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public uint ParameterCount(object obj)
        {
            // Counts one per matching attribute, not one per property, so a property carrying two
            // parameter attributes counts twice. Only the three exact attribute types count;
            // subclasses of them are ignored because the test compares types with ==.
            uint count = 0;

            // Find all the properties that have a PlugInParameter attribute.
            Type t = obj.GetType();
            // Parameter indexes depend on the order GetProperties returns, which the runtime does
            // not guarantee. Count, descriptors and index lookup stay consistent only because all
            // three walk the same list in the same way.
            PropertyInfo[] props = t.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                object[] attributes = prop.GetCustomAttributes(false);
                foreach (object attribute in attributes)
                {
                    if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInNumberParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInEnumParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInStringParameter))
                    {
                        count++;
                    }
                }
            }

            return count;
        }


        /// <summary>
        /// Returns the descriptors for the parameters supported by a plugIn
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public List<PlugInParameterAttribute> GetDescriptors(object obj)
        {
            // Descriptors come out in the same order GetProperty(ushort) numbers them, so a
            // descriptor's position in this list is the index to pass to GetParameter and
            // SetParameter.
            List<PlugInParameterAttribute> descriptors = new List<PlugInParameterAttribute>();

            // Find all the properties that have a PlugInParameter attribute.
            Type t = obj.GetType();
            PropertyInfo[] props = t.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                object[] attributes = prop.GetCustomAttributes(false);
                foreach (object attribute in attributes)
                {
                    if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInNumberParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInEnumParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInStringParameter))
                    {
                        PlugInParameterAttribute param = (PlugInParameterAttribute)attribute;

                        descriptors.Add(param);
                    }
                }
            }

            return descriptors;
        }


        /// <summary>
        /// Returns the PropertInfo associated with the specified parameter index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        private PropertyInfo GetProperty(ushort index, object obj)
        {
            // Index 0 is the first matching attribute. For example, with properties DurationIn,
            // DurationOut, FadeInCurve and FadeOutCurve, index 2 gives FadeInCurve. An index at or
            // past ParameterCount returns null.
            uint count = 0;

            // Find all the properties that have a PlugInParameter attribute.
            Type t = obj.GetType();
            PropertyInfo[] props = t.GetProperties();
            foreach ( PropertyInfo prop in props )
            {
                object[] attributes = prop.GetCustomAttributes(false);
                foreach ( object attribute in attributes )
                {
                    if ( attribute.GetType() == typeof(AudioBotPlugIns.PlugInNumberParameter) ||
                         attribute.GetType() == typeof(AudioBotPlugIns.PlugInEnumParameter) ||
                         attribute.GetType() == typeof(AudioBotPlugIns.PlugInStringParameter) )
                    {
                        // The counter only advances on a miss, so the n-th match is returned when
                        // count equals n.
                        if (count == index)
                        {
                            return prop;
                        }
                        else
                        {
                            count++;
                        }

                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the PropertInfo associated with the specified parameter name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public PropertyInfo GetProperty(string name, object obj)
        {
            // Find all the properties that have a PlugInParameter attribute.
            Type t = obj.GetType();
            PropertyInfo[] props = t.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                object[] attributes = prop.GetCustomAttributes(false);
                foreach (object attribute in attributes)
                {
                    if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInNumberParameter) ||
                         attribute.GetType() == typeof(AudioBotPlugIns.PlugInEnumParameter) ||
                         attribute.GetType() == typeof(AudioBotPlugIns.PlugInStringParameter))
                    {
                        // Name matching is case-sensitive and only finds parameter properties. Any
                        // other property of the same name gives null.
                        if (prop.Name == name)
                        {
                            return prop;
                        }
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the value for a specified parameter that a plugIn has.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public object GetParameter(object obj, ushort index)
        {
            // An out-of-range index makes GetProperty return null, so this throws
            // NullReferenceException.
            return GetProperty(index, obj).GetValue(obj, null);
        }

        /// <summary>
        /// Sets the specified parameter for the specified plugIn object
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetParameter(object obj, ushort index, object value)
        {
            // The value must already have the property's exact type (float, uint, enum or string).
            // SetValue does not convert it and throws on a mismatch.
            GetProperty(index, obj).SetValue(obj, value, null);
        }


        /// <summary>
        /// Write a plugin's parameters using an XML writer
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="obj"></param>
        public void WriteCylerelParameters(ref System.Xml.XmlTextWriter writer, object obj)
        {
            // The file holds one Parameters element with a Parameter child for each property, each
            // with Name and Value attributes. ReadParameters expects this same layout.
            writer.WriteStartElement("Parameters");

            // Find all the properties that have a PlugInParameter attribute.
            Type t = obj.GetType();
            PropertyInfo[] props = t.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                object[] attributes = prop.GetCustomAttributes(false);
                foreach (object attribute in attributes)
                {
                    if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInNumberParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInEnumParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInStringParameter))
                    {
                        writer.WriteStartElement("Parameter");
                        writer.WriteAttributeString("Name", prop.Name);
                        // Values are written with the current culture's ToString, and
                        // ReadParameters parses them back with Convert under the current culture.
                        // A file saved under a culture with a decimal comma may not read back
                        // elsewhere. A null property value throws here.
                        writer.WriteAttributeString("Value", prop.GetValue(obj, null).ToString());
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in the parameter values of a plugIn from Xml file.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="obj"></param>
        public void ReadParameters(System.Xml.XmlNode node, object obj)
        {
            // Only the first Parameters element is read. If there is none, indexing [0] throws.
            System.Xml.XmlNodeList parametersList = node.SelectNodes("Parameters");
            System.Xml.XmlNodeList paramList = parametersList[0].SelectNodes("Parameter");
            foreach (System.Xml.XmlNode paramNode in paramList)
            {
                // A saved name that no longer matches a parameter property gives a null prop, and
                // the next line throws. Renaming a parameter property breaks reading files saved
                // earlier.
                PropertyInfo prop = GetProperty(paramNode.Attributes["Name"].Value, obj);
                object[] attributes = prop.GetCustomAttributes(false);
                foreach (object attribute in attributes)
                {
                    if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInNumberParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInEnumParameter) ||
                        attribute.GetType() == typeof(AudioBotPlugIns.PlugInStringParameter))
                    {
                        PlugInParameterAttribute descr = (PlugInParameterAttribute)attribute;
                        if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInNumberParameter))
                        {
                            PlugInNumberParameter par = (attribute as PlugInNumberParameter);
                            // Non-integer number parameters are stored as float and integer ones
                            // as uint. The property's type must match or SetValue throws.
                            if (par.m_bInteger == false) 
                            {
                                String valueStr = paramNode.Attributes["Value"].Value;
                                prop.SetValue(obj, Convert.ToSingle(valueStr), null);
                            }
                            else
                            {
                                String valueStr = paramNode.Attributes["Value"].Value;
                                prop.SetValue(obj, Convert.ToUInt32(valueStr), null);
                            }
                        }
                        else if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInEnumParameter))
                        {
                            String valueStr = paramNode.Attributes["Value"].Value;
                            // Enum values are read back by member name as written by ToString, so
                            // renaming an enum member breaks settings saved earlier.
                            prop.SetValue(obj, Enum.Parse(prop.PropertyType, valueStr), null);
                        }
                        else if (attribute.GetType() == typeof(AudioBotPlugIns.PlugInStringParameter))
                        {
                            String valueStr = paramNode.Attributes["Value"].Value;
                            prop.SetValue(obj, valueStr, null);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Plugin manager's importer plugIns
        /// </summary>
        private List<IImporterPlugIn> m_importers = new List<IImporterPlugIn>();
        /// <summary>
        /// The setters replace the whole list. Callers holding the old list will not see plug-ins
        /// registered afterwards.
        /// </summary>
        public List<IImporterPlugIn> Importers
        {
            get { return m_importers; }
            set { m_importers = value; }
        }


        /// <summary>
        /// Plugin manager's processing plugIns
        /// </summary>
        private List<IProcessingPlugIn> m_processings = new List<IProcessingPlugIn>();
        public List<IProcessingPlugIn> Processings
        {
            get { return m_processings; }
            set { m_processings = value; }
        }


        /// <summary>
        /// Plugin manager's exporter plugIns
        /// </summary>
        private List<IExporterPlugIn> m_exporters = new List<IExporterPlugIn>();
        public List<IExporterPlugIn> Exporters
        {
            get { return m_exporters; }
            set { m_exporters = value; }
        }


        /// <summary>
        /// Plugin manager's VST plugIns
        /// </summary>
        private List<PluginInfo> m_vstPlugIns = new List<PluginInfo>();
        public List<PluginInfo> VSTPlugIns
        {
            get { return m_vstPlugIns; }
            set { m_vstPlugIns = value; }
        }


        /// <summary>
        /// VST host.
        /// </summary>
        private cylerel.VstHost.Host m_vstHost = new cylerel.VstHost.Host();
        public cylerel.VstHost.Host VSTHost
        {
            get { return m_vstHost; }
            set { m_vstHost = value; }
        }


        /// <summary>
        /// Vamp plugIns
        /// </summary>
        private List<Plugin> m_vampPlugIns = new List<Plugin>();
        public List<Plugin> VampPlugIns
        {
            get { return m_vampPlugIns; }
            set { m_vampPlugIns = value; }
        }


        /// <summary>
        /// PlugIn manager constructor.
        /// </summary>
        public PlugInManager()
        {
        }


        /// <summary>
        /// PlugIn manager destructor.
        /// </summary>
        ~PlugInManager()
        {
            // The finalizer runs on the finalizer thread at an unpredictable time. The VST host is
            // shut down only if this object gets collected.
            TerminateVstHost();
        }


        /// <summary>
        /// Initializes the plugIn manager.
        /// </summary>
        public void Initialize(SetStatus statusDelegate, String baseString)
        {
            // The steps run in order: built-in plug-ins first, then the PlugIns folder, then VST,
            // then Vamp. A GUID shared by built-in and external plug-ins makes FindCylerelPlugIn
            // return the built-in one, since it appears first in m_processings.
            SetStatusDelegate(statusDelegate, "Registering internal cylerel plugins....");
            RegisterInternalPlugIns(statusDelegate, baseString);

            SetStatusDelegate(statusDelegate, "Registering external cylerel plugins....");
            RegisterExternalPlugIns(statusDelegate, baseString);

            SetStatusDelegate(statusDelegate, "Registering VST plugins....");
            InitializeVstHost(statusDelegate, baseString);

            SetStatusDelegate(statusDelegate, "Registering Vamp plugins....");
            InitializeVampHost(statusDelegate, baseString);
        }


        /// <summary>
        /// Checks if the source plugIn for a ProcessingChainItem still exists.
        /// </summary>
        /// <param name="chainItem"></param>
        /// <returns></returns>
        public Boolean DoesSourcePlugInExist(IProcessingChainItem chainItem)
        {
            // Built-in steps hold instances of their own, so they are matched by GUID; VST and
            // Vamp plug-ins by reference.
            if (chainItem is ProcessingChainItemCylerel)
            {
                foreach (IProcessingPlugIn processingItem in m_processings)
                {
                    if (((IProcessingPlugIn)chainItem.PlugIn).GUID == processingItem.GUID) return true;
                }
            }
            else if (chainItem is ProcessingChainItemVST)
            {
                foreach (PluginInfo pi in m_vstPlugIns)
                {
                    if (chainItem.PlugIn == pi) return true;
                }
            }
            else if (chainItem is ProcessingChainItemVamp)
            {
                foreach (Plugin pi in m_vampPlugIns)
                {
                    if (chainItem.PlugIn == pi) return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Use the delegate to update status display.
        /// </summary>
        /// <param name="statusDelegate"></param>
        /// <param name="status"></param>
        private void SetStatusDelegate(SetStatus statusDelegate, String status)
        {
            if (statusDelegate != null)
            {
                statusDelegate(status);
            }
        }


        /// <summary>
        /// Look through the current assembly to find all cylerel processing plugIns included in 
        /// Audio Bot.
        /// </summary>
        private void RegisterInternalPlugIns(SetStatus statusDelegate, String baseString)
        {
            // Creates one instance of every type here that implements IProcessingPlugIn, abstract
            // or not. Each needs a public parameterless constructor, or CreateInstance throws and
            // stops startup.
            Assembly assem = Assembly.GetExecutingAssembly();
            Type[] all = assem.GetTypes();
            foreach (Type type in all)
            {
                // Types are matched by interface name alone.
                Type interf = type.GetInterface("IProcessingPlugIn");
                if (interf != null)
                {
                    IProcessingPlugIn processingPlugIn = Activator.CreateInstance(type) as IProcessingPlugIn;
                    SetStatusDelegate(statusDelegate, baseString + " " + processingPlugIn.Name);
                    m_processings.Add(processingPlugIn);
                }
            }
        }


        /// <summary>
        /// Look for plugIns in the PlugIns folder.
        /// </summary>
        private void RegisterExternalPlugIns(SetStatus statusDelegate, String baseString)
        {
            Assembly assem = Assembly.GetExecutingAssembly();
            // Takes the folder part of the executable's path. PlugIns is searched recursively
            // below it.
            String dir = assem.Location.Substring(0, assem.Location.LastIndexOf(Path.DirectorySeparatorChar));
            String plugInDir = Path.Combine(dir, "PlugIns");

            if (Directory.Exists(plugInDir))
            {
                String[] files = Directory.GetFiles(plugInDir, "*.dll", SearchOption.AllDirectories);

                foreach (String file in files)
                {
                    LoadPlugIn(file);
                }
            }
        }


        /// <summary>
        /// Load a specified plugIn into the plugIn manager.
        /// </summary>
        /// <param name="pluginFile"></param>
        private void LoadPlugIn(string pluginFile)
        {
            try
            {
                // Any failure to load an assembly or create a type skips the rest of that file
                // silently, including plug-ins already found in it. Plug-ins added before the
                // failure stay registered.
                Assembly assembly = Assembly.LoadFile(pluginFile);

                if (assembly != null)
                {
                    Type[] types = assembly.GetTypes();
                    foreach (Type type in types)
                    {
                        if (!type.IsAbstract)
                        {
                            // Check for the plugin attribute.
                            object[] attrs = type.GetCustomAttributes(typeof(AudioBotPluginAttribute), true);
                            // A type must carry exactly one AudioBotPluginAttribute, inherited
                            // attributes counting too. The declared Type decides which list it
                            // goes into, and a cast that doesn't match throws, which the catch
                            // swallows.
                            if (attrs.Length == 1)
                            {
                                // This is a cylerel plugin - find the type. 
                                PlugInType pluginType = ((AudioBotPluginAttribute)attrs[0]).Type;

                                IPlugIn plugin = Activator.CreateInstance(type) as IPlugIn;

                                switch (pluginType)
                                {
                                    case PlugInType.Importer:
                                        m_importers.Add((IImporterPlugIn)plugin);
                                        break;
                                    case PlugInType.Processor:
                                        m_processings.Add((IProcessingPlugIn)plugin);
                                        break;
                                    case PlugInType.Exporter:
                                        m_exporters.Add((IExporterPlugIn)plugin);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Create an instance of an existing plugin using the guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public IPlugIn CreateCylerelPlugInInstance(Guid guid)
        {
            IPlugIn plugIn = FindCylerelPlugIn(guid);
            if (plugIn == null)
            {
                return null;
            }
            // Returns a fresh instance made with the default constructor, so parameter values set
            // on the registered instance are not copied.
            IPlugIn newPlugIn = Activator.CreateInstance(plugIn.GetType()) as IPlugIn;
            return newPlugIn;
        }


        /// <summary>
        /// Find a plugIn given its guid.
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public IPlugIn FindCylerelPlugIn(Guid guid)
        {
            // The search order is importers, then processors, then exporters. The first GUID match
            // wins.
            foreach (IPlugIn plugIn in m_importers)
            {
                if (plugIn.GUID == guid)
                {
                    return plugIn;
                }
            }
            foreach (IPlugIn plugIn in m_processings)
            {
                if (plugIn.GUID == guid)
                {
                    return plugIn;
                }
            }
            foreach (IPlugIn plugIn in m_exporters)
            {
                if (plugIn.GUID == guid)
                {
                    return plugIn;
                }
            }
            return null;
        }


        /// <summary>
        /// Initialize the VST plugIn manager.
        /// </summary>
        /// <param name="statusDelegate"></param>
        /// <param name="baseString"></param>
        private void InitializeVstHost(SetStatus statusDelegate, String baseString)
        {
            // Read in the saved settings.
            Program.Settings.Read();

            // Setup the VST host initialization params.
            HostParams hostParams = new HostParams();
            // The host calls these delegates for file dialogs and logging, so they must stay valid
            // for the host's whole lifetime.
            hostParams.DisplayFileOpenDelegate += DisplayOpenFileForm;
            hostParams.DisplayFileSaveDelegate += DisplaySaveFileForm;
            hostParams.LogMessageDelegate += LogMessage;
            // The effects cache path is fixed at startup. RescanVSTPlugIns deletes the same file
            // so the scan starts from scratch.
            hostParams.PluginEffectsCachePath = Program.GenerateVstEffectsCacheFilePath();

            // Generate the list of top-level and 2nd-level plug in directories to be scanned.
            List<String> vstFolders = GenerateVSTFolderList();

            try
            {
                // Initialize the host.
                if (!m_vstHost.Initialize(hostParams, ref vstFolders))
                {
                    throw new Exception("Could not initialize VST hosting!");
                }

                // The result may be null, which is handled below.
                m_vstPlugIns = ScanVSTPlugins(statusDelegate, baseString);
            }
            catch (Exception)
            {
            }

            if (m_vstPlugIns == null)
            {
                m_vstPlugIns = new List<PluginInfo>();
            }

            // Remove any plugIns that are not 2 in 2 out.
            FilterIncompatibleVSTPlugIns();
        }


        /// <summary>
        /// Shutdown the VST host.
        /// </summary>
        private void TerminateVstHost()
        {
            m_vstHost.Terminate();
        }


        /// <summary>
        /// Rescans the VST plugIns - removes any plugIns that no longer exist
        /// and add any new plugins.
        /// </summary>
        public void RescanVSTPlugIns(SetStatus statusDelegate, String baseString)
        {
            // Delete the existing effects cache
            DeleteVstEffectsCache();

            // Generate the list of top-level and 2nd-level plug in directories to be scanned.
            m_vstHost.PluginFolders = GenerateVSTFolderList();

            // Scan for the plugIns that currently exist
            List<PluginInfo> freshPlugIns = ScanVSTPlugins(statusDelegate, baseString);
            // A null scan result empties the list instead of keeping stale entries.
            if (freshPlugIns == null)
            {
                m_vstPlugIns.Clear();
            }
            else
            {
                // Remove any existing plugIns that no longer exist.
                m_vstPlugIns.RemoveAll(existingPlugIn =>
                    freshPlugIns.Find(newPlugIn => newPlugIn.Path.Equals(existingPlugIn.Path, StringComparison.InvariantCultureIgnoreCase)) == null);

                // Add any new plugIns that we didn't know about.
                m_vstPlugIns.AddRange(freshPlugIns.Where(newPlugIn =>
                    m_vstPlugIns.Find(existingPlugIn => existingPlugIn.Path.Equals(newPlugIn.Path, StringComparison.InvariantCultureIgnoreCase)) == null));
            }

            if (m_vstPlugIns == null)
            {
                m_vstPlugIns = new List<PluginInfo>();
            }

            // Remove any plugIns that are not 2 in 2 out.
            FilterIncompatibleVSTPlugIns();
        }


        /// <summary>
        /// Find a VST PlugIn given its product name.
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>
        public PluginInfo FindVSTPlugIn(String productName)
        {
            foreach (PluginInfo pi in m_vstPlugIns)
            {
                // Only the first plug-in with a given product name is found. Others with the same
                // product name can't be reached by name.
                if (pi.Product == productName)
                {
                    return pi;
                }
            }
            return null;
        }


        /// <summary>
        /// Generate the list of vst plugin folders, both root-level and second level.
        /// </summary>
        /// <returns></returns>
        public List<String> GenerateVSTFolderList()
        {
            // Generate the list of all folders to scan for plugins
            List<String> folderList = new List<String>();
            // Subfolders at every depth come first, then the root. Folders set in the settings
            // that don't exist are skipped without notice.
            foreach (String vstFolder in Program.Settings.VSTFolders)
            {
                if (Directory.Exists(vstFolder))
                {
                    // Add any second level folders.
                    folderList.AddRange(Directory.GetDirectories(vstFolder, "*", SearchOption.AllDirectories));

                    // Add the root of the VST directory.
                    folderList.Add(vstFolder);
                }
            }
            return folderList;
        }


        /// <summary>
        /// Scan the computer for VST plugIns.
        /// </summary>
        /// <returns></returns>
        private List<PluginInfo> ScanVSTPlugins(SetStatus statusDelegate, String baseString)
        {
            // The callback's status text skips empty parts: "base file", "file", or just base when
            // the file name is empty.
            return m_vstHost.EnumPluginEffects(delegate(String pluginFileName)
            {
                if (statusDelegate != null)
                {
                    if (baseString != "" && pluginFileName != "")
                    {
                        statusDelegate(baseString + " " + pluginFileName);
                    }
                    else if (baseString == "" && pluginFileName != "")
                    {
                        statusDelegate(pluginFileName);
                    }
                    else
                    {
                        statusDelegate(baseString);
                    }
                }
            });
        }


        /// <summary>
        /// Removes any found VST plugIns that are not 2-in, 2-out.
        /// </summary>
        private void FilterIncompatibleVSTPlugIns()
        {
            // Walks backward so RemoveAt does not shift entries not yet checked. Mono or stereo
            // inputs and outputs pass, meaning 1 or 2 each. Zero or more than two is removed.
            for (int ctr = m_vstPlugIns.Count - 1; ctr >= 0; ctr--)
            {
                if ((m_vstPlugIns[ctr].NumInputs == 0) || (m_vstPlugIns[ctr].NumOutputs == 0) ||
                    (m_vstPlugIns[ctr].NumInputs > 2) || (m_vstPlugIns[ctr].NumOutputs > 2))
                {
                    LogMessage(String.Format("Removing {0} as it is not a 2-in, 2-out plugin", m_vstPlugIns[ctr].EffectName));
                    m_vstPlugIns.RemoveAt(ctr);
                }
            }
        }


        /// <summary>
        /// Delete the VST effects cache file.
        /// </summary>
        public void DeleteVstEffectsCache()
        {
            String cacheFile = Program.GenerateVstEffectsCacheFilePath();

            // A missing cache is not an error. A failed delete is swallowed, and the old cache may
            // then be reused by the scan.
            if (!File.Exists(cacheFile))
            {
                return;
            }

            try
            {
                File.Delete(cacheFile);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Initialize the Vamp plugIn manager.
        /// </summary>
        /// <param name="statusDelegate"></param>
        /// <param name="baseString"></param>
        private void InitializeVampHost(SetStatus statusDelegate, String baseString)
        {
            List<String> vampFolders = new List<String>();
            foreach (String vampFolder in Program.Settings.VampFolders)
            {
                if (Directory.Exists(vampFolder))
                {
                    // Folder order matches GenerateVSTFolderList: subfolders at every depth first,
                    // then the root.
                    vampFolders.AddRange(Directory.GetDirectories(vampFolder, "*", SearchOption.AllDirectories));
                    vampFolders.Add(vampFolder);
                }
            }

            String[] folders = vampFolders.ToArray();
            // A null result counts as no Vamp plug-ins.
            Plugin[] plugins = cylerel.PluginHost.Vamp.Host.EnumeratePlugins(folders);
            if (plugins != null)
            {
                m_vampPlugIns = new List<Plugin>(plugins);
            }
            else
            {
                m_vampPlugIns = new List<Plugin>();
            }
        }


        /// <summary>
        /// Terminate the Vamp host.
        /// </summary>
        private void TerminateVampHost()
        {
        }


        /// <summary>
        /// Find a Vamp PlugIn given its plugin key.
        /// </summary>
        /// <param name="pluginKey"></param>
        /// <returns></returns>
        public Plugin FindVampPlugIn(String pluginKey)
        {
            foreach (Plugin pi in m_vampPlugIns)
            {
                // Only the first plug-in with a given key is returned.
                if (pi.PluginKey == pluginKey)
                {
                    return pi;
                }
            }
            return null;
        }


        /// <summary>
        /// Displays a windows' open file form.
        /// </summary>
        /// <returns></returns>
        private String DisplayOpenFileForm(string filter)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = filter;
            openFileDialog.Multiselect = false;
            openFileDialog.CheckFileExists = true;
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                // An empty string, not null, means the user cancelled. The VST host sees "" for a
                // cancel.
                return "";
            }
            return openFileDialog.FileName;
        }


        /// <summary>
        /// Displays a windows' save file form.
        /// </summary>
        /// <returns></returns>
        private String DisplaySaveFileForm(string filter)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.Filter = filter;
            saveFileDialog.AddExtension = true;
            if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return "";
            }
            return saveFileDialog.FileName;
        }


        /// <summary>
        /// Logs a message to the log file.
        /// </summary>
        /// <param name="message"></param>
        private void LogMessage(String message)
        {
            // Also used as the VST host's log delegate and by FilterIncompatibleVSTPlugIns.
            Program.LogFile.Write(message, Logging.LogLevel.Information);
        }
    }
}
