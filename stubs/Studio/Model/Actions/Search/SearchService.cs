// Stand-in for the Studio editor (host program, not in this repository): searching a project's model. The
// text search finds the named parts whose name holds the text (any case); the reference search finds what
// refers to a part (a property linked to a datapool item, a transition's event, a template instance's
// template) and gives each as a ReferencePart: the referenced part, with the referencing part (the transition,
// the template instance, the widget's property) as its parent.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Actions.Search
{
    public class SearchOptions
    {
        public bool MatchCase { get; set; }
    }

    public interface ISearchService
    {
        Task<IEnumerable<IModelPart>> SearchAsync(IProjectContext projectContext, string text, SearchOptions options);

        Task<IEnumerable<IModelPart>> ReferenceSearchAsync(IProjectContext projectContext, IModelPart part, SearchOptions options);
    }

    [Export(typeof(ISearchService))]
    public class SearchService : ISearchService
    {
        public Task<IEnumerable<IModelPart>> SearchAsync(IProjectContext projectContext, string text, SearchOptions options)
        {
            var comparison = options?.MatchCase == true ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return Task.Run(() => (IEnumerable<IModelPart>)Walk(projectContext.Project)
                .Where(part => part is INamedModelElement named && named.Name != null && named.Name.IndexOf(text, comparison) >= 0)
                .ToList());
        }

        public Task<IEnumerable<IModelPart>> ReferenceSearchAsync(IProjectContext projectContext, IModelPart part, SearchOptions options)
        {
            return Task.Run(() => (IEnumerable<IModelPart>)Walk(projectContext.Project)
                .SelectMany(element => ReferringParts(element, part))
                .Select(referring => new ReferencePart(part) { Parent = referring })
                .ToList());
        }

        private static IEnumerable<IModelPart> ReferringParts(IModelElement element, IModelPart part)
        {
            switch (element)
            {
                case ITransitionBase transition:
                    return ReferenceEquals(transition.Event, part) ? new[] { element } : Enumerable.Empty<IModelPart>();
                case IWidgetTemplateInstance instance when ReferenceEquals(instance.Template, part):
                    return new[] { element };
                case IPropertyContainer container:
                    return container.GetProperties().Where(p => container.GetPropertyValue(p) is DatapoolLinkModelValueBase link
                                                                && ReferenceEquals(link.Item, part));
                default:
                    return Enumerable.Empty<IModelPart>();
            }
        }

        /// <summary>The element and every element below it: children, a project's views, widgets, a template's root widget.</summary>
        public static IEnumerable<IModelElement> Walk(IModelElement root)
        {
            var visited = new HashSet<IModelElement>();
            var pending = new Stack<IModelElement>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                IModelElement element = pending.Pop();
                if (element == null || !visited.Add(element))
                {
                    continue;
                }

                yield return element;
                IEnumerable<IModelElement> children = (element as ModelElement)?.Children ?? Enumerable.Empty<IModelElement>();
                if (element is IBaseWidget widget)
                {
                    children = children.Concat(widget.Children);
                }

                if (element is Project project)
                {
                    children = children.Concat(project.Views);
                }

                if (element is IWidgetTemplate template)
                {
                    children = children.Concat(new IModelElement[] { template.Root });
                }

                foreach (IModelElement child in children.Reverse())
                {
                    pending.Push(child);
                }
            }
        }
    }
}
