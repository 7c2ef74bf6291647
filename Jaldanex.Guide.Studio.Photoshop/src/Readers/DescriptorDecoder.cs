/*
 * Pulls text, bounds and parsed text-engine data out of an already read descriptor by looking up
 * fixed keys. Each getter tolerates a missing or wrongly typed item: text becomes an empty string
 * and bounds become DescriptorRectangle.Empty. The engine node becomes null, as it also does when
 * the injected IEngineDataBuilder throws while parsing.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Photoshop.EngineData.Parser;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IDescriptorDecoder))]
    internal class DescriptorDecoder : IDescriptorDecoder
    {
        private const string BOUNDS_KEY = "bounds";
        private const string LEFT_KEY = "Left";
        /// <summary>
        /// Keys are four-character ids, so this one carries a trailing space, as does the text key.
        /// </summary>
        private const string TOP_KEY = "Top ";
        private const string RIGHT_KEY = "Rght";
        private const string BOTTOM_KEY = "Btom";
        private const string TXT_KEY = "Txt ";
        private readonly IEngineDataBuilder _engineDataBuilder;

        [ImportingConstructor]
        public DescriptorDecoder(IEngineDataBuilder engineDataBuilder)
        {
            _engineDataBuilder = engineDataBuilder;
        }

        public string GetText(Descriptor descriptor)
        {
            DescriptorObjectValue textItem = descriptor.GetItem(TXT_KEY);
            string textValue = textItem?.GetValue<string>();

            if (textValue == null)
            {
                return string.Empty;
            }

            return FormatText(textValue);
        }

        public DescriptorRectangle GetBounds(Descriptor descriptor)
        {
            DescriptorObjectValue item = descriptor.GetItem(BOUNDS_KEY);
            // Bounds are stored as a nested descriptor whose items hold the four edges.
            Descriptor boundsDescriptor = item?.GetValue<Descriptor>();

            if (boundsDescriptor == null)
            {
                return DescriptorRectangle.Empty;
            }

            return CreateRectangle(boundsDescriptor);
        }

        public Value GetTextEngineNode(Descriptor descriptor)
        {
            byte[] engineData = GetTextEngineData(descriptor);

            if (engineData == null)
            {
                return null;
            }

            // Any parse failure is swallowed so that bad engine data yields null instead of
            // aborting the caller.
            try 
            {
                return _engineDataBuilder.Parse(engineData);
            } 
            catch (Exception)
            {
                return null;
            }
        }

        private byte[] GetTextEngineData(Descriptor descriptor)
        {
            object value = descriptor.GetItem("EngineData")?.Value;
            return value as byte[];
        }

        private static string FormatText(string textValue)
        {
            // CRLF is replaced before a lone CR, otherwise the LF of each pair would be left
            // behind. Both become a literal backslash followed by n, and trailing NUL characters
            // are dropped, so a, CRLF, b, NUL becomes a\nb.
            string convertedText = textValue.Replace("\r\n", "\\n").Replace("\r", "\\n");
            return convertedText.TrimEnd('\0');
        }

        private static double GetDoubleValue(Descriptor descriptor, string key)
        {
            DescriptorObjectValue leftItem = descriptor.GetItem(key);
            // A missing item gives null and falls back to 0.0, and an item that is not a double
            // already yields 0.0 from GetValue.
            double? leftValue = leftItem?.GetValue<double>();

            return leftValue ?? 0.0;
        }

        private static DescriptorRectangle CreateRectangle(Descriptor descriptor)
        {
            double left = GetDoubleValue(descriptor, LEFT_KEY);
            double top = GetDoubleValue(descriptor, TOP_KEY);
            double right = GetDoubleValue(descriptor, RIGHT_KEY);
            double bottom = GetDoubleValue(descriptor, BOTTOM_KEY);

            var rectangle = new DescriptorRectangle(left, top, right, bottom);
            return rectangle;
        }
    }
}
