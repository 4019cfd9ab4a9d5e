/*
 * Shows one tab button with a light for each key of the project's export and spot switch
 * dictionaries, above a panel that holds a settings pane for each key that has one. The tabs are
 * built once, on the first UpdateControls call that finds a project. Later calls only copy each
 * switch onto its tab's light and ask the panes that have been created to reload their settings. A
 * tab click sets m_displayedKey, and UpdatePanes then presses that tab and shows its pane, or a
 * "no settings" label when it has none. A light click writes the light's state back into the
 * dictionary that owns the key and raises SwitchChanged. The four built-in panes are added in
 * InitializeComponent, and plug-in exporters add theirs in AddTab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using AudioBot.Controls.Exporters;
using AudioBotPlugIns;
using cylerel.Controls;

namespace AudioBot.Controls
{
    /// <summary>
    /// The Output pane: one tab button per exporter and spot target, each with a light. Click on a
    /// tab to show its settings; click on its light to activate it (orange) or deactivate it
    /// (white), which sets the project's export or spot switch.
    /// </summary>
    public class GroupExportersControl : UserControl
    {
        private cylerelGroupbox m_group;
        private Panel m_panePanel;
        private Label m_lblNoSettings;
        private SampleControl m_sampleControl;
        private XMLControl m_xmlControl;
        private PDFControl m_pdfControl;
        private ADX2Control m_adx2Control;

        // Tab buttons by switch key; the panes that exist by switch key.
        private Dictionary<string, cylerelButton> m_buttons = new Dictionary<string, cylerelButton>();
        private Dictionary<string, Control> m_panes = new Dictionary<string, Control>();
        /// <summary>
        /// The tab shown first. If no switch has this key, it is replaced by the first export key,
        /// or by an empty key, when the tabs are built.
        /// </summary>
        private string m_displayedKey = "Sample";

        /// <summary>Raised after a click on a light has changed the project's switch.</summary>
        public event EventHandler SwitchChanged;

        public GroupExportersControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the tabs from the project's switches the first time, then shows the project's
        /// switches on the lights and its settings in the panes.
        /// </summary>
        public void UpdateControls()
        {
            if (Program.Project == null)
                return;

            OutputSettings output = Program.Project.Output;
            // An empty m_buttons means the tabs are not built yet. A key must appear in only one
            // of the two dictionaries, because AddTab uses Dictionary.Add, which throws on a
            // duplicate.
            if (m_buttons.Count == 0)
            {
                foreach (string key in output.ExportSwitches.Keys)
                    AddTab(key);
                foreach (string key in output.SpotSwitches.Keys)
                    AddTab(key);
                // The dictionaries are sorted, so the fallback is the lowest export key (for
                // example "ADX2" before "PDF"). An empty key matches no tab and no pane, so only
                // the "no settings" label shows.
                if (!m_buttons.ContainsKey(m_displayedKey))
                    m_displayedKey = output.ExportSwitches.Keys.Count > 0 ? new List<string>(output.ExportSwitches.Keys)[0] : "";
            }

            foreach (KeyValuePair<string, cylerelButton> tab in m_buttons)
            {
                bool on;
                // TryGetValue leaves the light off if the current project lacks the key.
                tab.Value.LedOn = SwitchesOf(tab.Key).TryGetValue(tab.Key, out on) && on;
            }

            // A pane fills itself from the project when it first loads; later updates refresh it.
            if (m_sampleControl.Created) m_sampleControl.SetSettings();
            if (m_xmlControl.Created) m_xmlControl.SetSettings();
            if (m_pdfControl.Created) m_pdfControl.SetSettings();
            if (m_adx2Control.Created) m_adx2Control.SetSettings();
            // Only exporters whose pane was added, meaning their CreateGUI returned a control, are
            // asked to refresh it.
            foreach (IExporterPlugIn exporter in Program.PlugInManager.Exporters)
                if (m_panes.ContainsKey(exporter.Name))
                    exporter.SetSettingsToGUI();

            UpdatePanes();
        }

        /// <summary>The project's spot switches when key is a spot target, else its export switches.</summary>
        private static SortedDictionary<string, bool> SwitchesOf(string key)
        {
            OutputSettings output = Program.Project.Output;
            // A key present in both dictionaries resolves to the spot switch.
            return output.SpotSwitches.ContainsKey(key) ? output.SpotSwitches : output.ExportSwitches;
        }

        private void AddTab(string key)
        {
            int index = m_buttons.Count;
            // Tabs flow eight to a row, 85 px apart, with rows 28 px apart. For example, index 9
            // is placed at (10 + 1*85, 18 + 1*28) = (95, 46).
            cylerelButton button = CommandsControl.CreateButton(key, new Point(10 + (index % 8) * 85, 18 + (index / 8) * 28), new Size(80, 23));
            button.HasLed = true;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.Toggle = true;
            button.Tag = key;
            button.ButtonClicked += new EventHandler(Tab_Click);
            button.LedClicked += new EventHandler(Tab_LedClicked);
            m_group.Controls.Add(button);
            m_buttons.Add(key, button);

            // Plug-in exporters bring their own settings pane.
            foreach (IExporterPlugIn exporter in Program.PlugInManager.Exporters)
            {
                // A pane is added at most once per key. If several exporters share the name, only
                // the first one that returns a non-null GUI supplies it.
                if (exporter.Name == key && !m_panes.ContainsKey(key))
                {
                    UserControl gui = exporter.CreateGUI();
                    if (gui != null)
                    {
                        // A per-iteration copy, so each Leave handler keeps its own exporter
                        // rather than the shared loop variable. Settings are read back from the
                        // pane when focus leaves it.
                        IExporterPlugIn owner = exporter;
                        gui.Leave += delegate { owner.GetSettingsFromGUI(); };
                        AddPane(key, gui);
                    }
                }
            }
        }

        private void AddPane(string key, Control pane)
        {
            pane.Location = new Point(0, 0);
            // Hidden until UpdatePanes shows the pane of the displayed key.
            pane.Visible = false;
            m_panePanel.Controls.Add(pane);
            m_panes.Add(key, pane);
        }

        private void Tab_Click(object sender, EventArgs e)
        {
            m_displayedKey = (string)((cylerelButton)sender).Tag;
            UpdatePanes();
        }

        private void Tab_LedClicked(object sender, EventArgs e)
        {
            cylerelButton button = (cylerelButton)sender;
            string key = (string)button.Tag;
            // Copies the light's current state into whichever dictionary SwitchesOf picks for the
            // key, the same choice UpdateControls uses when reading it.
            SwitchesOf(key)[key] = button.LedOn;
            if (SwitchChanged != null)
                SwitchChanged(this, EventArgs.Empty);
        }

        private void UpdatePanes()
        {
            foreach (KeyValuePair<string, cylerelButton> tab in m_buttons)
                tab.Value.Pressed = tab.Key == m_displayedKey;
            foreach (KeyValuePair<string, Control> pane in m_panes)
                pane.Value.Visible = pane.Key == m_displayedKey;
            // Shown whenever the displayed key has no pane, including the empty key.
            m_lblNoSettings.Visible = !m_panes.ContainsKey(m_displayedKey);
        }

        private void InitializeComponent()
        {
            m_group = new cylerelGroupbox();
            m_panePanel = new Panel();
            m_lblNoSettings = new Label();
            m_sampleControl = new SampleControl();
            m_xmlControl = new XMLControl();
            m_pdfControl = new PDFControl();
            m_adx2Control = new ADX2Control();
            m_group.SuspendLayout();
            SuspendLayout();

            m_lblNoSettings.AutoSize = true;
            m_lblNoSettings.ForeColor = Color.Silver;
            m_lblNoSettings.Location = new Point(10, 10);
            m_lblNoSettings.Text = "This export has no settings to change.";

            m_panePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_panePanel.AutoScroll = true;
            m_panePanel.Location = new Point(10, 80);
            m_panePanel.Size = new Size(680, 465);
            m_panePanel.Controls.Add(m_lblNoSettings);

            m_group.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_group.BackColor = Color.FromArgb(82, 82, 82);
            m_group.ColorBorder = Color.Silver;
            m_group.ColorSection = Color.FromArgb(82, 82, 82);
            m_group.ColorText = Color.Orange;
            m_group.Controls.Add(m_panePanel);
            m_group.Location = new Point(3, 3);
            m_group.Size = new Size(700, 555);
            m_group.TabStop = false;
            m_group.Text = "Export";

            AddPane("Sample", m_sampleControl);
            AddPane("XML", m_xmlControl);
            AddPane("PDF", m_pdfControl);
            AddPane("ADX2", m_adx2Control);

            Controls.Add(m_group);
            Name = "GroupExportersControl";
            Size = new Size(708, 565);
            m_group.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
