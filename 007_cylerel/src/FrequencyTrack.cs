using System;
using System.Collections.Generic;

namespace cylerel
{
    /// <summary>
    /// One point of a frequency track.
    /// </summary>
    [Serializable()]
    public struct FrequencyTrackPoint
    {
        /// <summary>The position in samples.</summary>
        public uint Offset;
        public float Frequency;
        public float Magnitude;

        public FrequencyTrackPoint(uint offset, float frequency, float magnitude)
        {
            Offset = offset;
            Frequency = frequency;
            Magnitude = magnitude;
        }
    }

    /// <summary>
    /// A partial followed over time: its points in order of offset.
    /// </summary>
    [Serializable()]
    public class FrequencyTrack
    {
        private List<FrequencyTrackPoint> m_points = new List<FrequencyTrackPoint>();

        public int Length
        {
            get { return m_points.Count; }
        }

        public void AddPoint(uint offset, float frequency, float magnitude)
        {
            m_points.Add(new FrequencyTrackPoint(offset, frequency, magnitude));
        }

        public FrequencyTrackPoint GetPoint(int index)
        {
            return m_points[index];
        }
    }
}
