/*
 * Sends the end-of-batch notices through MainForm's private completion routine and checks what
 * reaches each channel. The e-mail goes to a one-session SMTP responder on a loopback port, the
 * tweet lands as a line in a temporary sharing folder, and the sound is a resource copied out to a
 * .wav file, whose playback must have begun. FinishBatch puts a Notification into Program.Settings
 * only for the length of the reflected call, so each test hands its settings in. The settings-pane
 * test runs each validation through Check, whose timer closes the modal box it raises and reports
 * the box's caption.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AudioBot;
using AudioBot.Controls.Notifications;
using Xunit;

namespace AudioBot.Tests
{
    // The end-of-batch notices (Notification.cs), sent the way MainForm sends them when a batch
    // finishes. The settings are swapped in memory for the test and put back; nothing is written
    // to the registry.
    [Collection("Program")]
    public class NotificationTests
    {
        // MainForm's own completion notice (MainForm.DoCompletionNotifications), which uses no form state.
        static void FinishBatch(Notification settings, bool sendEmail, bool sendTweet, bool playSound)
        {
            // Kept so the finally block restores the previous settings even when the invoked
            // routine throws.
            Notification saved = Program.Settings.FinishedNotification;
            // The instance is made without running MainForm's constructor, so no window, handle or
            // child control exists; this works only because the completion routine reads no form
            // state.
            object form = FormatterServices.GetUninitializedObject(typeof(MainForm));
            // Suppressed so no finalizer ever runs on an object whose constructor never ran.
            GC.SuppressFinalize(form);
            try
            {
                Program.Settings.FinishedNotification = settings;
                // The three booleans go in the routine's parameter order (e-mail, tweet, sound);
                // an exception inside the routine reaches the test wrapped in a
                // TargetInvocationException.
                typeof(MainForm).GetMethod("DoCompletionNotifications", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { sendEmail, sendTweet, playSound });
            }
            finally { Program.Settings.FinishedNotification = saved; }
        }

        // One SMTP session on the listener; returns the text of each message it received.
        static List<string> ServeSmtp(TcpListener listener)
        {
            // One entry per DATA block; a session that sends no DATA returns an empty list.
            var messages = new List<string>();
            // Blocks until one client connects and serves only that connection, which ends at QUIT
            // or when the client closes the stream.
            using (TcpClient client = listener.AcceptTcpClient())
            {
                var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                // AutoFlush sends each reply at once, since the client waits for it before its
                // next command; SMTP lines end in CRLF.
                var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                // The greeting must come first: the client sends nothing until it has read a 220
                // reply.
                writer.WriteLine("220 localhost");
                for (string line; (line = reader.ReadLine()) != null; )
                {
                    // Only the first four characters are compared, upper-cased, so 'ehlo
                    // localhost' becomes 'EHLO'; lines shorter than four characters are compared
                    // whole.
                    string command = line.Length < 4 ? line : line.Substring(0, 4).ToUpperInvariant();
                    if (command == "QUIT") { writer.WriteLine("221 bye"); break; }
                    // Every command other than QUIT and DATA gets 250 with its arguments ignored,
                    // so any sender, recipient or greeting is accepted.
                    if (command != "DATA") { writer.WriteLine("250 ok"); continue; }
                    writer.WriteLine("354 end with .");
                    var data = new StringBuilder();
                    // The body ends at a line holding only a dot, or when the stream closes, in
                    // which case the partial text is still recorded; a leading doubled dot is
                    // unescaped, so a sent '..x' is stored as '.x'.
                    while ((line = reader.ReadLine()) != null && line != ".")
                        data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                    messages.Add(data.ToString());
                    writer.WriteLine("250 queued");
                }
            }
            return messages;
        }

        [Fact]
        public void FinishedBatchEmailsItsSummaryToTheServerInTheSettings()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // the settings.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // Runs on a pool thread so it can serve the session while this thread makes the
                // completion call.
                Task<List<string>> server = Task.Run(() => ServeSmtp(listener));
                FinishBatch(new Notification
                {
                    SendEmail = true, EmailAddress = "batch@example.com", Username = "user", Password = "secret",
                    Server = IPAddress.Loopback.ToString(), Port = ((IPEndPoint)listener.LocalEndpoint).Port
                }, true, false, false);

                // Waits up to 30 seconds for the client to QUIT or close; false means the session
                // never finished.
                Assert.True(server.Wait(30000), "no e-mail arrived");
                string message = Assert.Single(server.Result);
                // Headers and body split at the first blank line; for 'Subject: x\r\n\r\nHi\r\n'
                // split is 10 and the body is 'Hi\r\n'.
                int split = message.IndexOf("\r\n\r\n");
                string headers = message.Substring(0, split), body = message.Substring(split + 4);
                // If any header mentions base64, the body is read as base64 of UTF-8 text once its
                // line breaks are removed, so the checks below see plain text whichever transfer
                // encoding the client chose.
                if (headers.IndexOf("base64", StringComparison.OrdinalIgnoreCase) >= 0)
                    body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", "")));
                Assert.Contains("batch@example.com", headers);
                Assert.Contains("AudioBot Batch Completion", headers);
                Assert.Contains("AudioBot batch completed", body);
                Assert.Contains("On: " + Environment.MachineName, body);
                // After half a second no second connection may be waiting, so the notice used
                // exactly one connection.
                Thread.Sleep(500);
                Assert.False(listener.Pending());
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void FinishedBatchTweetLandsInTheSharingFile()
        {
            // A unique folder name, so no shared.txt from another run can satisfy the checks.
            string folder = Path.Combine(Path.GetTempPath(), "abnote" + Guid.NewGuid().ToString("N"));
            // The current value, possibly null, is kept so the finally block can put it back.
            string savedFolder = Environment.GetEnvironmentVariable("CYLEREL_WEBSHARING_FOLDER");
            Environment.SetEnvironmentVariable("CYLEREL_WEBSHARING_FOLDER", folder);
            try
            {
                var settings = new Notification { SendTweet = true, TwitterAccount = "@BatchBot" };
                var authorized = new TaskCompletionSource<bool>();
                // Authorization reports through a callback; the TaskCompletionSource turns that
                // into a task the test can wait on.
                settings.AuthorizeTwitterUser((result, cookie) => authorized.SetResult(result), null);
                // Fails if the callback does not arrive within 10 seconds or reports false.
                Assert.True(authorized.Task.Wait(10000) && authorized.Task.Result);

                FinishBatch(settings, false, true, false);

                string shared = Path.Combine(folder, "shared.txt");
                // The file may appear after the call returns, so this polls every 100 ms for up to
                // 150 tries, about 15 seconds; if it never appears, ReadAllLines below throws.
                for (int i = 0; i < 150 && !File.Exists(shared); i++)
                    Thread.Sleep(100);
                // Exactly one line: one tweet for one finished batch.
                string line = Assert.Single(File.ReadAllLines(shared));
                Assert.Contains("\t@BatchBot\t", line);
                Assert.Contains(": AudioBot batch completed. Log can be viewed at: ", line);
            }
            finally
            {
                // Restored before the delete, so a delete that throws still leaves the variable as
                // it was.
                Environment.SetEnvironmentVariable("CYLEREL_WEBSHARING_FOLDER", savedFolder);
                // The folder exists only if the notice was written, so it is checked before
                // deleting.
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FinishedBatchPlaysTheChosenSound()
        {
            string wav = Path.Combine(Path.GetTempPath(), "abnote" + Guid.NewGuid().ToString("N") + ".wav");
            // The sound is a non-public static resource property returning a Stream; it is copied
            // to a real file because the notice takes a path.
            using (Stream sound = (Stream)typeof(Program).Assembly.GetType("AudioBot.Properties.Resources")
                       .GetProperty("AudioBotSound", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
            using (FileStream file = File.Create(wav))
                sound.CopyTo(file);
            // Playback is started first so the notice finds a running engine, idle until the call
            // as the next check shows.
            Program.Playback.Start(Playback.DefaultSampleRate);
            try
            {
                Assert.Equal(PlaybackEngine.EngineModeType.emNone, Program.Playback.EngineMode);
                FinishBatch(new Notification { PlaySound = true, SoundPath = wav }, false, false, true);
                // Checked right after the call returns, so playing must already have begun by
                // then.
                Assert.Equal(PlaybackEngine.EngineModeType.emPlaying, Program.Playback.EngineMode);
            }
            finally
            {
                // Stopped before the file is deleted, so playback has ended before its file is
                // removed.
                Program.Playback.Stop();
                File.Delete(wav);
            }
        }

        // Runs a settings check, closing the message box it shows; gives the box's caption.
        static bool Check(Func<bool> check, out string caption)
        {
            // Stays null if no modal box opens during the check.
            string seen = null;
            // A WinForms timer ticks on this thread's message loop, which a modal box's own loop
            // keeps pumping while check() is blocked; without it the box would wait for a click
            // forever.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Copied with ToArray because closing a box changes Application.OpenForms
                    // during the loop; if several modal boxes are open, the last one's caption is
                    // kept.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        seen = box.Text;
                        box.Close();
                    }
                };
                timer.Start();
                bool valid = check();
                caption = seen;
                return valid;
            }
        }

        [Fact]
        public void SettingsDialogRefusesBadAddressAndAccountAndSurvivesABadPort()
        {
            // Both notifications are kept and put back in finally, since the panes read from and
            // write to Program.Settings.
            Notification savedFinished = Program.Settings.FinishedNotification, savedError = Program.Settings.ErrorNotification;
            try
            {
                // Finished gets values the checks accept, and Error gets an address and an account
                // that they refuse, so each pane has one bad entry.
                Program.Settings.FinishedNotification = new Notification { EmailAddress = "me@example.com", TwitterAccount = "@BatchBot", Port = 587 };
                Program.Settings.ErrorNotification = new Notification { EmailAddress = "no address", TwitterAccount = "not an account!", Port = 25 };
                using (var email = new EmailControl())
                using (var tweet = new TweetControl())
                {
                    // Loads the notifications from Program.Settings into each pane; it runs again
                    // after the settings change below.
                    email.SetSettings();
                    tweet.SetSettings();
                    string caption;
                    // A failed check must return false and show a box captioned Invalid Parameter.
                    Assert.False(Check(email.ValidateNotifications, out caption));
                    Assert.Equal("Invalid Parameter", caption);
                    Assert.False(Check(tweet.ValidateNotifications, out caption));
                    Assert.Equal("Invalid Parameter", caption);

                    // Error now holds acceptable values; the account has no leading '@' and must
                    // still pass.
                    Program.Settings.ErrorNotification = new Notification { EmailAddress = "ops@example.org", TwitterAccount = "ops_team" };
                    email.SetSettings();
                    tweet.SetSettings();
                    Assert.True(Check(email.ValidateNotifications, out caption));
                    Assert.True(Check(tweet.ValidateNotifications, out caption));

                    // The dialog's OK stores the pane; a port that is not a number keeps the stored one.
                    email.Controls["m_txtPort"].Text = "25x";
                    // 587 is the Finished port set above, so the stored value survives the
                    // unparseable text.
                    email.GetSettings();
                    Assert.Equal(587, Program.Settings.FinishedNotification.Port);
                }
            }
            finally
            {
                Program.Settings.FinishedNotification = savedFinished;
                Program.Settings.ErrorNotification = savedError;
            }
        }
    }
}
