using System;
using System.Reflection;
using System.Collections.Generic;
namespace cylerel.Components.PlugInManager.Objects
{
    //*******************************************************************************
    /// <summary>
    /// The PlugInItem object holds a logic class that has flagged attributes of a templated attribute type.
    /// </summary>
    /// <remarks>
    /// The PlugInItem object is an abstract concept where you create an attribute that you wish to flag
    /// on your class in order to distinguish the properties of the class, and access their settings, values,
    /// and other related manipulations in a generic manner. The GuiUtility class uses this class to create
    /// arbitrary GUI elements for editing and re-assigning properties in a plug-in class interface. The generic
    /// base class for plug-ins (PlugIn) is derived from this class. To make your own plug-ins, look at the PlugIn
    /// class, or make use of it more directly by deriving from this class.
    /// </remarks>
    public class PlugInItem<T>
    {
        #region Properties
        //*******************************************************************************
        /// <summary>
        /// The count of templatedly-attributed properties
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public uint Count
        {
            get
            {
                uint nCount = 0;                //Iteration number
                // GetType returns the runtime type, so properties declared on the derived plug-in
                // class are found. The count is recomputed by reflection on every read.
                Type type = this.GetType();     //Type reflector
        
                //Iterate over properties first
                PropertyInfo[] infos = type.GetProperties();
                foreach(PropertyInfo info in infos)
                {
                    object [] attrs = info.GetCustomAttributes(false);
                    foreach(object attribute in attrs)
                    {
                        // The attribute type must match exactly, so attributes of a class derived
                        // from T are not counted. If T allows several instances per property, that
                        // property counts once for each.
                        if(attribute.GetType() == typeof(T))
                            nCount++;
                    }
                }            

                return nCount;
            }
        }
        #endregion

        #region Members
        //*******************************************************************************
        /// <summary>
        /// Get attribute instances of all the attributed properties
        /// </summary>
        /// <returns>A list of attribute instances</returns>
        public List<T> GetDescriptors()
        {
            // Position i in this list matches index i of the indexer, since both walk
            // GetProperties and the attributes in the same way.
            List<T> pDescriptors = new List<T>();   //List of descriptors to return
            Type type = this.GetType();             //Type reflector
        
            //Iterate over properties first
            PropertyInfo[] infos = type.GetProperties();
            foreach(PropertyInfo info in infos)
            {
                //Check to see if this property has the desired attribute
                object [] attrs = info.GetCustomAttributes(false);
                foreach(object attribute in attrs)
                {
                    // Only public properties are seen, because GetProperties() returns public
                    // instance and static ones. Attributes inherited from an overridden base
                    // property are not seen, because of GetCustomAttributes(false).
                    if(attribute.GetType() == typeof(T))
                    {
                        T pDsc = (T) attribute;
                        pDescriptors.Add(pDsc);
                    }
                }
            }            

            //Return the list 
            return pDescriptors;
        }
        #endregion

        #region Internal
        //*******************************************************************************
        /// <summary>
        /// Get a PropertyInfo object from the specified index
        /// </summary>
        /// <param name="index">Index of property to select</param>
        /// <returns>Property info object at specified index</returns>
        /// <remarks>
        /// If the specified index is out of bounds, a null response will be returned
        /// </remarks>
        private PropertyInfo GetProperty(ushort index)
        {
            //Create a type and a number
            uint nCurrent = 0;
            Type type = this.GetType();

            PropertyInfo[] infos = type.GetProperties();
            foreach(PropertyInfo info in infos)
            {
                //Check to see if this property has the desired attribute
                object [] attrs = info.GetCustomAttributes(false);
                foreach(object attribute in attrs)
                {
                    if(attribute.GetType() == typeof(T))
                    {
                        // An out-of-range index returns null. The ushort parameter caps
                        // addressable entries at 65536.
                        if(nCurrent == index)
                            return info;
                        nCurrent++;
                    }
                }
            }

            //None
            return null;
        }

        //*******************************************************************************
        /// <summary>
        /// Get a PropertyInfo object from the named property
        /// </summary>
        /// <param name="name">Name of the property to retrieve</param>
        /// <returns>Property info object with the specified name</returns>
        public PropertyInfo GetProperty(string name)
        {
            //Create a type and number
            Type type = this.GetType();

            PropertyInfo[] infos = type.GetProperties();
            foreach(PropertyInfo info in infos)
            {
                //Check to see if this property has the desired attribute
                object [] attrs = info.GetCustomAttributes(false);
                foreach(object attribute in attrs)
                {
                    // Names are compared with string ==, which is case-sensitive. A property
                    // without a T attribute is not returned even when its name matches.
                    if(attribute.GetType() == typeof(T) && info.Name == name)
                        return info;
                }
            }

            //None
            return null;
        }

        //*******************************************************************************
        /// <summary>
        /// Indexer for attributed properties
        /// </summary>
        /// <param name="index">Index of property to get/set</param>
        /// <remarks>
        /// Get and set the properties of the plug-in class in a generic manner.
        /// </remarks>
        public object this[ushort index]
        {
            // An out-of-range index makes GetProperty return null, so the get or set throws
            // NullReferenceException. A set value must be assignable to the property's type, or
            // SetValue throws.
            get {return GetProperty(index).GetValue(this, null);}
            set { GetProperty(index).SetValue(this, value, null);}
        }
        #endregion
    }
}
