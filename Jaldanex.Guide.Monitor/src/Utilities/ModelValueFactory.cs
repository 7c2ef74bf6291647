/*
 * Creates an empty model value for a model type id. The imported type provider maps the id to a
 * GTF value class, and a fixed table maps that class to the model value type to construct.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Utilities
{
    [Export(typeof(IModelValueFactory))]
    internal class ModelValueFactory : IModelValueFactory
    {
        private readonly IGtfTypeProvider _gtfTypeProvider;
        private readonly Dictionary<Type, Func<ModelValue>> _gtfTypeToModelValueMap;

        [ImportingConstructor]
        public ModelValueFactory(IGtfTypeProvider gtfTypeProvider)
        {
            _gtfTypeProvider = gtfTypeProvider;
            _gtfTypeToModelValueMap = CreateGtfTypeToModelValueMap();
        }

        /// <summary>
        /// Five GTF value classes have model counterparts; GtfSingle maps to ModelFloat and
        /// GtfInt32 to ModelInteger.
        /// </summary>
        private Dictionary<Type, Func<ModelValue>> CreateGtfTypeToModelValueMap()
        {
            return new Dictionary<Type, Func<ModelValue>>
            {
                { typeof(GtfBool), () => new ModelBool() },
                { typeof(GtfColor), () => new ModelColor() },
                { typeof(GtfSingle), () => new ModelFloat() },
                { typeof(GtfInt32), () => new ModelInteger() },
                { typeof(GtfString), () => new ModelString() }
            };
        }

        public ModelValue CreateByTypeId(int typeId)
        {
            // Model type ids are the runtime's own, named in the configuration; ConfigurationService
            // hands them to the type provider, which knows the GTF value class of each name.
            var gtfType = _gtfTypeProvider.GetType(typeId);
            // Any class missing from the table yields a ModelUnknownValue, and every call returns
            // a new instance.
            var create = _gtfTypeToModelValueMap.GetValueOrDefault(gtfType, () => new ModelUnknownValue());
            return create();
        }
    }
}
