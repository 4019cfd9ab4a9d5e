/*
 * Gathers every export and wave-spotting option object and two on/off switch tables, fills them
 * with defaults under the user's documents folder, and round-trips them through XML. Write nests
 * everything under an Output element in fixed groups and has each option object, and each loaded
 * exporter plug-in, write its own part. Read finds those groups with document-wide XPath queries
 * and offers every matching node to every option object. The switch tables are seeded in the
 * constructor and Read only updates keys that already exist, so the constructor decides which
 * switches can appear.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Security.Permissions;
using cylerel.WaveSpotting;
using System.IO;

namespace AudioBot
{
    public class OutputSettings
    {
        public SingleFileOptions SingleFile
        {
            get { return m_singleOptions; }
            set { m_singleOptions = value; }
        }

        public ReportOptions Report
        {
            get { return m_reportOptions; }
            set { m_reportOptions = value; }
        }

        public cylerelAudioExporter.WWiseOptions Wwise
        {
            get { return m_wwiseOptions; }
            set { m_wwiseOptions = value; }
        }

        public cylerelAudioExporter.ADX2Options ADX2
        {
            get { return m_adx2Options; }
            set { m_adx2Options = value; }
        }

        public cylerelAudioExporter.FMODStudioOptions FMODStudio
        {
            get { return m_fmodStudioOPtions; }
            set { m_fmodStudioOPtions = value; }
        }

        public cylerelAudioExporter.PDFOptions PDF
        {
            get { return m_pdfOptions; }
            set { m_pdfOptions = value; }
        }

        public cylerelAudioExporter.XMLOptions XML
        {
            get { return m_xmlOptions; }
            set { m_xmlOptions = value; }
        }

        public cylerelAudioExporter.HTMLOptions HTML
        {
            get { return m_htmlOptions; }
            set { m_htmlOptions = value; }
        }

        public cylerelAudioExporter.ExcelOptions Excel
        {
            get { return m_excelOptions; }
            set { m_excelOptions = value; }
        }

        /// <summary>
        /// Keyed by exporter name; the constructor seeds nine keys and Read overwrites only those,
        /// so unknown names in a file are dropped.
        /// </summary>
        public SortedDictionary<string, bool> ExportSwitches
        {
            get { return m_exportSwitches; }
            set { m_exportSwitches = value; }
        }

        public CubaseOptions CubaseOptions
        {
            get { return m_cubaseOptions; }
            set { m_cubaseOptions = value; }
        }
        public NuendoOptions NuendoOptions
        {
            get { return m_nuendoOptions; }
            set { m_nuendoOptions = value; }
        }
        public ProToolsOptions ProToolsOptions
        {
            get { return m_proToolsOptions; }
            set { m_proToolsOptions = value; }
        }
        public ReaperOptions ReaperOptions
        {
            get { return m_reaperOptions; }
            set { m_reaperOptions = value; }
        }
        /// <summary>
        /// Same pattern for the four spotting targets, which are read only from files with
        /// xmlVersion 2 or later.
        /// </summary>
        public SortedDictionary<string, bool> SpotSwitches
        {
            get { return m_spotSwitches; }
            set { m_spotSwitches = value; }
        }

        /// <summary>
        /// True only when the Report switch is on and every other switch is off. With the
        /// constructor defaults both Sample and Report are true, so this stays false until Sample
        /// is turned off; an empty dictionary gives true.
        /// </summary>
        public bool ReportOnlyRequired
        {
            get
            {
                foreach (KeyValuePair<string, bool> pair in m_exportSwitches)
                {
                    if (pair.Key == "Report")
                    {
                        if (!pair.Value)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (pair.Value)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Mirror of ReportOnlyRequired for the Sample key. Example: Sample true and everything
        /// else false gives true; turning XML on as well gives false.
        /// </summary>
        public bool SampleOnlyRequired
        {
            get
            {
                foreach (KeyValuePair<string, bool> pair in m_exportSwitches)
                {
                    if (pair.Key == "Sample")
                    {
                        if (!pair.Value)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (pair.Value)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        private SingleFileOptions m_singleOptions = new SingleFileOptions();

        private ReportOptions m_reportOptions = new ReportOptions();

        private cylerelAudioExporter.ADX2Options m_adx2Options = new cylerelAudioExporter.ADX2Options();

        private cylerelAudioExporter.WWiseOptions m_wwiseOptions = new cylerelAudioExporter.WWiseOptions();

        private cylerelAudioExporter.FMODStudioOptions m_fmodStudioOPtions = new cylerelAudioExporter.FMODStudioOptions();

        private cylerelAudioExporter.XMLOptions m_xmlOptions = new cylerelAudioExporter.XMLOptions();

        private cylerelAudioExporter.HTMLOptions m_htmlOptions = new cylerelAudioExporter.HTMLOptions();

        private cylerelAudioExporter.PDFOptions m_pdfOptions = new cylerelAudioExporter.PDFOptions();

        private cylerelAudioExporter.ExcelOptions m_excelOptions = new cylerelAudioExporter.ExcelOptions();

        private SortedDictionary<string, bool> m_exportSwitches = new SortedDictionary<string, bool>();

        private CubaseOptions m_cubaseOptions = new CubaseOptions();
        private NuendoOptions m_nuendoOptions = new NuendoOptions();
        private ProToolsOptions m_proToolsOptions = new ProToolsOptions();
        private ReaperOptions m_reaperOptions = new ReaperOptions();

        private SortedDictionary<string, bool> m_spotSwitches = new SortedDictionary<string, bool>();

        /// <summary>
        /// Points each exporter's default output into the Personal special folder, joining file
        /// names with the platform's directory separator.
        /// </summary>
        public OutputSettings()
        {
            string documents = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            Excel.ExportPath = documents + Path.DirectorySeparatorChar + "export.xls";
            Wwise.ExportPath = documents + Path.DirectorySeparatorChar + "project.wproj";
            ADX2.ExportPath = documents + Path.DirectorySeparatorChar + "project.atmcproject";
            FMODStudio.ExportPath = documents + Path.DirectorySeparatorChar + "project.fspro";
            // HTML is given the folder itself rather than a file path.
            HTML.ExportPath = documents;
            PDF.ExportPath = documents + Path.DirectorySeparatorChar + "document.pdf";
            XML.ExportPath = documents + Path.DirectorySeparatorChar + "export.xml";

            // FileReference and BigFile start with empty paths, while the three new-folder modes
            // default to the documents folder.
            SingleFile.FileReference.Path = "";
            SingleFile.NewFolderFlat.Path = documents;
            SingleFile.BigFile.Path = "";
            SingleFile.NewFolderNewName.Path = documents;
            SingleFile.NewFolderSameName.Path = documents;

            Report.ReportPath = documents + Path.DirectorySeparatorChar + "export.pdf";

            // These exact key strings are what Write emits, what Read matches and what the
            // ReportOnlyRequired and SampleOnlyRequired checks look up. The dictionary is sorted
            // by key, so Write emits the switches in key order rather than in the order added.
            m_exportSwitches.Add("Sample", true);
            m_exportSwitches.Add("Report", true);
            m_exportSwitches.Add("XML", false);
            m_exportSwitches.Add("HTML", false);
            m_exportSwitches.Add("PDF", false);
            m_exportSwitches.Add("Excel", false);
            m_exportSwitches.Add("FMOD", false);
            m_exportSwitches.Add("Wwise", false);
            m_exportSwitches.Add("ADX2", false);

            // Reaper gets explicit defaults here: current track, current position, and a position
            // that advances for each later spot.
            m_reaperOptions.DestinationTrack = cylerel.WaveSpotting.Options.DestinationTrackOption.Current;
            m_reaperOptions.DestinationPosition = cylerel.WaveSpotting.Options.DestinationPositionOption.Current;
            m_reaperOptions.IncrementPositionForSubsequentSpots = true;

            m_spotSwitches.Add("Cubase", false);
            m_spotSwitches.Add("Nuendo", false);
            m_spotSwitches.Add("ProTools", false);
            m_spotSwitches.Add("Reaper", false);
        }

        /// <summary>
        /// Emits one Output element with five children in a fixed order: Exporters, WaveSpotters,
        /// CustomExporters, Switches and SpotTargets. Each group is closed before the next one
        /// opens, and the final WriteEndElement closes Output.
        /// </summary>
        public void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("Output");
            writer.WriteStartElement("Exporters");
            m_singleOptions.Write(ref writer);
            m_reportOptions.Write(ref writer);
            m_wwiseOptions.Write(ref writer);
            m_adx2Options.Write(ref writer);
            m_fmodStudioOPtions.Write(ref writer);
            m_xmlOptions.Write(ref writer);
            m_htmlOptions.Write(ref writer);
            m_pdfOptions.Write(ref writer);
            m_excelOptions.Write(ref writer);
            writer.WriteEndElement();
            writer.WriteStartElement("WaveSpotters");
            m_cubaseOptions.Write(ref writer);
            m_nuendoOptions.Write(ref writer);
            m_proToolsOptions.Write(ref writer);
            m_reaperOptions.Write(ref writer);
            writer.WriteEndElement();
            writer.WriteStartElement("CustomExporters");
            // Each loaded plug-in is wrapped in a CustomExporter element carrying its Name, which
            // Read uses to hand the node back to the plug-in with the same name.
            foreach (AudioBotPlugIns.IExporterPlugIn exporter in Program.PlugInManager.Exporters)
            {
                writer.WriteStartElement("CustomExporter");
                writer.WriteAttributeString("Name", exporter.Name);
                exporter.WriteSettings(ref writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Switches");
            foreach (KeyValuePair<string, bool> pair in m_exportSwitches)
            {
                writer.WriteStartElement("Switch");
                writer.WriteAttributeString("Exporter", pair.Key);
                // bool.ToString gives "True" or "False", which Convert.ToBoolean in Read parses
                // back.
                writer.WriteAttributeString("Activated", pair.Value.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("SpotTargets");
            foreach (KeyValuePair<string, bool> pair in m_spotSwitches)
            {
                writer.WriteStartElement("Switch");
                writer.WriteAttributeString("SpotTarget", pair.Key);
                writer.WriteAttributeString("Activated", pair.Value.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// XPath paths starting with // search the whole document that contains node, not only
        /// node's subtree. A missing or repeated Exporters element throws a bare Exception, and so
        /// does a missing or repeated WaveSpotters element when xmlVersion is 2 or more.
        /// </summary>
        public void Read(XmlNode node, int xmlVersion)
        {
            XmlNodeList exportersList = node.SelectNodes("//Exporters");
            if (exportersList.Count != 1)
            {
                throw new System.Exception();
            }

            // Every Exporter node is passed to all nine option objects; which nodes each one
            // applies is decided inside its own Read method.
            XmlNodeList exporters = node.SelectNodes("//Exporter");
            foreach (XmlNode exporter in exporters)
            {
                m_singleOptions.Read(exporter);
                m_reportOptions.Read(exporter);
                m_adx2Options.Read(exporter);
                m_wwiseOptions.Read(exporter);
                m_fmodStudioOPtions.Read(exporter);
                m_xmlOptions.Read(exporter);
                m_htmlOptions.Read(exporter);
                m_pdfOptions.Read(exporter);
                m_excelOptions.Read(exporter);
            }

            XmlNodeList customExportersList = node.SelectNodes("//CustomExporters");
            // A file with no CustomExporters element leaves the plug-ins' settings as they are.
            if (customExportersList.Count != 0)
            {
                exporters = node.SelectNodes("//CustomExporter");
                foreach (XmlNode exporter in exporters)
                {
                    foreach (AudioBotPlugIns.IExporterPlugIn customExporter in Program.PlugInManager.Exporters)
                    {
                        // A node whose Name matches no loaded plug-in is ignored; a node with no
                        // Name attribute makes the indexer return null and this line throw.
                        if (exporter.Attributes["Name"].Value == customExporter.Name)
                        {
                            customExporter.ReadSettings(exporter);
                        }
                    }
                }
            }

            XmlNodeList spotters;
            // Files older than version 2 carry no spotting data, so the spotter options keep their
            // constructor values.
            if (xmlVersion >= 2)
            {
                spotters = node.SelectNodes("//WaveSpotters");
                if (spotters.Count != 1)
                {
                    throw new System.Exception();
                }

                XmlNodeList waveSpotters = node.SelectNodes("//WaveSpotters/WaveSpotter");
                foreach (XmlNode waveSpotter in waveSpotters)
                {
                    m_cubaseOptions.Read(waveSpotter);
                    m_nuendoOptions.Read(waveSpotter);
                    m_proToolsOptions.Read(waveSpotter);
                    m_reaperOptions.Read(waveSpotter);
                }
            }

            XmlNodeList switches = node.SelectNodes("//Switches/Switch");
            foreach (XmlNode _switch in switches)
            {
                string exporter = _switch.Attributes["Exporter"].Value;
                // Text that is not a boolean makes Convert.ToBoolean throw FormatException; a
                // switch missing its Exporter or Activated attribute throws on the null attribute.
                bool activated = Convert.ToBoolean(_switch.Attributes["Activated"].Value);
                // Unknown exporter names are skipped, so the key set stays the nine seeded by the
                // constructor.
                if (m_exportSwitches.ContainsKey(exporter))
                {
                    m_exportSwitches[exporter] = activated;
                }
            }

            if (xmlVersion >= 2)
            {
                switches = node.SelectNodes("//SpotTargets/Switch");
                foreach (XmlNode _switch in switches)
                {
                    string spotTarget = _switch.Attributes["SpotTarget"].Value;
                    bool activated = Convert.ToBoolean(_switch.Attributes["Activated"].Value);
                    // As with exporters, only the four target names seeded by the constructor are
                    // updated.
                    if (m_spotSwitches.ContainsKey(spotTarget))
                    {
                        m_spotSwitches[spotTarget] = activated;
                    }
                }
            }
        }
    }
}
