using System;
using System.Runtime.InteropServices;

namespace cylerel.DSP
{
  // Class for resampling
  public partial class Src: IDisposable
  {
    private double factor;
    private unsafe void** m_handles;
    private int m_channels;
    private int m_outputBufferSize;
    private unsafe float** m_buffers;

    // Constructor
    private unsafe Src()
    { this.m_handles = null;
      this.m_channels = 0;
      this.m_outputBufferSize = 0;
      this.m_buffers = null;
      // 1.0 keeps the sample count unchanged until Factor is set.
      this.factor = 1.0;
    } //Src

    // Factor shows how much samples there are now relatively original
    // ratio
    public double Factor
    { get
      { return this.factor;
      }
      // Example: converting 44100 Hz to 48000 Hz needs 48000 / 44100, about 1.088.
      set
      { this.factor = value;
      }
    } //Factor

    /// <summary>
    /// Buffers are released only when disposing is true; a call with false releases nothing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    { if (disposing)
      { this.ReleaseBuffers();
      }
    } //Dispose

    public void Dispose()
    { this.Dispose(true);
      GC.SuppressFinalize(this);
    } //Dispose

    // Purpose: Delegate for progress events. 
    // Parameters: {uint progressPercent, string taskText}
    // Progress event handler. This is raised during the 
    // resampling progress. 
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool Progress(uint progressPercent, string taskText);

  } //Src
} //namespace
