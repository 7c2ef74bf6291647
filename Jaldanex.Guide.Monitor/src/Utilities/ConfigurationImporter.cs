/*
 * Turns a deserialized monitor configuration into the runtime model. ReadConfiguration must run
 * first: it replaces the stored configuration, rejects one without a model element and drops the
 * cached model. Model then builds the model once, from private properties that convert the stored
 * configuration again on every read. States are linked into trees by parent ids, and state
 * machines gather the states under their root state. Datapool items and event parameters look up
 * their types by id in the converted type list, and missing optional lists become empty
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Jaldanex.Guide.Monitor.Configuration;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Event;
using State = Jaldanex.Guide.Monitor.Model.State;
using Namespace = Jaldanex.Guide.Monitor.Model.Namespace;
using Event = Jaldanex.Guide.Monitor.Model.Event;

namespace Jaldanex.Guide.Monitor.Utilities
{
    internal class ConfigurationImporter : IConfigurationImporter
    {
        private readonly IConfigurationSerializer _serializer;
        /// <summary>
        /// Built on the first read of Model and cleared by ReadConfiguration, so a newly read
        /// configuration yields a new model.
        /// </summary>
        private Model.Model _cachedModel;
        private gtf_monitor_config _config;

        public ConfigurationImporter(IConfigurationSerializer serializer)
        {
            _serializer = serializer;
        }

        public void ReadConfiguration(Stream configStream)
        {
            _config = _serializer.Deserialize(configStream);

            if (_config.model == null)
            {
                throw new ConfigurationException("Model element is missing [1 required]");
            }

            _cachedModel = null;
        }

        public Model.Model Model
        {
            get
            {
                if (_cachedModel == null)
                {
                    var types = Types.ToList();
                    // Types and ModelId both dereference _config, so reading Model before
                    // ReadConfiguration throws NullReferenceException instead of a
                    // ConfigurationException.
                    _cachedModel = new Model.Model(ModelId, ModelName, NamespaceRoot, Events, Datapool, types, States, Statemachines);
                }
                return _cachedModel;
            }
        }


        public Namespace NamespaceRoot
        {
            get
            {
                // The root is the first namespace whose parent is null or empty, and it is rebuilt
                // on every read; with no configuration loaded the null-conditional chain also ends
                // in the ConfigurationException.
                var rootNamespace = _config?.namespaces?.FirstOrDefault(ns => string.IsNullOrEmpty(ns.parent));

                if (rootNamespace == null)
                {
                    throw new ConfigurationException("Namespace root is missing!");
                }

                return ConvertNamespace(rootNamespace);
            }
        }

        private string ModelId => _config.model.id;
        private string ModelName => _config.model.name;

        private IEnumerable<StateMachine> Statemachines
        {
            get
            {
                var statemachines = new List<StateMachine>();

                if (_config?.statemachine == null)
                {
                    return statemachines;
                }

                // Children are found by the machine's name, not its id, so each machine needs a
                // root state with the same name.
                foreach (var s in _config.statemachine)
                {
                    var children = GetStateMachineChildren(s.name);
                    statemachines.Add(ConvertStatemachine(s, children));
                }

                return statemachines;
            }
        }

        private IEnumerable<Model.State> GetStateMachineChildren(string stateMachineName)
        {
            // States is evaluated twice here, giving two separate lists; membership is tested
            // against the first, which works because BelongsTo compares Id and ParentId values,
            // not references.
            var statesToCheck = States.ToList();
            var stateMachineState = States.FirstOrDefault(state => state.ParentId == -1 && state.Name == stateMachineName)
                ?? throw new ConfigurationException($"State machine '{stateMachineName}' has no root state");
            // Keeps every state whose ParentId chain reaches the root: with root id 1, B (parent
            // 1) matches directly and C (parent 2, B's id) matches through B. The result is a
            // deferred query over statesToCheck.
            var stateMachineChildren = statesToCheck.Where(state => BelongsTo(statesToCheck, stateMachineState, state));

            return stateMachineChildren;
        }

        private IEnumerable<Model.State> GetStateChildren(int stateId)
        {
            var stateChildren = new List<Model.State>();

            // Builds the whole subtree below stateId: each state whose parent equals stateId gets
            // its own children by calling back with its id.
            foreach (var configState in _config.state)
            {
                if (configState.parent == stateId)
                {
                    stateChildren.Add(ConvertState(configState, GetStateChildren(configState.id)));
                }
            }
            return stateChildren;
        }

        private bool BelongsTo(IEnumerable<Model.State> statesToCheck, Model.State stateMachine, Model.State state)
        {
            if (state.ParentId == stateMachine.Id)
            {
                return true;
            }

            // SingleOrDefault throws InvalidOperationException if two states share the parent's
            // id; a parent that isn't found ends the walk with false.
            var parent = statesToCheck.SingleOrDefault(stateToCheck => stateToCheck.Id == state.ParentId);
            return parent != null && BelongsTo(statesToCheck, stateMachine, parent);
        }

        private IEnumerable<Model.State> States
        {
            get
            {
                var states = new List<Model.State>();

                if (_config?.state == null)
                {
                    return states;
                }

                // Every configured state is listed at top level with its full subtree, so a nested
                // state appears both here and inside its parent's children.
                foreach (var s in _config.state)
                {
                    var children = GetStateChildren(s.id);
                    states.Add(ConvertState(s, children));
                }

                return states;
            }
        }

        private Namespace ConvertNamespace(gtf_monitor_configNamespace rootNamespace)
        {
            // Children are a deferred query over _config.namespaces, and when it is enumerated it
            // recurses into each child's own children.
            var childrenNamespaces = _config.namespaces
                .Where(ns => ns.parent == rootNamespace.id)
                .Select(ConvertNamespace);

            return new Namespace(rootNamespace.name, rootNamespace.id, childrenNamespaces);
        }

        private IEnumerable<Event.Event> Events => GetConverted(_config.@event, ConvertEvent);

        private IEnumerable<ModelType> Types => GetConverted(_config.type, ConvertType);

        private Datapool Datapool
        {
            get
            {
                // Without a datapool element an empty one is converted, and GetConverted turns any
                // of its null lists into empty ones.
                var dataPoolConfiguration = _config.datapool ?? new gtf_monitor_configDatapool();
                return ConvertDatapool(dataPoolConfiguration);
            }
        }



        #region Private conversion
        private static List<TTo> GetConverted<TFrom, TTo>(IEnumerable<TFrom> original, Func<TFrom, TTo> conversion)
        {
            // A null source gives an empty list; the conversion runs eagerly, so every element is
            // converted before this returns.
            var nonNullOriginal = original ?? Enumerable.Empty<TFrom>();
            return nonNullOriginal.Select(conversion).ToList();
        }

        private static Skin ConvertSkin(gtf_monitor_configDatapoolSkin skin) => new Skin(skin.name, skin.id);
        private static Language ConvertLanguage(gtf_monitor_configDatapoolLanguage language) => new Language(language.name, language.id);
        private static ModelType ConvertType(gtf_monitor_configType type) => new ModelType { Id = type.id, Name = type.name, BaseType = type.baseType };
        /// <summary>
        /// The int-to-enum casts here, in ConvertStatemachine and in ConvertDatapoolItem accept any
        /// number, whether or not it names a defined member.
        /// </summary>
        private static State ConvertState(gtf_monitor_configState stateConfiguration, IEnumerable<Model.State> children) => new State(stateConfiguration.name, stateConfiguration.id, stateConfiguration.parent, (StateType)stateConfiguration.type, children);

        private static StateMachine ConvertStatemachine(gtf_monitor_configStatemachine stateMachineConfiguration, IEnumerable<Model.State> children) => new StateMachine(stateMachineConfiguration.name, stateMachineConfiguration.id, (StateMachineType)stateMachineConfiguration.type, children);


        private Datapool ConvertDatapool(gtf_monitor_configDatapool pool)
        {
            var skins = GetConverted(pool.skin, ConvertSkin);
            var languages = GetConverted(pool.language, ConvertLanguage);
            var modules = GetConverted(pool.module, ConvertDatapoolModule);

            return new Datapool(languages, modules, skins);
        }

        private Model.Datapools.Module ConvertDatapoolModule(gtf_monitor_configDatapoolModule module)
        {
            var items = GetConverted(module.item, ConvertDatapoolItem);
            return new Model.Datapools.Module(items);
        }

        private DatapoolItem ConvertDatapoolItem(gtf_monitor_configDatapoolModuleItem item)
        {
            // Each read of Types converts the whole type list again; Single throws unless exactly
            // one type has the id, so an unknown or duplicated type id makes the Model build fail.
            var valueType = Types.Single(type => type.Id == item.valueType);
            var itemType = Types.Single(type => type.Id == item.itemType);

            var implementationType = (ImplementationType)item.implType;
            var itemMode = (DpItemMode)item.itemMode;

            return new DatapoolItem(item.name, item.internItemId, item.@namespace, implementationType, valueType, itemType, itemMode);
        }

        private Event.Event ConvertEvent(gtf_monitor_configEvent configEvent)
        {
            return new Event.Event(configEvent.msgId, configEvent.@namespace)
            {
                Name = configEvent.name,
                GroupId = configEvent.grpId,
                Parameters = GetConverted(configEvent.param, ConvertEventParameter).AsReadOnly()
            };
        }

        private Event.EventParameter ConvertEventParameter(gtf_monitor_configEventParam currParam)
        {
            // Same lookup rule as for datapool items: exactly one type must carry the parameter's
            // type id, otherwise Single throws.
            var modelType = Types.Single(type => type.Id == currParam.typeId);

            return new Event.EventParameter(currParam.name, modelType);
        }
        #endregion Private conversion
    }
}
