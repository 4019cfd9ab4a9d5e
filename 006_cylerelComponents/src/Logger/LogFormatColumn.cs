using System;

namespace cylerel.Components.Logger
{
    /// <summary>
    /// Defines the arrangement of the data when spooling the logging stream to file
    /// </summary>
    public class LogFormatColumn
    {
        /// <summary>
        /// Column value types
        /// </summary>
        public enum ColumnType
        {
            /// <summary>
            /// No data is valid to be printed in this column, the column will not be output, regardless of the width.
            /// </summary>
            None,

            /// <summary>
            /// The date and time the message was sent (formatted YYYY-MM-DD HH:MM:SS.XX)
            /// </summary>
            DateAndTime,

            /// <summary>
            /// The message priority
            /// </summary>
            Priority,

            /// <summary>
            /// The application-defined logging category that this message belongs to
            /// </summary>
            Category,

            /// <summary>
            /// The string message
            /// </summary>
            Text
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of data to print</param>
        /// <param name="width">Width of the column in characters</param>
        public LogFormatColumn(ColumnType type, uint width)
        {
            // The type is stored without checks, so None is accepted here like any other value.
            this.Column = type;
            // Width is unsigned, so a negative width cannot be passed; 0 and very large widths are
            // stored as given, with no clamping here.
            this.Width = width;
        }

        #region Public Properties

        /// <summary>
        /// The column type
        /// </summary>
        public ColumnType Column { get; set; }

        /// <summary>
        /// The column width, if set to 0 the column won't be output, note: the last column will always minimally
        /// print 1 character, even if a larger size is specified in the width property, so that all log messages
        /// can be output at least in some fashion. All other message types are expanded or contracted to meet the
        /// size of the width property.
        /// </summary>
        public uint Width { get; set; }

        #endregion
    }
}
