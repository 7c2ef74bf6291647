/*
 * Finds the views and templates whose widgets link to a given datapool item. The constructor
 * collects every property container of the project once, and each query reuses that list. For each
 * container, the query checks each property marked as a datapool link and follows the link chain
 * through the linked items' own values. On a match, it yields the last element in the container's
 * hierarchy that is a widget template, a template instance or of a view type. Results are yielded
 * lazily, so a view with several linking widgets is yielded once per widget.
 */
namespace Jaldanex.Guide.Studio.Language.ImportExport
{
    using System.Collections.Generic;
    using System.Linq;
    using Jaldanex.Guide.Studio.Model.Elements;
    using Jaldanex.Guide.Studio.Model.Elements.Datapool;
    using Jaldanex.Guide.Studio.Model.Elements.Templates;
    using Jaldanex.Guide.Studio.Model.Elements.Value;
    using Jaldanex.Guide.Studio.Model.Elements.Widget;
    using Jaldanex.Guide.Studio.TargetTypes;

    /// <summary>
    /// This class searches for the places in which an IDpItem is used as datapool link.
    /// </summary>
    internal class DatapoolReferencingVisitor
    {
        private readonly IProjectContext _projectContext;
        /// <summary>
        /// Filled once in the constructor, so containers added to the project afterwards are not
        /// searched.
        /// </summary>
        private readonly List<IPropertyContainer> _propertyContainers;

        public DatapoolReferencingVisitor(IProjectContext projectContext)
        {
            _projectContext = projectContext;
            // ToList materialises the collection so that repeated queries do not walk the project
            // again.
            _propertyContainers = _projectContext.Project.Collect<IPropertyContainer>().ToList();
        }

        public IEnumerable<INamedModelElement> GetViewsAndTemplatesWhereDpItemIsUsed(IDpItem datapoolItem)
        {
            foreach (IPropertyContainer propertyContainer in _propertyContainers)
            {
                if (HasWidgetLinkToDpItem(propertyContainer, datapoolItem))
                {
                    // Takes the last matching element in the order ToHierarchy returns. If none
                    // matches, the result is null and nothing is yielded for this container.
                    IModelElement lastViewOrTemplate = propertyContainer.ToHierarchy()
                        .OfType<IModelElement>()
                        .LastOrDefault(IsViewOrTemplate);
                    // Matches that are not named elements are skipped silently.
                    if (lastViewOrTemplate is INamedModelElement namedModelElement)
                    {
                        yield return namedModelElement;
                    }
                }
            }
        }

        private bool HasWidgetLinkToDpItem(IPropertyContainer widget, IDpItem datapoolItem)
        {
            IEnumerable<IWidgetPropertyHandle> properties = widget.GetProperties();
            // Only properties the container itself reports as datapool links take part, and their
            // current values are what get compared.
            IEnumerable<ModelValue> dpValues = properties
                .Where(widget.IsDatapoolLink)
                .Select(widget.GetPropertyValue);
            return IsLinked(dpValues, datapoolItem);
        }

        private bool IsLinked(IEnumerable<ModelValue> values, IDpItem datapoolItem)
        {
            return values.Any(modelValue => IsInLinkChain(modelValue, datapoolItem));
        }

        private bool IsInLinkChain(ModelValue modelValue, IDpItem datapoolItem)
        {
            // Any value that is not a datapool link ends the chain with no match.
            if (!(modelValue is DatapoolLinkModelValueBase linkedModelValue))
            {
                return false;
            }

            // Interfaces cannot overload ==, so this compares object references.
            if (linkedModelValue.Item == datapoolItem)
            {
                return true;
            }

            // Follows the chain one step further. For example, if a value links to item A and A's
            // value links to B, a query for B fails at A and then succeeds on B.
            return IsInLinkChain(linkedModelValue.Item.Value, datapoolItem);
        }

        private bool IsViewOrTemplate(IModelElement me)
        {
            return me is IWidgetTemplate ||
                   me is IWidgetTemplateInstance ||
                   IsView(me);
        }

        private bool IsView(IModelElement me)
        {
            // The type is resolved against the project context on every call, once per hierarchy
            // element tested.
            TypeSystem.IType type = me.ResolveType(_projectContext);
            return type.IsView();
        }
    }
}
