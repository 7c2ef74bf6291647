// Stand-in for the Studio editor (host program, not in this repository): the breadcrumb of a model part (the
// names from the project down to the part), filled by the model path controller.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Mvvm
{
    public class ModelPathViewModel : ViewModel, IDisposable
    {
        private IReadOnlyList<string> _items = new string[0];

        public IModelPart Part { get; set; }

        public IReadOnlyList<string> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public void Dispose()
        {
            Part = null;
            Items = new string[0];
        }
    }
}

namespace Jaldanex.Guide.Studio.Workbench.Controller
{
    public interface IModelPathController
    {
        void Init(ModelPathViewModel modelPath, IProjectContext projectContext, IModelPart part);
    }

    [Export(typeof(IModelPathController))]
    public class ModelPathController : IModelPathController
    {
        public void Init(ModelPathViewModel modelPath, IProjectContext projectContext, IModelPart part)
        {
            modelPath.Part = part;
            IModelElement element = part as IModelElement ?? part?.GetNearest<IModelElement>();
            modelPath.Items = element == null
                ? new string[0]
                : element.ToHierarchy().Skip(1).Select(e => e.ToPartName(projectContext)).ToList();
        }
    }
}
