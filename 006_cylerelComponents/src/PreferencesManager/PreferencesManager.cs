using System.Collections.Generic;

namespace cylerel.Components.PreferencesManager
{
    /// <summary>
    /// Application level preferences management
    /// </summary>
    public class PreferencesManager
    {
        /// <summary>
        /// Accessor to member m_groups
        /// </summary>
        public SortedDictionary<string, PreferencesGroup> Groups { get { return m_groups; } }
        /// <summary>
        /// Groups of preferences
        /// </summary>
        private SortedDictionary<string, PreferencesGroup> m_groups = new SortedDictionary<string, PreferencesGroup>();

        /// <summary>
        /// Constructor
        /// </summary>
        public PreferencesManager()
        {
        }

        /// <summary>
        /// Adds a group of preferences
        /// </summary>
        /// <param name="name">Name of the group</param>
        /// <param name="group">Group of preferences</param>
        /// <returns>true if added otherwise false</returns>
        public bool AddPreferencesGroup(string name, PreferencesGroup group)
        {
            // A null group is refused, and so is a name already present, so an existing group is
            // never replaced. SortedDictionary throws on a null name, so callers must pass one.
            if (m_groups.ContainsKey(name) || group == null)
                return false;

            m_groups.Add(name, group);

            return true;
        }

        /// <summary>
        /// Loads all preferences
        /// </summary>
        public void Load()
        {
            // Groups load in sorted name order. An exception in one group stops the groups after
            // it.
            foreach (var value in m_groups.Values)
                value.Load();
        }

        /// <summary>
        /// Saves all preferences
        /// </summary>
        public void Save()
        {
            // Groups save in the same sorted order, and a failing group stops the rest from
            // saving.
            foreach (var value in m_groups.Values)
                value.Save();
        }
    }
}
