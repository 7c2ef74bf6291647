/*
 * Maps GTF value types to the numeric ids set up for a session, and maps the ids back to types.
 * The constructor builds a fixed name-to-type table from every exported IGtfValue. Configure then
 * pairs the names in a given type list with their ids. GetId and GetType throw until Configure has
 * run, and each Configure call discards the previous mapping.
 */
using Jaldanex.Guide.Monitor.Connection.Exceptions;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;
using Jaldanex.Guide.Monitor.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    [Export(typeof(IGtfTypeProvider))]
    internal class GtfTypeProvider : IGtfTypeProvider
    {
        /// <summary>
        /// Keyed by the GtfTypeName metadata and never changed after construction.
        /// </summary>
        private readonly ReadOnlyDictionary<string, Type> _supportedGtfTypesDictionary;

        private Dictionary<int, Type> _gtfTypeByIdDictionary;

        private Dictionary<Type, int> _gtfIdByTypeDictionary;

        [ImportingConstructor]
        public GtfTypeProvider([ImportMany] IEnumerable<Lazy<IGtfValue, IGtfValueMetadata>> supportedGtfTypes)
        {
            _supportedGtfTypesDictionary = CreateSupportedGtfTypesDictionary(supportedGtfTypes);
        }

        public void Configure(IEnumerable<SerializableTypeInfo> gtfTypes)
        {
            // Starting from fresh dictionaries means a second call replaces the earlier
            // configuration instead of merging with it.
            InitializeDictionaries();

            foreach (SerializableTypeInfo gtfType in gtfTypes)
            {
                var hasType = _supportedGtfTypesDictionary.TryGetValue(gtfType.Name, out var type);
                // Names with no local type are skipped, so a later lookup of their id falls back
                // to GtfUnknown. A repeated id, or a type listed twice, makes Dictionary.Add
                // throw.
                if (hasType)
                {
                    AddToIdByType(gtfType.Id, type);
                    AddToTypeById(type, gtfType.Id);
                }
            }
        }

        public int GetId(Type type)
        {
            if (_gtfIdByTypeDictionary == null)
            {
                throw new GtfTypeConfigurationMissingException();
            }

            var hasId = _gtfIdByTypeDictionary.TryGetValue(type, out var id);
            if (!hasId)
            {
                throw new NotSupportedSerializationTypeException(type);
            }

            return id;
        }

        public Type GetType(int typeId)
        {
            if (_gtfTypeByIdDictionary == null)
            {
                throw new GtfTypeConfigurationMissingException();
            }

            // Ids that were configured without a matching local type read as GtfUnknown instead of
            // failing.
            return _gtfTypeByIdDictionary.GetValueOrDefault(typeId, typeof (GtfUnknown));
        }

        private ReadOnlyDictionary<string, Type> CreateSupportedGtfTypesDictionary(IEnumerable<Lazy<IGtfValue, IGtfValueMetadata>> supportedGtfTypes)
        {
            // Creates each exported part through Value to learn its runtime type. Two parts with
            // the same type name make ToDictionary throw.
            Dictionary<string, Type> gtfTypesByName = supportedGtfTypes
                .ToDictionary(info => info.Metadata.GtfTypeName, info => info.Value.GetType());

            return new ReadOnlyDictionary<string, Type>(gtfTypesByName);
        }

        private void InitializeDictionaries()
        {
            _gtfTypeByIdDictionary = new Dictionary<int, Type>();
            _gtfIdByTypeDictionary = new Dictionary<Type, int>();
        }

        private void AddToIdByType(int id, Type type)
        {
            _gtfTypeByIdDictionary.Add(id, type);
        }

        private void AddToTypeById(Type type, int id)
        {
            _gtfIdByTypeDictionary.Add(type, id);
        }
    }
}
