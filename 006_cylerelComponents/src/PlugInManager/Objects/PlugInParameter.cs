using System;

namespace cylerel.Components.PlugInManager.Objects
{
    /// <summary>
    /// Parameter for the plugin (configurable from the host)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PlugInParameter : Attribute
    {
        /// <summary>
        /// The name of the parameter field
        /// </summary>
        public readonly string m_name;

        /// <summary>
        /// The description of the parameter field
        /// </summary>
        public readonly string m_description;
        
        /// <summary>
        /// The unit (hz, db, etc) of the parameter field
        /// </summary>
        public readonly string m_unit;

        /// <summary>
        /// What type of parameter field this is
        /// </summary>
        public readonly ParameterType m_type;

        /// <summary>
        /// The default value of the parameter field

        /// </summary>
        public readonly float m_defValue;

        /// <summary>
        /// The minimum value of the paramter field (only really relevant in numeric types)
        /// </summary>
        public readonly float m_minValue;

        /// <summary>
        /// The maximum value of the paramter field (only really relevant in numeric types)
        /// </summary>
        public readonly float m_maxValue;

        /// <summary>
        /// The names of each setting for Value/Choice parameters
        /// </summary>
        public readonly string[] m_valueNames;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of the parameter field</param>
        /// <param name="description">The description of the parameter field</param>
        /// <param name="unit">The unit (hz, db, etc) of the parameter field</param>
        /// <param name="type">What type of parameter field this is</param>
        /// <param name="def">The default value of the parameter field</param>
        /// <param name="min">The minimum value of the paramter field (only really relevant in numeric types)</param>
        /// <param name="max">The maximum value of the paramter field (only really relevant in numeric types)</param>
        /// <param name="valueNames">The names of each setting for Value/Choice parameters</param>
        public PlugInParameter(
            string name, string description, string unit, ParameterType type,
            float def, float min, float max, string[] valueNames)
        {
            // As attribute arguments, every value here must be a compile-time constant or an array
            // of constants, so defaults and limits are fixed where the attribute is applied.
            m_name = name;
            m_description = description;
            m_unit = unit;
            m_type = type;
            // The default is not checked against min and max, and min is not checked against max.
            m_defValue = def;
            m_minValue = min;
            m_maxValue = max;
            // The array reference itself is stored, and readonly only fixes the field, so its
            // elements can still be changed through it; null is stored as given.
            m_valueNames = valueNames;
        }
    }

    /// <summary>
    /// Base class of store of parameters
    /// </summary>
    public abstract class PlugInParameters : PlugInItem<PlugInParameter>
    {
        /// <summary>
        /// Protected constructor to ensure the this class cannot be instantiated
        /// </summary>
        protected PlugInParameters() { }
    }
}
