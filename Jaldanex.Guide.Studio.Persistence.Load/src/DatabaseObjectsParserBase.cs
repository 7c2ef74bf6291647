/*
 * Base for the ANTLR parsers that read stored object databases. Their grammar actions call its
 * protected helpers to create objects and add properties in one transaction. Init must be called
 * before ParseFile, because CreateObject and AddProperty use the transaction it stores. The
 * helpers also turn stored numeric ids into GUID-shaped ObjectIds, type names into type loaders,
 * list kinds into empty typed lists, and quoted tokens into unescaped text.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Text.RegularExpressions;
using Antlr4.Runtime;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.ObjectDatabase.Reference;
using Jaldanex.Guide.Studio.ObjectDatabase.Value;
using Jaldanex.Guide.Studio.Persistence.Load.DynamicTypes;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Persistence.Load
{
    /// <summary>
    /// Base of the generated DatabaseObjectsParser classes (From60.Antlr, From66.Antlr): what their
    /// grammar actions call to create the objects read in the transaction given to Init.
    /// </summary>
    public abstract class DatabaseObjectsParserBase : Parser, IParser
    {
        /// <summary>
        /// Set by Init and shared by every object and property created during one parse.
        /// </summary>
        private ITransaction _transaction;

        protected DatabaseObjectsParserBase(ITokenStream input, TextWriter output, TextWriter errorOutput)
            : base(input, output, errorOutput)
        {
        }

        public Parser AntlrParser => this;

        public ApplicationVersion AppVersion { get; protected set; }

        public void Init(ITransaction transaction)
        {
            _transaction = transaction;
        }

        public abstract IObject ParseFile();

        protected IObject CreateObject(IToken id, IValueType type)
        {
            return _transaction.CreateObject(ToObjectId(id), type);
        }

        /// <summary>
        /// Uses the owner's id and the name token's raw text, with no unquoting.
        /// </summary>
        protected void AddProperty(IObject owner, IToken name, IValue value)
        {
            _transaction.AddProperty(owner.Id, name.Text, value);
        }

        /// <summary>The stored ids are numbers; the database's are GUIDs, here the number's hex digits.</summary>
        protected static ObjectId ToObjectId(IToken id)
        {
            // For example, id text 255 gives 0000000000ff and so
            // 00000000-0000-0000-ffff-0000000000ff. The same number always gives the same
            // ObjectId. The cast to uint keeps only 32 bits, so at most eight of the twelve digits
            // are non-zero.
            return new ObjectId(string.Format("00000000-0000-0000-ffff-{0:x12}", (uint)ParserUtils.ParseId(id.Text)));
        }

        protected static IDynamicTypeLoader CreateTypeLoader(IToken name, List<IDynamicTypeLoader> arguments)
        {
            var loader = ParserUtils.CreateDynamicTypeLoader(name.Text, arguments);
            // No loader is known for the name. A DefaultTypeLoader keeps the name as given and
            // still takes the arguments, so unknown types load instead of failing.
            if (loader == null)
            {
                loader = new DefaultTypeLoader(name.Text);
                loader.SetArguments(arguments);
            }

            return loader;
        }

        /// <summary>An empty list of the kind named before it: int[], float[], bool[], string[] or propref[].</summary>
        protected static IValue CreateEmptyList(IToken kind, IValueType type)
        {
            // Matched case-sensitively on the token text. For example, "int" gives an empty
            // IntListValue of the given type. Any other kind throws a PersistenceLoadException
            // that reports the token's line.
            switch (kind.Text)
            {
                case "int": return new IntListValue(ImmutableList<int>.Empty, type);
                case "float": return new FloatListValue(ImmutableList<float>.Empty, type);
                case "bool": return new BoolListValue(ImmutableList<bool>.Empty, type);
                case "string": return new StringListValue(ImmutableList<string>.Empty, type);
                case "propref": return new PropertyReferenceListValue(ImmutableList<PropertyReference>.Empty, type);
                default: throw new PersistenceLoadException($"Unknown list kind '{kind.Text}' at line {kind.Line}.", null);
            }
        }

        protected static string Unquote(IToken text)
        {
            // Drops the first and last characters (the quotes), then resolves backslash escapes
            // with Regex.Unescape. For example, quoted a\tb becomes a, a tab, then b. A token
            // shorter than two characters makes Substring throw.
            return Regex.Unescape(text.Text.Substring(1, text.Text.Length - 2));
        }
    }
}
