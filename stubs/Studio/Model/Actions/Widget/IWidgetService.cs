// Stand-in for the Studio editor (host program, not in this repository): creating widgets in a write
// session and linking their properties. In the stand-in a widget is created by its type name and put among
// its parent's children.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.TargetTypes;

namespace Jaldanex.Guide.Studio.Model.Actions.Widget
{
    public interface IWidgetService
    {
        /// <summary>Creates a widget of the type under the parent at the index (-1: at the end), at x/y; init runs before it is saved.</summary>
        IWidget CreateWidget(IWriteSession session, IProjectContext projectContext, IWidget parent, IWidgetType widgetType,
            string name, int x, int y, int index, Action<IWidget> init);

        /// <summary>Links the property to another widget property.</summary>
        void SetWidgetPropertyLink(IWriteSession session, IProjectContext projectContext, IPropertyContainer container, IWidgetPropertyHandle property,
            IPropertyContainer targetContainer, IWidgetPropertyHandle targetProperty);

        /// <summary>Links the property to a datapool item (the index into a list item; null: the whole item).</summary>
        void SetDatapoolLink(IWriteSession session, IProjectContext projectContext, IPropertyContainer container, IWidgetPropertyHandle property,
            Elements.Datapool.IDpItem item, Elements.Value.ModelValue index);

        IWidgetTemplate CreateTemplate(IWriteSession session, IProjectContext projectContext, INamespace @namespace,
            Jaldanex.Guide.Studio.TypeSystem.ITemplateType templateType);

        /// <summary>Creates a template as a copy of the template.</summary>
        IWidgetTemplate CreateTemplateTemplate(IWriteSession session, IProjectContext projectContext, INamespace @namespace,
            IWidgetTemplate template);

        bool CanMoveWidget(IProjectContext projectContext, IWidget widget, IWidget newParent, int index);

        /// <summary>Moves the widget under the new parent at the index (counted without the widget).</summary>
        void MoveWidget(IWriteSession session, IProjectContext projectContext, IWidget widget, IWidget newParent, int index);
    }

    [Export(typeof(IWidgetService))]
    public partial class WidgetService : IWidgetService
    {
        public IWidget CreateWidget(IWriteSession session, IProjectContext projectContext, IWidget parent, IWidgetType widgetType,
            string name, int x, int y, int index, Action<IWidget> init)
        {
            var widget = new Elements.Widget.Widget(widgetType?.Name) { Name = name ?? widgetType?.Name, Parent = parent };
            widget.SetPropertyValue(widget.FindPropertyByName("x"), new Elements.Value.IntModelValue(x));
            widget.SetPropertyValue(widget.FindPropertyByName("y"), new Elements.Value.IntModelValue(y));
            (widgetType as WidgetType)?.SetDefaultValues(widget);
            IList<IWidget> children = parent.GetChildren();
            children.Insert(index < 0 || index > children.Count ? children.Count : index, widget);
            init?.Invoke(widget);
            session.SaveHierarchy(widget);
            return widget;
        }
    }
}
