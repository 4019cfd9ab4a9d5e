using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using cylerel.Io.Metadata;
using NAudio.Utils;
using NAudio.Wave;

namespace cylerel.Io
{
    /// <summary>
    /// Writes interleaved float frames to a stream in the format of the given info. WAV and AIFF
    /// go through NAudio; MP3, Ogg Vorbis and FLAC through Debian's native encoders, and a format
    /// whose library can't be loaded is refused (and left out of SupportedAudioFormats).
    /// </summary>
    public class AudioFileWriter
    {
        /// <summary>
        /// This order sets the order of formats in both file filters.
        /// </summary>
        internal static readonly AudioFormat[] AllFormats = { AudioFormat.WAVE, AudioFormat.AIFF, AudioFormat.MP3, AudioFormat.OGG, AudioFormat.FLAC };
        private const int BlockFrames = 65536;
        private Encoder m_encoder;

        public AudioFileWriter(Stream stream, AudioFileInfo fileInfo)
        {
            // The caller's info is copied and left untouched. NumFrames then counts the frames
            // written.
            FileInfo = new AudioFileInfo(fileInfo);
            FileInfo.NumFrames = 0;
            if (FileInfo.NumChannels == 0 || FileInfo.SampleRate <= 0) throw new ArgumentException("The channel count and sample rate must be set");
            switch (FileInfo.Format)
            {
                case AudioFormat.WAVE: m_encoder = new WaveEncoder(stream, FileInfo); break;
                case AudioFormat.AIFF: m_encoder = new AiffEncoder(stream, FileInfo); break;
                case AudioFormat.MP3: m_encoder = new Mp3Encoder(stream, FileInfo); break;
                case AudioFormat.OGG: m_encoder = new OggEncoder(stream, FileInfo); break;
                case AudioFormat.FLAC: m_encoder = new FlacEncoder(stream, FileInfo); break;
                default: throw new NotSupportedException("No writer for audio format " + FileInfo.Format);
            }
        }

        /// <summary>What is written (the bit depth may be brought to one the format holds).</summary>
        public AudioFileInfo FileInfo { get; private set; }

        public static IEnumerable<AudioFormat> SupportedAudioFormats
        {
            get
            {
                // WAV and AIFF are always available; MP3, Ogg and FLAC need their native library.
                return AllFormats.Where(f => f == AudioFormat.MP3 ? Native.LameLoads : f == AudioFormat.OGG ? Native.VorbisEncLoads : f == AudioFormat.FLAC ? Native.FlacLoads : true);
            }
        }

        public static string FileFilterSave
        {
            get { return Filter(SupportedAudioFormats.Select(f => "*" + GetExtensionUsingAudioFormat(f)).ToArray()); }
        }

        /// <summary>".wav" style; "" for no format.</summary>
        public static string GetExtensionUsingAudioFormat(AudioFormat format)
        {
            switch (format)
            {
                case AudioFormat.WAVE: return ".wav";
                case AudioFormat.AIFF: return ".aif";
                case AudioFormat.MP3: return ".mp3";
                case AudioFormat.OGG: return ".ogg";
                case AudioFormat.FLAC: return ".flac";
                default: return "";
            }
        }

        /// <summary>One "FORMAT (*.ext)|*.ext" entry per pattern.</summary>
        internal static string Filter(string[] patterns)
        {
            // Substring(2) drops "*.". Example: "*.flac" becomes "FLAC (*.flac)|*.flac".
            return string.Join("|", patterns.Select(p => p.Substring(2).ToUpperInvariant() + " (" + p + ")|" + p));
        }

