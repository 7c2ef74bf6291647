/*
 * Pairs a model element with header text for a context menu heading. When given a template
 * instance whose parent is an IChildOrReference of IWidget, it shows the instance's template
 * instead of the instance. Equality and hash code cover both the element and the text.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    public class ContextHeaderViewModel : BindableBase
    {
        #region Properties

        public INamedModelElement Element { get; }

        public string Header { get; }

        #endregion

        #region Constructor(s) & destructor

        public ContextHeaderViewModel(IWidget widgetTree, string header)
        {
            Element = GetElement(widgetTree);
            Header = header;
        }

        /// <summary>
        /// For example, a template instance placed as a child or reference of another widget yields
        /// its template, while a plain widget, or a template instance with any other kind of
        /// parent, is returned unchanged.
        /// </summary>
        private INamedModelElement GetElement(IWidget widgetTree)
        {
            if (widgetTree is IWidgetTemplateInstance widgetTemplateInstance)
            {
                if (widgetTemplateInstance.Parent is IChildOrReference<IWidget>)
                {
                    return widgetTemplateInstance.Template;
                }
            }

            return widgetTree;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            var other = obj as ContextHeaderViewModel;

            // Element is compared with the default equality comparer, so a null Element is allowed
            // on either side.
            return other != null &&
                   System.Collections.Generic.EqualityComparer<INamedModelElement>.Default.Equals(Element, other.Element) &&
                   Header == other.Header;
        }

        public override int GetHashCode()
        {
            // Combines the two hashes with a factor of 31, so swapping the values between the two
            // fields gives a different result. The default comparers return 0 for a null value.
            var hashCode = System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Header)
                           + 31 * System.Collections.Generic.EqualityComparer<INamedModelElement>.Default.GetHashCode(Element);
            return hashCode;
        }

        #endregion
    }
}
