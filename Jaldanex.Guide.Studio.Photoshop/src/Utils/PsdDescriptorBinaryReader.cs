/*
 * Wraps an IPsdBinaryReader with typed reads for descriptor structures: ids, classes, enums,
 * properties, references, unit doubles and transformations. Composite reads build nested
 * DescriptorObjectValue objects from simpler reads, and all reads share the wrapped reader's
 * stream position. Reference items carry a four-character type tag that is mapped to a handler in
 * _typeActions. An unknown tag ends the reference read with null. Disposing the wrapper disposes
 * the wrapped reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jaldanex.Guide.Studio.Photoshop.Readers;
using JetBrains.Annotations;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    internal class PsdDescriptorBinaryReader : IPsdDescriptorBinaryReader
    {
        /// <summary>
        /// Maps a reference item's four-character type tag to the handler that reads its body.
        /// "Idnt", "indx" and "rele" share the integer handler.
        /// </summary>
        private readonly IDictionary<string, Func<string, DescriptorObjectValue>> _typeActions;

        public Stream BaseStream
        {
            get { return BaseReader.BaseStream; }
        }
        public IPsdBinaryReader BaseReader { get; }

        public PsdDescriptorBinaryReader(IPsdBinaryReader baseReader)
        {
            _typeActions = new Dictionary<string, Func<string, DescriptorObjectValue>>
            {
                ["prop"] = HandlePropType,
                ["Clss"] = HandleClassType,
                ["Enmr"] = HandleEnumType,
                ["Idnt"] = HandleIntType,
                ["indx"] = HandleIntType,
                ["name"] = HandleUnicodeType,
                ["rele"] = HandleIntType
            };

            BaseReader = baseReader;
        }

        public bool ReadBool()
        {
            byte byteValue = BaseReader.ReadByte();
            // Convert.ToBoolean on a byte is true for any non-zero value, so 0 gives false and 1
            // or 2 give true.
            return Convert.ToBoolean(byteValue);
        }

        public DescriptorObjectValue ReadClass()
        {
            // A class is read as a Unicode name followed by an id, and both are kept in the
            // returned value.
            string name = BaseReader.ReadUnicode();
            string classId = ReadId();
            return new DescriptorObjectValue(name, classId);
        }

        public double ReadDouble()
        {
            return BaseReader.ReadDouble();
        }

        public DescriptorObjectValue ReadEnum()
        {
            string type = ReadId();
            string enumData = ReadId();
            return new DescriptorObjectValue(type, enumData);
        }

        public string ReadAlias()
        {
            // The alias is a length-prefixed string, read as an Int32 byte count followed by that
            // many characters.
            int length = ReadInt();

            string value = ReadString(length);

            return value;
        }

        public int ReadInt()
        {
            return BaseReader.ReadInt32();
        }

        public long ReadLong()
        {
            return BaseReader.ReadLong();
        }

        public byte[] ReadRawData()
        {
            int length = ReadInt();
            return BaseReader.ReadBytes(length);
        }

        public string ReadUnicode()
        {
            return BaseReader.ReadUnicode();
        }

        public double ReadUnitDouble()
        {
            // Discards the four-character unit tag and returns only the number, so the unit is
            // lost to callers.
            ReadString(4);
            double value = ReadDouble();
            return value;
        }

        public string ReadId()
        {
            int length = ReadInt();
            // A length of 0 means a four-character id follows. For example, 0 followed by "Objc"
            // reads 4 characters, while 7 reads 7 characters.
            int legthOfString = length == 0 ? 4 : length;
            return BaseReader.ReadString(legthOfString);
        }

        public string ReadString(int length)
        {
            return BaseReader.ReadString(length);
        }

        public DescriptorObjectValue ReadProperty()
        {
            var classType = ReadClass();
            var property = ReadId();
            // The property's id comes first in the result and the class it belongs to is nested
            // inside.
            return new DescriptorObjectValue(property, classType);
        }

        public DescriptorObjectValue ReadEnumReference()
        {
            var classType = ReadClass();
            string enumType = ReadId();
            // An enum reference nests three levels deep: the value wraps the enum type, which
            // wraps the class.
            var enumClass = new DescriptorObjectValue(enumType, classType);
            string value = ReadId();
            return new DescriptorObjectValue(value, enumClass);
        }

        [CanBeNull]
        public IEnumerable<DescriptorObjectValue> ReadReference()
        {
            // The leading Int32 is the item count. A count of 0 returns an empty list, not null.
            int numberOfPasses = ReadInt();

            var list = new List<DescriptorObjectValue>();
            for (int i = 0; i < numberOfPasses; i++)
            {
                string type = ReadString(4);
                DescriptorObjectValue reference = GetDescriptorObjectValue(type);

                if (reference == null)
                {
                    // An unknown type tag stops the read at once and returns null for the whole
                    // reference. The tag has already been consumed, so the stream is left inside
                    // the reference.
                    return null;
                }
                list.Add(reference);
            }
            return list;
        }

        public Transformation ReadTransformation()
        {
            double xx = ReadDouble();
            double xy = ReadDouble();
            double yx = ReadDouble();
            double yy = ReadDouble();
            double tx = ReadDouble();
            double ty = ReadDouble();

            // Six doubles are read in the order xx, xy, yx, yy, tx, ty, which matches the
            // Transformation constructor's parameters.
            return new Transformation(xx, xy, yx, yy, tx, ty);
        }

        public void Dispose()
        {
            // The wrapped reader is disposed with this wrapper, so a wrapper should not be
            // disposed while the reader it wraps is still needed.
            BaseReader?.Dispose();
        }

        [CanBeNull]
        private DescriptorObjectValue GetDescriptorObjectValue(string type)
        {
            // The type tag is passed on to the handler, so each result records which tag produced
            // it.
            bool hasReadFunction = _typeActions.TryGetValue(type, out var readFunction);

            if (!hasReadFunction)
            {
                return null;
            }
            return readFunction(type);
        }

        private DescriptorObjectValue HandleUnicodeType(string type)
        {
            string value = ReadUnicode();
            return new DescriptorObjectValue(type, value);
        }

        private DescriptorObjectValue HandleIntType(string type)
        {
            int value = ReadInt();
            return new DescriptorObjectValue(type, value);
        }

        private DescriptorObjectValue HandleEnumType(string type)
        {
            var value = ReadEnumReference();
            return new DescriptorObjectValue(type, value);
        }

        private DescriptorObjectValue HandleClassType(string type)
        {
            var classType = ReadClass();
            return new DescriptorObjectValue(type, classType);
        }

        private DescriptorObjectValue HandlePropType(string type)
        {
            var property = ReadProperty();
            return new DescriptorObjectValue(type, property);
        }
    }
}
