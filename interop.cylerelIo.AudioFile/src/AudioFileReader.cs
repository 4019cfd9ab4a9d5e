using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using NAudio.Wave;

namespace cylerel.Io
{
    /// <summary>
    /// Reads an audio file from a stream as interleaved float frames. The format is told by the
    /// stream's content, not by a file name.
    /// </summary>
    public class AudioFileReader
    {
        private const int BlockFrames = 65536;
        private readonly Decoder m_decoder;

        /// <summary>Throws InvalidDataException when the stream holds no audio this library reads.</summary>
        public AudioFileReader(Stream stream)
        {
            // Passing true makes an unrecognised stream throw here, so the switch below always
            // gets a known format. The stream position is kept, so each decoder starts where the
            // caller left it.
            AudioFormat format = IdentifyFileFormat(stream, true);
            FileInfo = new AudioFileInfo(format);
            // Streams that are not files get an empty path.
            FileInfo.FilePath = stream is FileStream ? ((FileStream)stream).Name : "";
            try
            {
                switch (format)
                {
                    case AudioFormat.WAVE: m_decoder = new WaveDecoder(stream, FileInfo); break;
                    case AudioFormat.AIFF:
                        // This must run before AiffFileReader takes the stream, because it reads
                        // from the current position. It puts the position back afterwards.
                        long soundBytes = AiffSoundBytes(stream);
                        AiffFileReader aiff = new AiffFileReader(stream);
                        m_decoder = new PcmDecoder(aiff, FileInfo, true);
                        // This overwrites the count PcmDecoder took from reader.Length, which
                        // includes a pad byte. Example: SSND size 4008 holds 4000 sample bytes,
                        // which is 2000 frames at 16-bit mono (BlockAlign 2).
                        FileInfo.NumFrames = (ulong)(soundBytes / aiff.WaveFormat.BlockAlign);
                        break;
                    case AudioFormat.MP3: m_decoder = new Mp3Decoder(stream, FileInfo); break;
                    case AudioFormat.OGG: m_decoder = new OggDecoder(stream, FileInfo); break;
                    case AudioFormat.FLAC: m_decoder = new FlacDecoder(stream, FileInfo); break;
                }
            }
            catch (Exception ex) when (!(ex is InvalidDataException || ex is NotSupportedException))
            {
                // InvalidDataException and NotSupportedException pass through unchanged. A missing
                // FLAC library therefore stays a NotSupportedException; every other failure
                // becomes InvalidDataException.
                throw new InvalidDataException("Not a readable " + format + " file: " + ex.Message, ex);
            }
        }

        public AudioFileInfo FileInfo { get; private set; }

        public static IEnumerable<AudioFormat> SupportedAudioFormats
        {
            // FLAC is listed only when libFLAC loads; the other formats are decoded in managed
            // code.
            get { return AudioFileWriter.AllFormats.Where(f => f != AudioFormat.FLAC || Native.FlacLoads); }
        }

        public static string FileFilterOpen
        {
            get
            {
                string all = string.Join(";", SupportedAudioFormats.SelectMany(Patterns));
                // Example: "Audio Files (*.wav;*.aif;*.aiff;…)|*.wav;*.aif;*.aiff;…|WAV
                // (*.wav)|*.wav|…|All Files (*.*)|*.*".
                return "Audio Files (" + all + ")|" + all + "|" + AudioFileWriter.Filter(SupportedAudioFormats.SelectMany(Patterns).ToArray()) + "|All Files (*.*)|*.*";
            }
        }

        public static string GetExtensionUsingAudioFormat(AudioFormat format)
        {
            return AudioFileWriter.GetExtensionUsingAudioFormat(format);
        }

        private static IEnumerable<string> Patterns(AudioFormat format)
        {
            yield return "*" + GetExtensionUsingAudioFormat(format);
            // AIFF gets both extensions, so "*.aiff" files show up as well as "*.aif".
            if (format == AudioFormat.AIFF) yield return "*.aiff";
        }

