/*
 * Shows a string-to-string tag dictionary as a two-column grid and keeps that dictionary in step
 * with what the user edits. Assigning Metadata rebuilds the rows from the dictionary. Edits,
 * deletes and clears then change the same dictionary object directly, so the caller sees them
 * without reading the property back. The selected-row index is recorded by the click and row-enter
 * handlers and read by Delete. Rows come only from the setter or the Add button, because the grid
 * does not let users add rows itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace AudioBot.Controls
{
    public class MetadataControl : UserControl
    {
        Dictionary<string, string> m_metadata = new Dictionary<string, string>();
        /// <summary>
        /// -1 means no row is selected, and Delete does nothing in that state.
        /// </summary>
        int m_selectedRowIndex = -1;
        int m_selectedColumnIndex;

        /// <summary>
        /// The getter returns the live dictionary that the handlers change, not a copy.
        /// </summary>
        public Dictionary<string, string> Metadata
        {
            get
            {
                return m_metadata;
            }
            set
            {
                // The dictionary reference is kept, not copied. Assigning null just leaves the
                // grid empty.
                m_metadata = value;
                MetaDataGrid.Rows.Clear();
                if (m_metadata != null)
                {
                    foreach (string tag in m_metadata.Keys)
                    {
                        MetaDataGrid.Rows.Add();
                        MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].Cells[0].Value = tag;
                        // Existing tags are locked so that a grid key cannot drift away from its
                        // dictionary key. No handler ever renames a key.
                        MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].Cells[0].ReadOnly = true;
                        MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].Height = 20;
                        MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].MinimumHeight = 20;
                        MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].Cells[1].Style.WrapMode = DataGridViewTriState.True;
                        if (m_metadata[tag] != null || m_metadata[tag] != "")
                        {
                            MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].Cells[1].Value = m_metadata[tag];
                        }
                        // Resetting the selection for each added row means Delete acts only after
                        // the user picks a row again.
                        MetaDataGrid.ClearSelection();
                        m_selectedRowIndex = -1;
                    }
                }
            }
        }
        public MetadataControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a blank, editable row. It reaches the dictionary only when a tag is typed into it
        /// and the CellEndEdit handler accepts it.
        /// </summary>
        private void button_Add_Click(object sender, EventArgs e)
        {
           MetaDataGrid.ClearSelection();
           MetaDataGrid.Rows.Add();
           MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].Height = 20;
           MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].MinimumHeight = 20;
           MetaDataGrid.Rows[MetaDataGrid.Rows.Count - 1].Cells[1].Style.WrapMode = DataGridViewTriState.True;
          
        }

        /// <summary>
        /// Removes the tag's entry from the dictionary first, using the row's tag text, then
        /// removes the row. A row with no tag yet only leaves the grid.
        /// </summary>
        private void button_Del_Click(object sender, EventArgs e)
        {
            
            if (MetaDataGrid.Rows.Count > 0 && m_selectedRowIndex >= 0)
            {
                if (MetaDataGrid[0, m_selectedRowIndex].Value != null)
                { 
                    m_metadata.Remove(MetaDataGrid[0, m_selectedRowIndex].Value.ToString());
                }
                MetaDataGrid.Rows.RemoveAt(m_selectedRowIndex);
                MetaDataGrid.ClearSelection();
                m_selectedRowIndex = -1;
            }
        }

        /// <summary>
        /// Empties both the grid and the dictionary, after the user answers Yes to the question
        /// box.
        /// </summary>
        private void button_DelAll_Click(object sender, EventArgs e)
        {
            DialogResult retVal = MessageBox.Show("Are sure you want to remove all the tags", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (retVal == DialogResult.Yes)
            {
                MetaDataGrid.Rows.Clear();
                m_metadata.Clear();
                MetaDataGrid.ClearSelection();
            }

        }

        /// <summary>
        /// Blanks the values but keeps the tags. Each tagged row's dictionary entry is set to null
        /// rather than removed, so the keys stay. Rows whose value is exactly an empty string are
        /// skipped.
        /// </summary>
        private void button_Clear_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in MetaDataGrid.Rows)
            {
               if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() != "")
               {
                   row.Cells[1].Value = null;
                   if(row.Cells[0].Value != null)
                   {
                       m_metadata[row.Cells[0].Value.ToString()] = null;
                   }
               }
            }
        }

        /// <summary>
        /// Both click and RowEnter record the row, so the Delete target follows mouse clicks and
        /// keyboard moves alike.
        /// </summary>
        private void MetaDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            m_selectedColumnIndex = e.ColumnIndex;
            m_selectedRowIndex = e.RowIndex;
        }

        private void MetaDataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            m_selectedRowIndex = e.RowIndex;
        }
       
        /// <summary>
        /// Commits one finished cell edit to the dictionary.
        /// </summary>
        private void MetaDataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // A tag edit adds the pair only if the tag is new, then locks the tag cell. A
            // duplicate tag wipes both cells, so a row never maps to an existing key. Example:
            // with "Artist" already present, typing "Artist" in a new row leaves that row empty.
            if (e.ColumnIndex == 0)
            {
                if (MetaDataGrid[0, e.RowIndex].Value != null)
                {
                    if (MetaDataGrid[1,e.RowIndex].Value != null)
                    {
                        if (m_metadata.ContainsKey(MetaDataGrid[0, e.RowIndex].Value.ToString()))
                        {
                            MetaDataGrid[0, e.RowIndex].Value = null;
                            MetaDataGrid[1, e.RowIndex].Value = null;
                        }
                        else
                        {
                            m_metadata.Add(MetaDataGrid[0, e.RowIndex].Value.ToString(), MetaDataGrid[1, e.RowIndex].Value.ToString());
                            MetaDataGrid[0, e.RowIndex].ReadOnly = true;
                        }
                    }
                    else
                    {
                        if (m_metadata.ContainsKey(MetaDataGrid[0, e.RowIndex].Value.ToString()))
                        {
                            MetaDataGrid[0, e.RowIndex].Value = null;
                            MetaDataGrid[1, e.RowIndex].Value = null;
                        }
                        else
                        {
                            m_metadata.Add(MetaDataGrid[0, e.RowIndex].Value.ToString(), "");
                            MetaDataGrid[0, e.RowIndex].ReadOnly = true;
                        }
                    }
                }
            }
            else
            {
                // A value edit on a tagged row writes through the indexer, which also adds the key
                // if it is missing. A null value is stored as "".
                if (MetaDataGrid[1, e.RowIndex].Value != null)
                {
                    if (MetaDataGrid[0, e.RowIndex].Value != null)
                    {
                        m_metadata[MetaDataGrid[0, e.RowIndex].Value.ToString()] = MetaDataGrid[1, e.RowIndex].Value.ToString();
                    }
                }
                else
                {
                    if (MetaDataGrid[0, e.RowIndex].Value != null)
                    {
                        m_metadata[MetaDataGrid[0, e.RowIndex].Value.ToString()] = "";
                    }
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Child controls and columns built by InitializeComponent. Column 0 (TagName) holds keys
        /// and column 1 (Value) holds values, matching the indexes used above.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DataGridView MetaDataGrid;
        private cylerel.Controls.cylerelButton button_Add;
        private cylerel.Controls.cylerelButton button_Del;
        private cylerel.Controls.cylerelButton button_DelAll;
        private cylerel.Controls.cylerelButton button_Clear;
        private DataGridViewTextBoxColumn TagName;
        private DataGridViewTextBoxColumn Value;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the grid's CellClick, CellEndEdit and RowEnter events and
        /// the four button Click events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle tagNameCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle valueCellStyle = new DataGridViewCellStyle();
            this.MetaDataGrid = new DataGridView();
            this.TagName = new DataGridViewTextBoxColumn();
            this.Value = new DataGridViewTextBoxColumn();
            this.button_Add = new cylerel.Controls.cylerelButton();
            this.button_Del = new cylerel.Controls.cylerelButton();
            this.button_DelAll = new cylerel.Controls.cylerelButton();
            this.button_Clear = new cylerel.Controls.cylerelButton();
            ((System.ComponentModel.ISupportInitialize)(this.MetaDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // MetaDataGrid
            // 
            this.MetaDataGrid.AllowUserToAddRows = false;
            this.MetaDataGrid.AllowUserToDeleteRows = false;
            this.MetaDataGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.MetaDataGrid.BorderStyle = BorderStyle.Fixed3D;
            this.MetaDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MetaDataGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.TagName,
            this.Value});
            this.MetaDataGrid.Location = new Point(4, 3);
            this.MetaDataGrid.Margin = new Padding(4, 3, 4, 3);
            this.MetaDataGrid.Name = "MetaDataGrid";
            this.MetaDataGrid.RowHeadersVisible = false;
            this.MetaDataGrid.RowTemplate.Height = 21;
            this.MetaDataGrid.Size = new Size(367, 261);
            this.MetaDataGrid.TabIndex = 0;
            this.MetaDataGrid.CellClick += new DataGridViewCellEventHandler(this.MetaDataGrid_CellClick);
            this.MetaDataGrid.CellEndEdit += new DataGridViewCellEventHandler(this.MetaDataGrid_CellEndEdit);
            this.MetaDataGrid.RowEnter += new DataGridViewCellEventHandler(this.MetaDataGrid_RowEnter);
            // 
            // TagName
            // 
            tagNameCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            tagNameCellStyle.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tagNameCellStyle.SelectionBackColor = SystemColors.MenuHighlight;
            tagNameCellStyle.SelectionForeColor = Color.White;
            this.TagName.DefaultCellStyle = tagNameCellStyle;
            this.TagName.HeaderText = "Tag";
            this.TagName.MinimumWidth = 90;
            this.TagName.Name = "TagName";
            this.TagName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.TagName.Width = 90;
            // 
            // Value
            // 
            this.Value.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            valueCellStyle.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            valueCellStyle.WrapMode = DataGridViewTriState.True;
            this.Value.DefaultCellStyle = valueCellStyle;
            this.Value.HeaderText = "Value";
            this.Value.MinimumWidth = 100;
            this.Value.Name = "Value";
            this.Value.Resizable = DataGridViewTriState.True;
            this.Value.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // button_Add
            // 
            this.button_Add.Anchor = AnchorStyles.Bottom;
            this.button_Add.BackColor = Color.Transparent;
            this.button_Add.BaseColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_Add.ButtonColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_Add.ButtonText = "Add";
            this.button_Add.CornerRadius = 4;
            this.button_Add.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button_Add.ForeColor = Color.Silver;
            this.button_Add.HighlightColor1 = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.button_Add.HighlightColor2 = Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.button_Add.Location = new Point(28, 270);
            this.button_Add.Name = "button_Add";
            this.button_Add.Pressed = false;
            this.button_Add.Size = new Size(75, 23);
            this.button_Add.TabIndex = 1;
            this.button_Add.Toggle = false;
            this.button_Add.Click += new EventHandler(this.button_Add_Click);
            // 
            // button_Del
            // 
            this.button_Del.Anchor = AnchorStyles.Bottom;
            this.button_Del.BackColor = Color.Transparent;
            this.button_Del.BaseColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_Del.ButtonColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_Del.ButtonText = "Delete";
            this.button_Del.CornerRadius = 4;
            this.button_Del.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button_Del.ForeColor = Color.Silver;
            this.button_Del.HighlightColor1 = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.button_Del.HighlightColor2 = Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.button_Del.Location = new Point(109, 270);
            this.button_Del.Name = "button_Del";
            this.button_Del.Pressed = false;
            this.button_Del.Size = new Size(75, 23);
            this.button_Del.TabIndex = 2;
            this.button_Del.Toggle = false;
            this.button_Del.Click += new EventHandler(this.button_Del_Click);
            // 
            // button_DelAll
            // 
            this.button_DelAll.Anchor = AnchorStyles.Bottom;
            this.button_DelAll.BackColor = Color.Transparent;
            this.button_DelAll.BaseColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_DelAll.ButtonColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_DelAll.ButtonText = "Delete All";
            this.button_DelAll.CornerRadius = 4;
            this.button_DelAll.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button_DelAll.ForeColor = Color.Silver;
            this.button_DelAll.HighlightColor1 = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.button_DelAll.HighlightColor2 = Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.button_DelAll.Location = new Point(190, 270);
            this.button_DelAll.Name = "button_DelAll";
            this.button_DelAll.Pressed = false;
            this.button_DelAll.Size = new Size(75, 23);
            this.button_DelAll.TabIndex = 3;
            this.button_DelAll.Toggle = false;
            this.button_DelAll.Click += new EventHandler(this.button_DelAll_Click);
            // 
            // button_Clear
            // 
            this.button_Clear.Anchor = AnchorStyles.Bottom;
            this.button_Clear.BackColor = Color.Transparent;
            this.button_Clear.BaseColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_Clear.ButtonColor = Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.button_Clear.ButtonText = "Clear";
            this.button_Clear.CornerRadius = 4;
            this.button_Clear.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button_Clear.ForeColor = Color.Silver;
            this.button_Clear.HighlightColor1 = Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.button_Clear.HighlightColor2 = Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(69)))), ((int)(((byte)(69)))));
            this.button_Clear.Location = new Point(271, 270);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Pressed = false;
            this.button_Clear.Size = new Size(75, 23);
            this.button_Clear.TabIndex = 4;
            this.button_Clear.Toggle = false;
            this.button_Clear.Click += new EventHandler(this.button_Clear_Click);
            // 
            // MetadataControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(62)))), ((int)(((byte)(62)))));
            this.Controls.Add(this.button_Clear);
            this.Controls.Add(this.button_DelAll);
            this.Controls.Add(this.button_Del);
            this.Controls.Add(this.button_Add);
            this.Controls.Add(this.MetaDataGrid);
            this.Font = new Font("MS UI Gothic", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new Padding(4, 3, 4, 3);
            this.Name = "MetadataControl";
            this.Size = new Size(375, 297);
            ((System.ComponentModel.ISupportInitialize)(this.MetaDataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
