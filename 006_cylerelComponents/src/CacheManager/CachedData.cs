using System;
using System.IO;

namespace cylerel.Components.CacheManager
{
    /// <summary>
    /// Abstract class representing a block of cached data
    /// </summary>
    public abstract class CachedData
    {
        /// <summary>
        /// Time stamp of the associated data
        /// </summary>
        protected DateTime m_timeStamp = DateTime.MinValue;
        /// <summary>
        /// The actual data
        /// </summary>
        protected object m_data;

        /// <summary>
        /// Pure virtual, Reads the cached data
        /// </summary>
        /// <param name="reader">Reader object</param>
        public abstract void ReadData(ref BinaryReader reader);

        /// <summary>
        /// Pure virtual, Writes the data to disk
        /// </summary>
        /// <param name="writer">Writer object</param>
        public abstract void WriteData(ref BinaryWriter writer);

        /// <summary>
        /// Gets the TimeStamp of the file
        /// </summary>
        /// <returns>Time file of the file</returns>
        public DateTime GetTimeStamp()
        {
            return m_timeStamp;
        }

        /// <summary>
        /// Gets the cached Data. Only returned if the time stamp is not newer than the cached one.
        /// </summary>
        /// <param name="timeStamp">Time stamp to compare</param>
        /// <returns>Data if the time stamp is not newer otherwise null</returns>
        public object GetData(DateTime timeStamp)
        {
            // Data is returned while the given timestamp is no later than the stored one. For
            // example, a source file changed after caching gets null.
            if (timeStamp > m_timeStamp)
                return null;

            return m_data;
        }

        /// <summary>
        /// Sets the cached data
        /// </summary>
        /// <param name="timeStamp">Time stamp of the data</param>
        /// <param name="data">Data to cache</param>
        public void SetData(DateTime timeStamp, object data)
        {
            // The timestamp is stored without change. Since the comparison uses DateTime ordering,
            // the caller decides which clock and time kind to use.
            m_timeStamp = timeStamp;
            m_data = data;
        }

        /// <summary>
        /// Reads the time stamp of the data
        /// </summary>
        /// <param name="reader">binary reader</param>
        public void ReadTimeStamp(ref BinaryReader reader)
        {
            // The value is read as raw ticks, so DateTimeKind is lost on the way back; it must
            // mirror WriteTimeStamp.
            m_timeStamp = new DateTime(reader.ReadInt64());
        }

        /// <summary>
        /// Writes the time stamp to file
        /// </summary>
        /// <param name="writer">Writer object</param>
        public void WriteTimeStamp(ref BinaryWriter writer)
        {
            // This writes 8 bytes of ticks. ReadTimeStamp has to read the value at this same
            // position in the stream.
            writer.Write(m_timeStamp.Ticks);
        }
    }
}
