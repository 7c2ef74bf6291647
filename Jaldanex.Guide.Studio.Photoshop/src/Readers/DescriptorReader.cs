/*
 * Decodes a descriptor from a binary reader into a Descriptor tree. Each structure begins with a
 * class id, which is read and discarded, followed by an item count. Every item is a key id, a
 * four-character type tag and a value. The tag selects a handler from a table built in the
 * constructor, and the handlers for nested objects and lists call back into the same read methods,
 * so structures nest to any depth. An unknown tag yields a null value, which ends the current
 * structure's item loop.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    [Export(typeof(IDescriptorReader))]
    internal class DescriptorReader : IDescriptorReader
    {
        /// <summary>
        /// Maps each type tag to the handler that reads its value; tags absent from the table are
        /// treated as unknown by ReadItem.
        /// </summary>
        private readonly IDictionary<string, Func<IPsdDescriptorBinaryReader, object>> _keyActions;

        [ImportingConstructor]
        public DescriptorReader()
        {
            // Several tags share a handler: type and GlbC both read a class, Objc and GlbO both
            // recurse into a descriptor, and tdta and Pth both read raw data.
            _keyActions = new Dictionary<string, Func<IPsdDescriptorBinaryReader, object>>
            {
                { "bool", HandleBoolKey },
                { "type", HandleClassKey },
                { "GlbC", HandleClassKey },
                { "Objc", HandleDescriptorKey },
                { "GlbO", HandleDescriptorKey },
                { "doub", HandleDoubleKey },
                { "enum", HandleEnumKey },
                { "alis", HandleAliasKey },
                { "long", HandleIntKey },
                { "comp", HandleLongKey },
                { "VlLs", HandleListKey },
                { "tdta", HandleRawDataKey },
                { "obj ", HandleReferenceKey },
                { "TEXT", HandleUnicodeKey },
                { "UntF", HandleUnitDoubleKey },
                { "UnFl", HandleUnitFloatsKey },
                { "Pth ", HandleRawDataKey }
            };
        }

        public Descriptor Read(IPsdDescriptorBinaryReader binaryReader)
        {
            return ReadDescriptorStructure(binaryReader);
        }

        private Descriptor ReadDescriptorStructure(IPsdDescriptorBinaryReader binaryReader)
        {
            // Descriptor structure
            binaryReader.ReadClass();

            // The count is used as read, and a zero or negative count leaves the descriptor empty.
            int numberOfItems = binaryReader.ReadInt();
            Descriptor descriptor = new Descriptor();

            // Items
            for (int i = 0; i < numberOfItems; ++i)
            {
                DescriptorObjectValue item = ReadKeyItem(binaryReader);

                // A null value means the type tag was unknown, so the length of its data is not
                // known and the following bytes cannot be located. Reading stops here and the
                // items gathered so far are returned.
                if (item.Value == null)
                {
                    break;
                }
                
                descriptor.Items.Add(item);
            }

            return descriptor;
        }

        private DescriptorObjectValue ReadKeyItem(IPsdDescriptorBinaryReader binaryReader)
        {
            string keyName = binaryReader.ReadId();
            object itemValue = ReadItem(binaryReader);
            return new DescriptorObjectValue(keyName, itemValue);
        }

        private object ReadItem(IPsdDescriptorBinaryReader binaryReader)
        {
            // The type tag is four characters and must match a key of the handler table exactly,
            // including any trailing space.
            string type = binaryReader.ReadString(4);
            bool found = _keyActions.TryGetValue(type, out Func<IPsdDescriptorBinaryReader, object> action);

            if (!found)
            {
                return null;
            }

            return action(binaryReader);
        }

        private object HandleUnitDoubleKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadUnitDouble();
        }

        private object HandleUnitFloatsKey(IPsdDescriptorBinaryReader binaryReader)
        {
            // The four-character unit id is read only to advance the reader and is not kept.
            binaryReader.ReadString(4);
            int count = binaryReader.ReadInt();
            List<object> values = new List<object>();

            for (int i = 0; i < count; i++)
            {
                values.Add(binaryReader.ReadDouble());
            }

            return values;
        }

        private object HandleUnicodeKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadUnicode();
        }

        private object HandleReferenceKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadReference();
        }

        private object HandleRawDataKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadRawData();
        }

        private object HandleListKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return ReadList(binaryReader);
        }

        private object HandleLongKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadLong();
        }

        private object HandleIntKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadInt();
        }

        private object HandleAliasKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadAlias();
        }

        private object HandleEnumKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadEnum();
        }

        private object HandleDoubleKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadDouble();
        }

        private object HandleDescriptorKey(IPsdDescriptorBinaryReader binaryReader)
        {
            // Nested objects recurse through the full structure read, class id and count included.
            return ReadDescriptorStructure(binaryReader);
        }

        private object HandleClassKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadClass();
        }

        private object HandleBoolKey(IPsdDescriptorBinaryReader binaryReader)
        {
            return binaryReader.ReadBool();
        }

        private object ReadList(IPsdDescriptorBinaryReader binaryReader)
        {
            int count = binaryReader.ReadInt();
            List<object> items = new List<object>();

            for (int i = 0; i < count; i++)
            {
                // List elements carry only a type tag and a value, with no key. An unknown tag
                // adds null to the list and the loop goes on.
                object itemValue = ReadItem(binaryReader);
                items.Add(itemValue);
            }

            return items;
        }
    }
}
