// Stand-in for the Studio editor (host program, not in this repository): copies an object and the
// objects below it under new ids; references to other objects are kept.
using System.Collections.Immutable;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    public interface IObjectDatabaseCopier
    {
        /// <returns>The id of the copy.</returns>
        ObjectId Copy(ObjectId id, IUpdatingObjectDatabaseView view, ITransaction transaction);
    }

    [Export(typeof(IObjectDatabaseCopier))]
    public class ObjectDatabaseCopier : IObjectDatabaseCopier
    {
        public ObjectId Copy(ObjectId id, IUpdatingObjectDatabaseView view, ITransaction transaction)
        {
            var source = view.ResolveObject(id);
            var copy = transaction.CreateObject(source.Type);
            foreach (var property in source.Properties)
            {
                transaction.AddProperty(copy.Id, property.Name, CopyValue(property.Value, view, transaction));
            }

            return copy.Id;
        }

        private IValue CopyValue(IValue value, IUpdatingObjectDatabaseView view, ITransaction transaction)
        {
            if (!value.GetChildReferences().Any())
            {
                return value;
            }

            if (value is ObjectReferenceValue single)
            {
                return new ObjectReferenceValue(Copy(single.Data.ObjectId, view, transaction), value.ValueType);
            }

            var list = (ObjectReferenceListValue)value;
            var copies = list.Data.Select(r => r.ObjectId == null ? r : new ObjectReference(Copy(r.ObjectId, view, transaction)));
            return new ObjectReferenceListValue(copies.ToImmutableList(), value.ValueType);
        }
    }
}
