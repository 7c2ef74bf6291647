// Stand-in for the Studio editor (host program, not in this repository): binds routed commands (the
// Studio's menu items and key gestures use them) to a view model's commands. In a view:
//   <behavior:CommandRouting.Routes><behavior:CommandRouteCollection>
//     <behavior:CommandRoute Command="ApplicationCommands.Delete" Target="{Binding DeleteCommand}"/>
//   </behavior:CommandRouteCollection></behavior:CommandRouting.Routes>
using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Studio.Behavior
{
    public class CommandRoute : Freezable
    {
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            nameof(Target), typeof(ICommand), typeof(CommandRoute));

        public static readonly DependencyProperty ParameterProperty = DependencyProperty.Register(
            nameof(Parameter), typeof(object), typeof(CommandRoute));

        public RoutedCommand Command { get; set; }

        public ICommand Target
        {
            get => (ICommand)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        /// <summary>Hands the routed command's parameter on; with none, the route's own.</summary>
        public object Parameter
        {
            get => GetValue(ParameterProperty);
            set => SetValue(ParameterProperty, value);
        }

        protected override Freezable CreateInstanceCore() => new CommandRoute();
    }

    public class CommandRouteCollection : FreezableCollection<CommandRoute>
    {
    }

    public static class CommandRouting
    {
        public static readonly DependencyProperty RoutesProperty = DependencyProperty.RegisterAttached(
            "Routes", typeof(CommandRouteCollection), typeof(CommandRouting), new PropertyMetadata(null, OnRoutesChanged));

        public static CommandRouteCollection GetRoutes(DependencyObject d) => (CommandRouteCollection)d.GetValue(RoutesProperty);

        public static void SetRoutes(DependencyObject d, CommandRouteCollection value) => d.SetValue(RoutesProperty, value);

        private static void OnRoutesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            foreach (CommandRoute route in (CommandRouteCollection)e.NewValue)
            {
                CommandRoute current = route;
                element.CommandBindings.Add(new CommandBinding(current.Command,
                    (sender, args) => current.Target?.Execute(args.Parameter ?? current.Parameter),
                    (sender, args) =>
                    {
                        args.CanExecute = current.Target?.CanExecute(args.Parameter ?? current.Parameter) ?? false;
                        args.Handled = true;
                    }));
            }
        }
    }
}
