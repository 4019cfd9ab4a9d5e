/*
 * Keeps an application's banner image and link cached under a Cylerel folder in the user's
 * application data. Init must run first, because it sets every path and loads the current banner,
 * falling back to the defaults. GetNextBanner downloads a new image and link into separate Next
 * files and leaves what is shown alone. Close moves those files over the current ones, so a
 * downloaded banner appears only from the next Init.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;

namespace cylerel.Components.BannerManager
{
	public class BannerManager
	{
		private string m_appName = "";

		private string m_bannerURL = "";
		private string m_bannerLinkURL = "";
		private string m_defaultBannerLink = "";

		private string m_bannerPath = "";
		private string m_bannerLinkPath = "";

		private string m_newBannerPath = "";
		private string m_newBannerLinkPath = "";

		private string m_bannerLink = "";

		private Bitmap m_defaultBanner;
		private Bitmap m_bannerBitmap;
		public Bitmap BannerBitmap { get { return m_bannerBitmap; } }
		public string BannerLink { get { return m_bannerLink; } }

		/// <summary>
		/// Creates AppData\Cylerel\appName if needed and loads the cached banner and link. Either
		/// one falls back to the given default when its file is absent.
		/// </summary>
		public void Init(string appName, string bannerURL, string bannerLinkURL, Bitmap defaultBanner, string defaultBannerLink)
		{
			m_appName = appName;

			m_bannerURL = bannerURL;
			m_bannerLinkURL = bannerLinkURL;

			m_defaultBanner = defaultBanner;
			m_defaultBannerLink = defaultBannerLink;

			string userDir = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData); ;
			string cylerelDir = Path.Combine(userDir, "Cylerel");
			string appDir = Path.Combine(cylerelDir, m_appName);

			if (!Directory.Exists(cylerelDir))
			{
				Directory.CreateDirectory(cylerelDir);
			}

			if (!Directory.Exists(appDir))
			{
				Directory.CreateDirectory(appDir);
			}

			m_bannerPath = appDir + Path.DirectorySeparatorChar + "Banner.png";
			m_bannerLinkPath = appDir + Path.DirectorySeparatorChar + "BannerLink.txt";

			m_newBannerPath = appDir + Path.DirectorySeparatorChar + "NextBanner.png";
			m_newBannerLinkPath = appDir + Path.DirectorySeparatorChar + "NextBannerLink.txt";

			// Load banner image
			if (File.Exists(m_bannerPath))
			{
				// Loading from a path keeps the file open until the Bitmap is disposed, which is
				// why Close disposes it before deleting the file.
				m_bannerBitmap = new Bitmap(m_bannerPath);
			}
			else
			{
				m_bannerBitmap = m_defaultBanner;
			}

			// Load banner link
			if (File.Exists(m_bannerLinkPath))
			{
				m_bannerLink = File.ReadAllText(m_bannerLinkPath);
			}
			else
			{
				m_bannerLink = m_defaultBannerLink;
			}
		}

		public void Close()
		{
			try
			{
				// Each pending file replaces its current one on its own. Any exception ends the
				// method silently, and the remaining steps are skipped.
				if (File.Exists(m_newBannerPath))
				{
					if (File.Exists(m_bannerPath))
					{
						m_bannerBitmap.Dispose();
						File.Delete(m_bannerPath);
					}
					File.Move(m_newBannerPath, m_bannerPath);
				}
				if (File.Exists(m_newBannerLinkPath))
				{
					if (File.Exists(m_bannerLinkPath))
					{
						File.Delete(m_bannerLinkPath);
					}
					File.Move(m_newBannerLinkPath, m_bannerLinkPath);
				}
			}
			catch (Exception) { }
		}

		public void GetNextBanner()
		{
			// Nothing is fetched unless wininet reports a connection.
			if (InternetCS.IsConnectedToInternet())
			{
				try
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_bannerURL);
					HttpWebResponse response = (HttpWebResponse)request.GetResponse();

					Stream stream = response.GetResponseStream();
					Image image = Image.FromStream(stream);
					image.Save(m_newBannerPath);
					image.Dispose();

					response.Close();

					// The link is fetched only after the image was saved. If the link fails, the
					// new image is still promoted and the old link stays.
					try
					{
						request = (HttpWebRequest)WebRequest.Create(m_bannerLinkURL);
						response = (HttpWebResponse)request.GetResponse();

						stream = response.GetResponseStream();

						Stream fileStream = File.Create(m_newBannerLinkPath);
						stream.CopyTo(fileStream);
						fileStream.Close();
						fileStream.Dispose();

						response.Close();
					}
					catch { }
				}
				catch { }
			}
		}

		class InternetCS
		{
			/// <summary>
			/// Wraps wininet's connection check; the description flags it returns are discarded.
			/// </summary>
			[DllImport("wininet.dll")]
			private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

			public static bool IsConnectedToInternet()
			{
				int Desc;
				return InternetGetConnectedState(out Desc, 0);
			}
		}
	}
}
