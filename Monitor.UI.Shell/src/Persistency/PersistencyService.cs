/*
 * Loads, builds, restores and saves per-component state as XML in a settings file inside the
 * loaded model's folder. LoadData reads the whole PersistentItemCollection from that file, or
 * returns an empty one. RestoreState hands each component the element stored under its id.
 * CreateState turns a component's state into an element and adds it to the collection, and
 * SaveData writes the collection back. Nothing is read or written while no model is loaded. The
 * file as a whole goes through the generic XML serializer below, while each component's element
 * uses a serializer for that component's own type.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Utilities;
using log4net;

namespace Jaldanex.Guide.Monitor.Ui.Persistency
{
    [Export(typeof(IPersistencyService))]
    internal class PersistencyService : IPersistencyService
    {
        private readonly IFileService _fileService;
        private readonly IModelService _modelService;
        private readonly IPersistencySerializer<PersistentItemCollection> _serializer;

        /// <summary>
        /// Only meaningful while a model is loaded; LoadData and SaveData both check ModelIsLoaded
        /// before they read it.
        /// </summary>
        private string DataPath
        {
            get
            {
                if (_modelService.ModelIsLoaded)
                {
                    return Path.Combine( _modelService.ModelPath, ApplicationPaths.SettingsFileName);
                }

                return string.Empty;
            }
        }

        [ImportingConstructor]
        public PersistencyService(
            IFileService fileService,
            IModelService modelService,
            IPersistencySerializer<PersistentItemCollection> serializer)
        {
            _fileService = fileService;
            _modelService = modelService;
            _serializer = serializer;
        }

        public PersistentItemCollection LoadData()
        {
            PersistentItemCollection deserializedData = new PersistentItemCollection();
            if (_modelService.ModelIsLoaded == false)
            {
                Logger.Debug("No model loaded, not persistency data loaded");
                return deserializedData;
            }
            if (_fileService.FileExists(DataPath) == false)
            {
                Logger.Debug("No persistency data file found");
                return deserializedData;
            }
            // FileShare.None keeps other openers out of the file until the collection has been
            // read.
            using (Stream persistencyStream = _fileService.OpenExistingFileStream(DataPath, FileAccess.Read, FileShare.None))
            {
                deserializedData = _serializer.Deserialize(persistencyStream);
            }

            return deserializedData;
        }

        public void RestoreState(string id, IPersistency target, PersistentItemCollection persistentData)
        {
            // The null-conditional covers both a missing id and an item stored without data; in
            // either case the target keeps its current state.
            PersistentComponentItem componentItem = persistentData.FindItem(id);
            if (componentItem?.Data == null)
            {
                Logger.Debug("No persistent data found for id: " + id);
                return;
            }
            // The element is read with the target's DataType, while CreateState writes it with the
            // runtime type of the state object, so these types must match for a saved item to
            // round-trip.
            XmlSerializer xmlSerializer = new XmlSerializer(target.DataType);

            using (XmlReader xmlReader = componentItem.Data.CreateReader())
            {
                object deserializedData  = xmlSerializer.Deserialize(xmlReader);
                target.RestorePersistentState(deserializedData);
            }
        }

        public void CreateState(string id, IPersistency source, PersistentItemCollection persistentData)
        {
            object persistentState = source.CreatePersistentState();

            var document = new System.Xml.Linq.XDocument();

            // The writer must be disposed before document.Root is read, since closing it is what
            // completes the serialized element in the document.
            using (var writer = document.CreateWriter())
            {
                var serializer = new XmlSerializer(persistentState.GetType());
                serializer.Serialize(writer, persistentState);
            }

            PersistentComponentItem persistentItem = new PersistentComponentItem
            {
                Id = id,
                Data = document.Root
            };

            persistentData.AddItem(persistentItem);
        }

        public void SaveData(PersistentItemCollection persistentData)
        {
            // With no model loaded the collection is dropped without writing anything.
            if (_modelService.ModelIsLoaded == false)
            {
                return;
            }
            using (Stream persistencyStream = _fileService.CreateNewFileStream(DataPath))
            {
                _serializer.Serialize(persistentData, persistencyStream);
            }
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(PersistencyService));
    }

    /// <summary>
    /// Exported as an open generic, so MEF can supply the closed
    /// IPersistencySerializer&lt;PersistentItemCollection&gt; that PersistencyService imports.
    /// </summary>
    [Export(typeof(IPersistencySerializer<>))]
    internal class PersistencyXmlSerializer<TType> : IPersistencySerializer<TType> where TType : class
    {
        public TType Deserialize(Stream dataStream)
        {
            using (var reader = new XmlTextReader(dataStream))
            {
                // With no resolver, external resources such as DTDs or entities referenced by the
                // file are not fetched while reading.
                reader.XmlResolver = null;
                var serializer = new XmlSerializer(typeof(TType));
                return serializer.Deserialize(reader) as TType;
            }
        }

        public void Serialize(TType data, Stream dataStream)
        {
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = System.Text.Encoding.UTF8;

            // Disposing the writer flushes it but leaves dataStream open, because CloseOutput is
            // not set; the caller owns and closes the stream.
            using (var writer = XmlWriter.Create(dataStream, settings))
            {
                var serializer = new XmlSerializer(typeof(TType));
                serializer.Serialize(writer, data);
            }
        }
    }

    public class PersistentComponentItem
    {
        public string Id { get; set; }
        public System.Xml.Linq.XElement Data { get; set; }
    }
}
