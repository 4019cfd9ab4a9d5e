/*
 * Lets the user build a naming pattern for output files from up to five parts: original file name,
 * original extension, fixed text and a numeric index. Each part is shown as a generated input
 * control, laid out left to right. m_items holds the parts and m_controls the matching controls,
 * in the same order. UpdateControls only creates controls for items past m_controls.Count and
 * advances m_offsetX, so adding a part never rebuilds the earlier ones. The controls are named
 * "controlItem" plus their item's position, which is how the Items getter reads edits back and how
 * Clear finds them to remove them. Write and Read save and load the list of parts as XML.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using cylerel.Controls;

namespace AudioBot.Controls.Single_File_Output
{
    public partial class FileNameBuilderControl : UserControl
    {
        public enum FileNameItemType
        {
            FileName,
            Extension,
            Text,
            Number
        }

        /// <summary>
        /// One part of the pattern. Info holds the typed text for Text and the starting index as a
        /// decimal string for Number. The add buttons leave Info empty for the other two types.
        /// </summary>
        public class FileNameItem
        {
            FileNameItemType m_type;
            string m_info;
            int m_curValue = 0; // Used to track the current numerical index (if Number)

            public FileNameItemType Type
            {
                get { return m_type; }
                set { m_type = value; }
            }

            public string Info
            {
                get { return m_info; }
                set { m_info = value; }
            }

            public int CurValue
            {
                get { return m_curValue; }
                set { m_curValue = value; }
            }

            public FileNameItem()
            {

            }

            public FileNameItem(FileNameItemType type, string info)
            {
                m_type = type;
                m_info = info;
            }
        }

        /// <summary>
        /// Once m_items reaches this count, UpdateControls disables all four add buttons.
        /// </summary>
        private const int m_maxItems = 5;
        [System.ComponentModel.DesignerSerializationVisibility
            (System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public List<FileNameItem> Items
        {
            // Pulls current edits back into the items before returning them. Text items take their
            // TextBox text, and Number items take the NumericUpDown value as a string, each found
            // by the name "controlItem" plus its index. Each item at index c therefore needs a
            // control already built for it. The stored list itself is returned, not a copy.
            get
            {
                // Update our list and return it...
                for (int c = 0; c < m_items.Count; c++)
                {
                    if (m_items[c].Type == FileNameItemType.Text)
                        m_items[c].Info = ((TextBox)Controls["controlItem" + c.ToString()]).Text;
                    if (m_items[c].Type == FileNameItemType.Number)
                        m_items[c].Info = ((NumericUpDown)Controls["controlItem" + c.ToString()]).Value.ToString();
                }

                return m_items;
            }
            set
            {
                // Clear resets m_controls and m_offsetX. Without it, UpdateControls would skip as
                // many new items as there were old controls. It empties m_items, which may be the
                // list the project shares, so a fresh one is cleared instead.
                m_items = new List<FileNameItem>();
                Clear(); // Reset everything
                // The caller's list is kept by reference, so later button clicks add to that same
                // list.
                m_items = value;
                UpdateControls();
            }
        }
        List<FileNameItem> m_items = new List<FileNameItem>();
        List<Control> m_controls = new List<Control>();

        /// <summary>
        /// Left edge for the next generated control. It starts at 10, Load and Clear move it to the
        /// File name button's Left, and each new control advances it by its width plus 10.
        /// </summary>
        int m_offsetX = 10;

        ToolTip m_toolTip = new ToolTip();

        public FileNameBuilderControl()
        {
            InitializeComponent();
        }

        private void FileNameBuilderControl_Load(object sender, EventArgs e)
        {
            // This is skipped once controls exist, because the offset then already points past the
            // last one.
            if (m_controls.Count == 0)
                m_offsetX = m_btnFileName.Left;

            BackColor = Program.CylerelLightGray;

            // Builds controls only for items that have none yet, so items already shown by an
            // earlier Items assignment are left as they are.
            UpdateControls();
        }

        // Since this control needs different initialization we need our own method
        public static void Write(ref XmlTextWriter writer, List<FileNameItem> items)
        {
            writer.WriteStartElement("FileNameBuilder");

            foreach (FileNameItem item in items)
            {
                writer.WriteStartElement("Item");

                writer.WriteAttributeString("Type", item.Type.ToString());
                writer.WriteAttributeString("Value", item.Info);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Only the first child named "FileNameBuilder" is read. No such element, or one without
        /// items, gives an empty list. A missing Type or Value attribute, or an unknown type
        /// name, throws.
        /// </summary>
        public static List<FileNameItem> Read(XmlNode node)
        {
            List<FileNameItem> list = new List<FileNameItem>();

            XmlNodeList nodeList = node.ChildNodes;
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Only the element name is compared, so any other children of node are passed
                // over.
                if (nodeList[i].Name == "FileNameBuilder")
                {
                    XmlNode fileNameNode = nodeList[i];
                    XmlNodeList children = fileNameNode.ChildNodes;

                    // Every child is treated as an Item; its element name is not checked.
                    foreach (XmlNode child in children)
                    {
                        string typeString = child.Attributes["Type"].Value;
                        // Enum.Parse matches the names Write produced, such as "Number", and this
                        // overload is case-sensitive.
                        FileNameItemType type = (FileNameItemType)Enum.Parse(typeof(FileNameItemType), typeString);
                        string info = child.Attributes["Value"].Value;

                        FileNameItem item = new FileNameItem(type, info);
                        list.Add(item);
                    }

                    return list;
                }
            }

            return list;
        }

        // Checks to see if our current list of file names is unique
        public bool AreFileNamesUnique()
        {
            foreach (FileNameItem item in m_items)
            {
                if (item.Type == FileNameItemType.FileName ||
                    item.Type == FileNameItemType.Number)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Places a TextBox 20 pixels high at the given position, attaches its tooltip and adds it
        /// to this control. The caller records it in m_controls.
        /// </summary>
        private TextBox AddTextBox(string textName, string text, int offsetX, int offsetY, int width, bool bReadOnly, string tip)
        {
            TextBox newText = new TextBox();
            newText.Location = new Point(offsetX, offsetY);
            newText.Name = textName;
            newText.Size = new System.Drawing.Size(width, 20);
            newText.Text = text;
            newText.ReadOnly = bReadOnly;

            m_toolTip.SetToolTip(newText, tip);

            Controls.Add(newText);

            return newText;
        }

        /// <summary>
        /// Allows whole numbers from 0 to 10000 in steps of 1. Minimum and Maximum are set before
        /// Value so the range check uses them. A stored index above 10000 makes NumericUpDown throw
        /// here.
        /// </summary>
        private NumericUpDown AddNumeric(string numName, float value, int offsetX, int offsetY, int width, string tip)
        {
            NumericUpDown newNumeric = new NumericUpDown();
            newNumeric.Location = new Point(offsetX, offsetY);
            newNumeric.DecimalPlaces = 0;
            newNumeric.Increment = new decimal(1);
            newNumeric.Minimum = new decimal(0);
            newNumeric.Maximum = new decimal(10000);
            newNumeric.Name = numName;
            newNumeric.Size = new System.Drawing.Size(width, 20);
            newNumeric.Value = new decimal(value);

            m_toolTip.SetToolTip(newNumeric, tip);

            Controls.Add(newNumeric);

            return newNumeric;
        }

        public void UpdateControls()
        {
            // Clear is only enabled while parts exist, and the hint label shows only while the
            // pattern is empty.
            m_btnClear.Enabled = (m_items.Count == 0) ? false : true;

            m_lblInfo.Visible = (m_items.Count == 0) ? true : false;

            bool bEnabled = true;
            if (m_items.Count == m_maxItems)
                bEnabled = false;

            m_btnText.Enabled = bEnabled;
            m_btnFileName.Enabled = bEnabled;
            m_btnExtension.Enabled = bEnabled;
            m_btnIndex.Enabled = bEnabled;

            string text = "";
            string tip = "";
            int controlWidth = 120;

            // Starting at m_controls.Count builds controls only for items added since the last
            // call. For example, with 2 controls and 3 items, only item 2 gets a control, placed
            // at m_offsetX.
            int curButton = m_controls.Count;
            for (int c = curButton; c < m_items.Count; c++)
            {
                switch (m_items[c].Type)
                {
                    case FileNameItemType.Text:
                        text = m_items[c].Info;
                        controlWidth = 70;
                        tip = "Enter text to be added here";
                        break;

                    case FileNameItemType.Extension:
                        text = "ext";
                        controlWidth = 30;
                        tip = "Original extension as part of the new name";
                        break;

                    case FileNameItemType.FileName:
                        text = "file name";
                        controlWidth = 70;
                        tip = "Original name of the file";
                        break;

                    case FileNameItemType.Number:
                        text = m_items[c].Info; // This actually holds our base index
                        controlWidth = 40;
                        tip = "Index of the file (starting at " + text + " )";
                        break;
                }

                Control control = null;

                if (m_items[c].Type != FileNameItemType.Number)
                {
                    // Only Text boxes are editable; FileName and Extension parts show a read-only
                    // placeholder.
                    control = AddTextBox("controlItem" + c.ToString(), text, m_offsetX, 10, controlWidth, (m_items[c].Type == FileNameItemType.Text) ? false : true, tip);
                }
                else
                {
                    // Convert.ToInt16 parses the stored index string, and it throws for a
                    // non-number or for a value outside the Int16 range.
                    control = AddNumeric("controlItem" + c.ToString(), Convert.ToInt16(text), m_offsetX, 10, controlWidth, tip);
                }

                m_controls.Add(control);

                // Starting at 0, a 70-wide file-name box lands at 0 and a 30-wide extension box at
                // 80, and the next control goes at 120.
                m_offsetX += 10 + controlWidth;
            }
        }

        private void m_btnFileName_Click(object sender, EventArgs e)
        {
            m_items.Add(new FileNameItem(FileNameItemType.FileName, ""));

            UpdateControls();
        }

        private void m_btnExtension_Click(object sender, EventArgs e)
        {
            m_items.Add(new FileNameItem(FileNameItemType.Extension, ""));

            UpdateControls();
        }

        private void m_btnText_Click(object sender, EventArgs e)
        {
            m_items.Add(new FileNameItem(FileNameItemType.Text, ""));

            UpdateControls();
        }

        /// <summary>
        /// A new index part starts counting at 1.
        /// </summary>
        private void m_btnIndex_Click(object sender, EventArgs e)
        {
            m_items.Add(new FileNameItem(FileNameItemType.Number, "1"));

            UpdateControls();
        }

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            Clear();

            UpdateControls();
        }

        /// <summary>
        /// Empties the items, removes every generated control by its controlItem name prefix, and
        /// resets the offset to the File name button's left edge.
        /// </summary>
        private void Clear()
        {
            m_items.Clear(); // Clear our items

            // Now remove all the controls
            for (int c = 0; c < Controls.Count; c++)
            {
                // A name of 11 characters or fewer can't be "controlItem" plus an index. Skipping
                // such names also keeps Substring from throwing on short designer names like
                // m_lblInfo.
                if (Controls[c].Name.Length <= 11)
                    continue;

                if (Controls[c].Name.Substring(0, 11) == "controlItem")
                {
                    // Decrementing c after the removal re-checks the control that slid into this
                    // index.
                    Controls.RemoveAt(c--); // Remove and don't increment
                }
            }

            m_controls.Clear();

            m_offsetX = m_btnFileName.Left;
        }
    }
}
