/*
 * Exercises the example exporter that Program.PlugInManager holds after the collection fixture's
 * scan. The tests find it by display name, run the final exports so it writes the processed file
 * list, and write and read back a project carrying its switch and folder. The plug-in's own type
 * is never referenced, so its Folder setting is reached by reflection, and the internal batch
 * types are built from the AudioBot assembly. Example() returns the same object from the same list
 * each time, so a folder set by one test stays set for the next.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using AudioBot;
using AudioBotPlugIns;
using Xunit;

namespace AudioBot.Tests
{
    // The example plug-in (examples/FileListExporter) is loaded from the PlugIns folder beside
    // AudioBot.exe, so these tests reach it only through IExporterPlugIn and reflection.
    [Collection("Program")]
    public class PlugInExampleTests
    {
        /// <summary>
        /// Both the plug-in's display name and the key of its switch in ExportSwitches.
        /// </summary>
        const string Name = "File List";

        static IExporterPlugIn Example()
        {
            // Returns null when no exporter has this name, which the first test asserts against.
            return Program.PlugInManager.Exporters.Find(e => e.Name == Name);
        }

        static PropertyInfo Folder(IExporterPlugIn exporter)
        {
            // Looked up on the runtime type, since IExporterPlugIn has no Folder member; if the
            // plug-in had none, this returns null and the SetValue calls throw.
            return exporter.GetType().GetProperty("Folder");
        }

        static string NewFolder()
        {
            // A fresh path that does not exist yet; the test relies on the exporter to create it.
            return Path.Combine(Path.GetTempPath(), "PlugInExampleTests_" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void InitializeFindsTheExampleExporter()
        {
            IExporterPlugIn exporter = Example();
            Assert.NotNull(exporter);
            Assert.Equal(PlugInType.Exporter, exporter.Type);
        }

        [Fact]
        public void BatchEndWithTheSwitchOnWritesTheProcessedFiles()
        {
            IExporterPlugIn exporter = Example();
            string folder = NewFolder();
            Folder(exporter).SetValue(exporter, folder);
            Project project = new Project();
            // Turns the report off, so the example's export is the one being checked.
            project.Output.ExportSwitches["Report"] = false;
            // Add throws on a duplicate key, so this relies on a new Project holding no switch for
            // the plug-in.
            project.Output.ExportSwitches.Add(Name, true);
            string[] files = { "/out/first.wav", "/out/second.wav" };

            // What Batch.PerformFinalBatchActions hands to BatchFinalActionExports (both internal).
            Assembly audioBot = typeof(Batch).Assembly;
            Type parametersType = audioBot.GetType("AudioBot.BatchFinalActionParameters");
            object parameters = Activator.CreateInstance(parametersType);
            // Each property is set by name; a misspelt one makes GetProperty return null and
            // SetValue throw.
            parametersType.GetProperty("Project").SetValue(parameters, project);
            parametersType.GetProperty("FilePaths").SetValue(parameters, files);
            parametersType.GetProperty("Exporters").SetValue(parameters, Program.PlugInManager.Exporters);
            parametersType.GetProperty("BatchStatistics").SetValue(parameters, new BatchStatistics());
            parametersType.GetProperty("LogDelegate").SetValue(parameters, (Log)(e => { }));
            // A source that is never cancelled, so the exports run to the end.
            parametersType.GetProperty("CancellationToken").SetValue(parameters, new CancellationTokenSource());
            object exports = Activator.CreateInstance(audioBot.GetType("AudioBot.BatchFinalActionExports"));
            exports.GetType().GetMethod("PerformFinalAction").Invoke(exports, new[] { parameters });

            // The file must hold exactly the given paths, one per line and in order.
            Assert.Equal(files, File.ReadAllLines(Path.Combine(folder, "FileList.txt")));
            // Reached only when the check passes; a failure leaves the folder behind.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ProjectWrittenAndReadBackKeepsTheSettings()
        {
            IExporterPlugIn exporter = Example();
            string folder = NewFolder();
            // The project file sits beside the folder, named after it with .xml added.
            string path = folder + ".xml";
            Folder(exporter).SetValue(exporter, folder);
            Project written = new Project();
            written.Output.ExportSwitches.Add(Name, true);
            Assert.True(written.Write(path));

            // Changed so the last check can pass only if Read restores the folder from the project
            // file.
            Folder(exporter).SetValue(exporter, "elsewhere");
            Project read = new Project();
            read.Output.ExportSwitches.Add(Name, false); // as Program does before a project is read
            Assert.True(read.Read(path));
            File.Delete(path);

            // The switch written as true must override the false set before the read.
            Assert.True(read.Output.ExportSwitches[Name]);
            Assert.Equal(folder, Folder(exporter).GetValue(exporter));
        }
    }
}
