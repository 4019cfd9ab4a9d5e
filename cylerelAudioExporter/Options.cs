using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using cylerel.Controls;

namespace cylerelAudioExporter
{
    /// <summary>
    /// Settings of one export. Saved as an "Exporter" element whose Name attribute tells the
    /// exporter; Read ignores every other Exporter node, and elements missing from the node keep
    /// their current values.
    /// </summary>
    public abstract class Options
    {
        public string ExportPath { get; set; } = "";

        protected abstract string ExporterName { get; }

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("Exporter");
            writer.WriteAttributeString("Name", ExporterName);
            Put(writer, "ExportPath", ExportPath);
            WriteSettings(writer);
            writer.WriteEndElement();
        }

        public void Read(XmlNode exporterNode)
        {
            if (exporterNode?.Attributes?["Name"]?.Value != ExporterName)
                return;
            ExportPath = Get(exporterNode, "ExportPath", ExportPath);
            ReadSettings(exporterNode);
        }

        protected virtual void WriteSettings(XmlTextWriter writer) { }

        protected virtual void ReadSettings(XmlNode node) { }

        protected static void Put(XmlTextWriter writer, string name, object value)
        {
            writer.WriteElementString(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        protected static T Get<T>(XmlNode node, string name, T current)
        {
            XmlNode child = node.SelectSingleNode(name);
            if (child == null)
                return current;
            if (typeof(T).IsEnum)
                return (T)Enum.Parse(typeof(T), child.InnerText);
            return (T)Convert.ChangeType(child.InnerText, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A catalogue of the files in one XML document.</summary>
    public class XMLOptions : Options
    {
        public enum EncodingType { UTF8, UTF16, ASCII }

        public EncodingType Encoding { get; set; } = EncodingType.UTF8;
        public string Comment { get; set; } = "";
        public bool ExportAudioInfo { get; set; } = true;
        public bool ExportFileInfo { get; set; } = true;
        /// <summary>Spaces per level (0..20); 0 writes everything on one line.</summary>
        public int Indentation { get; set; } = 2;

        protected override string ExporterName { get { return "XML"; } }

        protected override void WriteSettings(XmlTextWriter writer)
        {
            Put(writer, "Encoding", Encoding);
            Put(writer, "Comment", Comment);
            Put(writer, "ExportAudioInfo", ExportAudioInfo);
            Put(writer, "ExportFileInfo", ExportFileInfo);
            Put(writer, "Indentation", Indentation);
        }

        protected override void ReadSettings(XmlNode node)
        {
            Encoding = Get(node, "Encoding", Encoding);
            Comment = Get(node, "Comment", Comment);
            ExportAudioInfo = Get(node, "ExportAudioInfo", ExportAudioInfo);
            ExportFileInfo = Get(node, "ExportFileInfo", ExportFileInfo);
            Indentation = Get(node, "Indentation", Indentation);
        }
    }

    /// <summary>A catalogue page; ExportPath is a folder (export.html is written into it) or an .html file.</summary>
    public class HTMLOptions : Options
    {
        protected override string ExporterName { get { return "HTML"; } }
    }

    /// <summary>A catalogue as an Excel 2003 XML spreadsheet.</summary>
    public class ExcelOptions : Options
    {
        protected override string ExporterName { get { return "Excel"; } }
    }

    /// <summary>
    /// A catalogue as a PDF: a title page, the listing of the files, and (WaveformOnly)
    /// SamplesPerPage waveforms per page or (Slices) one page per file with its waveform,
    /// spectrogram and spectral bands. Titles and footer must be ASCII.
    /// </summary>
    public class PDFOptions : Options
    {
        public enum DocumentType { TitlePage, WaveformOnly, Slices }

        public DocumentType Type { get; set; } = DocumentType.WaveformOnly;
        public bool RunEditorAfterExport { get; set; }
        public bool DisplayDate { get; set; } = true;
        public bool DisplayListing { get; set; } = true;
        public SignalDisplayParameters.Preset WaveColors { get; set; }
        public SpectralBandsDisplayParameters.Preset SpectralBandsColors { get; set; }
        public SpectrogramDisplayParameters.Preset SpectrogramColors { get; set; }
        public string Title { get; set; } = "AudioBot";
        public string SubTitle1 { get; set; } = "";
        public string SubTitle2 { get; set; } = "";
        public string Footer { get; set; } = "";
        /// <summary>Waveforms per page of a WaveformOnly document (1..9).</summary>
        public uint SamplesPerPage { get; set; } = 4;

        protected override string ExporterName { get { return "PDF"; } }

        protected override void WriteSettings(XmlTextWriter writer)
        {
            Put(writer, "Type", Type);
            Put(writer, "RunEditorAfterExport", RunEditorAfterExport);
            Put(writer, "DisplayDate", DisplayDate);
            Put(writer, "DisplayListing", DisplayListing);
            Put(writer, "WaveColors", WaveColors);
            Put(writer, "SpectralBandsColors", SpectralBandsColors);
            Put(writer, "SpectrogramColors", SpectrogramColors);
            Put(writer, "Title", Title);
            Put(writer, "SubTitle1", SubTitle1);
            Put(writer, "SubTitle2", SubTitle2);
            Put(writer, "Footer", Footer);
            Put(writer, "SamplesPerPage", SamplesPerPage);
        }

        protected override void ReadSettings(XmlNode node)
        {
            Type = Get(node, "Type", Type);
            RunEditorAfterExport = Get(node, "RunEditorAfterExport", RunEditorAfterExport);
            DisplayDate = Get(node, "DisplayDate", DisplayDate);
            DisplayListing = Get(node, "DisplayListing", DisplayListing);
            WaveColors = Get(node, "WaveColors", WaveColors);
            SpectralBandsColors = Get(node, "SpectralBandsColors", SpectralBandsColors);
            SpectrogramColors = Get(node, "SpectrogramColors", SpectrogramColors);
            Title = Get(node, "Title", Title);
            SubTitle1 = Get(node, "SubTitle1", SubTitle1);
            SubTitle2 = Get(node, "SubTitle2", SubTitle2);
            Footer = Get(node, "Footer", Footer);
            SamplesPerPage = Get(node, "SamplesPerPage", SamplesPerPage);
        }
    }

    /// <summary>Options of the exports that write an editing tool's project (the tool is not started).</summary>
    public abstract class EditorOptions : Options
    {
        public string EditorPath { get; set; } = "";

        protected override void WriteSettings(XmlTextWriter writer)
        {
            Put(writer, "EditorPath", EditorPath);
        }

        protected override void ReadSettings(XmlNode node)
        {
            EditorPath = Get(node, "EditorPath", EditorPath);
        }
    }

    /// <summary>A Wwise project (.wproj) whose default work unit holds one Sound per file.</summary>
    public class WWiseOptions : EditorOptions
    {
        protected override string ExporterName { get { return "Wwise"; } }
    }

    /// <summary>An FMOD Studio project (.fspro) with the files as its audio assets.</summary>
    public class FMODStudioOptions : EditorOptions
    {
        protected override string ExporterName { get { return "FMOD"; } }
    }

    /// <summary>
    /// An ADX2 (Atom Craft) project: a work unit holding the files as materials and, unless
    /// MaterialsOnly, a cue sheet with one cue per file or one cue for all of them.
    /// </summary>
    public class ADX2Options : EditorOptions
    {
        public enum CueType { Polyphonic, Sequential, Shuffle, Random, RandomNoRepeat, Switch, ComboSequential }
        public enum CueOrganization { MaterialsOnly, OneCuePerSound, OneCueForAllSounds }
        public enum VoiceBehaviour { Normal, VoiceStop, VoiceVirtual, VoiceVirtualRetrigger }
        /// <summary>ReplaceWorkUnit keeps the other work units of an existing project; CreateExportFolder writes a new project.</summary>
        public enum ProjectMode { ReplaceWorkUnit, CreateExportFolder }

        public CueType TypeOfCue { get; set; } = CueType.Polyphonic;
        public CueOrganization Organization { get; set; } = CueOrganization.OneCuePerSound;
        public VoiceBehaviour CueVoiceBehaviour { get; set; } = VoiceBehaviour.Normal;
        public string WorkUnitName { get; set; } = "WorkUnit_0";
        public string CueSheetName { get; set; } = "CueSheet_0";
        public bool RunEditorAfterExport { get; set; }
        public float CueVolume { get; set; } = 1.0f;
        public float CueVolumeRandomRange { get; set; }
        public short CuePitch { get; set; }
        public short CuePitchRandomRange { get; set; }
        public ProjectMode Mode { get; set; } = ProjectMode.ReplaceWorkUnit;

        public static IEnumerable<string> SupportedVersions { get { return new[] { "2" }; } }

        protected override string ExporterName { get { return "ADX2"; } }

        /// <summary>The work units of the project at ExportPath (none when it is missing or not a project).</summary>
        public IEnumerable<string> GetWorkUnitNames()
        {
            if (!IsValidProject(ExportPath))
                return new string[0];
            XmlDocument project = new XmlDocument();
            project.Load(ExportPath);
            return project.DocumentElement.SelectNodes("WorkUnit").Cast<XmlElement>().Select(e => e.GetAttribute("Name")).ToList();
        }

        /// <summary>The cue sheets of a work unit of the project at ExportPath whose names start with prefix ("" = all).</summary>
        public List<string> GetCueSheetNames(string workUnitName, string prefix)
        {
            List<string> names = new List<string>();
            string unitPath = ADX2Project.WorkUnitPath(ExportPath, workUnitName);
            if (!IsValidProject(ExportPath) || !File.Exists(unitPath))
                return names;
            XmlDocument unit = new XmlDocument();
            unit.Load(unitPath);
            foreach (XmlElement sheet in unit.DocumentElement.SelectNodes("CueSheet"))
                if (sheet.GetAttribute("Name").StartsWith(prefix ?? ""))
                    names.Add(sheet.GetAttribute("Name"));
            return names;
        }

        public bool IsValidProject(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return false;
            try
            {
                using (XmlReader reader = XmlReader.Create(path))
                    return reader.MoveToContent() == XmlNodeType.Element && reader.Name == ADX2Project.RootName;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        protected override void WriteSettings(XmlTextWriter writer)
        {
            base.WriteSettings(writer);
            Put(writer, "TypeOfCue", TypeOfCue);
            Put(writer, "Organization", Organization);
            Put(writer, "CueVoiceBehaviour", CueVoiceBehaviour);
            Put(writer, "WorkUnitName", WorkUnitName);
            Put(writer, "CueSheetName", CueSheetName);
            Put(writer, "RunEditorAfterExport", RunEditorAfterExport);
            Put(writer, "CueVolume", CueVolume);
            Put(writer, "CueVolumeRandomRange", CueVolumeRandomRange);
            Put(writer, "CuePitch", CuePitch);
            Put(writer, "CuePitchRandomRange", CuePitchRandomRange);
            Put(writer, "Mode", Mode);
        }

        protected override void ReadSettings(XmlNode node)
        {
            base.ReadSettings(node);
            TypeOfCue = Get(node, "TypeOfCue", TypeOfCue);
            Organization = Get(node, "Organization", Organization);
            CueVoiceBehaviour = Get(node, "CueVoiceBehaviour", CueVoiceBehaviour);
            WorkUnitName = Get(node, "WorkUnitName", WorkUnitName);
            CueSheetName = Get(node, "CueSheetName", CueSheetName);
            RunEditorAfterExport = Get(node, "RunEditorAfterExport", RunEditorAfterExport);
            CueVolume = Get(node, "CueVolume", CueVolume);
            CueVolumeRandomRange = Get(node, "CueVolumeRandomRange", CueVolumeRandomRange);
            CuePitch = Get(node, "CuePitch", CuePitch);
            CuePitchRandomRange = Get(node, "CuePitchRandomRange", CuePitchRandomRange);
            Mode = Get(node, "Mode", Mode);
        }
    }
}
