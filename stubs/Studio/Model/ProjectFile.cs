// Stand-in for the Studio editor (host program, not in this repository): loads a project from, and
// saves it to, a plain XML file, the stand-in's own form, not the Studio's:
//   <project id="GUID" name="...">
//     <language id="GUID" name="English" locale="en-US"/>            the first is the default
//     <item id="GUID" name="Title" type="language_string">            or language_stringlist,
//       <value language="English">Coffee</value>                     string, stringlist
//       <value language="German"><string>...</string>...</value>    (a list; plain items: <value>)
//     </item>
//     <view name="Main"><widget name="Headline"><property name="text" link="Title"/></widget></view>
//   </project>
// A language missing from a language-dependent item gets the default language's value.
using System.Linq;
using System.Xml.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model
{
    public static class ProjectFile
    {
        private const string LANGUAGE_PREFIX = "language_";

        public static ITypeManager CreateTypeManager()
        {
            return new TypeManager(
                new ModelType("string"), new ListModelType("stringlist"),
                new ModelType(LANGUAGE_PREFIX + "string"), new ModelType(LANGUAGE_PREFIX + "stringlist"),
                new ModelType(TypeExtensions.VIEW), new ModelType("widget"),
                new ModelType("int"), new ModelType("float"), new ModelType("bool"), new ModelType("font"),
                new ModelType(Namespace.TYPE), new ModelType(Event.TYPE),
                new ModelType(Studio.StandardTypes.TypeExtensions.STATE_MACHINE), new ModelType(Studio.StandardTypes.TypeExtensions.DYNAMIC_STATE_MACHINE),
                new Elements.Templates.TemplateType(Studio.StandardTypes.TypeExtensions.TEMPLATE_GROUP, true));
        }

        public static ProjectContext Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            var typeManager = CreateTypeManager();
            var project = new Project(Id(root), (string)root.Attribute("name"));
            foreach (XElement element in root.Elements("language"))
            {
                project.Add(new Language(Id(element), (string)element.Attribute("name"), (string)element.Attribute("locale")));
            }

            foreach (XElement element in root.Elements("item"))
            {
                project.Add(LoadItem(element, project, typeManager));
            }

            foreach (XElement element in root.Elements("view"))
            {
                project.Add(LoadWidget(element, project));
            }

            return new ProjectContext(project, typeManager);
        }

        public static void Save(IProjectContext projectContext, string path)
        {
            var project = (Project)projectContext.Project;
            var root = new XElement("project", new XAttribute("id", project.Id), new XAttribute("name", project.Name));
            root.Add(project.Languages.Items.Select(language => new XElement("language",
                new XAttribute("id", language.Id), new XAttribute("name", language.Name), new XAttribute("locale", language.FormatLocaleString()))));
            root.Add(project.Children.OfType<DpItem>().Select(SaveItem));
            root.Add(project.Children.OfType<WidgetElement>().Select(SaveWidget));
            new XDocument(root).Save(path);
        }

        private static ObjectId Id(XElement element)
        {
            return new ObjectId((string)element.Attribute("id"));
        }

        private static DpItem LoadItem(XElement element, Project project, ITypeManager typeManager)
        {
            string type = (string)element.Attribute("type");
            var item = new DpItem(Id(element), (string)element.Attribute("name"), type);
            if (!type.StartsWith(LANGUAGE_PREFIX))
            {
                item.Value = LoadValue(element.Element("value"), type, typeManager);
                return item;
            }

            var values = item.Add(new VariantValues<LanguageTag>(type));
            item.Value = new ElementModelValue(values);
            XElement defaultValue = element.Elements("value").First(value => (string)value.Attribute("language") == project.GetDefaultLanguage().Name);
            foreach (ILanguage language in project.Languages.Items)
            {
                XElement value = element.Elements("value").FirstOrDefault(v => (string)v.Attribute("language") == language.Name) ?? defaultValue;
                values.Add(new VariantValueItem<LanguageTag>(language, LoadValue(value, type.Substring(LANGUAGE_PREFIX.Length), typeManager)));
            }

            return item;
        }

        private static ModelValue LoadValue(XElement value, string type, ITypeManager typeManager)
        {
            if (type == "stringlist")
            {
                return new ListModelValue((IListType)typeManager.FindType(type), value.Elements("string").Select(s => new StringModelValue(s.Value)));
            }

            return new StringModelValue(value.Value);
        }

        private static WidgetElement LoadWidget(XElement element, Project project)
        {
            var widget = new WidgetElement((string)element.Attribute("name"), element.Name.LocalName);
            foreach (XElement property in element.Elements("property"))
            {
                string link = (string)property.Attribute("link");
                widget.Properties[new WidgetPropertyHandle((string)property.Attribute("name"))] = link != null
                    ? new DatapoolLinkModelValue(project.GetAllDpItems().First(item => item.Name == link))
                    : (ModelValue)new StringModelValue(property.Value);
            }

            foreach (XElement child in element.Elements("widget"))
            {
                widget.Add(LoadWidget(child, project));
            }

            return widget;
        }

        private static XElement SaveItem(DpItem item)
        {
            var element = new XElement("item", new XAttribute("id", item.Id), new XAttribute("name", item.Name), new XAttribute("type", item.TypeName));
            IVariantValues<LanguageTag> values = item.GetVariantValues<LanguageTag>();
            if (values == null)
            {
                element.Add(SaveValue(item.Value));
            }
            else
            {
                element.Add(values.Values.Select(value => SaveValue(value.Value, new XAttribute("language", ((ILanguage)value.Variant).Name))));
            }

            return element;
        }

        private static XElement SaveValue(ModelValue value, params object[] attributes)
        {
            var element = new XElement("value", attributes);
            if (value is ListModelValue list)
            {
                element.Add(list.List.Select(s => new XElement("string", ((StringModelValue)s).Value)));
            }
            else
            {
                element.Value = ((StringModelValue)value).Value ?? string.Empty;
            }

            return element;
        }

        private static XElement SaveWidget(WidgetElement widget)
        {
            var element = new XElement(widget.TypeName, new XAttribute("name", widget.Name));
            foreach (var property in widget.Properties)
            {
                var propertyElement = new XElement("property", new XAttribute("name", property.Key.Name));
                if (property.Value is DatapoolLinkModelValueBase link)
                {
                    propertyElement.Add(new XAttribute("link", link.Item.Name));
                }
                else
                {
                    propertyElement.Value = ((StringModelValue)property.Value).Value;
                }

                element.Add(propertyElement);
            }

            element.Add(widget.Children.OfType<WidgetElement>().Select(SaveWidget));
            return element;
        }
    }
}
