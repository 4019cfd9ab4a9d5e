/*
 * Edits the Twitter account and send-tweet flag of the Finished and Error notifications through
 * one account text box. DisplayFinished picks which notification fills the box, while the other's
 * account and both flags wait in fields and are swapped in when the view flips. It also drives
 * Twitter authorization for the shown notification. The button alternates between starting an
 * attempt and cancelling it, coordinated through each notification's TwitterAuthorizationCancel
 * flag in Program.Settings. Load clears both cancel flags and Leave sets both. A completion
 * callback restores the button only if the attempt's notification is still the one shown.
 */
#region

using System;
using System.Windows.Forms;
using cylerel.Components.StringValidator;

#endregion

namespace AudioBot.Controls.Notifications
{
    public partial class TweetControl : UserControl
    {
        /// <summary>
        /// True while the text box shows the Finished notification's account; false while it shows
        /// the Error one.
        /// </summary>
        private bool m_displayFinished = true;
        /// <summary>
        /// Account of the notification that is not shown; it trades places with the text box text
        /// when DisplayFinished changes.
        /// </summary>
        private string m_otherTwitterAccount = "";
        /// <summary>
        /// Send-tweet flag of the shown notification; m_otherEnabled holds the hidden
        /// notification's flag.
        /// </summary>
        private bool m_enabled;
        private bool m_otherEnabled;

        public TweetControl()
        {
            InitializeComponent();
        }

        public bool DisplayFinished
        {
            get { return m_displayFinished; }
            set
            {
                // Only a real change swaps; repeating the current value would otherwise put the
                // hidden account into the box.
                if ((m_displayFinished != value))
                {
                    m_displayFinished = value;
                    var tempTwitterAccount = "";
                    var tempEnabled = false;
                    tempTwitterAccount = m_txtTwitterAccount.Text;
                    m_txtTwitterAccount.Text = m_otherTwitterAccount;
                    m_otherTwitterAccount = tempTwitterAccount;
                    tempEnabled = m_enabled;
                    m_enabled = m_otherEnabled;
                    m_otherEnabled = tempEnabled;
                    // The newly shown notification starts with Authorize offered, even while an
                    // attempt for the other notification runs. That attempt's callback then leaves
                    // the button alone because its cookie no longer matches m_displayFinished.
                    m_btnAuthorize.ButtonText = "Authorize";
                }
            }
        }

        public bool EnabledNotification
        {
            // Sets only the shown notification's flag; the hidden one keeps its value.
            set { m_enabled = value; }
        }

        public bool EnabledFinished
        {
            get
            {
                // When Finished is shown its flag is m_enabled; otherwise it sits in
                // m_otherEnabled.
                if ((DisplayFinished == true))
                {
                    return m_enabled;
                }
                else
                {
                    return m_otherEnabled;
                }
            }
        }

        public bool EnabledError
        {
            get
            {
                // Mirror of EnabledFinished: the Error flag is m_enabled only while Error is
                // shown.
                if ((DisplayFinished == false))
                {
                    return m_enabled;
                }
                else
                {
                    return m_otherEnabled;
                }
            }
        }

