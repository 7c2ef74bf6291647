using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Utilities
{
    /// <summary>
    /// Utility that converts between <see cref="ModelValue"/> and <see cref="IGtfValue"/>.
    /// </summary>
    public interface IModelValueConverter
    {
        /// <summary>
        /// Converts the given <see cref="IGtfValue"/> to a <see cref="ModelValue"/>.
        /// </summary>
        ModelValue ToModelValue(IGtfValue gtfValue);

        /// <summary>
        /// Creates an <see cref="UnsupportedModelValue"/>.
        /// </summary>
        ModelValue CreateUnsupportedModelValue();

        /// <summary>
        /// Converts the given <see cref="ModelValue"/> to an <see cref="IGtfValue"/>.
        /// </summary>
        IGtfValue ToGtfValue(ModelValue modelValue);
    }
}
