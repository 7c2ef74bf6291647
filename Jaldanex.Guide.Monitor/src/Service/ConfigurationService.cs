/*
 * Keeps the gtf type provider in step with the model. Each time the model service reports an
 * update, every model type becomes a SerializableTypeInfo that holds only its Id and Name, and the
 * resulting sequence is passed to the provider's Configure. The conversion helpers are internal
 * and accept nulls: a null type list gives an empty sequence, and null entries are dropped.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Utilities;
using Prism.Mef.Modularity;

namespace Jaldanex.Guide.Monitor.Service
{
	[ModuleExport(typeof(ConfigurationService))]
	internal class ConfigurationService : GuideModule
	{
		readonly IModelService _modelService;
		readonly IGtfTypeProvider _gtfTypeProvider;

		[ImportingConstructor]
		public ConfigurationService(
			IApplicationLifecycleManager lifecycleManager,
			IModelService modelService,
			IGtfTypeProvider gtfTypeProvider) : base(lifecycleManager)
		{
			Precondition.IsNotNull(modelService, "modelService");
			Precondition.IsNotNull(gtfTypeProvider, "gtfTypeProvider");

			_modelService = modelService;
			_gtfTypeProvider = gtfTypeProvider;

			// The provider is configured only when ModelUpdated fires, not during construction, so
			// it stays unconfigured until the first model update.
			_modelService.ModelUpdated += (sender, args) => UpdateGtfTypeProvider();
		}

		private void UpdateGtfTypeProvider()
		{
			IEnumerable<SerializableTypeInfo> gtfTypeDefinitions = ConvertToSerializableTypeInfos(_modelService.Model.Types);
			_gtfTypeProvider.Configure(gtfTypeDefinitions);
		}

		internal IEnumerable<SerializableTypeInfo> ConvertToSerializableTypeInfos(IEnumerable<ModelType> modelTypes)
		{
			if (modelTypes == null)
			{
				return Enumerable.Empty<SerializableTypeInfo>();
			}

			// The LINQ query is deferred. Conversion runs only when the result is enumerated, and
			// each enumeration reads modelTypes again.
			IEnumerable<SerializableTypeInfo> serializableTypeInfos =
				modelTypes.Select(ConvertToSerializableTypeInfo).Where(convertedType => convertedType != null);

			return serializableTypeInfos;
		}

		internal SerializableTypeInfo ConvertToSerializableTypeInfo(ModelType modelType)
		{
			if (modelType == null)
			{
				return null;
			}

			var serializableTypeInfo = new SerializableTypeInfo(modelType.Id, modelType.Name);
			return serializableTypeInfo;
		}
	}
}
