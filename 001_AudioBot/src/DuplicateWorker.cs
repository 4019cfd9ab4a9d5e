/*
 * Finds audio files with identical sample data among Files. Headers are read first, and files
 * without a header are dropped. A pair's full sample data is loaded and compared only when frame
 * count, bit depth, sample rate and channel count all match. Matches are grouped under the earlier
 * file's index in DuplicatePaths: each group lists that file, then every copy found.
 * FoundDuplicate tells whether any group was filled.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AudioBotPlugIns;

namespace AudioBot
{
    public class DuplicateWorker : Worker
    {
        private List<string> m_files;
        private bool m_bFoundOne;
        /// <summary>
        /// One list per header except the last; an empty list at index i means header i started no
        /// group.
        /// </summary>
        private List<string>[] m_doublePaths;
        private List<AudioFile> m_waveHeaders;

        public List<string> Files
        {
            get { return m_files; }
            set { m_files = value; }
        }

        public bool FoundDuplicate
        {
            get { return m_bFoundOne; }
        }

        public List<string>[] DuplicatePaths
        {
            get { return m_doublePaths; }
        }

        public List<AudioFile> WaveHeaders
        {
            get { return m_waveHeaders; }
        }

        public override void Process(ProgressForm progressForm)
        {
            bool wasCancelled = false;
            string[] args = {"file"};

            m_waveHeaders = new List<AudioFile>();
            foreach (string file in m_files)
            {
                AudioFile a = AudioUtils.GetAudioHeader(file);

                if (a != null)
                {
                    m_waveHeaders.Add(a);
                }
            }

            m_bFoundOne = false;

            // A file already matched is skipped as a later candidate, so it joins only the first
            // group that found it.
            bool[] alreadyCounted = new bool[m_waveHeaders.Count];

            // Sized one less than the header count, e.g. 4 headers give 3 lists; with 0 or 1
            // header the array is empty and the loop below does not run.
            m_doublePaths = new List<string>[m_waveHeaders.Count > 0 ? m_waveHeaders.Count - 1 : 0];

            for (int i = 0; i < m_waveHeaders.Count - 1; i++)
            {
                m_doublePaths[i] = new List<string>();

                for (int j = i + 1; j < m_waveHeaders.Count; j++)
                {
                    // only compare with files that we are not already counted
                    // only compare equal sample lengths, bit depths and channels

                    if (false == alreadyCounted[j] &&
                        m_waveHeaders[i].Frames == m_waveHeaders[j].Frames &&
                        m_waveHeaders[i].BitDepth == m_waveHeaders[j].BitDepth &&
                        m_waveHeaders[i].SampleRate == m_waveHeaders[j].SampleRate &&
                        m_waveHeaders[i].Channels == m_waveHeaders[j].Channels)
                    {
                        // read in the data if we got that far
                        m_waveHeaders[i] = AudioUtils.GetAudioData(m_waveHeaders[i].FileName, null, out wasCancelled);
                        // Both list entries are replaced by full data objects at the same index,
                        // so later comparisons read the loaded samples.
                        m_waveHeaders[j] = AudioUtils.GetAudioData(m_waveHeaders[j].FileName, null, out wasCancelled);

                        bool found = true;
                        {
                            // Stops at the first differing sample; found stays true only when
                            // every sample of file i matches.
                            for (uint count = 0; count < m_waveHeaders[i].Samples; count++)
                            {
                                if (m_waveHeaders[i].Data[count] != m_waveHeaders[j].Data[count])
                                {
                                    found = false;
                                    break;
                                }
                            }
                        }

                        // if one is double we flag both
                        if (found)
                        {
                            alreadyCounted[i] = alreadyCounted[j] = true;

                            // The group's first file is added only with its first copy, so it
                            // appears once however many copies follow.
                            if (m_doublePaths[i].Count == 0)
                            {
                                m_doublePaths[i].Add(m_waveHeaders[i].FileName);
                            }

                            m_doublePaths[i].Add(m_waveHeaders[j].FileName);

                            m_bFoundOne = true;
                        }
                    }
                }

                // Divides by Count - 2 because i stops at Count - 2: with 5 headers, i = 3 gives 3
                // / 3 * 100 = 100.
                ushort progress = (ushort) (((float) i / (m_waveHeaders.Count - 2)) * 100);
                args[0] = m_waveHeaders[i].FileName;
                progressForm.Update(args, progress);
            }

            System.Threading.Thread.Sleep(1000);
        }
    }
}
