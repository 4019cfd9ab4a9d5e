using System;

namespace cylerel
{
    /// <summary>
    /// A labelled stretch of a signal, from StartOffset to EndOffset (in samples), carrying data of type T.
    /// </summary>
    [Serializable()]
    public class Segment<T>
    {
        public string Label;
        public uint StartOffset;
        public uint EndOffset;
        public T Data;

        public Segment()
        {
            Label = "";
        }

        public Segment(string label, uint startOffset, uint endOffset, T data)
        {
            Label = label;
            StartOffset = startOffset;
            EndOffset = endOffset;
            Data = data;
        }
    }
}