        /// <summary>
        /// Writes frames frames of interleaved data. progress (may be null) returning true
        /// cancels.
        /// </summary>
        public void Write(float[] data, uint frames, Progress progress, out bool cancelled)
        {
            cancelled = false;
            int channels = (int)FileInfo.NumChannels;
            // The long product avoids int overflow. Only the start of data is checked, since
            // writing always begins at index 0.
            if (data.Length < (long)frames * channels) throw new ArgumentException("The buffer holds fewer than " + frames + " frames");
            uint done = 0;
            while (done < frames)
            {
                int block = (int)Math.Min(BlockFrames, frames - done);
                m_encoder.Write(data, (int)done * channels, block);
                done += (uint)block;
                // Frames are counted once handed to the encoder, so a cancelled write still
                // includes the last block.
                FileInfo.NumFrames += (ulong)block;
                if (progress != null && progress((uint)((ulong)done * 100 / frames), "Writing"))
                {
                    cancelled = true;
                    break;
                }
            }
        }

        /// <summary>Completes the file; the stream stays open.</summary>
        public void Close()
        {
            if (m_encoder != null)
            {
                Encoder encoder = m_encoder;
                // The field is cleared before encoder.Close, so a repeated Close does nothing even
                // when the first one throws.
                m_encoder = null;
                encoder.Close();
            }
        }

        // ---------------------------------------------------------------------------------------
        private abstract class Encoder
        {
            /// <summary>Writes frames frames starting at sample offset.</summary>
            public abstract void Write(float[] data, int offset, int frames);
            public abstract void Close();
        }

        /// <summary>Samples as PCM or IEEE float bytes to NAudio's WAV or AIFF writer.</summary>
        private abstract class PcmEncoder : Encoder
        {
            protected Stream m_writer;
            protected int m_bits, m_channels;
            protected bool m_float, m_signed8;
            protected long m_dataBytes;
            private byte[] m_bytes = new byte[0];

            public override void Write(float[] data, int offset, int frames)
            {
                // Example: 1000 frames of 24-bit stereo is 2000 samples and 6000 bytes.
                int samples = frames * m_channels, bytes = samples * m_bits / 8;
                if (m_bytes.Length < bytes) m_bytes = new byte[bytes];
                SampleConverter.ToBytes(data, offset, samples, m_bytes, m_bits, m_float, m_signed8);
                m_writer.Write(m_bytes, 0, bytes);
                // AiffEncoder.Close uses this total to write the frame count and pad byte.
                m_dataBytes += bytes;
            }
        }

        /// <summary>WAV through NAudio, with the metadata chunks after the data.</summary>
        private class WaveEncoder : PcmEncoder
        {
            public WaveEncoder(Stream stream, AudioFileInfo info)
            {
                m_bits = SampleConverter.BitsOf(info.BitDepth, out m_float);
                m_channels = (int)info.NumChannels;
                int rate = (int)info.SampleRate;
                // 64-bit float needs a custom format. Example: 48000 Hz stereo gives 768000
                // bytes/s and 16-byte blocks.
                WaveFormat format = !m_float ? new WaveFormat(rate, m_bits, m_channels)
                    : m_bits == 32 ? WaveFormat.CreateIeeeFloatWaveFormat(rate, m_channels)
                    : WaveFormat.CreateCustomFormat(WaveFormatEncoding.IeeeFloat, rate, m_channels, rate * m_channels * 8, m_channels * 8, 64);
                // IgnoreDisposeStream keeps the caller's stream open when the writer is disposed.
                // Only the first generic metadata format is written.
                m_writer = new MetadataWaveFileWriter(new IgnoreDisposeStream(stream), format, info.Metadata.Formats.OfType<AudioFileMetadataFormatGeneric>().FirstOrDefault());
            }

            public override void Close() { m_writer.Dispose(); }
        }

        private class MetadataWaveFileWriter : WaveFileWriter
        {
            private readonly AudioFileMetadataFormatGeneric m_metadata;
            private bool m_chunksWritten;

            public MetadataWaveFileWriter(Stream stream, WaveFormat format, AudioFileMetadataFormatGeneric metadata) : base(stream, format)
            {
                m_metadata = metadata;
            }

