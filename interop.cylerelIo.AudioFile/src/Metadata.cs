using System;
using System.Collections.Generic;
using System.Reflection;

namespace cylerel.Io.Metadata
{
    /// <summary>
    /// Whether a metadata property holds a value (set) or is absent (cleared).
    /// </summary>
    public enum PropertySetState { cleared, set }

    /// <summary>
    /// Generic: the format-independent set carried between formats. Riff: what a WAV file holds.
    /// </summary>
    public enum AudioFileMetadataFormatType { Generic, Riff }

    internal interface IPropertyValue
    {
        object BoxedValue { get; }
        PropertySetState State { get; }
        IPropertyValue With(object value, PropertySetState state);
    }

    /// <summary>
    /// A value with its set state. Converts implicitly to the value and explicitly to the state.
    /// </summary>
    public struct PropertyValue<T> : IPropertyValue
    {
        private readonly T m_value;
        private readonly PropertySetState m_state;

        public PropertyValue(T value, PropertySetState state)
        {
            m_value = value;
            m_state = state;
        }

        public T Value { get { return m_value; } }
        public PropertySetState State { get { return m_state; } }
        object IPropertyValue.BoxedValue { get { return m_value; } }

        IPropertyValue IPropertyValue.With(object value, PropertySetState state)
        {
            return new PropertyValue<T>(value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T)), state);
        }

        public static implicit operator T(PropertyValue<T> p) { return p.m_value; }
        public static explicit operator PropertySetState(PropertyValue<T> p) { return p.m_state; }
        public static implicit operator PropertyValue<T>(T value) { return new PropertyValue<T>(value, PropertySetState.set); }

        public override string ToString() { return m_value == null ? "" : m_value.ToString(); }
    }

    /// <summary>
    /// The metadata formats one file carries (none for a file without metadata).
    /// </summary>
    public class AudioFileMetadata
    {
        private readonly List<AudioFileMetadataFormat> m_formats = new List<AudioFileMetadataFormat>();

        public ICollection<AudioFileMetadataFormat> Formats { get { return m_formats; } }

        public bool ContainsMetadataFormat(AudioFileMetadataFormatType type)
        {
            return GetMetadataFormat(type) != null;
        }

        /// <summary>Null when the file carries no format of this type.</summary>
        public AudioFileMetadataFormat GetMetadataFormat(AudioFileMetadataFormatType type)
        {
            return m_formats.Find(f => f.FormatType == type);
        }
    }

    /// <summary>
    /// Base of the metadata formats: properties are reached by name.
    /// </summary>
    public abstract class AudioFileMetadataFormat
    {
        public abstract AudioFileMetadataFormatType FormatType { get; }

        public bool PropertyExists(string name)
        {
            return GetType().GetProperty(name) != null;
        }

        /// <summary>
        /// Returns the value (lists are the format's own, so changes to them stick) and its state.
        /// </summary>
        public object GetPropertyValue(string name, ref PropertySetState state)
        {
            object value = Property(name).GetValue(this, null);
            if (value is IPropertyValue p)
            {
                state = p.State;
                return p.BoxedValue;
            }
            System.Collections.ICollection list = value as System.Collections.ICollection;
            state = (value == null || (list != null && list.Count == 0)) ? PropertySetState.cleared : PropertySetState.set;
            return value;
        }

        public void SetPropertyValue(string name, object value, PropertySetState state)
        {
            PropertyInfo pi = Property(name);
            object current = pi.GetValue(this, null);
            if (!(current is IPropertyValue p)) throw new ArgumentException("Metadata property " + name + " cannot be set");
            pi.SetValue(this, p.With(value, state), null);
        }

        private PropertyInfo Property(string name)
        {
            PropertyInfo pi = GetType().GetProperty(name);
            if (pi == null) throw new ArgumentException("Unknown metadata property " + name);
            return pi;
        }
    }

    /// <summary>
    /// Tags, root note, markers, regions, loops and named user data, common to all formats.
    /// </summary>
    public class AudioFileMetadataFormatGeneric : AudioFileMetadataFormat
    {
        public class AudioFileMetadataFormatUserDataText { public string Name { get; set; } public string Text { get; set; } }
        public class AudioFileMetadataFormatUserDataBinary { public string Name { get; set; } public byte[] Data { get; set; } }
        public class Marker { public string Name { get; set; } public uint Offset { get; set; } }
        public class Region { public string Text { get; set; } public uint StartOffset { get; set; } public uint EndOffset { get; set; } }
        /// <summary>A sampler loop ('smpl'): LoopType 0 forward, 1 alternating, 2 backward; Mode is the play count (0 = endless).</summary>
        public class Loop { public uint StartOffset { get; set; } public uint EndOffset { get; set; } public uint Mode { get; set; } public uint LoopType { get; set; } }

        public override AudioFileMetadataFormatType FormatType { get { return AudioFileMetadataFormatType.Generic; } }

        public PropertyValue<string> Artist { get; set; }
        public PropertyValue<string> Title { get; set; }
        public PropertyValue<string> Album { get; set; }
        public PropertyValue<string> Date { get; set; }
        public PropertyValue<string> Comment { get; set; }
        public PropertyValue<string> Track { get; set; }
        public PropertyValue<uint> RootNote { get; set; }
        public List<AudioFileMetadataFormatUserDataText> UserDataText { get; private set; } = new List<AudioFileMetadataFormatUserDataText>();
        public List<AudioFileMetadataFormatUserDataBinary> UserDataBinary { get; private set; } = new List<AudioFileMetadataFormatUserDataBinary>();
        public List<Marker> Markers { get; private set; } = new List<Marker>();
        public List<Region> Regions { get; private set; } = new List<Region>();
        public List<Loop> Loops { get; private set; } = new List<Loop>();

        /// <summary>Copies the generic part of another format (the lists are copied, their items shared).</summary>
        internal void CopyGenericFrom(AudioFileMetadataFormatGeneric source)
        {
            Artist = source.Artist; Title = source.Title; Album = source.Album; Date = source.Date;
            Comment = source.Comment; Track = source.Track; RootNote = source.RootNote;
            UserDataText = new List<AudioFileMetadataFormatUserDataText>(source.UserDataText);
            UserDataBinary = new List<AudioFileMetadataFormatUserDataBinary>(source.UserDataBinary);
            Markers = new List<Marker>(source.Markers);
            Regions = new List<Region>(source.Regions);
            Loops = new List<Loop>(source.Loops);
        }

        internal virtual AudioFileMetadataFormatGeneric Clone()
        {
            AudioFileMetadataFormatGeneric copy = new AudioFileMetadataFormatGeneric();
            copy.CopyGenericFrom(this);
            return copy;
        }
    }

    /// <summary>
    /// The metadata of a WAV file: the generic part plus the broadcast extension ('bext').
    /// </summary>
    public class AudioFileMetadataFormatWave : AudioFileMetadataFormatGeneric
    {
        public class BroadcastExtensionChunk
        {
            public PropertyValue<short> Version;
            public PropertyValue<string> Description = "", Originator = "", OriginatorReference = "", OriginationDate = "", OriginationTime = "";
            public PropertyValue<byte[]> Umid;
            public PropertyValue<float> LoudnessValue, LoudnessRange, MaxTruePeakLevel, MaxMomentaryLoudness, MaxShortTermLoudness;
            public PropertyValue<List<BroadcastExtensionCodingHistoryRow>> CodingHistory;
        }

        /// <summary>One coding history line, e.g. A=PCM,F=48000,W=24,M=stereo.</summary>
        public class BroadcastExtensionCodingHistoryRow
        {
            public PropertyValue<List<KeyValuePair<string, string>>> Variables;
        }

        public override AudioFileMetadataFormatType FormatType { get { return AudioFileMetadataFormatType.Riff; } }

        public PropertyValue<BroadcastExtensionChunk> BroadcastExtension { get; set; }

        internal override AudioFileMetadataFormatGeneric Clone()
        {
            AudioFileMetadataFormatWave copy = new AudioFileMetadataFormatWave();
            copy.CopyGenericFrom(this);
            copy.BroadcastExtension = BroadcastExtension;
            return copy;
        }
    }
}
