/*
 * Base type for model values: an untyped Value property plus implicit conversions between
 * ModelValue and bool, Color, float, int and string. Conversions into ModelValue wrap the input in
 * the matching sealed scalar subclass. Conversions out cast to that subclass and then read its
 * stored value, so the runtime type must match the target type.
 */
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Model.Value
{
    /// <summary>
    /// Base class for all model values.
    /// </summary>
    public abstract class ModelValue
    {
        #region Properties

        /// <summary>
        /// Gets or sets the value as an object.
        /// </summary>
        public virtual object Value { get; set; }

        #endregion

        #region Implicit conversion from a value.

        public static implicit operator ModelValue(bool value)
        {
            return new ModelBool(value);
        }

        public static implicit operator ModelValue(Color value)
        {
            return new ModelColor(value);
        }

        public static implicit operator ModelValue(float value)
        {
            return new ModelFloat(value);
        }

        public static implicit operator ModelValue(int value)
        {
            return new ModelInteger(value);
        }

        public static implicit operator ModelValue(string value)
        {
            return new ModelString(value);
        }

        #endregion

        #region Implicit conversion to a value.

        /// <summary>
        /// The cast throws InvalidCastException when the runtime type differs, such as a
        /// ModelInteger. The result then converts to float through the operator to T that
        /// ScalarModelValue&lt;float&gt; declares.
        /// </summary>
        public static implicit operator float(ModelValue value)
        {
            return (ModelFloat) value;
        }

        public static implicit operator bool(ModelValue value)
        {
            return (ModelBool) value;
        }

        public static implicit operator int(ModelValue value)
        {
            return (ModelInteger) value;
        }

        public static implicit operator Color(ModelValue value)
        {
            return (ModelColor) value;
        }

        public static implicit operator string(ModelValue value)
        {
            return (ModelString) value;
        }

        #endregion
    }
}
