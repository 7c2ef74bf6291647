/*
 * Converts the contents of an object database view into a parse tree, starting from the database
 * root, which is emitted as a "project" object. A private walker visits each object's properties
 * and dispatches on every stored value through the IValueVisitor callbacks, building nodes only
 * through the supplied parse tree factory. Type names stored as strings are reparsed with the
 * ANTLR storage-format grammar, so nodes carry parsed types. Owned objects are inlined
 * recursively, while references become type-and-id nodes, and every node gets the same file-only
 * location.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel.Composition;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.From68.Antlr;
using Jaldanex.Guide.Studio.Persistence.Load.Tree;
using StorageFormatLexer = Jaldanex.Guide.Studio.Persistence.Load.From68.Antlr.StorageFormatLexer;
using Color = System.Windows.Media.Color;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
    [Export(typeof(ILegacyParseTreeBuilder))]
    internal class LegacyParseTreeBuilder : ILegacyParseTreeBuilder
    {
        public ParsedObject Build(IObjectDatabaseView view, IParseTreeFactory parseTreeFactory)
        {
            var walker = new Walker(view, parseTreeFactory);
            var project = walker.VisitDatabase();
            return project;
        }

        private class Walker : IValueVisitor<ParsedValue>
        {
            /// <summary>
            /// Legacy data has no source positions, so every node shares this file-only location,
            /// and the parser reports errors against the same file name.
            /// </summary>
            private static readonly Location Location = Location.FileOnly("<legacy>");
            private readonly IObjectDatabaseView _view;
            private readonly IParseTreeFactory _parseTreeFactory;

            public Walker(IObjectDatabaseView view, IParseTreeFactory parseTreeFactory)
            {
                _view = view;
                _parseTreeFactory = parseTreeFactory;
            }

            public ParsedObject VisitDatabase()
            {
                var root = _view.Controller.Database.Root;
                // Passing "project" as the type name types the root as project, whatever the
                // stored object's own type name is.
                return (ParsedObject)VisitObject(root, "project");
            }

            private ParsedValue VisitObject(ObjectId id, string typeName)
            {
                var obj = _view.ResolveObject(id);
                // An id that does not resolve still produces a node, a null object of the
                // requested type, so the tree keeps its shape.
                if (obj == null)
                {
                    var type = VisitType(typeName);
                    return _parseTreeFactory.CreateParsedNullObject(Location, type);
                }

                // A null typeName, as passed for items of embedded-object lists, falls back to the
                // resolved object's own type name.
                var parsedType = VisitType(typeName ?? obj.Type.Name);
                var parsedId = VisitObjectId(obj.Id);
                var parsedProperties = obj.Properties.Select(VisitProperty).ToList();
                return _parseTreeFactory.CreateParsedObject(Location, parsedType, parsedId, parsedProperties);
            }

            private ParsedType VisitType(string typeName)
            {
                try
                {
                    var stream = new System.IO.StringReader(typeName);
                    var lexer = CreateLexer(stream);
                    var parser = CreateParser(_parseTreeFactory, lexer);
                    // With BuildParseTree off, the type rule builds its ParsedType through the
                    // factory in grammar actions and exposes it as result. Any syntax error aborts
                    // through the bail strategy and is rethrown below as an ArgumentException
                    // carrying the offending name.
                    var result = parser.type();
                    return result.result;
                }
                catch (Exception ex)
                {
                    throw new ArgumentException("Failed to parse type name: " + typeName, nameof(typeName), ex);
                }
            }

            private static StorageFormatLexer CreateLexer(System.IO.TextReader reader)
            {
                var charStream = new UnbufferedCharStream(reader);
                // The unbuffered char stream discards characters once they are consumed, so the
                // token factory must copy the text into each token (the true argument) for that
                // text to stay readable.
                var lexer = new StorageFormatLexer(charStream) { TokenFactory = new CommonTokenFactory(true) };
                return lexer;
            }

            private static StorageFormatParser CreateParser(IParseTreeFactory parseTreeFactory, ITokenSource lexer)
            {
                var tokenStream = new UnbufferedTokenStream(lexer);
                var parser = new StorageFormatParser(tokenStream)
                {
                    ErrorHandler = new BailErrorStrategy(),
                    BuildParseTree = false,
                    Factory = parseTreeFactory,
                    File = Location.File
                };

                return parser;
            }

            private ParsedProperty VisitProperty(IProperty property)
            {
                // Double dispatch: the value calls back into the Visit overload matching its
                // stored kind, which may recurse into VisitObject for embedded objects.
                var parsedValue = property.Value.ApplyVisitor<ParsedValue>(this);
                return _parseTreeFactory.CreateParsedProperty(Location, property.Name, parsedValue);
            }

            private ParsedObjectId VisitObjectId(ObjectId id)
            {
                return _parseTreeFactory.CreateParsedObjectId(Location, id.ToString());
            }

            public ParsedValue Visit(int value, IValueType valueType)
            {
                // Ints also store colors, and only the value type name decides whether a color
                // node is produced instead of an int node.
                if (valueType.Name == "color")
                {
                    var color = ToColor(value);
                    return _parseTreeFactory.CreateParsedColor(Location, color);
                }

                return _parseTreeFactory.CreateParsedInt(Location, value);
            }

            /// <summary>
            /// Unpacks an int laid out as red, green, blue, alpha from high byte to low. For
            /// example, 0x11223344 gives red 0x11, green 0x22, blue 0x33 and alpha 0x44. The shift
            /// on a negative int is arithmetic, but masking each byte with 0xff still isolates the
            /// right eight bits.
            /// </summary>
            private static Color ToColor(int value)
            {
                byte alpha = (byte)(value & 0xff);
                value >>= 8;
                byte blue = (byte)(value & 0xff);
                value >>= 8;
                byte green = (byte)(value & 0xff);
                value >>= 8;
                byte red = (byte)(value & 0xff);

                return Color.FromArgb(alpha, red, green, blue);
            }

            public ParsedValue Visit(float value, IValueType valueType)
            {
                return _parseTreeFactory.CreateParsedFloat(Location, value);
            }

            public ParsedValue Visit(bool value, IValueType valueType)
            {
                return _parseTreeFactory.CreateParsedBool(Location, value);
            }

            public ParsedValue Visit(string value, IValueType valueType)
            {
                return _parseTreeFactory.CreateParsedString(Location, value);
            }

            public ParsedValue Visit(ObjectReference value, IValueType valueType)
            {
                // A non-reference type means the property owns the object, so its full content is
                // inlined; a reference type records only the target's type and id.
                if (!valueType.IsReference)
                {
                    return VisitObject(value.ObjectId, valueType.Name);
                }

                var parsedType = VisitType(valueType.Name);
                var parsedId = VisitObjectId(value.ObjectId);
                return _parseTreeFactory.CreateParsedObjectReference(Location, parsedType, parsedId);
            }

            public ParsedValue Visit(PropertyReference value, IValueType valueType)
            {
                var parsedType = VisitType(valueType.Name);
                return CreateParsedPropertyReference(value, parsedType);
            }

            public ParsedValue Visit(ImmutableList<int> value, IValueType valueType)
            {
                return VisitList(value, valueType, v => _parseTreeFactory.CreateParsedInt(Location, v));
            }

            public ParsedValue Visit(ImmutableList<float> value, IValueType valueType)
            {
                return VisitList(value, valueType, v => _parseTreeFactory.CreateParsedFloat(Location, v));
            }

            public ParsedValue Visit(ImmutableList<bool> value, IValueType valueType)
            {
                return VisitList(value, valueType, v => _parseTreeFactory.CreateParsedBool(Location, v));
            }

            public ParsedValue Visit(ImmutableList<string> value, IValueType valueType)
            {
                return VisitList(value, valueType, v => _parseTreeFactory.CreateParsedString(Location, v));
            }

            public ParsedValue Visit(ImmutableList<ObjectReference> value, IValueType valueType)
            {
                if (!valueType.IsReference)
                {
                    // Embedded items pass a null type name, so each item is typed by its own
                    // stored type.
                    return VisitList(value, valueType, v => VisitObject(v.ObjectId, null));
                }

                return VisitList(
                    value,
                    valueType,
                    v =>
                    {
                        // Each item of a reference list is typed as an object reference to the
                        // generic "object" type, while the list node itself keeps the declared
                        // list type name.
                        var listTypeName = TypeNames67.ObjectReference("object");
                        var parsedType = VisitType(listTypeName);
                        var parsedId = VisitObjectId(v.ObjectId);
                        return _parseTreeFactory.CreateParsedObjectReference(Location, parsedType, parsedId);
                    });
            }

            public ParsedValue Visit(ImmutableList<PropertyReference> value, IValueType valueType)
            {
                return VisitList(
                        value,
                        valueType,
                        v =>
                        {
                            // As with object-reference lists, items get a generic
                            // property-reference type rather than one derived from the list's
                            // declared type.
                            var listTypeName = TypeNames67.PropertyReference("object");
                            var parsedType = VisitType(listTypeName);
                            return CreateParsedPropertyReference(v, parsedType);
                        });
            }

            /// <summary>
            /// The list type name is parsed once per list, and then createItem converts each
            /// element in order.
            /// </summary>
            private ParsedList VisitList<T>(System.Collections.Generic.IEnumerable<T> values, IValueType valueType,
                    Func<T, ParsedValue> createItem)
            {
                var parsedType = VisitType(valueType.Name);
                var items = values.Select(createItem).ToList();
                return _parseTreeFactory.CreateParsedList(Location, parsedType, items);
            }

            private ParsedPropertyReference CreateParsedPropertyReference(PropertyReference value, ParsedType parsedType)
            {
                var parsedId = VisitObjectId(value.ObjectId);
                // A property reference that no longer resolves keeps its object id but gets the
                // placeholder name "invalid", so building does not fail on it.
                var property = _view.ResolveProperty(value);
                var propertyName = property == null ? "invalid" : property.Name;
                return _parseTreeFactory.CreateParsedPropertyReference(Location, parsedType, parsedId, propertyName);
            }
        }
    }
}
