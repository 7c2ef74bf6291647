using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Represents a Guide model, containing information about datapools, events and Guide's internal namespaces.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// Constructor for the Model class.
        /// </summary>
        /// <param name="modelId">Identifier for the model.</param>
        /// <param name="modelName">Name of the model.</param>
        /// <param name="rootNamespace">Root namespace containing all other namespaces and data pool items.</param>
        /// <param name="events">Collection of events existing in the model.</param>
        /// <param name="datapool">Datapool containing skins, languages and modules.</param>
        /// <param name="types">Collection of model types existing in the model.</param>
        /// <param name="states">Collection of states existing in the model</param>
        /// <param name="statemachines">Collection of statemachines existing in the model.</param>
        public Model(string modelId, string modelName, Namespace rootNamespace, IEnumerable<Event.Event> events, Datapool datapool, IEnumerable<ModelType> types, IEnumerable<State> states, IEnumerable<StateMachine> statemachines)
        {
            ModelId = modelId;
            ModelName = modelName;
            NamespaceRoot = rootNamespace;
            Events = events;
            Datapool = datapool;
            Types = types;
            States = states;
            Statemachines = statemachines;
        }

        /// <summary>
        /// Gets the identifier for the model.
        /// </summary>
        public string ModelId { get; }

        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        public string ModelName { get; }

        /// <summary>
        /// Gets the root namespace for the model, containing all other namespaces and data pool items.
        /// </summary>
        public Namespace NamespaceRoot { get; }

        /// <summary>
        /// Gets the collection of events existing in the model.
        /// </summary>
        public IEnumerable<Event.Event> Events { get; }

        /// <summary>
        /// Gets the datapool existing in the model.
        /// </summary>
        public Datapool Datapool { get; }

        /// <summary>
        /// Gets the collection of model types existing in the model.
        /// </summary>
        public IEnumerable<ModelType> Types { get; }

        /// <summary>
        /// Gets the collection of states existing in the model
        /// </summary>
        public IEnumerable<State> States { get; }

        /// <summary>
        /// Gets the collection of statemachines existing in the model
        /// </summary>
        public IEnumerable<StateMachine> Statemachines { get; }
    }
}
