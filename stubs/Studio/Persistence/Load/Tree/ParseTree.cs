// Stand-in for the Studio editor (host program, not in this repository): the parse tree of a stored
// project, which the Studio's project loader builds through an IParseTreeFactory that it hands to the
// loaders. Its color method takes WPF's Color, so only the net48 build declares it.
using System.Collections.Generic;

namespace Jaldanex.Guide.Studio.Persistence.Load.Tree
{
    /// <summary>A place in a stored file.</summary>
    public sealed class Location
    {
        public Location(string file, int line, int column)
        {
            File = file;
            Line = line;
            Column = column;
        }

        public string File { get; }
        public int Line { get; }
        public int Column { get; }

        public static Location FileOnly(string file)
        {
            return new Location(file, 0, 0);
        }
    }

    public abstract class ParsedValue
    {
    }

    public abstract class ParsedObject : ParsedValue
    {
    }

    public abstract class ParsedList : ParsedValue
    {
    }

    public abstract class ParsedPropertyReference : ParsedValue
    {
    }

    public abstract class ParsedProperty
    {
    }

    public abstract class ParsedObjectId
    {
    }

    /// <summary>A type name with its type arguments, such as objectref(GtfLabel).</summary>
    public sealed class ParsedType
    {
        public ParsedType(Location location, string name, IReadOnlyList<ParsedType> arguments)
        {
            Location = location;
            Name = name;
            Arguments = arguments;
        }

        public Location Location { get; }
        public string Name { get; }
        public IReadOnlyList<ParsedType> Arguments { get; }
    }

    public interface IParseTreeFactory
    {
        ParsedValue CreateParsedNullObject(Location location, ParsedType type);
        ParsedObject CreateParsedObject(Location location, ParsedType type, ParsedObjectId id, IList<ParsedProperty> properties);
        ParsedObjectId CreateParsedObjectId(Location location, string id);
        ParsedProperty CreateParsedProperty(Location location, string name, ParsedValue value);
        ParsedValue CreateParsedInt(Location location, int value);
        ParsedValue CreateParsedFloat(Location location, float value);
        ParsedValue CreateParsedBool(Location location, bool value);
        ParsedValue CreateParsedString(Location location, string value);
        ParsedValue CreateParsedObjectReference(Location location, ParsedType type, ParsedObjectId id);
        ParsedList CreateParsedList(Location location, ParsedType type, IList<ParsedValue> items);
        ParsedPropertyReference CreateParsedPropertyReference(Location location, ParsedType type, ParsedObjectId id, string propertyName);
#if NETFRAMEWORK
        ParsedValue CreateParsedColor(Location location, System.Windows.Media.Color value);
#endif
    }
}
