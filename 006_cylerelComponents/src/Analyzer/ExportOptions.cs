/*
 * Holds the export switches for parameters, input parameters and timestamps, which all default to
 * true, and whether timestamps are written as seconds or samples.
 */
namespace cylerel.Components.Analyzer {
	public class ExportOptions {
		public enum        TimeStampFormat { Seconds, Samples };
		private bool       m_bParameters       = true;
		private bool       m_bInputParameters  = true;
		private bool       m_bTimeStamps       = true;

		public bool ExportParameters {
			get             { 
				return m_bParameters; 
			}
			set             { 
				m_bParameters       = value; 
			}
		}

		public bool ExportInputParameters {
			get             { 
				return m_bInputParameters; 
			}
			set             { 
                m_bInputParameters  = value; 
			}
		}

		public bool ExportTimeStamps {
			get             { 
				return m_bTimeStamps;   
			}
			set             { 
				m_bTimeStamps = value;  
			}
		}

		/// <summary>
		/// This is never initialised, so it starts as Seconds, the first value of the enum.
		/// </summary>
		private TimeStampFormat m_timeStampFormat;

		public TimeStampFormat TimeFormat {
			get {
				return m_timeStampFormat;
			}
			set {
				m_timeStampFormat = value;
			}
		}
	}
}
