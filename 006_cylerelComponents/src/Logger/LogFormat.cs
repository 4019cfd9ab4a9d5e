using System;
using System.Collections.Generic;
using System.Linq;

namespace cylerel.Components.Logger
{
    /// <summary>
    /// LogFormat class, handles text formatting for the logger
    /// </summary>
    public class LogFormat
    {
        /// <summary>
        /// Default text width
        /// </summary>
        private static uint DefaultWidth = 80;
        /// <summary>
        /// Default date and time col width
        /// </summary>
        private static uint DefaultDateAndTimeWidth = 23;
        /// <summary>
        /// Default priority col width
        /// </summary>
        private static uint DefaultPriorityWidth = 4;
        /// <summary>
        /// Default category col width
        /// </summary>
        private static uint DefaultCategoryWidth = 9;
        /// <summary>
        /// Default message text width
        /// </summary>
        private static uint DefaultTextWidth = DefaultWidth - (DefaultDateAndTimeWidth + DefaultPriorityWidth + DefaultCategoryWidth);

        /// <summary>
        /// Constructor
        /// </summary>
        public LogFormat()
        {
            //Set default
            Width = DefaultWidth;
            
            //Set default format
            Format = new List<LogFormatColumn>();
            // The four default widths add up to the 80 column default: 23 + 4 + 9 + 44.
            Format.Add(new LogFormatColumn(LogFormatColumn.ColumnType.DateAndTime, DefaultDateAndTimeWidth));
            Format.Add(new LogFormatColumn(LogFormatColumn.ColumnType.Priority, DefaultPriorityWidth));
            Format.Add(new LogFormatColumn(LogFormatColumn.ColumnType.Category, DefaultCategoryWidth));
            // DefaultTextWidth is computed once from the other defaults, so changing them also
            // changes this column.
            Format.Add(new LogFormatColumn(LogFormatColumn.ColumnType.Text, DefaultTextWidth));
        }

        /// <summary>
        /// Format definition
        /// </summary>
        public List<LogFormatColumn> Format { get; set; }
        /// <summary>
        /// Message width
        /// </summary>
        public uint Width { get; set; }

        /// <summary>
        /// Gets the width of a type
        /// </summary>
        /// <param name="columnType">Type of the column</param>
        /// <returns>Width of the type, max value if not found in format</returns>
        public uint GetColumnWidth(LogFormatColumn.ColumnType columnType)
        {
            //Invalid
            if (Format == null || Format.Count == 0)
                return DefaultTextWidth;
            // Only the first column of a given type is used here, while SetColumnWidth changes
            // every column of that type.
            var column = Format.FirstOrDefault(c => c.Column == columnType);
            if (column != null)
                return column.Width;
            // uint.MaxValue means the type is absent from a non empty format. A null or empty
            // format gives the text width instead.
            return uint.MaxValue;
        }

        /// <summary>
        /// Sets the width to a column type
        /// </summary>
        /// <param name="columnType">Type of the column</param>
        /// <param name="width">Width</param>
        public void SetColumnWidth(LogFormatColumn.ColumnType columnType, uint width)
        {
            // This throws if Format has been set to null. A type that is not in the format is
            // ignored.
            foreach (LogFormatColumn column in Format)
            {
                if (column.Column == columnType)
                    column.Width = width;
            }
        }
    };
}
