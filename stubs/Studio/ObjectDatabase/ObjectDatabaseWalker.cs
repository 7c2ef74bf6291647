// Stand-in for the Studio editor (host program, not in this repository): walks the object tree of a
// view depth first (objects, their properties, the child objects the properties hold), and deletes
// object trees.
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    public enum WalkerResult
    {
        Continue,
        Ok = Continue,
        Stop
    }

    public abstract class ObjectDatabaseWalker
    {
        protected ObjectDatabaseWalker(IObjectDatabaseView view)
        {
            View = view;
        }

        protected IObjectDatabaseView View { get; }

        /// <summary>Walks the tree below the database's root.</summary>
        public void Walk()
        {
            Walk(View.Controller.Database.Root);
        }

        public void Walk(ObjectId root)
        {
            var obj = View.ResolveObject(root);
            if (obj != null)
            {
                Walk(obj, new HashSet<ObjectId> { obj.Id });
            }
        }

        private WalkerResult Walk(IObject obj, ISet<ObjectId> visited)
        {
            if (EnterObject(obj) == WalkerResult.Stop)
            {
                return WalkerResult.Stop;
            }

            // The properties are taken after EnterObject, which may change them.
            foreach (var property in obj.Properties.ToList())
            {
                if (EnterProperty(obj, property) == WalkerResult.Stop)
                {
                    return WalkerResult.Stop;
                }

                foreach (var reference in property.Value.GetChildReferences().ToList())
                {
                    var child = View.ResolveObject(reference);
                    if (child != null && visited.Add(child.Id) && Walk(child, visited) == WalkerResult.Stop)
                    {
                        return WalkerResult.Stop;
                    }
                }

                if (ExitProperty(obj, property) == WalkerResult.Stop)
                {
                    return WalkerResult.Stop;
                }
            }

            return ExitObject(obj);
        }

        protected virtual WalkerResult EnterObject(IObject obj)
        {
            return WalkerResult.Continue;
        }

        protected virtual WalkerResult ExitObject(IObject obj)
        {
            return WalkerResult.Continue;
        }

        protected virtual WalkerResult EnterProperty(IObject obj, IProperty prop)
        {
            return WalkerResult.Continue;
        }

        protected virtual WalkerResult ExitProperty(IObject obj, IProperty prop)
        {
            return WalkerResult.Continue;
        }
    }

    /// <summary>Deletes an object and the objects below it, in the given transaction.</summary>
    public class ObjectTreeDeleter : ObjectDatabaseWalker
    {
        private readonly ITransaction _transaction;

        public ObjectTreeDeleter(IObjectDatabaseView view, ITransaction transaction)
            : base(view)
        {
            _transaction = transaction;
        }

        protected override WalkerResult ExitObject(IObject obj)
        {
            ((IObjectDeleter)_transaction).DeleteObject(obj.Id);
            return WalkerResult.Continue;
        }
    }
}
