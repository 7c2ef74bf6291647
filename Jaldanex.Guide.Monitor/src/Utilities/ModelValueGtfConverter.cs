/*
 * Converts between GTF protocol values and model values, exported through MEF as
 * IModelValueConverter. Two lookup tables are keyed by the exact runtime type. Each entry casts to
 * the concrete type and copies Value into the counterpart wrapper. Datapool IDs and unknown values
 * convert into model values but not back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Utilities
{
    [Export(typeof(IModelValueConverter))]
    internal class ModelValueGtfConverter : IModelValueConverter
    {
        /// <summary>
        /// The GtfUnknown entry ignores its input and returns an empty ModelUnknownValue.
        /// </summary>
        private static readonly Dictionary<Type, Func<IGtfValue, ModelValue>> GtfValueToModelValueMap
            = new Dictionary<Type, Func<IGtfValue, ModelValue>>()
            {
                { typeof(GtfBool), gtfValue => new ModelBool(((GtfBool)gtfValue).Value) },
                { typeof(GtfInt32), gtfValue => new ModelInteger(((GtfInt32)gtfValue).Value) },
                { typeof(GtfString), gtfValue => new ModelString(((GtfString)gtfValue).Value) },
                { typeof(GtfSingle), gtfValue => new ModelFloat(((GtfSingle)gtfValue).Value) },
                { typeof(GtfDatapoolId), gtfValue => new ModelDatapoolId(((GtfDatapoolId)gtfValue).Value) },
                { typeof(GtfColor), gtfValue => new ModelColor(((GtfColor)gtfValue).Value) },
                { typeof(GtfUnknown), gtfValue => new ModelUnknownValue() },
            };

        /// <summary>
        /// Each lambda casts Value to the type the GTF constructor expects; a mismatched Value
        /// throws InvalidCastException.
        /// </summary>
        private static readonly Dictionary<Type, Func<ModelValue, IGtfValue>> ModelValueToGtfValueMap
            = new Dictionary<Type, Func<ModelValue, IGtfValue>>()
            {
                { typeof(ModelBool), modelvalue => new GtfBool((bool)modelvalue.Value) },
                { typeof(ModelInteger), modelvalue => new GtfInt32((int)modelvalue.Value) },
                { typeof(ModelString), modelvalue => new GtfString((string)modelvalue.Value) },
                { typeof(ModelFloat), modelvalue => new GtfSingle((float)modelvalue.Value) },
                { typeof(ModelColor), modelvalue => new GtfColor((System.Windows.Media.Color)modelvalue.Value) },
            };

        public ModelValue ToModelValue(IGtfValue gtfValue)
        {
            // The lookup uses GetType, so a subclass of a listed type, or any unlisted type,
            // throws KeyNotFoundException; a null argument throws before the lookup.
            return GtfValueToModelValueMap[gtfValue.GetType()].Invoke(gtfValue);
        }

        public ModelValue CreateUnsupportedModelValue()
        {
            return new ModelUnknownValue();
        }

        public IGtfValue ToGtfValue(ModelValue modelValue)
        {
            // ModelDatapoolId and ModelUnknownValue have no entry here and throw
            // KeyNotFoundException.
            return ModelValueToGtfValueMap[modelValue.GetType()].Invoke(modelValue);
        }
    }
}
