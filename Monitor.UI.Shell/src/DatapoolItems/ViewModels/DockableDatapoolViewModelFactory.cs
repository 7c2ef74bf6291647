using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Ui.Docking;

using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.DatapoolItems.ViewModels
{
    /// <summary>
    /// Factory for the datapool component.
    /// This class is exported for MEF.
    /// </summary>
    [Export(typeof(IDockableComponentFactory))]
    public class DockableDatapoolViewModelFactory : IDockableComponentFactory
    {
        private readonly IDisplayedDatapoolItemViewModelFactory _datapoolItemViewModelFactory;
        private readonly IDatapoolModel _datapoolModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="DockableDatapoolViewModelFactory"/> class.
        /// </summary>
        /// <param name="datapoolItemViewModelFactory">The datapool item view model factory.</param>
        /// <param name="datapoolModel">The datapool data model.</param>
        [ImportingConstructor]
        public DockableDatapoolViewModelFactory(IDisplayedDatapoolItemViewModelFactory datapoolItemViewModelFactory, IDatapoolModel datapoolModel)
        {
            _datapoolItemViewModelFactory = datapoolItemViewModelFactory;
            _datapoolModel = datapoolModel;

            Title = Properties.Resources.DatapoolViewTitle;
            ContentIdBase = "datapool_content_id";
        }

        /// <summary>
        /// Gets the ID for the dockable content.
        /// </summary>
        /// <remarks>This base ID might need to be expanded to be unique.</remarks>
        public string ContentIdBase { get; private set; }

        /// <summary>
        /// Gets the title of the component.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Creates an instance of the component.
        /// </summary>
        /// <returns>Instance of the component.</returns>
        public IDockableComponentViewModel CreateComponent()
        {
            return new DatapoolComponentViewModel(_datapoolItemViewModelFactory, _datapoolModel);
        }
    }
}