            protected override void UpdateHeader(BinaryWriter writer)
            {
                // The flag keeps repeated header updates from appending the chunks twice. They go
                // in before base.UpdateHeader writes the sizes.
                if (m_metadata != null && !m_chunksWritten)
                {
                    m_chunksWritten = true;
                    writer.Seek(0, SeekOrigin.End);
                    // RIFF chunks start on even offsets.
                    if ((writer.BaseStream.Length & 1) != 0) writer.Write((byte)0);   // pad the data chunk
                    WaveChunks.Write(writer, m_metadata, WaveFormat.SampleRate);
                }
                base.UpdateHeader(writer);
            }
        }

        /// <summary>AIFF (PCM, big-endian, signed 8-bit) through NAudio; float depths become 32-bit.</summary>
        private class AiffEncoder : PcmEncoder
        {
            private readonly Stream m_stream;
            private readonly long m_start;

            public AiffEncoder(Stream stream, AudioFileInfo info)
            {
                // Only integer PCM is written to AIFF, so float depths become 32-bit integers.
                if (info.BitDepth == UncompressedBitDepth.Bit32f || info.BitDepth == UncompressedBitDepth.Bit64f) info.BitDepth = UncompressedBitDepth.Bit32;
                m_bits = SampleConverter.BitsOf(info.BitDepth, out m_float);
                m_signed8 = true;
                m_channels = (int)info.NumChannels;
                m_stream = stream;
                // The patch offsets in Close are relative to where the file began in the stream.
                m_start = stream.Position;
                m_writer = new AiffFileWriter(new IgnoreDisposeStream(stream), new WaveFormat((int)info.SampleRate, m_bits, m_channels));
            }

            public override void Close()
            {
                m_writer.Dispose();
                // NAudio's COMM frame count includes the SSND header, its SSND block size is 1 and
                // an odd-sized SSND lacks its pad byte: mend these
                long end = m_stream.Length;
                // Offset 22 is the COMM sample-frame count: FORM 12 + COMM header 8 + channels 2.
                // Example: 6000 bytes of 16-bit stereo is 1500 frames.
                WriteBigEndian(m_start + 22, (uint)(m_dataBytes / (m_bits / 8 * m_channels)));
                // Offset 50 is the SSND block size: FORM 12 + COMM chunk 26 + SSND header 8 +
                // offset field 4.
                WriteBigEndian(m_start + 50, 0);
                if ((m_dataBytes & 1) != 0)
                {
                    m_stream.Position = end;
                    m_stream.WriteByte(0);
                    // The FORM size excludes its own 8-byte header. Example: data ending at 1051
                    // from start 0, plus the pad, gives 1052 - 8 = 1044.
                    WriteBigEndian(m_start + 4, (uint)(end + 1 - m_start - 8));
                }
                // The stream is left at the end of the file.
                m_stream.Position = m_stream.Length;
            }

            private void WriteBigEndian(long position, uint value)
            {
                m_stream.Position = position;
                m_stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
            }
        }

        /// <summary>MP3 through LAME (at most 2 channels).</summary>
        private class Mp3Encoder : Encoder
        {
            private readonly Stream m_stream;
            private readonly IntPtr m_lame;
            private readonly int m_channels;
            private float[] m_left = new float[0], m_right = new float[0];
            private byte[] m_mp3 = new byte[7200];

