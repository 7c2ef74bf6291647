using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Utilities
{
    [Export(typeof(IModelValueFactory))]
    internal class ModelValueFactory : IModelValueFactory
    {
        private readonly Dictionary<GtfTypeId, Func<ModelValue>> _typeIdToModelValueMap;

        public ModelValueFactory()
        {
            _typeIdToModelValueMap = CreateIdToModelValueMap();
        }

        private Dictionary<GtfTypeId, Func<ModelValue>> CreateIdToModelValueMap()
        {
            return new Dictionary<GtfTypeId, Func<ModelValue>>
            {
                { GtfTypeId.GtfTypeBool, () => new ModelBool() },
                { GtfTypeId.GtfTypeColor, () => new ModelColor() },
                { GtfTypeId.GtfTypeFloat, () => new ModelFloat() },
                { GtfTypeId.GtfTypeInteger, () => new ModelInteger() },
                { GtfTypeId.GtfTypeString, () => new ModelString() },
                { GtfTypeId.GtfTypeList, () => new ModelValueList() },
                { GtfTypeId.GtfTypePosition, () => new ModelValueList() },
                { GtfTypeId.GtfTypeSize, () => new ModelValueList() },
                { GtfTypeId.GtfTypeUnion, () => new ModelValueList() },
                { GtfTypeId.GtfTypeOrientation, () => new ModelValueList() }
            };
        }

        public ModelValue CreateByTypeId(int typeId)
        {
            var currentGtfTypeId = (GtfTypeId)typeId;
            var create = _typeIdToModelValueMap.GetValueOrDefault(currentGtfTypeId, () => new ModelUnknownValue());
            return create();
        }
    }
}
