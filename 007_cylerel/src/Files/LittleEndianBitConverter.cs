/*
 * Produces little-endian byte arrays for the writer's integer and float values.
 */
using System;

namespace cylerel.Files
{
    /// <summary>
    /// Converts values to their little-endian bytes, whatever the machine's byte order.
    /// </summary>
    public class LittleEndianBitConverter
    {
        public byte[] GetBytes(ushort value)
        {
            // Shifts take the low byte first whatever the machine order: 0x1234 gives 0x34, 0x12.
            return new byte[] { (byte)value, (byte)(value >> 8) };
        }

        public byte[] GetBytes(uint value)
        {
            return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
        }

        public byte[] GetBytes(int value)
        {
            // The cast keeps the two's-complement bits, so -1 gives four 0xFF bytes.
            return GetBytes((uint)value);
        }

        public byte[] GetBytes(float value)
        {
            // BitConverter follows the machine's byte order, hence the reversal on big-endian
            // machines.
            byte[] bytes = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }
    }
}
