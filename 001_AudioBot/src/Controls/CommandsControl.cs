/*
 * Lets the user edit the current project's pre-batch or post-batch command list in a multi-line
 * text box, with two toggle buttons choosing which list is shown. SetCommands records the choice,
 * presses the matching button and fills the box while m_updating is set, so that filling does not
 * run the TextChanged handler. Each later edit rewrites the chosen list in place from the box's
 * trimmed, non-blank lines. The list is looked up through Program.Project on every access, so the
 * box keeps its old text until SetCommands runs again. CreateButton is also the shared factory for
 * the dark-styled buttons of other panes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using cylerel.Controls;

namespace AudioBot.Controls
{
    /// <summary>
    /// Edits the commands that run before and after a batch (Project.Misc), one command a line.
    /// The two tab buttons switch between the pre-batch and the post-batch list.
    /// </summary>
    public class CommandsControl : UserControl
    {
        public enum CommandType
        {
            PreBatch,
            PostBatch
        }

        private cylerelGroupbox m_group;
        private cylerelButton m_btnPreBatch;
        private cylerelButton m_btnPostBatch;
        private TextBox m_txtCommands;
        private CommandType m_commandType = CommandType.PreBatch;
        /// <summary>
        /// Set only while SetCommands fills the box, so that the programmatic change is not written
        /// back to the project.
        /// </summary>
        private bool m_updating = false;

        public CommandsControl()
        {
            InitializeComponent();
        }

        /// <summary>Shows the given list of the current project for editing.</summary>
        public void SetCommands(CommandType type)
        {
            m_commandType = type;
            m_btnPreBatch.Pressed = type == CommandType.PreBatch;
            m_btnPostBatch.Pressed = type == CommandType.PostBatch;

            m_updating = true;
            // Assigning Lines raises TextChanged. Without the flag, the handler would immediately
            // rewrite the list from the box, trimming its lines and dropping the blank ones.
            m_txtCommands.Lines = Commands.ToArray();
            m_updating = false;
        }

        /// <summary>
        /// The list that the TextChanged handler clears and refills, chosen by m_commandType.
        /// </summary>
        private List<string> Commands
        {
            get
            {
                MiscSettings misc = Program.Project.Misc;
                return m_commandType == CommandType.PreBatch ? misc.PreBatchCommands : misc.PostBatchCommands;
            }
        }

        private void m_txtCommands_TextChanged(object sender, EventArgs e)
        {
            if (m_updating)
                return;

            List<string> commands = Commands;
            // The list is rebuilt from scratch on every change. Each line is trimmed and blank
            // lines are dropped, so the lines "  a ", "" and "b" are stored as "a" and "b".
            commands.Clear();
            foreach (string line in m_txtCommands.Lines)
                if (line.Trim().Length > 0)
                    commands.Add(line.Trim());
        }

        private void m_btnPreBatch_Click(object sender, EventArgs e)
        {
            SetCommands(CommandType.PreBatch);
        }

        private void m_btnPostBatch_Click(object sender, EventArgs e)
        {
            SetCommands(CommandType.PostBatch);
        }

        /// <summary>
        /// A button in the panes' dark style (as the designer sets them), used by the panes that
        /// build their buttons in code.
        /// </summary>
        internal static cylerelButton CreateButton(string text, Point location, Size size)
        {
            cylerelButton button = new cylerelButton();
            button.BackColor = Color.Transparent;
            button.BaseColor = Color.FromArgb(50, 50, 50);
            button.ButtonColor = Color.FromArgb(50, 50, 50);
            button.ButtonText = text;
            button.CornerRadius = 4;
            button.Font = new Font("Calibri", 9F);
            button.ForeColor = Color.Silver;
            button.HighlightColor1 = Color.FromArgb(127, 127, 127);
            button.HighlightColor2 = Color.FromArgb(69, 69, 69);
            button.Location = location;
            button.Size = size;
            return button;
        }

        private void InitializeComponent()
        {
            m_group = new cylerelGroupbox();
            m_btnPreBatch = CreateButton("Pre-batch", new Point(150, 10), new Size(90, 23));
            m_btnPostBatch = CreateButton("Post-batch", new Point(245, 10), new Size(90, 23));
            m_btnPreBatch.Toggle = m_btnPostBatch.Toggle = true;
            m_txtCommands = new TextBox();
            m_group.SuspendLayout();
            SuspendLayout();

            m_btnPreBatch.ButtonClicked += new EventHandler(m_btnPreBatch_Click);
            m_btnPostBatch.ButtonClicked += new EventHandler(m_btnPostBatch_Click);

            m_txtCommands.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_txtCommands.BackColor = Color.DarkGray;
            m_txtCommands.ForeColor = Color.White;
            m_txtCommands.Location = new Point(8, 40);
            m_txtCommands.Multiline = true;
            m_txtCommands.ScrollBars = ScrollBars.Vertical;
            m_txtCommands.Size = new Size(420, 110);
            m_txtCommands.WordWrap = false;
            m_txtCommands.TextChanged += new EventHandler(m_txtCommands_TextChanged);

            m_group.BackColor = Color.FromArgb(82, 82, 82);
            m_group.ColorBorder = Color.Silver;
            m_group.ColorSection = Color.FromArgb(82, 82, 82);
            m_group.ColorText = Color.Orange;
            m_group.Size = new Size(436, 159);   // the size it fills, so the text box anchors to it
            m_group.Controls.Add(m_btnPreBatch);
            m_group.Controls.Add(m_btnPostBatch);
            m_group.Controls.Add(m_txtCommands);
            m_group.Dock = DockStyle.Fill;
            m_group.TabStop = false;
            m_group.Text = "Commands";

            Controls.Add(m_group);
            Name = "CommandsControl";
            Size = new Size(436, 159);
            m_group.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
