/*
 * Exports a small project's texts to XLIFF 1.2 and imports them back through the language services
 * composed by MEF. Each test gets its own temporary folder, which holds a project file with
 * English and German, one language string, one language string list, one plain string and a view
 * that links to the title. ExportGerman writes the German file and loads it back, the tests edit
 * its targets or metadata, and Import saves the edited documents and feeds them to
 * ImportLanguages. GermanTexts then reads the German values back from the model, so import effects
 * are checked on the project rather than on the file.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Jaldanex.Guide.Studio.Language.ImportExport;
using Jaldanex.Guide.Studio.Language.Xliff;
using Jaldanex.Guide.Studio.Model;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Studio.Language.Tests
{
    /// <summary>Export and import of a project's texts as XLIFF 1.2, composed through MEF as the Studio does.</summary>
    public sealed class LanguageImportExportTests : IDisposable
    {
        /// <summary>
        /// Fixed GUIDs, so the asserted trans-unit, group and prop values can be compared as plain
        /// text.
        /// </summary>
        private const string PROJECT = "11111111-1111-1111-1111-111111111111";
        private const string GERMAN = "22222222-2222-2222-2222-222222222222";
        private const string TITLE = "33333333-3333-3333-3333-333333333333";
        private const string SIZES = "44444444-4444-4444-4444-444444444444";
        private static readonly XNamespace X = "urn:oasis:names:tc:xliff:document:1.2";

        private readonly string _folder = Directory.CreateTempSubdirectory("xliff").FullName;
        /// <summary>
        /// The XLIFF assembly supplies the import and export services; FileService is added on its
        /// own because ImportLanguages needs an IFileService.
        /// </summary>
        private readonly CompositionContainer _container = new CompositionContainer(new AggregateCatalog(
            new AssemblyCatalog(typeof(XliffImportExport).Assembly), new TypeCatalog(typeof(FileService))));
        private readonly ProjectContext _project;

        public LanguageImportExportTests()
        {
            string path = Path.Combine(_folder, "project.xml");
            // English is the source language, and German already translates the title only. Volume
            // is a plain string, so it is not a language text. The Main view links Title, which is
            // where the "Used here:Main" note comes from.
            File.WriteAllText(path, $@"<project id='{PROJECT}' name='Coffee'>
  <language id='aaaaaaaa-0000-0000-0000-000000000001' name='English' locale='en-US'/>
  <language id='{GERMAN}' name='German' locale='de-DE'/>
  <item id='{TITLE}' name='Title' type='language_string'><value language='English'>Coffee</value><value language='German'>Kaffee</value></item>
  <item id='{SIZES}' name='Sizes' type='language_stringlist'><value language='English'><string>Small</string><string>Large</string></value></item>
  <item id='55555555-5555-5555-5555-555555555555' name='Volume' type='string'><value>42</value></item>
  <view name='Main'><widget name='Headline'><property name='text' link='Title'/></widget></view>
</project>");
            _project = ProjectFile.Load(path);
        }

        public void Dispose()
        {
            _container.Dispose();
            Directory.Delete(_folder, true);
        }

        private ILanguageImportExportService Service => _container.GetExportedValue<ILanguageImportExportService>();

        private ILanguageImportExport Xliff => _container.GetExportedValue<ILanguageImportExport>();

        private XDocument ExportGerman()
        {
            ILanguage german = _project.Project.Languages.Items.Single(language => language.Name == "German");
            Service.Export(new[] { german }, _project, _folder, Xliff);
            // The output name is built as project name, language name and locale joined by
            // underscores.
            return XDocument.Load(Path.Combine(_folder, "Coffee_German_de-DE.xliff"));
        }

        private LanguageImportResult Import(WriteSession session, params XDocument[] files)
        {
            // Each document gets its own file name, filled0.xliff, filled1.xliff and so on, in
            // argument order; the import log refers to files by these names.
            var paths = files.Select((file, index) => Path.Combine(_folder, $"filled{index}.xliff")).ToList();
            for (int i = 0; i < files.Length; i++)
            {
                files[i].Save(paths[i]);
            }

            return Service.ImportLanguages(session, Xliff, _project, _container.GetExportedValue<IFileService>(), paths);
        }

        private string[] GermanTexts(string itemName)
        {
            IDpItem item = _project.Project.GetAllDpItems().Single(dpItem => dpItem.Name == itemName);
            // The German value is picked by the variant's language id, not by name, so it matches
            // the GERMAN id used in the export metadata.
            ModelValue value = item.GetVariantValues<LanguageTag>().Values.Single(v => v.Variant.Id.ToString() == GERMAN).Value;
            // A string list is returned element by element, and a single string as a one-element
            // array, so both item kinds can be compared the same way.
            return value is ListModelValue list ? list.List.Select(s => ((StringModelValue)s).Value).ToArray() : new[] { ((StringModelValue)value).Value };
        }

        [Fact]
        public void Export_WritesOneFilePerLanguage_WithATransUnitPerLanguageText()
        {
            XDocument xliff = ExportGerman();

            Assert.Single(Directory.GetFiles(_folder, "*.xliff"));
            XElement file = xliff.Root.Element(X + "file");
            // German is the target and English the source, taken from the project's locales.
            Assert.Equal(("de-DE", "en-US", "plaintext"), ((string)file.Attribute("target-language"), (string)file.Attribute("source-language"), (string)file.Attribute("datatype")));
            // Project and target-language ids sit in a group marked translate="no", so translators
            // are not asked to change them.
            XElement metadata = file.Descendants(X + "group").Single(g => (string)g.Attribute("translate") == "no");
            Assert.Equal(PROJECT, (string)metadata.Attribute("id"));
            Assert.Equal(GERMAN, metadata.Descendants(X + "prop").Single(p => (string)p.Attribute("prop-type") == "targetlanguageid").Value);

            // A single text becomes one trans-unit whose id is the item id and whose resname is
            // the item name. The target is prefilled with the existing "Kaffee".
            XElement title = file.Descendants(X + "trans-unit").Single(unit => (string)unit.Attribute("id") == TITLE);
            Assert.Equal(("Title", "Coffee", "Kaffee", "Used here:Main"),
                ((string)title.Attribute("resname"), title.Element(X + "source").Value, title.Element(X + "target").Value, title.Element(X + "note").Value));
            XElement sizes = file.Descendants(X + "group").Single(g => (string)g.Attribute("id") == SIZES);
            // A list becomes a group with the item id, and each entry becomes a unit suffixed with
            // its index, for example SIZES.0 for "Small".
            Assert.Equal(new[] { SIZES + ".0", SIZES + ".1" }, sizes.Elements(X + "trans-unit").Select(unit => (string)unit.Attribute("id")));
            Assert.Equal(new[] { "Small", "Large" }, sizes.Elements(X + "trans-unit").Select(unit => unit.Element(X + "source").Value));
            // Three units in total: one for Title and two for Sizes. Volume produces none.
            Assert.Equal(3, file.Descendants(X + "trans-unit").Count());
        }

        [Fact]
        public void Import_WritesTheTranslationsThroughTheSession_AndLogsTheFile()
        {
            XDocument xliff = ExportGerman();
            // The targets come in export order: Title first, then the two Sizes entries.
            var targets = xliff.Descendants(X + "target").ToList();
            targets[0].Value = "Bohnenkaffee";
            targets[1].Value = "Klein";
            targets[2].Value = "Groß";
            var session = new WriteSession();

            LanguageImportResult result = Import(session, xliff);

            Assert.Equal(new[] { "Bohnenkaffee" }, GermanTexts("Title"));
            Assert.Equal(new[] { "Klein", "Groß" }, GermanTexts("Sizes"));
            // Two saved elements, one for each changed item, even though three units were changed.
            Assert.Equal(2, session.SavedElements.Count);
            Assert.Single(result.Logger.GetSuccessfulImportFiles());
            Assert.StartsWith("LanguageImportLog_", Path.GetFileName(result.LogFileName));
            // The log puts the file name on one line and its outcome on the next.
            Assert.Contains("filled0.xliff" + Environment.NewLine + "Import successful", File.ReadAllText(result.LogFileName));
        }

        [Fact]
        public void Import_RefusesAnotherProjectsFile_AWrongVersion_AndAnUnknownLanguage()
        {
            // The XDocument copy constructor makes deep copies, taken before any edit, so each
            // copy differs from a valid export in exactly one way.
            XDocument otherProject = ExportGerman(), otherVersion = new XDocument(otherProject), otherLanguage = new XDocument(otherProject);
            foreach (XDocument file in new[] { otherProject, otherVersion, otherLanguage })
            {
                // Each file carries a changed translation, so the unchanged "Kaffee" below shows
                // that the refusal, not an empty edit, kept the model as it was.
                file.Descendants(X + "target").First().Value = "Bohnenkaffee";
            }
            // The first group is the metadata group, whose id is checked against the project id.
            otherProject.Descendants(X + "group").First().SetAttributeValue("id", Guid.NewGuid().ToString());
            otherVersion.Root.Element(X + "file").SetAttributeValue("product-version", "1.0.0");
            string unknownLanguage = Guid.NewGuid().ToString();
            otherLanguage.Descendants(X + "prop").Single(p => (string)p.Attribute("prop-type") == "targetlanguageid").Value = unknownLanguage;
            var session = new WriteSession();

            LanguageImportResult result = Import(session, otherProject, otherVersion, otherLanguage);

            // All three files fail separately; none of the refusals stops the others from being
            // checked and logged.
            Assert.Equal(3, result.Logger.GetFailedImportFiles().Count());
            string log = File.ReadAllText(result.LogFileName);
            Assert.Contains("Project ID does not match.", log);
            Assert.Contains("version does not match.", log);
            // The message names the unknown language id after an @ sign and then the locale given
            // in the file.
            Assert.Contains($"Language @{unknownLanguage} (de-DE) not found.", log);
            Assert.Equal(new[] { "Kaffee" }, GermanTexts("Title"));
            Assert.Empty(session.SavedElements);
        }
    }
}
