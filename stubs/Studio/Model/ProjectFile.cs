// Stand-in for the Studio editor (host program, not in this repository): loads a project from, and
// saves it to, a plain XML file, the stand-in's own form, not the Studio's:
//   <project id="GUID" name="...">                                    its root namespace's parts are the project's
//     <language id="GUID" name="English" locale="en-US"/>            the first is the default
//     <eventgroup id="GUID" name="Alarms"/>
//     <item id="GUID" name="Title" type="language_string">            or language_stringlist,
//       <value language="English">Coffee</value>                     string, stringlist, int, float, bool
//       <value language="German"><string>...</string>...</value>    (a list; plain items: <value>)
//     </item>
//     <event id="GUID" name="Start" group="Alarms"><parameter id="GUID" name="code" type="int"/></event>
//     <namespace id="GUID" name="Settings">items, events and namespaces</namespace>
//     <view name="Main"><widget name="Headline" type="GtfLabel"><property name="text" link="Title"/></widget></view>
//   </project>
// A language missing from a language-dependent item gets the default language's value. A link names the item
// after the full name of its namespace below the root ("Settings.Volume"; "Title" in the root namespace). A
// property is a string unless its type says int, float or bool; a widget's type is "widget" unless it says.
// Ids may be left out of namespaces, events, event groups, parameters and widgets.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Resources;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model
{
    public static class ProjectFile
    {
        internal const string LANGUAGE_PREFIX = "language_";

        public static ITypeManager CreateTypeManager()
        {
            return new TypeManager(new IType[]
            {
                new ModelType("string"), new ListModelType("stringlist"),
                new ModelType(LANGUAGE_PREFIX + "string"), new ModelType(LANGUAGE_PREFIX + "stringlist"),
                new WidgetType(TypeExtensions.VIEW), new WidgetType("widget"),
                new ModelType("int"), new ModelType("float"), new ModelType("bool"), new ModelType("font"),
                new ModelType(Namespace.TYPE), new ModelType(Event.TYPE),
                new ModelType(Studio.StandardTypes.TypeExtensions.STATE_MACHINE), new ModelType(Studio.StandardTypes.TypeExtensions.DYNAMIC_STATE_MACHINE),
                new Elements.Templates.TemplateType(Studio.StandardTypes.TypeExtensions.TEMPLATE_GROUP, true),
                new WidgetType("GtfContainer"), new WidgetType("GtfImage"), new WidgetType("GtfMeshWidget"), new WidgetType("GtfImageBasedLight"),
                new WidgetType("GtfLabel") { DefaultValues = { ["font"] = widget => new ElementModelValue(new Font { Parent = widget }) } },
                new WidgetFeature("Rotation"),
            }.Concat(CurveUtils.CurveTypes).ToArray());
        }

        public static ProjectContext Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            var project = new Project(Id(root), (string)root.Attribute("name"));
            var projectContext = new ProjectContext(project, CreateTypeManager()) { Location = Path.GetDirectoryName(Path.GetFullPath(path)) };
            foreach (XElement element in root.Elements("language"))
            {
                project.Add(new Language(Id(element), (string)element.Attribute("name"), (string)element.Attribute("locale")));
            }

            foreach (XElement element in root.Elements("eventgroup"))
            {
                project.Add((ModelList<IEventGroup>)project.EventGroups, new EventGroup(Id(element), (string)element.Attribute("name")));
            }

            LoadNamespace(root, (Namespace)project.RootNamespace, projectContext);
            foreach (XElement element in root.Elements("view"))
            {
                project.Views.Add(LoadWidget(element, project, projectContext));
            }

            return projectContext;
        }

        public static void Save(IProjectContext projectContext, string path)
        {
            var project = (Project)projectContext.Project;
            var root = new XElement("project", new XAttribute("id", project.Id), new XAttribute("name", project.Name));
            root.Add(project.Languages.Items.Select(language => new XElement("language",
                new XAttribute("id", language.Id), new XAttribute("name", language.Name), new XAttribute("locale", language.FormatLocaleString()))));
            root.Add(project.EventGroups.Items.Select(group => new XElement("eventgroup", new XAttribute("id", group.Id), new XAttribute("name", group.Name))));
            SaveNamespace(project.RootNamespace, root);
            root.Add(project.Views.Select(view => SaveWidget(view, projectContext)));
            new XDocument(root).Save(path);
        }

        private static ObjectId Id(XElement element)
        {
            string id = (string)element.Attribute("id");
            return id == null ? new ObjectId() : new ObjectId(id);
        }

        /// <summary>The item's name after the full name of its namespace below the root namespace.</summary>
        private static string LinkName(IDpItem item, IProjectContext projectContext)
        {
            INamespace @namespace = item.GetNamespace();
            return @namespace.IsRoot() ? item.Name : @namespace.ToFullName(projectContext) + "." + item.Name;
        }

        private static void LoadNamespace(XElement element, Namespace @namespace, ProjectContext projectContext)
        {
            foreach (XElement item in element.Elements("item"))
            {
                @namespace.AddPart(LoadItem(item, projectContext));
            }

            foreach (XElement @event in element.Elements("event"))
            {
                @namespace.AddPart(LoadEvent(@event, projectContext));
            }

            foreach (XElement child in element.Elements("namespace"))
            {
                var childNamespace = new Namespace(Id(child), (string)child.Attribute("name"));
                @namespace.AddPart(childNamespace);
                LoadNamespace(child, childNamespace, projectContext);
            }
        }

        private static DpItem LoadItem(XElement element, ProjectContext projectContext)
        {
            string type = (string)element.Attribute("type");
            string valueType = type.StartsWith(LANGUAGE_PREFIX) ? type.Substring(LANGUAGE_PREFIX.Length) : type;
            var item = new DpItem(Id(element), (string)element.Attribute("name"), valueType) { ItemType = projectContext.TypeManager.FindType(valueType) };
            if (type == valueType)
            {
                item.Value = LoadValue(element.Element("value"), type, projectContext.TypeManager);
                return item;
            }

            IProject project = projectContext.Project;
            var values = item.Add(new VariantValues<LanguageTag>(type));
            item.Value = new ElementModelValue(values);
            XElement defaultValue = element.Elements("value").First(value => (string)value.Attribute("language") == project.GetDefaultLanguage().Name);
            foreach (ILanguage language in project.Languages.Items)
            {
                XElement value = element.Elements("value").FirstOrDefault(v => (string)v.Attribute("language") == language.Name) ?? defaultValue;
                values.Add(new VariantValueItem<LanguageTag>(language, LoadValue(value, valueType, projectContext.TypeManager)));
            }

            return item;
        }

        private static Event LoadEvent(XElement element, ProjectContext projectContext)
        {
            var @event = new Event(Id(element), (string)element.Attribute("name"))
            {
                EventGroup = projectContext.Project.EventGroups.Items.FirstOrDefault(group => group.Name == (string)element.Attribute("group"))
            };
            foreach (XElement parameter in element.Elements("parameter"))
            {
                @event.AddParameter(new EventParameter(Id(parameter), (string)parameter.Attribute("name"),
                    projectContext.TypeManager.FindType((string)parameter.Attribute("type"))));
            }

            return @event;
        }

        private static ModelValue LoadValue(XElement value, string type, ITypeManager typeManager)
        {
            switch (type)
            {
                case "stringlist":
                    return new ListModelValue((IListType)typeManager.FindType(type), value.Elements("string").Select(s => new StringModelValue(s.Value)));
                case "int":
                    return new IntModelValue(int.Parse(value.Value, CultureInfo.InvariantCulture));
                case "float":
                    return new FloatModelValue(float.Parse(value.Value, CultureInfo.InvariantCulture));
                case "bool":
                    return BoolModelValue.FromBool(value.Value == "true");
                default:
                    return new StringModelValue(value.Value);
            }
        }

        private static Widget LoadWidget(XElement element, IModelElement parent, ProjectContext projectContext)
        {
            var widget = new Widget((string)element.Attribute("type") ?? element.Name.LocalName)
            {
                Id = Id(element), Name = (string)element.Attribute("name"), Parent = parent
            };
            foreach (XElement property in element.Elements("property"))
            {
                string link = (string)property.Attribute("link");
                widget.SetPropertyValue(widget.FindPropertyByName((string)property.Attribute("name")), link != null
                    ? new DatapoolLinkModelValue(projectContext.Project.GetAllDpItems().First(item => LinkName(item, projectContext) == link))
                    : LoadValue(property, (string)property.Attribute("type"), projectContext.TypeManager));
            }

            foreach (XElement child in element.Elements("widget"))
            {
                widget.Children.Add(LoadWidget(child, widget, projectContext));
            }

            return widget;
        }

        private static XElement SaveNamespace(INamespace @namespace, XElement element)
        {
            element.Add(@namespace.DpItems.Items.Select(SaveItem));
            element.Add(@namespace.Events.Items.Select(SaveEvent));
            element.Add(@namespace.Namespaces.Select(child =>
                SaveNamespace(child, new XElement("namespace", new XAttribute("id", child.Id), new XAttribute("name", child.Name)))));
            return element;
        }

        private static XElement SaveItem(IDpItem item)
        {
            string type = ((DpItem)item).TypeName;
            IVariantValues<LanguageTag> values = item.GetVariantValues<LanguageTag>();
            var element = new XElement("item", new XAttribute("id", item.Id), new XAttribute("name", item.Name),
                new XAttribute("type", values == null ? type : LANGUAGE_PREFIX + type));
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

        private static XElement SaveEvent(IEvent @event)
        {
            return new XElement("event", new XAttribute("id", @event.Id), new XAttribute("name", @event.Name),
                @event.EventGroup == null ? null : new XAttribute("group", @event.EventGroup.Name),
                @event.Parameters.Select(parameter => new XElement("parameter",
                    new XAttribute("id", parameter.Id), new XAttribute("name", parameter.Name), new XAttribute("type", parameter.Type.Name))));
        }

        private static XElement SaveValue(ModelValue value, params object[] attributes)
        {
            var element = new XElement("value", attributes);
            switch (value)
            {
                case ListModelValue list:
                    element.Add(list.List.Select(s => new XElement("string", ((StringModelValue)s).Value)));
                    break;
                case IntModelValue number:
                    element.Value = number.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case FloatModelValue number:
                    element.Value = number.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case BoolModelValue flag:
                    element.Value = flag.Value ? "true" : "false";
                    break;
                default:
                    element.Value = ((StringModelValue)value).Value ?? string.Empty;
                    break;
            }

            return element;
        }

        /// <summary>The type of a property value that is no string, or null.</summary>
        private static XAttribute TypeAttribute(ModelValue value)
        {
            string type = value is IntModelValue ? "int" : value is FloatModelValue ? "float" : value is BoolModelValue ? "bool" : (value as ListModelValue)?.Type.Name;
            return type == null ? null : new XAttribute("type", type);
        }

        private static XElement SaveWidget(IWidget widget, IProjectContext projectContext)
        {
            string typeName = ((Widget)widget).TypeName;
            var element = new XElement(typeName == TypeExtensions.VIEW ? TypeExtensions.VIEW : "widget",
                new XAttribute("id", widget.Id), new XAttribute("name", widget.Name));
            if (typeName != element.Name.LocalName)
            {
                element.Add(new XAttribute("type", typeName));
            }

            foreach (IWidgetPropertyHandle property in widget.GetProperties())
            {
                ModelValue value = widget.GetPropertyValue(property);
                var name = new XAttribute("name", property.Name);
                XElement propertyElement = value is DatapoolLinkModelValueBase link
                    ? new XElement("property", name, new XAttribute("link", LinkName(link.Item, projectContext)))
                    : SaveValue(value, name, TypeAttribute(value));
                propertyElement.Name = "property";
                element.Add(propertyElement);
            }

            element.Add(widget.GetChildren().Select(child => SaveWidget(child, projectContext)));
            return element;
        }
    }
}
