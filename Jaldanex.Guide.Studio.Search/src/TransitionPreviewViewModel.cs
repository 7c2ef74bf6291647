/*
 * Backs the search preview of a state-machine transition. It exposes the transition's event,
 * condition and action scripts as bindable properties, plus flags that say which of them the
 * transition kind supports. The constructor subscribes to the transition's PropertyChanged and
 * fills the properties, and any later change on the transition refills them all through the same
 * path. Filling is dispatched at run time, on the transition's concrete interface, to one of the
 * typed Init overloads. Dispose must be called to drop the subscription, which otherwise keeps
 * this view model reachable from the transition.
 */
using System;
using System.ComponentModel;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  internal class TransitionPreviewViewModel : ViewModel, ISearchPreviewViewModel, IDisposable
  {
    /// <summary>
    /// When a script exists, the Content properties show this marker instead of the script text;
    /// when it is absent, they show the None resource.
    /// </summary>
    private const string SCRIPT_INDICATOR = "{ }";

    private IEvent _event;
    private string _condition;
    private string _action;
    private string _actionContent;
    private string _conditionContent;
    private ITransitionBase _transition;
    private bool _canHaveCondition;
    private bool _canHaveAction;
    private bool _canHaveEvent;

    public ITransitionBase Transition
    {
      get
      {
        return _transition;
      }
      private set
      {
        SetProperty( ref _transition, value );
      }
    }

    public IProjectContext ProjectContext { get; private set; }

    public IEvent Event
    {
      get { return _event; }
      set { SetProperty( ref _event, value ); }
    }

    public string Condition
    {
      get { return _condition; }
      set { SetProperty( ref _condition, value ); }
    }

    public string Action
    {
      get { return _action; }
      set { SetProperty( ref _action, value ); }
    }

    public string ActionContent
    {
      get { return _actionContent; }
      private set { SetProperty( ref _actionContent, value ); }
    }

    public string ConditionContent
    {
      get { return _conditionContent; }
      private set { SetProperty( ref _conditionContent, value ); }
    }

    public bool CanHaveCondition
    {
      get { return _canHaveCondition; }
      set { SetProperty( ref _canHaveCondition, value ); }
    }

    public bool CanHaveAction
    {
      get { return _canHaveAction; }
      set { SetProperty( ref _canHaveAction, value ); }
    }

    public bool CanHaveEvent
    {
      get { return _canHaveEvent; }
      set { SetProperty( ref _canHaveEvent, value ); }
    }

    public TransitionPreviewViewModel( ITransitionBase transitionBase, IProjectContext projectContext )
    {
      ProjectContext = projectContext;
      // The handler is attached to the same instance that is stored in Transition, and Dispose
      // relies on this to detach it.
      transitionBase.PropertyChanged += OnPropertyChanged;
      Transition = transitionBase;
      Init( transitionBase );
    }

    private void Init( IDefaultTransition transition )
    {
      // Default transitions support only an action. The condition preview is fixed to the None
      // text, and Condition itself is left unchanged.
      CanHaveAction = true;
      CanHaveCondition = false;
      CanHaveEvent = false;

      ConditionContent = Resources.SearchPreview_None;
      ActionContent = transition.Action != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;
      // With no action, ActionContent becomes the None text and Action becomes an empty string
      // instead of null.
      Action = transition.Action != null ? transition.Action.Script : string.Empty;
    }

    private void Init( IChoiceTransition transition )
    {
      CanHaveAction = true;
      CanHaveCondition = true;
      // Choice transitions add a condition but still have no event.
      CanHaveEvent = false;

      Condition = transition.Condition != null ? transition.Condition.Script : string.Empty;
      Action = transition.Action != null ? transition.Action.Script : string.Empty;

      ActionContent = transition.Action != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;
      ConditionContent = transition.Condition != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;
    }

    private void Init( ITransition transition )
    {
      CanHaveAction = true;
      CanHaveCondition = true;
      CanHaveEvent = true;

      Condition = transition.Condition != null ? transition.Condition.Script : string.Empty;
      Action = transition.Action != null ? transition.Action.Script : string.Empty;

      ActionContent = transition.Action != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;
      ConditionContent = transition.Condition != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;

      // A transition without an event leaves Event at its previous value.
      if ( transition.Event != null )
        Event = transition.Event;
    }

    /// <summary>
    /// Internal transitions leave every flag and text untouched, so a fresh view model keeps all
    /// flags false and all texts null.
    /// </summary>
    private void Init( IInternalTransition transition ) {}

    private void Init( ITransitionBase transitionBase )
    {
      Transition = transitionBase;
      // The dynamic cast defers overload resolution to run time, using the Microsoft.CSharp
      // binder, so the Init overload for the actual transition's interface is chosen.
      Init( (dynamic)transitionBase );
    }

    private void OnPropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      // Any property change on the sender re-runs the full Init, so the flags and texts follow the
      // transition's current state. Senders that are not transitions are ignored.
      var transition = sender as ITransitionBase;

      if ( transition == null )
        return;

      Init( transition );
    }

    #region Implementation of IDisposable

    public void Dispose()
    {
      // Detaches from Transition, which is still the instance subscribed in the constructor,
      // because Init only ever reassigns that same object.
      Transition.PropertyChanged -= OnPropertyChanged;
    }

    #endregion
  }
}
