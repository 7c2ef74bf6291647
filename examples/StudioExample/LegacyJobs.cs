/*
 * Runs the commands for projects stored in the older format. LoadView builds an empty updating
 * object database view and fills it through the legacy load service, given the stored version from
 * the first argument. Load then prints the object tree. Migrate runs the migration controller from
 * that version to the running application's version and echoes the log it finds beside the project
 * file. Both return 1 when loading fails and 0 otherwise.
 */
using System;
using System.IO;
using System.Linq;
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;

namespace StudioExample
{
    /// <summary>The jobs on projects saved before 6.8 (Jaldanex.Guide.Studio.Persistence.Load loads, Jaldanex.Guide.Studio.Migration migrates); the stored version is the first argument.</summary>
    internal static class LegacyJobs
    {
        public static int Load(StudioHost host)
        {
            var view = LoadView(host);
            if (view != null)
            {
                Print(view, view.Controller.Database.Root, "project", "");
            }

            return view == null ? 1 : 0;
        }

        public static int Migrate(StudioHost host)
        {
            var view = LoadView(host);
            if (view == null)
            {
                return 1;
            }

            host.Container.GetExportedValue<ILegacyMigrationController>()
                .Migrate(ApplicationVersion.Parse(host.Arguments[0]), ApplicationVersion.GetCurrentApplicationVersion(), view, Path.GetFullPath(host.ProjectPath));
            // The log sits in the project's folder and takes the project file's base name; for
            // example, demo.xml gives demo_Migration_Logger.txt.
            var log = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(host.ProjectPath)), Path.GetFileNameWithoutExtension(host.ProjectPath) + "_Migration_Logger.txt");
            Console.WriteLine(File.ReadAllText(log));
            Console.WriteLine($"log: {log}");
            return 0;
        }

        private static IObjectDatabaseView LoadView(StudioHost host)
        {
            if (host.Arguments.Length < 1)
            {
                Console.Error.WriteLine("name the version the project was saved with, e.g. 6.0.0.1200");
                return null;
            }

            var factory = host.Container.GetExportedValue<IObjectDatabaseFactory>();
            var view = factory.CreateUpdatingView(factory.CreateController(factory.CreateDatabase()));
            try
            {
                // Only PersistenceLoadException is caught and reported here; any other exception
                // propagates to the caller.
                host.Container.GetExportedValue<ILegacyLoadService>().Load(view, Path.GetFullPath(host.ProjectPath), ApplicationVersion.Parse(host.Arguments[0]));
                return view;
            }
            catch (PersistenceLoadException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return null;
            }
        }

        private static void Print(IObjectDatabaseView view, ObjectId id, string name, string indent)
        {
            var obj = view.ResolveObject(id);
            Console.WriteLine($"{indent}{name} : {obj.Type.Name}");
            foreach (var property in obj.Properties)
            {
                // A property without child references prints as a leaf with its value type. Each
                // child reference recurses with two more spaces of indent, labelled by the
                // property name.
                var children = property.Value.GetChildReferences().ToList();
                if (children.Count == 0)
                {
                    Console.WriteLine($"{indent}  {property.Name} : {property.Value.ValueType.Name}");
                }

                children.ForEach(child => Print(view, child.ObjectId, property.Name, indent + "  "));
            }
        }
    }
}
