/*
 * Builds a parameter editor for one plug-in from the plug-in's parameter descriptors when the form
 * loads, and writes the edited values back when OK is pressed. VampEditorForm_Load walks the
 * descriptors in order. For each one it adds a label, plus a NumericUpDown, ComboBox or TextBox
 * named "controlParam" followed by the descriptor's position. Path-type strings also get a browse
 * button named "button" followed by that position. btnOk_Click walks the same list again and finds
 * each control by that name, so the descriptor order and the naming must match in both places.
 * Cancel closes without writing anything back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using AudioBotPlugIns;
using cylerel.Controls;


namespace AudioBot
{
    /******************************************************************************
    VampEditorForm
    エフェクト編集Form

    ******************************************************************************/
    public partial class VampEditorForm : Form
    {
        /// <summary>
        /// The plug-in item passed to the constructor; its PlugIn is what Program.PlugInManager is
        /// asked for descriptors, current values and new values.
        /// </summary>
        private ProcessingChainItemCylerel m_plugIn;   // 編集対象のエフェクト

        /**************************************************************************
        VampEditorForm()
        コンストラクタ

        入力
            plugIn  エフェクト編集対象のエフェクト

        出力
            なし
        **************************************************************************/
        public VampEditorForm(ProcessingChainItemCylerel plugIn)
        {
            InitializeComponent();

            m_plugIn = plugIn;
        }

        /**************************************************************************
        VampEditorForm_Load()
        ロード時処理

        入力
            sender  送信元オブジェクト
            e       イベントデータ

        出力
            なし
        **************************************************************************/
        private void VampEditorForm_Load(object sender, EventArgs e)
        {
            // These are the left margin, the top margin of the first row and the width of the
            // numeric column, in pixels.
            const int offsetX   = 10;
            const int offsetY   = 20;
            const int width     = 100;

            // The index is the descriptor's position. It serves both as the parameter number for
            // GetParameter and as the control-name suffix, and it advances for every descriptor,
            // including those that get no input control.
            int index           = 0;    // コンポーネントのインデックス
            int yOffset         = offsetY;
            int xOffset         = offsetX;
            int labelWidth = CalculateLargestLabel();
            // Labels form a column as wide as the widest name, and inputs start 10 px after it; if
            // the widest name measures 90, then xParamOffset = 10 + 90 + 10 = 110.
            int xParamOffset    = offsetX + labelWidth  + 10;
            bool bButtonAdded   = false;    // 選択ボタン（参照）が追加済みならtrue

            // パラメータ情報にしたがってコントロールを追加
            List<PlugInParameterAttribute> param = Program.PlugInManager.GetDescriptors( m_plugIn.PlugIn );
            foreach( PlugInParameterAttribute attr in param )
            {
                // Label
                AddLabel(attr.m_name, FontStyle.Regular, ContentAlignment.MiddleRight, xOffset, yOffset + 2, labelWidth);

                // Numeric
                if( attr is PlugInNumberParameter )
                {
                    PlugInNumberParameter numAttr = attr as PlugInNumberParameter;
                    float currentParam;

                    // Both branches read the value the same way; only the integer flag given to
                    // AddNumeric differs, which selects 0 or 3 decimal places. The step is always
                    // 1.
                    if( numAttr.m_bInteger )
                    {
                        currentParam = ( float )Program.PlugInManager.GetParameter( m_plugIn.PlugIn, ( ushort )index );
                        AddNumeric( "controlParam" + index.ToString(), true, currentParam, numAttr.m_minValue, numAttr.m_maxValue, 1.0f, xParamOffset, yOffset, width );
                    }
                    else
                    {
                        currentParam = ( float )Program.PlugInManager.GetParameter( m_plugIn.PlugIn, ( ushort )index );
                        AddNumeric( "controlParam" + index.ToString(), false, currentParam, numAttr.m_minValue, numAttr.m_maxValue, 1.0f, xParamOffset, yOffset, width );
                    }

                    // Label - unitName
                    AddLabel(numAttr.m_unit, FontStyle.Regular, ContentAlignment.MiddleLeft, xParamOffset + width + 10, yOffset + 2, 100);
                }

                // ComboBox
                if( attr is PlugInEnumParameter )
                {
                    PlugInEnumParameter enumAttr = attr as PlugInEnumParameter;
                    int selItem;

                    selItem = ( int )Program.PlugInManager.GetParameter( m_plugIn.PlugIn, ( ushort )index );
                    // The stored value is used as the list position of the selected name, so it
                    // must fall within m_valueNames.
                    AddComboBox( "controlParam" + index.ToString(), new List<string>(enumAttr.m_valueNames), selItem, xParamOffset, yOffset, 200 );

                    // Label - unitName
                    AddLabel(enumAttr.m_unit, FontStyle.Regular, ContentAlignment.MiddleLeft, xParamOffset + width + 10, yOffset + 2, 100);
                }

                // TextBox
                if( attr is PlugInStringParameter )
                {
                    PlugInStringParameter strAttr = attr as PlugInStringParameter;
                    string currentParam;

                    currentParam = ( string )Program.PlugInManager.GetParameter( m_plugIn.PlugIn, ( ushort )index );
                    // The text box is 200 px wide and shows the plug-in's current string.
                    AddTextBox( "controlParam" + index.ToString(), currentParam, xParamOffset, yOffset, 200 );

                    // 左辺から200、上辺から20のところに25*30の大きさで参照ボタンを追加
                    if( strAttr.m_stringType == StringType.File || strAttr.m_stringType == StringType.SaveFile || strAttr.m_stringType == StringType.Folder )
                    {
                        // The button sits 10 px right of the text box, at xParamOffset + 210, and
                        // is 27 px wide. Its name carries the same index suffix, so
                        // buttonPath_Click can find the matching text box.
                        AddButton( "button" + index.ToString(), "...", xParamOffset + 200 + 10, yOffset, 27, strAttr.m_stringType );
                        bButtonAdded = true;
                    }
                }

                // Each descriptor takes a 30 px row whether or not it got an input control.
                yOffset += 30;
                index++;
            }

            // ウィンドウサイズを修正
            {
                const int H_MAX = 800;  // 大きい画面サイズに対する仮対応
                int h = H_MAX;
                int h_min = 0;
                // The height is the bottom of the rows plus 80 px for the OK/Cancel strip, capped
                // at 800. With three descriptors, yOffset = 20 + 3 × 30 = 110, so bar_h = 190 and
                // h = 190.
                int bar_h = yOffset + 40 + 40;
                // With xParamOffset at 110, w = 110 + 100 + 10 + 100 + 20 = 340, or 380 once a
                // browse button exists.
                int w = xParamOffset + width + 10 + 100 + 20;   // 10, 20はサイズ感を見てなんとなく調整した結果

                if( bButtonAdded )
                {
                    w += 40;
                }

                if( bar_h < h )
                {
                    h = bar_h;  // 最初から地味に小さいWindow Size
                }

                // Minimum and maximum share the same width, so only the height range differs, from
                // 0 to 800.
                this.MinimumSize = new Size( w, h_min );
                this.MaximumSize = new Size( w, H_MAX );

                this.Size = new Size( w, h );
                // OK and Cancel sit on either side of the middle with a 20 px gap and keep their
                // current Y; with w = 340, OK lands at x = 85 and Cancel at x = 180.
                this.btnOk.Location = new Point( w / 2 - 10 - this.btnOk.Width, btnOk.Location.Y );
                this.btnCancel.Location = new Point(w / 2 + 10, btnCancel.Location.Y);

                // タイトルを修正
                this.Text = ((IPlugIn)m_plugIn.PlugIn).Author + " - " + ((IPlugIn)m_plugIn.PlugIn).Name;
            }
        } 

        /// <summary>
        /// Measures each parameter name with a throwaway auto-sized Label in Calibri 9, the same
        /// font AddLabel uses, and returns the largest PreferredWidth. It returns 0 when there are
        /// no descriptors. The measuring labels are never added to the form.
        /// </summary>
        private int CalculateLargestLabel()
        {
            int largestWidth = 0;
            List<PlugInParameterAttribute> param = Program.PlugInManager.GetDescriptors( m_plugIn.PlugIn );

            foreach( PlugInParameterAttribute attr in param )
            {
                Label lbl = new Label();
                lbl.AutoSize = true;
                lbl.Text = attr.m_name;
                lbl.Font = new Font("Calibri",9.0f,FontStyle.Regular);

                if( largestWidth < lbl.PreferredWidth )
                {
                    largestWidth = lbl.PreferredWidth;
                }

            }
            return largestWidth;
        }

        /**************************************************************************
        AddLabel()
        文字列表示

        入力
            text    表示文字列
        　　align   表示位置（追加場所基準）
            offsetX エフェクト設定コントロールを配置する左辺からのオフセット[pixel]
            offsetY エフェクト設定コントロールを配置する上辺からのオフセット[pixel]
            width   横[pixel]

        出力
            なし
        **************************************************************************/
        private void AddLabel(string text, FontStyle fontStyle, ContentAlignment align, int offsetX, int offsetY, int width )
        {
            // Labelを追加
            Label label = new System.Windows.Forms.Label();
            // With AutoSize off, the fixed width is kept, so TextAlign can right-align the names
            // against the input column.
            label.AutoSize = false;

            label.Location = new System.Drawing.Point(offsetX, offsetY);
            // All labels share this name; only input controls are looked up by name later.
            label.Name = "label";
            label.Size = new System.Drawing.Size(width, 15);
            label.TabIndex = 2;
            label.TextAlign = align;
            label.Text = text;
            label.ForeColor = Color.Silver;
            label.Font = new System.Drawing.Font("Calibri", 9.0f, fontStyle);

            this.Controls.Add( label );
        }

        /**************************************************************************
        AddComboBox()
        選択一式追加

        入力
            comboName   追加オブジェクトの名前
            items       選択肢
            selItem     初期選択肢（インデックス）
            offsetX     左辺からのオフセット[pixel]
            offsetY     上辺からのオフセット[pixel]
            width       横サイズ

        出力
            なし
        **************************************************************************/
        private void AddComboBox( string comboName, List<string> items, int selItem, int offsetX, int offsetY, int width )
        {
            // 選択肢の追加
            ComboBox combobox = new System.Windows.Forms.ComboBox();
            foreach( string item in items )
            {
                combobox.Items.Add( item );
            }
            // Items are added before the selection, because the index must refer to an existing
            // item; the ComboBox throws for an index outside the list.
            combobox.SelectedIndex  = selItem;

            // A drop-down list restricts input to the listed names, so the SelectedIndex that
            // btnOk_Click reads maps directly to a value position.
            combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            combobox.FormattingEnabled = true;
            combobox.Location = new System.Drawing.Point( offsetX, offsetY );
            combobox.Name = comboName;
            combobox.Size = new System.Drawing.Size(width, 21);
            combobox.TabIndex = 0;
            combobox.Font = new System.Drawing.Font("Calibri", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            this.Controls.Add( combobox );
        }

        /**************************************************************************
        AddTextBox()
        入力インターフェース追加

        入力
            textName    追加オブジェクトの名前
            text        テキスト
            offsetX     左辺からのオフセット[pixel]
            offsetY     上辺からのオフセット[pixel]
            width       横サイズ

        出力
            なし
        **************************************************************************/
        private void AddTextBox( string textName, string text, int offsetX, int offsetY, int width )
        {
            TextBox textBox = new System.Windows.Forms.TextBox();
            textBox.Location = new System.Drawing.Point(offsetX, offsetY );
            textBox.Name = textName;
            textBox.Size = new System.Drawing.Size(width, 20);
            textBox.Text = text;
            textBox.Font = new System.Drawing.Font("Calibri", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            this.Controls.Add( textBox );
        }

        /**************************************************************************
        AddNumeric()
        入力インターフェース追加

        入力
            numName     追加オブジェクトの名前
            integer         integerかfloatか
            increment       増分
            value           現在値
            min             現状最小値
            max             現状最大値
            offsetX         追加場所
            offsetY         追加場所
            width           横サイズ

        出力
            なし
        **************************************************************************/
        private void AddNumeric( string numName, bool integer, float value, float min, float max, float increment, int offsetX, int offsetY, int width )
        {
            NumericUpDown numeric = new System.Windows.Forms.NumericUpDown();
            if( integer )
            {
                numeric.DecimalPlaces = 0;
            }
            else
            {
                numeric.DecimalPlaces = 3;
            }
            numeric.Increment = (decimal)increment;
            numeric.Location = new System.Drawing.Point(offsetX, offsetY );
            // Maximum and Minimum are set before Value, because NumericUpDown throws when Value
            // falls outside its range; a current value outside min..max therefore fails here.
            numeric.Maximum = (decimal)max;
            numeric.Minimum = (decimal)min;
            numeric.Name = numName;
            numeric.Size = new System.Drawing.Size(width, 20);
            numeric.Value = (decimal)value;

            this.Controls.Add( numeric );
        }

        /// <summary>
        /// Creates a browse button styled like the designer's buttons; its Tag records which kind
        /// of dialog to open.
        /// </summary>
        private void AddButton( string buttonName, string buttonText, int offsetX, int offsetY, int width, StringType stringType )
        {
            cylerelButton button = new cylerelButton();
            button.BackColor = System.Drawing.Color.Transparent;
            button.BaseColor = System.Drawing.Color.FromArgb( 50, 50, 50 );
            button.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            button.ButtonText = buttonText;
            button.CornerRadius = 4;
            button.Font = new System.Drawing.Font("Calibri", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button.ForeColor = System.Drawing.Color.Silver;
            button.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            button.HighlightColor2 = System.Drawing.Color.FromArgb(60, 69, 69);
            button.Location = new System.Drawing.Point( offsetX, offsetY );
            button.Name = buttonName;
            button.Pressed = false;
            button.Size = new System.Drawing.Size(width, 23); // ボタンの高さをText Boxの高さにあわせる
            button.TabIndex = 30;
            button.Toggle = false;
            button.Tag = stringType;    // 種類に応じたファイルダイアログを開く
            button.Click += new System.EventHandler( buttonPath_Click );

            this.Controls.Add( button );
        }

        private void buttonPath_Click( object sender, EventArgs e )
        {
            // The StringType stored by AddButton picks the Folder, File or SaveFile dialog.
            StringType type = ( StringType )( ( cylerelButton )sender ).Tag;
            string path = "";

            // 各ダイアログを開く
            if( type == StringType.Folder )
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.Description = "Select the default sound folder.";
                dialog.SelectedPath = "";

		        if ( dialog.ShowDialog() == DialogResult.OK )
                {
                    path = dialog.SelectedPath;
                }
                else
                {
                    // Cancelling a dialog returns early and leaves the text box unchanged.
                    return;
                }

            }
            else if( type == StringType.File )
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.FileName = "" ;
                dialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		        dialog.Filter = "All files|*.*";
                dialog.Multiselect = false;
                // An open dialog accepts only existing files, while the save dialog below allows
                // new names.
                dialog.CheckFileExists = true;

		        if ( dialog.ShowDialog() == DialogResult.OK )
                {
                    path = dialog.FileName;
                }
                else
                {
                    return;
                }
            }
            else if( type == StringType.SaveFile )
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = "" ;
	            dialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		        dialog.Filter = "All files|*.*";
                dialog.CheckFileExists = false;

		        if ( dialog.ShowDialog() == DialogResult.OK )
                {
                    path = dialog.FileName;
                }
                else
                {
                    return;
                }
            }

            // path欄に設定
            string buttonName = ( ( cylerelButton )sender ).Name;
            // Remove(0, 6) strips the six letters of "button", so "button3" becomes "3" and the
            // target is "controlParam3".
            string controlParamName = "controlParam" + buttonName.Remove( 0, 6 );
            // The Controls indexer finds the text box by the name AddTextBox gave it in the same
            // row.
            TextBox textbox = ( TextBox )( this.Controls[controlParamName] );
            textbox.Text = path;
        }

        /**************************************************************************
        btnOk_Click()
        OKボタンクリック時処理

        入力
            sender  送信元オブジェクト
            e       イベントデータ

        出力
            なし
        **************************************************************************/
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The index must advance once per descriptor, in the same order as in
            // VampEditorForm_Load, so each name matches the control built for that parameter.
            int index = 0;  // GUIコンポーネント参照用名前インデックス
            List<PlugInParameterAttribute> param = Program.PlugInManager.GetDescriptors( m_plugIn.PlugIn );

            foreach( PlugInParameterAttribute attr in param )
            {
                // 事実上の型のチェックができる
                if( attr is PlugInNumberParameter )
                {
                    PlugInNumberParameter numAttr = attr as PlugInNumberParameter;

                    //  整数か実数か
                    if( numAttr.m_bInteger )
                    {
                        // Integer parameters receive the NumericUpDown's decimal value converted
                        // to int; real parameters below receive it as float.
                        Program.PlugInManager.SetParameter( m_plugIn.PlugIn, ( ushort )index, ( int )((NumericUpDown)this.Controls["controlParam" + index.ToString()]).Value );
                    }
                    else
                    {
                        Program.PlugInManager.SetParameter( m_plugIn.PlugIn, ( ushort )index, ( float )((NumericUpDown)this.Controls["controlParam" + index.ToString()]).Value );
                    }
                }
                else if( attr is PlugInEnumParameter )
                {
                    // The selected position in the list is written as the enum parameter's value.
                    Program.PlugInManager.SetParameter( m_plugIn.PlugIn, ( ushort )index, ((ComboBox)this.Controls["controlParam" + index.ToString()]).SelectedIndex );
                }
                else if( attr is PlugInStringParameter )
                {
                    Program.PlugInManager.SetParameter( m_plugIn.PlugIn, ( ushort )index, ((TextBox)this.Controls["controlParam" + index.ToString()]).Text );
                }

                // 次の項目
                index++;
            }

            // Every value has already been written to the plug-in by this point; closing adds
            // nothing further.
            Close();
        }

        /**************************************************************************
        btnCancel_Click()
        Cancelボタンクリック時処理

        入力
            sender  送信元オブジェクト
            e       イベントデータ

        出力
            なし
        **************************************************************************/
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written during editing, so closing here leaves every parameter as it was.
            Close();
        }
    }
}
