/*
 * Contract for a disposable, displayed state machine: id, name, current state and its type, a
 * settable running flag, child state view models and the machine type.
 */
using Jaldanex.Guide.Monitor.Model;
using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.StateMachine.ViewModels
{
    public interface IDisplayedStateMachineViewModel : IDisposable
    {
        int Id { get; }
        string Name { get; }
        StateType CurrentStateType { get; }
        bool Running { get; set; }
        string CurrentStateName { get; }
        IList<IDisplayedStateViewModel> Children { get; }
        StateMachineType Type { get; }
    }
}
