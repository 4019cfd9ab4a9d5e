/*
 * Converts between float samples and packed sample bytes for uncompressed audio, and maps
 * UncompressedBitDepth values to a bit count with a float flag and back. ToBytes and FromBytes
 * each handle count samples. Each sample takes bits/8 bytes, starting at index zero of the byte
 * buffer, so callers size that buffer as count times the width. Integer encodings scale by
 * 2^(bits-1), so full-scale 1.0 does not survive a round trip exactly.
 */
using System;

namespace cylerel.Io
{
    /// <summary>
    /// Float samples (-1..1) to and from little-endian PCM or IEEE float bytes. 8-bit PCM is
    /// unsigned as in WAV unless signed8 (AIFF).
    /// </summary>
    internal static class SampleConverter
    {
        /// <summary>
        /// isFloat is set before the switch, so it holds on every path. Any depth not listed,
        /// including Bit16, gives 16 bits.
        /// </summary>
        public static int BitsOf(UncompressedBitDepth depth, out bool isFloat)
        {
            isFloat = depth == UncompressedBitDepth.Bit32f || depth == UncompressedBitDepth.Bit64f;
            switch (depth)
            {
                case UncompressedBitDepth.Bit8: return 8;
                case UncompressedBitDepth.Bit24: return 24;
                case UncompressedBitDepth.Bit32:
                case UncompressedBitDepth.Bit32f: return 32;
                case UncompressedBitDepth.Bit64f: return 64;
                default: return 16;
            }
        }

        public static UncompressedBitDepth DepthOf(int bits, bool isFloat)
        {
            // Float data has only two widths: 64 gives Bit64f and any other width gives Bit32f. An
            // unlisted integer width falls to Bit16.
            if (isFloat) return bits == 64 ? UncompressedBitDepth.Bit64f : UncompressedBitDepth.Bit32f;
            switch (bits)
            {
                case 8: return UncompressedBitDepth.Bit8;
                case 24: return UncompressedBitDepth.Bit24;
                case 32: return UncompressedBitDepth.Bit32;
                default: return UncompressedBitDepth.Bit16;
            }
        }

        /// <summary>Rounds and clips a float sample to a signed integer of the given bits.</summary>
        public static int ToInt(float sample, int bits)
        {
            // scale is 2^(bits-1), for example 32768 for 16 bits. Shifting a long keeps the 32-bit
            // case from overflowing an int shift.
            double scale = 1L << (bits - 1);
            double v = Math.Round(sample * scale);
            // The integer range is asymmetric. For 16 bits, 1.0 rounds to 32768 and is clipped to
            // 32767, while -1.0 stays -32768. Math.Round rounds halves to even.
            if (v > scale - 1) v = scale - 1;
            if (v < -scale) v = -scale;
            return (int)v;
        }

        public static void ToBytes(float[] src, int srcOffset, int count, byte[] dst, int bits, bool isFloat, bool signed8)
        {
            int bytes = bits / 8;
            for (int i = 0; i < count; i++)
            {
                float x = src[srcOffset + i];
                int pos = i * bytes;
                if (isFloat && bits == 32)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(x), 0, dst, pos, 4);
                }
                else if (isFloat)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes((double)x), 0, dst, pos, 8);
                }
                else if (bits == 8)
                {
                    int v = ToInt(x, 8);
                    // Unsigned 8-bit data puts silence at 128, so -1.0 becomes 0 and 0.0 becomes
                    // 128. signed8 keeps the two's-complement byte instead.
                    dst[pos] = signed8 ? (byte)(sbyte)v : (byte)(v + 128);
                }
                else
                {
                    int v = ToInt(x, bits);
                    // Writes the low bytes of v, least significant first. For 24 bits the top byte
                    // of the int is dropped.
                    for (int b = 0; b < bytes; b++) dst[pos + b] = (byte)(v >> (8 * b));
                }
            }
        }

        public static void FromBytes(byte[] src, int count, float[] dst, int dstOffset, int bits, bool isFloat, bool signed8)
        {
            int bytes = bits / 8;
            double scale = 1L << (bits - 1);
            for (int i = 0; i < count; i++)
            {
                int pos = i * bytes;
                float x;
                if (isFloat && bits == 32) x = BitConverter.ToSingle(src, pos);
                else if (isFloat) x = (float)BitConverter.ToDouble(src, pos);
                else if (bits == 8) x = (signed8 ? (sbyte)src[pos] : src[pos] - 128) / 128f;
                else
                {
                    int v = 0;
                    // Assembles the little-endian bytes into the low bits of v.
                    for (int b = 0; b < bytes; b++) v |= src[pos + b] << (8 * b);
                    // This moves the sample's top bit to bit 31 so that the arithmetic right shift
                    // below spreads it. For 24 bits, bytes FF FF FF give v = -1, so x =
                    // -1/8388608.
                    v <<= 32 - bits;                  // sign-extend
                    x = (float)((v >> (32 - bits)) / scale);
                }
                dst[dstOffset + i] = x;
            }
        }
    }
}
