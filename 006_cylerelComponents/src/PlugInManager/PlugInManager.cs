using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

using cylerel.Components.PlugInManager.Interfaces;
using cylerel.Components.PlugInManager.Objects;

namespace cylerel.Components.PlugInManager
{
    /// <summary>
    /// Singleton, plugin management
    /// </summary>
    public sealed class PlugInManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private PlugInManager()
        {
        }
        /// <summary>
        /// Used to store the path to the plugin folder
        /// </summary>
        private static string m_plugInsPath = "";
        /// <summary>
        /// Registered plugins
        /// </summary>
        private static List<IPlugIn> m_registeredPlugIns = new List<IPlugIn>();
        /// <summary>
        /// All available plugins
        /// </summary>
        private static List<IPlugIn> m_allPlugIns = new List<IPlugIn>();
        /// <summary>
        /// Accessors, the list of plugIns
        /// </summary>
        public static List<IPlugIn> AllPlugIns { get { return m_allPlugIns; } }
        /// <summary>
        /// Accessors, the list of plugIns
        /// </summary>
        public static List<IPlugIn> RegisteredPlugIns { get { return m_registeredPlugIns; } }
        /// <summary>
        /// Plugin path
        /// </summary>
        public static string PlugInsPath
        {
            get
            {
                return m_plugInsPath;
            }
            set
            {
                // Setting the path reloads every plugin and drops all registrations, because the
                // old instances are no longer in the new list.
                m_plugInsPath = value;
                // LoadAllPlugIns may replace m_plugInsPath with the registry folder, so the getter
                // can return a different path than the one that was set.
                m_allPlugIns = LoadAllPlugIns();
                m_registeredPlugIns.Clear();
            }
        }

        /// <summary>
        /// Registers All available plugins
        /// </summary>
        public static void RegisterAllPlugIns()
        {
            // This takes a copy, so adding to or removing from one list does not change the other.
            m_registeredPlugIns = new List<IPlugIn>(m_allPlugIns);
        }

        /// <summary>
        /// Removes all registered plugins
        /// </summary>
        public static void UnregisterAllPlugIns()
        {
            m_registeredPlugIns.Clear();
        }

