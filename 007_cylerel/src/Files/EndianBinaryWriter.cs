using System;
using System.IO;
using System.Text;

namespace cylerel.Files
{
    /// <summary>
    /// Writes values to a stream in the byte order of its bit converter.
    /// </summary>
    public class EndianBinaryWriter
    {
        private LittleEndianBitConverter m_converter;
        private Stream m_stream;

        public EndianBinaryWriter(LittleEndianBitConverter converter, Stream stream)
        {
            m_converter = converter;
            m_stream = stream;
        }

        public Stream BaseStream
        {
            get { return m_stream; }
        }

        public long Seek(int offset, SeekOrigin origin)
        {
            return m_stream.Seek(offset, origin);
        }

        /// <summary>
        /// Writes each character as one byte (chunk identifiers are ASCII).
        /// </summary>
        public void Write(char[] chars)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(chars);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        public void Write(byte value)
        {
            m_stream.WriteByte(value);
        }

        public void Write(ushort value)
        {
            WriteBytes(m_converter.GetBytes(value));
        }

        public void Write(uint value)
        {
            WriteBytes(m_converter.GetBytes(value));
        }

        public void Write(int value)
        {
            WriteBytes(m_converter.GetBytes(value));
        }

        public void Write(float value)
        {
            WriteBytes(m_converter.GetBytes(value));
        }

        /// <summary>
        /// Writes the UTF-8 byte count (uint) followed by the UTF-8 bytes.
        /// </summary>
        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            Write((uint)bytes.Length);
            WriteBytes(bytes);
        }

        /// <summary>
        /// Writes the characters as ASCII bytes followed by a zero byte.
        /// </summary>
        public void WriteZString(string value)
        {
            WriteBytes(Encoding.ASCII.GetBytes(value));
            m_stream.WriteByte(0);
        }

        /// <summary>
        /// Writes zero bytes until the position is a multiple of alignment.
        /// </summary>
        public void AlignToWord(int alignment)
        {
            while (m_stream.Position % alignment != 0)
                m_stream.WriteByte(0);
        }

        public void Close()
        {
            m_stream.Close();
        }

        private void WriteBytes(byte[] bytes)
        {
            m_stream.Write(bytes, 0, bytes.Length);
        }
    }
}
