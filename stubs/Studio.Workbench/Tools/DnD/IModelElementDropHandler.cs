// Stand-in for the Studio editor (host program, not in this repository): dropping onto a model element in the
// Studio's editors and trees. The Studio asks each exported handler whether it handles a drop and, if so,
// lets it drop.
using System.Threading.Tasks;
using System.Windows;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Tools.DnD
{
    public interface IModelElementDropHandler
    {
        bool CanHandleElement(ModelElementDropEventArgs args);

        bool CanDrop(ModelElementDropEventArgs args);

        /// <summary>Drops; the task yields the element that was created or moved, or null.</summary>
        Task<IModelElement> Drop(ModelElementDropEventArgs args);
    }

    /// <summary>Where the dropped element goes relative to the target element.</summary>
    public enum DropOrder
    {
        Before,
        Into,
        After
    }

    public class ModelElementDropEventArgs
    {
        public ModelElementDropEventArgs(IProjectContext projectContext, IModelElement targetElement, IDataObject dropData, DropOrder dropOrder)
        {
            ProjectContext = projectContext;
            TargetElement = targetElement;
            DropData = dropData;
            DropOrder = dropOrder;
            ActualDropOrder = dropOrder;
        }

        public IProjectContext ProjectContext { get; set; }

        /// <summary>The element dropped onto.</summary>
        public IModelElement TargetElement { get; set; }

        public IDataObject DropData { get; set; }

        /// <summary>The drop position within the target.</summary>
        public Point Position { get; set; }

        public DropOrder DropOrder { get; set; }

        /// <summary>The order a handler settled on, e.g. Into when the target can only take children.</summary>
        public DropOrder ActualDropOrder { get; set; }

        public bool Handled { get; set; }
    }
}