        /// <summary>
        /// Registers a plugin
        /// </summary>
        /// <param name="name">Name of the plugin</param>
        /// <returns>true if added otherwise false</returns>
        public static bool RegisterPlugIn(string name)
        {
            foreach (IPlugIn plugIn in m_allPlugIns)
            {
                if (plugIn.Name == name)
                {
                    // A plugin is registered at most once. Finding it already registered still
                    // counts as success.
                    if (!m_registeredPlugIns.Contains(plugIn))
                        m_registeredPlugIns.Add(plugIn);

                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Unregisters a plugin
        /// </summary>
        /// <param name="name">Name of the plugin</param>
        /// <returns>true if removed otherwise false</returns>
        public static bool UnregisterPlugIn(string name)
        {
            // The loop returns right after Remove, so the list is never enumerated after it
            // changes, and only the first match is removed.
            foreach (IPlugIn plugIn in m_registeredPlugIns)
            {

                if (plugIn.Name == name)
                {
                    m_registeredPlugIns.Remove(plugIn);
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Registers a plugin
        /// </summary>
        /// <param name="guid">GUID of the plugin</param>
        /// <returns>true if added otherwise false</returns>
        public static bool RegisterPlugIn(Guid guid)
        {
            foreach (IPlugIn plugIn in m_allPlugIns)
            {
                if (plugIn.GUID == guid)
                {
                    if (!m_registeredPlugIns.Contains(plugIn))
                        m_registeredPlugIns.Add(plugIn);

                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Unregisters a plugin
        /// </summary>
        /// <param name="guid">GUID of the plugin</param>
        /// <returns>true if removed otherwise false</returns>
        public static bool UnregisterPlugIn(Guid guid)
        {
            // This also returns right after Remove, which keeps the enumerator from being used on
            // the changed list.
            foreach (IPlugIn plugIn in m_registeredPlugIns)
            {

                if (plugIn.GUID == guid)
                {
                    m_registeredPlugIns.Remove(plugIn);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Registers all plugins of a certain type
        /// </summary>
        /// <param name="type">Type of the plugin</param>
        /// <returns>Number of registered plugins</returns>
        public static int RegisterPlugIns(PlugInType type)
        {
            int count = 0;
            foreach (IPlugIn plugIn in m_allPlugIns)
            {
                // The count covers only newly added plugins, so plugins already registered are not
                // counted.
                if (plugIn.Type == type && !m_registeredPlugIns.Contains(plugIn))
                {
                    m_registeredPlugIns.Add(plugIn);
                    ++count;
                }
            }
            return count;
        }
        /// <summary>
        /// Unregisters all plugins of a certain type
        /// </summary>
        /// <param name="type">Type of the plugin</param>
        /// <returns>Number of unregistered plugins</returns>
        public static int UnregisterPlugIns(PlugInType type)
        {
            int count = 0;
            // ToList takes a snapshot, so several plugins can be removed during one pass without
            // breaking the enumeration.
            foreach (IPlugIn plugIn in m_registeredPlugIns.ToList())
            {
                if (plugIn.Type == type)
                {
                    m_registeredPlugIns.Remove(plugIn);
                    ++count;
                }
            }
            return count;
        }


        /// <summary>
        /// Finds a plugin by name
        /// </summary>
        /// <param name="plugIns">List of plugins to search through</param>
        /// <param name="name">Name of the plugin</param>
        /// <returns>Found plugin otherwise null</returns>
        public static IPlugIn FindPlugIn(ref List<IPlugIn> plugIns, string name)
        {
            foreach (IPlugIn plugIn in plugIns)
            {
                if (plugIn.Name == name)
                    return plugIn;
            }

            return null;
        }

        ///<summary>
        ///Finds a plugin by guid
        /// </summary>
        /// <param name="plugIns">List of plugins to search through</param>
        /// <param name="guid">GUID of the plugin</param>
        /// <returns>Found plugin otherwise null</returns>
        public static IPlugIn FindPlugIn(ref List<IPlugIn> plugIns, Guid guid)
        {
            foreach (IPlugIn plugIn in plugIns)
            {
                if (plugIn.GUID == guid)
                    return plugIn;
            }

            return null;
        }

        /// <summary>
        /// Finds plugins by author
        /// </summary>
        /// <param name="plugIns">List of plugins to search through</param>
        /// <param name="author">Name of the author</param>
        /// <returns>list of plugins, empty list if not found</returns>
        public static List<IPlugIn> FindPlugIns(ref List<IPlugIn> plugIns, string author)
        {
            List<IPlugIn> tempPlugIns = new List<IPlugIn>();
            foreach (IPlugIn plugIn in plugIns)
            {
                if (plugIn.Author == author)
                    tempPlugIns.Add(plugIn);
            }
            return tempPlugIns;
        }

        /// <summary>
        /// Finds plugins by type
        /// </summary>
        /// <param name="plugIns">List of plugins to search through</param>
        /// <param name="type">Type of the plugin</param>
        /// <returns>List of plugins, empty list if not found</returns>
        public static List<IPlugIn> FindPlugIns(ref List<IPlugIn> plugIns, PlugInType type)
        {
            List<IPlugIn> tempPlugIns = new List<IPlugIn>();
            foreach (IPlugIn plugIn in plugIns)
            {
                if (plugIn.Type == type)
                    tempPlugIns.Add(plugIn);
            }
            return tempPlugIns;
        }

        /// <summary>
        /// Creates an instance of a plugin:
        /// This is only valid while the registered plugin exists
        /// </summary>
        /// <param name="name">Name of the plugin</param>
        /// <returns>Plugin if found otherwise null</returns>
        public static IPlugIn CreatePlugInInstance(string name)
        {
            IPlugIn plugIn = FindPlugIn(ref m_registeredPlugIns, name);

            if (plugIn == null)
                return null;

            // This creates a new object of the registered plugin's type through its public
            // parameterless constructor. The registered instance itself is never handed out.
            return System.Activator.CreateInstance(plugIn.GetType()) as IPlugIn;
        }

        /// <summary>
        /// Creates an instance of a plugin
        /// </summary>
        /// <param name="guid">GUID of the plugin</param>
        /// <returns>Plugin if found otherwise null</returns>
        public static IPlugIn CreatePlugInInstance(Guid guid)
        {
            IPlugIn plugIn = FindPlugIn(ref m_registeredPlugIns, guid);

            if (plugIn == null)
                return null;

            return Activator.CreateInstance(plugIn.GetType()) as IPlugIn;
        }

        /// <summary>
        /// Validates the plugin path
        /// </summary>
        private static void ValidatePluginPath()
        {
            if ((m_plugInsPath == "") || (!Directory.Exists(m_plugInsPath)))
            {
                string validPath = "";
                // OpenSubKey opens the key read-only under HKEY_LOCAL_MACHINE and returns null
                // when it does not exist.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CYLEREL");
                if (key != null && key.GetValue("PluginFolder") is string)
                {
                    validPath = (string)key.GetValue("PluginFolder");

                }
                if (key != null)
                    key.Close();

                // The path stays unchanged when the registry value is missing or points to a
                // folder that does not exist.
                if (Directory.Exists(validPath))
                {
                    m_plugInsPath = validPath;
                    return;
                }
            }
        }

        /// <summary>
        /// Loads all plugins
        /// </summary>
        /// <returns>A List of available plugins</returns>
        private static List<IPlugIn> LoadAllPlugIns()
        {
            List<IPlugIn> plugIns = new List<IPlugIn>();

            //Validate plugin path
            ValidatePluginPath();

            if (Directory.Exists(m_plugInsPath))
            {
                // All subfolders are searched, so every nested dll is tried as well.
                string[] pluginFiles = Directory.GetFiles(m_plugInsPath, "*.dll", SearchOption.AllDirectories);
                foreach (string pluginFile in pluginFiles)
                {
                    LoadPlugin(plugIns, pluginFile);
                }
            }
            return plugIns;
        }

        /// <summary>
        /// Loads a plugin
        /// </summary>
        /// <param name="plugIns">List of plugins to support</param>
        /// <param name="pluginFile">Plugin to load</param>
        /// <returns>true if added otherwise false</returns>
        private static bool LoadPlugin(List<IPlugIn> plugIns, string pluginFile)
        {
            try
            {
                Assembly object_assembly = Assembly.LoadFile(pluginFile);
                if (object_assembly != null)
                {
                    Type[] types = object_assembly.GetTypes();
                    foreach (Type type in types)
                    {
                        // Only the first non abstract IPlugIn type with exactly one CylerelPluginAttribute
                        // is loaded from each assembly, and the remaining types are skipped.
                        if (!type.IsAbstract)
                        {
                            object[] attributes = type.GetCustomAttributes(typeof(CylerelPluginAttribute), true);
                            if (attributes.Length == 1)
                            {
                                // The result is null if the type does not implement IPlugIn, and
                                // then the type is skipped.
                                IPlugIn plugIn = System.Activator.CreateInstance(type) as IPlugIn;
                                if (plugIn != null)
                                {
                                    plugIns.Add(plugIn);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
