// Stand-in for the Studio editor (host program, not in this repository): hands a drop onto a model element
// to the first exported drop handler that handles it.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Tools.DnD
{
    public interface IModelElementDropController
    {
        bool CanDrop(ModelElementDropEventArgs args);

        Task<IModelElement> Drop(ModelElementDropEventArgs args);
    }

    [Export(typeof(IModelElementDropController))]
    public class ModelElementDropController : IModelElementDropController
    {
        private readonly IEnumerable<IModelElementDropHandler> _handlers;

        [ImportingConstructor]
        public ModelElementDropController([ImportMany] IEnumerable<IModelElementDropHandler> handlers)
        {
            _handlers = handlers;
        }

        public bool CanDrop(ModelElementDropEventArgs args)
        {
            args.ActualDropOrder = args.DropOrder;
            IModelElementDropHandler handler = FindHandler(args);
            return handler != null && handler.CanDrop(args);
        }

        public Task<IModelElement> Drop(ModelElementDropEventArgs args)
        {
            IModelElementDropHandler handler = FindHandler(args);
            return handler != null && handler.CanDrop(args) ? handler.Drop(args) : Task.FromResult<IModelElement>(null);
        }

        private IModelElementDropHandler FindHandler(ModelElementDropEventArgs args)
        {
            return args.TargetElement == null || args.DropData == null ? null : _handlers.FirstOrDefault(h => h.CanHandleElement(args));
        }
    }
}
