// Stand-in for the Studio editor (host program, not in this repository): an in-memory model element:
// id, name, type name, parent and children.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public class ModelElement : INamedModelElement
    {
        private readonly List<ModelElement> _children = new List<ModelElement>();

        public ModelElement(ObjectId id, string name, string typeName)
        {
            Id = id;
            Name = name;
            TypeName = typeName;
        }

        public ObjectId Id { get; }

        public string Name { get; }

        public string TypeName { get; }

        public IModelElement Parent { get; private set; }

        public IEnumerable<ModelElement> Children => _children;

        public T Add<T>(T child) where T : ModelElement
        {
            child.Parent = this;
            _children.Add(child);
            return child;
        }

        public IEnumerable<ModelElement> Descendants()
        {
            return _children.SelectMany(child => new[] { child }.Concat(child.Descendants()));
        }

        public IType ResolveType(IProjectContext projectContext)
        {
            return projectContext.TypeManager.FindType(TypeName);
        }
    }
}
