/*
 * Holds one user's notification preferences for email, Twitter and sound, saves them under a
 * registry subkey, and fires whichever channels are enabled. Read and Write mirror each other
 * value by value, and the SMTP password is stored only as DPAPI-protected bytes plus a random
 * salt. Notify checks each channel twice, against the stored switch and against the per-call
 * argument. Email and tweets go out on background tasks that share one static lock across all
 * instances, while sound plays on the calling thread. AuthorizeTwitterUser runs the Twitter
 * account authorization on a task and reports the result through a callback.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Security.Cryptography;
using System.Threading.Tasks;

using cylerelWebSharing;

namespace AudioBot
{
    public class Notification
    {
        /// <summary>
        /// AuthorizeTwitterUser calls this once per attempt, on the background task's thread,
        /// passing false on failure or exception and handing back the caller's cookie object
        /// unchanged.
        /// </summary>
        public delegate void AuthorizationAttemptComplete(bool result, object cookie);

        /// <summary>
        /// Tweet text longer than this is cut to its first 140 characters before sharing.
        /// </summary>
        private const int MaxTweetLength = 140;
        /// <summary>
        /// Minimum gap between consecutive tweets, enforced by sleeping inside the send task and
        /// measured against the static m_lastTweet.
        /// </summary>
        private const float TweetDelayInSeconds = 2.0f;

        private bool m_bSendTweet = false;
        public bool SendTweet
        {
            get { return m_bSendTweet; }
            set { m_bSendTweet = value; }
        }

        private string m_twitterAccount = "";
        public string TwitterAccount
        {
            get { return m_twitterAccount; }
            set { m_twitterAccount = value; }
        }

        private bool m_twitterAuthorizationCancel = false;
        /// <summary>
        /// Polled by the progress callback that AuthorizeTwitterUser installs, which returns this
        /// value on every progress report, so it can be set from another thread while authorization
        /// is running.
        /// </summary>
        public bool TwitterAuthorizationCancel
        {
            get { return m_twitterAuthorizationCancel; }
            set { m_twitterAuthorizationCancel = value; }
        }

        private bool m_bPlaySound = false;
        public bool PlaySound
        {
            get { return m_bPlaySound; }
            set { m_bPlaySound = value; }
        }

        private string m_soundPath = "";
        public string SoundPath
        {
            get { return m_soundPath; }
            set { m_soundPath = value; }
        }

        private bool m_bSendEmail = false;
        public bool SendEmail
        {
            get { return m_bSendEmail; }
            set { m_bSendEmail = value; }
        }

        private string m_emailAddress = "";
        public string EmailAddress
        {
            get { return m_emailAddress; }
            set { m_emailAddress = value; }
        }

        private string m_server = "";
        public string Server
        {
            get { return m_server; }
            set { m_server = value; }
        }

        private string m_username = "";
        public string Username
        {
            get { return m_username; }
            set { m_username = value; }
        }

        /// <summary>
        /// Plain text in memory; only Write and Read convert it to and from the protected registry
        /// bytes.
        /// </summary>
        private string m_password = "";
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        /// <summary>
        /// SMTP port used until Read or the setter replaces it; Read also falls back to 25 when no
        /// Port value is stored.
        /// </summary>
        private int m_port = 25;
        public int Port
        {
            get { return m_port; }
            set { m_port = value; }
        }

        private bool m_useSslEncryption = false;
        public bool UseSslEncryption
        {
            get { return m_useSslEncryption; }
            set { m_useSslEncryption = value; }
        }

        /// <summary>
        /// Opens or creates the subkey name under regKey and overwrites each value. Port and the
        /// SSL flag are written as strings and the bool flags as objects, and Read turns all of
        /// them back with Convert, so the two methods' formats must stay paired.
        /// </summary>
        public void Write(Microsoft.Win32.RegistryKey regKey, string name)
        {
            Microsoft.Win32.RegistryKey key = regKey.CreateSubKey(name);

            key.SetValue("EmailAddress", m_emailAddress);
            key.SetValue("Server", m_server);
            key.SetValue("Username", m_username);
            key.SetValue("Port", m_port.ToString());
            key.SetValue("UseSSLEncryption", m_useSslEncryption.ToString());
            key.SetValue("SendEmail", m_bSendEmail);

            // An empty password writes neither A nor B; Read treats a missing or empty A or B as
            // no password.
            if (m_password != "")
            {
                byte[] passwordData = Encoding.UTF8.GetBytes(m_password);
                // Fresh random salt on each write, used as DPAPI optional entropy; it is stored
                // beside the ciphertext because Unprotect needs exactly the same bytes.
                byte[] salt = new byte[20];
                using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(salt);
                }
                // salt is passed in as an optional entropy argument
                byte[] encryptedData = ProtectedData.Protect(passwordData, salt, DataProtectionScope.CurrentUser);
                // CurrentUser scope means only the same Windows account can decrypt A later.
                key.SetValue("A", encryptedData);
                key.SetValue("B", salt);
            }

            key.SetValue("SoundPath", m_soundPath);
            key.SetValue("PlaySound", m_bPlaySound);

            key.SetValue("TwitterAccount", m_twitterAccount);
            key.SetValue("SendTweet", m_bSendTweet);

            key.Close();
        }

        /// <summary>
        /// Loads every setting from the subkey name, which must already exist: OpenSubKey returns
        /// null for a missing subkey and the first GetValue would then throw. Values that are
        /// absent take the defaults given in each call.
        /// </summary>
        public void Read(Microsoft.Win32.RegistryKey regKey, string name)
        {
            Microsoft.Win32.RegistryKey key = regKey.OpenSubKey(name);

            m_emailAddress = (string)key.GetValue("EmailAddress", "");
            m_server = (string)key.GetValue("Server", "");
            m_username = (string)key.GetValue("Username", "");
            // Port was written as text, e.g. "587", which Convert.ToInt32 parses to 587; the 25
            // default covers keys that hold no Port value.
            m_port = Convert.ToInt32(key.GetValue("Port", 25));
            m_useSslEncryption = Convert.ToBoolean(key.GetValue("UseSSLEncryption", false));
            // No default is given here, so a missing SendEmail value yields null and
            // Convert.ToBoolean(null) gives false.
            m_bSendEmail = Convert.ToBoolean(key.GetValue("SendEmail"));

            byte[] encryptedData = (byte[])key.GetValue("A", new byte[0]);
            byte[] salt = (byte[])key.GetValue("B", new byte[0]);
            // Decrypts only when both A and B are present and non-empty. Unprotect throws if the
            // entropy or the Windows user differs from the ones used in Write, and that exception
            // leaves Read unfinished.
            if (encryptedData.Length > 0 && salt.Length > 0)
            {
                byte[] unencryptedData = ProtectedData.Unprotect(encryptedData, salt, DataProtectionScope.CurrentUser);
                m_password = Encoding.UTF8.GetString(unencryptedData);
            }
            else
            {
                m_password = "";
            }

            m_soundPath = (string)key.GetValue("SoundPath", "");
            m_bPlaySound = Convert.ToBoolean((key.GetValue("PlaySound", false)));

            m_twitterAccount = (string)key.GetValue("TwitterAccount", "");
            m_bSendTweet = Convert.ToBoolean((key.GetValue("SendTweet", false)));

            key.Close();
        }

        /// <summary>
        /// Each channel fires only when both its stored switch and the matching argument are true,
        /// so a caller can suppress a channel for one event without changing settings. Invalid
        /// email addresses throw to the caller before anything is queued; later email or tweet
        /// failures are logged on the task rather than thrown.
        /// </summary>
        public void Notify(string emailSubject, string emailText,
                           bool sendEmail,
                           string tweetText, bool sendTweet,
                           bool playSound)
        {
            if (m_bSendEmail)
            {
                if (sendEmail)
                {
                    // Both addresses are checked synchronously, so a bad configuration reaches the
                    // caller instead of disappearing inside the task.
                    if (!cylerel.Components.StringValidator.StringValidator.IsEmailAddress(Program.AudioBotEmailAddress))
                    {
                        throw new System.Exception("Notifications.Email - Invalid from email address");
                    }

                    if (!cylerel.Components.StringValidator.StringValidator.IsEmailAddress(m_emailAddress))
                    {
                        throw new System.Exception("Notifications.Email - Invalid to email address");
                    }

                    // The lambda reads the instance fields when the task runs, so settings changed
                    // between Notify and the send are the ones used.
                    Task.Factory.StartNew(() =>
                    {
                        // Static lock shared with the tweet task and AuthorizeTwitterUser, so
                        // sends from every Notification instance run one at a time.
                        lock (m_syncObject)
                        {
                            try
                            {
                                SmtpClient client = new SmtpClient();
                                client.Port = m_port;
                                client.Host = m_server;
                                client.EnableSsl = m_useSslEncryption;
                                // Milliseconds: a send with no response within ten seconds throws
                                // and is logged by the handler below.
                                client.Timeout = 10000;
                                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                                client.UseDefaultCredentials = false;
                                client.Credentials = new NetworkCredential(m_username, m_password);

                                MailMessage mailMessage = new MailMessage(Program.AudioBotEmailAddress, m_emailAddress, emailSubject, emailText);
                                mailMessage.BodyEncoding = System.Text.Encoding.UTF8;
                                mailMessage.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                                client.Send(mailMessage);
                            }
                            catch (System.Exception ex)
                            {
                                // Nothing awaits this task, so the exception is logged and
                                // swallowed.
                                Program.LogFile.Write("Failed to send notification email to: " + m_emailAddress, Logging.LogLevel.Error);
                                Program.LogFile.Write("Reason: " + ex.Message, Logging.LogLevel.Error);
                            }
                        }
                    });
                }
            }

            if (m_bSendTweet)
            {
                if (sendTweet)
                {
                    Task.Factory.StartNew(() =>
                    {
                        lock (m_syncObject)
                        {
                            try
                            {
                                // Leave a short delay between consecutive tweets.
                                DateTime now = DateTime.Now;
                                // Example: if the last tweet was 0.5 s ago, secondsElapsed is 0.5,
                                // which is below 2.0, so the thread sleeps 2000 − 500 = 1500 ms.
                                // The lock stays held while sleeping, so queued emails wait too.
                                double secondsElapsed = (now - m_lastTweet).TotalSeconds;
                                if (secondsElapsed < TweetDelayInSeconds)
                                {
                                    System.Threading.Thread.Sleep((int)(1000.0f*TweetDelayInSeconds - (now - m_lastTweet).TotalMilliseconds));
                                }
                                // The time stored is the one read before any sleep.
                                m_lastTweet = now;

                                bool authorized = false;
                                Twitter twitter = new Twitter();

                                TwitterAuthorizationParameters dialogParams = new TwitterAuthorizationParameters();
                                dialogParams.AuthorizationFailedHtml = AuthorizationFailedHtml;
                                dialogParams.AuthorizationSucceededHtml = AuthorizationSucceededHtml;
                                dialogParams.ConsumerKey = Program.TwitterConsumerKey;
                                dialogParams.ConsumerSecret = Program.TwitterConsumerSecret;
                                dialogParams.UserName = this.m_twitterAccount;

                                // Remove an initial @ symbol if present
                                if (dialogParams.UserName.StartsWith("@"))
                                {
                                    // TrimStart removes every leading @, so "@@name" becomes
                                    // "name".
                                    dialogParams.UserName = dialogParams.UserName.TrimStart(new char[] { '@' });
                                }

                                // Sharing goes ahead only when TestAuthentication returns true;
                                // otherwise the account is logged and nothing is sent.
                                if (twitter.TestAuthentication(dialogParams, ref authorized))
                                {
                                    TwitterSharingParameters sharingParams = new TwitterSharingParameters();
                                    sharingParams.UserName = dialogParams.UserName;
                                    sharingParams.ConsumerKey = Program.TwitterConsumerKey;
                                    sharingParams.ConsumerSecret = Program.TwitterConsumerSecret;
                                    string tweetToSend = tweetText;
                                    tweetText.Trim();
                                    // Example: a 200-character text is cut to characters 0 to 139.
                                    if (tweetToSend.Length > MaxTweetLength)
                                    {
                                        tweetToSend = tweetToSend.Substring(0, MaxTweetLength);
                                    }
                                    sharingParams.Tweets.Add(tweetToSend);

                                    bool sent = false;
                                    twitter.Share(sharingParams, ref sent);
                                }
                                else
                                {
                                    Program.LogFile.Write("Unable to send notification tweet as user is not authorized: " + m_twitterAccount, Logging.LogLevel.Error);
                                }
                            }
                            catch (cylerelWebSharing.AccountUnauthorizedException ex)
                            {
                                // The two library exceptions get their own log wording; any other
                                // exception falls through to the general handler.
                                Program.LogFile.Write("Authorization failure whilst sending notification tweet to: " + m_twitterAccount, Logging.LogLevel.Error);
                                Program.LogFile.Write("Reason: " + ex.Message, Logging.LogLevel.Error);
                            }
                            catch (cylerelWebSharing.ForbiddenException ex)
                            {
                                Program.LogFile.Write("Forbidden failure whilst sending notification tweet to: " + m_twitterAccount, Logging.LogLevel.Error);
                                Program.LogFile.Write("Reason: " + ex.Message, Logging.LogLevel.Error);
                            }
                            catch (System.Exception ex)
                            {
                                Program.LogFile.Write("Failed to send notification tweet to: " + m_twitterAccount, Logging.LogLevel.Error);
                                Program.LogFile.Write("Reason: " + ex.Message, Logging.LogLevel.Error);
                            }
                        }
                    });
                }
            }

            if (m_bPlaySound)
            {
                // If the sound path has been set, and we have a sound specified, stop any currently playing sounds
                if (playSound && m_soundPath != "")
                {
                    // A path that no longer exists is skipped without anything being logged.
                    if (System.IO.File.Exists(m_soundPath))
                    {
                        // Current playback is stopped before the file is loaded, so it stops even
                        // if loading then returns null.
                        Program.Playback.Stop();

                        bool wasCancelled = false;
                        // Loading runs on the calling thread, and a null result plays nothing.
                        AudioBotPlugIns.AudioFile audioFile = AudioUtils.GetAudioData(m_soundPath, null, out wasCancelled);
                        if (audioFile != null)
                        {
                            Program.Playback.PlaySignal(audioFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts Twitter authorization on a background task and returns at once; the result
        /// arrives later through completionDelegate. The static lock is held only while the task is
        /// started, not while it runs.
        /// </summary>
        public void AuthorizeTwitterUser(AuthorizationAttemptComplete completionDelegate, object cookie)
        {
            bool entered = false;
            try
            {
                // The ref overload sets entered only when the lock is actually acquired, so the
                // finally block releases it only in that case.
                System.Threading.Monitor.Enter(m_syncObject, ref entered);

                Task.Factory.StartNew(() =>
                {
                    bool authorized = false;
                    try
                    {
                        bool userAuthorized = false;
                        Twitter twitter = new Twitter();

                        TwitterAuthorizationParameters dialogParams = new TwitterAuthorizationParameters();
                        dialogParams.AuthorizationFailedHtml = AuthorizationFailedHtml;
                        dialogParams.AuthorizationSucceededHtml = AuthorizationSucceededHtml;
                        dialogParams.ConsumerKey = Program.TwitterConsumerKey;
                        dialogParams.ConsumerSecret = Program.TwitterConsumerSecret;
                        dialogParams.UserName = this.m_twitterAccount;
                        // The library passes a percentage and a description, both ignored here;
                        // each call returns the current TwitterAuthorizationCancel value.
                        dialogParams.ProgressDelegate = new cylerelWebSharing.Progress(delegate(uint percent, string taskDescriptor)
                        {
                            return m_twitterAuthorizationCancel;
                        });

                        // Remove an initial @ symbol if present
                        if (dialogParams.UserName.StartsWith("@"))
                        {
                            dialogParams.UserName = dialogParams.UserName.TrimStart(new char[] { '@' });
                        }

                        // If Authorize throws, authorized keeps its false value, so the callback
                        // reports failure.
                        authorized = twitter.Authorize(dialogParams, ref userAuthorized);

                        if (!authorized)
                        {
                            Program.LogFile.Write("Attempt to authorize twitter account failed: " + m_twitterAccount, Logging.LogLevel.Error);
                        }
                    }
                    catch (cylerelWebSharing.AccountUnauthorizedException ex)
                    {
                        Program.LogFile.Write("Authorization error when authorizing twitter account: " + m_twitterAccount, Logging.LogLevel.Error);
                        Program.LogFile.Write("Reason: " + ex.Message, Logging.LogLevel.Error);
                    }
                    catch (System.Exception ex)
                    {
                        Program.LogFile.Write("Failed to authorize twitter account: " + m_twitterAccount, Logging.LogLevel.Error);
                        Program.LogFile.Write("Reason: " + ex.Message, Logging.LogLevel.Error);
                    }
                    finally
                    {
                        // Placed in finally so the callback runs exactly once whether
                        // authorization succeeded, failed or threw; a null delegate is skipped.
                        if (completionDelegate != null)
                        {
                            completionDelegate(authorized, cookie);
                        }
                    }
                });
            }
            finally
            {
                if (entered)
                {
                    System.Threading.Monitor.Exit(m_syncObject);
                }
            }
        }

        /// <summary>
        /// Built once at type initialization from Program.ApplicationName; each page tells the user
        /// the outcome and its script closes the browser window.
        /// </summary>
        private static readonly string AuthorizationSucceededHtml = string.Format("<HTML><BODY>{0} has been successfully authenticated. Please return to the application. <script language=\"javascript\">window.close();</script></BODY></HTML>", Program.ApplicationName);
        private static readonly string AuthorizationFailedHtml = string.Format("<HTML><BODY>{0} was not able to authenticate. Please consult the log for more details. <script language=\"javascript\">window.close();</script></BODY></HTML>", Program.ApplicationName);

        /// <summary>
        /// Static, so the lock is shared by all instances and by both the send and authorization
        /// paths.
        /// </summary>
        private static Object m_syncObject = new Object();
        /// <summary>
        /// Set when the type is first initialized, so a tweet sent within two seconds of that is
        /// also delayed.
        /// </summary>
        private static DateTime m_lastTweet = System.DateTime.Now;

    }
}