        /// <summary>
        /// Tells the format from the first bytes of the stream (its position is kept). An
        /// unrecognised stream gives default(AudioFormat), or throws InvalidDataException when
        /// throwIfUnknown.
        /// </summary>
        public static AudioFormat IdentifyFileFormat(Stream stream, bool throwIfUnknown)
        {
            long start = stream.Position;
            byte[] head = new byte[12];
            int n = stream.Read(head, 0, head.Length);
            int skip = 0;
            // At least 10 bytes are needed, because the tag size sits in bytes 6 to 9.
            if (n >= 10 && Ascii(head, 0, 3) == "ID3")
            {
                // skip an ID3v2 tag (size is syncsafe) and look at what follows
                skip = 10 + ((head[6] & 0x7F) << 21 | (head[7] & 0x7F) << 14 | (head[8] & 0x7F) << 7 | (head[9] & 0x7F));
                // Syncsafe sizes use 7 bits per byte. Bytes 00 00 02 01 give 2<<7 | 1 = 257, so
                // skip = 267. Only 4 bytes are read after a tag, so only the OggS, fLaC or MP3
                // sync tests can match; RIFF and FORM need 12.
                stream.Position = start + skip;
                n = stream.Read(head, 0, 4);
            }
            // The decoders get the stream from its start, ID3 tag included.
            stream.Position = start;

            AudioFormat format = default(AudioFormat);
            if (n >= 12 && (Ascii(head, 0, 4) == "RIFF" || Ascii(head, 0, 4) == "RF64") && Ascii(head, 8, 4) == "WAVE") format = AudioFormat.WAVE;
            else if (n >= 12 && Ascii(head, 0, 4) == "FORM" && (Ascii(head, 8, 4) == "AIFF" || Ascii(head, 8, 4) == "AIFC")) format = AudioFormat.AIFF;
            else if (n >= 4 && Ascii(head, 0, 4) == "OggS") format = AudioFormat.OGG;
            else if (n >= 4 && Ascii(head, 0, 4) == "fLaC") format = AudioFormat.FLAC;
            else if (n >= 2 && head[0] == 0xFF && (head[1] & 0xE0) == 0xE0 && (head[1] & 0x06) != 0) format = AudioFormat.MP3;

            if (format == default(AudioFormat) && throwIfUnknown) throw new InvalidDataException("Not an audio file of a supported format (WAV, AIFF, MP3, Ogg Vorbis, FLAC)");
            return format;
        }

        /// <summary>
        /// The sample bytes of the AIFF SSND chunk (NAudio counts the pad byte of an odd-sized
        /// chunk as data).
        /// </summary>
        private static long AiffSoundBytes(Stream stream)
        {
            long start = stream.Position, bytes = 0;
            byte[] b = new byte[8];
            // This skips the 12-byte FORM header (ID, size, form type).
            stream.Position = start + 12;
            while (stream.Read(b, 0, 8) == 8)
            {
                // AIFF chunk sizes are big-endian.
                uint size = (uint)(b[4] << 24 | b[5] << 16 | b[6] << 8 | b[7]);
                if (Ascii(b, 0, 4) == "SSND")
                {
                    // The 8 bytes taken off are the SSND offset and block-size fields before the
                    // samples. Without an SSND chunk the result stays 0.
                    bytes = size - 8;
                    break;
                }
                // Chunks are padded to an even length, so an odd size is followed by one extra
                // byte.
                stream.Position += size + (size & 1);
            }
            stream.Position = start;
            return bytes;
        }

        private static string Ascii(byte[] b, int pos, int length) { return System.Text.Encoding.ASCII.GetString(b, pos, length); }

        /// <summary>
        /// Reads up to frames frames from the current position into data, starting at frame
        /// offsetFrames of data (grown when too small). Returns the frames read, 0 at the end.
        /// progress (may be null) returning true cancels.
        /// </summary>
        public uint Read(ref float[] data, uint offsetFrames, uint frames, Progress progress, out bool cancelled)
        {
            cancelled = false;
            int channels = (int)FileInfo.NumChannels;
            // The count is worked in long. Example: offset 10, 100 frames, 2 channels needs 220
            // floats.
            long needed = (long)(offsetFrames + frames) * channels;
            // Array.Resize keeps existing contents, so samples before offsetFrames survive. A null
            // array is created.
            if (data == null || data.Length < needed) Array.Resize(ref data, (int)needed);

            uint done = 0;
            while (done < frames)
            {
                // Blocks of at most 65536 frames let progress be reported, and cancellation
                // noticed, between blocks.
                int block = (int)Math.Min(BlockFrames, frames - done);
                int got = m_decoder.Read(data, (int)(offsetFrames + done) * channels, block);
                done += (uint)got;
                // ulong keeps done*100 from overflowing. Example: 65536 of 200000 frames reports
                // 32. With frames 0 the loop never runs, so there is no division by zero.
                if (progress != null && progress((uint)((ulong)done * 100 / frames), "Reading"))
                {
                    cancelled = true;
                    break;
                }
                // A short block means the decoder reached the end.
                if (got < block) break;
            }
            return done;
        }

