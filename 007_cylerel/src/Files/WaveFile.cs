/*
 * Reads RIFF/WAVE files into a single float per frame and writes such float data back as mono
 * integer PCM WAVE. ReadHeader walks the RIFF chunks and records the format, where the data chunk
 * lies, the sampler root key and loop count, and where an "afex" chunk sits. ReadData then reopens
 * the file, seeks to that recorded position and decodes 8, 16, 24 or 32-bit integer samples,
 * averaging the channels of each frame into one value near the range -1 to 1. ReadHeader must
 * succeed first, because it sets the flag ReadData checks, and ReadAll runs the two in that order.
 * The static AddRegions appends cue and LIST/adtl chunks to an existing file and then patches its
 * RIFF size.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace cylerel.Files
{
	public sealed class WaveFile : ISoundFile, ICloneable
	{

		/// <summary>
		/// Set by ReadData to show whether the last call decoded the whole data chunk or a block of
		/// frames, which tells callers how to read SamplesInBlock and FramesInBlock.
		/// </summary>
		public enum LastRead
		{
			NoRead = 0,
			ReadAll = 1,
			ReadBlock = 2,
		};



		// Header variables

		private uint	m_sampleRate = 0;
		private UInt16	m_bitDepth = 0;
		private UInt16	m_channels = 0;
		/// <summary>
		/// Payload size of the data chunk as declared in its header, without the pad byte.
		/// </summary>
		private uint	m_bytes = 0;
		/// <summary>
		/// Absolute file position of the first byte of data chunk payload; ReadData seeks here
		/// before applying its frame offset.
		/// </summary>
		private uint	m_offset = 0;
		/// <summary>
		/// After ReadHeader this counts interleaved samples across all channels; ReadData sets it
		/// to the frame count once the data is mixed down.
		/// </summary>
		private uint	m_numSamples = 0;
		private uint	m_numFrames = 0;
		private string	m_fileName = "";
		private uint	m_numLoops		= 0;
		/// <summary>
		/// Kept at 60 unless ReadHeader finds a smpl chunk.
		/// </summary>
		private byte	m_rootKey		= 60;
		
		// Read variable

		private LastRead m_lastRead = LastRead.NoRead;
		/// <summary>
		/// Counts for the latest ReadData call; they shrink when fewer bytes than requested remain
		/// in the data chunk.
		/// </summary>
		private uint m_numSamplesInBlock = 0;
		private uint m_numFramesInBlock = 0;
		
		// Data variables

		private bool		m_bHeaderRead;
		private float[]		m_data = null;

		/// <summary>
		/// The metadata offset points at the chunk's four-character ID, and the size includes the
		/// 8-byte chunk header and any pad byte.
		/// </summary>
		private bool	m_bHasMetadata = false;
        private uint    m_metadataOffset = 0;
        private uint    m_metadataSize = 0;







		public WaveFile(string fileName)
		{
			m_fileName = fileName;
			m_bHeaderRead = false;
		}

		/// <summary>
		/// Builds an in-memory mono file from a Signal for writing with Write; m_bHeaderRead is set
		/// so GetFormatDescription reports it without reading any file.
		/// </summary>
		public WaveFile(Signal signal)
		{
			m_bHasMetadata = false;
			m_bHeaderRead = true;

			m_data = signal.Data;

			m_bitDepth = 16;
			m_bytes = (uint)m_data.Length * 4;
			m_fileName = "";
			m_numFrames = (uint)m_data.Length;
			m_numSamples = (uint)m_data.Length;
			m_sampleRate = (uint)signal.SampleRate;
			m_rootKey = 60;
			m_channels = 1;
		}

		~WaveFile()
		{
		}





		// Public Properties

		public float[] Data
		{
			get { return m_data; }
		}

		public uint Samples
		{
			get { return m_numSamples; }
		}

		public uint Frames
		{
			get { return m_numFrames; }
		}

		public uint Bytes
		{
			get { return m_bytes; }
		}

		public UInt16 Channels
		{
			get { return m_channels; }
		}

		public uint SampleRate
		{
			get { return m_sampleRate; }
		}

		public UInt16 BitDepth
		{
			get { return m_bitDepth; }
		}

		public byte RootKey
		{
			get { return m_rootKey; }
		}

		public uint NumLoops
		{
			get { return m_numLoops; }
		}


		public LastRead LastReadType
		{
			get { return m_lastRead; }
		}

		public uint SamplesInBlock
		{
			get {return m_numSamplesInBlock;}
		}

		public uint FramesInBlock
		{
			get {return m_numFramesInBlock;}
		}

		public bool HasMetadata
		{
			get { return m_bHasMetadata; }
		}

		public uint MetadadataOffset
		{
			get { return m_metadataOffset; }
		}

		public uint MetadataSize
		{
			get { return m_metadataSize; }
		}






		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the same m_data array.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		public string GetFileName()
		{
			return m_fileName;
		}


		/// <summary>
		/// Returns an empty string until a header is read; with 88200 frames at 44100 Hz stereo
		/// 16-bit it gives "name.wav: 16-bit, stereo, 44100 Hz, 2.000 seconds".
		/// </summary>
		public string GetFormatDescription()
		{
			string sString = "";

			if (!m_bHeaderRead)
				return sString;

			sString = Path.GetFileName(m_fileName);
			sString += ": " + m_bitDepth.ToString() + "-bit,";
            
			if (m_channels == 1)
				sString += " mono,";
			else if (m_channels == 2)
				sString += " stereo,";
			else
				sString += " " + m_channels.ToString() + " channels,";

			sString += " " + m_sampleRate.ToString() + " Hz,";
			float length = (float)m_numFrames / (float)m_sampleRate;
			sString += " " + length.ToString("N3") + " seconds";

			return sString;
		}


		public Result ReadAll()
		{
			Result result = ReadHeader();
			
			if (result == Result.Success)
				result = ReadData();
			
			return result;
		}
		
		public Result ReadHeader()
		{

			// Cleared first, so a failed re-read leaves the object unread and ReadData refuses to
			// run.
			m_bHeaderRead = false;
			if (!File.Exists(m_fileName))
				return Result.FileDoesNotExist;

			FileStream fs = null;

			try
			{
				fs = new FileStream(m_fileName, FileMode.Open, FileAccess.Read);
			}
			catch
			{
				return Result.CanNotOpenFile;
			}

			BinaryReader br = null;
			try
			{
				br = new BinaryReader(fs);
			}
			catch
			{
				return Result.CanNotOpenFile;
			}

            // Read WAVE header
            string sString = new string(br.ReadChars(4)); // RIFF
            if (sString != "RIFF")
            {
                br.Close();
                fs.Close();
                return Result.WrongFileType;
            }

			// The RIFF size counts from the "WAVE" ID onward, which is why bytesRead starts at 4
			// for that ID.
			uint wholeChunkSize = br.ReadUInt32();
			sString = new string(br.ReadChars(4)); // WAVE
			if (sString != "WAVE")
			{
				br.Close();
				fs.Close();
				return Result.WrongFileType;
			}

			uint bytesRead = 4;
			uint chunkSize = 0;
			bool bFound = false;

			// An odd RIFF size is rounded down to even; the loop below runs while bytesRead is
			// below it, and each pass adds one chunk header plus its padded payload.
			if ((wholeChunkSize & 0x01) != 0)
				wholeChunkSize--;

			while (bytesRead < wholeChunkSize)
			{
			
				// Each pass reads one 8-byte chunk header and leaves the stream at the start of
				// the next chunk.
				sString = new string(br.ReadChars(4));

				chunkSize = br.ReadUInt32(); // BLOCKSIZE

				bFound = false;

				if (sString == "fmt ")
				{
					// The 16-byte fmt body holds the format tag (skipped), the channel count, the
					// sample rate, the byte rate and block align (both skipped) and then bits per
					// sample; any bytes beyond 16 are skipped.
					br.BaseStream.Seek(2, SeekOrigin.Current);
					m_channels = br.ReadUInt16();
					m_sampleRate = br.ReadUInt32();
					br.BaseStream.Seek(4, SeekOrigin.Current);
					br.BaseStream.Seek(2, SeekOrigin.Current);
					m_bitDepth = br.ReadUInt16();
                    
					if (chunkSize > 16)
						br.BaseStream.Seek(chunkSize - 16, SeekOrigin.Current);
					bFound = true;

					// Only these depths can be decoded; ReadData handles 32-bit as integer
					// samples.
					if (m_bitDepth != 16 && m_bitDepth != 8 && m_bitDepth != 24 && m_bitDepth != 32)
					{
						br.Close();
						fs.Close();
						return Result.UnsupportedFormat;
					}

					if (m_channels == 0)
					{
						br.Close();
						fs.Close();
						return Result.UnsupportedFormat;
					}
					
				}
				else if (sString == "data")
				{
					// m_bytes keeps the unpadded size, and only the seek uses the padded size, so
					// the next header is found at an even position.
					m_bytes = chunkSize;
					m_offset = (uint)br.BaseStream.Seek(0, SeekOrigin.Current);
					
					// Align by 2
					if ((chunkSize & 0x01) != 0)
						chunkSize++;

					br.BaseStream.Seek(chunkSize, SeekOrigin.Current);

					bFound = true;

				}
				else if (sString == "smpl")
				{
					if ((chunkSize & 0x01) != 0)
						chunkSize++;

					// Skips manufacturer, product and sample period (12 bytes), reads the MIDI
					// unity note into m_rootKey (kept to its low byte), skips pitch fraction,
					// SMPTE format and offset (12 bytes) and reads the loop count; those 32 bytes
					// are subtracted from the padded chunk size to skip the rest.
					br.BaseStream.Seek(12, SeekOrigin.Current);
					m_rootKey = (byte)br.ReadUInt32();
					br.BaseStream.Seek(12, SeekOrigin.Current);
					m_numLoops = br.ReadUInt32();

					br.BaseStream.Seek((long)chunkSize - 32, SeekOrigin.Current);
					bFound = true;
				}
				else if (sString == "afex")
				{

					if ((chunkSize & 0x01) != 0)
						chunkSize++;
					
					m_bHasMetadata = true;
					// Position is just past the 8-byte header, so subtracting 8 gives the offset
					// of the chunk ID.
					m_metadataOffset = (uint)br.BaseStream.Position - 8;
                    m_metadataSize = chunkSize + 8;
					
					br.BaseStream.Seek(chunkSize, SeekOrigin.Current);
					
					bFound = true;

				}

				// Unknown chunks are stepped over, including their pad byte.
				if (!bFound)
				{
					if ((chunkSize & 0x01) != 0)
						chunkSize++;
					br.BaseStream.Seek(chunkSize, SeekOrigin.Current);
				}

				// Adds the chunk header and padded payload, for example 24 for a 16-byte fmt
				// chunk.
				bytesRead += (chunkSize + 8);
			}

			// Checked again after the loop because, on a fresh object, a file with no fmt chunk
			// leaves the channel count at 0.
			if (m_channels == 0 || (m_bitDepth != 16 && m_bitDepth != 8 && m_bitDepth != 24 && m_bitDepth != 32))
			{
				br.Close();
				fs.Close();
				return Result.UnsupportedFormat;
			}

			// Example: an 8000-byte data chunk at 16 bits gives 4000 samples, and with 2 channels,
			// 2000 frames.
			m_numSamples = (uint)(m_bytes / (m_bitDepth / 8));
			m_numFrames = m_numSamples / m_channels;

			br.Close();
			fs.Close();
			
			m_bHeaderRead = true;
			return Result.Success;
		}


		public Result ReadData()
		{
			return ReadData(0, -1);
		}

		/// <summary>
		/// Offset and size count frames; offset 0 with size -1 reads the whole chunk. With stereo
		/// 16-bit, offset 100 and size 50 seeks 400 bytes past m_offset and asks for 200 bytes.
		/// </summary>
		public Result ReadData(uint offset, int size)
		{
			if (!m_bHeaderRead)
				return Result.HeaderNotRead;

			if (!File.Exists(m_fileName))
				return Result.FileDoesNotExist;

			FileStream fs = null;

			try
			{
				fs = new FileStream(m_fileName, FileMode.Open, FileAccess.Read);
			}
			catch
			{
				return Result.CanNotOpenFile;
			}

			BinaryReader br = null;
			try
			{
				br = new BinaryReader(fs);
			}
			catch
			{
				return Result.CanNotOpenFile;
			}

			
			
			uint bytes;
			if (offset == 0 && size == -1)
			{
				bytes = m_bytes;
				m_lastRead = LastRead.ReadAll;
				m_numFramesInBlock = m_numFrames;
				m_numSamplesInBlock = m_numSamples;
			}
			else
			{
				bytes = (uint)(size*m_channels*m_bitDepth/8);
				m_lastRead = LastRead.ReadBlock;
				m_numFramesInBlock = (uint)size;
				m_numSamplesInBlock = (uint)size*m_channels;
			}

			br.BaseStream.Seek(m_offset, SeekOrigin.Begin);
			br.BaseStream.Seek(offset*m_channels*m_bitDepth/8, SeekOrigin.Current);
			// Bytes left in the data chunk from the current position; the read is clamped to it,
			// and an offset past the end gives a zero-byte read.
			long available = (long)m_offset + m_bytes - br.BaseStream.Position;
			uint expectedBytes = bytes;
			if (available < bytes)
				bytes = (uint)Math.Max(0L, available);
			byte[] buffer;
			try
			{
				buffer = br.ReadBytes((int)bytes);
				// On a short read the block counts come from the bytes actually returned, for
				// example 150 bytes of stereo 16-bit give 37 frames and 75 samples.
				if (buffer.Length != expectedBytes)
				{
					m_numFramesInBlock = (uint)(buffer.Length/m_channels/(m_bitDepth/8));
					m_numSamplesInBlock = (uint)(buffer.Length/(m_bitDepth/8));
				}
					
			}
			catch
			{
				br.Close();
				fs.Close();
				return Result.CanNotReadData;
			}

			br.Close();
			fs.Close();

			// Holds one float per frame because the channels are averaged, since samples divided
			// by channels equals the frame count.
			m_data = new float[m_numSamplesInBlock/m_channels];

			if (m_bitDepth == 8)
			{
				for (int i = 0; i < m_numFramesInBlock; i++)
				{
					float aChannel = (float)0.0;

					for (int c = 0; c < m_channels; c++)
					{
						// 8-bit WAVE data is unsigned, so subtracting 128 and shifting by 8 moves
						// it into the signed 16-bit range and lets it share the 32768 divisor;
						// byte 255 becomes 32512, about 0.992.
						short smp = (short)((buffer[i*m_channels+c]-128) << 8);
						aChannel += (float)smp;
					}
					m_data[i] = aChannel/(32768f*m_channels);
				}
			}
			

			if (m_bitDepth == 16)
			{
				for (int i = 0; i < m_numFramesInBlock; i++)
				{
					float aChannel = (float)0.0;

					for (int c = 0; c < m_channels; c++)
					{

						// Little-endian: the low byte is ORed with the high byte shifted up, and
						// the Int16 cast carries the sign, so bytes 0x00, 0x80 give -32768, which
						// is -1.0.
						int position = 2*(i*m_channels+c);
						short smp = (short)(buffer[position]);
						smp |= (Int16)(buffer[position+1]<<8);
						aChannel += (float)smp;
					}
					m_data[i] = aChannel/(32768f*m_channels);
				}
			}

			if (m_bitDepth == 24)
			{
				for (int i = 0; i < m_numFramesInBlock; i++)
				{
					float aChannel = (float)0.0;

					for (int c = 0; c < m_channels; c++)
					{

						int position = 3*(i*m_channels+c);
						// The three bytes fill the top of a 32-bit word, so the int cast keeps the
						// sign and dividing by 2^31 scales to about -1 to 1; bytes FF FF 7F give
						// just under 1.0.
						UInt32 smp = (UInt32)(buffer[position]) << 8;
						smp += (UInt32)(buffer[position+1]) << 16;
						smp += (UInt32)(buffer[position+2]) << 24;
						aChannel += (int)smp/2147483648f;
					}
					// Dividing the per-channel sum by the channel count averages the channels of
					// the frame.
					m_data[i] = aChannel/m_channels;
				}
			}

			if (m_bitDepth == 32)
			{
				for (int i = 0; i < m_numFramesInBlock; i++)
				{
					float aChannel = (float)0.0;

					for (int c = 0; c < m_channels; c++)
					{
						int position = 4*(i*m_channels+c);
						UInt32 smp = buffer[position];
						smp += (UInt32)(buffer[position+1])<<8;
						smp += (UInt32)(buffer[position+2])<<16;
						smp += (UInt32)(buffer[position+3])<<24;
						aChannel += (int)smp/2147483648f;
					}
					m_data[i] = aChannel/m_channels;
				}
			}

			// The decoded data is mono, so the sample counts now equal the frame counts.
			m_numSamples = m_numFrames;
			m_numSamplesInBlock = m_numFramesInBlock;

			return Result.Success;
		}


		/// <summary>
		/// Writes m_data as one channel of PCM at the given depth behind a 44-byte header, and
		/// leaves m_bitDepth at that depth. With mono data, block align is the bytes per sample;
		/// 1000 samples at 16 bits give a 2000-byte data chunk and a RIFF size of 2036.
		/// </summary>
		public Result Write(string fileName, UInt16 bitDepth)
		{
            if (bitDepth != 8 && bitDepth != 16 && bitDepth != 24 && bitDepth != 32)
                return Result.UnsupportedFormat;

            if (m_data == null)
                return Result.NoData;

			FileStream fs = null;
			try
			{
				fs = new FileStream(fileName, FileMode.Create);
			}
			catch
			{
				return Result.CanNotCreateFile;
			}

			BinaryWriter w = null;
			try
			{
				w = new BinaryWriter(fs);
			}
			catch
			{
				fs.Close();
				return Result.CanNotCreateFile;
			}

			char [] riffChars = {'R','I','F','F'};
			char [] waveChars = {'W','A','V','E'};
			char [] fmtChars = {'f','m','t',' '};
			char [] dataChars = {'d','a','t','a'};



			m_bitDepth = bitDepth;

			uint blockAlign = (uint)(m_bitDepth/8);

			// RIFF Header
			w.Write(riffChars);
			w.Write((uint)m_data.Length*blockAlign+36);
			w.Write(waveChars);

			// FORMAT Chunk
			w.Write(fmtChars);
			w.Write((UInt32)16); // size
			w.Write((UInt16)1);	// pcm format
			w.Write((UInt16)1);// channels
			w.Write(m_sampleRate); // sample rate
			w.Write(m_sampleRate*blockAlign); // byte rate = samplerate * blockalign
			w.Write((UInt16)blockAlign); // block align
			w.Write(m_bitDepth);

			// DATA Header
			w.Write(dataChars);
			w.Write((uint)m_data.Length*blockAlign);

			// DATA

			for (int i = 0; i < m_data.Length; i++)
			{
				switch (m_bitDepth)
				{
					case 8:
						// Maps -1..1 onto unsigned 0..255 with rounding: -1 gives 0, 0 gives 128
						// and 1 gives 255.
						w.Write( (byte) (0.5f + 127.5f*( m_data[i] + 1)) );
						break;
					
					case 16:
						// 1.0 becomes 32767 and -1.0 becomes -32768, since the cast truncates
						// toward zero.
						w.Write( (Int16) ( -0.5f +  32767.5f*m_data[i] ) );
						break;

					case 24:
						int aChannel;
						aChannel = (int)( -0.5f + (32767.5f*256.0f)*m_data[i] );
						// Writes the low three bytes of the two's-complement value in
						// little-endian order, so negative values keep their sign bit in the third
						// byte.
						w.Write((byte)( aChannel & 0x000000ff) );
						w.Write((byte)( (aChannel & 0x0000ff00) >> 8) );
						w.Write((byte)( (aChannel & 0x00ff0000) >> 16) );
						break;

					case 32:
						// Computed in double because float cannot hold 32-bit integer precision.
						w.Write((Int32)(-0.5 + 2147483647.5*m_data[i]));
						break;
				}
			}

			w.Close();
			fs.Close();

			return Result.Success;
		}



		/// <summary>
		/// Returns a new array copied element by element from m_data, which after ReadData holds
		/// one averaged value per frame.
		/// </summary>
		public float[] GetChannelData(int channel)
		{
			int numSamples = m_data.Length;
			float[] monoData = new float[numSamples];

			for (int i = 0; i < numSamples; i++)
			{
				monoData[i] = m_data[i];
			}

			return monoData;

		}


		// Adds QTPro compatible region (a.k.a. marker) information at the end of this wave file.
		public static bool AddRegions(string fileName, List<Segment<Object>> regions)
		{
			// ReadHeader is used only to make sure the file is a WAVE file before anything is
			// appended.
			WaveFile waveFile = new WaveFile(fileName);
			if (waveFile.ReadHeader() != Result.Success)
				return false;

			FileStream fs = new FileStream(fileName, FileMode.Open);
			LittleEndianBitConverter bc = new LittleEndianBitConverter();
			EndianBinaryWriter bw = new EndianBinaryWriter(bc, fs);

			bw.Seek(0, SeekOrigin.End);

			char[] cueChars = {'c','u','e',' '};
			bw.Write(cueChars);
			// The cue chunk holds a 4-byte count and 24 bytes per point, so 3 regions give 76.
			// Each point holds the ID, the position, "data", a chunk start of 0, a block start of
			// 0 and the region start as sample offset.
			bw.Write((UInt32)(4+regions.Count*24));
			bw.Write((UInt32)regions.Count);

			uint i = 0;
			char[] dataChars = { 'd', 'a', 't', 'a' };
			foreach (Segment<Object> region in regions)
			{
				bw.Write(i);
				bw.Write(i);
				bw.Write(dataChars);
				bw.Write((UInt32)0);
				bw.Write((UInt32)0);
				UInt32 offset = region.StartOffset;
				bw.Write(offset);
				i++;
			}

			char[] listChars = { 'L', 'I', 'S', 'T' };
			char[] adtlChars = { 'a', 'd', 't', 'l' };
			
			bw.Write(listChars);
			// Remembers where the LIST size placeholder sits, so it can be patched once every
			// sub-chunk is written.
			uint listSizePos = (uint)bw.BaseStream.Position;
			bw.Write((UInt32)0);

			bw.Write(adtlChars);

			char[] ltxtChars = { 'l', 't', 'x', 't' };
			char[] rgnChars = { 'r', 'g', 'n', ' ' };
			i = 0;
			foreach (Segment<Object> region in regions)
			{
				bw.Write(ltxtChars);
				// ltxt body: cue ID, sample length, purpose "rgn ", then country, language,
				// dialect and code page at 2 bytes each, which makes 20 bytes.
				bw.Write((UInt32)20);
				bw.Write(i++);
				bw.Write(region.EndOffset-region.StartOffset);
				bw.Write(rgnChars);
				bw.Write((UInt16)0);
				bw.Write((UInt16)0);
				bw.Write((UInt16)0);
				bw.Write((UInt16)0);
			}
			char[] lablChars = {'l', 'a', 'b', 'l'};
			// IDs restart at 0 in each loop, so the ltxt and labl entries match the cue points by
			// list order.
			i = 0;
			foreach(Segment<Object> region in regions)
			{
				bw.Write(lablChars);
				// Size counts the 4-byte cue ID, the label and one terminator byte; "Verse1" gives
				// 11, and its odd 7 text bytes get a pad byte that the size leaves out.
				bw.Write(region.Label.Length+1+4);
				bw.Write(i++);
				bw.WriteZString(region.Label);
				if (((region.Label.Length+1)%2) != 0)
					bw.Write((byte)0);
			}
			// Counts every byte written after the LIST size field.
			uint length = (uint)bw.BaseStream.Position - listSizePos - 4;
			
			bw.Seek((int)listSizePos, SeekOrigin.Begin);
			bw.Write(length);

			// Rewrites the RIFF size at byte 4 as the file length minus 8, so ReadHeader's chunk
			// walk reaches the appended chunks.
			bw.Seek(4, SeekOrigin.Begin);
			bw.Write((uint)(bw.BaseStream.Length-8));

			bw.Close();
			fs.Close();

			return true;
		}

		private void DumpHeader()
		{
		}
	}
}
