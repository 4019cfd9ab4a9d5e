/*
 * Holds one analysis frame's sample offset, time stamp and plugin outputs, and serializes them
 * either as an XML frame element or as a binary record. Write and WriteBinary both read the
 * outputs' descriptor list alongside the outputs. Each descriptor's type decides how the matching
 * output is cast and laid out. The XML form puts scalar and signal outputs in attributes and list
 * or matrix outputs in child elements. The binary form writes a count and then each output in
 * stored order, with a length or its dimensions before each variable-sized block. The binary form
 * writes no type tags or option flags, so a reader must know the descriptor list and the export
 * options used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using cylerel.Files;
using System.Xml;
using cylerel.Components.PlugInManager.Objects;

namespace cylerel.Components.Analyzer
{
    /// <summary>
    /// The return data of an analyzer and it's plugins for a frame
    /// </summary>
    public class AnalysisFrameResult
    {
        #region Private Members

        /// <summary>
        /// The output types written as child elements of a frame; the others are its attributes
        /// </summary>
        private static readonly OutputType[] ElementTypes = { OutputType.Peaks, OutputType.Segments, OutputType.Spectrogram, OutputType.FrequencyTracks, OutputType.Cepstrogram };

        /// <summary>
        /// The number of samples into the processing that the frame ended
        /// </summary>
        private uint m_samplesOffset;

        /// <summary>
        /// The time in seconds (if the source media digital and reliable) that the sample ended at
        /// </summary>
        private float m_timeStamp;

        /// <summary>
        /// The results returned from an analyzer's plugins for a frame
        /// </summary>
        private PlugInOutputs m_results;

        #endregion

        #region Public Properties

        /// <summary>
        /// The number of samples into the processing that the frame ended
        /// </summary>
        public uint SamplesOffset { get { return m_samplesOffset; } set { m_samplesOffset = value; } }

        /// <summary>
        /// The time in seconds (if the source media digital and reliable) that the sample ended at
        /// </summary>
        public float TimeStamp { get { return m_timeStamp; } set { m_timeStamp = value; } }

        /// <summary>
        /// The results returned from an analyzer's plugins for a frame
        /// </summary>
        public PlugInOutputs Results { get { return m_results; } set { m_results = value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the values as given, without checks. Results must be set before Write or
        /// WriteBinary is called, because both call GetDescriptors on it.
        /// </summary>
        public AnalysisFrameResult(uint samplesOffset, float timeStamp, PlugInOutputs results)
        {
            m_samplesOffset = samplesOffset;
            m_timeStamp = timeStamp;
            m_results = results;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Renders the state of the data to a backing XmlTextWriter
        /// </summary>
        /// <param name="writer">The backing text writer to render to</param>
        public void Write(ref XmlTextWriter writer, ExportOptions options)
        {
            // Attributes on this element can only be written before its first child element
            // starts, so the Signal and fallback outputs are written before any Peaks, Segments,
            // Spectrogram, FrequencyTracks or Cepstrogram output; each group keeps the result order.
            writer.WriteStartElement("frame");

            // With ExportTimeStamps off, the frame has no time attribute. Seconds uses the current
            // culture's N6 format: under en-US, 1234.5 becomes "1,234.500000". Any other format
            // writes the raw sample offset, such as "48000".
            if (options.ExportTimeStamps)
                if (options.TimeFormat == TimeFormatTypes.Seconds)
                    writer.WriteAttributeString("time", m_timeStamp.ToString("N6"));
                else
                    writer.WriteAttributeString("time", m_samplesOffset.ToString());

            // Descriptor k describes output k, so the list must have at least Count entries, in
            // the same order as the outputs.
            List<PlugInOutput> descriptors = m_results.GetDescriptors();

            // The key is false for attribute types and true for element types, and OrderBy is
            // stable. For outputs [Peaks, Float, Signal] the keys are true, false, false, so the
            // visit order is 1, 2, 0.
            foreach (ushort i in Enumerable.Range(0, (int)m_results.Count).OrderBy(k => Array.IndexOf(ElementTypes, descriptors[k].m_type) >= 0))
            {
                // s collects the comma-joined text for a Signal output; the Spectrogram and
                // Cepstrogram branches reset it for each frame.
                String s = "";

                OutputType type = descriptors[i].m_type;

                if (type == OutputType.Peaks)
                {
                    // Each peak becomes an empty Peak element. Its numbers are formatted with the
                    // current culture, unlike the signal and bin values below, which use the
                    // invariant culture.
                    writer.WriteStartElement("Peaks");

                    // The cast throws InvalidCastException if the output stored under a Peaks
                    // descriptor is not a List<SpectralPeak>. Every cast below has the same
                    // requirement for its own type.
                    foreach (SpectralPeak peak in (List<SpectralPeak>)m_results[i])
                    {
                        writer.WriteStartElement("Peak");
                        writer.WriteAttributeString("frequency", peak.frequency.ToString());
                        writer.WriteAttributeString("magnitude", peak.magnitude.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                else if (type == OutputType.Segments)
                {
                    writer.WriteStartElement("Segments");

                    foreach (Segment<float> segment in (List<Segment<float>>)m_results[i])
                    {
                        writer.WriteStartElement("Segment");

                        writer.WriteAttributeString("label", segment.Label);
                        // Offsets and data are formatted with the current culture.
                        writer.WriteAttributeString("start", segment.StartOffset.ToString());
                        writer.WriteAttributeString("end", segment.EndOffset.ToString());
                        writer.WriteAttributeString("data", segment.Data.ToString());

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                else if (type == OutputType.Signal)
                {
                    float[] signal = (float[])m_results[i];

                    // Values are joined with commas, with no trailing comma, in the invariant
                    // culture: {0.5, 1, -2} gives "0.5,1,-2". An empty array gives an empty
                    // attribute value.
                    for (uint j = 0; j < signal.Length; ++j)
                    {
                        s += signal[j].ToString(CultureInfo.InvariantCulture);
                        if (j != signal.Length - 1)
                            s += ",";
                    }

                    // The attribute takes the descriptor's name rather than a fixed one.
                    writer.WriteAttributeString(descriptors[i].m_name, s);
                }
                else if (type == OutputType.Spectrogram)
                {
                    writer.WriteStartElement("Spectrogram");

                    Spectrogram spectrogram = (Spectrogram)m_results[i];
                    int frameCount = spectrogram.Frames.Length;
                    // The bin count comes only from the first frame. The spectrogram therefore
                    // needs at least one frame, or Frames[0] throws, and every frame needs at
                    // least that many magnitudes; any extra magnitudes are not written.
                    int binCount = spectrogram.Frames[0].Magnitudes.Length;

                    // These attributes must come before the frame children. The name "bins" holds
                    // the count here and the comma-joined values on each child frame.
                    writer.WriteAttributeString("frames", frameCount.ToString());
                    writer.WriteAttributeString("bins", binCount.ToString());

                    // Each spectrogram frame becomes one child frame element. For 2 frames of 3
                    // bins the output is frames="2" bins="3", then two frame elements each with
                    // bins such as "0.1,0.2,0.3".
                    for (int j = 0; j < frameCount; ++j)
                    {
                        writer.WriteStartElement("frame");

                        s = "";
                        for (int k = 0; k < binCount; ++k)
                        {
                            s += spectrogram.Frames[j].Magnitudes[k].ToString(CultureInfo.InvariantCulture);
                            if (k != binCount - 1)
                                s += ",";
                        }

                        writer.WriteAttributeString("bins", s);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                else if (type == OutputType.FrequencyTracks)
                {
                    writer.WriteStartElement("FrequencyTracks");

                    List<FrequencyTrack> frequencyTracks = (List<FrequencyTrack>)m_results[i];

                    for (int j = 0; j < frequencyTracks.Count; ++j)
                    {
                        writer.WriteStartElement("FrequencyTrack");

                        // GetPoint(k) is called once for each of the three attributes. A track
                        // with Length 0 yields an empty FrequencyTrack element.
                        for (int k = 0; k < frequencyTracks[j].Length; ++k)
                        {
                            writer.WriteStartElement("FrequencyTrackPoint");
                            writer.WriteAttributeString("offset", frequencyTracks[j].GetPoint(k).Offset.ToString());
                            writer.WriteAttributeString("frequency", frequencyTracks[j].GetPoint(k).Frequency.ToString());
                            writer.WriteAttributeString("magnitude", frequencyTracks[j].GetPoint(k).Magnitude.ToString());
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                else if (type == OutputType.Cepstrogram)
                {
                    // Uses the same layout and first-frame precondition as Spectrogram, but under
                    // a Cepstrogram element.
                    writer.WriteStartElement("Cepstrogram");

                    Cepstrogram cepstrogram = (Cepstrogram)m_results[i];
                    int frameCount = cepstrogram.Frames.Length;
                    int binCount = cepstrogram.Frames[0].Magnitudes.Length;

                    writer.WriteAttributeString("frames", frameCount.ToString());
                    writer.WriteAttributeString("bins", binCount.ToString());

                    for (int j = 0; j < frameCount; ++j)
                    {
                        writer.WriteStartElement("frame");

                        s = "";
                        for (int k = 0; k < binCount; ++k)
                        {
                            s += cepstrogram.Frames[j].Magnitudes[k].ToString(CultureInfo.InvariantCulture);
                            if (k != binCount - 1)
                                s += ",";
                        }

                        writer.WriteAttributeString("bins", s);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                else
                    writer.WriteAttributeString(descriptors[i].m_name, m_results[i].ToString());
            }

            // Closes the frame element. All attribute outputs, including the ToString fallback for
            // other types, were written before the first child element.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Renders the state of the data to a backing EndianBinaryWriter
        /// </summary>
        /// <param name="writer">The backing binary writer to render to</param>
        public void WriteBinary(ref EndianBinaryWriter writer, ExportOptions options)
        {
            // No flag marks the time, so a reader must know ExportTimeStamps and TimeFormat.
            // Seconds writes the float time stamp; any other format writes the uint sample offset.
            if (options.ExportTimeStamps)
                if (options.TimeFormat == TimeFormatTypes.Seconds)
                    writer.Write(m_timeStamp);
                else
                    writer.Write(m_samplesOffset);

            List<PlugInOutput> descriptors = m_results.GetDescriptors();

            // The output count comes next, then each output in stored order. Unlike Write, the
            // outputs are not regrouped.
            writer.Write(m_results.Count);

            for (ushort i = 0; i < m_results.Count; ++i)
            {
                OutputType type = descriptors[i].m_type;

                if (type == OutputType.Peaks)
                {
                    List<SpectralPeak> peaks = (List<SpectralPeak>)m_results[i];

                    // Each list or array is preceded by its length as a uint, so a reader can size
                    // it before reading. Peaks follow as frequency and magnitude pairs.
                    writer.Write((uint)peaks.Count);
                    foreach (SpectralPeak peak in peaks)
                    {
                        writer.Write(peak.frequency);
                        writer.Write(peak.magnitude);
                    }
                }
                else if (type == OutputType.Signal)
                {
                    float[] signal = (float[])m_results[i];

                    writer.Write((uint)signal.Length);
                    for (uint j = 0; j < signal.Length; ++j)
                        writer.Write(signal[j]);
                }
                else if (type == OutputType.Float)
                {
                    // Unboxing requires the stored object to be exactly a boxed float; a boxed
                    // double throws InvalidCastException.
                    writer.Write((float)m_results[i]);
                }
                else if (type == OutputType.Integer)
                {
                    // Likewise, the stored object must be a boxed uint; a boxed int throws
                    // InvalidCastException.
                    writer.Write((uint)m_results[i]);
                }
                else if (type == OutputType.Segments)
                {
                    List<Segment<float>> segments = (List<Segment<float>>)m_results[i];

                    writer.Write((uint)segments.Count);
                    foreach (Segment<float> segment in segments)
                    {
                        writer.Write(segment.Label);
                        writer.Write(segment.StartOffset);
                        writer.Write(segment.EndOffset);
                    }
                }
                else if (type == OutputType.Spectrogram)
                {
                    Spectrogram spectrogram = (Spectrogram)m_results[i];

                    int frameCount = spectrogram.Frames.Length;
                    // Has the same first-frame precondition as Write. Values follow frame by
                    // frame: 2 frames of 3 bins give 2, then 3, then six magnitudes.
                    int binCount = spectrogram.Frames[0].Magnitudes.Length;

                    writer.Write((uint)frameCount);
                    writer.Write((uint)binCount);

                    for (int j = 0; j < frameCount; ++j)
                        for (int k = 0; k < binCount; ++k)
                            writer.Write(spectrogram.Frames[j].Magnitudes[k]);
                }
                else if (type == OutputType.FrequencyTracks)
                {
                    List<FrequencyTrack> frequencyTracks = (List<FrequencyTrack>)m_results[i];

                    // Writes the track count, then for each track its point count and that many
                    // offset, frequency and magnitude triples.
                    writer.Write((uint)frequencyTracks.Count);

                    for (int j = 0; j < frequencyTracks.Count; ++j)
                    {
                        writer.Write((uint)frequencyTracks[j].Length);

                        for (int k = 0; k < frequencyTracks[j].Length; ++k)
                        {
                            writer.Write(frequencyTracks[j].GetPoint(k).Offset);
                            writer.Write(frequencyTracks[j].GetPoint(k).Frequency);
                            writer.Write(frequencyTracks[j].GetPoint(k).Magnitude);
                        }
                    }
                }
                else if (type == OutputType.Cepstrogram)
                {
                    Cepstrogram cepstrogram = (Cepstrogram)m_results[i];

                    int frameCount = cepstrogram.Frames.Length;
                    int binCount = cepstrogram.Frames[0].Magnitudes.Length;

                    writer.Write((uint)frameCount);
                    writer.Write((uint)binCount);

                    for (int j = 0; j < frameCount; ++j)
                        for (int k = 0; k < binCount; ++k)
                            writer.Write(cepstrogram.Frames[j].Magnitudes[k]);
                }
            }
        }

        #endregion
    }
}