        public void Close()
        {
            m_decoder?.Dispose();
        }

        // ---------------------------------------------------------------------------------------
        private abstract class Decoder : IDisposable
        {
            /// <summary>Reads up to frames frames into buffer at the sample offset; returns frames read.</summary>
            public abstract int Read(float[] buffer, int offset, int frames);
            public virtual void Dispose() { }
        }

        /// <summary>PCM or IEEE float from NAudio's WAV and AIFF readers (which give little-endian bytes).</summary>
        private class PcmDecoder : Decoder
        {
            private readonly WaveStream m_reader;
            private readonly int m_bits, m_blockAlign;
            private readonly bool m_float, m_signed8;
            private byte[] m_bytes = new byte[0], m_scratch = new byte[0];
            private readonly AudioFileInfo m_info;
            private long m_position;

            public PcmDecoder(WaveStream reader, AudioFileInfo info, bool signed8)
            {
                m_reader = reader;
                m_info = info;
                WaveFormat wf = reader.WaveFormat;
                m_bits = wf.BitsPerSample;
                m_float = wf.Encoding == WaveFormatEncoding.IeeeFloat
                    || (wf is WaveFormatExtensible && ((WaveFormatExtensible)wf).SubFormat == NAudio.Dmo.AudioMediaSubtypes.MEDIASUBTYPE_IEEE_FLOAT);
                // && binds tighter than ||. Accepted are float, PCM or any Extensible subformat,
                // in whole bytes up to 64 bits.
                if (!m_float && wf.Encoding != WaveFormatEncoding.Pcm && wf.Encoding != WaveFormatEncoding.Extensible || m_bits % 8 != 0 || m_bits > 64)
                {
                    throw new InvalidDataException("Unsupported sample encoding " + wf.Encoding + ", " + m_bits + " bits");
                }
                // 8-bit AIFF samples are signed and 8-bit WAV samples unsigned, so the caller says
                // which.
                m_signed8 = signed8;
                m_blockAlign = wf.BlockAlign;
                info.NumChannels = (uint)wf.Channels;
                info.SampleRate = wf.SampleRate;
                info.BitDepth = SampleConverter.DepthOf(m_bits, m_float);
                info.NumFrames = (ulong)(reader.Length / m_blockAlign);
            }

            public override int Read(float[] buffer, int offset, int frames)
            {
                // NAudio's AIFF reader counts a pad byte as data: ask for no more than the frames left
                frames = (int)Math.Min(frames, (long)m_info.NumFrames - m_position);
                int count = frames * m_blockAlign;
                if (m_bytes.Length < count) { m_bytes = new byte[count]; m_scratch = new byte[count]; }
                int total = 0, got;
                // NAudio's AIFF reader mishandles a non-zero offset, so each read starts at 0
                while (total < count && (got = m_reader.Read(m_scratch, 0, (count - total) / m_blockAlign * m_blockAlign)) > 0)
                {
                    Buffer.BlockCopy(m_scratch, 0, m_bytes, total, got);
                    total += got;
                }
                int framesRead = total / m_blockAlign;
                m_position += framesRead;
                // This converts samples, not frames. Example: 10 frames with BlockAlign 6 at 24
                // bits is 60/3 = 20 samples.
                SampleConverter.FromBytes(m_bytes, framesRead * m_blockAlign / (m_bits / 8), buffer, offset, m_bits, m_float, m_signed8);
                return framesRead;
            }

