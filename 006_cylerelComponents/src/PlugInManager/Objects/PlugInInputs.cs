using System;
using cylerel.Components.PlugInManager.Objects;

namespace cylerel.Components.PlugInManager.Objects
{
    /// <summary>
    /// Defines a plugin input
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PlugInInput : Attribute
    {
        /// <summary>
        /// Name of the plugin input
        /// </summary>
        public readonly string m_name = "";
        /// <summary>
        /// Description of the input
        /// </summary>
        public readonly string m_description = "";
        /// <summary>
        /// Type of the input
        /// </summary>
        public readonly InputType m_type;
        /// <summary>
        /// minimal number of channels supported
        /// </summary>
        public readonly UInt16 m_minChannels;
        /// <summary>
        /// Maximum number of channels supported
        /// </summary>
        public readonly UInt16 m_maxChannels;
        /// <summary>
        /// Specifies an optional input
        /// </summary>
        public readonly bool m_bOptionnal;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the plugin input</param>
        /// <param name="description">Description of the input</param>
        /// <param name="type">Type of the input</param>
        /// <param name="minChannels">Minimal number of channels supported</param>
        /// <param name="maxChannels">Maximum number of channels supported</param>
        /// <param name="bOptionnal">Specifies a optional input</param>
        public PlugInInput(string name, string description,
                            InputType type, UInt16 minChannels, UInt16 maxChannels,
                            bool bOptionnal)
        {
            // These fields store exactly the attribute arguments. Nothing checks that minChannels
            // is at most maxChannels.
            m_name = name;
            m_description = description;
            m_type = type;
            m_minChannels = minChannels;
            m_maxChannels = maxChannels;
            m_bOptionnal = bOptionnal;
        }
    }

    /// <summary>
    /// Implementation of a plugin input list
    /// </summary>
    public abstract class PlugInInputs : PlugInItem<PlugInInput>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected PlugInInputs()
        { }
    }
}
