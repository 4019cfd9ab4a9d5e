using System.Collections.Generic;

namespace AudioBot
{
    public class FormatFilter
    {
        /// <summary>Gets and sets whether Wave files are to be analysed.</summary>
        public bool Wave { get { return m_bWave; } set { m_bWave = value; } }

        /// <summary>Gets and sets whether AIFF files are to be analysed.</summary>
        public bool Aiff { get { return m_bAiff; } set { m_bAiff = value; } }

        /// <summary>Gets and sets whether MP3 files are to be analysed.</summary>
        public bool MP3 { get { return m_bMP3; } set { m_bMP3 = value; } }

        /// <summary>Gets and sets whether Ogg Vorbis files are to be analysed.</summary>
        public bool OggVorbis { get { return m_bOggVorbis; } set { m_bOggVorbis = value; } }

        /// <summary>Gets and sets whether FLAC files are to be analysed.</summary>
        public bool Flac { get { return m_bFlac; } set { m_bFlac = value; } }

        /// <summary>Gets a list of the valid audio file formats.</summary>
        public List<string> Formats
        {
            get 
            {
                // The list is built fresh on each get, in a fixed order, so changing it does not
                // change the filter; only the setter does.
                List<string> l = new List<string>();

                if (m_bWave) l.Add(".wav");
                if (m_bAiff) l.Add(".aif");
                if (m_bMP3) l.Add(".mp3");
                if (m_bOggVorbis) l.Add(".ogg");
                if (m_bFlac) l.Add(".flac");

                return l;
            }
            set
            {
                // Every format is cleared first so the list fully replaces the current choice; an
                // empty list leaves no format selected.
                m_bWave = m_bAiff = m_bMP3 = m_bOggVorbis = m_bFlac = false;

                foreach(string extension in value)
                {
                    // Extensions match exactly and are case-sensitive, so ".WAV" or ".aiff" is
                    // ignored without notice.
                    if (extension == ".wav") m_bWave = true;
                    if (extension == ".aif") m_bAiff = true;
                    if (extension == ".mp3") m_bMP3 = true;
                    if (extension == ".ogg") m_bOggVorbis = true;
                    if (extension == ".flac") m_bFlac = true;
                }
            }
        }

        /// <summary>
        /// All formats are analysed by default.
        /// </summary>
        private bool m_bWave = true;
        private bool m_bAiff = true;
        private bool m_bMP3 = true;
        private bool m_bOggVorbis = true;
        private bool m_bFlac = true;
    }

    public class MetaDataFilter
    {
        /// <summary>Gets and sets whether files with tags are to be analysed.</summary>
        public bool With { get { return m_bWith; } set { m_bWith = value; } }

        /// <summary>Gets and sets whether files without tags are to be analysed.</summary>
        public bool Without { get { return m_bWithout; } set { m_bWithout = value; } }

        /// <summary>
        /// Both tagged and untagged files are analysed by default.
        /// </summary>
        private bool m_bWith = true;
        private bool m_bWithout = true;
    }

    public class SampleRateFilter
    {
        /// <summary>Gets and sets whether any sample rate is accepted.</summary>
        public bool Any { get { return m_bAny; } set { m_bAny = value; } }

        /// <summary>Gets and sets whether files with a sample rate of 8000 Hz are to be analysed.</summary>
        public bool SR8kHz { get { return m_b8kHz; } set { m_b8kHz = value; } }

        /// <summary>Gets and sets whether files with a sample rate of 11025 Hz are to be analysed.</summary>
        public bool SR11kHz { get { return m_b11kHz; } set { m_b11kHz = value; } }

        /// <summary>Gets and sets whether files with a sample rate of 22050 Hz are to be analysed.</summary>
        public bool SR22kHz { get { return m_b22kHz; } set { m_b22kHz = value; } }

        /// <summary>Gets and sets whether files with a sample rate of 44100 Hz are to be analysed.</summary>
        public bool SR44kHz { get { return m_b44kHz; } set { m_b44kHz = value; } }

        /// <summary>Gets and sets whether files with a sample rate of 48000 Hz are to be analysed.</summary>
        public bool SR48kHz { get { return m_b48kHz; } set { m_b48kHz = value; } }

        /// <summary>Gets and sets whether files with a sample rate of 96000 Hz are to be analysed.</summary>
        public bool SR96kHz { get { return m_b96kHz; } set { m_b96kHz = value; } }

        public List<float> Frequencies
        {
            get
            {
                List<float> l = new List<float>();

                // While Any is set the list is empty, which is the same form the setter takes to
                // mean "any rate", so a get followed by a set keeps Any on.
                if (!m_bAny)
                {
                    if (m_b8kHz) l.Add(8000.0F);
                    if (m_b11kHz) l.Add(11025.0F);
                    if (m_b22kHz) l.Add(22050.0F);
                    if (m_b44kHz) l.Add(44100.0F);
                    if (m_b48kHz) l.Add(48000.0F);
                    if (m_b96kHz) l.Add(96000.0F);
                }

                return l;
            }
            set
            {
                m_b8kHz = m_b11kHz = m_b22kHz = m_b44kHz = m_b48kHz = m_b96kHz = false;
                // An empty list is read as "any rate", so setting an empty list turns Any on; any
                // non-empty list turns it off, even one holding no standard rate. For example,
                // setting { 12000 } leaves every rate flag false and Any false.
                m_bAny = value.Count == 0;

                foreach (float f in value)
                {
                    // Rates match only by exact float equality, so 44100.5 or any rate outside the
                    // six listed is dropped without notice.
                    if (f == 8000.0F) m_b8kHz = true;
                    if (f == 11025.0F) m_b11kHz = true;
                    if (f == 22050.0F) m_b22kHz = true;
                    if (f == 44100.0F) m_b44kHz = true;
                    if (f == 48000.0F) m_b48kHz = true;
                    if (f == 96000.0F) m_b96kHz = true;
                }
            }
        }

        /// <summary>
        /// By default any rate is accepted and no single rate is chosen.
        /// </summary>
        private bool m_bAny = true;
        private bool m_b8kHz = false;
        private bool m_b11kHz = false;
        private bool m_b22kHz = false;
        private bool m_b44kHz = false;
        private bool m_b48kHz = false;
        private bool m_b96kHz = false;
    }
}
