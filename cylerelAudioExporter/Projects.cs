using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace cylerelAudioExporter
{
    /// <summary>
    /// Projects of the editing tools, in their plainest form: the project file, the objects that
    /// reference the files, and the files copied to where the tool looks for them. No tool is started.
    /// </summary>
    internal static class Projects
    {
        private static readonly CultureInfo C = CultureInfo.InvariantCulture;

        private static string NewId() { return "{" + Guid.NewGuid().ToString() + "}"; }

        private static XmlTextWriter NewWriter(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            return new XmlTextWriter(path, new UTF8Encoding(false)) { Formatting = Formatting.Indented, Indentation = 1, IndentChar = '\t' };
        }

        /// <summary>Copies the files into folder; returns their names there.</summary>
        private static List<string> CopyInto(List<Sound> sounds, string folder)
        {
            Directory.CreateDirectory(folder);
            List<string> names = new List<string>();
            foreach (Sound s in sounds)
            {
                string target = Path.Combine(folder, s.Name);
                if (Path.GetFullPath(target) != s.Path)
                    File.Copy(s.Path, target, true);
                names.Add(s.Name);
            }
            return names;
        }

        // ------------------------------------------------------------------ FMOD Studio
        // <dir>/<name>.fspro, Metadata/Workspace.xml (workspace and master asset folder),
        // Metadata/Asset/{id}.xml (one AudioFile per file), the files in Assets/.

        private const string FmodModel = "Studio.02.00.00";

        public static void WriteFmodStudio(List<Sound> sounds, FMODStudioOptions options)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(options.ExportPath));
            CopyInto(sounds, Path.Combine(dir, "Assets"));
            string assetFolderId = NewId();

            using (XmlTextWriter w = NewWriter(options.ExportPath))
                FmodObjects(w, () => { });
            using (XmlTextWriter w = NewWriter(Path.Combine(dir, "Metadata", "Workspace.xml")))
                FmodObjects(w, () =>
                {
                    string workspaceId = NewId();
                    w.WriteStartElement("object");
                    w.WriteAttributeString("class", "Workspace");
                    w.WriteAttributeString("id", workspaceId);
                    FmodRelationship(w, "masterAssetFolder", assetFolderId);
                    w.WriteEndElement();
                    w.WriteStartElement("object");
                    w.WriteAttributeString("class", "MasterAssetFolder");
                    w.WriteAttributeString("id", assetFolderId);
                    w.WriteEndElement();
                });
            foreach (Sound s in sounds)
            {
                string id = NewId();
                using (XmlTextWriter w = NewWriter(Path.Combine(dir, "Metadata", "Asset", id + ".xml")))
                    FmodObjects(w, () =>
                    {
                        w.WriteStartElement("object");
                        w.WriteAttributeString("class", "AudioFile");
                        w.WriteAttributeString("id", id);
                        FmodProperty(w, "assetPath", s.Name);
                        FmodProperty(w, "frequencyInKHz", (s.SampleRate / 1000).ToString(C));
                        FmodProperty(w, "channelCount", s.Channels.ToString(C));
                        FmodProperty(w, "length", s.Duration.ToString(C));
                        FmodRelationship(w, "masterAssetFolder", assetFolderId);
                        w.WriteEndElement();
                    });
            }
        }

        private static void FmodObjects(XmlTextWriter w, Action body)
        {
            w.WriteStartDocument();
            w.WriteStartElement("objects");
            w.WriteAttributeString("serializationModel", FmodModel);
            body();
            w.WriteEndElement();
            w.WriteEndDocument();
        }

        private static void FmodProperty(XmlTextWriter w, string name, string value)
        {
            w.WriteStartElement("property");
            w.WriteAttributeString("name", name);
            w.WriteElementString("value", value);
            w.WriteEndElement();
        }

        private static void FmodRelationship(XmlTextWriter w, string name, string destination)
        {
            w.WriteStartElement("relationship");
            w.WriteAttributeString("name", name);
            w.WriteElementString("destination", destination);
            w.WriteEndElement();
        }

        // ------------------------------------------------------------------ Wwise
        // <dir>/<name>.wproj, "Actor-Mixer Hierarchy/Default Work Unit.wwu" with one Sound (and
        // its AudioFileSource) per file, the files in Originals/SFX/.

        private const string WwiseSchema = "110";

        public static void WriteWwise(List<Sound> sounds, WWiseOptions options)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(options.ExportPath));
            List<string> names = CopyInto(sounds, Path.Combine(dir, "Originals", "SFX"));

            using (XmlTextWriter w = NewWriter(options.ExportPath))
            {
                WwiseDocument(w, "Project");
                w.WriteStartElement("ProjectInfo");
                w.WriteStartElement("Project");
                w.WriteAttributeString("Name", Path.GetFileNameWithoutExtension(options.ExportPath));
                w.WriteAttributeString("Version", WwiseSchema);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
            using (XmlTextWriter w = NewWriter(Path.Combine(dir, "Actor-Mixer Hierarchy", "Default Work Unit.wwu")))
            {
                WwiseDocument(w, "WorkUnit");
                w.WriteStartElement("AudioObjects");
                w.WriteStartElement("WorkUnit");
                w.WriteAttributeString("Name", "Default Work Unit");
                w.WriteAttributeString("ID", NewId());
                w.WriteAttributeString("PersistMode", "Standalone");
                w.WriteStartElement("ChildrenList");
                foreach (string file in names)
                {
                    string name = Path.GetFileNameWithoutExtension(file), sourceId = NewId();
                    w.WriteStartElement("Sound");
                    w.WriteAttributeString("Name", name);
                    w.WriteAttributeString("ID", NewId());
                    w.WriteStartElement("ChildrenList");
                    w.WriteStartElement("AudioFileSource");
                    w.WriteAttributeString("Name", name);
                    w.WriteAttributeString("ID", sourceId);
                    w.WriteElementString("Language", "SFX");
                    w.WriteElementString("AudioFile", file);
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteStartElement("ActiveSourceList");
                    w.WriteStartElement("ActiveSource");
                    w.WriteAttributeString("Name", name);
                    w.WriteAttributeString("ID", sourceId);
                    w.WriteAttributeString("Platform", "Linked");
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }
        }

        private static void WwiseDocument(XmlTextWriter w, string type)
        {
            w.WriteStartDocument();
            w.WriteStartElement("WwiseDocument");
            w.WriteAttributeString("Type", type);
            w.WriteAttributeString("ID", NewId());
            w.WriteAttributeString("SchemaVersion", WwiseSchema);
        }

        // ------------------------------------------------------------------ ADX2
        public static void WriteAdx2(List<Sound> sounds, ADX2Options options)
        {
            // Replacing a work unit keeps the project's other ones; a new project has only this one.
            List<string> units = new List<string>();
            if (options.Mode == ADX2Options.ProjectMode.ReplaceWorkUnit)
                units.AddRange(options.GetWorkUnitNames());
            if (!units.Contains(options.WorkUnitName))
                units.Add(options.WorkUnitName);

            string unitPath = ADX2Project.WorkUnitPath(options.ExportPath, options.WorkUnitName);
            string materials = Path.Combine(Path.GetDirectoryName(unitPath), "Materials");
            // The work unit's materials are the exported files alone.
            if (Directory.Exists(materials))
                foreach (string f in Directory.GetFiles(materials))
                    if (sounds.All(s => s.Name != Path.GetFileName(f)))
                        File.Delete(f);
            CopyInto(sounds, materials);

            using (XmlTextWriter w = NewWriter(unitPath))
            {
                w.WriteStartDocument();
                w.WriteStartElement("WorkUnit");
                w.WriteAttributeString("Name", options.WorkUnitName);
                w.WriteStartElement("MaterialFolder");
                foreach (Sound s in sounds)
                {
                    w.WriteStartElement("Material");
                    w.WriteAttributeString("Name", s.Name);
                    w.WriteAttributeString("File", "Materials/" + s.Name);
                    w.WriteAttributeString("SamplingRate", s.SampleRate.ToString(C));
                    w.WriteAttributeString("NumChannels", s.Channels.ToString(C));
                    w.WriteAttributeString("BitDepth", s.BitDepth.ToString(C));
                    w.WriteAttributeString("NumSamples", s.Frames.ToString(C));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                if (options.Organization != ADX2Options.CueOrganization.MaterialsOnly)
                {
                    w.WriteStartElement("CueSheet");
                    w.WriteAttributeString("Name", options.CueSheetName);
                    if (options.Organization == ADX2Options.CueOrganization.OneCueForAllSounds)
                        WriteCue(w, options, options.CueSheetName + "_Cue", sounds);
                    else
                        foreach (Sound s in sounds)
                            WriteCue(w, options, Path.GetFileNameWithoutExtension(s.Name), new List<Sound> { s });
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }

            using (XmlTextWriter w = NewWriter(options.ExportPath))
            {
                w.WriteStartDocument();
                w.WriteStartElement(ADX2Project.RootName);
                w.WriteAttributeString("Name", Path.GetFileNameWithoutExtension(options.ExportPath));
                w.WriteAttributeString("Version", ADX2Options.SupportedVersions.First());
                foreach (string unit in units)
                {
                    w.WriteStartElement("WorkUnit");
                    w.WriteAttributeString("Name", unit);
                    w.WriteAttributeString("File", "WorkUnits/" + unit + "/" + unit + ".atmcunit");
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }
        }

        // One track per material.
        private static void WriteCue(XmlTextWriter w, ADX2Options options, string name, List<Sound> sounds)
        {
            w.WriteStartElement("Cue");
            w.WriteAttributeString("Name", name);
            w.WriteAttributeString("Type", options.TypeOfCue.ToString());
            w.WriteAttributeString("VoiceBehavior", options.CueVoiceBehaviour.ToString());
            w.WriteAttributeString("Volume", options.CueVolume.ToString(C));
            w.WriteAttributeString("VolumeRandomRange", options.CueVolumeRandomRange.ToString(C));
            w.WriteAttributeString("Pitch", options.CuePitch.ToString(C));
            w.WriteAttributeString("PitchRandomRange", options.CuePitchRandomRange.ToString(C));
            foreach (Sound s in sounds)
            {
                w.WriteStartElement("Track");
                w.WriteStartElement("Waveform");
                w.WriteAttributeString("Material", s.Name);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }

    /// <summary>
    /// ADX2 (Atom Craft) project: the project file lists its work units; each work unit
    /// (WorkUnits/&lt;name&gt;/&lt;name&gt;.atmcunit) holds its materials (files copied into its
    /// Materials folder, with their properties) and its cue sheet.
    /// </summary>
    internal static class ADX2Project
    {
        public const string RootName = "AtomCraftProject";

        public static string WorkUnitPath(string projectPath, string workUnit)
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(projectPath)), "WorkUnits", workUnit, workUnit + ".atmcunit");
        }
    }
}
