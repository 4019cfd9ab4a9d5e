/*
 * Builds a settings dialog for a plug-in at load time from its parameter descriptors and outputs,
 * then writes the edited values back when OK is pressed. The Load handler walks GetDescriptors in
 * order and creates one row per descriptor, naming each editor "controlParam" plus its index, then
 * one row per output with a text box named "controlOutputFilePath" plus its index. btnOk_Click
 * walks the same lists again and finds those controls by name, so both passes depend on the
 * plug-in returning the same descriptors and outputs in the same order. Browse buttons carry their
 * target TextBox in Tag, and the form's width and height are derived from the widest measured
 * label and the number of rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AudioBotPlugIns;

using cylerel.Controls;

namespace AudioBot
{
    public partial class DefaultEditorForm : Form
    {
        /// <summary>
        /// Plug-in being edited: it supplies the descriptors, current values, outputs and title,
        /// and btnOk_Click writes the results back into it.
        /// </summary>
        private IProcessingChainItem m_plugIn;

        /// <summary>
        /// Only stores the plug-in; no controls are built until the Load event, so the plug-in is
        /// not queried before the form is shown.
        /// </summary>
        public DefaultEditorForm(IProcessingChainItem plugIn)
        {
            InitializeComponent();
            m_plugIn = plugIn;
        }

        /// <summary>
        /// Labels sit at x=10, right-aligned to the width of the widest label, and editors start at
        /// dynamicOffsetX. For example, a widest label of 90 px gives dynamicOffsetX = 10 + 90 + 10
        /// = 110, so a numeric box spans 110–210 and its unit label starts at 220.
        /// </summary>
        private void DefaultEditorForm_Load(object sender, EventArgs e)
        {
            int offsetX = 10;
            int offsetY = 20;
            int numericWidth = 100;
            // paramIndex is both the index passed to GetParameterValue and the suffix of the
            // control name that btnOk_Click looks up, so it must match the descriptor's position.
            int paramIndex = 0;

            // Largest label +10
            int dynamicTextWidth = CalculateLargestLabel();
            int dynamicOffsetX = offsetX + dynamicTextWidth + 10;

            // Set whenever a "..." browse button is added; the final width then grows by 40 px to
            // make room for it.
            bool bButtonVisible = false;

            // ------------------------------
            // Plug-in Parameters
            // ------------------------------

            List<PlugInParameterAttribute> listDescriptors = m_plugIn.GetDescriptors();
            // Each descriptor moves offsetY down by 30 and advances paramIndex, even if it matches
            // none of the three parameter types, which keeps the indices aligned with btnOk_Click.
            foreach (PlugInParameterAttribute desc in listDescriptors)
            {
                // Label
                AddLabel(desc.m_name, FontStyle.Regular, ContentAlignment.MiddleRight, offsetX, offsetY + 2, dynamicTextWidth); 

                // Integer and non-integer numbers differ only in the flag passed to AddNumeric,
                // which picks 0 or 3 decimal places; the step is always 1.
                if (desc is PlugInNumberParameter)
                {
                    PlugInNumberParameter numDesc = desc as PlugInNumberParameter;
                    if (numDesc.m_bInteger)
                    {
                        float pluginValue = (float)m_plugIn.GetParameterValue((UInt16)paramIndex);
                        // AddNumeric sets Minimum and Maximum before Value, and NumericUpDown
                        // throws ArgumentOutOfRangeException if the stored value lies outside
                        // m_minValue..m_maxValue.
                        AddNumeric("controlParam" + paramIndex.ToString(), true, pluginValue, numDesc.m_minValue, numDesc.m_maxValue, 1, dynamicOffsetX, offsetY, numericWidth);
                    }
                    else
                    {
                        float pluginValue = (float)m_plugIn.GetParameterValue((UInt16)paramIndex);
                        AddNumeric("controlParam" + paramIndex.ToString(), false, pluginValue, numDesc.m_minValue, numDesc.m_maxValue, 1, dynamicOffsetX, offsetY, numericWidth);
                    }

                    // Unit text goes in a 100 px label placed 10 px to the right of the numeric
                    // box.
                    AddLabel(numDesc.m_unit, FontStyle.Regular, ContentAlignment.MiddleLeft, dynamicOffsetX + numericWidth + 10, offsetY + 2, 100);
                }

                if (desc is PlugInEnumParameter)
                {
                    PlugInEnumParameter enumDesc = desc as PlugInEnumParameter;
                    // The stored value is used as the combo box's SelectedIndex into m_valueNames.
                    // -1 leaves nothing selected, and any other value outside the list throws
                    // ArgumentOutOfRangeException.
                    int selectedItem = (int)m_plugIn.GetParameterValue((UInt16)paramIndex);
                    AddComboBox("controlParam" + paramIndex.ToString(), new List<string>(enumDesc.m_valueNames), selectedItem, dynamicOffsetX, offsetY, 200);
                    AddLabel(enumDesc.m_unit, FontStyle.Regular, ContentAlignment.MiddleLeft, dynamicOffsetX + numericWidth + 10, offsetY + 2, 100);
                }

                if (desc is PlugInStringParameter)
                {
                    PlugInStringParameter stringDesc = desc as PlugInStringParameter;
                    string strText = (string)m_plugIn.GetParameterValue((UInt16)paramIndex);
                    // String parameters get a 200 px text box, and btnOk_Click reads back its Text
                    // unchanged.
                    TextBox textBox = AddTextBox("controlParam" + paramIndex.ToString(), strText, dynamicOffsetX, offsetY, 200);

                    if (stringDesc.m_stringType == StringType.FILEMUSTEXIST || stringDesc.m_stringType == StringType.FILEDOESNOTHAVETOEXIST || stringDesc.m_stringType == StringType.FOLDER)
                    {
                        // The 27 px "..." button sits 10 px right of the text box and only appears
                        // for file and folder string types.
                        cylerelButton button = AddButton("button" + paramIndex.ToString(), "...", dynamicOffsetX + 200 + 10, offsetY, 27, stringDesc.m_stringType);
                        // The button keeps a reference to its text box so that the shared click
                        // handlers can find which box to fill.
                        button.Tag = textBox;
                        bButtonVisible = true;

                        // FILEMUSTEXIST opens a file dialog that requires an existing file,
                        // FILEDOESNOTHAVETOEXIST opens a save dialog, and FOLDER opens a folder
                        // browser.
                        if (stringDesc.m_stringType == StringType.FILEMUSTEXIST)
                            button.Click += new EventHandler(buttonPathFileMustExist_Click);
                        else if (stringDesc.m_stringType == StringType.FILEDOESNOTHAVETOEXIST)
                            button.Click += new EventHandler(buttonPathDoesNotHaveToExist_Click);
                        else if (stringDesc.m_stringType == StringType.FOLDER)
                            button.Click += new EventHandler(buttonPathFolder_Click);
                    }
                }

                offsetY += 30;

                paramIndex++;
            }


            // ------------------------------
            // Output information
            // ------------------------------

            List<ProcessingChainOutput> listOutputs = m_plugIn.GetOutputs();
            // When at least one output exists, an empty label and 25 px of extra space separate
            // the outputs from the parameters.
            if (listOutputs.Count > 0)
            {
                AddLabel("", FontStyle.Regular, ContentAlignment.MiddleRight, offsetX, offsetY, dynamicTextWidth);
                offsetY += 25;
            }

            // Output controls use their own name sequence starting from 0, matched by the second
            // loop in btnOk_Click.
            paramIndex = 0;
            foreach (ProcessingChainOutput output in listOutputs)
            {
                AddLabel("Output File: " + output.Name, FontStyle.Regular, ContentAlignment.MiddleRight, offsetX, offsetY, dynamicTextWidth);
                // This label is later stored in the path text box's Tag.
                Label outputLabelPath = AddLabel("Path", FontStyle.Regular, ContentAlignment.MiddleRight, offsetX, offsetY, dynamicTextWidth, true);
                // Shows the output's current FilePath; btnOk_Click reads this box back by its
                // name.
                TextBox textBoxPath = AddTextBox("controlOutputFilePath" + paramIndex.ToString(), output.FilePath, dynamicOffsetX, offsetY, 200, true);
                cylerelButton button = AddButton("controlOutputButton" + paramIndex.ToString(), "...", dynamicOffsetX + 200 + 10, offsetY, 27, StringType.FILEDOESNOTHAVETOEXIST, true);
                offsetY += 30;
                bButtonVisible = true;

                button.Tag = textBoxPath;
                textBoxPath.Tag = outputLabelPath;
                // Output paths use an open-file dialog with CheckFileExists off, so a file that
                // does not exist yet can still be chosen.
                button.Click += new EventHandler(buttonPathFile_Click);

                paramIndex++;
            }

            // Set final size of form
            int MaximumHeight = 800;
            int MinimumHeight = 0;
            // Height is the last row's y plus 80 px for the OK/Cancel area, capped at 800. For
            // example, three parameters and no outputs end with offsetY = 20 + 3×30 = 110, giving
            // a height of 190.
            int computedHeight = MaximumHeight;
            int currentY = offsetY + 80;
            // Width is the editor column plus a 100 px numeric box, a 10 px gap, a 100 px unit
            // label and a 20 px margin. With dynamicOffsetX 110 this gives 340, or 380 when a
            // browse button is present.
            int computedWidth = dynamicOffsetX + numericWidth + 10 + 100 + 20;
            if (bButtonVisible == true)
                computedWidth += 40;
            if (currentY < computedHeight)
                computedHeight = currentY;
            // Minimum and maximum widths are equal, which fixes the width; the height can still be
            // resized between 0 and 800.
            this.MinimumSize = new Size(computedWidth, MinimumHeight);
            this.MaximumSize = new Size(computedWidth, MaximumHeight);
            this.Size = new Size(computedWidth, computedHeight);

            // Now that we have computed the parameters, need to adjust layout of the Ok and Cancel buttons
            btnOk.Location = new Point((computedWidth / 2) - 10 - btnOk.Width, btnOk.Location.Y);
            // Centres the pair of buttons: OK ends 10 px left of the centre and Cancel starts 10
            // px right of it. With a width of 380, OK sits at 190 − 10 − 75 = 105 and Cancel at
            // 200. Each button keeps the Y it has after the resize above.
            btnCancel.Location = new Point((computedWidth / 2) + 10, btnCancel.Location.Y);

            // Update form text
            this.Text = m_plugIn.Title;
        }

        /// <summary>
        /// Measures every descriptor name and every "Output File: " + name with a throwaway
        /// auto-sized Calibri 9 label and returns the largest PreferredWidth, or 0 when both lists
        /// are empty. The text and font must match what the Load handler displays, or the label
        /// column will be too narrow. These labels are never added to Controls.
        /// </summary>
        private int CalculateLargestLabel()
        {
            int biggestLabel = 0;

            // Plugin Parameters
            List<PlugInParameterAttribute> listDescriptors = m_plugIn.GetDescriptors();
            foreach (PlugInParameterAttribute desc in listDescriptors)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Text = desc.m_name;
                label.Font = new Font("Calibri", (float)9.0, FontStyle.Regular);
                if (biggestLabel < label.PreferredWidth)
                    biggestLabel = label.PreferredWidth;
            }

            //Plugin Outputs
            List<ProcessingChainOutput> listOutputs = m_plugIn.GetOutputs();
            foreach (ProcessingChainOutput output in listOutputs)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Text = "Output File: " + output.Name;
                label.Font = new Font("Calibri", (float)9.0, FontStyle.Regular);
                if (biggestLabel < label.PreferredWidth)
                    biggestLabel = label.PreferredWidth;
            }

            return biggestLabel;
        }

        /// <summary>
        /// Same as the full overload, with the label enabled.
        /// </summary>
        private Label AddLabel(string text, FontStyle fontStyle, ContentAlignment align, int offsetX, int offsetY, int width)
        {
            return AddLabel(text, fontStyle, align, offsetX, offsetY, width, true);
        }

        /// <summary>
        /// AutoSize is off so the label keeps the given width and TextAlign can right-align text
        /// within it; the height is fixed at 15 px.
        /// </summary>
        private Label AddLabel(string text, FontStyle fontStyle, ContentAlignment align, int offsetX, int offsetY, int width, bool enabled)
        {
            Label blockLabel = new Label();
            blockLabel.AutoSize = false;
            blockLabel.Location = new Point(offsetX, offsetY);
            blockLabel.Name = "label";
            blockLabel.Size = new Size(width, 15);
            blockLabel.TabIndex = 2;
            blockLabel.TextAlign = align;
            blockLabel.Text = text;
            blockLabel.ForeColor = Color.Silver;
            blockLabel.Font = new Font("Calibri", (float)9.0, fontStyle);
            blockLabel.Enabled = enabled;

            Controls.Add(blockLabel);

            return blockLabel;
        }

        /// <summary>
        /// Items are added before SelectedIndex is set, since setting an index on an empty list
        /// would throw. DropDownList restricts the user to the listed names, so the index written
        /// back on OK always refers to one of them.
        /// </summary>
        private void AddComboBox(string comboName, List<string> items, int selItem, int offsetX, int offsetY, int width)
        {
            ComboBox comboBox = new ComboBox();
            foreach (string item in items)
            {
                comboBox.Items.Add(item);
            }
            comboBox.SelectedIndex = selItem;
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.FormattingEnabled = true;
            comboBox.Location = new Point(offsetX, offsetY);
            comboBox.Name = comboName;
            comboBox.Size = new Size(width, 21);
            comboBox.TabIndex = 0;
            comboBox.Font = new Font("Calibri", (float)9.0, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Controls.Add(comboBox);
        }

        private TextBox AddTextBox(string textName, string text, int offsetX, int offsetY, int width)
        {
            return AddTextBox(textName, text, offsetX, offsetY, width, true);
        }

        /// <summary>
        /// Disabled text boxes can still be filled by the browse handlers because those set Text
        /// directly.
        /// </summary>
        private TextBox AddTextBox(string textName, string text, int offsetX, int offsetY, int width, bool enabled)
        {
            TextBox textBox = new TextBox();

            textBox.Location = new Point(offsetX, offsetY);
            textBox.Name = textName;
            textBox.Size = new Size(width, 20);
            textBox.Text = text;
            textBox.Enabled = enabled;
            textBox.Font = new Font("Calibri", (float)9.0, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            Controls.Add(textBox);

            return textBox;
        }

        /// <summary>
        /// Minimum and Maximum are set before Value so the value is checked against the final
        /// range. The explicit float-to-decimal casts throw OverflowException for NaN, infinity or
        /// values too large for decimal.
        /// </summary>
        private void AddNumeric(string numName, bool integer, float value, float min, float max, float increment, int offsetX, int offsetY, int width)
        {
            NumericUpDown numericControl = new NumericUpDown();
            if (integer)
                numericControl.DecimalPlaces = 0;
            else
                numericControl.DecimalPlaces = 3;
            numericControl.Increment = (decimal)increment;
            numericControl.Location = new Point(offsetX, offsetY);
            numericControl.Maximum = (decimal)max;
            numericControl.Minimum = (decimal)min;
            numericControl.Name = numName;
            numericControl.Size = new Size(width, 20);
            numericControl.Value = (decimal)value;
            Controls.Add(numericControl);
        }

        private cylerelButton AddButton(string buttonName, string buttonText, int offsetX, int offsetY, int width, StringType stringType)
        {
            return AddButton(buttonName, buttonText, offsetX, offsetY, width, stringType, true);      
        }

        /// <summary>
        /// Builds a 23 px high styled button at the given position and adds it to the form's
        /// controls.
        /// </summary>
        private cylerelButton AddButton(string buttonName, string buttonText, int offsetX, int offsetY, int width, StringType stringType, bool enabled)
        {
            cylerelButton cylerelButton = new cylerelButton();
            cylerelButton.BackColor = Color.Transparent;
            cylerelButton.BaseColor = Color.FromArgb(50, 50, 50);
            cylerelButton.ButtonColor = Color.FromArgb(50, 50, 50);
            cylerelButton.ButtonText = buttonText;
            cylerelButton.CornerRadius = 4;
            cylerelButton.Font = new Font("Calibri", (float)9.0, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cylerelButton.ForeColor = Color.Silver;
            cylerelButton.HighlightColor1 = Color.FromArgb(127, 127, 127);
            cylerelButton.HighlightColor2 = Color.FromArgb(60, 69, 69);
            cylerelButton.Location = new Point(offsetX, offsetY);
            cylerelButton.Name = buttonName;
            cylerelButton.Pressed = false;
            cylerelButton.Size = new Size(width, 23);
            cylerelButton.TabIndex = 30;
            cylerelButton.Toggle = false;
            cylerelButton.Enabled = enabled;
            Controls.Add(cylerelButton);

            return cylerelButton;
        }

        /// <summary>
        /// Cancelling the dialog leaves strPath empty, so the linked text box is cleared rather
        /// than kept.
        /// </summary>
        private void buttonPathFolder_Click(object sender, EventArgs e)
        {
            cylerelButton cylerelButton = (cylerelButton)sender;
            TextBox textBox = (TextBox)cylerelButton.Tag;

            string strPath = "";

            // Show a dialog
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "Select the default sound folder.";
            dlg.SelectedPath = "";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strPath = dlg.SelectedPath;
            }

            // Update control
            textBox.Text = strPath;
        }

        /// <summary>
        /// The file dialog opens in Program Files and, with CheckFileExists on, accepts only an
        /// existing file; cancelling clears the text box.
        /// </summary>
        private void buttonPathFileMustExist_Click(object sender, EventArgs e)
        {
            cylerelButton cylerelButton = (cylerelButton)sender;
            TextBox textBox = (TextBox)cylerelButton.Tag;

            string strPath = "";

            // Show a dialog
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            dlg.Filter = "All files|*.*";
            dlg.Multiselect = false;
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strPath = dlg.FileName;
            }

            // Update control
            textBox.Text = strPath;
        }

        /// <summary>
        /// The save dialog starts in the user's Personal folder and accepts a new file name;
        /// cancelling clears the text box.
        /// </summary>
        private void buttonPathDoesNotHaveToExist_Click(object sender, EventArgs e)
        {
            cylerelButton cylerelButton = (cylerelButton)sender;
            TextBox textBox = (TextBox)cylerelButton.Tag;

            string strPath = "";

            // Show a dialog
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = "";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.Filter = "All files|*.*";
            dlg.CheckFileExists = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strPath = dlg.FileName;
            }

            // Update control
            textBox.Text = strPath;
        }

        /// <summary>
        /// Used for output paths: an open dialog in the Personal folder with CheckFileExists off.
        /// On OK, btnOk_Click treats an empty path as a disabled output.
        /// </summary>
        private void buttonPathFile_Click(object sender, EventArgs e)
        {
            cylerelButton cylerelButton = (cylerelButton)sender;
            TextBox textBox = (TextBox)cylerelButton.Tag;

            string strPath = "";

            // Show a dialog
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.Filter = "All files|*.*";
            dlg.Multiselect = false;
            dlg.CheckFileExists = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strPath = dlg.FileName;
            }

            // Update control
            textBox.Text = strPath;
        }

        /// <summary>
        /// Writes each editor back through SetParameterValue using the same index-to-name pairing
        /// that the Load handler used. If the descriptor list differs from the one used at load, a
        /// named control can be missing and the cast result null, and using it throws. No
        /// DialogResult is set, so callers cannot tell OK from Cancel by the dialog result.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            int index = 0;

            List<PlugInParameterAttribute> listDescriptors = m_plugIn.GetDescriptors();
            foreach (PlugInParameterAttribute desc in listDescriptors)
            {
                if (desc is PlugInNumberParameter)
                {
                    PlugInNumberParameter numDesc = desc as PlugInNumberParameter;
                    // Integers are written as int through a decimal-to-int cast, which drops any
                    // fraction; other numbers are written as float.
                    if (numDesc.m_bInteger)
                        m_plugIn.SetParameterValue((UInt16)index, (int)((NumericUpDown)this.Controls["controlParam" + index.ToString()]).Value);
                    else
                        m_plugIn.SetParameterValue((UInt16)index, (float)((NumericUpDown)this.Controls["controlParam" + index.ToString()]).Value);
                }

                if (desc is PlugInEnumParameter)
                {
                    // Enum values are written as the selected index, which is -1 if nothing is
                    // selected.
                    m_plugIn.SetParameterValue((UInt16)index, ((ComboBox)this.Controls["controlParam" + index.ToString()]).SelectedIndex);
                }

                if (desc is PlugInStringParameter)
                {
                    m_plugIn.SetParameterValue((UInt16)index, ((TextBox)this.Controls["controlParam" + index.ToString()]).Text);
                }
                
                index++;
            }

            // Outputs
            index = 0;

            List<ProcessingChainOutput> listOutputs = m_plugIn.GetOutputs();
            foreach (ProcessingChainOutput output in listOutputs)
            {
                string strtext = ((TextBox)this.Controls["controlOutputFilePath" + index.ToString()]).Text;
                output.FilePath = strtext;
                // An output is enabled only when its path is non-empty, so clearing the box (for
                // example by cancelling its browse dialog) disables that output.
                output.IsEnabled = (strtext != "");
                index++;
            }

            Close();
        }

        /// <summary>
        /// Closes without calling SetParameterValue or touching the outputs, so all edits are
        /// discarded.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
