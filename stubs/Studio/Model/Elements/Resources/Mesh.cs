// Stand-in for the Studio editor (host program, not in this repository): resources that widget properties
// hold: a mesh file and an image-based-light file.
using System.ComponentModel;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Resources
{
    public class Mesh : IModelElement
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;

        /// <summary>The mesh file, relative to the project folder.</summary>
        public string File { get; set; }

        public ObjectId Id { get; set; }

        public IModelElement Parent { get; set; }

        public IType ResolveType(IProjectContext projectContext)
        {
            return projectContext.TypeManager.FindType("mesh");
        }
    }

    public class IBL : IModelElement
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;

        /// <summary>The image-based-light file, relative to the project folder.</summary>
        public string File { get; set; }

        public ObjectId Id { get; set; }

        public IModelElement Parent { get; set; }

        public IType ResolveType(IProjectContext projectContext)
        {
            return projectContext.TypeManager.FindType("ibl");
        }
    }
}
