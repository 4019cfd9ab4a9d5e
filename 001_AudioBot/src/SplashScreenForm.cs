/*
 * Shows a borderless startup window with a progress bar, a status line, the assembly version and
 * an optional banner fetched over HTTP. OnLoad fills the version label and then calls SetUpBanner
 * before the base load runs. SetUpBanner downloads the banner image and a link text, keeps the
 * link in the banner's Tag and only then attaches the click handler that opens it. Callers report
 * progress through SetProgressInternal and text through Status; only Status switches to the UI
 * thread when it is set from another thread.
 */
using System;
using System.Windows.Forms;

namespace AudioBot
{
    public partial class SplashScreenForm : Form
    {
        // banner picture and a link url. 
        private static readonly string URL_BANNER = AboutForm.BannerUrl;   // banner picture
        private static readonly string URL_BANNER_LINK = AboutForm.BannerLinkUrl;   // web address for banner link

        /// <summary>
        /// Bannerが表示できるかを取得
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        extern static bool InternetGetConnectedState(out int description, int reservedValue);

        /// <summary>
        /// スプラッシュ画面
        /// </summary>
        public SplashScreenForm()
        {
            InitializeComponent();

            Text = "Starting " + Program.ApplicationName + "....";
        }

        /// <summary>
        /// ステータス
        /// </summary>
        public string Status
        {
            set
            {
                // A worker thread may set Status, so BeginInvoke queues the label update on the UI
                // thread without waiting for it, and the setter returns at once.
                if (InvokeRequired)
                    BeginInvoke((MethodInvoker)(() => m_lblCurTask.Text = value));
                else
                    m_lblCurTask.Text = value;
            }
        }

        /// <summary>
        /// ロード
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // バージョン
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            m_lblVersion.Text = "version " + System.Reflection.AssemblyName.GetAssemblyName(myAssembly.Location).Version.ToString();

            // バナー関連セッティング
            SetUpBanner();

            // ベース
            base.OnLoad(e);
        }

        /// <summary>
        /// ダブルクリック
        /// </summary>
        private void SplashScreen_DoubleClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 進行度設定
        /// </summary>
        public void SetProgressInternal(int percent)
        {
            // The value goes straight to the bar, whose range the designer sets to 0 through 100.
            m_progressBar.Value = percent;
        }

        /// <summary>
        /// バナー表示
        /// </summary>
        private void SetUpBanner()
        {
            int description;

            // バナー表示に必要な情報の取得
            if (InternetGetConnectedState(out description, 0))
            {
                try
                {
                    // バナーの画像
                    System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL_BANNER);
                    using (System.Net.HttpWebResponse WebResponse = (System.Net.HttpWebResponse)request.GetResponse())
                    {
                        using (System.IO.Stream stream = WebResponse.GetResponseStream())
                        {
                            using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                            {
                                // Copying into a new Bitmap lets the picture box keep its pixels
                                // after the source image and its stream are disposed at the end of
                                // these using blocks.
                                m_picBanner.Image = new System.Drawing.Bitmap(image);
                            }
                        }
                    }
                
                    // バナーのリンク
                    request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL_BANNER_LINK);
                    using (System.Net.HttpWebResponse WebResponse = (System.Net.HttpWebResponse)request.GetResponse())
                    {
                        using (System.IO.Stream stream = WebResponse.GetResponseStream())
                        {
                            using (System.IO.StreamReader sr = new System.IO.StreamReader(stream))
                            {
                                // The whole response body becomes the link text, which
                                // m_picBanner_Click reads back from Tag.
                                m_picBanner.Tag = sr.ReadToEnd();
                            }
                        }
                    }
                    // The handler is attached only after both downloads succeed, so Tag always
                    // holds text when a click arrives; if either request fails, the banner stays
                    // unclickable.
                    m_picBanner.Click += new EventHandler(m_picBanner_Click);
                }
                catch (Exception ex)
                {
                    // Any failure in either download is shown with its full exception text, and
                    // loading then continues.
                    MessageBox.Show(ex.ToString());
                }
            }
            //　ダメだったらバナー表示しない
            else
            {
                m_picBanner.Cursor = Cursors.Default;
                m_picBanner.BackColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// バナーのクリック時
        /// </summary>
        private void m_picBanner_Click(object sender, EventArgs e)
        {
            Uri link;
            // Only an absolute http or https address is opened; any other fetched text makes the
            // click do nothing.
            if (Uri.TryCreate(m_picBanner.Tag.ToString(), UriKind.Absolute, out link)
                && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(link.AbsoluteUri);
            }
        }
    }
}
