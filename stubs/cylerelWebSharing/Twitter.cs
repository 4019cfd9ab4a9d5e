// Stand-in for cylerelWebSharing.dll, the Twitter sign-in and sharing client. Twitter's service is
// not reachable from here, so accounts are "authorized" by recording them, and shared messages are
// written to files. The folder is named by the environment variable CYLEREL_WEBSHARING_FOLDER
// (default: <LocalApplicationData>/cylerelWebSharing). It holds authorized.txt (one account per
// line) and shared.txt (one line per message: time, tab, @account, tab, message).
using System;
using System.Collections.Generic;
using System.IO;

namespace cylerelWebSharing
{
    /// <summary>Reports progress; returns true to cancel.</summary>
    public delegate bool Progress(uint percent, string taskDescriptor);

    public class TwitterAuthorizationParameters
    {
        public string AuthorizationFailedHtml;
        public string AuthorizationSucceededHtml;
        public string ConsumerKey;
        public string ConsumerSecret;
        public string UserName;
        public Progress ProgressDelegate;
    }

    public class TwitterSharingParameters
    {
        private readonly List<string> m_tweets = new List<string>();
        public string UserName;
        public string ConsumerKey;
        public string ConsumerSecret;
        public List<string> Tweets { get { return m_tweets; } }
    }

    /// <summary>The account has not been authorized for this application.</summary>
    public class AccountUnauthorizedException : Exception
    {
        public AccountUnauthorizedException(string message) : base(message) { }
    }

    /// <summary>The service refused the request.</summary>
    public class ForbiddenException : Exception
    {
        public ForbiddenException(string message) : base(message) { }
    }

    public class Twitter
    {
        private const int MaxTweetLength = 140;
        private static readonly object s_lock = new object();

        /// <summary>The folder named by CYLEREL_WEBSHARING_FOLDER, created when needed.</summary>
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("CYLEREL_WEBSHARING_FOLDER");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cylerelWebSharing");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>Tells whether the account has been authorized; returns the same answer.</summary>
        public bool TestAuthentication(TwitterAuthorizationParameters parameters, ref bool authorized)
        {
            authorized = IsAuthorized(parameters.UserName);
            return authorized;
        }

        /// <summary>Authorizes the account unless the progress delegate cancels.</summary>
        public bool Authorize(TwitterAuthorizationParameters parameters, ref bool authorized)
        {
            authorized = false;
            if (string.IsNullOrEmpty(parameters.UserName))
                throw new AccountUnauthorizedException("No account was given");
            if (parameters.ProgressDelegate != null && parameters.ProgressDelegate(0, "Authorizing " + parameters.UserName))
                return false;

            lock (s_lock)
            {
                if (!IsAuthorized(parameters.UserName))
                    File.AppendAllText(Path.Combine(Folder, "authorized.txt"), parameters.UserName + Environment.NewLine);
            }
            if (parameters.ProgressDelegate != null)
                parameters.ProgressDelegate(100, "Authorized " + parameters.UserName);
            authorized = true;
            return true;
        }

        /// <summary>Writes each message with its account to shared.txt.</summary>
        public bool Share(TwitterSharingParameters parameters, ref bool sent)
        {
            sent = false;
            if (!IsAuthorized(parameters.UserName))
                throw new AccountUnauthorizedException("The account is not authorized: " + parameters.UserName);
            foreach (string tweet in parameters.Tweets)
            {
                if (tweet.Length > MaxTweetLength)
                    throw new ForbiddenException("The message is longer than " + MaxTweetLength + " characters");
            }

            lock (s_lock)
            {
                foreach (string tweet in parameters.Tweets)
                    File.AppendAllText(Path.Combine(Folder, "shared.txt"), DateTime.Now.ToString("s") + "\t@" + parameters.UserName + "\t" + tweet.Replace('\n', ' ').Replace("\r", "") + Environment.NewLine);
            }
            sent = true;
            return true;
        }

        private static bool IsAuthorized(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return false;
            string path = Path.Combine(Folder, "authorized.txt");
            lock (s_lock)
            {
                return File.Exists(path) && Array.IndexOf(File.ReadAllLines(path), userName) >= 0;
            }
        }
    }
}
