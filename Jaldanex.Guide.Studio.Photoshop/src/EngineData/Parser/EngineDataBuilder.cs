/*
 * Turns a raw engine-data byte array into a tree of Value objects. The bytes are wrapped in a
 * memory stream and read as Latin-1 characters. The generated EngineData lexer and parser then
 * parse them from the script rule, and EngineDataParserVisitor walks the parse tree to build the
 * result.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using System.ComponentModel.Composition;
using System.IO;

using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser.Antlr;

namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser
{
    [Export(typeof(IEngineDataBuilder))]
    internal class EngineDataBuilder : IEngineDataBuilder
    {
        public Value Parse(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return Parse(stream);
            }
        }

        private static Value Parse(Stream textStream)
        {
            // Latin-1 maps each byte to exactly one character, so the visitor can recover the
            // original bytes of text values.
            var input = CharStreams.fromStream(textStream, EngineDataEncoding.Latin1);
            return Parse(input);
        }

        private static Value Parse(ICharStream inputStream)
        {
            Antlr.EngineDataParser parser = CreateParser(inputStream);

            Antlr.EngineDataParser.ScriptContext tree = parser.script();

            EngineDataParserVisitor visitor = new EngineDataParserVisitor();
            return (Value)visitor.Visit(tree);
        }

        private static Antlr.EngineDataParser CreateParser(
            ICharStream inputStream)
        {
            EngineDataLexer lexer = new EngineDataLexer(inputStream);
            CommonTokenStream tokenStream = new CommonTokenStream(lexer);
            Antlr.EngineDataParser parser =
                new Antlr.EngineDataParser(tokenStream);

            return parser;
        }
    }
}
