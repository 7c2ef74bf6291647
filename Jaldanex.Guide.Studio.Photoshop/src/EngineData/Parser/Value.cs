/*
 * Defines the typed tree produced by parsing engine data. The abstract Value base throws
 * ArgumentException from every conversion and indexer. Each subclass overrides only the accessor
 * that matches its kind, so asking a value for the wrong kind fails at the call instead of
 * returning a default. Nodes are reached by string key paths and arrays by integer index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser
{
    internal abstract class Value
    {
        #region Conversion methods

        public virtual IEnumerable<Value> AsEnumerable()
        {
            throw new ArgumentException("Value is not an enumerable");
        }

        public virtual float AsFloat()
        {
            throw new ArgumentException("Value is not a floating point");
        }

        public virtual int AsInt()
        {
            throw new ArgumentException("Value is not an integer");
        }

        public virtual bool AsBool()
        {
            throw new ArgumentException("Value is not a boolean");
        }

        public virtual string AsString()
        {
            throw new ArgumentException("Value is not a character sequence");
        }

        #endregion
        #region Array access

        public virtual Value this[string keyPath]
        {
            get
            {
                throw new ArgumentException("Value is not a Node");
            }
        }

        public virtual Value this[int value]
        {
            get
            {
                throw new ArgumentException("Value is not an Array");
            }
        }
        #endregion
    }

    internal class StringValue : Value
    {
        private readonly string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public override string AsString()
        {
            return _value;
        }
    }

    internal class FloatValue : Value
    {
        private readonly float _value;

        public FloatValue(string value)
        {
            // The invariant culture makes a dot decimal separator parse the same way under every
            // machine locale.
            _value = float.Parse(value,
                System.Globalization.CultureInfo.InvariantCulture);
        }

        public override float AsFloat()
        {
            return _value;
        }
    }

    internal class IntValue : Value
    {
        private readonly int _value;

        public IntValue(string value)
        {
            // Text that is not a 32-bit integer, including values outside that range, makes
            // int.Parse throw.
            _value = int.Parse(value);
        }

        public override int AsInt()
        {
            return _value;
        }
    }

    internal class ArrayValue : Value
    {
        private readonly IList<Value> _values;

        public ArrayValue(IEnumerable<Value> values)
        {
            // Copies the sequence once, so a lazy query is evaluated here and later enumeration
            // does not run it again.
            _values = values.ToList();
        }

        public override IEnumerable<Value> AsEnumerable()
        {
            return _values;
        }

        public override Value this[int index]
        {
            get
            {
                return _values[index];
            }
        }
    }

    internal class NodeValue : Value
    {
        private readonly IDictionary<string, Value> _values;

        public NodeValue(IDictionary<string, Value> values)
        {
            _values = values;
        }

        public override Value this[string keyPath]
        {
            get
            {
                // A key path splits at the first slash: "a/b/c" looks up "a" here and passes "b/c"
                // to that child's indexer, which throws unless the child is itself a NodeValue.
                int i = keyPath.IndexOf('/');

                if (i == -1)
                    return _values[keyPath];

                string firstKey = keyPath.Substring(0, i);
                string restKeys = keyPath.Substring(i + 1);

                return _values[firstKey][restKeys];
            }
        }
    }

    internal class BoolValue : Value
    {
        private readonly bool _value;

        public BoolValue(string value)
        {
            // bool.Parse accepts "true" or "false" in any letter case, with surrounding
            // whitespace; other text throws FormatException.
            _value = bool.Parse(value);
        }

        public override bool AsBool()
        {
            return _value;
        }
    }
}
