// Stand-in for the Studio editor (host program, not in this repository): linking widget properties (e.g. an
// animation curve's target) to another widget property or to a datapool item.
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions.Widget
{
    public partial class WidgetService
    {
        public void SetWidgetPropertyLink(IWriteSession session, IProjectContext projectContext, IPropertyContainer container, IWidgetPropertyHandle property,
            IPropertyContainer targetContainer, IWidgetPropertyHandle targetProperty)
        {
            container.SetPropertyValue(property, new PropertyLinkModelValue(targetContainer, targetProperty));
            session.Save(container);
        }

        public void SetDatapoolLink(IWriteSession session, IProjectContext projectContext, IPropertyContainer container, IWidgetPropertyHandle property,
            IDpItem item, ModelValue index)
        {
            container.SetPropertyValue(property, new DatapoolLinkModelValue(item));
            session.Save(container);
        }
    }
}