            public Mp3Encoder(Stream stream, AudioFileInfo info)
            {
                if (!Native.LameLoads) throw new NotSupportedException(Native.LameMissing);
                m_channels = (int)info.NumChannels;
                if (m_channels > 2) throw new NotSupportedException("MP3 holds at most 2 channels, not " + m_channels);
                m_stream = stream;
                m_lame = Native.lame_init();
                // BitRate is in bit/s. Example: 192000 becomes 192 kbps.
                int kbps = (int)(info.BitRate / 1000);
                Native.lame_set_num_channels(m_lame, m_channels);
                Native.lame_set_in_samplerate(m_lame, (int)info.SampleRate);
                // One channel always uses mono mode, whatever Mp3Mode says.
                Native.lame_set_mode(m_lame, m_channels == 1 ? (int)Mp3Modes.Mono : (int)info.Mp3Mode);
                Native.lame_set_bWriteVbrTag(m_lame, 0);
                if (info.VbrMode == VbrModes.Off)
                {
                    Native.lame_set_VBR(m_lame, 0);                 // vbr_off
                    Native.lame_set_brate(m_lame, kbps);
                }
                else
                {
                    Native.lame_set_VBR(m_lame, 3);                 // vbr_abr
                    Native.lame_set_VBR_mean_bitrate_kbps(m_lame, kbps);
                }
                if (Native.lame_init_params(m_lame) < 0)
                {
                    Native.lame_close(m_lame);
                    throw new NotSupportedException("LAME refused " + m_channels + " channels at " + info.SampleRate + " Hz, " + kbps + " kbps");
                }
            }

            public override void Write(float[] data, int offset, int frames)
            {
                if (m_left.Length < frames) { m_left = new float[frames]; m_right = new float[frames]; }
                for (int i = 0; i < frames; i++)
                {
                    m_left[i] = data[offset + i * m_channels];
                    // m_channels - 1 picks the last channel. With mono, left and right read the
                    // same sample.
                    m_right[i] = data[offset + i * m_channels + m_channels - 1];
                }
                // LAME's worst-case output size is 1.25 × samples + 7200. Example: 65536 frames
                // need 89120 bytes.
                int size = frames + frames / 4 + 7200;
                if (m_mp3.Length < size) m_mp3 = new byte[size];
                int n = Native.lame_encode_buffer_ieee_float(m_lame, m_left, m_right, frames, m_mp3, m_mp3.Length);
                if (n < 0) throw new IOException("MP3 encoding failed (" + n + ")");
                m_stream.Write(m_mp3, 0, n);
            }

            public override void Close()
            {
                // The flush emits the frames LAME still buffers. m_mp3 is always at least 7200
                // bytes.
                int n = Native.lame_encode_flush(m_lame, m_mp3, m_mp3.Length);
                if (n > 0) m_stream.Write(m_mp3, 0, n);
                Native.lame_close(m_lame);
            }
        }

        /// <summary>Ogg Vorbis through libvorbisenc/libvorbis/libogg.</summary>
        private class OggEncoder : Encoder
        {
            /// <summary>
            /// The structs are treated as opaque blocks of this size. m_op holds three packets, one
            /// for each header.
            /// </summary>
            private const int StructSize = 4096;       // room for each libvorbis/libogg struct
            private readonly Stream m_stream;
            private readonly int m_channels;
            private readonly IntPtr m_vi, m_vc, m_vd, m_vb, m_os, m_og, m_op;
            private byte[] m_bytes = new byte[0];
            private float[] m_channel = new float[0];

            public OggEncoder(Stream stream, AudioFileInfo info)
            {
                if (!Native.VorbisEncLoads) throw new NotSupportedException(Native.VorbisMissing);
                m_stream = stream;
                m_channels = (int)info.NumChannels;
                m_vi = Native.Alloc(StructSize); m_vc = Native.Alloc(StructSize); m_vd = Native.Alloc(StructSize); m_vb = Native.Alloc(StructSize);
                m_os = Native.Alloc(StructSize); m_og = Native.Alloc(StructSize); m_op = Native.Alloc(StructSize * 3);
                Native.vorbis_info_init(m_vi);
                long bitrate = (long)info.BitRate;
                // VBR off: managed bit rate held at the nominal rate; on: average bit rate
                long limit = info.VbrMode == VbrModes.Off ? bitrate : -1;
                if (Native.vorbis_encode_init(m_vi, m_channels, (long)info.SampleRate, limit, bitrate, limit) != 0
                    && Native.vorbis_encode_init(m_vi, m_channels, (long)info.SampleRate, -1, bitrate, -1) != 0)
                {
                    // On failure everything is cleared and freed here, as the object is never
                    // returned.
                    Native.vorbis_info_clear(m_vi);
                    Free();
                    throw new NotSupportedException("libvorbisenc refused " + m_channels + " channels at " + info.SampleRate + " Hz, " + bitrate + " bit/s");
                }
                Native.vorbis_comment_init(m_vc);
                Native.vorbis_analysis_init(m_vd, m_vi);
                Native.vorbis_block_init(m_vd, m_vb);
                // Each logical Ogg stream gets a random serial number.
                Native.ogg_stream_init(m_os, new Random().Next());
                IntPtr op2 = m_op + StructSize, op3 = m_op + 2 * StructSize;
                Native.vorbis_analysis_headerout(m_vd, m_vc, m_op, op2, op3);
                Native.ogg_stream_packetin(m_os, m_op);
                Native.ogg_stream_packetin(m_os, op2);
                // The flush below puts the three headers on their own pages before any audio page.
                Native.ogg_stream_packetin(m_os, op3);
                while (Native.ogg_stream_flush(m_os, m_og) != 0) WritePage();
            }

