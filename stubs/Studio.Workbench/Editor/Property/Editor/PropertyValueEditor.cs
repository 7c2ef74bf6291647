// Stand-in for the Studio editor (host program, not in this repository): the editor of a property's value
// (e.g. the condition of a view transition animation) or of a datapool item's value; the stand-in shows the value as text.
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Editor.Property.Editor
{
    public interface IValueEditorViewModel : IViewModel
    {
        string Text { get; }
    }

    public interface IValueEditorProvider
    {
        IValueEditorViewModel CreateEditor(IProjectContext projectContext, IPropertyContainer container, IWidgetPropertyHandle property);

        /// <summary>The editor of a datapool item's value, as the datapool panel shows it.</summary>
        IValueEditorViewModel CreateEditor(IProjectContext projectContext, IDpItem item);
    }

    [Export(typeof(IValueEditorProvider))]
    public class ValueEditorProvider : IValueEditorProvider
    {
        public IValueEditorViewModel CreateEditor(IProjectContext projectContext, IPropertyContainer container, IWidgetPropertyHandle property)
        {
            return new PropertyValueEditorViewModel(container, property);
        }

        public IValueEditorViewModel CreateEditor(IProjectContext projectContext, IDpItem item)
        {
            return new ValueEditorViewModel(item);
        }
    }

    public class PropertyValueEditorViewModel : ViewModel, IValueEditorViewModel
    {
        private readonly IPropertyContainer _container;
        private readonly IWidgetPropertyHandle _property;

        public PropertyValueEditorViewModel(IPropertyContainer container, IWidgetPropertyHandle property)
        {
            _container = container;
            _property = property;
        }

        public string Text
        {
            get
            {
                switch (_container.GetPropertyValue(_property))
                {
                    case BoolModelValue flag:
                        return flag.Value.ToString();
                    case IntModelValue number:
                        return number.Value.ToString(CultureInfo.CurrentCulture);
                    case FloatModelValue number:
                        return number.Value.ToString(CultureInfo.CurrentCulture);
                    case StringModelValue text:
                        return text.Value;
                    case DatapoolLinkModelValue link:
                        return "\u2192 " + link.Item?.Name;
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
