/*
 * A console entry point that picks a job from a command table. It composes the plug-in assemblies
 * from the program folder, plus three core service types, into a MEF container and publishes that
 * container as the shared plug-in container. It then hands the job a StudioHost. Jobs return the
 * exit code: 2 for wrong usage, 1 for failure, 0 for success. The language jobs go through the
 * service exported for XLIFF 1.2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Language.ImportExport;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Utilities;

namespace StudioExample
{
    /// <summary>
    /// What one command gets: the composed plug-ins, the loaded project, its file and the command's own arguments.
    /// </summary>
    internal sealed class StudioHost
    {
        public CompositionContainer Container { get; set; }
        private ProjectContext _project;
        /// <summary>
        /// Loaded on first access and then cached, so the legacy jobs, which only use ProjectPath,
        /// never parse the file through ProjectFile.
        /// </summary>
        public ProjectContext Project => _project ?? (_project = ProjectFile.Load(ProjectPath));
        public string ProjectPath { get; set; }
        public string[] Arguments { get; set; }
    }

    internal static class Program
    {
        /// <summary>The commands: name, arguments after the project file, and the job. Add a job here.</summary>
        private static readonly Dictionary<string, (string Usage, Func<StudioHost, int> Run)> Commands =
            new Dictionary<string, (string, Func<StudioHost, int>)>
            {
                // Each usage string is printed after the command and the project path; the job
                // receives only the arguments that follow the project path.
                ["export"] = ("<folder> [language ...]   writes one XLIFF file per language (default: all but the default language)", ExportLanguages),
                ["import"] = ("<file.xliff> ...          reads filled XLIFF files into the project file and writes an import log", ImportLanguages),
                ["load-legacy"] = ("<stored version>          (a project saved before 6.8: file and *.gdata below it) lists its objects", LegacyJobs.Load),
                ["migrate"] = ("<stored version>              (a project saved before 6.8) loads and migrates it, writes <project>_Migration_Logger.txt", LegacyJobs.Migrate),
            };

        private static int Main(string[] args)
        {
            // At least the command name and the project path are needed. An unknown command prints
            // the same usage list, built from the table.
            if (args.Length < 2 || !Commands.TryGetValue(args[0], out var command))
            {
                Console.Error.WriteLine("usage: StudioExample <command> <project.xml> [arguments]");
                foreach (var entry in Commands)
                {
                    Console.Error.WriteLine($"  {entry.Key} <project.xml> {entry.Value.Usage}");
                }

                return 2;
            }

            // The Studio's own services (here: the file service of the Guide core) beside the plug-ins.
            var catalog = new AggregateCatalog(
                new DirectoryCatalog(AppContext.BaseDirectory, "Jaldanex.Guide.Studio.*.dll"),
                new TypeCatalog(typeof(FileService), typeof(ObjectDatabaseFactory), typeof(ObjectDatabaseCopier)));
            using (var container = new CompositionContainer(catalog))
            {
                // Set before the job runs, so code resolving through the shared plug-in container
                // sees this container; the container is disposed when the job returns.
                Jaldanex.Guide.PluginLoader.Container.Instance = container;
                var host = new StudioHost { Container = container, ProjectPath = args[1], Arguments = args.Skip(2).ToArray() };
                return command.Run(host);
            }
        }

        private static ILanguageImportExport Xliff(StudioHost host)
        {
            // Single throws unless exactly one exported format reports the format name XLIFF 1.2.
            return host.Container.GetExportedValues<ILanguageImportExport>().Single(format => format.Format == "XLIFF 1.2");
        }

        private static int ExportLanguages(StudioHost host)
        {
            if (host.Arguments.Length < 1)
            {
                Console.Error.WriteLine("export: name the folder to write to");
                return 2;
            }

            IProject project = host.Project.Project;
            // Each named language must match exactly one project language by name, or Single
            // throws. With no names, every language except the default one is exported.
            IEnumerable<ILanguage> languages = host.Arguments.Length > 1
                ? host.Arguments.Skip(1).Select(name => project.Languages.Items.Single(language => language.Name == name))
                : project.Languages.Items.Where(language => language != project.GetDefaultLanguage());
            Directory.CreateDirectory(host.Arguments[0]);
            host.Container.GetExportedValue<ILanguageImportExportService>().Export(languages.ToList(), host.Project, host.Arguments[0], Xliff(host));
            // Lists every .xliff file in the folder, including files that were there before the
            // export.
            foreach (string file in Directory.GetFiles(host.Arguments[0], "*.xliff"))
            {
                Console.WriteLine(file);
            }

            return 0;
        }

        private static int ImportLanguages(StudioHost host)
        {
            if (host.Arguments.Length < 1)
            {
                Console.Error.WriteLine("import: name the XLIFF files to read");
                return 2;
            }

            var session = new WriteSession();
            var files = host.Arguments.Select(Path.GetFullPath).ToList();
            LanguageImportResult result = host.Container.GetExportedValue<ILanguageImportExportService>()
                .ImportLanguages(session, Xliff(host), host.Project, host.Container.GetExportedValue<IFileService>(), files);
            // The project file is written only when the import session saved elements.
            if (session.SavedElements.Any())
            {
                ProjectFile.Save(host.Project, host.ProjectPath);
                Console.WriteLine($"{session.SavedElements.Count} texts written to {host.ProjectPath}");
            }

            Console.WriteLine(File.ReadAllText(result.LogFileName));
            Console.WriteLine($"log: {result.LogFileName}");
            // Exit code 1 when the import logger reports any failed file, even if texts from other
            // files were saved.
            return result.Logger.GetFailedImportFiles().Any() ? 1 : 0;
        }
    }
}
