namespace cylerel.Files
{
    using System.IO;
    using cylerel.DSP;

    /// <summary>
    /// Provides an interface to read and write to raw sound files. A raw t sound file is simply composed by
    /// a set of numbers written to file. No header is written to the file. Because of this, the type of the
    /// file, the number of channels, and the bit depth cannot be written. Therefore, these characteristics
    /// must be known by the user at all times in order to open one of these files.
    /// </summary>
    public class RawFile : ISoundFile
    {
        /// <summary>
        /// Holds the array reference it was given, not a copy, so later changes to the caller's
        /// array show up in Write.
        /// </summary>
        private float[] m_data;
        /// <summary>
        /// Gets a float array containing the signal in this file.
        /// </summary>
        public float[] Data
        {
            get { return m_data; }
        }
        private string m_fileName = "";
        /// <summary>
        /// Constructs an empty raw file from the file name.
        /// </summary>
        public RawFile(string fileName)
        {
            m_fileName = fileName;
            // Stays null until ReadData succeeds, because a raw file has nothing to read before
            // its samples.
            m_data = null;
        }
        /// <summary>
        /// Constructs a new raw file and fills it with the given Signal object.
        /// </summary>
        public RawFile(Signal signal)
        {            
            m_data = signal.Data;
            m_fileName = "";
        }
        /// <summary>
        /// Constructs a new raw file and fills it with the given float data.
        /// </summary>
        /// <param name="data">The sample values of the file.</param>
        public RawFile(float[] data)
        {
            m_data = data;
            m_fileName = "";
        }
                
        #region ISoundFile Members

        public string GetFileName()
        {
            return m_fileName;
        }

        public string GetFormatDescription()
        {
            return "unknown";
        }

        public Result ReadAll()
        {
            return ReadData();
        }

        /// <summary>
        /// This method has no effect in this implemenation. It is just provided to match the interface. Three
        /// aspects cannot be read from a raw sound file header: the bit-depth, the number of channels, and 
        /// the file type. These aspects can only be assumed by the user in this implementation.
        /// </summary>
        public Result ReadHeader()
        {                       
            // Returns Success without opening the file, so callers can run ReadHeader and then
            // ReadData as with other formats.
            return Result.Success;
        }
               
        /// <summary>
        /// Reads the sound data on the sound file.
        /// </summary>
        public Result ReadData()
        {
            FileStream Fs = null;
            try
            {
                Fs = new FileStream(m_fileName, FileMode.Open);
            }
            catch
            {
                return Result.CanNotOpenFile;
            }

            BinaryReader r = null;
            try
            {
                r = new BinaryReader(Fs);
            }
            catch
            {
                Fs.Close();
                return Result.CanNotOpenFile;
            }

            long dataChunkSize = Fs.Length;            
            // The sample count is the file length divided by 4, and any 1 to 3 trailing bytes are
            // ignored. For example, a 10-byte file gives 2 samples.
            float[] pDataSamples = new float[dataChunkSize / sizeof(float)];

            for (int i = 0; i < (dataChunkSize / sizeof(float)); i++)
            {
                // BinaryReader always reads IEEE 754 singles in little-endian order, which matches
                // what Write produces.
                pDataSamples[i] = r.ReadSingle();
            }
            
            // Closing the reader also closes Fs, so the second Close has no further effect.
            r.Close();
            Fs.Close();

            // The field is replaced only after the whole read, so a failed open leaves the earlier
            // data in place.
            m_data = pDataSamples;

            return Result.Success;
        }

        /// <summary>
        /// Writes the data stored in this raw file object as a raw sound file to the disk.
        /// </summary>
        public Result Write(string fileName, ushort bitDepth)
        {
            // Only 32-bit float samples are written. Any other depth returns before the file is
            // created, so an existing file is not touched.
            if (bitDepth != 32)
                return Result.UnsupportedFormat;

            FileStream Fs = null;
            try
            {
                // FileMode.Create truncates an existing file of the same name.
                Fs = new FileStream(fileName, FileMode.Create);
            }
            catch
            {
                return Result.CanNotCreateFile;
            }

            BinaryWriter w = null;
            try
            {
                w = new BinaryWriter(Fs);
            }
            catch
            {
                Fs.Close();
                return Result.CanNotCreateFile;
            }
            
            for (int i = 0; i < m_data.Length; i++)
            {
                w.Write(m_data[i]);
            }

            w.Close();
            Fs.Close();

            return Result.Success;
        }

        /// <summary>
        /// Writes the given data as a raw sound file to the disk.
        /// </summary>
        /// <param name="fileName">The output file path and name.</param>
        /// <param name="data">The data to save as raw sound file</param>        
        public static Result Write(string fileName, ref float[] data)
        {
            FileStream Fs = null;
            try
            {
                Fs = new FileStream(fileName, FileMode.Create);
            }
            catch
            {
                return Result.CanNotCreateFile;
            }

            BinaryWriter w = null;
            try
            {
                w = new BinaryWriter(Fs);
            }
            catch
            {
                Fs.Close();
                return Result.CanNotCreateFile;
            }

            // Each sample takes 4 bytes, so the file is 4 * data.Length bytes long, with no depth
            // check and no header.
            for (int i = 0; i < data.Length; i++)
            {
                w.Write(data[i]);
            }

            w.Close();
            Fs.Close();
            return Result.Success;
        }

        /// <summary>
        /// Returns null when the file cannot be opened, not a Result code, so callers must check
        /// for null.
        /// </summary>
        public static float[] Read(string fileName)
        {
            FileStream Fs = null;
            try
            {
                Fs = new FileStream(fileName, FileMode.Open);
            }
            catch
            {
                return null;
            }

            BinaryReader r = null;
            try
            {
                r = new BinaryReader(Fs);
            }
            catch
            {
                Fs.Close();
                return null;
            }

            long dataChunkSize = Fs.Length;
            float[] pDataSamples = new float[dataChunkSize / sizeof(float)];
            
            for (int i = 0; i < (dataChunkSize / sizeof(float)); i++)
            {
                pDataSamples[i] = r.ReadSingle();
            }

            r.Close();
            Fs.Close();

            return pDataSamples;
        }

        #endregion
    }
}
