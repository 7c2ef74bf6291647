/*
 * Wraps a state machine definition with run-time status for a playback session. Name, Id and Type
 * pass straight through to the wrapped machine, while running status and current state are held
 * here. Setting IsRunning or CurrentState stores the value and then notifies subscribers through
 * Started, Stopped or CurrentStateChanged.
 */
namespace Jaldanex.Guide.Monitor.Service
{
    using System;
    using Model;
    using Jaldanex.Guide.Utilities;


    /// <summary>
    /// Represents an active state machine that is executing inside a playback domain within the Monitor
    /// </summary>
    public class RuntimeStateMachine
    {
        /// <summary>
        /// The current state of the state machine
        /// </summary>
        private State _currentState;
        /// <summary>
        /// A boolean value that indicates whether the state machine is running
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// Associated  state machine that is being executed.
        /// </summary>
        private StateMachine _stateMachine;

        /// <summary>
        /// A boolean value that indicates whether the state machine is running
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                // The field is set before the event is raised, so handlers reading IsRunning see
                // the new value. Every assignment raises an event, even one that repeats the
                // current value: setting true twice raises Started twice.
                _isRunning = value;
                if (value)
                {
                    Started.Raise(this, EventArgs.Empty);
                }
                else
                {
                    Stopped.Raise(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Fired when the associated state machine is started
        /// </summary>
        public event EventHandler Started;
        /// <summary>
        /// Fired when the associated state machine is stopped
        /// </summary>
        public event EventHandler Stopped;
        /// <summary>
        /// The name of the associated state machine
        /// </summary>
        public string Name
        {
            // Name, Id and Type are read from the stored machine on each access rather than kept
            // in this class.
            get { return _stateMachine.Name; }
        }
        /// <summary>
        /// The id of the associated state machine
        /// </summary>
        public int Id
        {
            get { return _stateMachine.Id; }
        }
        /// <summary>
        /// The type of the associated state machine
        /// </summary>
        public StateMachineType Type
        {
            get { return _stateMachine.Type; }
        }

        /// <summary>
        /// The current state of the state machine
        /// </summary>
        public State CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                // Stored first so handlers calling CurrentState get the same value the event args
                // carry; the event fires on every assignment, including an unchanged state.
                _currentState = value;
                CurrentStateChanged.Raise(this, new CurrentRuntimeStateMachineStateEventArgs(_currentState));
            }
        }

        /// <summary>
        /// Fired when the state machine changes it's current state
        /// </summary>
        public event EventHandler<CurrentRuntimeStateMachineStateEventArgs> CurrentStateChanged;

        /// <summary>
        /// The default constructor
        /// </summary>
        /// <param name="stateMachine">the associated state machine</param>
        public RuntimeStateMachine(StateMachine stateMachine)
        {
            // The machine is kept for the object's lifetime; it is not checked for null, and the
            // Name, Id and Type getters dereference it.
            _stateMachine = stateMachine;
        }
    }
}
