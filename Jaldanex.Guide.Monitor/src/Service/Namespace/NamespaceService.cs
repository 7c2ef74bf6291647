/*
 * Answers questions about the namespace tree of the loaded model: its root, a namespace by id, one
 * reached by a path of names, and the ancestors leading to a given namespace. Every lookup reads
 * the model service's Model, which throws when no model is loaded.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Service.Namespace
{
    [Export(typeof(INamespaceService))]
    internal class NamespaceService : INamespaceService
    {
        private readonly IModelService _modelService;

        [ImportingConstructor]
        public NamespaceService(IModelService modelService)
        {
            _modelService = modelService;
        }
        
        public Model.Namespace GetRootNamespace()
        {
            Model.Namespace root = _modelService.Model.NamespaceRoot;
            return root;
        }

        public Model.Namespace GetNamespace(string id)
        {
            Model.Namespace root = GetRootNamespace();
            if (root == null)
            {
                return null;
            }
            // Searches the whole tree, root included, and returns the first namespace whose id
            // matches, or null.
            return ListUtils.Flatten(new[] { root }, child => child.Children)
                            .FirstOrDefault(ns => ns.Id.Equals(id));
        }

        public Model.Namespace FindNamespace(IEnumerable<string> namespacePath)
        {
            Model.Namespace currentNamespace =  _modelService.Model.NamespaceRoot;
            if (ListUtils.IsEmpty(namespacePath))
            {
                return currentNamespace;
            }

            foreach (var parentName in namespacePath)
            {
                // Each name is matched only among the current namespace's direct children, so the
                // names must follow the tree downward from the root. For example, ["a", "b"]
                // reaches child b of the top-level child a.
                Model.Namespace child = currentNamespace.Children.FirstOrDefault(x => x.Name.Equals(parentName));
                if (child == null)
                {
                    return null;
                }
                currentNamespace = child;
            }
            return currentNamespace;
        }

        public IEnumerable<Model.Namespace> GetNamespacePath(Model.Namespace @namespace)
        {
            Model.Namespace root = GetRootNamespace();
            if (root == null)
            {
                return Enumerable.Empty<Model.Namespace>();
            }
            var path = new Stack<Model.Namespace>();
            path.Push(root);
            bool found = FindMatchingChildPath(root, path, @namespace);
            if (!found)
            {
                return Enumerable.Empty<Model.Namespace>();
            }
            // The stack holds the root first and the match last. Reversing it gives root-to-match
            // order and Skip(1) drops the root, so a search for B in root>A>B yields A, B.
            return path.Reverse().Skip(1);
        }

        private bool FindMatchingChildPath(Model.Namespace parent, Stack<Model.Namespace> path, Model.Namespace childToMatch)
        {
            // Direct children are checked by id before descending, so the shallowest match along a
            // branch wins. The root itself is never compared, so searching for it returns an empty
            // path.
            Model.Namespace child = parent.Children.FirstOrDefault(ns => ns.Id == childToMatch.Id);
            if (child != null)
            {
                path.Push(child);
                return true;
            }
            foreach (Model.Namespace childNamespace in parent.Children)
            {
                path.Push(childNamespace);
                if (FindMatchingChildPath(childNamespace, path, childToMatch))
                {
                    return true;
                }
                // Pop undoes the push when a branch holds no match, which keeps the stack equal to
                // the path being explored.
                path.Pop();
            }
            return false;
        }
    }
}
