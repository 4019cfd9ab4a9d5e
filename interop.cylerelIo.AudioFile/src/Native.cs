/*
 * Binds the LAME, Vorbis/Ogg and FLAC C libraries by shared-object name through P/Invoke, and
 * checks once per process whether each of them can be loaded. Callers can test LameLoads,
 * FlacLoads or VorbisEncLoads before encoding and report the matching message when a flag is
 * false. The Vorbis and Ogg calls take IntPtr pointers to C structs that the caller allocates with
 * Alloc and frees itself. The LAME and FLAC new or init calls return handles of their own, which
 * must be released with lame_close or the matching delete. FLAC calls back into managed code
 * through the Cdecl delegates declared here.
 */
using System;
using System.Runtime.InteropServices;

namespace cylerel.Io
{
    /// <summary>
    /// Debian's codec libraries: libmp3lame0 (MP3 encoding), libvorbisenc2/libvorbis0a/libogg0
    /// (Ogg Vorbis encoding) and libflac12 (FLAC both ways).
    /// </summary>
    internal static class Native
    {
        /// <summary>
        /// The names carry the library's ABI number. If a library is missing or has a different
        /// major version, the call throws DllNotFoundException, and the probe below turns that
        /// format's flag false.
        /// </summary>
        const string Lame = "libmp3lame.so.0", Vorbis = "libvorbis.so.0", VorbisEnc = "libvorbisenc.so.2", Ogg = "libogg.so.0", Flac = "libFLAC.so.12";

        // ---- LAME ----
        [DllImport(Lame)] public static extern IntPtr get_lame_version();
        /// <summary>
        /// Returns the handle passed as gfp to every LAME call below. All settings must be made
        /// before lame_init_params, and lame_close frees the handle.
        /// </summary>
        [DllImport(Lame)] public static extern IntPtr lame_init();
        [DllImport(Lame)] public static extern int lame_set_num_channels(IntPtr gfp, int channels);
        [DllImport(Lame)] public static extern int lame_set_in_samplerate(IntPtr gfp, int rate);
        [DllImport(Lame)] public static extern int lame_set_brate(IntPtr gfp, int kbps);
        [DllImport(Lame)] public static extern int lame_set_mode(IntPtr gfp, int mode);
        [DllImport(Lame)] public static extern int lame_set_VBR(IntPtr gfp, int vbrMode);
        [DllImport(Lame)] public static extern int lame_set_VBR_mean_bitrate_kbps(IntPtr gfp, int kbps);
        [DllImport(Lame)] public static extern int lame_set_bWriteVbrTag(IntPtr gfp, int write);
        [DllImport(Lame)] public static extern int lame_init_params(IntPtr gfp);
        /// <summary>
        /// Encodes frames samples per channel from the two float arrays into mp3buf, writing at
        /// most size bytes. The result is the number of bytes written, or negative on error.
        /// </summary>
        [DllImport(Lame)] public static extern int lame_encode_buffer_ieee_float(IntPtr gfp, float[] left, float[] right, int frames, byte[] mp3buf, int size);
        [DllImport(Lame)] public static extern int lame_encode_flush(IntPtr gfp, byte[] mp3buf, int size);
        [DllImport(Lame)] public static extern int lame_close(IntPtr gfp);

