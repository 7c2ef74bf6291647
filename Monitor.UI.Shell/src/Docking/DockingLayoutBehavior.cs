/*
 * Connects AvalonDock layout saving and loading to commands supplied from outside. When attached,
 * the behavior creates a DockingLayoutPersistency for its docking manager and publishes it through
 * DockingPersistency. It then runs LoadStateCommand when the manager loads and SaveStateCommand
 * when the hosting window starts closing. While a layout is deserialized, each content entry is
 * turned into DockableWindowProperties and passed through the restore callback to
 * RestoreDockableComponentCommand, which must create the window and set Content before the
 * callback returns. Layouts are kept under a fixed file name inside a given directory, and an
 * embedded default layout is used when there is no saved one or it cannot be read.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using Prism.Commands;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    internal class DockingLayoutBehavior : Behavior<DockingManager>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DockingLayoutBehavior));

        private IDockingLayoutPersistency _layoutPersistency;

        private DockingManager AssociatedDockingManager => AssociatedObject;

        public static readonly DependencyProperty RestoreComponentCommandProperty =
            DependencyProperty.Register(nameof(RestoreDockableComponentCommand), typeof(ICommand),
                typeof(DockingLayoutBehavior), new PropertyMetadata(null));

        public ICommand RestoreDockableComponentCommand
        {
            get => (ICommand) GetValue(RestoreComponentCommandProperty);
            set => SetValue(RestoreComponentCommandProperty, value);
        }
        
        public static readonly DependencyProperty SaveStateCommandProperty =
            DependencyProperty.Register(nameof(SaveStateCommand), typeof(ICommand),
                typeof(DockingLayoutBehavior), new PropertyMetadata(null));

        public ICommand SaveStateCommand
        {
            get => (ICommand) GetValue(SaveStateCommandProperty);
            set => SetValue(SaveStateCommandProperty, value);
        }
        
        public static readonly DependencyProperty LoadStateCommandProperty =
            DependencyProperty.Register(nameof(LoadStateCommand), typeof(ICommand),
                typeof(DockingLayoutBehavior), new PropertyMetadata(null));

        public ICommand LoadStateCommand
        {
            get => (ICommand) GetValue(LoadStateCommandProperty);
            set => SetValue(LoadStateCommandProperty, value);
        }
        
        public static readonly DependencyProperty FileServiceProperty =
            DependencyProperty.Register(nameof(FileService), typeof(IFileService),
                typeof(DockingLayoutBehavior), new PropertyMetadata(null));

        public IFileService FileService
        {
            get => (IFileService) GetValue(FileServiceProperty);
            set => SetValue(FileServiceProperty, value);
        }

        public static readonly DependencyProperty DockingPersistencyProperty =
            DependencyProperty.Register(nameof(DockingPersistency), typeof(IDockingLayoutPersistency),
                typeof(DockingLayoutBehavior), new FrameworkPropertyMetadata(null));

        public IDockingLayoutPersistency DockingPersistency
        {
            get => (IDockingLayoutPersistency) GetValue(DockingPersistencyProperty);
            set => SetValue(DockingPersistencyProperty, value);
        }

        protected override void OnAttached()
        {
            AssociatedDockingManager.Loaded += OnLoaded;

            // Closing is hooked only if the docking manager already sits in a window at attach
            // time; otherwise no save command runs on close.
            var window = Window.GetWindow(AssociatedDockingManager);
            if (window != null)
            {
                window.Closing += OnWindowClosing;
            }

            _layoutPersistency = new DockingLayoutPersistency(RestoreCallback, AssociatedObject);
            // SetCurrentValue sets the value without replacing a binding on DockingPersistency, so
            // a binding that flows outward can still carry the object.
            SetCurrentValue(DockingPersistencyProperty, _layoutPersistency);
        }

        protected override void OnDetaching()
        {
            AssociatedDockingManager.Loaded -= OnLoaded;

            var window = Window.GetWindow(AssociatedDockingManager);
            if (window != null)
            {
                window.Closing -= OnWindowClosing;
            }
        }

        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs with no parameter; the closing itself is never cancelled here.
            InvokeCommand(SaveStateCommand);
        }

        /// <summary>
        /// Returns true only when the command exists and CanExecute allows the parameter, so
        /// callers can tell a skipped command from an executed one.
        /// </summary>
        private static bool InvokeCommand(ICommand command, object parameter = null)
        {
            bool invoked = false;
            if(command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
                invoked = true;
            }
            return invoked;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            InvokeCommand(LoadStateCommand);
        }

        private void RestoreCallback(DockableWindowProperties dockableWindowProperties)
        {
            // A missing or disabled command is logged, and the layout entry then gets no content.
            if (!InvokeCommand(RestoreDockableComponentCommand, dockableWindowProperties))
            {
                Logger.Error("Restore docking layout failed, restore command not connected!");
            }
        }
    }

    internal class DockingLayoutPersistency : IDockingLayoutPersistency
    {
        /// <summary>
        /// Name of the embedded resource holding the layout used when no saved file can be loaded.
        /// </summary>
        public const string DEFAULT_LAYOUT_RESOURCE_NAME = "Jaldanex.Guide.Monitor.Ui.DefaultDockingLayout.xml";
        public const string DEFAULT_LAYOUT_FILE_NAME = "monitor_layout.xml";

        private readonly Action<DockableWindowProperties> _restoreCallback;
        private readonly DockingManager _dockingManager;

        public DockingLayoutPersistency(Action<DockableWindowProperties> restoreCallback, DockingManager dockingManager)
        {
            _restoreCallback = restoreCallback;
            _dockingManager = dockingManager;
        }

        public void LoadLayout(IFileService fileService, string layoutDirectory)
        {
            // The file name is fixed, so each directory holds at most one saved layout.
            string layoutPath = Path.Combine(layoutDirectory, DEFAULT_LAYOUT_FILE_NAME);
            LoadLayoutFromFile(fileService, layoutPath);
        }

        private void LoadLayoutFromFile(IFileService fileService, string layoutFilePath)
        {
            // A missing file and a file that fails to open or deserialize both end in the default
            // layout; only the failure is logged as an error.
            if (fileService.FileExists(layoutFilePath))
            {
                try
                {
                    using (Stream layoutStream = fileService.OpenExistingFileStream(layoutFilePath, FileAccess.Read, FileShare.None))
                    {
                        LoadLayoutStream(layoutStream);
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error($"Failed loading saved layout: {exception.Message}");
                    LoadDefaultLayout();
                }
            }
            else
            {
                LoadDefaultLayout();
            }
        }

        public void LoadDefaultLayout()
        {
            // Read from the executing assembly, that is, the assembly containing this class.
            Assembly assembly = Assembly.GetExecutingAssembly();
            using (Stream layoutStream = assembly.GetManifestResourceStream(DEFAULT_LAYOUT_RESOURCE_NAME))
            {
                LoadLayoutStream(layoutStream);
            }

            Logger.Debug("Loaded default layout");
        }

        public void SaveLayout(IFileService fileService, string layoutDirectory)
        {
            // The directory is created first so that the file stream below can be opened in it.
            if (!fileService.DirectoryExists(layoutDirectory))
            {
                fileService.CreateDirectory(layoutDirectory);
            }

            string layoutPath = Path.Combine(layoutDirectory, DEFAULT_LAYOUT_FILE_NAME);
            SaveLayoutToPath(fileService, layoutPath);
        }

        private void SaveLayoutToPath(IFileService fileService, string layoutFilePath)
        {
            using (Stream layoutStream = fileService.CreateNewFileStream(layoutFilePath))
            {
                // Serializes whatever layout the docking manager currently shows, including the
                // content ids that the restore path later reads back.
                var serializer = new XmlLayoutSerializer(_dockingManager);
                serializer.Serialize(layoutStream);
            }
        }

        private void LoadLayoutStream(Stream layoutStream)
        {
            var serializer = new XmlLayoutSerializer(_dockingManager);
            // A new serializer is made for each load, and the callback is attached before
            // Deserialize, so every content entry in the stream goes through LoadLayoutCallback.
            serializer.LayoutSerializationCallback += LoadLayoutCallback;
            serializer.Deserialize(layoutStream);
        }

        private void LoadLayoutCallback(
            object sender,
            LayoutSerializationCallbackEventArgs layoutSerializationCallbackEventArgs)
        {
            var dockableWindowProperties = new DockableWindowProperties(layoutSerializationCallbackEventArgs.Model.Title,
                layoutSerializationCallbackEventArgs.Model.ContentId);

            // The callback runs the restore command synchronously; Content is read only after it
            // returns, so the command must have filled it by then.
            _restoreCallback.Invoke(dockableWindowProperties);

            layoutSerializationCallbackEventArgs.Content = dockableWindowProperties.Content;
            ApplyLayoutConstraints(layoutSerializationCallbackEventArgs.Model);
        }

        private void ApplyLayoutConstraints(Xceed.Wpf.AvalonDock.Layout.LayoutContent content)
        {
            // Constraints are applied only when the manager's LayoutUpdateStrategy implements
            // IWorkbenchLayoutStrategy.
            if (!(_dockingManager.LayoutUpdateStrategy is IWorkbenchLayoutStrategy layoutStrategy))
            {
                return;
            }

            // A content is never both an anchorable and a document, so at least one of the two
            // calls below gets null, and the strategy has to accept it.
            var anchorable = content as Xceed.Wpf.AvalonDock.Layout.LayoutAnchorable;
            layoutStrategy.ApplyLayoutConstraints(anchorable);

            var document = content as Xceed.Wpf.AvalonDock.Layout.LayoutDocument;
            layoutStrategy.ApplyLayoutConstraints(document);
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(DockingLayoutPersistency));
    }
}
