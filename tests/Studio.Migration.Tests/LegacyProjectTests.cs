/*
 * Loads legacy text-format projects into an object database through the composed loading and
 * migration plug-ins, then checks the migrated objects and the migration log. Each test writes a
 * project file and its data files into a fresh temporary folder. Load builds a database,
 * controller and updating view and runs the legacy loader with a stored version, which the 6.6
 * test uses to pick its reader. Migrate always runs from 6.0.0.1200 to 7.0.0. The constructor also
 * sets the process-wide Container.Instance to this test's container, and Dispose removes the
 * folder again.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Jaldanex.Guide.PluginLoader;
using Jaldanex.Guide.Studio.Migration;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Studio.Migration.Tests
{
    /// <summary>Loads and migrates small legacy projects through the composed plug-ins (Jaldanex.Guide.Studio.Migration, Jaldanex.Guide.Studio.Persistence.Load).</summary>
    public sealed class LegacyProjectTests : IDisposable
    {
        private const string Project60 = @"@version 6.0.0.1200
1 project {
  name : string = ""Demo"";
  screen : GtfScreen = @2;
}
";

        /// <summary>
        /// Objects 3, 4 and 5 are defined inline inside the screen. link and lineCount refer back
        /// to object 3, the second as a property reference. The comment line checks that the reader
        /// skips comments.
        /// </summary>
        private const string Screen60 = @"@version 6.0.0.1200
// The screen of the project, in a file of its own.
2 GtfScreen {
  name : string = ""Main"";
  text : MultiLine = 3 MultiLine {
    lineSeparators : string = ""\n"";
    lines : int = 0x2;
  };
  truncation : TextTruncation = 4 TextTruncation { truncationPolicy : int = 2; };
  triggers : trigger_list = 5 trigger_list { dp_items : dp_item_refs = []; events : event_refs = []; properties : property_refs = propref[]; };
  link : objectref<MultiLine> = @3;
  lineCount : propref<int> = @3#2;
}
";

        /// <summary>
        /// A GUID in the folder name keeps concurrent or leftover runs from sharing files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "legacy-" + Guid.NewGuid());
        private readonly CompositionContainer _container;

        public LegacyProjectTests()
        {
            _container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(FileService).Assembly),
                new AssemblyCatalog(typeof(ObjectDatabaseFactory).Assembly),
                new AssemblyCatalog(typeof(ILegacyLoadService).Assembly),
                new AssemblyCatalog(typeof(IMigrationStep).Assembly)));
            // Set before any export is resolved, so plug-in code that resolves parts through
            // Container.Instance uses this test's catalog.
            Container.Instance = _container;
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _container.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void MigratesA60ProjectAndWritesTheLog()
        {
            // The screen file sits in a subfolder, so the loader is expected to find data files
            // below the project's folder and not only beside it.
            var projectFile = Write("demo.gproject", Project60, ("screens/main.gdata", Screen60));
            var view = Load(projectFile, new ApplicationVersion(6, 0, 0, 1200));

            Migrate(view, projectFile);

            var screen = Child(view, view.ResolveObject(view.Controller.Database.Root), "screen");
            // Migration removes lineSeparators from the MultiLine object.
            Assert.Null(Child(view, screen, "text").FindPropertyByName("lineSeparators"));
            // The truncation policy stored as 2 is expected to be 1 after migration.
            Assert.Equal(1, ((IntValue)Child(view, screen, "truncation").FindPropertyByName("truncationPolicy").Value).Data);
            var triggers = Child(view, screen, "triggers");
            // The three old trigger lists are expected to be replaced by a single script property.
            Assert.Equal(new[] { "script" }, triggers.Properties.Select(p => p.Name));
            // The log is named after the project file, without its extension, and written beside
            // it.
            var log = File.ReadAllText(Path.Combine(_folder, "demo_Migration_Logger.txt"));
            Assert.Contains("was migrated from version '6.0.0' to version '7.0.0'", log);
            Assert.Contains("Project was successfully migrated.", log);
        }

        [Fact]
        public void ASecondMigrationDoesNotSeeTheFirst()
        {
            var projectFile = Write("demo.gproject", Project60, ("main.gdata", Screen60));
            var logFile = Path.Combine(_folder, "demo_Migration_Logger.txt");
            // The stored version has no revision here, unlike the first test.
            Migrate(Load(projectFile, new ApplicationVersion(6, 0, 0)), projectFile);
            var firstLog = File.ReadAllText(logFile);

            Migrate(Load(projectFile, new ApplicationVersion(6, 0, 0)), projectFile);

            // The second run writes the same log text, so the log from the first migration is
            // neither appended to nor carried into the second.
            Assert.Equal(firstLog, File.ReadAllText(logFile));
        }

        [Fact]
        public void LoadsA66ProjectWithThe66Reader()
        {
            // The 6.6 syntax tested here: objectref with parentheses, an object defined inline
            // inside a list, an f suffix on floats, and an escaped quote inside a string_list. The
            // data file has its own version, with an -rc suffix.
            var projectFile = Write("demo.gproject",
                "@version 6.6.1.7\n1 project { screens : screen_list = [@2, 3 GtfScreen { }]; start : objectref(GtfScreen) = @2; }\n",
                ("a.gdata", "@version 6.6.1.9-rc\n2 GtfScreen { opacity : float = 0.5f; visible : bool = true; tags : string_list = [\"a\", \"b\\\"c\"]; }\n"));

            // The stored version 6.6.1 is what selects the 6.6 reader for these files.
            var view = Load(projectFile, new ApplicationVersion(6, 6, 1));

            var root = view.ResolveObject(view.Controller.Database.Root);
            var screens = (ObjectReferenceListValue)root.FindPropertyByName("screens").Value;
            var first = view.ResolveObject(screens.Data[0]);
            Assert.Equal(2, screens.Data.Count);
            Assert.Equal(0.5f, ((FloatValue)first.FindPropertyByName("opacity").Value).Data);
            Assert.Equal(new[] { "a", "b\"c" }, ((StringListValue)first.FindPropertyByName("tags").Value).Data);
            var start = root.FindPropertyByName("start").Value;
            Assert.Equal("objectref(GtfScreen)", start.ValueType.Name);
            Assert.True(start.ValueType.IsReference);
            // Object 2 is defined in another file, but it gets the project root as its parent
            // because the root's list refers to it.
            Assert.Equal(root.Id, view.ResolveParent(first.Id).ObjectId);
        }

        [Fact]
        public void MovesTheChildrenOfANodeWithPivotBelowItsNewNodes()
        {
            // The node needs the full set of rotation, scaling and translation values next to its
            // rotationPivotX of 1.0.
            const string transforms = "rotationX : float = 0.0f; rotationY : float = 0.0f; rotationZ : float = 0.0f; scalingX : float = 1.0f; scalingY : float = 1.0f;"
                + " scalingZ : float = 1.0f; translationX : float = 0.0f; translationY : float = 0.0f; translationZ : float = 0.0f;";
            var projectFile = Write("demo.gproject", "@version 6.6.1.7\n1 project { node : GtfSceneGraphNode = 2 GtfSceneGraphNode { name : string = \"Node\"; rotationPivotX : float = 1.0f; "
                + transforms + " children : children_list = 3 children_list { child : GtfSceneGraphNode = 4 GtfSceneGraphNode { name : string = \"Child\"; }; }; }; }\n");
            var view = Load(projectFile, new ApplicationVersion(6, 6, 1));

            Migrate(view, projectFile);

            var names = "";
            // Walks down through single-child children lists until a node has none, collecting
            // names along the way.
            for (var node = Child(view, view.ResolveObject(view.Controller.Database.Root), "node"); node.FindPropertyByName("children") != null;)
            {
                node = view.ResolveObject(((ObjectReferenceListValue)node.FindPropertyByName("children").Value).Data.Single());
                names += ((StringValue)node.FindPropertyByName("name").Value).Data + " ";
            }
            // The expected chain puts the nodes created by migration between Node and its former
            // child. Child ends the chain, so it moved below all of them.
            Assert.Equal("Node_LclTranslation Node_RotationPivot Node_LclRotation Node_RotationPivotInv Node_LclScaling Child ", names);
        }

        [Theory]
        [InlineData("@version 6.6.0.1\n2 GtfScreen { }\n", "main.gdata")]
        [InlineData("@version 6.0.0.1\n2 GtfScreen { name : string = ; }\n", "line 2, column 31 of 'main.gdata'")]
        [InlineData("@version 6.0.0.1\n2 GtfScreen { link : objectref<A, B> = @1; }\n", "Invalid argument count")]
        public void RefusesAFileItCannotRead(string screen, string expectedMessage)
        {
            var projectFile = Write("demo.gproject", Project60, ("main.gdata", screen));

            var error = Assert.Throws<PersistenceLoadException>(() => Load(projectFile, new ApplicationVersion(6, 0, 0)));

            Assert.Contains(expectedMessage, error.Message);
        }

        /// <summary>
        /// Creates any subfolders a data file name contains, and writes the project file last.
        /// </summary>
        private string Write(string projectName, string project, params (string Name, string Text)[] files)
        {
            foreach (var file in files)
            {
                var path = Path.Combine(_folder, file.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file.Text);
            }

            var projectFile = Path.Combine(_folder, projectName);
            File.WriteAllText(projectFile, project);
            return projectFile;
        }

        /// <summary>
        /// Builds a database, wraps it in a controller and an updating view, then lets the legacy
        /// loader fill the view from the project file under the given stored version.
        /// </summary>
        private IObjectDatabaseView Load(string projectFile, ApplicationVersion storedVersion)
        {
            var factory = _container.GetExportedValue<IObjectDatabaseFactory>();
            var view = factory.CreateUpdatingView(factory.CreateController(factory.CreateDatabase()));
            _container.GetExportedValue<ILegacyLoadService>().Load(view, projectFile, storedVersion);
            return view;
        }

        /// <summary>
        /// The versions are fixed, whatever version was loaded, so every test migrates from
        /// 6.0.0.1200 to 7.0.0.
        /// </summary>
        private void Migrate(IObjectDatabaseView view, string projectFile)
        {
            var controller = _container.GetExportedValue<ILegacyMigrationController>();
            controller.Migrate(new ApplicationVersion(6, 0, 0, 1200), new ApplicationVersion(7, 0, 0), view, projectFile);
        }

        /// <summary>
        /// Follows an object-reference property by name to the object it points to.
        /// </summary>
        private static IObject Child(IObjectDatabaseView view, IObject parent, string name)
        {
            return view.ResolveObject(((ObjectReferenceValue)parent.FindPropertyByName(name).Value).Data);
        }
    }
}