        // ---- Vorbis / Ogg ----
        [DllImport(Vorbis)] public static extern void vorbis_info_init(IntPtr vi);
        [DllImport(Vorbis)] public static extern void vorbis_info_clear(IntPtr vi);
        [DllImport(Vorbis)] public static extern void vorbis_comment_init(IntPtr vc);
        [DllImport(Vorbis)] public static extern void vorbis_comment_clear(IntPtr vc);
        /// <summary>
        /// vd, vi, vc, vb and op point to zeroed blocks from Alloc. vorbis_info must be set up with
        /// vorbis_encode_init before vorbis_analysis_init is called.
        /// </summary>
        [DllImport(Vorbis)] public static extern int vorbis_analysis_init(IntPtr vd, IntPtr vi);
        [DllImport(Vorbis)] public static extern int vorbis_block_init(IntPtr vd, IntPtr vb);
        [DllImport(Vorbis)] public static extern int vorbis_analysis_headerout(IntPtr vd, IntPtr vc, IntPtr op, IntPtr opComm, IntPtr opCode);
        [DllImport(Vorbis)] public static extern IntPtr vorbis_analysis_buffer(IntPtr vd, int frames);
        [DllImport(Vorbis)] public static extern int vorbis_analysis_wrote(IntPtr vd, int frames);
        [DllImport(Vorbis)] public static extern int vorbis_analysis_blockout(IntPtr vd, IntPtr vb);
        [DllImport(Vorbis)] public static extern int vorbis_analysis(IntPtr vb, IntPtr op);
        [DllImport(Vorbis)] public static extern int vorbis_bitrate_addblock(IntPtr vb);
        [DllImport(Vorbis)] public static extern int vorbis_bitrate_flushpacket(IntPtr vd, IntPtr op);
        [DllImport(Vorbis)] public static extern int vorbis_block_clear(IntPtr vb);
        [DllImport(Vorbis)] public static extern void vorbis_dsp_clear(IntPtr vd);
        // C long is 64 bits on Linux aarch64/x86_64
        [DllImport(VorbisEnc)] public static extern int vorbis_encode_init(IntPtr vi, long channels, long rate, long maxBitrate, long nominalBitrate, long minBitrate);
        [DllImport(Ogg)] public static extern int ogg_stream_init(IntPtr os, int serialno);
        [DllImport(Ogg)] public static extern int ogg_stream_packetin(IntPtr os, IntPtr op);
        [DllImport(Ogg)] public static extern int ogg_stream_pageout(IntPtr os, IntPtr og);
        [DllImport(Ogg)] public static extern int ogg_stream_flush(IntPtr os, IntPtr og);
        [DllImport(Ogg)] public static extern int ogg_stream_clear(IntPtr os);

        // ---- FLAC ----
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int FlacEncoderWrite(IntPtr encoder, IntPtr buffer, UIntPtr bytes, uint samples, uint currentFrame, IntPtr client);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int FlacEncoderSeek(IntPtr encoder, ulong offset, IntPtr client);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int FlacEncoderTell(IntPtr encoder, out ulong offset, IntPtr client);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int FlacDecoderRead(IntPtr decoder, IntPtr buffer, IntPtr bytes, IntPtr client);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int FlacDecoderWrite(IntPtr decoder, IntPtr frame, IntPtr buffers, IntPtr client);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void FlacDecoderMetadata(IntPtr decoder, IntPtr metadata, IntPtr client);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void FlacDecoderError(IntPtr decoder, int status, IntPtr client);

        [DllImport(Flac)] public static extern IntPtr FLAC__stream_encoder_new();
        [DllImport(Flac)] public static extern void FLAC__stream_encoder_delete(IntPtr encoder);
        [DllImport(Flac)] public static extern int FLAC__stream_encoder_set_channels(IntPtr encoder, uint value);
        [DllImport(Flac)] public static extern int FLAC__stream_encoder_set_bits_per_sample(IntPtr encoder, uint value);
        [DllImport(Flac)] public static extern int FLAC__stream_encoder_set_sample_rate(IntPtr encoder, uint value);
        [DllImport(Flac)] public static extern int FLAC__stream_encoder_set_compression_level(IntPtr encoder, uint value);
        /// <summary>
        /// Returns 0 when initialization succeeds. The int results of the other setter and process
        /// calls are FLAC booleans, where nonzero means success.
        /// </summary>
        [DllImport(Flac)] public static extern int FLAC__stream_encoder_init_stream(IntPtr encoder, FlacEncoderWrite write, FlacEncoderSeek seek, FlacEncoderTell tell, IntPtr metadata, IntPtr client);
        /// <summary>
        /// buffer holds frames × channels interleaved samples, each right-aligned to the bits per
        /// sample set earlier. For example, 1000 stereo frames take 2000 ints.
        /// </summary>
        [DllImport(Flac)] public static extern int FLAC__stream_encoder_process_interleaved(IntPtr encoder, int[] buffer, uint frames);
        [DllImport(Flac)] public static extern int FLAC__stream_encoder_finish(IntPtr encoder);

