// Stand-in for the Studio editor (host program, not in this repository): the selection a part publishes;
// the Studio's other panels (properties, search) follow the active part's selection.
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Workbench.Selection
{
    public sealed class ModelSelection : IEnumerable<IModelPart>
    {
        public IEnumerator<IModelPart> GetEnumerator() => Parts.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public static readonly ModelSelection Empty = new ModelSelection(Enumerable.Empty<IModelPart>());

        private ModelSelection(IEnumerable<IModelPart> parts)
        {
            Parts = parts.Where(part => part != null).ToList();
        }

        public IReadOnlyList<IModelPart> Parts { get; }

        public static ModelSelection FromParts(params IModelPart[] parts) => new ModelSelection(parts);

        public static ModelSelection FromParts(IEnumerable<IModelPart> parts) => new ModelSelection(parts);
    }

    public static class DefaultSelectionSources
    {
        public const string NamespacesComponent = "studio_namespace_component";
        public const string EventComponent = "studio_events_component";
        public const string DatapoolComponent = "studio_datapool_component";
        public const string ProjectTree = "studio_navigation_project";
        public const string OutlineTree = "studio_navigation_outline";
    }

    public interface ISelectionProducer
    {
        string Source { get; }

        ModelSelection Selection { get; }

        event EventHandler SelectionChanged;
    }

    public class SelectionProducer : ISelectionProducer
    {
        private ModelSelection _selection = ModelSelection.Empty;

        public SelectionProducer(string source)
        {
            Source = source;
        }

        public string Source { get; }

        public event EventHandler SelectionChanged;

        public ModelSelection Selection
        {
            get => _selection;
            set
            {
                _selection = value ?? ModelSelection.Empty;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
