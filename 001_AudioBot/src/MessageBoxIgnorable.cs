/*
 * Builds a message-box-style dialog in code that the user can tell not to appear again. The
 * constructor lays out an optional system icon, a message label sized by measuring the text, a "Do
 * not show again" check box and right-aligned buttons for the chosen button set. On Load, a true
 * flag stored under the registry name in the current user's hive makes the dialog close at once
 * with a default result; otherwise it fades in from zero opacity on a timer. On closing, any
 * result other than Cancel or No writes the check box state back to that value, so the choice is
 * kept only when the user accepts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.Win32;

namespace AudioBot
{
	#region MessageBoxIgnorable
	
	/// <summary>
	/// Summary description for MessageBoxIgnorable.
	/// </summary>
	public class MessageBoxIgnorable : System.Windows.Forms.Form
	{
		//our checkbox (do not show agin)
		private System.Windows.Forms.CheckBox m_checkBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// With these two values each tick raises opacity by 10 / 100 = 0.1, so the fade reaches
		/// 1.0 after about ten ticks.
		/// </summary>
		private int FadeInTime = 100;
		private int FadeInInterval = 10;

		private string m_registryKey = @"SOFTWARE\Cylerel\AudioBot\Settings\MessageBoxes";
		/// <summary>
		/// An empty name turns off both the registry lookup on Load and the save on closing.
		/// </summary>
		private string m_registryName = "";

		private System.Windows.Forms.MessageBoxButtons m_messageBoxButtons = System.Windows.Forms.MessageBoxButtons.OKCancel;

		private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();


		public MessageBoxIgnorable(string message, string caption, System.Windows.Forms.MessageBoxButtons messageBoxButtons, System.Windows.Forms.MessageBoxIcon messageBoxIcon, string registryName)
		{
			InitializeComponent();

			m_registryName = registryName;
			m_messageBoxButtons = messageBoxButtons;

			//get the border's size
			Rectangle screen = this.RectangleToScreen(base.ClientRectangle);
			// The client area's top on screen minus the form's top gives the title bar and top
			// border height, added back when the form's outer height is set.
			int titleHeight = screen.Top - this.Top;
			
			//set the title
			this.Text = caption;

			Panel panel = new Panel();
			panel.Dock = DockStyle.Fill;
			this.Controls.Add(panel);

			int iconWidth = 0;
			int iconHeight = 0;

			Icon pictureIcon = null;

			//look for the type of icon to display
			if (messageBoxIcon == MessageBoxIcon.Asterisk)
			{
				pictureIcon = SystemIcons.Asterisk;
			}
			else if (messageBoxIcon == MessageBoxIcon.Error)
			{
				pictureIcon = SystemIcons.Error;
			}
			else if (messageBoxIcon == MessageBoxIcon.Exclamation)
			{
				pictureIcon = SystemIcons.Exclamation;
			}
			else if (messageBoxIcon == MessageBoxIcon.Hand)
			{
				pictureIcon = SystemIcons.Hand;
			}
			else if (messageBoxIcon == MessageBoxIcon.Information)
			{
				pictureIcon = SystemIcons.Information;
			}
			else if (messageBoxIcon == MessageBoxIcon.Question)
			{
				pictureIcon = SystemIcons.Question;
			}
			else if (messageBoxIcon == MessageBoxIcon.Stop)
			{
				// Stop maps to the same hand icon as Hand.
				pictureIcon = SystemIcons.Hand;
			}
			else if (messageBoxIcon == MessageBoxIcon.Warning)
			{
				pictureIcon = SystemIcons.Warning;
			}

			PictureBox picture = null;
			if (pictureIcon != null)
			{
				picture = new PictureBox();
				picture.Image = pictureIcon.ToBitmap();
				picture.Width = pictureIcon.Width;
				picture.Height = pictureIcon.Height;

				// The 20 pixels leave a gap between the icon and the text, so a 32-pixel icon
				// gives an iconWidth of 52 and puts the label at x = 72.
				iconWidth = picture.Width + 20;
				iconHeight = picture.Height;
			}

			//the message text
			Label label = new Label();
			label.AutoSize = false;
			// This uses the outer form width, less the icon column and 20-pixel margins on both
			// sides.
			label.Width = this.Width - iconWidth - 20 - 20;

			int messageHeight = 0;
			
			//the donotshowagin textBox
			m_checkBox = new CheckBox();
			m_checkBox.AutoSize = false;
			m_checkBox.Text = "Do not show again";
			m_checkBox.Width = this.Width - iconWidth - 20 - 20;

			int checkBoxHeight = m_checkBox.Height;

			Graphics graphics = this.CreateGraphics();
			// Measuring at the label's fixed width wraps long messages, so the returned height
			// grows with the number of wrapped lines.
			SizeF labelSizeF = graphics.MeasureString(message, label.Font, label.Width);
			graphics.Dispose();

			label.Height = (int)Math.Ceiling(labelSizeF.Height);
			label.Text = message;
			messageHeight = label.Height;

			int totalHeight = 0;

			//icon positions!
			if (picture != null)
			{
				// Both branches place the controls the same way; only the height the button panel
				// starts at differs, taking the icon's height when the icon is taller than the
				// text and check box.
				if (iconHeight > messageHeight + 20 + checkBoxHeight)
				{
					picture.Location = new Point(20, 20);
					label.Location = new Point(iconWidth + 20, 20);
					m_checkBox.Location = new Point(iconWidth + 20, label.Location.Y + messageHeight + 20);

					totalHeight = picture.Height;
				}
				else
				{
					picture.Location = new Point(20, 20);
					label.Location = new Point(iconWidth + 20, 20);
					m_checkBox.Location = new Point(iconWidth + 20, label.Location.Y + messageHeight + 20);
					
					totalHeight = m_checkBox.Location.Y + checkBoxHeight;
				}
			}
			else
			{
				label.Location = new Point(iconWidth + 20, 20);
				m_checkBox.Location = new Point(iconWidth + 20, label.Location.Y + messageHeight + 20);

				totalHeight = m_checkBox.Location.Y + checkBoxHeight;
			}

			// Buttons are added right to left, so the first one in the list ends up rightmost;
			// sets other than these five get no buttons.
			List<Button> buttons = new List<Button>();

			//buttons!
			if (messageBoxButtons == MessageBoxButtons.OK)
			{
				Button button = new Button();
				button.Text = "OK";
				button.Click += new EventHandler(m_btnOK_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);
			}
			else if (messageBoxButtons == MessageBoxButtons.OKCancel)
			{
				Button button = new Button();
				button.Text = "Cancel";
				button.Click += new EventHandler(m_btnCancel_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);

				button = new Button();
				button.Text = "OK";
				button.Click += new EventHandler(m_btnOK_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);
			}
			else if (messageBoxButtons == MessageBoxButtons.RetryCancel)
			{
				Button button = new Button();
				button.Text = "Cancel";
				button.Click += new EventHandler(m_btnCancel_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);

				button = new Button();
				button.Text = "Retry";
				button.Click += new EventHandler(m_btnRetry_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);
			}
			else if (messageBoxButtons == MessageBoxButtons.YesNo)
			{
				Button button = new Button();
				button.Text = "No";
				button.Click += new EventHandler(m_btnNo_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);

				button = new Button();
				button.Text = "Yes";
				button.Click += new EventHandler(m_btnYes_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);
			}
			else if (messageBoxButtons == MessageBoxButtons.YesNoCancel)
			{
				Button button = new Button();
				button.Text = "Cancel";
				button.Click += new EventHandler(m_btnCancel_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);

				button = new Button();
				button.Text = "No";
				button.Click += new EventHandler(m_btnNo_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);

				button = new Button();
				button.Text = "Yes";
				button.Click += new EventHandler(m_btnYes_OnClick);
				button.Margin = new Padding(0);
				buttons.Add(button);
			}

			Panel buttonPanel = new Panel();
			buttonPanel.Width = this.Width;
			buttonPanel.Height = 53;
			buttonPanel.Location = new Point(0, totalHeight);

			// Each button moves the x offset left by its width plus 10, so with 75-pixel buttons
			// the first sits at Width - 92 and the second at Width - 177.
			int offsetx = this.Width - 7;
			int offsety = 20;

			foreach (Button button in buttons)
			{
				offsetx -= 10 + button.Width;
				button.Location = new Point(offsetx, offsety);
				buttonPanel.Controls.Add(button);
			}

			//add to the form
			panel.Controls.Add(picture);
			panel.Controls.Add(label);
			panel.Controls.Add(m_checkBox);
			panel.Controls.Add(buttonPanel);

			//resize the form
			Height = buttonPanel.Location.Y + buttonPanel.Height + titleHeight + 3;

			//timer for opacity
			m_timer.Interval = FadeInInterval;
			m_timer.Tick += new EventHandler(m_timer_Tick);

			//opacity
			Opacity = 0;
		}

		/// <summary>
		/// When the stored flag suppresses the dialog, ShowDialog returns the default result chosen
		/// in the Load handler instead of waiting for a click.
		/// </summary>
		static public DialogResult Show(string message, string caption, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon, string registryName)
		{
			MessageBoxIgnorable msgbox = new MessageBoxIgnorable(message, caption, messageBoxButtons, messageBoxIcon, registryName);
			return msgbox.ShowDialog();
		}

		private void m_btnOK_OnClick(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close is what the closing handler reads to decide
			// whether to save the check box state.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void m_btnCancel_OnClick(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void m_btnYes_OnClick(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Yes;
			Close();
		}

		private void m_btnNo_OnClick(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.No;
			Close();
		}

		private void m_btnRetry_OnClick(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Retry;
			Close();
		}

		/// <summary>
		/// A missing key, missing value or false flag all lead to the fade-in timer starting and
		/// the dialog being shown normally.
		/// </summary>
		private void MessageBoxIgnorable_Load(object sender, System.EventArgs e)
		{
			bool bReturn = false;

			if (m_registryName != "")
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(m_registryKey);
				if (key != null)
				{
					// A bool passed to SetValue is stored as its string form, which
					// Convert.ToBoolean parses back; a missing value falls back to false.
					bool value = Convert.ToBoolean(key.GetValue(m_registryName, false));
					if (value == true)
					{
						// The default result matches the affirmative button of each set: OK, Retry
						// or Yes.
						if (m_messageBoxButtons == MessageBoxButtons.OK || m_messageBoxButtons == MessageBoxButtons.OKCancel)
						{
							DialogResult = System.Windows.Forms.DialogResult.OK;
						}
						else if (m_messageBoxButtons == MessageBoxButtons.RetryCancel)
						{
							DialogResult = System.Windows.Forms.DialogResult.Retry;
						}
						else if (m_messageBoxButtons == MessageBoxButtons.YesNo || m_messageBoxButtons == MessageBoxButtons.YesNoCancel)
						{
							DialogResult = System.Windows.Forms.DialogResult.Yes;
						}
						
						key.Close();
						// The box is checked before Close so that the closing handler, which saves
						// the check box state for non-Cancel, non-No results, keeps the stored
						// flag true.
						m_checkBox.Checked = true;

						Close();

						bReturn = true;
					}
					else
					{
						m_timer.Start();
						bReturn = true;
					}

					key.Close();
				}
			}

			if (!bReturn)
			{
				m_timer.Start();
			}

			// The dialog that is shown always starts unchecked, whatever was read from the
			// registry.
			m_checkBox.Checked = false;
		}

		private void MessageBoxIgnorable_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			m_timer.Tick -= new EventHandler(m_timer_Tick);

			// Cancel and No leave the stored value untouched, so ticking the box and then
			// declining does not suppress later prompts.
			if (DialogResult == System.Windows.Forms.DialogResult.Cancel ||
					DialogResult == System.Windows.Forms.DialogResult.No)
			{
				return;
			}

			if (m_registryName != "")
			{
				// CreateSubKey opens the key or creates it if absent, so the first accepted dialog
				// creates the settings path.
				RegistryKey key = Registry.CurrentUser.CreateSubKey(m_registryKey);
				if (key != null)
				{
					key.SetValue(m_registryName, m_checkBox.Checked);
					key.Close();
				}
			}
		}

		private void m_timer_Tick(object sender, System.EventArgs e)
		{
			double opacity = Opacity;
			// The step is the tick interval as a fraction of the total fade time, so changing
			// either value keeps the fade length near FadeInTime.
			double increment = (double)FadeInInterval / (double)FadeInTime;
			opacity += increment;

			// Clamping to 1.0 and stopping the timer keeps opacity in its valid range and ends
			// further ticks once fully visible.
			if (opacity >= 1.00)
			{
				opacity = 1.0;
				m_timer.Stop();
			}

			Opacity = opacity;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxIgnorable));
			this.SuspendLayout();
			// 
			// MessageBoxIgnorable
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(269, 113);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageBoxIgnorable";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MessageBoxIgnorableB";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageBoxIgnorable_FormClosing);
			this.Load += new System.EventHandler(this.MessageBoxIgnorable_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
