// Stand-in for the Studio editor (host program, not in this repository): the changes a version holds, and
// the walker that tells whether any object of a tree is among a set of changed objects.
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.ObjectDatabase.Change
{
    public interface IChange
    {
        ObjectId ObjectId { get; }
    }

    public class ObjectChange : IChange
    {
        public ObjectChange(ObjectId objectId)
        {
            ObjectId = objectId;
        }

        public ObjectId ObjectId { get; }
    }

    public class ObjectTreeChangeDetector : ObjectDatabaseWalker
    {
        private readonly ISet<ObjectId> _changeSet;

        public ObjectTreeChangeDetector(IObjectDatabaseView view, ISet<ObjectId> changeSet) : base(view)
        {
            _changeSet = changeSet;
        }

        public bool ChangeDetected { get; private set; }

        protected override WalkerResult EnterObject(IObject obj)
        {
            ChangeDetected = _changeSet.Contains(obj.Id);
            return ChangeDetected ? WalkerResult.Stop : WalkerResult.Continue;
        }
    }
}
