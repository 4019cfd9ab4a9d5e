using System.Collections.Generic;
using cylerel.Components.PlugInManager.Interfaces;

namespace cylerel.Components.PlugInManager.Objects
{
    /// <summary>
    /// Abstract visualizer event args class
    /// </summary>
    public abstract class VisualizerEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected VisualizerEventArgs()
        { }
    }

    /// <summary>
    /// Visualizer rename event args class
    /// </summary>
    public class RenameEventArgs : VisualizerEventArgs
    {
        /// <summary>
        /// The old name
        /// </summary>
        public readonly string OldItem = "";
        /// <summary>
        /// The new name
        /// </summary>
        public readonly string NewItem = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public RenameEventArgs()
        { }
    }

    /// <summary>
    /// Visualizer add event args class
    /// </summary>
    public class AddEventArgs : VisualizerEventArgs
    {
        /// <summary>
        /// List of newly added items
        /// </summary>
        public readonly List<string> NewItems = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public AddEventArgs()
        { }
    }
    /// <summary>
    /// Visualizer delete event args class
    /// </summary>
    public class DeleteEventArgs : VisualizerEventArgs
    {
        /// <summary>
        /// List of deleted items
        /// </summary>
        public readonly List<string> DeletedItems = new List<string>();

        /// <summary>
        /// Constructror
        /// </summary>
        public DeleteEventArgs()
        { }
    }

    /// <summary>
    /// Visualizer refresh event args class
    /// </summary>
    public class RefreshEventArgs : VisualizerEventArgs
    {
        /// <summary>
        /// List of refreshed items
        /// </summary>
        public readonly List<string> RefreshedItems = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public RefreshEventArgs()
        { }
    }

    /// <summary>
    /// Visualizer select event args class
    /// </summary>
    public class SelectEventArgs : VisualizerEventArgs
    {
        /// <summary>
        /// Selection state
        /// </summary>
        public readonly bool Selected;
        /// <summary>
        /// Items selected
        /// </summary>
        public readonly List<string> SelectedItems = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectEventArgs()
        { }

    }
}
