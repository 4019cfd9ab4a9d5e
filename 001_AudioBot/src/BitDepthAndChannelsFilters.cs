/*
 * Two filters each keep one flag per supported audio value plus an Any flag, and convert between
 * those flags and a list of numbers. Each getter builds the list from the flags and returns an
 * empty list while Any is set. Each setter rebuilds the flags from a list and treats an empty list
 * as Any. So an empty list and Any mean the same thing in both directions, and the individual
 * flags only count once Any is cleared.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using cylerelAudioExporter;

namespace AudioBot
{
    public class BitDepthFilter
    {
        /// <summary>
        /// Starts true, so a new filter reports an empty list until Any is cleared.
        /// </summary>
        private bool m_bAny = true;
        private bool m_b8bit;
        private bool m_b16bit;
        private bool m_b24bit;
        private bool m_b32bit;

        public bool Any
        {
            get { return m_bAny; }
            set { m_bAny = value; }
        }
        public bool Bit8
        {
            get { return m_b8bit; }
            set { m_b8bit = value; }
        }
        public bool Bit16
        {
            get { return m_b16bit; }
            set { m_b16bit = value; }
        }
        public bool Bit24
        {
            get { return m_b24bit; }
            set { m_b24bit = value; }
        }
        public bool Bit32
        {
            get { return m_b32bit; }
            set { m_b32bit = value; }
        }

        public List<UInt32> Bits
        {
            get
            {
                List<UInt32> lstBits = new List<uint>();
                // While Any is true the per-depth flags are ignored even if some are set, because
                // the Any setter does not clear them.
                if (m_bAny == false)
                {
                    if (m_b8bit == true)
                        lstBits.Add(8);
                    if (m_b16bit == true)
                        lstBits.Add(16);
                    if (m_b24bit== true)
                        lstBits.Add(24);
                    if (m_b32bit == true)
                        lstBits.Add(32);
                }

                // Values come out in ascending order; for example Bit8 and Bit24 set with Any
                // false give [8, 24].
                return lstBits;
            }
            set
            {
                // All flags are cleared first, so the result depends only on the given list and
                // not on earlier settings.
                m_b8bit = m_b16bit = m_b24bit = m_b32bit = false;
                // Any depends on the count alone. A list holding only unmatched values such as
                // [12] clears Any but sets no flag, so the getter then returns an empty list.
                m_bAny = (value.Count == 0);

                // Duplicates just set the same flag again, so [16, 16] acts like [16].
                foreach (uint bitDepth in value)
                {
                    if (bitDepth == 8)
                        m_b8bit = true;
                    if (bitDepth == 16)
                        m_b16bit = true;
                    if (bitDepth == 24)
                        m_b24bit = true;
                    if (bitDepth == 32)
                        m_b32bit = true;
                }
            }
        }
    }
    /// <summary>
    /// Channel-count filter with the same Any and flag rules as the bit-depth filter.
    /// </summary>
    public class ChannelsFilter
    {
        private bool m_bAny = true;
        private bool m_bMono;
        private bool m_bStereo;
        private bool m_bQuad;
        private bool m_bSurround51;
        private bool m_bSurround71;


        public bool Any
        {
            get { return m_bAny; }
            set { m_bAny = value; }
        }
        public bool Mono
        {
            get { return m_bMono; }
            set { m_bMono = value; }
        }
        public bool Stereo
        {
            get { return m_bStereo; }
            set { m_bStereo = value; }
        }
        public bool Quad
        {
            get { return m_bQuad; }
            set { m_bQuad = value; }
        }
        public bool Surround51
        {
            get { return m_bSurround51; }
            set { m_bSurround51 = value; }
        }
        public bool Surround71
        {
            get { return m_bSurround71; }
            set { m_bSurround71 = value; }
        }

        public List<UInt32> Numbers
        {
            get
            {
                List<UInt32> lstChannels = new List<uint>();
                if (m_bAny == false)
                {
                    if (m_bMono == true)
                        lstChannels.Add(1);
                    if (m_bStereo == true)
                        lstChannels.Add(2);
                    if (m_bQuad == true)
                        lstChannels.Add(4);
                    // The 5.1 and 7.1 layouts are stored as their channel totals, 6 and 8.
                    if (m_bSurround51 == true)
                        lstChannels.Add(6);
                    if (m_bSurround71 == true)
                        lstChannels.Add(8);
                }
                return lstChannels;
            }
            set
            {
                m_bMono = m_bStereo = m_bQuad = m_bSurround51 = m_bSurround71 = false;
                // An empty list turns on Any; values other than 1, 2, 4, 6 and 8 are skipped by
                // the loop below.
                m_bAny = (value.Count == 0);

                foreach (uint channelCount in value)
                {
                    if (channelCount == 1)
                        m_bMono = true;
                    if (channelCount == 2)
                        m_bStereo = true;
                    if (channelCount == 4)
                        m_bQuad = true;
                    if (channelCount == 6)
                        m_bSurround51 = true;
                    if (channelCount == 8)
                        m_bSurround71 = true;
                }
            }
        }
    }
}
