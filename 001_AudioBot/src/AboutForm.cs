/*
 * Shows the About dialog with the application's logo, its assembly version and a clickable banner,
 * all taken from one static BannerManager. The constructor and DownloadBannerData both reach the
 * manager through InitBanner while holding a lock on it, so the two never use it at the same time
 * if they run on different threads. m_bannerInitialized lets Init run only once.
 * DownloadBannerData clears the flag after Close, so the next About box calls Init again and picks
 * up the fetched banner.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using cylerel.Components.BannerManager;

namespace AudioBot
{
    /// <summary>
    /// The About box: logo, version, and the banner that DownloadBannerData cached during the
    /// splash. A click on the banner opens its link.
    /// </summary>
    public class AboutForm : Form
    {
        /// <summary>
        /// Shared by every AboutForm and by DownloadBannerData. It is also the object they lock on,
        /// which serializes every use of it.
        /// </summary>
        private static readonly BannerManager m_bannerManager = new BannerManager();
        /// <summary>
        /// True after Init until DownloadBannerData closes the manager. It is only read or written
        /// while the lock on m_bannerManager is held.
        /// </summary>
        private static bool m_bannerInitialized = false;

        /// <summary>The banner's picture address: the BannerUrl setting of AudioBot.exe.config.</summary>
        public static string BannerUrl
        {
            // The built-in address is used only when the setting is absent (null); an empty
            // setting is returned as it is.
            get { return ConfigurationManager.AppSettings["BannerUrl"] ?? "http://www.vendor-studio.example/banners/AudioBotBanner.png"; }
        }

        /// <summary>The address of the banner's link text: the BannerLinkUrl setting.</summary>
        public static string BannerLinkUrl
        {
            get { return ConfigurationManager.AppSettings["BannerLinkUrl"] ?? "http://www.vendor-studio.example/banners/AudioBotBanner.txt"; }
        }

        private PictureBox m_picLogo;
        private PictureBox m_picBanner;
        private Label m_lblVersion;
        private Label m_lblCopyright;
        private Button m_btnOK;

        public AboutForm()
        {
            InitializeComponent();

            Text = "About " + Program.ApplicationName;
            m_lblVersion.Text = "version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Init and the reads of the bitmap and link happen under one lock, so a
            // DownloadBannerData cannot Close the manager between them.
            lock (m_bannerManager)
            {
                InitBanner();
                m_picBanner.Image = m_bannerManager.BannerBitmap;
                m_picBanner.Tag = m_bannerManager.BannerLink;
            }
        }

        /// <summary>
        /// Loads the cached banner and fetches the next one into the cache, so that the About box
        /// shows it without waiting on the network.
        /// </summary>
        public static void DownloadBannerData()
        {
            lock (m_bannerManager)
            {
                InitBanner();
                m_bannerManager.GetNextBanner();
                // Moves the fetched banner into place for the next Init.
                m_bannerManager.Close();
                // Cleared so that the next InitBanner calls Init again instead of reusing the
                // closed manager's state.
                m_bannerInitialized = false;
            }
        }

        private static void InitBanner()
        {
            if (!m_bannerInitialized)
            {
                m_bannerManager.Init(Program.ApplicationName, BannerUrl, BannerLinkUrl, Properties.Resources.AudioBot, "");
                m_bannerInitialized = true;
            }
        }

        private void m_picBanner_Click(object sender, EventArgs e)
        {
            // As the splash screen: only an absolute http or https address is opened.
            Uri link;
            // A missing Tag becomes an empty string, which TryCreate rejects, so a banner without
            // a link does nothing when clicked.
            if (Uri.TryCreate((m_picBanner.Tag as string ?? "").Trim(), UriKind.Absolute, out link)
                && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                System.Diagnostics.Process.Start(link.AbsoluteUri);
        }

        private void InitializeComponent()
        {
            m_picLogo = new PictureBox();
            m_picBanner = new PictureBox();
            m_lblVersion = new Label();
            m_lblCopyright = new Label();
            m_btnOK = new Button();
            SuspendLayout();

            m_picLogo.Image = Properties.Resources.AudioBot;
            m_picLogo.Location = new Point(20, 12);
            m_picLogo.Size = new Size(369, 78);
            m_picLogo.SizeMode = PictureBoxSizeMode.Zoom;

            m_lblVersion.ForeColor = Color.Silver;
            m_lblVersion.Location = new Point(20, 93);
            m_lblVersion.Size = new Size(372, 16);

            m_picBanner.Location = new Point(20, 115);
            m_picBanner.Size = new Size(372, 100);
            m_picBanner.SizeMode = PictureBoxSizeMode.Zoom;
            m_picBanner.Cursor = Cursors.Hand;
            m_picBanner.Click += new EventHandler(m_picBanner_Click);

            m_lblCopyright.ForeColor = Color.Silver;
            m_lblCopyright.Location = new Point(20, 228);
            m_lblCopyright.Size = new Size(290, 16);
            m_lblCopyright.Text = "(c) Vendor Studio 2013-2016. All rights reserved";

            m_btnOK.DialogResult = DialogResult.OK;
            m_btnOK.FlatStyle = FlatStyle.Flat;
            m_btnOK.ForeColor = Color.White;
            m_btnOK.Location = new Point(317, 224);
            m_btnOK.Size = new Size(75, 23);
            m_btnOK.Text = "OK";

            AcceptButton = m_btnOK;
            BackColor = Color.FromArgb(42, 42, 42);
            ClientSize = new Size(412, 260);
            Controls.Add(m_picLogo);
            Controls.Add(m_lblVersion);
            Controls.Add(m_picBanner);
            Controls.Add(m_lblCopyright);
            Controls.Add(m_btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
