/*
 * Holds one wave file's outcome: its path, last-write time and sample rate, plus one
 * AnalysisResult per analysis, which the analyzer adds in the order the analyses run.
 */
using System;
using System.Collections.Generic;
using cylerel.Files;

namespace cylerel.Components.Analyzer
{
	public class FileResult
	{
		private string m_fileName = "";
		public string FileName { get { return m_fileName; } set { m_fileName = value; } }

		private DateTime m_stamp;
		public DateTime Stamp { get { return m_stamp; } set { m_stamp = value; } }

		private float m_sampleRate;
		public float SampleRate { get { return m_sampleRate; } set { m_sampleRate = value; } }

		private List<AnalysisResult> m_listResults;
		public List<AnalysisResult> Results { get { return m_listResults; } set { m_listResults = value; } }

		public FileResult(string fileName, DateTime stamp)
		{
			m_fileName = fileName;
			m_stamp = stamp;
			m_listResults = new List<AnalysisResult>();
		}

		/// <summary>
		/// Returns the first result whose Analysis is == to the given one, or null when none
		/// matches.
		/// </summary>
		public AnalysisResult FindAnalysisResults(Analysis analysis)
		{
			foreach (AnalysisResult result in m_listResults)
			{
				if (result.Analysis == analysis)
				{
					return result;
				}
			}
			return null;
		}

		public static void AlignToWord(ref EndianBinaryWriter writer, long alignment)
		{
			if (writer.BaseStream.Position % alignment != 0 )
			{
				for (ushort j = 0; j < writer.BaseStream.Position % alignment ; j ++)
				{
					writer.Write((byte)0);
				}
			}
		}
	}
}
