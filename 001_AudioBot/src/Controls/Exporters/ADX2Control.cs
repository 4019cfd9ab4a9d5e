/*
 * Edits the ADX2 export options held in Program.Project.Output.ADX2 through a Windows Forms panel.
 * OnLoad fills the version list, hooks the path and work-unit TextChanged handlers, then calls
 * SetSettings. Filling the controls therefore fires those handlers: a valid project path fills the
 * work-unit list from the project, and each work-unit text change refills the cue-sheet list.
 * OnLeave calls GetSettings to write the control values back into the same options object. Cue
 * type, organization and voice behaviour map to their option enums by combo index, so each combo's
 * item order must match its enum.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cylerel.Controls;
using cylerelAudioExporter;

#endregion

namespace AudioBot.Controls.Exporters
{
  public class ADX2Control : UserControl
  {
    //--------------------------------------------------------------------

    #region Designer Fields

    private IContainer components;
    private cylerelButton m_btnExportPathBrowse;
    private Label label1;
    private TextBox m_txtExportPath;
    private SaveFileDialog m_saveFileDialog;
    private cylerelGroupbox cylerelGroupbox2;
    private cylerelGroupbox cylerelGroupbox3;
    private NumericUpDown m_numCuePitchRnd;
    private NumericUpDown m_numCueVolumeRnd;
    private NumericUpDown m_numCuePitch;
    private NumericUpDown m_numCueVolume;
    private Label label10;
    private Label label11;
    private Label label12;
    private Label label13;
    private cylerelCheckbox m_chkRunAtomCraft;
    /// <summary>
    /// Its index is cast to ADX2Options.CueOrganization, and index 0 (Materials Only) switches the
    /// cue settings off in UpdateControls.
    /// </summary>
    private ComboBox m_cbObjectsCreated;
    private Label label8;
    private ComboBox m_cbVoiceBehaviour;
    private Label label6;
    private Label label24;
    private ComboBox m_cbCueType;
    private Label label9;
    private Label label15;
    private Label label14;
    private Label label50;
    private ComboBox m_cbVersion;
    private ComboBox m_cmbWorkUnit;
    private Label m_lblWorkUnit;
    private ComboBox m_cmbCueSheetName;

    #endregion

    //--------------------------------------------------------------------

    public ADX2Control()
    {
      InitializeComponent();

    }

    //--------------------------------------------------------------------
    
    #region Private Methods

    private void UpdateControls()
    {
      // A SelectedIndex of -1, meaning nothing is chosen, also counts as enabled, because only
      // index 0 turns the cue controls off.
      bool entersEnabled = m_cbObjectsCreated.SelectedIndex != 0;
      
      m_cbCueType.Enabled         = entersEnabled;
      m_cbVoiceBehaviour.Enabled  = entersEnabled;
      m_cmbCueSheetName.Enabled   = entersEnabled;
      m_numCueVolume.Enabled      = entersEnabled;
      m_numCueVolumeRnd.Enabled   = entersEnabled;
      m_numCuePitch.Enabled       = entersEnabled;
      m_numCuePitchRnd.Enabled    = entersEnabled;
    }

    //--------------------------------------------------------------------

    private void UpdateCueSheetNameComboBoxItems()
    {
      // The list is cleared first, so a missing project file or an unknown work unit leaves it
      // empty rather than holding names from the previous project.
      m_cmbCueSheetName.Items.Clear();


      if( !File.Exists( m_txtExportPath.Text ) )
        return;

       // A scratch options object built from the current control values lets the lookup use the
       // path and work unit being typed without writing them into the project's stored options.
       ADX2Options options      = new ADX2Options();
       options.TypeOfCue        = (ADX2Options.CueType)m_cbCueType.SelectedIndex;
       options.Organization     = (ADX2Options.CueOrganization)m_cbObjectsCreated.SelectedIndex;
       options.CueVoiceBehaviour = (ADX2Options.VoiceBehaviour)m_cbVoiceBehaviour.SelectedIndex;
       options.ExportPath        = m_txtExportPath.Text;
       options.WorkUnitName      = m_cmbWorkUnit.Text;
       options.CueSheetName      = m_cmbCueSheetName.Text;
       options.RunEditorAfterExport = m_chkRunAtomCraft.Checked;
       options.CueVolume            = (float)m_numCueVolume.Value;
       options.CueVolumeRandomRange = (float)m_numCueVolumeRnd.Value;
       options.CuePitch             = (short)m_numCuePitch.Value;
       options.CuePitchRandomRange  = (short)m_numCuePitchRnd.Value;

       if( !File.Exists( options.ExportPath ) && options.Mode == ADX2Options.ProjectMode.ReplaceWorkUnit )
         options.Mode = ADX2Options.ProjectMode.CreateExportFolder;


      // Cue sheets are listed only when the work-unit text exactly matches a project work unit.
      // While "SE_Main" is being typed, the partial "SE" lists nothing.
      if( options.ExportPath != string.Empty && options.GetWorkUnitNames().ToList().Contains( options.WorkUnitName ) )
      {
        List<string> cueSheetsNames = options.GetCueSheetNames( options.WorkUnitName, string.Empty );

        foreach( string cueSheets in cueSheetsNames )
          m_cmbCueSheetName.Items.Add( cueSheets );

        // Re-selects the entry equal to the text already in the box, so the choice survives the
        // refill.
        if( m_cmbCueSheetName.Items.Contains( m_cmbCueSheetName.Text ) )
          m_cmbCueSheetName.SelectedIndex = m_cmbCueSheetName.Items.IndexOf( m_cmbCueSheetName.Text );
      }
    }

    #endregion

    //--------------------------------------------------------------------

    protected override void OnLoad(EventArgs e)
    {
      foreach( string version in ADX2Options.SupportedVersions )
        m_cbVersion.Items.Add( version );

      // SetSettings never touches this combo, so it opens on the first supported version.
      m_cbVersion.SelectedIndex = 0;

      // These handlers are hooked before SetSettings so that restoring the stored options runs the
      // lookups. Hooking them later would leave the work-unit and cue-sheet lists empty until the
      // user edits a field.
      m_txtExportPath.TextChanged += m_txtExportPath_TextChanged;
      m_cmbWorkUnit.TextChanged += m_cmbWorkUnit_TextChanged;

      SetSettings();
      // Runs after SetSettings so the enabled state follows the restored organization.
      UpdateControls();
     
      base.OnLoad(e);
    }

    //--------------------------------------------------------------------

    protected override void OnLeave(EventArgs e)
    {
      // Edits reach Program.Project only when focus moves out of this control.
      GetSettings();

      base.OnLeave(e);
    }

    //--------------------------------------------------------------------

    public void SetSettings()
    {
      ADX2Options options = Program.Project.Output.ADX2;

      // The work unit is set before the path, so the path handler can re-select this stored name
      // once it fills the work-unit list.
      m_cmbWorkUnit.Text        = options.WorkUnitName;
      m_cbCueType.SelectedIndex = (int)options.TypeOfCue;
      m_cbObjectsCreated.SelectedIndex = (int)options.Organization;
      m_cbVoiceBehaviour.SelectedIndex = (int)options.CueVoiceBehaviour;

      string exportPath = options.ExportPath;

      // A path ending in .atmcproj is rewritten to .atmcproject, the only extension the browse
      // dialog offers. For example, C:\Audio\Game.atmcproj becomes C:\Audio\Game.atmcproject.
      if( Path.GetExtension( exportPath ) == ".atmcproj" )
        exportPath = exportPath.Replace( ".atmcproj", ".atmcproject" );
 
      // Setting the text fires m_txtExportPath_TextChanged, which stores the path in the options
      // and fills the work-unit list.
      m_txtExportPath.Text           = exportPath;
      m_cmbCueSheetName.Text         = options.CueSheetName;
      m_chkRunAtomCraft.Checked      = options.RunEditorAfterExport;
      // NumericUpDown throws ArgumentOutOfRangeException for values outside its range. Volume and
      // volume range must lie between 0 and 1, pitch between -1200 and 1200 cents, and the pitch
      // random range between 0 and 1200.
      m_numCueVolume.Value           = (decimal)options.CueVolume;
      m_numCueVolumeRnd.Value        = (decimal)options.CueVolumeRandomRange;
      m_numCuePitch.Value            = options.CuePitch;
      m_numCuePitchRnd.Value         = options.CuePitchRandomRange;
    }

    //--------------------------------------------------------------------

    public void GetSettings()
    {
      // The version combo is not read here.
      ADX2Options options          = Program.Project.Output.ADX2;
      options.TypeOfCue            = (ADX2Options.CueType)m_cbCueType.SelectedIndex;
      options.Organization         = (ADX2Options.CueOrganization)m_cbObjectsCreated.SelectedIndex;
      options.CueVoiceBehaviour    = (ADX2Options.VoiceBehaviour)m_cbVoiceBehaviour.SelectedIndex;
      options.ExportPath           = m_txtExportPath.Text;
      options.WorkUnitName         = m_cmbWorkUnit.Text;
      options.CueSheetName         = m_cmbCueSheetName.Text;
      options.RunEditorAfterExport = m_chkRunAtomCraft.Checked;
      options.CueVolume            = (float)m_numCueVolume.Value;
      options.CueVolumeRandomRange = (float)m_numCueVolumeRnd.Value;
      // The cast from decimal to short truncates, so a value such as 150.7 would be stored as 150.
      options.CuePitch             = (short)m_numCuePitch.Value;
      options.CuePitchRandomRange  = (short)m_numCuePitchRnd.Value;

      // With no project file on disk there is no work unit to replace, so a ReplaceWorkUnit mode
      // falls back to CreateExportFolder.
      if( !File.Exists( options.ExportPath ) && options.Mode == ADX2Options.ProjectMode.ReplaceWorkUnit )
        options.Mode = ADX2Options.ProjectMode.CreateExportFolder;
    }

    //--------------------------------------------------------------------

    #region Events

    //--------------------------------------------------------------------

    private void m_btnExportPathBrowse_Click(object sender, EventArgs e)
    {
      using( var dlg = new OpenFileDialog() )
      {
        dlg.Title       = "Select your ADX2 project";
        dlg.Multiselect = false;
        dlg.Filter      = "ADX2 project file(*.atmcproject)|*.atmcproject";
        dlg.FilterIndex = 1;
        dlg.InitialDirectory  = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        // The dialog opens in the folder of the current path, or in the user's Personal folder
        // when the path is empty.
        if( m_txtExportPath.Text != String.Empty )
          dlg.InitialDirectory = Path.GetDirectoryName( m_txtExportPath.Text );

        // Setting the text fires m_txtExportPath_TextChanged, so choosing a file reloads the work
        // units at once.
        if( dlg.ShowDialog(this) == DialogResult.OK )
          m_txtExportPath.Text = dlg.FileName;
      }
    }

    //--------------------------------------------------------------------

    private void m_cbObjectsCreated_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateControls();
    }

    //--------------------------------------------------------------------

    void m_cmbWorkUnit_TextChanged(object sender, EventArgs e)
    {
      // Each change to the work-unit text, including each keystroke, reloads the cue-sheet list
      // from the project file.
      UpdateCueSheetNameComboBoxItems();
    }

    //--------------------------------------------------------------------

    void m_txtExportPath_TextChanged(object sender, EventArgs e)
    {
      // The list is cleared before validation, so an invalid path leaves no stale work units.
      m_cmbWorkUnit.Items.Clear();

      if( ! Program.Project.Output.ADX2.IsValidProject( m_txtExportPath.Text ) )
        return;

      // GetWorkUnitNames reads the project's stored options, so the new path must be saved into
      // them before the call. Only the path is saved: during SetSettings the other controls are
      // not filled yet.
      Program.Project.Output.ADX2.ExportPath = m_txtExportPath.Text;


      IEnumerable<string> workUnitNames = Program.Project.Output.ADX2.GetWorkUnitNames();

      foreach( string workUnit in workUnitNames )
        m_cmbWorkUnit.Items.Add( workUnit );

      // Keeps the typed or restored work unit selected if the project still contains it.
      if( m_cmbWorkUnit.Items.Contains( m_cmbWorkUnit.Text ) )
        m_cmbWorkUnit.SelectedIndex = m_cmbWorkUnit.Items.IndexOf( m_cmbWorkUnit.Text );
    }

    //--------------------------------------------------------------------

    #endregion

    //--------------------------------------------------------------------

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // base.Dispose also disposes the child controls added to Controls in InitializeComponent.
      base.Dispose(disposing);
    }

    //--------------------------------------------------------------------

    #region Designer

    private void InitializeComponent()
    {
      Font calibri      = new Font( "Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, 0 );
      Color panelColor  = Color.FromArgb( 82, 82, 82 );

      this.label1                 = new Label();
      this.m_txtExportPath        = new TextBox();
      this.m_saveFileDialog       = new SaveFileDialog();
      this.m_btnExportPathBrowse  = new cylerelButton();
      this.cylerelGroupbox2         = new cylerelGroupbox();
      this.m_cmbWorkUnit          = new ComboBox();
      this.m_lblWorkUnit          = new Label();
      this.m_cbObjectsCreated     = new ComboBox();
      this.label8                 = new Label();
      this.m_cbCueType            = new ComboBox();
      this.label24                = new Label();
      this.label9                 = new Label();
      this.cylerelGroupbox3         = new cylerelGroupbox();
      this.label15                = new Label();
      this.label14                = new Label();
      this.m_cbVoiceBehaviour     = new ComboBox();
      this.m_numCuePitchRnd       = new NumericUpDown();
      this.label6                 = new Label();
      this.m_numCueVolumeRnd      = new NumericUpDown();
      this.m_numCuePitch          = new NumericUpDown();
      this.m_numCueVolume         = new NumericUpDown();
      this.label10                = new Label();
      this.label11                = new Label();
      this.label12                = new Label();
      this.label13                = new Label();
      this.m_chkRunAtomCraft      = new cylerelCheckbox();
      this.label50                = new Label();
      this.m_cbVersion            = new ComboBox();
      this.m_cmbCueSheetName      = new ComboBox();
      this.cylerelGroupbox2.SuspendLayout();
      this.cylerelGroupbox3.SuspendLayout();
      ((ISupportInitialize)this.m_numCuePitchRnd).BeginInit();
      ((ISupportInitialize)this.m_numCueVolumeRnd).BeginInit();
      ((ISupportInitialize)this.m_numCuePitch).BeginInit();
      ((ISupportInitialize)this.m_numCueVolume).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Font      = calibri;
      this.label1.ForeColor = Color.Silver;
      this.label1.ImeMode   = ImeMode.NoControl;
      this.label1.Location  = new Point( 3, 3 );
      this.label1.Margin    = new Padding( 3 );
      this.label1.Name      = "label1";
      this.label1.Size      = new Size( 31, 23 );
      this.label1.TabIndex  = 0;
      this.label1.Text      = "Path";
      this.label1.TextAlign = ContentAlignment.MiddleRight;
      // 
      // m_txtExportPath
      // 
      this.m_txtExportPath.Font      = calibri;
      this.m_txtExportPath.ForeColor = Color.Black;
      this.m_txtExportPath.Location  = new Point( 40, 3 );
      this.m_txtExportPath.Name      = "m_txtExportPath";
      this.m_txtExportPath.Size      = new Size( 272, 22 );
      this.m_txtExportPath.TabIndex  = 1;
      // 
      // m_btnExportPathBrowse
      // 
      this.m_btnExportPathBrowse.BackColor       = Color.Transparent;
      this.m_btnExportPathBrowse.BaseColor       = Color.FromArgb( 50, 50, 50 );
      this.m_btnExportPathBrowse.ButtonColor     = Color.FromArgb( 50, 50, 50 );
      this.m_btnExportPathBrowse.ButtonText      = "...";
      this.m_btnExportPathBrowse.CornerRadius    = 4;
      this.m_btnExportPathBrowse.Font            = calibri;
      this.m_btnExportPathBrowse.ForeColor       = Color.Silver;
      this.m_btnExportPathBrowse.HighlightColor1 = Color.FromArgb( 127, 127, 127 );
      this.m_btnExportPathBrowse.HighlightColor2 = Color.FromArgb( 69, 69, 69 );
      this.m_btnExportPathBrowse.Location        = new Point( 318, 3 );
      this.m_btnExportPathBrowse.Name            = "m_btnExportPathBrowse";
      this.m_btnExportPathBrowse.Pressed         = false;
      this.m_btnExportPathBrowse.Size            = new Size( 27, 23 );
      this.m_btnExportPathBrowse.TabIndex        = 2;
      this.m_btnExportPathBrowse.Toggle          = false;
      this.m_btnExportPathBrowse.Click          += new EventHandler( this.m_btnExportPathBrowse_Click );
      // 
      // cylerelGroupbox2
      // 
      this.cylerelGroupbox2.BackColor    = panelColor;
      this.cylerelGroupbox2.ColorBorder  = Color.Silver;
      this.cylerelGroupbox2.ColorSection = panelColor;
      this.cylerelGroupbox2.ColorText    = Color.Orange;
      this.cylerelGroupbox2.Controls.Add( this.m_cmbCueSheetName );
      this.cylerelGroupbox2.Controls.Add( this.m_cmbWorkUnit );
      this.cylerelGroupbox2.Controls.Add( this.m_lblWorkUnit );
      this.cylerelGroupbox2.Controls.Add( this.m_cbObjectsCreated );
      this.cylerelGroupbox2.Controls.Add( this.label8 );
      this.cylerelGroupbox2.Controls.Add( this.m_cbCueType );
      this.cylerelGroupbox2.Controls.Add( this.label24 );
      this.cylerelGroupbox2.Controls.Add( this.label9 );
      this.cylerelGroupbox2.Location = new Point( 6, 53 );
      this.cylerelGroupbox2.Name     = "cylerelGroupbox2";
      this.cylerelGroupbox2.Padding  = new Padding( 3, 26, 3, 3 );
      this.cylerelGroupbox2.Size     = new Size( 461, 177 );
      this.cylerelGroupbox2.TabIndex = 5;
      this.cylerelGroupbox2.TabStop  = false;
      this.cylerelGroupbox2.Text     = "Assets Organization";
      // 
      // m_cmbWorkUnit
      // 
      this.m_cmbWorkUnit.Font              = calibri;
      this.m_cmbWorkUnit.FormattingEnabled = true;
      this.m_cmbWorkUnit.Location          = new Point( 120, 41 );
      this.m_cmbWorkUnit.Margin            = new Padding( 3, 3, 3, 12 );
      this.m_cmbWorkUnit.Name              = "m_cmbWorkUnit";
      this.m_cmbWorkUnit.Size              = new Size( 158, 22 );
      this.m_cmbWorkUnit.TabIndex          = 1;
      // 
      // m_lblWorkUnit
      // 
      this.m_lblWorkUnit.BackColor = panelColor;
      this.m_lblWorkUnit.Font      = calibri;
      this.m_lblWorkUnit.ForeColor = Color.Silver;
      this.m_lblWorkUnit.ImeMode   = ImeMode.NoControl;
      this.m_lblWorkUnit.Location  = new Point( 18, 41 );
      this.m_lblWorkUnit.Margin    = new Padding( 3, 3, 3, 12 );
      this.m_lblWorkUnit.Name      = "m_lblWorkUnit";
      this.m_lblWorkUnit.Size      = new Size( 96, 22 );
      this.m_lblWorkUnit.TabIndex  = 0;
      this.m_lblWorkUnit.Text      = "Work Unit";
      this.m_lblWorkUnit.TextAlign = ContentAlignment.MiddleRight;
      // 
      // m_cbObjectsCreated
      // 
      this.m_cbObjectsCreated.DropDownStyle     = ComboBoxStyle.DropDownList;
      this.m_cbObjectsCreated.Font              = calibri;
      this.m_cbObjectsCreated.FormattingEnabled = true;
      this.m_cbObjectsCreated.Items.AddRange( new object[] {
            "Materials Only",
            "One Cue Per Sound",
            "One Cue For All Sounds"} );
      this.m_cbObjectsCreated.Location  = new Point( 120, 78 );
      this.m_cbObjectsCreated.Margin    = new Padding( 3, 3, 3, 12 );
      this.m_cbObjectsCreated.Name      = "m_cbObjectsCreated";
      this.m_cbObjectsCreated.Size      = new Size( 158, 22 );
      this.m_cbObjectsCreated.TabIndex  = 3;
      this.m_cbObjectsCreated.SelectedIndexChanged += new EventHandler( this.m_cbObjectsCreated_SelectedIndexChanged );
      // 
      // label8
      // 
      this.label8.BackColor = panelColor;
      this.label8.Font      = calibri;
      this.label8.ForeColor = Color.Silver;
      this.label8.ImeMode   = ImeMode.NoControl;
      this.label8.Location  = new Point( 18, 78 );
      this.label8.Margin    = new Padding( 3, 3, 3, 12 );
      this.label8.Name      = "label8";
      this.label8.Size      = new Size( 96, 22 );
      this.label8.TabIndex  = 2;
      this.label8.Text      = "Objects Created";
      this.label8.TextAlign = ContentAlignment.MiddleRight;
      // 
      // m_cbCueType
      // 
      this.m_cbCueType.DropDownStyle     = ComboBoxStyle.DropDownList;
      this.m_cbCueType.Font              = calibri;
      this.m_cbCueType.FormattingEnabled = true;
      this.m_cbCueType.Items.AddRange( new object[] {
            "Polyphonic",
            "Sequential",
            "Shuffle",
            "Random",
            "RandomNoRepeat",
            "Switch",
            "ComboSequential"} );
      this.m_cbCueType.Location = new Point( 120, 143 );
      this.m_cbCueType.Name     = "m_cbCueType";
      this.m_cbCueType.Size     = new Size( 121, 22 );
      this.m_cbCueType.TabIndex = 7;
      // 
      // label24
      // 
      this.label24.BackColor = panelColor;
      this.label24.Font      = calibri;
      this.label24.ForeColor = Color.Silver;
      this.label24.ImeMode   = ImeMode.NoControl;
      this.label24.Location  = new Point( 18, 115 );
      this.label24.Margin    = new Padding( 3 );
      this.label24.Name      = "label24";
      this.label24.Size      = new Size( 96, 22 );
      this.label24.TabIndex  = 4;
      this.label24.Text      = "Cue Sheet Name";
      this.label24.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label9
      // 
      this.label9.BackColor = panelColor;
      this.label9.Font      = calibri;
      this.label9.ForeColor = Color.Silver;
      this.label9.ImeMode   = ImeMode.NoControl;
      this.label9.Location  = new Point( 18, 143 );
      this.label9.Margin    = new Padding( 3 );
      this.label9.Name      = "label9";
      this.label9.Size      = new Size( 96, 22 );
      this.label9.TabIndex  = 6;
      this.label9.Text      = "Cue type";
      this.label9.TextAlign = ContentAlignment.MiddleRight;
      // 
      // cylerelGroupbox3
      // 
      this.cylerelGroupbox3.BackColor    = panelColor;
      this.cylerelGroupbox3.ColorBorder  = Color.Silver;
      this.cylerelGroupbox3.ColorSection = panelColor;
      this.cylerelGroupbox3.ColorText    = Color.Orange;
      this.cylerelGroupbox3.Controls.Add( this.label15 );
      this.cylerelGroupbox3.Controls.Add( this.label14 );
      this.cylerelGroupbox3.Controls.Add( this.m_cbVoiceBehaviour );
      this.cylerelGroupbox3.Controls.Add( this.m_numCuePitchRnd );
      this.cylerelGroupbox3.Controls.Add( this.label6 );
      this.cylerelGroupbox3.Controls.Add( this.m_numCueVolumeRnd );
      this.cylerelGroupbox3.Controls.Add( this.m_numCuePitch );
      this.cylerelGroupbox3.Controls.Add( this.m_numCueVolume );
      this.cylerelGroupbox3.Controls.Add( this.label10 );
      this.cylerelGroupbox3.Controls.Add( this.label11 );
      this.cylerelGroupbox3.Controls.Add( this.label12 );
      this.cylerelGroupbox3.Controls.Add( this.label13 );
      this.cylerelGroupbox3.Location = new Point( 6, 236 );
      this.cylerelGroupbox3.Name     = "cylerelGroupbox3";
      this.cylerelGroupbox3.Padding  = new Padding( 3, 26, 3, 3 );
      this.cylerelGroupbox3.Size     = new Size( 461, 134 );
      this.cylerelGroupbox3.TabIndex = 6;
      this.cylerelGroupbox3.TabStop  = false;
      this.cylerelGroupbox3.Text     = "Cues Properties";
      // 
      // label15
      // 
      this.label15.BackColor = panelColor;
      this.label15.Font      = calibri;
      this.label15.ForeColor = Color.Silver;
      this.label15.ImeMode   = ImeMode.NoControl;
      this.label15.Location  = new Point( 406, 103 );
      this.label15.Name      = "label15";
      this.label15.Size      = new Size( 36, 19 );
      this.label15.TabIndex  = 11;
      this.label15.Text      = "cents";
      this.label15.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // label14
      // 
      this.label14.BackColor = panelColor;
      this.label14.Font      = calibri;
      this.label14.ForeColor = Color.Silver;
      this.label14.ImeMode   = ImeMode.NoControl;
      this.label14.Location  = new Point( 406, 78 );
      this.label14.Name      = "label14";
      this.label14.Size      = new Size( 36, 19 );
      this.label14.TabIndex  = 8;
      this.label14.Text      = "cents";
      this.label14.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // m_cbVoiceBehaviour
      // 
      this.m_cbVoiceBehaviour.DropDownStyle     = ComboBoxStyle.DropDownList;
      this.m_cbVoiceBehaviour.Font              = calibri;
      this.m_cbVoiceBehaviour.FormattingEnabled = true;
      this.m_cbVoiceBehaviour.Items.AddRange( new object[] {
            "Normal",
            "VoiceStop",
            "VoiceVirtual",
            "VoiceVirtualRetrigger"} );
      this.m_cbVoiceBehaviour.Location = new Point( 157, 41 );
      this.m_cbVoiceBehaviour.Margin   = new Padding( 3, 3, 3, 12 );
      this.m_cbVoiceBehaviour.Name     = "m_cbVoiceBehaviour";
      this.m_cbVoiceBehaviour.Size     = new Size( 155, 22 );
      this.m_cbVoiceBehaviour.TabIndex = 1;
      // 
      // m_numCuePitchRnd
      // 
      this.m_numCuePitchRnd.Increment = new decimal( new int[] { 100, 0, 0, 0 } );
      this.m_numCuePitchRnd.Location  = new Point( 344, 103 );
      this.m_numCuePitchRnd.Maximum   = new decimal( new int[] { 1200, 0, 0, 0 } );
      this.m_numCuePitchRnd.Name      = "m_numCuePitchRnd";
      this.m_numCuePitchRnd.Size      = new Size( 57, 19 );
      this.m_numCuePitchRnd.TabIndex  = 10;
      // 
      // label6
      // 
      this.label6.BackColor = panelColor;
      this.label6.Font      = calibri;
      this.label6.ForeColor = Color.Silver;
      this.label6.ImeMode   = ImeMode.NoControl;
      this.label6.Location  = new Point( 18, 41 );
      this.label6.Margin    = new Padding( 3, 3, 3, 12 );
      this.label6.Name      = "label6";
      this.label6.Size      = new Size( 133, 22 );
      this.label6.TabIndex  = 0;
      this.label6.Text      = "Voice Behaviour";
      this.label6.TextAlign = ContentAlignment.MiddleRight;
      // 
      // m_numCueVolumeRnd
      // 
      this.m_numCueVolumeRnd.DecimalPlaces = 2;
      this.m_numCueVolumeRnd.Increment     = new decimal( new int[] { 1, 0, 0, 65536 } );
      this.m_numCueVolumeRnd.Location      = new Point( 157, 103 );
      this.m_numCueVolumeRnd.Maximum       = new decimal( new int[] { 1, 0, 0, 0 } );
      this.m_numCueVolumeRnd.Name          = "m_numCueVolumeRnd";
      this.m_numCueVolumeRnd.Size          = new Size( 57, 19 );
      this.m_numCueVolumeRnd.TabIndex      = 5;
      // 
      // m_numCuePitch
      // 
      this.m_numCuePitch.Increment = new decimal( new int[] { 100, 0, 0, 0 } );
      this.m_numCuePitch.Location  = new Point( 344, 78 );
      this.m_numCuePitch.Maximum   = new decimal( new int[] { 1200, 0, 0, 0 } );
      this.m_numCuePitch.Minimum   = new decimal( new int[] { 1200, 0, 0, int.MinValue } );
      this.m_numCuePitch.Name      = "m_numCuePitch";
      this.m_numCuePitch.Size      = new Size( 57, 19 );
      this.m_numCuePitch.TabIndex  = 7;
      // 
      // m_numCueVolume
      // 
      this.m_numCueVolume.DecimalPlaces = 2;
      this.m_numCueVolume.Increment     = new decimal( new int[] { 1, 0, 0, 65536 } );
      this.m_numCueVolume.Location      = new Point( 157, 78 );
      this.m_numCueVolume.Maximum       = new decimal( new int[] { 1, 0, 0, 0 } );
      this.m_numCueVolume.Name          = "m_numCueVolume";
      this.m_numCueVolume.Size          = new Size( 57, 19 );
      this.m_numCueVolume.TabIndex      = 3;
      // 
      // label10
      // 
      this.label10.BackColor = panelColor;
      this.label10.Font      = calibri;
      this.label10.ForeColor = Color.Silver;
      this.label10.ImeMode   = ImeMode.NoControl;
      this.label10.Location  = new Point( 220, 103 );
      this.label10.Margin    = new Padding( 3 );
      this.label10.Name      = "label10";
      this.label10.Size      = new Size( 118, 19 );
      this.label10.TabIndex  = 9;
      this.label10.Text      = "Pitch Random Range";
      this.label10.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label11
      // 
      this.label11.BackColor = panelColor;
      this.label11.Font      = calibri;
      this.label11.ForeColor = Color.Silver;
      this.label11.ImeMode   = ImeMode.NoControl;
      this.label11.Location  = new Point( 220, 78 );
      this.label11.Margin    = new Padding( 3 );
      this.label11.Name      = "label11";
      this.label11.Size      = new Size( 118, 19 );
      this.label11.TabIndex  = 6;
      this.label11.Text      = "Default Pitch";
      this.label11.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label12
      // 
      this.label12.BackColor = panelColor;
      this.label12.Font      = calibri;
      this.label12.ForeColor = Color.Silver;
      this.label12.ImeMode   = ImeMode.NoControl;
      this.label12.Location  = new Point( 18, 103 );
      this.label12.Margin    = new Padding( 3 );
      this.label12.Name      = "label12";
      this.label12.Size      = new Size( 133, 19 );
      this.label12.TabIndex  = 4;
      this.label12.Text      = "Volume Random Range";
      this.label12.TextAlign = ContentAlignment.MiddleRight;
      // 
      // label13
      // 
      this.label13.BackColor = panelColor;
      this.label13.Font      = calibri;
      this.label13.ForeColor = Color.Silver;
      this.label13.ImeMode   = ImeMode.NoControl;
      this.label13.Location  = new Point( 18, 78 );
      this.label13.Margin    = new Padding( 3 );
      this.label13.Name      = "label13";
      this.label13.Size      = new Size( 133, 19 );
      this.label13.TabIndex  = 2;
      this.label13.Text      = "Default Volume";
      this.label13.TextAlign = ContentAlignment.MiddleRight;
      // 
      // m_chkRunAtomCraft
      // 
      this.m_chkRunAtomCraft.AutoSize     = true;
      this.m_chkRunAtomCraft.Checked      = false;
      this.m_chkRunAtomCraft.CheckEnabled = true;
      this.m_chkRunAtomCraft.Font         = calibri;
      this.m_chkRunAtomCraft.ForeColor    = Color.Silver;
      this.m_chkRunAtomCraft.ImeMode      = ImeMode.NoControl;
      this.m_chkRunAtomCraft.Location     = new Point( 6, 379 );
      this.m_chkRunAtomCraft.Margin       = new Padding( 3, 6, 3, 3 );
      this.m_chkRunAtomCraft.Name         = "m_chkRunAtomCraft";
      this.m_chkRunAtomCraft.Size         = new Size( 231, 18 );
      this.m_chkRunAtomCraft.TabIndex     = 7;
      this.m_chkRunAtomCraft.Text         = "Run AtomCraft tool once exported";
      // 
      // label50
      // 
      this.label50.AutoSize  = true;
      this.label50.Font      = calibri;
      this.label50.ForeColor = Color.Silver;
      this.label50.ImeMode   = ImeMode.NoControl;
      this.label50.Location  = new Point( 356, 7 );
      this.label50.Name      = "label50";
      this.label50.Size      = new Size( 48, 14 );
      this.label50.TabIndex  = 3;
      this.label50.Text      = "Version";
      // 
      // m_cbVersion
      // 
      this.m_cbVersion.DropDownStyle     = ComboBoxStyle.DropDownList;
      this.m_cbVersion.Font              = calibri;
      this.m_cbVersion.ForeColor         = Color.Black;
      this.m_cbVersion.FormattingEnabled = true;
      this.m_cbVersion.Location          = new Point( 407, 3 );
      this.m_cbVersion.Name              = "m_cbVersion";
      this.m_cbVersion.Size              = new Size( 67, 22 );
      this.m_cbVersion.TabIndex          = 4;
      // 
      // m_cmbCueSheetName
      // 
      this.m_cmbCueSheetName.Font              = calibri;
      this.m_cmbCueSheetName.FormattingEnabled = true;
      this.m_cmbCueSheetName.Location          = new Point( 120, 115 );
      this.m_cmbCueSheetName.Name              = "m_cmbCueSheetName";
      this.m_cmbCueSheetName.Size              = new Size( 121, 22 );
      this.m_cmbCueSheetName.TabIndex          = 5;
      // 
      // ADX2Control
      // 
      this.AutoScaleDimensions = new SizeF( 96F, 96F );
      this.AutoScaleMode       = AutoScaleMode.Dpi;
      this.BackColor           = Color.FromArgb( 62, 62, 62 );
      this.Controls.Add( this.label50 );
      this.Controls.Add( this.m_cbVersion );
      this.Controls.Add( this.m_chkRunAtomCraft );
      this.Controls.Add( this.cylerelGroupbox3 );
      this.Controls.Add( this.cylerelGroupbox2 );
      this.Controls.Add( this.m_btnExportPathBrowse );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.m_txtExportPath );
      this.Name = "ADX2Control";
      this.Size = new Size( 474, 404 );
      this.cylerelGroupbox2.ResumeLayout( false );
      this.cylerelGroupbox3.ResumeLayout( false );
      ((ISupportInitialize)this.m_numCuePitchRnd).EndInit();
      ((ISupportInitialize)this.m_numCueVolumeRnd).EndInit();
      ((ISupportInitialize)this.m_numCuePitch).EndInit();
      ((ISupportInitialize)this.m_numCueVolume).EndInit();
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    #endregion
    
  }
}
