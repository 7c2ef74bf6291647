// Stand-in for the Studio editor (host program, not in this repository): copy and paste of widgets in the
// Studio's trees. A copied widget (with its properties and children) is pasted as the last child of the target
// widget; pasting it into itself or below itself is refused with PasteSelfReferencingElementException.
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions.Service
{
    public static class WidgetCopy
    {
        public static bool CanCopy(IModelElement element)
        {
            return element is Elements.Widget.Widget widget && !widget.IsRootWidget();
        }

        public static bool CanPaste(IModelElement copied, IModelElement target)
        {
            return CanCopy(copied) && target is IBaseWidget;
        }

        public static IModelElement Paste(IWriteSession session, IModelElement copied, IModelElement target)
        {
            var parent = (IBaseWidget)target;
            if (parent.ToHierarchy().Contains(copied))
            {
                throw new PasteSelfReferencingElementException("A widget cannot be pasted into itself.");
            }

            IWidget copy = Copy((IWidget)copied);
            copy.Name = ModelNames.MakeUnique(copy.Name, parent.Children.Select(child => child.Name));
            copy.Parent = parent;
            parent.Children.Add(copy);
            session.SaveHierarchy(parent);
            return copy;
        }

        /// <summary>The widget with its properties and children, in no parent.</summary>
        internal static IWidget Copy(IWidget widget)
        {
            var copy = new Elements.Widget.Widget(((Elements.Widget.Widget)widget).TypeName) { Name = widget.Name };
            foreach (IWidgetPropertyHandle property in widget.GetProperties())
            {
                copy.SetPropertyValue(copy.FindPropertyByName(property.Name), widget.GetPropertyValue(property));
            }

            foreach (IWidget child in widget.GetChildren())
            {
                IWidget childCopy = Copy(child);
                childCopy.Parent = copy;
                copy.Children.Add(childCopy);
            }

            return copy;
        }
    }
}
