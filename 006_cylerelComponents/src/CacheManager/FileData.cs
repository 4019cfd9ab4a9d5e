using System.Collections.Generic;
namespace cylerel.Components.CacheManager
{
    //***********************************************************************************
    /// <summary>
    /// Contains the maximum and minimum for all cached data for a particualr file, as well
    /// as the set of all analyses that can occur on a file. 
    /// </summary>
    /// <remarks>
    /// In cases where a matrix or other large data object is stored under this container
    /// class, it is important to clear that data before caching to alleviate memory constraints.
    /// Under most circumstances, these values will be flattened out on one scale, not two separate
    /// dimensions.
    /// </remarks>
    public class FileData
    {
        #region Members
        /// <summary>
        /// This is null when the parameterless constructor is used.
        /// </summary>
        private string m_fileName;
        /// <summary>
        /// Keys are data-type names compared case-sensitively by the default comparer. A null key
        /// throws ArgumentNullException in every method below.
        /// </summary>
        private Dictionary<string, CachedData> m_data = new Dictionary<string, CachedData>();
        #endregion

        #region Properties
        //***********************************************************************************
        /// <summary>
        /// The name of the file that this object was created on. Useful only for debugging reasons, but otherwise
        /// held for posterity.
        /// </summary>
        public string FileName {get{return m_fileName;} set{m_fileName = value;}}

        //***********************************************************************************
        /// <summary>
        /// The cached data set for this file
        /// </summary>
        public Dictionary<string, CachedData> Data {get{return m_data;} set{m_data = value;}}
        #endregion

        #region Methods
        //***********************************************************************************
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FileData(){}

        //***********************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">The name of the file to hold.</param>
        public FileData(string fileName)
        {
            m_fileName = fileName;
        }

        //***********************************************************************************
        /// <summary>
        /// Determine whether data has been previously cached for the specified data type.
        /// </summary>
        /// <param name="dataType">The data type to look for</param>
        /// <returns>True if data has already been cached for this type, false otherwise</returns>
        public bool IsDataPresent(string dataType)
        {
             return m_data.ContainsKey(dataType);
        }

        //***********************************************************************************
        /// <summary>
        /// Return a list of all the cached types for this object
        /// </summary>
        /// <returns>A list of analysis types for this file.</returns>
        public List<string> GetDataPresent()
        {
            // This returns a copy of the keys, so callers may add or remove entries while walking
            // it. The dictionary does not promise an order.
            return new List<string>(m_data.Keys);
        }

        //***********************************************************************************
        /// <summary>
        /// Return the cached data for the requested data type.
        /// </summary>
        /// <param name="dataType">The data type requested</param>
        /// <returns>CachedData object data that was requested</returns>
        public CachedData GetData(string dataType)
        {
            // Null means either no entry or a stored null value. IsDataPresent tells the two
            // apart.
            CachedData cachedData = null;
            m_data.TryGetValue(dataType, out cachedData);
            return cachedData;
        }

        //***********************************************************************************
        /// <summary>
        /// Remove the specified data type from the stored cached data.
        /// </summary>
        /// <param name="dataType">The data type to remove</param>
        /// <returns>True if the data element was removed, false otherwise.</returns>
        public bool RemoveData(string dataType)
        {
            // A missing key returns false and changes nothing.
            if (m_data.ContainsKey(dataType) == true)
            {
                m_data.Remove(dataType);
                return true;
            }

            return false;
        }

        //***********************************************************************************
        /// <summary>
        /// Add the provided cached data object with the specified key name. If a data object already
        /// exists with this name, we will be unable to insert this value.
        /// </summary>
        /// <param name="dataType">The key to insert the object with, typically the data analysis type.</param>
        /// <param name="cacheData">The cached data object to insert containing the cached properties</param>
        /// <returns>True if the data was inserted, false if the data already exsits.</returns>
        public bool AddData(string dataType, CachedData cacheData)
        {
            // An existing entry is never overwritten here. UpdateData replaces one.
            if (m_data.ContainsKey(dataType) == true)
                return false;

            m_data.Add(dataType, cacheData);
            return true;
        }

        //***********************************************************************************
        /// <summary>
        /// Update the data in the list with a new data structure
        /// </summary>
        /// <param name="dataType">The data type to change out</param>
        /// <param name="cacheData">The cached data to replace the data type with.</param>
        /// <returns>True if data was updated, false otherwise</returns>
        /// <remarks>
        /// This will update or insert new data.
        /// </remarks>
        public bool UpdateData(string dataType, CachedData cacheData)
        {
            //Remove it
            if (m_data.ContainsKey(dataType) == true)
                m_data.Remove(dataType);

            //Insert the new value
            m_data.Add(dataType, cacheData);
            // The result is always true, so callers cannot tell an insert from a replace.
            return true;
        }
        #endregion
    }
}
