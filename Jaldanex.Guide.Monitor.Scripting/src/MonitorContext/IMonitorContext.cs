using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface that is provided to scripts to enable interaction with the monitor and the model.
    /// In other words aspects, that the guide model developer can access.
    /// </summary>
    /// This interface is implemented to provide the following functionalities to monitor scripting:
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// <see cref="IAspectContext"/> The Monitor can read and change model aspects. Currently this involves the language and the skin.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="IDatapoolContext"/> The Monitor can read and write datapoolinstances.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="IEventContext"/> The Monitor can fire events, wait for event or subscribe/unsubscribe from event groups.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="IMonitorContext"/> Monitor context to provide access to monitoring features to user scripts.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="IScreenshotContext"/> The Monitor can capture screenshots.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see cref="IStateContext"/> The Monitor can wait for state changed and statemachine started/stopped events.
    /// </description>
    /// </item>
    /// </list>
    public interface IMonitorContext
    {
        /// <summary>
        /// Write a text output to the monitor console.
        /// </summary>
        /// <param name="text"></param>
        Task Write(string text);

        /// <summary>
        /// Token that signals a requested cancellation of the script.
        /// </summary>
        CancellationToken CancellationToken { get; }

        /// <summary>
        /// Accessor for the monitor model
        /// </summary>
        Jaldanex.Guide.Monitor.Model.Model Model { get; }

        /// <summary>
        /// Read the value of a physical datapool with the given name.
        /// </summary>
        Task<ModelValue> ReadDatapool(QualifiedIdentifier name);

        /// <summary>
        /// Waits for a physical datapool value change with the given name.
        /// </summary>
        Task<ModelValue> WaitForDatapool(QualifiedIdentifier name);

        /// <summary>
        /// Write a value to a datapool with the given name.
        /// </summary>
        Task WriteDatapool(QualifiedIdentifier name, ModelValue value);

        /// <summary>
        /// Read the physical datapool list length of a list given by its name.
        /// </summary>
        Task<uint> ReadDatapoolListLength(QualifiedIdentifier name);

        /// <summary>
        /// Read the value of a physical datapool list by its name and an index of an item.
        /// </summary>
        Task<ModelValue> ReadDatapoolListItemValue(QualifiedIdentifier name, uint index);

        /// <summary>
        /// Write a value to a physical datapool list item by list name and index.
        /// </summary>
        Task WriteDatapoolList(QualifiedIdentifier name, uint index, ModelValue value);

        /// <summary>
        /// Insert an item at position 'index' and write a value to the new created datapoollist item.
        /// </summary>
        Task InsertDatapoolListItem(QualifiedIdentifier name, uint index, ModelValue value);

        /// <summary>
        /// Removes an existing datapoollist item by list name at index.
        /// </summary>
        Task RemoveDatapoolListItem(QualifiedIdentifier name, uint index);

        /// <summary>
        /// Fire the event with the given name.
        /// </summary>
        Task FireEvent(QualifiedIdentifier name, params ModelValue[] parameters);

        /// <summary>
        /// Waits asynchronously for an event to be fired by its name.
        /// </summary>
        Task<IRuntimeEvent> WaitForEvent(QualifiedIdentifier name);

        /// <summary>
        /// Subscribe to an Event Group given by its group number.
        /// </summary>
        Task SubscribeEventGroup(int groupNumber);

        /// <summary>
        /// Unsubscribe from an Event Group given by its group number.
        /// </summary>
        Task UnsubscribeEventGroup(int groupNumber);

        /// <summary>
        /// Creates and saves a screenshot of the given scene.
        /// </summary>
        Task CaptureScreenshot(uint sceneId, string imagePath);

        /// <summary>
        /// Wait for the enter event of a given state via state machine ID and state ID.
        /// </summary>
        Task<State> WaitForStateEnter(uint stateMachineId, uint stateId);

        /// <summary>
        /// Wait for the exit event of a given state via state machine ID and state ID.
        /// </summary>
        Task<State> WaitForStateExit(uint stateMachineId, uint stateId);

        /// <summary>
        /// Wait for the enter event of a given state via state machine name and state name.
        /// </summary>
        Task<State> WaitForStateEnter(string stateMachineName, string stateName);

        /// <summary>
        /// Wait for the exit event of a given state via state machine name and state name.
        /// </summary>
        Task<State> WaitForStateExit(string stateMachineName, string stateName);

        /// <summary>
        /// Get the current state of a state machine by ID.
        /// </summary>
        Task<State> GetCurrentState(uint stateMachineId);

        /// <summary>
        /// Get the current state of a state machine by name.
        /// </summary>
        Task<State> GetCurrentState(string stateMachineName);

        /// <summary>
        /// Wait for the start event of a state machine by ID.
        /// </summary>
        Task<StateMachine> WaitForStateMachineStart(uint stateMachineId);

        /// <summary>
        /// Wait for the stop event of a state machine by ID.
        /// </summary>
        Task<StateMachine> WaitForStateMachineStop(uint stateMachineId);

        /// <summary>
        /// Wait for the start event of a state machine by name.
        /// </summary>
        Task<StateMachine> WaitForStateMachineStart(string stateMachineName);

        /// <summary>
        /// Wait for the stop event of a state machine by name.
        /// </summary>
        Task<StateMachine> WaitForStateMachineStop(string stateMachineName);

        /// <summary>
        /// Set the current language of the running guide model.
        /// </summary>
        Task SetLanguage(string languageName);

        /// <summary>
        /// Set the current skin for the model.
        /// </summary>
        Task SetSkin(string skinName);

        /// <summary>
        /// Get the current language of the running guide model.
        /// </summary>
        Task<Language> GetCurrentLanguage();

        /// <summary>
        /// Get the current skin of the running guide model.
        /// </summary>
        Task<Skin> GetCurrentSkin();
    }
}
