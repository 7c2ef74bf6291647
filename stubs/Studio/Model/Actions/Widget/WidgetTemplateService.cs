// Stand-in for the Studio editor (host program, not in this repository): creating widget templates (of a
// widget type, or as a copy of a template) and moving widgets among their siblings or into another widget.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Actions.Widget
{
    public partial class WidgetService
    {
        public IWidgetTemplate CreateTemplate(IWriteSession session, IProjectContext projectContext, INamespace @namespace,
            ITemplateType templateType)
        {
            var root = new Elements.Widget.Widget(templateType.Name) { Name = templateType.Name };
            return AddTemplate(session, @namespace, templateType.Name, root);
        }

        public IWidgetTemplate CreateTemplateTemplate(IWriteSession session, IProjectContext projectContext, INamespace @namespace,
            IWidgetTemplate template)
        {
            return AddTemplate(session, @namespace, template.Name, Service.WidgetCopy.Copy(template.Root));
        }

        /// <summary>A widget may not move into itself or below itself.</summary>
        public bool CanMoveWidget(IProjectContext projectContext, IWidget widget, IWidget newParent, int index)
        {
            return newParent is IBaseWidget && index >= 0 && !newParent.ToHierarchy().Contains(widget);
        }

        public void MoveWidget(IWriteSession session, IProjectContext projectContext, IWidget widget, IWidget newParent, int index)
        {
            IList<IWidget> oldChildren = ((IWidget)widget.Parent).GetChildren();
            oldChildren.Remove(widget);
            IList<IWidget> children = newParent.GetChildren();
            children.Insert(System.Math.Min(index, children.Count), widget);
            widget.Parent = newParent;
            session.SaveHierarchy(newParent);
        }

        private static IWidgetTemplate AddTemplate(IWriteSession session, INamespace @namespace, string name, IWidget root)
        {
            string uniqueName = ModelNames.MakeUnique(name, @namespace.Templates.Select(t => t.Name));
            var template = new WidgetTemplate(new ObjectId(), uniqueName, root);
            ((Namespace)@namespace).Add((ModelList<IWidgetTemplate>)@namespace.Templates, (IWidgetTemplate)template);
            session.SaveHierarchy(@namespace);
            return template;
        }
    }
}