            public override void Dispose() { m_reader.Dispose(); }
        }

        /// <summary>WAV: samples as PcmDecoder, metadata from the chunks NAudio lists.</summary>
        private class WaveDecoder : PcmDecoder
        {
            /// <summary>
            /// Chaining to the private constructor lets one WaveFileReader serve both the base
            /// decoder and the chunk scan.
            /// </summary>
            public WaveDecoder(Stream stream, AudioFileInfo info) : this(new WaveFileReader(stream), info) { }

            private WaveDecoder(WaveFileReader reader, AudioFileInfo info) : base(reader, info, false)
            {
                var metadata = WaveChunks.Read(reader.ExtraChunks.Select(c => new KeyValuePair<string, byte[]>(c.IdentifierAsString, reader.GetChunkData(c))));
                // Null means no chunk was turned into metadata.
                if (metadata != null) info.Metadata.Formats.Add(metadata);
            }
        }

        /// <summary>MP3 through NLayer.</summary>
        private class Mp3Decoder : Decoder
        {
            private readonly NLayer.MpegFile m_file;
            private readonly int m_channels;

            public Mp3Decoder(Stream stream, AudioFileInfo info)
            {
                m_file = new NLayer.MpegFile(stream);
                m_channels = m_file.Channels;
                info.NumChannels = (uint)m_channels;
                info.SampleRate = m_file.SampleRate;
                // Length is taken as bytes of float output. Example: 8,000,000 in stereo is
                // 1,000,000 frames.
                info.NumFrames = (ulong)(m_file.Length / (sizeof(float) * m_channels));
            }

            public override int Read(float[] buffer, int offset, int frames)
            {
                int total = 0, got;
                while (total < frames * m_channels && (got = m_file.ReadSamples(buffer, offset + total, frames * m_channels - total)) > 0) total += got;
                // A trailing partial frame is not counted.
                return total / m_channels;
            }

            public override void Dispose() { m_file.Dispose(); }
        }

        /// <summary>Ogg Vorbis through NVorbis.</summary>
        private class OggDecoder : Decoder
        {
            private readonly NVorbis.VorbisReader m_reader;
            private readonly int m_channels;

            public OggDecoder(Stream stream, AudioFileInfo info)
            {
                m_reader = new NVorbis.VorbisReader(stream, false);
                m_channels = m_reader.Channels;
                info.NumChannels = (uint)m_channels;
                info.SampleRate = m_reader.SampleRate;
                info.NumFrames = (ulong)m_reader.TotalSamples;
            }

            public override int Read(float[] buffer, int offset, int frames)
            {
                int total = 0, got;
                while (total < frames * m_channels && (got = m_reader.ReadSamples(buffer, offset + total, frames * m_channels - total)) > 0) total += got;
                return total / m_channels;
            }

            public override void Dispose() { m_reader.Dispose(); }
        }

        /// <summary>FLAC through libFLAC's stream decoder.</summary>
        private class FlacDecoder : Decoder
        {
            private readonly Stream m_stream;
            private readonly IntPtr m_decoder;
            private readonly Native.FlacDecoderRead m_read;
            private readonly Native.FlacDecoderWrite m_write;
            private readonly Native.FlacDecoderError m_error;
            private readonly Native.FlacDecoderMetadata m_metadata;
            private readonly Queue<float> m_pending = new Queue<float>();
            private byte[] m_bytes = new byte[0];
            private int[] m_samples = new int[0];
            private int m_channels, m_bits, m_rate;
            private ulong m_frames;
            private bool m_disposed;