        [DllImport(Flac)] public static extern IntPtr FLAC__stream_decoder_new();
        [DllImport(Flac)] public static extern void FLAC__stream_decoder_delete(IntPtr decoder);
        /// <summary>
        /// Seek, tell, length and eof are plain pointers, so IntPtr.Zero can be passed for them
        /// when decoding a stream that can only be read forward.
        /// </summary>
        [DllImport(Flac)] public static extern int FLAC__stream_decoder_init_stream(IntPtr decoder, FlacDecoderRead read, IntPtr seek, IntPtr tell, IntPtr length, IntPtr eof, FlacDecoderWrite write, FlacDecoderMetadata metadata, FlacDecoderError error, IntPtr client);
        [DllImport(Flac)] public static extern int FLAC__stream_decoder_process_until_end_of_metadata(IntPtr decoder);
        [DllImport(Flac)] public static extern int FLAC__stream_decoder_process_single(IntPtr decoder);
        [DllImport(Flac)] public static extern int FLAC__stream_decoder_get_state(IntPtr decoder);
        [DllImport(Flac)] public static extern int FLAC__stream_decoder_finish(IntPtr decoder);

        /// <summary>
        /// The value FLAC__stream_decoder_get_state reports once the whole stream has been decoded.
        /// </summary>
        public const int FlacDecoderEndOfStream = 4;

        // ---- availability: a library that can't be loaded leaves its format out ----
        public static readonly bool LameLoads = Loads(() => get_lame_version());
        /// <summary>
        /// Creating an encoder and deleting it at once loads libFLAC and resolves both entry points
        /// without encoding anything.
        /// </summary>
        public static readonly bool FlacLoads = Loads(() => FLAC__stream_encoder_delete(FLAC__stream_encoder_new()));
        public static readonly bool VorbisEncLoads = Loads(() =>
        {
            // One zeroed block is used for the ogg and vorbis_info structs in turn, so a single
            // allocation exercises libogg, libvorbis and libvorbisenc.
            IntPtr block = Alloc(4096);
            try
            {
                ogg_stream_clear(block);
                vorbis_info_init(block);
                // A real init call (2 channels, 44100 Hz, 128000 nominal, -1 for the unset max and
                // min) confirms vorbis_encode_init resolves. Its return value is ignored, and
                // vorbis_info_clear then releases what it allocated.
                vorbis_encode_init(block, 2, 44100, -1, 128000, -1);
                vorbis_info_clear(block);
            }
            finally { Marshal.FreeHGlobal(block); }
        });

        /// <summary>
        /// The text to report when the matching flag is false. Each message names the shared object
        /// and its Debian package.
        /// </summary>
        public const string LameMissing = "MP3 encoding needs libmp3lame.so.0 (Debian package libmp3lame0), which could not be loaded";
        public const string VorbisMissing = "Ogg Vorbis encoding needs libvorbisenc.so.2, libvorbis.so.0 and libogg.so.0 (Debian packages libvorbisenc2, libvorbis0a, libogg0), which could not be loaded";
        public const string FlacMissing = "FLAC needs libFLAC.so.12 (Debian package libflac12), which could not be loaded";

        /// <summary>
        /// Only a missing library or a missing symbol yields false. Any other exception from a
        /// probe escapes the static initializer as a TypeInitializationException, which makes every
        /// later use of Native fail.
        /// </summary>
        private static bool Loads(Action probe)
        {
            try
            {
                probe();
                return true;
            }
            catch (DllNotFoundException) { return false; }
            catch (EntryPointNotFoundException) { return false; }
        }

        /// <summary>Zeroed unmanaged memory for a C struct.</summary>
        public static IntPtr Alloc(int size)
        {
            // AllocHGlobal leaves the memory uninitialized, so the block is cleared in 8-byte
            // writes to make every struct field start at zero. For example, a size of 4096 takes
            // 512 writes. Free the block with Marshal.FreeHGlobal.
            IntPtr p = Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i += 8) Marshal.WriteInt64(p, i, 0);
            return p;
        }
    }
}
