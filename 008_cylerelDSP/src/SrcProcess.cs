/*
 * Resamples interleaved float audio through libsamplerate, running one mono converter per channel.
 * The constructor creates the converters into a native handle array. Process takes the input one
 * channel at a time, calls src_process until that channel's input or output room runs out, and
 * interleaves the result back into the caller's array. The per-channel native output buffers are
 * kept across calls and only ever grown. ReleaseBuffers deletes the converters and frees all
 * native memory, and it runs from a failed constructor or the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace cylerel.DSP
{
  // The converter half of Src: one libsamplerate state and one output buffer per channel.
  public partial class Src
  {
    /// <summary>
    /// Converter type handed to src_new; each converter is created for a single channel.
    /// </summary>
    private const int SRC_SINC_MEDIUM_QUALITY = 1;

    /// <summary>
    /// Laid out in field order to match libsamplerate's SRC_DATA, with the frame counts carried in
    /// pointer-sized fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private unsafe struct SRC_DATA
    { public float* data_in;
      public float* data_out;
      public IntPtr input_frames;
      public IntPtr output_frames;
      public IntPtr input_frames_used;
      public IntPtr output_frames_gen;
      public int end_of_input;
      public double src_ratio;
    }

    [DllImport("libsamplerate.so.0")]
    private static extern unsafe void* src_new(int converterType, int channels, out int error);
    [DllImport("libsamplerate.so.0")]
    private static extern unsafe void* src_delete(void* state);
    [DllImport("libsamplerate.so.0")]
    private static extern unsafe int src_process(void* state, ref SRC_DATA data);
    [DllImport("libsamplerate.so.0")]
    private static extern IntPtr src_strerror(int error);

    // Creates a converter for interleaved audio of the given channel count.
    public unsafe Src(int channels) : this()
    { if (channels <= 0)
        throw new ArgumentOutOfRangeException("channels");
      this.m_channels = channels;
      this.m_handles = (void**)Marshal.AllocHGlobal(IntPtr.Size * channels);
      this.m_buffers = (float**)Marshal.AllocHGlobal(IntPtr.Size * channels);
      // Every slot is nulled first, so if src_new fails part-way ReleaseBuffers deletes only the
      // converters already created. Output buffers stay null until Process needs them.
      for (int c = 0; c < channels; c++)
      { this.m_handles[c] = null;
        this.m_buffers[c] = null;
      }
      for (int c = 0; c < channels; c++)
      { int error;
        this.m_handles[c] = src_new(SRC_SINC_MEDIUM_QUALITY, 1, out error);
        if (this.m_handles[c] == null)
        { this.ReleaseBuffers();
          throw new InvalidOperationException("Src: " + Marshal.PtrToStringAnsi(src_strerror(error)));
        }
      }
    } //Src

    /// <summary>
    /// Handles and buffers live in native memory, so they are freed here when the object is
    /// collected.
    /// </summary>
    ~Src()
    { this.ReleaseBuffers();
    } //~Src

    // Converts inputLength interleaved samples from input[inputOffset] into output[outputOffset],
    // at most outputLength samples. endOfInput flushes the held samples. Returns the frames written.
    public unsafe int Process(float[] input, int inputOffset, int inputLength, bool endOfInput, ref float[] output,
                              int outputOffset, int outputLength, Src.Progress progress, out bool wasCancelled)
    { wasCancelled = false;
      int channels = this.m_channels;
      int inFrames = inputLength / channels;
      // Output room in frames is the smaller of the allowed length and the space left after
      // outputOffset. For example, stereo with 4800 floats, offset 0 and length 4800 gives 2400
      // frames. Buffers are reallocated only when this exceeds the current size, and with at least
      // one float each.
      int maxOutFrames = Math.Min(outputLength, output.Length - outputOffset) / channels;
      if (maxOutFrames > this.m_outputBufferSize)
      { for (int c = 0; c < channels; c++)
        { if (this.m_buffers[c] != null)
            Marshal.FreeHGlobal((IntPtr)this.m_buffers[c]);
          this.m_buffers[c] = (float*)Marshal.AllocHGlobal(sizeof(float) * Math.Max(1, maxOutFrames));
        }
        this.m_outputBufferSize = maxOutFrames;
      }

      // Holds at least one element so fixed yields a usable pointer even for a flush call with no
      // input. The one scratch array is reused for every channel.
      float[] channelInput = new float[Math.Max(1, inFrames)];
      int framesWritten = 0;
      for (int c = 0; c < channels; c++)
      { for (int i = 0; i < inFrames; i++)
          channelInput[i] = input[inputOffset + i * channels + c];

        int generated = 0;
        fixed (float* inPtr = channelInput)
        { SRC_DATA data = new SRC_DATA();
          data.data_in = inPtr;
          data.data_out = this.m_buffers[c];
          data.input_frames = (IntPtr)inFrames;
          data.output_frames = (IntPtr)maxOutFrames;
          data.end_of_input = endOfInput ? 1 : 0;
          data.src_ratio = this.factor;
          // The converter may stop early when it holds samples back; call again until the
          // input is used up and, at the end of input, until nothing more comes out.
          while (true)
          { int error = src_process(this.m_handles[c], ref data);
            if (error != 0)
              throw new InvalidOperationException("Src: " + Marshal.PtrToStringAnsi(src_strerror(error)));
            int used = (int)data.input_frames_used;
            int gen = (int)data.output_frames_gen;
            generated += gen;
            // Steps past the consumed input and the produced output so the next src_process call
            // continues where this one stopped.
            data.data_in += used;
            data.input_frames = (IntPtr)((int)data.input_frames - used);
            data.data_out += gen;
            data.output_frames = (IntPtr)(maxOutFrames - generated);
            // Stops when the output room is full, or when a call neither consumed nor produced
            // anything, which is how a drained flush ends.
            if ((int)data.output_frames <= 0 || (used == 0 && gen == 0))
              break;
          }
        }

        float* buffer = this.m_buffers[c];
        for (int i = 0; i < generated; i++)
          output[outputOffset + i * channels + c] = buffer[i];
        // Channels are converted independently, so the largest count is reported.
        framesWritten = Math.Max(framesWritten, generated);

        // Progress is reported per channel: with two channels it reports 50, then 100. A true
        // return stops before the next channel, and the frames converted so far are returned.
        if (progress != null && progress((uint)((c + 1) * 100 / channels), "Resampling"))
        { wasCancelled = true;
          break;
        }
      }
      return framesWritten;
    } //Process

    // Frees the converters and their buffers; safe to call more than once.
    private unsafe void ReleaseBuffers()
    { if (this.m_handles != null)
      { for (int c = 0; c < this.m_channels; c++)
          if (this.m_handles[c] != null)
            src_delete(this.m_handles[c]);
        // The loops use m_channels, which must still hold the count used at allocation.
        Marshal.FreeHGlobal((IntPtr)this.m_handles);
        this.m_handles = null;
      }
      if (this.m_buffers != null)
      { for (int c = 0; c < this.m_channels; c++)
          if (this.m_buffers[c] != null)
            Marshal.FreeHGlobal((IntPtr)this.m_buffers[c]);
        Marshal.FreeHGlobal((IntPtr)this.m_buffers);
        this.m_buffers = null;
      }
      this.m_outputBufferSize = 0;
    } //ReleaseBuffers
  } //Src
} //namespace
