using System;

namespace cylerel.DSP
{
    /// <summary>
    /// A complex number of single precision. A struct, so arrays of it hold zeros from creation.
    /// </summary>
    [Serializable()]
    public struct Complex
    {
        public float Re;
        public float Im;

        public Complex(float re, float im)
        {
            Re = re;
            Im = im;
        }
    }

    /// <summary>
    /// The direction of a Fourier transform.
    /// </summary>
    public enum TransformDirection
    {
        Forward,
        Backwards
    }
}