            public override void Write(float[] data, int offset, int frames)
            {
                if (m_channel.Length < frames) m_channel = new float[frames];
                // libvorbis returns one float buffer per channel, so the samples are
                // de-interleaved.
                IntPtr buffers = Native.vorbis_analysis_buffer(m_vd, frames);
                for (int ch = 0; ch < m_channels; ch++)
                {
                    for (int i = 0; i < frames; i++) m_channel[i] = data[offset + i * m_channels + ch];
                    Marshal.Copy(m_channel, 0, Marshal.ReadIntPtr(buffers, ch * IntPtr.Size), frames);
                }
                Native.vorbis_analysis_wrote(m_vd, frames);
                Drain();
            }

            public override void Close()
            {
                // A count of 0 marks the end of input, so Drain emits the last packets and the
                // end-of-stream page.
                Native.vorbis_analysis_wrote(m_vd, 0);
                Drain();
                // Structures are cleared in reverse order of their initialisation.
                Native.ogg_stream_clear(m_os);
                Native.vorbis_block_clear(m_vb);
                Native.vorbis_dsp_clear(m_vd);
                Native.vorbis_comment_clear(m_vc);
                Native.vorbis_info_clear(m_vi);
                Free();
            }

            private void Drain()
            {
                while (Native.vorbis_analysis_blockout(m_vd, m_vb) == 1)
                {
                    Native.vorbis_analysis(m_vb, IntPtr.Zero);
                    Native.vorbis_bitrate_addblock(m_vb);
                    while (Native.vorbis_bitrate_flushpacket(m_vd, m_op) != 0)
                    {
                        Native.ogg_stream_packetin(m_os, m_op);
                        while (Native.ogg_stream_pageout(m_os, m_og) != 0) WritePage();
                    }
                }
            }

            /// <summary>ogg_page: header pointer, header length (C long), body pointer, body length.</summary>
            private void WritePage()
            {
                // These offsets assume 8-byte pointers and 8-byte C long.
                WriteBlock(Marshal.ReadIntPtr(m_og, 0), (int)Marshal.ReadInt64(m_og, 8));
                WriteBlock(Marshal.ReadIntPtr(m_og, 16), (int)Marshal.ReadInt64(m_og, 24));
            }

            private void WriteBlock(IntPtr p, int length)
            {
                if (m_bytes.Length < length) m_bytes = new byte[length];
                Marshal.Copy(p, m_bytes, 0, length);
                m_stream.Write(m_bytes, 0, length);
            }

