/*
 * Hosts three notification panes (tweet, email, sound) in one group box, all placed at the same
 * spot, and shows one at a time through toggle buttons. Each button's LED shows the pane's enabled
 * flag and sets it when clicked. TypeOfNotification switches every pane between the Finished and
 * Error settings through DisplayFinished and then refreshes the LEDs. On Load the panes are sized,
 * filled from program settings, and the email pane is shown. ValidateNotifications and GetSettings
 * pass the call to each pane in turn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AudioBot.Controls.Notifications;
using cylerel;
using cylerel.Components;
using cylerel.Components.StringValidator;
using cylerel.Controls;

namespace AudioBot.Controls
{
    public class GroupNotificationsControl : UserControl
    {
        /// <summary>
        /// Chooses which of the two settings sets, Finished or Error, the panes currently edit.
        /// </summary>
        public enum NotificationType
        {
            Error,
            Finished
        }

        /// <summary>
        /// Names the single pane that is visible, with its button pressed.
        /// </summary>
        public enum DisplayPane
        {
            Tweet,
            Email,
            Sound
        }

        private System.ComponentModel.IContainer components = null;
        private cylerelButton m_btnTweet;
        private cylerelButton m_btnEmail;
        private cylerelButton m_btnSound;
        private TweetControl m_tweetControl;
        private EmailControl m_emailControl;
        private SoundControl m_soundControl;
        private cylerelGroupbox cylerelGroupbox1;

        /// <summary>
        /// Starts on Email, so after Load the email pane is the one shown and its button is the one
        /// pressed.
        /// </summary>
        private DisplayPane m_displayedPane = DisplayPane.Email;
        /// <summary>
        /// Finished matches the designer value DisplayFinished = true on each pane, so the panes
        /// and this field agree before any switch.
        /// </summary>
        private NotificationType m_notificationType = NotificationType.Finished;

        public GroupNotificationsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This property is used to determine if the notification settings are for an 
        /// error (Error) or a sucessful/finished (Finished) notification.
        /// </summary>
        public NotificationType TypeOfNotification
        {
            get { return m_notificationType; }
            // The setter calls UpdateControls even when the value does not change; EmailControl
            // ignores a DisplayFinished set to its current value, so this does not swap its data.
            set 
            { 
                m_notificationType = value;
                UpdateControls();
            }
        }

        /// <summary>
        /// Validate the notification settings that have been entered.  Return true if all 
        /// of them are valid.  Otherwise, return false.
        /// </summary>
        /// <returns>
        /// Returns true if all notification settings are valid.  Otherwise, return false.
        /// </returns>
        public bool ValidateNotifications()
        {
            // Checking stops at the first pane that fails, so later panes are not validated;
            // EmailControl shows its own message box before it returns false.
            if (!m_tweetControl.ValidateNotifications())
                return false;

            if (!m_emailControl.ValidateNotifications())
                return false;

            if (!m_soundControl.ValidateNotifications())
                return false;

            return true;
        }

        /// <summary>
        /// Copy the notification settings from the dialog to the program settings.
        /// </summary>
        public void GetSettings()
        {
            // EmailControl writes both its Finished and Error sets back, whichever one is
            // displayed.
            m_tweetControl.GetSettings();
            m_emailControl.GetSettings();
            m_soundControl.GetSettings();
        }

        #region User Interface Events
        private void GroupNotificationsControl_Load(object sender, EventArgs e)
        {
            // Set the size and placement of the control panes.
            Point panelLocation = new Point(m_btnEmail.Left, m_btnTweet.Bottom + 10);
            // At the designer height of 230, with the email button bottom at 33 (10 + 23), the
            // panes are 172 tall. The width uses this.Right, so it also depends on where this
            // control sits in its parent.
            Size panelSize = new Size(this.Right - m_btnEmail.Left - 50,
                this.Height - m_btnEmail.Bottom - 25);

            m_tweetControl.Location = panelLocation;
            m_emailControl.Location = panelLocation;
            m_soundControl.Location = panelLocation;

            m_tweetControl.Size = panelSize;
            m_emailControl.Size = panelSize;
            m_soundControl.Size = panelSize;

            // Loads each pane from Program.Settings according to its current DisplayFinished
            // state.
            m_tweetControl.SetSettings();
            m_emailControl.SetSettings();
            m_soundControl.SetSettings();

            cylerelGroupbox1.ColorSection = Program.CylerelLightGray;
            
            // Applies the default pane so exactly one pane is visible at start.
            UpdatePanes();
        }

        private void m_btnTweet_Click(object sender, EventArgs e)
        {
            m_displayedPane = DisplayPane.Tweet;

            UpdatePanes();
        }

        private void m_btnEmail_Click(object sender, EventArgs e)
        {
            m_displayedPane = DisplayPane.Email;

            UpdatePanes();
        }

        private void m_btnSound_Click(object sender, EventArgs e)
        {
            m_displayedPane = DisplayPane.Sound;

            UpdatePanes();
        }

        private void m_btnTweet_LedClicked(object sender, EventArgs e)
        {
            // For EmailControl this sets only the flag of the set now displayed, so the LED acts
            // on the Finished or Error set chosen by TypeOfNotification.
            m_tweetControl.EnabledNotification = m_btnTweet.LedOn;
        }

        private void m_btnEmail_LedClicked(object sender, EventArgs e)
        {
            m_emailControl.EnabledNotification = m_btnEmail.LedOn;
        }

        private void m_btnSound_LedClicked(object sender, EventArgs e)
        {
            m_soundControl.EnabledNotification = m_btnSound.LedOn;
        }
        #endregion

        public void UpdateControls()
        {
            // Worked case: if TypeOfNotification is Error, isFinished is false, and each pane
            // swaps to its Error set.
            bool isFinished = (m_notificationType == NotificationType.Finished ? true : false);

            // Ensure that the email and sound controls are set for the proper notification type
            // before attempting to access their properties because they share data.
            m_tweetControl.DisplayFinished = isFinished;
            m_emailControl.DisplayFinished = isFinished;
            m_soundControl.DisplayFinished = isFinished;

            // Without a loaded project the LEDs keep their previous state, though the panes have
            // still been switched.
            if (Program.Project != null)
            {
                if (m_notificationType == NotificationType.Finished)
                {
                    m_btnTweet.LedOn = m_tweetControl.EnabledFinished;
                    m_btnEmail.LedOn = m_emailControl.EnabledFinished;
                    m_btnSound.LedOn = m_soundControl.EnabledFinished;
                }
                else
                {
                    m_btnTweet.LedOn = m_tweetControl.EnabledError;
                    m_btnEmail.LedOn = m_emailControl.EnabledError;
                    m_btnSound.LedOn = m_soundControl.EnabledError;
                }
            }
        }

        private void UpdatePanes()
        {
            // The chained assignment gives the button's Pressed state and the pane's visibility
            // the same value, so each button tracks its own pane.
            m_tweetControl.Visible = m_btnTweet.Pressed = (m_displayedPane == DisplayPane.Tweet ? true : false);
            m_emailControl.Visible = m_btnEmail.Pressed = (m_displayedPane == DisplayPane.Email ? true : false);
            m_soundControl.Visible = m_btnSound.Pressed = (m_displayedPane == DisplayPane.Sound ? true : false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.m_btnTweet = new cylerelButton();
            this.m_btnEmail = new cylerelButton();
            this.m_btnSound = new cylerelButton();
            this.cylerelGroupbox1 = new cylerelGroupbox();
            this.m_tweetControl = new TweetControl();
            this.m_emailControl = new EmailControl();
            this.m_soundControl = new SoundControl();
            this.cylerelGroupbox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnTweet
            // 
            this.m_btnTweet.BackColor = Color.Transparent;
            this.m_btnTweet.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnTweet.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnTweet.ButtonText = "Tweet";
            this.m_btnTweet.CornerRadius = 4;
            this.m_btnTweet.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_btnTweet.ForeColor = Color.Silver;
            this.m_btnTweet.HasLed = true;
            this.m_btnTweet.HighlightColor1 = Color.FromArgb(127, 127, 127);
            this.m_btnTweet.HighlightColor2 = Color.FromArgb(69, 69, 69);
            this.m_btnTweet.Location = new Point(154, 10);
            this.m_btnTweet.Name = "m_btnTweet";
            this.m_btnTweet.Pressed = false;
            this.m_btnTweet.Size = new Size(75, 23);
            this.m_btnTweet.TabIndex = 0;
            this.m_btnTweet.Toggle = true;
            this.m_btnTweet.TextAlign = ContentAlignment.MiddleLeft;
            this.m_btnTweet.ButtonClicked += new EventHandler(this.m_btnTweet_Click);
            this.m_btnTweet.LedClicked += new EventHandler(this.m_btnTweet_LedClicked);
            // 
            // m_btnEmail
            // 
            this.m_btnEmail.BackColor = Color.Transparent;
            this.m_btnEmail.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnEmail.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnEmail.ButtonText = "Email";
            this.m_btnEmail.CornerRadius = 4;
            this.m_btnEmail.Font = new Font("Calibri", 9F);
            this.m_btnEmail.ForeColor = Color.Silver;
            this.m_btnEmail.HasLed = true;
            this.m_btnEmail.HighlightColor1 = Color.FromArgb(127, 127, 127);
            this.m_btnEmail.HighlightColor2 = Color.FromArgb(69, 69, 69);
            this.m_btnEmail.Location = new Point(6, 10);
            this.m_btnEmail.Name = "m_btnEmail";
            this.m_btnEmail.Pressed = false;
            this.m_btnEmail.Size = new Size(75, 23);
            this.m_btnEmail.TabIndex = 0;
            this.m_btnEmail.Toggle = true;
            this.m_btnEmail.TextAlign = ContentAlignment.MiddleLeft;
            this.m_btnEmail.ButtonClicked += new EventHandler(this.m_btnEmail_Click);
            this.m_btnEmail.LedClicked += new EventHandler(this.m_btnEmail_LedClicked);
            // 
            // m_btnSound
            // 
            this.m_btnSound.BackColor = Color.Transparent;
            this.m_btnSound.BaseColor = Color.FromArgb(50, 50, 50);
            this.m_btnSound.ButtonColor = Color.FromArgb(50, 50, 50);
            this.m_btnSound.ButtonText = "Sound";
            this.m_btnSound.CornerRadius = 4;
            this.m_btnSound.Font = new Font("Calibri", 9F);
            this.m_btnSound.ForeColor = Color.Silver;
            this.m_btnSound.HasLed = true;
            this.m_btnSound.HighlightColor1 = Color.FromArgb(127, 127, 127);
            this.m_btnSound.HighlightColor2 = Color.FromArgb(69, 69, 69);
            this.m_btnSound.Location = new Point(80, 10);
            this.m_btnSound.Name = "m_btnSound";
            this.m_btnSound.Pressed = false;
            this.m_btnSound.Size = new Size(75, 23);
            this.m_btnSound.TabIndex = 0;
            this.m_btnSound.Toggle = true;
            this.m_btnSound.TextAlign = ContentAlignment.MiddleLeft;
            this.m_btnSound.ButtonClicked += new EventHandler(this.m_btnSound_Click);
            this.m_btnSound.LedClicked += new EventHandler(this.m_btnSound_LedClicked);
            // 
            // cylerelGroupbox1
            // 
            this.cylerelGroupbox1.BackColor = Color.FromArgb(82, 82, 82);
            this.cylerelGroupbox1.ColorBorder = Color.Silver;
            this.cylerelGroupbox1.ColorSection = Color.FromArgb(82, 82, 82);
            this.cylerelGroupbox1.ColorText = Color.Orange;
            this.cylerelGroupbox1.Controls.Add(this.m_btnTweet);
            this.cylerelGroupbox1.Controls.Add(this.m_btnEmail);
            this.cylerelGroupbox1.Controls.Add(this.m_btnSound);
            this.cylerelGroupbox1.Controls.Add(this.m_tweetControl);
            this.cylerelGroupbox1.Controls.Add(this.m_emailControl);
            this.cylerelGroupbox1.Controls.Add(this.m_soundControl);
            this.cylerelGroupbox1.Location = new Point(3, 3);
            this.cylerelGroupbox1.Name = "cylerelGroupbox1";
            this.cylerelGroupbox1.Size = new Size(367, 200);
            this.cylerelGroupbox1.TabIndex = 65;
            this.cylerelGroupbox1.TabStop = false;
            // 
            // m_tweetControl
            // 
            this.m_tweetControl.BackColor = Color.FromArgb(82, 82, 82);
            this.m_tweetControl.DisplayFinished = true;
            this.m_tweetControl.Location = new Point(6, 39);
            this.m_tweetControl.Name = "m_tweetControl";
            this.m_tweetControl.Size = new Size(298, 72);
            this.m_tweetControl.TabIndex = 1;
            // 
            // m_emailControl
            // 
            this.m_emailControl.BackColor = Color.FromArgb(82, 82, 82);
            this.m_emailControl.DisplayFinished = true;
            this.m_emailControl.Location = new Point(6, 39);
            this.m_emailControl.Name = "m_emailControl";
            this.m_emailControl.Size = new Size(308, 150);
            this.m_emailControl.TabIndex = 2;
            // 
            // m_soundControl
            // 
            this.m_soundControl.BackColor = Color.FromArgb(82, 82, 82);
            this.m_soundControl.DisplayFinished = true;
            this.m_soundControl.Location = new Point(6, 39);
            this.m_soundControl.Name = "m_soundControl";
            this.m_soundControl.Size = new Size(150, 150);
            this.m_soundControl.TabIndex = 3;
            // 
            // GroupNotificationsControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(62, 62, 62);
            this.Controls.Add(this.cylerelGroupbox1);
            this.Name = "GroupNotificationsControl";
            this.Size = new Size(376, 230);
            this.Load += new EventHandler(this.GroupNotificationsControl_Load);
            this.cylerelGroupbox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
