/*
 * Shows one audio file's waveform and its path, format and file labels, with Play, Loop and Stop
 * buttons. When given a folder's file list, it also picks the next file in sequential, shuffle or
 * random order. Each load goes through DisplayNewWaveFile, which reads the data through
 * AudioUtils, assigns AudioFile to split it into per-channel signals, updates the labels and
 * raises WaveformChanged. Playback goes through the shared Program.Playback, and a timer polls its
 * engine mode to keep the Stop button's enabled state current. Files must be set before FolderPath
 * gets a non-empty value, because that setter sizes its state from Files and loads a file at once.
 */
namespace AudioBot.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using cylerel;
    using cylerel.Controls;

    public class WaveInfoControl : UserControl
    {
        private AudioBotPlugIns.AudioFile m_audioFile;
        private FolderPlayMode m_folderPlayMode;
        private string[] m_files;
        /// <summary>
        /// Shuffle-mode flags, one per entry of m_files, marking the files already picked in the
        /// current cycle.
        /// </summary>
        private bool[] m_played;
        /// <summary>
        /// Next index for sequential mode; it wraps back to 0 after the last file.
        /// </summary>
        private int m_indexToPlay;
        /// <summary>
        /// Number of true entries in m_played, which limits the range of the shuffle pick.
        /// </summary>
        private int m_numPlayed;
        private string m_path = "";
        private string m_folderPath = "";
        private string m_fileInfo = "";
        private string m_audioInfo = "";
        private Random m_random = new Random();
        private IContainer components;
        private Label m_labelFileInfo;
        private Label m_labelPath;
        private Label m_labelAudioInfo;
        private SignalDisplay signalDisplay1;
        private cylerelButton m_btnPlay;
        private cylerelButton m_btnLoop;
        private cylerelButton m_btnStop;
        private Timer m_timer;
        private cylerelButton m_btnSequential;
        private cylerelButton m_btnShuffle;
        private cylerelButton m_btnRandom;

        /// <summary>
        /// Raised with the file name after a file is displayed, and with an empty name when
        /// AudioFile is set to null.
        /// </summary>
        public event EventHandler WaveformChanged;

        public AudioBotPlugIns.AudioFile AudioFile
        {
            get
            {
                return this.m_audioFile;
            }
            set
            {
                // Mono data is used as it is, while multi-channel data is interleaved frame by
                // frame and is split into one Signal per channel below.
                if (value != null)
                {
                    this.m_audioFile = value;
                    if (this.m_audioFile.Channels == 1)
                    {
                        this.signalDisplay1.Signals = new Signal[] { new Signal(this.m_audioFile.Data, (float) this.m_audioFile.SampleRate) };
                    }
                    else
                    {
                        this.signalDisplay1.Signals = new Signal[this.m_audioFile.Channels];
                        for (int i = 0; i < this.m_audioFile.Channels; i++)
                        {
                            float[] fa = new float[this.m_audioFile.Frames];
                            for (int j = 0; j < this.m_audioFile.Frames; j++)
                            {
                                // Example: in stereo, frame 3 of channel 1 reads Data[3 * 2 + 1],
                                // which is Data[7].
                                fa[j] = this.m_audioFile.Data[(j * this.m_audioFile.Channels) + i];
                            }
                            this.signalDisplay1.Signals[i] = new Signal(fa, (float) this.m_audioFile.SampleRate);
                        }
                    }
                    // Resets the view to the whole file, from frame 0 to Frames - 1.
                    this.signalDisplay1.DisplayStartOffset = 0;
                    this.signalDisplay1.DisplayEndOffset = this.m_audioFile.Frames - 1;
                    this.signalDisplay1.Invalidate();
                }
                else
                {
                    // Clearing stops playback and announces an empty file name, but leaves the
                    // label texts as they were.
                    this.signalDisplay1.Signals = null;
                    Program.Playback.StopSignal();
                    this.m_audioFile = null;
                    WaveformEventArgs e = new WaveformEventArgs();
                    e.FileName = "";
                    this.OnWaveformChanged(e);
                    AudioUtils.fileInfoRead = null;
                }
            }
        }

        public FolderPlayMode FolderMode
        {
            get
            {
                return this.m_folderPlayMode;
            }
            set
            {
                this.m_folderPlayMode = value;
            }
        }

        public string[] Files
        {
            get
            {
                return this.m_files;
            }
            set
            {
                this.m_files = value;
            }
        }

        public string FolderPath
        {
            get
            {
                return this.m_folderPath;
            }
            set
            {
                this.m_folderPath = value;
                // An empty path means single-file mode, so the folder-mode buttons are hidden and
                // the waveform is drawn in orange. Any other value shows those buttons and draws
                // it in white. It also starts a fresh shuffle cycle, resets the sequential index
                // and loads a file in the current mode, without forcing playback.
                if (this.m_folderPath == "")
                {
                    this.m_btnSequential.Visible = false;
                    this.m_btnShuffle.Visible = false;
                    this.m_btnRandom.Visible = false;
                    this.signalDisplay1.SignalColor1 = Color.DarkOrange;
                    this.signalDisplay1.SignalColor2 = Color.Orange;
                }
                else
                {
                    this.m_btnSequential.Visible = true;
                    this.m_btnShuffle.Visible = true;
                    this.m_btnRandom.Visible = true;
                    this.signalDisplay1.SignalColor1 = Color.White;
                    this.signalDisplay1.SignalColor2 = Color.LightGray;
                    this.m_played = new bool[this.m_files.Length];
                    this.m_numPlayed = 0;
                    this.m_indexToPlay = 0;
                    this.GetNextFile(false);
                }
            }
        }

        public string Path
        {
            get
            {
                return this.m_path;
            }
            set
            {
                this.m_path = value;
                this.m_labelPath.Text = this.m_path;
            }
        }

        public string AudioInfo
        {
            get
            {
                return this.m_audioInfo;
            }
            set
            {
                this.m_audioInfo = value;
                this.m_labelAudioInfo.Text = this.m_audioInfo;
            }
        }

        public string FileInfo
        {
            get
            {
                return this.m_fileInfo;
            }
            set
            {
                this.m_fileInfo = value;
                this.m_labelFileInfo.Text = this.m_fileInfo;
            }
        }

        public WaveInfoControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the default look and starts in single-file mode with Sequential pressed. Setting
        /// FolderPath to "" here does not read m_files, so it works before any file list is given.
        /// </summary>
        private void WaveInfoControl_Load(object sender, EventArgs e)
        {
            this.signalDisplay1.BackgroundColor1 = Color.Silver;
            this.signalDisplay1.BackgroundColor2 = Color.Gray;
            this.signalDisplay1.SignalColor1 = Color.DarkOrange;
            this.signalDisplay1.SignalColor2 = Color.Orange;
            this.signalDisplay1.BackAngle = 45f;
            this.signalDisplay1.Signals = null;
            this.m_btnStop.Enabled = false;
            this.FolderPath = "";
            this.m_btnSequential.Toggle = true;
            this.m_btnSequential.Pressed = true;
            this.m_btnShuffle.Toggle = true;
            this.m_btnShuffle.Pressed = false;
            this.m_btnRandom.Toggle = true;
            this.m_btnRandom.Pressed = false;
            this.m_folderPlayMode = FolderPlayMode.Sequential;
            this.m_timer.Start();
        }
        /// <summary>
        /// In single-file mode this restarts the current file from the start. In folder mode it
        /// moves to the next file and plays it whatever the auto-play setting says.
        /// </summary>
        private void m_btnPlay_Click(object sender, EventArgs e)
        {
            if (this.m_folderPath == "")
            {
                Program.Playback.StopSignal();
                Program.Playback.PlaySignal(this.m_audioFile);
            }
            else
            {
                this.GetNextFile(true);
            }
        }

        private void m_btnLoop_Click(object sender, EventArgs e)
        {
            // Loop is a toggle button, so its pressed state is copied straight to the playback
            // engine.
            Program.Playback.Loop = this.m_btnLoop.Pressed;
        }

        private void m_btnStop_Click(object sender, EventArgs e)
        {
            Program.Playback.StopSignal();
        }

        /// <summary>
        /// Stop is enabled whenever the engine is in any mode other than emNone, and disabled once
        /// it returns to emNone.
        /// </summary>
        private void m_timer_Tick(object sender, EventArgs e)
        {
            if ((Program.Playback.EngineMode == PlaybackEngine.EngineModeType.emNone) && this.m_btnStop.Enabled)
            {
                this.m_btnStop.Enabled = false;
            }
            else if (Program.Playback.EngineMode != PlaybackEngine.EngineModeType.emNone)
            {
                this.m_btnStop.Enabled = true;
            }
        }

        /// <summary>
        /// Each mode handler un-presses the other two mode buttons so that only one looks active.
        /// Choosing Sequential starts again from the first file.
        /// </summary>
        private void m_btnSequential_Click(object sender, EventArgs e)
        {
            this.m_btnShuffle.Pressed = false;
            this.m_btnRandom.Pressed = false;
            this.m_folderPlayMode = FolderPlayMode.Sequential;
            this.m_indexToPlay = 0;
        }

        /// <summary>
        /// Choosing Shuffle starts a new cycle in which every file counts as unplayed.
        /// </summary>
        private void m_btnShuffle_Click(object sender, EventArgs e)
        {
            this.m_btnSequential.Pressed = false;
            this.m_btnRandom.Pressed = false;
            this.m_folderPlayMode = FolderPlayMode.Shuffle;
            this.m_numPlayed = 0;
            this.m_played = new bool[this.m_files.Length];
        }

        /// <summary>
        /// Random mode keeps no history, so the shuffle state is left as it is.
        /// </summary>
        private void m_btnRandom_Click(object sender, EventArgs e)
        {
            this.m_btnSequential.Pressed = false;
            this.m_btnShuffle.Pressed = false;
            this.m_folderPlayMode = FolderPlayMode.Random;
        }

        /// <summary>
        /// Chooses a file by the current mode, displays it, and plays it if the caller forces
        /// playback or the auto-play setting is on.
        /// </summary>
        private void GetNextFile(bool ignoreAutoPlaySettings)
        {
            string fileName = "";
            switch (this.m_folderPlayMode)
            {
                case FolderPlayMode.Sequential:
                    // Example: with 3 files and m_indexToPlay at 2, this returns the third file
                    // and sets the index back to 0.
                    fileName = this.m_files[this.m_indexToPlay];
                    this.m_indexToPlay++;
                    if (this.m_indexToPlay == this.m_files.Length)
                    {
                        this.m_indexToPlay = 0;
                    }
                    break;

                case FolderPlayMode.Shuffle:
                {
                    // Picks one of the files not yet played this cycle. With 5 files and 2 played,
                    // Next(3) returns 0 to 2, and 1 selects the second unplayed file in array
                    // order.
                    int pick = this.m_random.Next(this.m_files.Length - this.m_numPlayed);
                    int unplayedSeen = 0;
                    for (int i = 0; i < this.m_files.Length; i++)
                    {
                        if (!this.m_played[i])
                        {
                            if (unplayedSeen == pick)
                            {
                                this.m_played[i] = true;
                                fileName = this.m_files[i];
                                break;
                            }
                            unplayedSeen++;
                        }
                    }
                    // Once every file has been picked, the flags and counter reset so the next
                    // call starts a new cycle. Example: with 3 files, the third pick brings
                    // m_numPlayed to 3, which resets it to 0.
                    this.m_numPlayed++;
                    if (this.m_numPlayed == this.m_files.Length)
                    {
                        this.m_played = new bool[this.m_files.Length];
                        this.m_numPlayed = 0;
                    }
                    break;
                }
                case FolderPlayMode.Random:
                    // Next(Length) gives a uniform index from 0 to Length - 1, so the same file
                    // can come up twice in a row.
                    fileName = this.m_files[this.m_random.Next(this.m_files.Length)];
                    break;
            }
            this.DisplayNewWaveFile(fileName);
            if (ignoreAutoPlaySettings || Program.Settings.InputFilesAutoPlay)
            {
                // AudioFile is null only if nothing was loaded yet or it was cleared. A load that
                // returns no data leaves the earlier file in place.
                if (this.AudioFile != null)
                {
                    Program.Playback.StopSignal();
                    Program.Playback.PlaySignal(this.AudioFile);
                }
            }
        }

        /// <summary>
        /// When GetAudioData returns null, nothing on the control changes and no event is raised.
        /// AudioFile is assigned before the labels so that the waveform and the text describe the
        /// same file, and the event is raised last, after the control is fully updated.
        /// </summary>
        public void DisplayNewWaveFile(string fileName)
        {
            bool wasCancelled = false;
            AudioBotPlugIns.AudioFile audioData = AudioUtils.GetAudioData(fileName, null, out wasCancelled);
            if (audioData != null)
            {
                this.AudioFile = audioData;
                this.AudioInfo = AudioUtils.BuildWaveInfoString(audioData);
                this.FileInfo = AudioUtils.BuildFileInfoString(fileName);
                this.Path = fileName;
                this.Visible = true;
                WaveformEventArgs e = new WaveformEventArgs();
                e.FileName = fileName;
                this.OnWaveformChanged(e);
            }
        }

        /// <summary>
        /// Kept protected and virtual so that derived controls can react to the event before or
        /// instead of the handlers.
        /// </summary>
        protected virtual void OnWaveformChanged(WaveformEventArgs e)
        {
            if (this.WaveformChanged != null)
            {
                this.WaveformChanged(this, e);
            }
        }

        /// <summary>
        /// The components container holds the timer, so disposing it stops and releases the timer
        /// together with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: it creates the labels, the signal display and the six buttons and sets
        /// their positions, colours and toggle behaviour. The timer is created inside the
        /// components container, and the Load handler is wired up last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(WaveInfoControl));
            this.m_labelFileInfo = new Label();
            this.m_labelPath = new Label();
            this.m_labelAudioInfo = new Label();
            this.signalDisplay1 = new SignalDisplay();
            this.m_btnPlay = new cylerelButton();
            this.m_btnLoop = new cylerelButton();
            this.m_btnStop = new cylerelButton();
            this.m_timer = new Timer(this.components);
            this.m_btnSequential = new cylerelButton();
            this.m_btnShuffle = new cylerelButton();
            this.m_btnRandom = new cylerelButton();
            base.SuspendLayout();
            this.m_labelFileInfo.Font = new Font("Calibri", 9f);
            this.m_labelFileInfo.ForeColor = Color.Silver;
            this.m_labelFileInfo.Location = new Point(13, 40);
            this.m_labelFileInfo.Name = "m_labelFileInfo";
            this.m_labelFileInfo.Size = new Size(0x11b, 13);
            this.m_labelFileInfo.TabIndex = 0x11;
            this.m_labelFileInfo.Text = "File Info";
            this.m_labelPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_labelPath.Font = new Font("Calibri", 9f);
            this.m_labelPath.ForeColor = Color.Silver;
            this.m_labelPath.Location = new Point(13, 4);
            this.m_labelPath.Name = "m_labelPath";
            this.m_labelPath.Size = new Size(0x274, 0x12);
            this.m_labelPath.TabIndex = 0x13;
            this.m_labelPath.Text = "Path";
            this.m_labelAudioInfo.Font = new Font("Calibri", 9f);
            this.m_labelAudioInfo.ForeColor = Color.Silver;
            this.m_labelAudioInfo.Location = new Point(13, 0x16);
            this.m_labelAudioInfo.Name = "m_labelAudioInfo";
            this.m_labelAudioInfo.Size = new Size(0x12e, 0x12);
            this.m_labelAudioInfo.TabIndex = 0x12;
            this.m_labelAudioInfo.Text = "Audio Info";
            this.signalDisplay1.AcceptDroppedFiles = false;
            this.signalDisplay1.AllowDrop = true;
            this.signalDisplay1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.signalDisplay1.BackAngle = 45f;
            this.signalDisplay1.BackgroundColor1 = Color.LightSteelBlue;
            this.signalDisplay1.BackgroundColor2 = Color.LightSlateGray;
            this.signalDisplay1.DisplayEndOffset = 0;
            this.signalDisplay1.DisplayStartOffset = 0;
            this.signalDisplay1.EdgeColor = Color.Black;
            this.signalDisplay1.FeatureData = (System.Collections.Generic.List<PointF>) manager.GetObject("signalDisplay1.FeatureData");
            this.signalDisplay1.FeaturePalette = (Palettes) 4;
            this.signalDisplay1.FillingMode = SignalDisplayParameters.FillingMode.Gradient;
            this.signalDisplay1.Location = new Point(0x10, 0x3a);
            MarkerDisplayParameters parameters = new MarkerDisplayParameters();
            parameters.DisplayLabel = true;
            parameters.FontName = "Arial";
            parameters.FontSize = 10;
            parameters.FontStyle = FontStyle.Regular;
            parameters.LabelColor = Color.Yellow;
            parameters.LabelPosition = MarkerDisplayParameters.MarkerLabelPosition.Bottom;
            parameters.MarkerColor = Color.Red;
            this.signalDisplay1.MarkerParameters = parameters;
            this.signalDisplay1.Markers = null;
            this.signalDisplay1.Name = "signalDisplay1";
            RegionDisplayParameters parameters2 = new RegionDisplayParameters();
            parameters2.BackColor1 = Color.DarkRed;
            parameters2.BackColor2 = Color.Gold;
            parameters2.BorderColor = Color.Red;
            parameters2.DisplayBorders = true;
            parameters2.DisplayLabel = true;
            parameters2.EdgeColor = Color.Black;
            parameters2.FontName = "Arial";
            parameters2.FontSize = 10;
            parameters2.FontStyle = FontStyle.Regular;
            parameters2.LabelColor = Color.Yellow;
            parameters2.LabelPosition = RegionDisplayParameters.RegionLabelPosition.Bottom;
            parameters2.SignalColor1 = Color.Goldenrod;
            parameters2.SignalColor2 = Color.Orange;
            this.signalDisplay1.RegionParameters = parameters2;
            this.signalDisplay1.Regions = null;
            this.signalDisplay1.SignalColor1 = Color.LightCyan;
            this.signalDisplay1.SignalColor2 = Color.DarkSlateGray;
            this.signalDisplay1.Signals = null;
            this.signalDisplay1.Size = new Size(0x271, 0x51);
            this.signalDisplay1.TabIndex = 0x10;
            this.m_btnPlay.BackColor = Color.Transparent;
            this.m_btnPlay.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnPlay.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnPlay.ButtonText = "Play";
            this.m_btnPlay.CornerRadius = 4;
            this.m_btnPlay.Font = new Font("Calibri", 9f);
            this.m_btnPlay.ForeColor = Color.LightGray;
            this.m_btnPlay.HighlightColor1 = Color.FromArgb(0x7f, 0x7f, 0x7f);
            this.m_btnPlay.HighlightColor2 = Color.FromArgb(0x45, 0x45, 0x45);
            this.m_btnPlay.Location = new Point(0x10, 0x91);
            this.m_btnPlay.Name = "m_btnPlay";
            this.m_btnPlay.Pressed = false;
            this.m_btnPlay.Size = new Size(0x2c, 0x17);
            this.m_btnPlay.TabIndex = 20;
            this.m_btnPlay.Toggle = false;
            this.m_btnPlay.Click += new EventHandler(this.m_btnPlay_Click);
            this.m_btnLoop.BackColor = Color.Transparent;
            this.m_btnLoop.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnLoop.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnLoop.ButtonText = "Loop";
            this.m_btnLoop.CornerRadius = 4;
            this.m_btnLoop.Font = new Font("Calibri", 9f);
            this.m_btnLoop.ForeColor = Color.LightGray;
            this.m_btnLoop.HighlightColor1 = Color.FromArgb(0x7f, 0x7f, 0x7f);
            this.m_btnLoop.HighlightColor2 = Color.FromArgb(0x45, 0x45, 0x45);
            this.m_btnLoop.Location = new Point(150, 0x91);
            this.m_btnLoop.Name = "m_btnLoop";
            this.m_btnLoop.Pressed = false;
            this.m_btnLoop.Size = new Size(0x2c, 0x17);
            this.m_btnLoop.TabIndex = 20;
            this.m_btnLoop.Toggle = true;
            this.m_btnLoop.Click += new EventHandler(this.m_btnLoop_Click);
            this.m_btnStop.BackColor = Color.Transparent;
            this.m_btnStop.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnStop.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnStop.ButtonText = "Stop";
            this.m_btnStop.CornerRadius = 4;
            this.m_btnStop.Font = new Font("Calibri", 9f);
            this.m_btnStop.ForeColor = Color.LightGray;
            this.m_btnStop.HighlightColor1 = Color.FromArgb(0x7f, 0x7f, 0x7f);
            this.m_btnStop.HighlightColor2 = Color.FromArgb(0x45, 0x45, 0x45);
            this.m_btnStop.Location = new Point(0x42, 0x91);
            this.m_btnStop.Name = "m_btnStop";
            this.m_btnStop.Pressed = false;
            this.m_btnStop.Size = new Size(0x2c, 0x17);
            this.m_btnStop.TabIndex = 20;
            this.m_btnStop.Toggle = false;
            this.m_btnStop.Click += new EventHandler(this.m_btnStop_Click);
            this.m_timer.Tick += new EventHandler(this.m_timer_Tick);
            this.m_btnSequential.BackColor = Color.Transparent;
            this.m_btnSequential.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnSequential.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnSequential.ButtonText = "Seq";
            this.m_btnSequential.CornerRadius = 4;
            this.m_btnSequential.Font = new Font("Calibri", 9f);
            this.m_btnSequential.ForeColor = Color.LightGray;
            this.m_btnSequential.HighlightColor1 = Color.FromArgb(0x7f, 0x7f, 0x7f);
            this.m_btnSequential.HighlightColor2 = Color.FromArgb(0x45, 0x45, 0x45);
            this.m_btnSequential.Location = new Point(0xe2, 0x91);
            this.m_btnSequential.Name = "m_btnSequential";
            this.m_btnSequential.Pressed = false;
            this.m_btnSequential.Size = new Size(0x25, 0x17);
            this.m_btnSequential.TabIndex = 20;
            this.m_btnSequential.Toggle = true;
            this.m_btnSequential.Click += new EventHandler(this.m_btnSequential_Click);
            this.m_btnShuffle.BackColor = Color.Transparent;
            this.m_btnShuffle.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnShuffle.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnShuffle.ButtonText = "Shuffle";
            this.m_btnShuffle.CornerRadius = 4;
            this.m_btnShuffle.Font = new Font("Calibri", 9f);
            this.m_btnShuffle.ForeColor = Color.LightGray;
            this.m_btnShuffle.HighlightColor1 = Color.FromArgb(0x7f, 0x7f, 0x7f);
            this.m_btnShuffle.HighlightColor2 = Color.FromArgb(0x45, 0x45, 0x45);
            this.m_btnShuffle.Location = new Point(0x108, 0x91);
            this.m_btnShuffle.Name = "m_btnShuffle";
            this.m_btnShuffle.Pressed = false;
            this.m_btnShuffle.Size = new Size(0x25, 0x17);
            this.m_btnShuffle.TabIndex = 20;
            this.m_btnShuffle.Toggle = true;
            this.m_btnShuffle.Click += new EventHandler(this.m_btnShuffle_Click);
            this.m_btnRandom.BackColor = Color.Transparent;
            this.m_btnRandom.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnRandom.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnRandom.ButtonText = "Rnd";
            this.m_btnRandom.CornerRadius = 4;
            this.m_btnRandom.Font = new Font("Calibri", 9f);
            this.m_btnRandom.ForeColor = Color.LightGray;
            this.m_btnRandom.HighlightColor1 = Color.FromArgb(0x7f, 0x7f, 0x7f);
            this.m_btnRandom.HighlightColor2 = Color.FromArgb(0x45, 0x45, 0x45);
            this.m_btnRandom.Location = new Point(0x12e, 0x91);
            this.m_btnRandom.Name = "m_btnRandom";
            this.m_btnRandom.Pressed = false;
            this.m_btnRandom.Size = new Size(0x25, 0x17);
            this.m_btnRandom.TabIndex = 20;
            this.m_btnRandom.Toggle = true;
            this.m_btnRandom.Click += new EventHandler(this.m_btnRandom_Click);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(0x3e, 0x3e, 0x3e);
            base.BorderStyle = BorderStyle.FixedSingle;
            base.Controls.Add(this.m_btnStop);
            base.Controls.Add(this.m_btnShuffle);
            base.Controls.Add(this.m_btnRandom);
            base.Controls.Add(this.m_btnSequential);
            base.Controls.Add(this.m_btnLoop);
            base.Controls.Add(this.m_btnPlay);
            base.Controls.Add(this.m_labelFileInfo);
            base.Controls.Add(this.m_labelPath);
            base.Controls.Add(this.m_labelAudioInfo);
            base.Controls.Add(this.signalDisplay1);
            base.Name = "WaveInfoControl";
            base.Size = new Size(0x291, 0xb3);
            this.Load += new EventHandler(this.WaveInfoControl_Load);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The order in which GetNextFile picks files from the folder list.
        /// </summary>
        public enum FolderPlayMode
        {
            Sequential,
            Shuffle,
            Random
        }

        /// <summary>
        /// Carries the name of the newly displayed file, or an empty string when the waveform was
        /// cleared.
        /// </summary>
        public class WaveformEventArgs : EventArgs
        {
            private string m_fileName = "";

            public string FileName
            {
                get
                {
                    return this.m_fileName;
                }
                set
                {
                    this.m_fileName = value;
                }
            }
        }
    }
}
