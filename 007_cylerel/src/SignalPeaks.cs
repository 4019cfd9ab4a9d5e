/*
 * Reduces one or more signals of equal rate and length to pairs of minimum and maximum values, one
 * pair per block of samples. The constructors that take signals all go through
 * InitFromSignalRange; when it rejects its input, the arrays are still allocated at the requested
 * count and left at zero. With several signals, each block's min and max span every signal.
 */
using System;



namespace cylerel
{
    [Serializable()]
    public class SignalPeaks
    {
        private float[] m_min;
        private float[] m_max;

        public float[] Min
        {
            set { m_min = value; }
            get { return m_min; }
        }
        public float[] Max
        {
            set { m_max = value; }
            get { return m_max; }
        }


        public SignalPeaks()
        {
        }

        public SignalPeaks(uint numPeaks)
        {
            m_min = new float[numPeaks];
            m_max = new float[numPeaks];
        }

        public SignalPeaks(Signal signal, uint numPeaks)
        {
            uint offsetStart = 0;
            uint offsetEnd = signal.Length;
            Signal[] signals = new Signal[1];
            signals[0] = signal;
            if (!InitFromSignalRange(signals, numPeaks, ref offsetStart, ref offsetEnd))
            {
                m_min = new float[numPeaks];
                m_max = new float[numPeaks];
            }
        }

        public SignalPeaks(Signal signal, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            Signal[] signals = new Signal[1];
            signals[0] = signal;
            if (!InitFromSignalRange(signals, numPeaks, ref offsetStart, ref offsetEnd))
            {
                m_min = new float[numPeaks];
                m_max = new float[numPeaks];
            }
        }

        public SignalPeaks(Signal[] signals, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            if (!InitFromSignalRange(signals, numPeaks, ref offsetStart, ref offsetEnd))
            {
                m_min = new float[numPeaks];
                m_max = new float[numPeaks];
            }
        }

        /// <summary>
        /// Offsets are sample indices and are passed by ref because a sub-range is snapped to the
        /// block grid and written back. The arrays may end up shorter than numPeaks.
        /// </summary>
        private bool InitFromSignalRange(Signal[] signals, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            if (signals == null || signals.Length == 0 || numPeaks == 0 || offsetStart > signals[0].Length || offsetEnd > signals[0].Length || offsetStart > offsetEnd)
                return false;

            // Compares every pair, so each signal must share the first one's sample rate and
            // length.
            foreach (Signal signal1 in signals)
            {
                if (signal1 == null)
                    return false;
                foreach (Signal signal2 in signals)
                {
                    if (signal2 == null)
                        return false;
                    if (signal1.SampleRate != signal2.SampleRate)
                        return false;
                    if (signal1.Length != signal2.Length)
                        return false;
                }
            }

            // An empty range is rejected unless it is 0..0, which means the whole signal.
            if ((offsetStart > 0) && (offsetStart == offsetEnd))
                return false;

            if (offsetStart == 0 && offsetEnd == 0)
                offsetEnd = signals[0].Length;

            uint numPeaksDone = numPeaks;
            uint blockSize = 0;
            uint sampleIndex = 0;

            // When the range has fewer samples than peaks, each sample becomes its own peak: range
            // 0..5 with 10 peaks gives 5 peaks of block size 1.
            if (offsetEnd - offsetStart < numPeaksDone)
            {
                numPeaksDone = offsetEnd - offsetStart;
                m_min = new float[numPeaksDone];
                m_max = new float[numPeaksDone];
                blockSize = 1;
                sampleIndex = offsetStart;
            }
            else
            {
                // For the whole signal, 1000 samples and 300 peaks give a block size of
                // ceil(1000/300) = 4.
                blockSize = (uint)Math.Ceiling((float)signals[0].Length / (float)numPeaksDone);
                if ((offsetStart != 0) || (offsetEnd != signals[0].Length))
                {
                    blockSize = (uint)Math.Ceiling((float)(offsetEnd - offsetStart) / (float)numPeaks);
                    // The start snaps down to a multiple of the block size, and the end covers
                    // numPeaks blocks clipped to the signal length: range 105..305 with 50 peaks
                    // gives block 4, start 104 and end 304.
                    sampleIndex = offsetStart / blockSize * blockSize;
                    offsetStart = sampleIndex;
                    offsetEnd = offsetStart + blockSize * numPeaks;
                    if (offsetEnd > signals[0].Length)
                        offsetEnd = signals[0].Length;
                }
                // Rounds up so a final partial block counts: (304-104+3)/4 = 50, and for the
                // 1000-sample case (1000+3)/4 = 250.
                numPeaksDone = (offsetEnd - sampleIndex + blockSize - 1) / blockSize;
                m_min = new float[numPeaksDone];
                m_max = new float[numPeaksDone];
            }

            for (uint aPeak = 0; aPeak < numPeaksDone; aPeak++)
            {
                // Extreme start values, so the first sample seen sets both min and max.
                float min = float.MaxValue;
                float max = float.MinValue;
                float aSample = 0;

                for (uint i = 0; i < blockSize; i++)
                {
                    foreach (Signal signal in signals)
                    {
                        // Past the end of the data aSample keeps its last value (0 at the start of
                        // a block), so a final partial block repeats that value instead of
                        // indexing out of range.
                        if (sampleIndex < signal.Data.Length)
                            aSample = signal.Data[sampleIndex];
                        
                        if (aSample > max)
                            max = aSample;
                        if (aSample < min)
                            min = aSample;
                    }
                    sampleIndex++;
                }
                m_min[aPeak] = min;
                m_max[aPeak] = max;
            }

            return true;
        }
    }
}