            public FlacDecoder(Stream stream, AudioFileInfo info)
            {
                if (!Native.FlacLoads) throw new NotSupportedException(Native.FlacMissing);
                m_stream = stream;
                // The delegates are held in fields so the garbage collector keeps them alive while
                // libFLAC holds pointers to them.
                m_read = OnRead;
                m_write = OnWrite;
                m_error = (d, status, c) => { };
                m_metadata = OnMetadata;
                m_decoder = Native.FLAC__stream_decoder_new();
                // A zero return means success. Seek, tell, length and eof callbacks are left null,
                // so libFLAC reads the stream straight through. Channels still 0 means no
                // STREAMINFO arrived.
                if (Native.FLAC__stream_decoder_init_stream(m_decoder, m_read, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, m_write, m_metadata, m_error, IntPtr.Zero) != 0
                    || Native.FLAC__stream_decoder_process_until_end_of_metadata(m_decoder) == 0 || m_channels == 0)
                {
                    // Dispose frees the native decoder before the throw, since the object will
                    // never be returned.
                    Dispose();
                    throw new InvalidDataException("Not a readable FLAC stream");
                }
                info.NumChannels = (uint)m_channels;
                info.SampleRate = m_rate;
                info.BitDepth = SampleConverter.DepthOf(m_bits, false);
                info.NumFrames = m_frames;
            }

            public override int Read(float[] buffer, int offset, int frames)
            {
                int wanted = frames * m_channels;
                // Whole FLAC frames are decoded until enough samples are queued or the stream
                // ends. The surplus waits in m_pending for the next call.
                while (m_pending.Count < wanted && Native.FLAC__stream_decoder_get_state(m_decoder) != Native.FlacDecoderEndOfStream)
                {
                    if (Native.FLAC__stream_decoder_process_single(m_decoder) == 0) throw new InvalidDataException("FLAC decoding failed");
                }
                // Only whole frames are handed out.
                int count = Math.Min(wanted, m_pending.Count / m_channels * m_channels);
                for (int i = 0; i < count; i++) buffer[offset + i] = m_pending.Dequeue();
                return count / m_channels;
            }

            private int OnRead(IntPtr decoder, IntPtr buffer, IntPtr bytes, IntPtr client)
            {
                // bytes points to a size_t holding the buffer capacity on entry; the count
                // actually read is written back.
                int size = (int)Marshal.ReadIntPtr(bytes);
                if (m_bytes.Length < size) m_bytes = new byte[size];
                int got = m_stream.Read(m_bytes, 0, size);
                Marshal.Copy(m_bytes, 0, buffer, got);
                Marshal.WriteIntPtr(bytes, new IntPtr(got));
                return got == 0 ? 1 : 0;                        // end of stream : continue
            }

            /// <summary>STREAMINFO (type 0): data at 16; rate, channels, bits at 32, 36, 40; total samples at 48.</summary>
            private void OnMetadata(IntPtr decoder, IntPtr metadata, IntPtr client)
            {
                // Only STREAMINFO (type 0) is read. The offsets assume a 64-bit layout. A total of
                // 0 means the length is unknown.
                if (Marshal.ReadInt32(metadata, 0) != 0) return;
                m_rate = Marshal.ReadInt32(metadata, 32);
                m_channels = Marshal.ReadInt32(metadata, 36);
                m_bits = Marshal.ReadInt32(metadata, 40);
                m_frames = (ulong)Marshal.ReadInt64(metadata, 48);
            }

            private int OnWrite(IntPtr decoder, IntPtr frame, IntPtr buffers, IntPtr client)
            {
                int blocksize = Marshal.ReadInt32(frame, 0);    // FLAC__Frame.header.blocksize
                // Example: 16 bits gives scale 32768, so -32768 maps to -1.0.
                double scale = 1L << (m_bits - 1);
                if (m_samples.Length < blocksize * m_channels) m_samples = new int[blocksize * m_channels];
                for (int ch = 0; ch < m_channels; ch++)
                {
                    // libFLAC hands one buffer per channel. They are copied planar into m_samples,
                    // then interleaved into the queue.
                    Marshal.Copy(Marshal.ReadIntPtr(buffers, ch * IntPtr.Size), m_samples, ch * blocksize, blocksize);
                }
                for (int i = 0; i < blocksize; i++)
                {
                    for (int ch = 0; ch < m_channels; ch++) m_pending.Enqueue((float)(m_samples[ch * blocksize + i] / scale));
                }
                return 0;
            }

            public override void Dispose()
            {
                // The flag makes a second Dispose a no-op.
                if (m_decoder != IntPtr.Zero && !m_disposed)
                {
                    m_disposed = true;
                    Native.FLAC__stream_decoder_finish(m_decoder);
                    Native.FLAC__stream_decoder_delete(m_decoder);
                }
            }
        }
    }
}