            private void Free()
            {
                foreach (IntPtr p in new[] { m_vi, m_vc, m_vd, m_vb, m_os, m_og, m_op }) Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>FLAC through libFLAC's stream encoder (8, 16 or 24 bits).</summary>
        private class FlacEncoder : Encoder
        {
            private readonly Stream m_stream;
            private readonly long m_start;
            private readonly IntPtr m_encoder;
            private readonly int m_bits, m_channels;
            private readonly Native.FlacEncoderWrite m_write;
            private readonly Native.FlacEncoderSeek m_seek;
            private readonly Native.FlacEncoderTell m_tell;
            private byte[] m_bytes = new byte[0];
            private int[] m_samples = new int[0];

            public FlacEncoder(Stream stream, AudioFileInfo info)
            {
                if (!Native.FlacLoads) throw new NotSupportedException(Native.FlacMissing);
                // Any other depth, float included, is written as 24-bit.
                if (info.BitDepth != UncompressedBitDepth.Bit8 && info.BitDepth != UncompressedBitDepth.Bit16) info.BitDepth = UncompressedBitDepth.Bit24;
                bool isFloat;
                m_bits = SampleConverter.BitsOf(info.BitDepth, out isFloat);
                m_channels = (int)info.NumChannels;
                m_stream = stream;
                // For a stream that cannot seek, positions are relative to 0 and the seek and tell
                // callbacks report unsupported.
                m_start = stream.CanSeek ? stream.Position : 0;
                m_write = OnWrite;
                m_seek = OnSeek;
                m_tell = OnTell;
                m_encoder = Native.FLAC__stream_encoder_new();
                Native.FLAC__stream_encoder_set_channels(m_encoder, (uint)m_channels);
                Native.FLAC__stream_encoder_set_bits_per_sample(m_encoder, (uint)m_bits);
                Native.FLAC__stream_encoder_set_sample_rate(m_encoder, (uint)info.SampleRate);
                Native.FLAC__stream_encoder_set_compression_level(m_encoder, 5);
                // A zero return means success. The callback delegates live in fields so the
                // garbage collector keeps them while libFLAC holds them.
                if (Native.FLAC__stream_encoder_init_stream(m_encoder, m_write, m_seek, m_tell, IntPtr.Zero, IntPtr.Zero) != 0)
                {
                    Native.FLAC__stream_encoder_delete(m_encoder);
                    throw new NotSupportedException("libFLAC refused " + m_channels + " channels at " + info.SampleRate + " Hz, " + m_bits + " bits");
                }
            }

            public override void Write(float[] data, int offset, int frames)
            {
                int samples = frames * m_channels;
                if (m_samples.Length < samples) m_samples = new int[samples];
                for (int i = 0; i < samples; i++) m_samples[i] = SampleConverter.ToInt(data[offset + i], m_bits);
                if (Native.FLAC__stream_encoder_process_interleaved(m_encoder, m_samples, (uint)frames) == 0) throw new IOException("FLAC encoding failed");
            }

            public override void Close()
            {
                // finish flushes the last frame. On a seekable stream it also seeks back to
                // rewrite STREAMINFO with the final totals.
                Native.FLAC__stream_encoder_finish(m_encoder);
                Native.FLAC__stream_encoder_delete(m_encoder);
            }

            private int OnWrite(IntPtr encoder, IntPtr buffer, UIntPtr bytes, uint samples, uint currentFrame, IntPtr client)
            {
                int length = (int)bytes.ToUInt64();
                if (m_bytes.Length < length) m_bytes = new byte[length];
                Marshal.Copy(buffer, m_bytes, 0, length);
                m_stream.Write(m_bytes, 0, length);
                return 0;
            }

            private int OnSeek(IntPtr encoder, ulong offset, IntPtr client)
            {
                // 2 is the unsupported status. libFLAC then leaves STREAMINFO as first written.
                if (!m_stream.CanSeek) return 2;                // unsupported
                // Offsets from libFLAC are relative to the file start, which may be past the
                // stream's beginning.
                m_stream.Position = m_start + (long)offset;
                return 0;
            }

            private int OnTell(IntPtr encoder, out ulong offset, IntPtr client)
            {
                offset = m_stream.CanSeek ? (ulong)(m_stream.Position - m_start) : 0;
                return m_stream.CanSeek ? 0 : 2;
            }
        }
    }
}
