/*
 * Lets the user edit the project's PDF export options in Program.Project.Output.PDF. On Load the
 * four combo boxes are filled with enum names, then SetSettings copies the stored options into the
 * controls, and leaving the control writes them back through GetSettings. Combo indices and enum
 * values are cast straight into each other, so item order must match enum value order. Choosing a
 * document type enables or disables the color pickers and redraws three 100x100 preview
 * thumbnails, and each color combo redraws its own preview.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using cylerel;
using cylerel.Io;
using cylerel.Controls;

using cylerelAudioExporter;

namespace AudioBot.Controls.Exporters
{
	/// <summary>
	/// Summary description for PDFControl.
	/// </summary>
	public class PDFControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Side length in pixels of every preview thumbnail, used for both the bitmap and the
		/// rectangle handed to the renderers.
		/// </summary>
		private const int m_thumbnailSize = 100;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox m_txtTitle;
		private System.Windows.Forms.TextBox m_txtSubtitle1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_txtSubtitle2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_txtFooter;
		private System.Windows.Forms.Label label4;
		private cylerel.Controls.cylerelCheckbox m_chkDisplayListing;
		private cylerel.Controls.cylerelCheckbox m_chkDisplayDate;
		private System.Windows.Forms.NumericUpDown m_numSamplesPerPage;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox m_cbDocumentType;
		private System.Windows.Forms.Label m_lblWaveform;
		private System.Windows.Forms.Label m_lblSpectrogram;
		private System.Windows.Forms.Label m_lblSpectralBands;
		private System.Windows.Forms.ComboBox m_cbWaveformColors;
		private System.Windows.Forms.ComboBox m_cbSpectrogramColors;
		private System.Windows.Forms.ComboBox m_cbSpectralBandsColors;
		private cylerel.Controls.cylerelButton m_btnPDFExportPathBrowse;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox m_txtExportPath;
		private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
		private System.Windows.Forms.PictureBox m_picWaveform;
		private System.Windows.Forms.PictureBox m_picSpectrogram;
		private System.Windows.Forms.PictureBox m_picSpectralBands;
		private cylerel.Controls.cylerelGroupbox cylerelGroupbox1;
		private cylerel.Controls.cylerelGroupbox cylerelGroupbox2;
		private cylerel.Controls.cylerelCheckbox m_chkOpenPDF;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public PDFControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The combos must be filled before SetSettings runs, because setting SelectedIndex on an
		/// empty ComboBox throws. Enum.GetNames orders names by underlying value, so index equals
		/// value only while the enum values run 0, 1, 2 and so on.
		/// </summary>
		private void PDFControl_Load(object sender, System.EventArgs e)
		{
			// Document type
			string [] names = Enum.GetNames(typeof(PDFOptions.DocumentType));
			foreach (string name in names)
            {
				m_cbDocumentType.Items.Add(name);
			}

			// Waveform colors
			names = Enum.GetNames(typeof(SignalDisplayParameters.Preset));
			foreach (string name in names)
			{
				m_cbWaveformColors.Items.Add(name);
			}
			
			names = Enum.GetNames(typeof(SpectralBandsDisplayParameters.Preset));
			foreach (string name in names)
			{
				m_cbSpectralBandsColors.Items.Add(name);
			}

			names = Enum.GetNames(typeof(SpectrogramDisplayParameters.Preset));
			foreach (string name in names)
			{
				m_cbSpectrogramColors.Items.Add(name);
			}

			// Setting the indices here raises the SelectedIndexChanged handlers, which draw the
			// first previews.
			SetSettings();
		}

		private void m_btnPDFExportPathBrowse_Click(object sender, System.EventArgs e)
		{
			// The Documents folder is the start folder when no path has been entered yet.
			string strUseFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			if (m_txtExportPath.Text != "")
			{
				// A stored path with no folder part gives an empty directory string, and the
				// dialog then opens in its own default folder.
				strUseFolder = Path.GetDirectoryName(m_txtExportPath.Text);			
			}

			m_saveFileDialog.InitialDirectory = strUseFolder;
			m_saveFileDialog.FileName = "";
			m_saveFileDialog.Filter = "PDF files|*.pdf|All files|*.*";
			m_saveFileDialog.OverwritePrompt = true;

			// Only OK replaces the path. Cancel keeps the previous text.
			if(m_saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				m_txtExportPath.Text = m_saveFileDialog.FileName;
			}
		}
		
		/// <summary>
		/// Pushes the stored options into the controls. The document type is set first, so its
		/// handler draws all three previews with the color combos' current indices, and then each
		/// color assignment redraws its own preview. NumericUpDown throws if SamplesPerPage lies
		/// outside the designer range of 1 to 9.
		/// </summary>
		public void SetSettings()
		{
			PDFOptions settings = Program.Project.Output.PDF;

			m_chkOpenPDF.Checked			= settings.RunEditorAfterExport;

			m_cbDocumentType.SelectedIndex	= (int)settings.Type;

			m_cbWaveformColors.SelectedIndex      = (int)settings.WaveColors;
			m_cbSpectralBandsColors.SelectedIndex = (int)settings.SpectralBandsColors;
			m_cbSpectrogramColors.SelectedIndex   = (int)settings.SpectrogramColors;

			m_txtExportPath.Text		= settings.ExportPath;

			m_txtTitle.Text				= settings.Title;
			m_txtSubtitle1.Text			= settings.SubTitle1;
			m_txtSubtitle2.Text			= settings.SubTitle2;
			m_txtFooter.Text			= settings.Footer;
			m_numSamplesPerPage.Value	= (decimal)settings.SamplesPerPage;
			m_chkDisplayDate.Checked	= settings.DisplayDate;
			m_chkDisplayListing.Checked	= settings.DisplayListing;
		}

		/// <summary>
		/// Copies every control back into the shared PDFOptions object. Export code sees the edits
		/// only after this runs, which happens when focus leaves the control. The decimal-to-uint
		/// cast is exact because the spinner allows only whole values from 1 to 9.
		/// </summary>
		public void GetSettings()
		{
			PDFOptions settings = Program.Project.Output.PDF;

			settings.RunEditorAfterExport = m_chkOpenPDF.Checked;

			settings.DisplayDate		= m_chkDisplayDate.Checked;
			settings.DisplayListing		= m_chkDisplayListing.Checked;

			settings.Title				= m_txtTitle.Text;
			settings.SubTitle1			= m_txtSubtitle1.Text;
			settings.SubTitle2			= m_txtSubtitle2.Text;
			settings.Footer				= m_txtFooter.Text;
			settings.ExportPath			= m_txtExportPath.Text;

			settings.SamplesPerPage		= (uint)m_numSamplesPerPage.Value;

			settings.Type				= (PDFOptions.DocumentType)m_cbDocumentType.SelectedIndex;
		
			settings.WaveColors			= (SignalDisplayParameters.Preset)m_cbWaveformColors.SelectedIndex;
			settings.SpectralBandsColors= (SpectralBandsDisplayParameters.Preset)m_cbSpectralBandsColors.SelectedIndex;
			settings.SpectrogramColors	= (SpectrogramDisplayParameters.Preset)m_cbSpectrogramColors.SelectedIndex;
		}

		/// <summary>
		/// Saving on Leave means the options are written back whenever focus moves to another
		/// control outside this one.
		/// </summary>
		private void PDFControl_Leave(object sender, System.EventArgs e)
		{
			GetSettings();
		}

		private void m_cbWaveformColors_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CreateWaveformPicture();
		}

		private void m_cbSpectrogramColors_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CreateSpectrogramPicture();
		}

		private void m_cbSpectralBandsColors_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CreateSpectralBandsPicture();
		}

		/// <summary>
		/// Builds a synthetic signal just for the thumbnail, so no project audio is needed.
		/// </summary>
		private void CreateWaveformPicture()
		{
			// Generate a wave
			int numSamples = 5000;
			float[] singleWave = new float[numSamples];
			{	
				for (int i = 0; i < numSamples; i++)
				{
					// Over 5000 samples the first cosine runs 220 cycles and the second runs 4, so
					// the tone is amplitude-modulated.
					singleWave[i]	= (float)(
					  Math.Cos(440 * Math.PI * i/numSamples)
					* Math.Cos(8 * Math.PI * i/numSamples)
					);
					// exp(4(1-x))/exp(4) equals exp(-4x). The envelope therefore decays from -1 at
					// i=0 to about -0.018 at the last sample, and the sign flips the wave.
					singleWave[i]	*= -(float)(Math.Exp(4*(1-(float)i/(float)numSamples))/Math.Exp(4));
				}
			}

			SignalDisplayParameters parameters = new SignalDisplayParameters();
			parameters.Signals = new cylerel.Signal[1] { new cylerel.Signal(singleWave, (float)numSamples) };
			// Normalizing before rendering keeps the thumbnail's vertical scale independent of the
			// envelope's small tail values.
			parameters.Signals[0].Normalize();
			parameters.ColorPreset = (SignalDisplayParameters.Preset)m_cbWaveformColors.SelectedIndex;

			Rectangle rect = new Rectangle(0, 0, m_thumbnailSize, m_thumbnailSize);
			Bitmap bitmap = new Bitmap(m_thumbnailSize, m_thumbnailSize);
			// The renderer returns the bitmap to use. rect is passed by ref, so the border below
			// is drawn on whatever rectangle the renderer leaves in it.
			bitmap = 
				SignalDisplayRenderer.Render(Graphics.FromImage(bitmap), ref rect, ref parameters);

			Graphics g = Graphics.FromImage(bitmap);
			g.DrawRectangle(new Pen(Color.Black, 2), rect);

			// The waveform preview is greyed only for the first document type, while the two
			// spectral previews below are greyed for every type except Slices.
			if (m_cbDocumentType.SelectedIndex == 0)
				bitmap = Utils.GetDisabledPicture(bitmap);

			m_picWaveform.Image = bitmap;
		}

		/// <summary>
		/// Builds the spectrogram preview from the embedded sound resource rather than from project
		/// audio.
		/// </summary>
		private void CreateSpectrogramPicture()
		{
			// Read the template wave file
			UnmanagedMemoryStream stream = AudioBot.Properties.Resources.AudioBotSound;
			AudioFileReader reader = new AudioFileReader(stream);
			AudioFileInfo info = reader.FileInfo;

			// Read the entire file in memory
			uint numFrames =  (uint)info.NumFrames;
			// Samples are stored interleaved, so the buffer holds frames times channels floats.
			// For example, 1000 stereo frames need 2000 floats.
			float[] data = new float[numFrames * info.NumChannels];
			bool wasCancelled;	
			// No progress callback is passed, and the cancel flag is ignored because nothing can
			// cancel this read.
			reader.Read(ref data, 0, numFrames, null, out wasCancelled);	

			// Create an local audio file to store it temporarily
			AudioFile wav = new AudioFile();

			wav.Data = data;
			wav.Channels =  info.NumChannels;
			wav.BitDepth = 16;
			wav.SampleRate =  (uint)(info.SampleRate);
			// The frame count is recomputed from the buffer length. With the example above, 2000
			// floats divided by 2 channels gives 1000 frames.
			wav.Frames = (uint)wav.Data.Length / info.NumChannels;

			// Close the file and stream
			reader.Close();
			stream.Close();
			
			// Create a spectrogram
			Spectrogram spectrogram = new Spectrogram(wav.Data, 128, 64, cylerel.DSP.Window.WindowType.Hanning, (float)wav.SampleRate/2);
			spectrogram.SampleRate = (float)(wav.SampleRate * 2);
			spectrogram.Normalize();
          
			SpectrogramDisplayParameters parameters = new SpectrogramDisplayParameters();
			parameters.Spectrogram = spectrogram;
			parameters.MinFrame = 0;
			// MaxFrame is an inclusive index, so the whole spectrogram from frame 0 to the last
			// frame is drawn.
			parameters.MaxFrame = spectrogram.Frames.Length - 1;
			parameters.DisplayMode = SpectrogramDisplayParameters.Mode.Normal;
			parameters.ColorPreset = (SpectrogramDisplayParameters.Preset)m_cbSpectrogramColors.SelectedIndex;

			Rectangle rect = new Rectangle(0, 0, m_thumbnailSize, m_thumbnailSize);
			Bitmap bitmap = new Bitmap(m_thumbnailSize, m_thumbnailSize);
			bitmap = 
				SpectrogramDisplayRenderer.Render(Graphics.FromImage(bitmap), ref rect, ref parameters, 1);

			Graphics g = Graphics.FromImage(bitmap);
			g.DrawRectangle(new Pen(Color.Black, 2), rect);

			if (m_cbDocumentType.SelectedIndex != (int)PDFOptions.DocumentType.Slices)
				bitmap = Utils.GetDisabledPicture(bitmap);

			m_picSpectrogram.Image = bitmap;
		}

		/// <summary>
		/// Draws the spectral-bands preview from made-up band levels.
		/// </summary>
		private void CreateSpectralBandsPicture()
		{
			// Generate sample bands
			int numBands = 12;
			float[] bands = new float[numBands];
			{	
				for (int i = 0; i < numBands; i++)
				{
					// The product of two sines stays within -1..1, so (1 + product) * 0.5 keeps
					// each band in 0..1. For example, i=0 gives 0.5, and i=3 gives (1 +
					// sin(5π/4)·1)·0.5 ≈ 0.146.
					bands[i]	= (1 + 
					  (float)Math.Sin((Math.PI * i/numBands) * 5.0)
						* (float)Math.Sin((Math.PI * i/numBands) * 2.0)
					) * 0.5f;					
				}
			}

			SpectralBandsDisplayParameters parameters = new SpectralBandsDisplayParameters();
			parameters.Bands = bands;
			parameters.AnalysisSettings.NumBands = 20;
			parameters.ColorPreset = (SpectralBandsDisplayParameters.Preset)m_cbSpectralBandsColors.SelectedIndex;
		
			Rectangle rect = new Rectangle(0, 0, m_thumbnailSize, m_thumbnailSize);
			Bitmap bitmap = new Bitmap(m_thumbnailSize, m_thumbnailSize);
			bitmap = 
				SpectralBandsDisplayRenderer.Render(Graphics.FromImage(bitmap), ref rect, ref parameters);

			Graphics g = Graphics.FromImage(bitmap);
			g.DrawRectangle(new Pen(Color.Black, 2), rect);

			if (m_cbDocumentType.SelectedIndex != (int)PDFOptions.DocumentType.Slices)
				bitmap = Utils.GetDisabledPicture(bitmap);

			m_picSpectralBands.Image = bitmap;
		}

		/// <summary>
		/// Enabling or disabling a color group also redraws its previews, so greyed thumbnails
		/// follow the chosen type. Samples per page is editable only for WaveformOnly, and the
		/// listing checkbox is locked only for TitlePage. A value outside these three cases leaves
		/// every control as it was.
		/// </summary>
		private void m_cbDocumentType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch ((PDFOptions.DocumentType)m_cbDocumentType.SelectedIndex)
			{
			case PDFOptions.DocumentType.TitlePage:
				EnableWaveformColors(false);
				EnableSpectralColors(false);
				m_numSamplesPerPage.Enabled = false;
				m_chkDisplayListing.CheckEnabled = false;
				break;

			case PDFOptions.DocumentType.WaveformOnly:
				EnableWaveformColors(true);
				EnableSpectralColors(false);
				m_numSamplesPerPage.Enabled = true;
				m_chkDisplayListing.CheckEnabled = true;
				break;

			case PDFOptions.DocumentType.Slices:
				EnableWaveformColors(true);
				EnableSpectralColors(true);
				m_numSamplesPerPage.Enabled = false;
				m_chkDisplayListing.CheckEnabled = true;
				break;
            }
		}

		private void EnableWaveformColors(bool bEnable)
		{
			m_cbWaveformColors.Enabled = bEnable;
			CreateWaveformPicture();
		}

		/// <summary>
		/// Both spectral pickers share one enabled state, and both of their previews are redrawn.
		/// </summary>
		private void EnableSpectralColors(bool bEnable)
		{
			m_cbSpectrogramColors.Enabled = bEnable;
			CreateSpectrogramPicture();

			m_cbSpectralBandsColors.Enabled = bEnable;
			CreateSpectralBandsPicture();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds designer-created components. It is disposed only on an explicit
			// Dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtTitle = new System.Windows.Forms.TextBox();
            this.m_txtSubtitle1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtSubtitle2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_txtFooter = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_chkDisplayListing = new cylerel.Controls.cylerelCheckbox();
            this.m_chkDisplayDate = new cylerel.Controls.cylerelCheckbox();
            this.m_numSamplesPerPage = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.m_cbDocumentType = new System.Windows.Forms.ComboBox();
            this.m_lblWaveform = new System.Windows.Forms.Label();
            this.m_lblSpectrogram = new System.Windows.Forms.Label();
            this.m_lblSpectralBands = new System.Windows.Forms.Label();
            this.m_cbWaveformColors = new System.Windows.Forms.ComboBox();
            this.m_cbSpectrogramColors = new System.Windows.Forms.ComboBox();
            this.m_cbSpectralBandsColors = new System.Windows.Forms.ComboBox();
            this.m_btnPDFExportPathBrowse = new cylerel.Controls.cylerelButton();
            this.label9 = new System.Windows.Forms.Label();
            this.m_txtExportPath = new System.Windows.Forms.TextBox();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_picWaveform = new System.Windows.Forms.PictureBox();
            this.m_picSpectrogram = new System.Windows.Forms.PictureBox();
            this.m_picSpectralBands = new System.Windows.Forms.PictureBox();
            this.cylerelGroupbox1 = new cylerel.Controls.cylerelGroupbox();
            this.cylerelGroupbox2 = new cylerel.Controls.cylerelGroupbox();
            this.m_chkOpenPDF = new cylerel.Controls.cylerelCheckbox();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSamplesPerPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picWaveform)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSpectrogram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSpectralBands)).BeginInit();
            this.cylerelGroupbox1.SuspendLayout();
            this.cylerelGroupbox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(16, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 14);
            this.label1.TabIndex = 52;
            this.label1.Text = "Title";
            // 
            // m_txtTitle
            // 
            this.m_txtTitle.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtTitle.ForeColor = System.Drawing.Color.Black;
            this.m_txtTitle.Location = new System.Drawing.Point(89, 32);
            this.m_txtTitle.Name = "m_txtTitle";
            this.m_txtTitle.Size = new System.Drawing.Size(272, 22);
            this.m_txtTitle.TabIndex = 51;
            // 
            // m_txtSubtitle1
            // 
            this.m_txtSubtitle1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtSubtitle1.ForeColor = System.Drawing.Color.Black;
            this.m_txtSubtitle1.Location = new System.Drawing.Point(89, 60);
            this.m_txtSubtitle1.Name = "m_txtSubtitle1";
            this.m_txtSubtitle1.Size = new System.Drawing.Size(272, 22);
            this.m_txtSubtitle1.TabIndex = 51;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(16, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 14);
            this.label2.TabIndex = 52;
            this.label2.Text = "Subtitle 1";
            // 
            // m_txtSubtitle2
            // 
            this.m_txtSubtitle2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtSubtitle2.ForeColor = System.Drawing.Color.Black;
            this.m_txtSubtitle2.Location = new System.Drawing.Point(89, 88);
            this.m_txtSubtitle2.Name = "m_txtSubtitle2";
            this.m_txtSubtitle2.Size = new System.Drawing.Size(272, 22);
            this.m_txtSubtitle2.TabIndex = 51;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Silver;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(16, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 14);
            this.label3.TabIndex = 52;
            this.label3.Text = "Subtitle 2";
            // 
            // m_txtFooter
            // 
            this.m_txtFooter.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtFooter.ForeColor = System.Drawing.Color.Black;
            this.m_txtFooter.Location = new System.Drawing.Point(89, 116);
            this.m_txtFooter.Name = "m_txtFooter";
            this.m_txtFooter.Size = new System.Drawing.Size(272, 22);
            this.m_txtFooter.TabIndex = 51;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label4.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Silver;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(16, 119);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(42, 14);
            this.label4.TabIndex = 52;
            this.label4.Text = "Footer";
            // 
            // m_chkDisplayListing
            // 
            this.m_chkDisplayListing.AutoSize = true;
            this.m_chkDisplayListing.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.m_chkDisplayListing.Checked = false;
            this.m_chkDisplayListing.CheckEnabled = true;
            this.m_chkDisplayListing.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkDisplayListing.ForeColor = System.Drawing.Color.Silver;
            this.m_chkDisplayListing.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chkDisplayListing.Location = new System.Drawing.Point(193, 66);
            this.m_chkDisplayListing.Name = "m_chkDisplayListing";
            this.m_chkDisplayListing.Size = new System.Drawing.Size(102, 18);
            this.m_chkDisplayListing.TabIndex = 58;
            this.m_chkDisplayListing.Text = "Display listing";
            // 
            // m_chkDisplayDate
            // 
            this.m_chkDisplayDate.AutoSize = true;
            this.m_chkDisplayDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.m_chkDisplayDate.Checked = false;
            this.m_chkDisplayDate.CheckEnabled = true;
            this.m_chkDisplayDate.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkDisplayDate.ForeColor = System.Drawing.Color.Silver;
            this.m_chkDisplayDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chkDisplayDate.Location = new System.Drawing.Point(89, 146);
            this.m_chkDisplayDate.Name = "m_chkDisplayDate";
            this.m_chkDisplayDate.Size = new System.Drawing.Size(93, 18);
            this.m_chkDisplayDate.TabIndex = 59;
            this.m_chkDisplayDate.Text = "Display date";
            // 
            // m_numSamplesPerPage
            // 
            this.m_numSamplesPerPage.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_numSamplesPerPage.ForeColor = System.Drawing.Color.Black;
            this.m_numSamplesPerPage.Location = new System.Drawing.Point(126, 64);
            this.m_numSamplesPerPage.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.m_numSamplesPerPage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numSamplesPerPage.Name = "m_numSamplesPerPage";
            this.m_numSamplesPerPage.Size = new System.Drawing.Size(41, 22);
            this.m_numSamplesPerPage.TabIndex = 61;
            this.m_numSamplesPerPage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label5.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Silver;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(16, 66);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(105, 14);
            this.label5.TabIndex = 60;
            this.label5.Text = "Samples per page";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.label19.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.ForeColor = System.Drawing.Color.Silver;
            this.label19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label19.Location = new System.Drawing.Point(16, 39);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(88, 14);
            this.label19.TabIndex = 63;
            this.label19.Text = "Document type";
            // 
            // m_cbDocumentType
            // 
            this.m_cbDocumentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbDocumentType.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbDocumentType.ForeColor = System.Drawing.Color.Black;
            this.m_cbDocumentType.FormattingEnabled = true;
            this.m_cbDocumentType.Location = new System.Drawing.Point(126, 32);
            this.m_cbDocumentType.Name = "m_cbDocumentType";
            this.m_cbDocumentType.Size = new System.Drawing.Size(132, 22);
            this.m_cbDocumentType.TabIndex = 62;
            this.m_cbDocumentType.SelectedIndexChanged += new System.EventHandler(this.m_cbDocumentType_SelectedIndexChanged);
            // 
            // m_lblWaveform
            // 
            this.m_lblWaveform.AutoSize = true;
            this.m_lblWaveform.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.m_lblWaveform.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblWaveform.ForeColor = System.Drawing.Color.Silver;
            this.m_lblWaveform.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblWaveform.Location = new System.Drawing.Point(16, 93);
            this.m_lblWaveform.Name = "m_lblWaveform";
            this.m_lblWaveform.Size = new System.Drawing.Size(98, 14);
            this.m_lblWaveform.TabIndex = 63;
            this.m_lblWaveform.Text = "Waveform colors";
            // 
            // m_lblSpectrogram
            // 
            this.m_lblSpectrogram.AutoSize = true;
            this.m_lblSpectrogram.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.m_lblSpectrogram.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSpectrogram.ForeColor = System.Drawing.Color.Silver;
            this.m_lblSpectrogram.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblSpectrogram.Location = new System.Drawing.Point(142, 93);
            this.m_lblSpectrogram.Name = "m_lblSpectrogram";
            this.m_lblSpectrogram.Size = new System.Drawing.Size(110, 14);
            this.m_lblSpectrogram.TabIndex = 63;
            this.m_lblSpectrogram.Text = "Spectrogram colors";
            // 
            // m_lblSpectralBands
            // 
            this.m_lblSpectralBands.AutoSize = true;
            this.m_lblSpectralBands.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.m_lblSpectralBands.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSpectralBands.ForeColor = System.Drawing.Color.Silver;
            this.m_lblSpectralBands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblSpectralBands.Location = new System.Drawing.Point(270, 93);
            this.m_lblSpectralBands.Name = "m_lblSpectralBands";
            this.m_lblSpectralBands.Size = new System.Drawing.Size(124, 14);
            this.m_lblSpectralBands.TabIndex = 63;
            this.m_lblSpectralBands.Text = "Spectral bands colors";
            // 
            // m_cbWaveformColors
            // 
            this.m_cbWaveformColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbWaveformColors.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbWaveformColors.ForeColor = System.Drawing.Color.Black;
            this.m_cbWaveformColors.FormattingEnabled = true;
            this.m_cbWaveformColors.Location = new System.Drawing.Point(19, 212);
            this.m_cbWaveformColors.Name = "m_cbWaveformColors";
            this.m_cbWaveformColors.Size = new System.Drawing.Size(100, 22);
            this.m_cbWaveformColors.TabIndex = 62;
            this.m_cbWaveformColors.SelectedIndexChanged += new System.EventHandler(this.m_cbWaveformColors_SelectedIndexChanged);
            // 
            // m_cbSpectrogramColors
            // 
            this.m_cbSpectrogramColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSpectrogramColors.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbSpectrogramColors.ForeColor = System.Drawing.Color.Black;
            this.m_cbSpectrogramColors.FormattingEnabled = true;
            this.m_cbSpectrogramColors.Location = new System.Drawing.Point(145, 212);
            this.m_cbSpectrogramColors.Name = "m_cbSpectrogramColors";
            this.m_cbSpectrogramColors.Size = new System.Drawing.Size(100, 22);
            this.m_cbSpectrogramColors.TabIndex = 62;
            this.m_cbSpectrogramColors.SelectedIndexChanged += new System.EventHandler(this.m_cbSpectrogramColors_SelectedIndexChanged);
            // 
            // m_cbSpectralBandsColors
            // 
            this.m_cbSpectralBandsColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSpectralBandsColors.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbSpectralBandsColors.ForeColor = System.Drawing.Color.Black;
            this.m_cbSpectralBandsColors.FormattingEnabled = true;
            this.m_cbSpectralBandsColors.Location = new System.Drawing.Point(273, 212);
            this.m_cbSpectralBandsColors.Name = "m_cbSpectralBandsColors";
            this.m_cbSpectralBandsColors.Size = new System.Drawing.Size(100, 22);
            this.m_cbSpectralBandsColors.TabIndex = 62;
            this.m_cbSpectralBandsColors.SelectedIndexChanged += new System.EventHandler(this.m_cbSpectralBandsColors_SelectedIndexChanged);
            // 
            // m_btnPDFExportPathBrowse
            // 
            this.m_btnPDFExportPathBrowse.BackColor = System.Drawing.Color.Transparent;
            this.m_btnPDFExportPathBrowse.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnPDFExportPathBrowse.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_btnPDFExportPathBrowse.ButtonText = "...";
            this.m_btnPDFExportPathBrowse.CornerRadius = 4;
            this.m_btnPDFExportPathBrowse.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnPDFExportPathBrowse.ForeColor = System.Drawing.Color.Silver;
            this.m_btnPDFExportPathBrowse.HighlightColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.m_btnPDFExportPathBrowse.HighlightColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.m_btnPDFExportPathBrowse.Location = new System.Drawing.Point(318, 3);
            this.m_btnPDFExportPathBrowse.Name = "m_btnPDFExportPathBrowse";
            this.m_btnPDFExportPathBrowse.Pressed = false;
            this.m_btnPDFExportPathBrowse.Size = new System.Drawing.Size(27, 23);
            this.m_btnPDFExportPathBrowse.TabIndex = 66;
            this.m_btnPDFExportPathBrowse.Toggle = false;
            this.m_btnPDFExportPathBrowse.Click += new System.EventHandler(this.m_btnPDFExportPathBrowse_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.Silver;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(3, 7);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(31, 14);
            this.label9.TabIndex = 65;
            this.label9.Text = "Path";
            // 
            // m_txtExportPath
            // 
            this.m_txtExportPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtExportPath.ForeColor = System.Drawing.Color.Black;
            this.m_txtExportPath.Location = new System.Drawing.Point(40, 3);
            this.m_txtExportPath.Name = "m_txtExportPath";
            this.m_txtExportPath.Size = new System.Drawing.Size(272, 22);
            this.m_txtExportPath.TabIndex = 64;
            // 
            // m_picWaveform
            // 
            this.m_picWaveform.Location = new System.Drawing.Point(19, 110);
            this.m_picWaveform.Name = "m_picWaveform";
            this.m_picWaveform.Size = new System.Drawing.Size(100, 100);
            this.m_picWaveform.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_picWaveform.TabIndex = 67;
            this.m_picWaveform.TabStop = false;
            // 
            // m_picSpectrogram
            // 
            this.m_picSpectrogram.Location = new System.Drawing.Point(145, 110);
            this.m_picSpectrogram.Name = "m_picSpectrogram";
            this.m_picSpectrogram.Size = new System.Drawing.Size(100, 100);
            this.m_picSpectrogram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_picSpectrogram.TabIndex = 68;
            this.m_picSpectrogram.TabStop = false;
            // 
            // m_picSpectralBands
            // 
            this.m_picSpectralBands.Location = new System.Drawing.Point(273, 110);
            this.m_picSpectralBands.Name = "m_picSpectralBands";
            this.m_picSpectralBands.Size = new System.Drawing.Size(100, 100);
            this.m_picSpectralBands.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_picSpectralBands.TabIndex = 68;
            this.m_picSpectralBands.TabStop = false;
            // 
            // cylerelGroupbox1
            // 
            this.cylerelGroupbox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.cylerelGroupbox1.ColorBorder = System.Drawing.Color.Silver;
            this.cylerelGroupbox1.ColorSection = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.cylerelGroupbox1.ColorText = System.Drawing.Color.Orange;
            this.cylerelGroupbox1.Controls.Add(this.label1);
            this.cylerelGroupbox1.Controls.Add(this.m_txtTitle);
            this.cylerelGroupbox1.Controls.Add(this.m_txtSubtitle1);
            this.cylerelGroupbox1.Controls.Add(this.m_txtSubtitle2);
            this.cylerelGroupbox1.Controls.Add(this.m_txtFooter);
            this.cylerelGroupbox1.Controls.Add(this.label2);
            this.cylerelGroupbox1.Controls.Add(this.m_chkDisplayDate);
            this.cylerelGroupbox1.Controls.Add(this.label3);
            this.cylerelGroupbox1.Controls.Add(this.label4);
            this.cylerelGroupbox1.Location = new System.Drawing.Point(6, 53);
            this.cylerelGroupbox1.Name = "cylerelGroupbox1";
            this.cylerelGroupbox1.Size = new System.Drawing.Size(439, 169);
            this.cylerelGroupbox1.TabIndex = 69;
            this.cylerelGroupbox1.TabStop = false;
            this.cylerelGroupbox1.Text = "Title Page";
            // 
            // cylerelGroupbox2
            // 
            this.cylerelGroupbox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.cylerelGroupbox2.ColorBorder = System.Drawing.Color.Silver;
            this.cylerelGroupbox2.ColorSection = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(82)))), ((int)(((byte)(82)))));
            this.cylerelGroupbox2.ColorText = System.Drawing.Color.Orange;
            this.cylerelGroupbox2.Controls.Add(this.label5);
            this.cylerelGroupbox2.Controls.Add(this.m_numSamplesPerPage);
            this.cylerelGroupbox2.Controls.Add(this.m_picSpectralBands);
            this.cylerelGroupbox2.Controls.Add(this.m_cbWaveformColors);
            this.cylerelGroupbox2.Controls.Add(this.m_picSpectrogram);
            this.cylerelGroupbox2.Controls.Add(this.m_cbSpectrogramColors);
            this.cylerelGroupbox2.Controls.Add(this.label19);
            this.cylerelGroupbox2.Controls.Add(this.m_picWaveform);
            this.cylerelGroupbox2.Controls.Add(this.m_cbDocumentType);
            this.cylerelGroupbox2.Controls.Add(this.m_cbSpectralBandsColors);
            this.cylerelGroupbox2.Controls.Add(this.m_lblWaveform);
            this.cylerelGroupbox2.Controls.Add(this.m_chkDisplayListing);
            this.cylerelGroupbox2.Controls.Add(this.m_lblSpectrogram);
            this.cylerelGroupbox2.Controls.Add(this.m_lblSpectralBands);
            this.cylerelGroupbox2.Location = new System.Drawing.Point(6, 234);
            this.cylerelGroupbox2.Name = "cylerelGroupbox2";
            this.cylerelGroupbox2.Size = new System.Drawing.Size(439, 240);
            this.cylerelGroupbox2.TabIndex = 70;
            this.cylerelGroupbox2.TabStop = false;
            this.cylerelGroupbox2.Text = "Sample Pages";
            // 
            // m_chkOpenPDF
            // 
            this.m_chkOpenPDF.AutoSize = true;
            this.m_chkOpenPDF.Checked = false;
            this.m_chkOpenPDF.CheckEnabled = true;
            this.m_chkOpenPDF.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkOpenPDF.ForeColor = System.Drawing.Color.Silver;
            this.m_chkOpenPDF.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chkOpenPDF.Location = new System.Drawing.Point(7, 484);
            this.m_chkOpenPDF.Name = "m_chkOpenPDF";
            this.m_chkOpenPDF.Size = new System.Drawing.Size(198, 18);
            this.m_chkOpenPDF.TabIndex = 71;
            this.m_chkOpenPDF.Text = "Open PDF document after export";
            // 
            // PDFControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(62)))), ((int)(((byte)(62)))));
            this.Controls.Add(this.m_chkOpenPDF);
            this.Controls.Add(this.cylerelGroupbox2);
            this.Controls.Add(this.cylerelGroupbox1);
            this.Controls.Add(this.m_btnPDFExportPathBrowse);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.m_txtExportPath);
            this.Name = "PDFControl";
            this.Size = new System.Drawing.Size(619, 510);
            this.Load += new System.EventHandler(this.PDFControl_Load);
            this.Leave += new System.EventHandler(this.PDFControl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.m_numSamplesPerPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picWaveform)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSpectrogram)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSpectralBands)).EndInit();
            this.cylerelGroupbox1.ResumeLayout(false);
            this.cylerelGroupbox1.PerformLayout();
            this.cylerelGroupbox2.ResumeLayout(false);
            this.cylerelGroupbox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
