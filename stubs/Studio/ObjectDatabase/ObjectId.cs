// Stand-in for the Studio editor (host program, not in this repository): the id of an object of the
// Studio's object database, written as a GUID ("32 digits, 4 dashes").
using System;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    public sealed class ObjectId : IEquatable<ObjectId>
    {
        private readonly Guid _guid;

        /// <summary>No object.</summary>
        public static readonly ObjectId None = new ObjectId(Guid.Empty.ToString("D"));

        /// <summary>A new id, unique in every database.</summary>
        public ObjectId()
        {
            _guid = Guid.NewGuid();
        }

        public ObjectId(string id)
        {
            _guid = Guid.ParseExact(id, "D");
        }

        public static bool IsIdValid(string id)
        {
            return Guid.TryParseExact(id, "D", out _);
        }

        public bool Equals(ObjectId other)
        {
            return other != null && _guid.Equals(other._guid);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObjectId);
        }

        public override int GetHashCode()
        {
            return _guid.GetHashCode();
        }

        public override string ToString()
        {
            return _guid.ToString("D");
        }
    }
}
