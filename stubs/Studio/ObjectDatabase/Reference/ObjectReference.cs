// Stand-in for the Studio editor (host program, not in this repository): references to an object and
// to a property of an object.
namespace Jaldanex.Guide.Studio.ObjectDatabase.Reference
{
    public sealed class ObjectReference
    {
        /// <summary>Refers to no object.</summary>
        public static readonly ObjectReference NoObject = new ObjectReference(null);

        public ObjectReference(ObjectId objectId)
        {
            ObjectId = objectId;
        }

        public ObjectId ObjectId { get; }

        public static implicit operator ObjectReference(ObjectId objectId)
        {
            return new ObjectReference(objectId);
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectReference other && Equals(ObjectId, other.ObjectId);
        }

        public override int GetHashCode()
        {
            return ObjectId?.GetHashCode() ?? 0;
        }
    }

    public sealed class PropertyReference
    {
        public PropertyReference(ObjectId objectId, int propertyId, string propertyName)
        {
            ObjectId = objectId;
            PropertyId = propertyId;
            PropertyName = propertyName;
        }

        public ObjectId ObjectId { get; }

        public int PropertyId { get; }

        /// <summary>The name when the reference was made; the id decides.</summary>
        public string PropertyName { get; }

        public override bool Equals(object obj)
        {
            return obj is PropertyReference other && Equals(ObjectId, other.ObjectId) && PropertyId == other.PropertyId;
        }

        public override int GetHashCode()
        {
            return (ObjectId?.GetHashCode() ?? 0) * 31 + PropertyId;
        }
    }
}
