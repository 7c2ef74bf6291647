/*
 * Walks the engine-data parse tree bottom-up and turns each rule into a value. Nodes become
 * NodeValue dictionaries and arrays become ArrayValue. Literals become typed values built from
 * their token text, and names stay plain strings used as dictionary keys.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser.Antlr;
using System.Linq;

namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser
{
    internal class EngineDataParserVisitor : EngineDataParserBaseVisitor<object>
    {
        public override object VisitNode(EngineDataParser.NodeContext context)
        {
            Dictionary<string, Value> properties = new Dictionary<string, Value>();

            foreach (var property in context.property())
            {
                (string key, Value value) = ((string, Value))Visit(property);

                // Indexer assignment means a repeated key in one node keeps the last value instead
                // of throwing.
                properties[key] = value;
            }

            return new NodeValue(properties);
        }

        public override object VisitProperty(EngineDataParser.PropertyContext context)
        {
            string key = (string)(Visit(context.name()));
            Value value = (Value)(Visit(context.value()));

            // Returns a tuple that VisitNode unpacks; the name visit yields a string and the value
            // visit a Value.
            return (key, value);
        }

        public override object VisitArray(EngineDataParser.ArrayContext context)
        {
            // Select is lazy, but ArrayValue calls ToList in its constructor, so the elements are
            // visited right away.
            var arrayValues =
                context.value().Select(arrayValue => (Value)Visit(arrayValue));
            return new ArrayValue(arrayValues);
        }

        public override object VisitInt(EngineDataParser.IntContext context)
        {
            string value = context.INT().GetText();
            return new IntValue(value);
        }

        public override object VisitBoolean(EngineDataParser.BooleanContext context)
        {
            string value = context.BOOLEAN().GetText();
            return new BoolValue(value);
        }

        public override object VisitFloat(EngineDataParser.FloatContext context)
        {
            string value = context.FLOAT().GetText();
            return new FloatValue(value);
        }

        public override object VisitText(EngineDataParser.TextContext context)
        {
            string textRaw = context.TEXT().GetText();
            // Turns the token text back into its raw bytes, since each char maps to one byte under
            // Latin-1, then decodes them as UTF-16 big-endian; for example, bytes 00 41 give "A".
            byte[] latinBytes = EngineDataEncoding.Latin1.GetBytes(textRaw).ToArray();

            string value = System.Text.Encoding.BigEndianUnicode.GetString(latinBytes);
            return new StringValue(value);
        }

        public override object VisitName(EngineDataParser.NameContext context)
        {
            string value = context.ID().GetText();
            return value;
        }
    }
}
