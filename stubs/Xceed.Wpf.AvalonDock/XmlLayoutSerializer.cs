// Stand-in for Xceed AvalonDock: writes a DockingManager's layout as XML and reads it back. The XML
// keeps the tree of panels and panes and, for each content, its Title, ContentId and anchorable
// settings; the contents' objects are not written. On reading, LayoutSerializationCallback is raised
// for each content so that the caller can supply its object; a content left without one is dropped.
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class LayoutSerializationCallbackEventArgs : EventArgs
    {
        public LayoutSerializationCallbackEventArgs(LayoutContent model)
        {
            Model = model;
        }

        public LayoutContent Model { get; }

        public object Content { get; set; }
    }

    public class XmlLayoutSerializer
    {
        public XmlLayoutSerializer(DockingManager manager)
        {
            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }

        public DockingManager Manager { get; }

        public event EventHandler<LayoutSerializationCallbackEventArgs> LayoutSerializationCallback;

        public void Serialize(Stream stream)
        {
            // Only the root panel's tree is written, in this stub's own element names. AvalonDock
            // writes its LayoutRoot through XmlSerializer, including the auto-hide sides, floating
            // windows and hidden anchorables.
            var document = new XDocument(new XElement(nameof(LayoutRoot), Write(Manager.Layout.RootPanel)));
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false }))
            {
                document.Save(writer);
            }
        }

        public void Deserialize(Stream stream)
        {
            var rootElement = XDocument.Load(stream).Root;
            if (rootElement?.Name.LocalName != nameof(LayoutRoot))
            {
                throw new XmlException($"A layout must start with <{nameof(LayoutRoot)}>.");
            }
            var layout = new LayoutRoot
            {
                RootPanel = rootElement.Elements().Select(Read).OfType<LayoutPanel>().FirstOrDefault()
            };

            // Source items added by the callbacks belong to the contents being read, so the
            // manager must not give them anchorables of their own until the new layout is set.
            Manager.SuspendAnchorablesSourceBinding = true;
            try
            {
                foreach (var content in layout.Descendents().ToList())
                {
                    // These args start with no Content and offer no Cancel. AvalonDock's args
                    // derive from CancelEventArgs and start with the content that had the same
                    // ContentId in the previous layout.
                    var args = new LayoutSerializationCallbackEventArgs(content);
                    LayoutSerializationCallback?.Invoke(this, args);
                    if (args.Content == null)
                    {
                        content.Parent.RemoveChild(content);
                    }
                    else
                    {
                        content.Content = args.Content;
                    }
                }
            }
            finally
            {
                Manager.SuspendAnchorablesSourceBinding = false;
            }
            Manager.Layout = layout;
        }

        private static XElement Write(ILayoutElement element)
        {
            switch (element)
            {
                case LayoutPanel panel:
                    return new XElement(nameof(LayoutPanel),
                        new XAttribute(nameof(LayoutPanel.Orientation), panel.Orientation),
                        panel.Children.Select(Write));
                case ILayoutContentSelector pane:
                    return new XElement(element.GetType().Name,
                        new XAttribute(nameof(pane.SelectedContentIndex), pane.SelectedContentIndex),
                        ((ILayoutContainer)element).Children.Select(Write));
                case LayoutAnchorable anchorable:
                    return new XElement(nameof(LayoutAnchorable), WriteContent(anchorable),
                        new XAttribute(nameof(anchorable.AutoHideWidth), anchorable.AutoHideWidth),
                        new XAttribute(nameof(anchorable.AutoHideMinWidth), anchorable.AutoHideMinWidth),
                        new XAttribute(nameof(anchorable.AutoHideHeight), anchorable.AutoHideHeight),
                        new XAttribute(nameof(anchorable.AutoHideMinHeight), anchorable.AutoHideMinHeight),
                        new XAttribute(nameof(anchorable.IsAutoHidden), anchorable.IsAutoHidden));
                case LayoutContent content:
                    return new XElement(nameof(LayoutDocument), WriteContent(content));
                default:
                    throw new NotSupportedException($"{element?.GetType().Name} cannot be written.");
            }
        }

        private static object[] WriteContent(LayoutContent content)
        {
            return new object[]
            {
                content.Title == null ? null : new XAttribute(nameof(content.Title), content.Title),
                content.ContentId == null ? null : new XAttribute(nameof(content.ContentId), content.ContentId)
            };
        }

        private static ILayoutElement Read(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case nameof(LayoutPanel):
                    var panel = new LayoutPanel { Orientation = ReadEnum(element, nameof(LayoutPanel.Orientation), Orientation.Horizontal) };
                    foreach (var child in element.Elements().Select(Read).OfType<ILayoutPanelElement>())
                    {
                        panel.Children.Add(child);
                    }
                    return panel;
                case nameof(LayoutAnchorablePane):
                    return ReadPane(element, new LayoutAnchorablePane());
                case nameof(LayoutDocumentPane):
                    return ReadPane(element, new LayoutDocumentPane());
                case nameof(LayoutAnchorable):
                    var anchorable = new LayoutAnchorable
                    {
                        AutoHideWidth = ReadDouble(element, nameof(LayoutAnchorable.AutoHideWidth), 0),
                        AutoHideMinWidth = ReadDouble(element, nameof(LayoutAnchorable.AutoHideMinWidth), 100),
                        AutoHideHeight = ReadDouble(element, nameof(LayoutAnchorable.AutoHideHeight), 0),
                        AutoHideMinHeight = ReadDouble(element, nameof(LayoutAnchorable.AutoHideMinHeight), 100),
                        IsAutoHidden = (bool?)element.Attribute(nameof(LayoutAnchorable.IsAutoHidden)) ?? false
                    };
                    return ReadContent(element, anchorable);
                case nameof(LayoutDocument):
                    return ReadContent(element, new LayoutDocument());
                default:
                    throw new XmlException($"<{element.Name.LocalName}> is not a layout element.");
            }
        }

        private static LayoutPaneBase<T> ReadPane<T>(XElement element, LayoutPaneBase<T> pane) where T : LayoutContent
        {
            foreach (var child in element.Elements().Select(Read).OfType<T>())
            {
                pane.Children.Add(child);
            }
            pane.SelectedContentIndex = (int)ReadDouble(element, nameof(pane.SelectedContentIndex), 0);
            return pane;
        }

        private static LayoutContent ReadContent(XElement element, LayoutContent content)
        {
            content.Title = (string)element.Attribute(nameof(LayoutContent.Title));
            content.ContentId = (string)element.Attribute(nameof(LayoutContent.ContentId));
            return content;
        }

        private static double ReadDouble(XElement element, string name, double defaultValue)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? defaultValue : XmlConvert.ToDouble(attribute.Value);
        }

        private static T ReadEnum<T>(XElement element, string name, T defaultValue) where T : struct
        {
            var attribute = element.Attribute(name);
            return attribute == null ? defaultValue : (T)Enum.Parse(typeof(T), attribute.Value);
        }
    }
}
