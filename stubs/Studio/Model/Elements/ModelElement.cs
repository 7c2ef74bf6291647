// Stand-in for the Studio editor (host program, not in this repository): an in-memory model element:
// id, name, type name, parent and children.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public class ModelElement : INamedModelElement, IModelPart
    {
        private readonly List<ModelElement> _children = new List<ModelElement>();
        private readonly List<IList> _lists = new List<IList>();
        private string _name;

        public ModelElement(ObjectId id, string name, string typeName)
        {
            Id = id;
            Name = name;
            TypeName = typeName;
        }

        public ObjectId Id { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string TypeName { get; }

        public IModelElement Parent { get; private set; }

        public IEnumerable<ModelElement> Children => _children;

        public T Add<T>(T child) where T : ModelElement
        {
            child.Parent = this;
            _children.Add(child);
            child.OnPropertyChanged(nameof(Parent));
            return child;
        }

        /// <summary>Adds the child, and puts it into one of this element's typed lists at the index (-1: at the end).</summary>
        public T Add<T>(ModelList<T> list, T child, int index = -1)
        {
            Add((ModelElement)(object)child);
            list.Insert(index < 0 ? list.Count : index, child);
            return child;
        }

        /// <summary>Takes the child from this element and from its typed lists; it is no longer in the model.</summary>
        public void Remove(ModelElement child)
        {
            Detach(child);
            child.LifeCycleChanged?.Invoke(child, new LifeCycleEventArgs(false));
        }

        /// <summary>Takes the child from this element and from its typed lists, to be put elsewhere in the model.</summary>
        internal void Detach(ModelElement child)
        {
            _children.Remove(child);
            foreach (IList list in _lists.Where(list => list.Contains(child)))
            {
                list.Remove(child);
            }

            // Told while the child still lies below this element, so that this element's change stream sees it.
            child.OnPropertyChanged(nameof(Parent));
            child.Parent = null;
        }

        public event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;

        protected ModelList<T> CreateList<T>()
        {
            var list = new ModelList<T>();
            _lists.Add(list);
            return list;
        }

        /// <summary>Raised for a property change of any element, after the element's own event.</summary>
        public static event PropertyChangedEventHandler ModelChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var args = new PropertyChangedEventArgs(propertyName);
            PropertyChanged?.Invoke(this, args);
            ModelChanged?.Invoke(this, args);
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
