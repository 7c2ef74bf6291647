/*
 * Converts a model value into the matching protocol value by looking up a factory keyed on the
 * value's runtime type.
 */
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service
{
    internal static class ModelValueConverter
    {
        private static readonly Dictionary<Type, Func<ModelValue, IGtfValue>>  ModelValueToPropertyValueMap= new Dictionary<Type, Func<ModelValue, IGtfValue>>()
        {
            {typeof(ModelBool), modelvalue => new GtfBool((bool)modelvalue.Value)},
            {typeof(ModelInteger), modelvalue => new GtfInt32((int)modelvalue.Value)},
            {typeof(ModelString), modelvalue => new GtfString((string)modelvalue.Value)},
            {typeof(ModelFloat), modelvalue => new GtfSingle((float) modelvalue.Value)},
            {typeof(ModelColor), modelvalue => new GtfColor((System.Windows.Media.Color)modelvalue.Value)}
        };
        
        public static IGtfValue ToPropertyValue(ModelValue modelValue)
        {
            Type modelValueType = modelValue.GetType();
            // The lookup uses the exact runtime type, so a subclass of a listed type or an
            // unlisted type throws KeyNotFoundException. A null modelValue fails on GetType, and
            // each factory's cast throws if Value holds another type.
            Func<ModelValue, IGtfValue> func = ModelValueToPropertyValueMap[modelValueType];
            return func(modelValue);
        }        
    }
}