        /// <summary>
        /// Checks the shown account, then the hidden one, with StringValidator.IsTwitterAccount,
        /// and accepts an empty account. At the first invalid one it shows a single message and
        /// returns false.
        /// </summary>
        public bool ValidateNotifications()
        {
            if (((m_txtTwitterAccount.Text != "") && !StringValidator.IsTwitterAccount(m_txtTwitterAccount.Text)))
            {
                if ((m_displayFinished))
                {
                    MessageBox.Show("The Twitter account for the \"Finished\" notification is invalid.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The Twitter account for the \"Error\" notification is invalid.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                return false;
            }
            if (((m_otherTwitterAccount != "") && !StringValidator.IsTwitterAccount(m_otherTwitterAccount)))
            {
                // The hidden account belongs to Finished when Error is shown, so the message
                // choice is inverted.
                if ((!m_displayFinished))
                {
                    MessageBox.Show("The Twitter account for the \"Finished\" notification is invalid.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show("The Twitter account for the \"Error\" notification is invalid.",
                                    "Invalid Parameter",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same displayed/other mapping as GetSettings; with DisplayFinished false, the
        /// displayed notification is the Error one.
        /// </summary>
        public void SetSettings()
        {
            Notification displayedNotification = null;
            Notification otherNotification = null;
            if ((DisplayFinished == true))
            {
                displayedNotification = Program.Settings.FinishedNotification;
                otherNotification = Program.Settings.ErrorNotification;
            }
            else
            {
                displayedNotification = Program.Settings.ErrorNotification;
                otherNotification = Program.Settings.FinishedNotification;
            }
            m_enabled = displayedNotification.SendTweet;
            m_txtTwitterAccount.Text = displayedNotification.TwitterAccount;

            // The hidden notification's values go into the fields that a later DisplayFinished
            // change swaps in.
            m_otherEnabled = otherNotification.SendTweet;
            m_otherTwitterAccount = otherNotification.TwitterAccount;
        }

        /// <summary>
        /// Inverse of SetSettings: writes both accounts and flags into the Program.Settings objects
        /// in place. The text is stored unchecked; ValidateNotifications does the checking
        /// separately.
        /// </summary>
        public void GetSettings()
        {
            Notification displayedNotification = null;
            Notification otherNotification = null;
            if ((DisplayFinished == true))
            {
                displayedNotification = Program.Settings.FinishedNotification;
                otherNotification = Program.Settings.ErrorNotification;
            }
            else
            {
                displayedNotification = Program.Settings.ErrorNotification;
                otherNotification = Program.Settings.FinishedNotification;
            }
            displayedNotification.SendTweet = m_enabled;
            displayedNotification.TwitterAccount = m_txtTwitterAccount.Text;

            otherNotification.SendTweet = m_otherEnabled;
            otherNotification.TwitterAccount = m_otherTwitterAccount;
        }

        private void TweetControl_Load(object sender, EventArgs e)
        {
            // Neither notification starts out marked as cancelled before both are loaded into the
            // control.
            Program.Settings.FinishedNotification.TwitterAuthorizationCancel = false;
            Program.Settings.ErrorNotification.TwitterAuthorizationCancel = false;
            SetSettings();
        }

        private void TweetControl_Leave(object sender, EventArgs e)
        {
            // Marks both notifications' authorization as cancelled when focus leaves. The button
            // caption is not changed here.
            Program.Settings.FinishedNotification.TwitterAuthorizationCancel = true;
            Program.Settings.ErrorNotification.TwitterAuthorizationCancel = true;
        }

        private void m_btnAuthorize_Click(object sender, EventArgs e)
        {
            // The caption serves as the state: "Authorize" starts an attempt and "Cancel
            // Authorization" cancels it. Any other caption does nothing.
            if ((m_btnAuthorize.ButtonText == "Authorize"))
            {
                if ((m_displayFinished == true))
                {
                    // Only the shown notification is left uncancelled. The current
                    // m_displayFinished is passed as the cookie that
                    // OnAuthorizationAttemptComplete receives back.
                    Program.Settings.FinishedNotification.TwitterAuthorizationCancel = false;
                    Program.Settings.ErrorNotification.TwitterAuthorizationCancel = true;
                    Program.Settings.FinishedNotification
                           .AuthorizeTwitterUser(OnAuthorizationAttemptComplete, m_displayFinished);
                }
                else
                {
                    Program.Settings.FinishedNotification.TwitterAuthorizationCancel = true;
                    Program.Settings.ErrorNotification.TwitterAuthorizationCancel = false;
                    Program.Settings.ErrorNotification
                           .AuthorizeTwitterUser(OnAuthorizationAttemptComplete, m_displayFinished);
                }
                // While the attempt runs, the button offers cancelling.
                m_btnAuthorize.ButtonText = "Cancel Authorization";
            }
            else
            {
                if ((m_btnAuthorize.ButtonText == "Cancel Authorization"))
                {
                    // Cancelling sets only the shown notification's flag and restores the caption
                    // at once, without waiting for the callback.
                    if ((m_displayFinished == true))
                    {
                        Program.Settings.FinishedNotification.TwitterAuthorizationCancel = true;
                    }
                    else
                    {
                        Program.Settings.ErrorNotification.TwitterAuthorizationCancel = true;
                    }
                    m_btnAuthorize.ButtonText = "Authorize";
                }
            }
        }

        /// <summary>
        /// Completion callback for AuthorizeTwitterUser; cookie is the DisplayFinished value boxed
        /// when the attempt started. result is not read: success and failure alike restore
        /// Authorize. The caption is restored only if the same notification is still shown, so a
        /// late completion cannot reset the button while the other notification is displayed.
        /// </summary>
        private void OnAuthorizationAttemptComplete(bool result, object cookie)
        {
            if ((m_displayFinished == (bool) cookie))
            {
                m_btnAuthorize.ButtonText = "Authorize";
            }
        }
    }
}
