/*
 * Edits the email settings for both the Finished and Error notifications but shows only one set.
 * The text boxes and checkbox hold the displayed set, and the m_other fields hold the other set.
 * Setting DisplayFinished to a new value swaps every box with its m_other field, so the two sets
 * trade places without touching Program.Settings. SetSettings loads both sets from the program's
 * Finished and Error notifications, and GetSettings writes both back with the same mapping.
 * ValidateNotifications checks both addresses. m_enabled and m_otherEnabled swap along with the
 * other fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using cylerel.Components.StringValidator;

namespace AudioBot.Controls.Notifications
{
    public class EmailControl : UserControl
    {
        /// <summary>
        /// Holds the SSL choice of the set that is not displayed.
        /// </summary>
        private bool m_otherUseSslEncryption = false;
        /// <summary>
        /// The send-email flag of the displayed set; m_otherEnabled holds the flag of the other
        /// set.
        /// </summary>
        private bool m_enabled = false;
        private bool m_otherEnabled = false;

        private System.ComponentModel.IContainer components = null;
        private Label label4;
        private TextBox m_txtEmailAddress;
        private TextBox m_txtServer;
        private Label label1;
        private TextBox m_txtUsername;
        private Label label2;
        private TextBox m_txtPassword;
        private Label label3;
        private TextBox m_txtPort;
        private Label label5;
        private cylerel.Controls.cylerelCheckbox m_chkUseSSL;

        /// <summary>
        /// True means the boxes show the Finished set and the m_other fields hold the Error set.
        /// </summary>
        private bool m_displayFinished = true;

        /// <summary>
        /// These stay empty until SetSettings runs, so switching DisplayFinished before that puts
        /// empty text into the boxes.
        /// </summary>
        private string m_otherEmailAddress = "";
        private string m_otherServer = "";
        private string m_otherUsername = "";
        private string m_otherPassword = "";
        private string m_otherPort = "";

        public EmailControl()
        {
            InitializeComponent();
        }

        public bool DisplayFinished
        {
            get { return m_displayFinished; }
            set
            {
                // Without this guard, setting the same value twice would swap the sets again and
                // the boxes would show the wrong type.
                if (m_displayFinished != value)
                {
                    m_displayFinished = value;

                    // Swap the items.
                    string temp = "";
                    bool temp2 = false;

                    temp = m_txtEmailAddress.Text;
                    m_txtEmailAddress.Text = m_otherEmailAddress;
                    m_otherEmailAddress = temp;

                    temp = m_txtServer.Text;
                    m_txtServer.Text = m_otherServer;
                    m_otherServer = temp;

                    temp = m_txtUsername.Text;
                    m_txtUsername.Text = m_otherUsername;
                    m_otherUsername = temp;

                    temp = m_txtPassword.Text;
                    m_txtPassword.Text = m_otherPassword;
                    m_otherPassword = temp;

                    temp = m_txtPort.Text;
                    m_txtPort.Text = m_otherPort;
                    m_otherPort = temp;

                    // The checkbox and the enabled flag are swapped the same way as the text
                    // fields, so no part of either set is left behind.
                    temp2 = m_chkUseSSL.Checked;
                    m_chkUseSSL.Checked = m_otherUseSslEncryption;
                    m_otherUseSslEncryption = temp2;

                    temp2 = m_enabled;
                    m_enabled = m_otherEnabled;
                    m_otherEnabled = temp2;

                }
            }
        }

        /// <summary>
        /// Write-only, and it changes only the flag of the displayed set.
        /// </summary>
        public bool EnabledNotification
        {
            set { m_enabled = value; }
        }

        public bool EnabledFinished
        {
            get
            {
                // Worked case: with the Error set displayed (m_displayFinished false),
                // EnabledFinished returns m_otherEnabled.
                if (m_displayFinished)
                    return m_enabled;
                return m_otherEnabled;
            }
        }

        public bool EnabledError
        {
            get
            {
                if (!m_displayFinished)
                    return m_enabled;
                return m_otherEnabled;
            }
        }

        /// <summary>
        /// Validate the email that has been entered.  Return true if email address is 
        /// valid.  Otherwise, return false.
        /// </summary>
        /// <returns>
        /// Returns true if the email address is valid and the method can exit.  Otherwise, 
        /// return false.
        /// </returns>
        public bool ValidateNotifications()
        {
            // An empty address passes without a check; only non-empty text must pass
            // StringValidator.IsEmailAddress.
            if (m_txtEmailAddress.Text != "" && !StringValidator.IsEmailAddress(m_txtEmailAddress.Text))
            {
                if (m_displayFinished)
                    MessageBox.Show("The email address for the \"Finished\" notification is invalid.",
                        "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("The email address for the \"Error\" notification is invalid.",
                        "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                return false;
            }

            // The m_other fields hold the type not displayed, so this message names the opposite
            // type: when Finished is displayed, a bad address here belongs to the Error set.
            if (m_otherEmailAddress != "" && !StringValidator.IsEmailAddress(m_otherEmailAddress))
            {
                if (!m_displayFinished)
                    MessageBox.Show("The email address for the \"Finished\" notification is invalid.",
                        "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("The email address for the \"Error\" notification is invalid.",
                        "Invalid Parameter", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
             
            return true;
        }

        /// <summary>
        /// Set the values of the controls.
        /// </summary>
        public void SetSettings()
        {
            // Both sets are dereferenced below without a null check, so Program.Settings must
            // already hold both notifications.
            Notification displayedNotification = null;
            Notification otherNotification = null;

            // The displayed set fills the boxes and the other set the m_other fields.
            if (m_displayFinished)
            {
                displayedNotification = Program.Settings.FinishedNotification;
                otherNotification = Program.Settings.ErrorNotification;
            }
            else
            {
                displayedNotification = Program.Settings.ErrorNotification;
                otherNotification = Program.Settings.FinishedNotification;
            }

            // The enabled flags are loaded together with the fields, so EnabledFinished and
            // EnabledError are correct before any swap.
            m_enabled = displayedNotification.SendEmail;
            m_txtEmailAddress.Text = displayedNotification.EmailAddress;
            m_txtServer.Text = displayedNotification.Server;
            m_txtUsername.Text = displayedNotification.Username;
            m_txtPassword.Text = displayedNotification.Password;
            // The port is stored as a number and shown as text; GetSettings parses it back.
            m_txtPort.Text = displayedNotification.Port.ToString();
            m_chkUseSSL.Checked = displayedNotification.UseSslEncryption;

            m_otherEnabled = otherNotification.SendEmail;
            m_otherEmailAddress = otherNotification.EmailAddress;
            m_otherServer = otherNotification.Server;
            m_otherUsername = otherNotification.Username;
            m_otherPassword = otherNotification.Password;
            m_otherPort = otherNotification.Port.ToString();
            m_otherUseSslEncryption = otherNotification.UseSslEncryption;
        }

        /// <summary>
        /// Save the values of the controls to the program settings.
        /// </summary>
        public void GetSettings()
        {
            Notification displayedNotification = null;
            Notification otherNotification = null;

            // Uses the same mapping as SetSettings, so each set goes back to the type it
            // was loaded from.
            if (m_displayFinished)
            {
                // Because the same boxes map back to the same type they were loaded from, a swap
                // between SetSettings and GetSettings still saves each set to its own
                // notification.
                displayedNotification = Program.Settings.FinishedNotification;
                otherNotification = Program.Settings.ErrorNotification;
            }
            else
            {
                displayedNotification = Program.Settings.ErrorNotification;
                otherNotification = Program.Settings.FinishedNotification;
            }

            // Write the contents of email page control variables to the "Notification" class
            displayedNotification.SendEmail = m_enabled;
            displayedNotification.EmailAddress = m_txtEmailAddress.Text;
            displayedNotification.Server = m_txtServer.Text;
            displayedNotification.Username = m_txtUsername.Text;
            displayedNotification.Password = m_txtPassword.Text;
            // Port text that is empty or not an integer leaves the stored port unchanged.
            if (int.TryParse(m_txtPort.Text, out int port)) displayedNotification.Port = port;
            displayedNotification.UseSslEncryption = m_chkUseSSL.Checked;

            otherNotification.SendEmail = m_otherEnabled;
            otherNotification.EmailAddress = m_otherEmailAddress;
            otherNotification.Server = m_otherServer;
            otherNotification.Username = m_otherUsername;
            otherNotification.Password = m_otherPassword;
            // The same for the stored port of the set not displayed.
            if (int.TryParse(m_otherPort, out int otherPort)) otherNotification.Port = otherPort;
            otherNotification.UseSslEncryption = m_otherUseSslEncryption;
        }

        private void EmailControl_Load(object sender, EventArgs e)
        {
            // Load calls SetSettings again, so any values typed earlier and not saved with
            // GetSettings are replaced by Program.Settings.
            m_chkUseSSL.BackColor = Program.CylerelLightGray;

            SetSettings();
        }

        private void EmailControl_Leave(object sender, EventArgs e)
        {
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
            this.label4 = new Label();
            this.m_txtEmailAddress = new TextBox();
            this.m_txtServer = new TextBox();
            this.label1 = new Label();
            this.m_txtUsername = new TextBox();
            this.label2 = new Label();
            this.m_txtPassword = new TextBox();
            this.label3 = new Label();
            this.m_txtPort = new TextBox();
            this.label5 = new Label();
            this.m_chkUseSSL = new cylerel.Controls.cylerelCheckbox();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.FromArgb(82, 82, 82);
            this.label4.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.Silver;
            this.label4.Location = new Point(3, 7);
            this.label4.Name = "label4";
            this.label4.Size = new Size(51, 14);
            this.label4.TabIndex = 28;
            this.label4.Text = "Address";
            // 
            // m_txtEmailAddress
            // 
            this.m_txtEmailAddress.Location = new Point(70, 3);
            this.m_txtEmailAddress.Name = "m_txtEmailAddress";
            this.m_txtEmailAddress.Size = new Size(227, 20);
            this.m_txtEmailAddress.TabIndex = 29;
            // 
            // m_txtServer
            // 
            this.m_txtServer.Location = new Point(70, 29);
            this.m_txtServer.Name = "m_txtServer";
            this.m_txtServer.Size = new Size(227, 20);
            this.m_txtServer.TabIndex = 30;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.FromArgb(82, 82, 82);
            this.label1.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.Silver;
            this.label1.Location = new Point(3, 33);
            this.label1.Name = "label1";
            this.label1.Size = new Size(40, 14);
            this.label1.TabIndex = 28;
            this.label1.Text = "Server";
            // 
            // m_txtUsername
            // 
            this.m_txtUsername.Location = new Point(70, 55);
            this.m_txtUsername.Name = "m_txtUsername";
            this.m_txtUsername.Size = new Size(227, 20);
            this.m_txtUsername.TabIndex = 31;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.FromArgb(82, 82, 82);
            this.label2.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.Silver;
            this.label2.Location = new Point(3, 59);
            this.label2.Name = "label2";
            this.label2.Size = new Size(63, 14);
            this.label2.TabIndex = 28;
            this.label2.Text = "Username";
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Location = new Point(70, 81);
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.PasswordChar = '*';
            this.m_txtPassword.Size = new Size(227, 20);
            this.m_txtPassword.TabIndex = 32;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.FromArgb(82, 82, 82);
            this.label3.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.Silver;
            this.label3.Location = new Point(3, 85);
            this.label3.Name = "label3";
            this.label3.Size = new Size(59, 14);
            this.label3.TabIndex = 28;
            this.label3.Text = "Password";
            // 
            // m_txtPort
            // 
            this.m_txtPort.Location = new Point(70, 107);
            this.m_txtPort.Name = "m_txtPort";
            this.m_txtPort.Size = new Size(227, 20);
            this.m_txtPort.TabIndex = 33;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.FromArgb(82, 82, 82);
            this.label5.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = Color.Silver;
            this.label5.Location = new Point(3, 111);
            this.label5.Name = "label5";
            this.label5.Size = new Size(28, 14);
            this.label5.TabIndex = 28;
            this.label5.Text = "Port";
            // 
            // m_chkUseSSL
            // 
            this.m_chkUseSSL.AutoSize = true;
            this.m_chkUseSSL.BackColor = Color.FromArgb(82, 82, 82);
            this.m_chkUseSSL.Checked = false;
            this.m_chkUseSSL.CheckEnabled = true;
            this.m_chkUseSSL.Font = new Font("Calibri", 9F);
            this.m_chkUseSSL.ForeColor = Color.Silver;
            this.m_chkUseSSL.Location = new Point(70, 133);
            this.m_chkUseSSL.Name = "m_chkUseSSL";
            this.m_chkUseSSL.Size = new Size(125, 18);
            this.m_chkUseSSL.TabIndex = 34;
            this.m_chkUseSSL.Text = "Use SSL Encryption";
            // 
            // EmailControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(82, 82, 82);
            this.Controls.Add(this.m_chkUseSSL);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_txtPort);
            this.Controls.Add(this.m_txtPassword);
            this.Controls.Add(this.m_txtUsername);
            this.Controls.Add(this.m_txtServer);
            this.Controls.Add(this.m_txtEmailAddress);
            this.Name = "EmailControl";
            this.Size = new Size(301, 175);
            this.Load += new EventHandler(this.EmailControl_Load);
            this.Leave += new EventHandler(this.EmailControl_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
