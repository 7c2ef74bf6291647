using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Events.ViewModels;

namespace Jaldanex.Guide.Monitor.Ui.Events.ViewModels
{
	[Export(typeof(IDockableComponentFactory))]
	public class DockableEventViewModelFactory : IDockableComponentFactory
	{
		internal const string EVENT_CONTENT_ID = "event_content_id";
		
		private readonly IModelService _modelService;
		private readonly IDisplayedEventViewModelFactory _displayedEventViewModelFactory;
		
		/// <summary>
		/// Creates a new instance of <see cref="DockableEventViewModelFactory"/>
		/// </summary>
		/// <param name="modelService">Service to get the current project</param>
		/// <param name="displayedEventViewModelFactory">Factory to create the displayed event viewmodels</param>
		[ImportingConstructor]
		public DockableEventViewModelFactory(IModelService modelService, IDisplayedEventViewModelFactory displayedEventViewModelFactory)
		{
			_modelService = modelService;
			_displayedEventViewModelFactory = displayedEventViewModelFactory;
			Title = Resources.EventViewTitle;
			ContentIdBase = EVENT_CONTENT_ID;
		}

		/// <see cref="IDockableComponentFactory.ContentIdBase"/>
		public string ContentIdBase { get; private set; }

		/// <see cref="IDockableComponentFactory.Title"/>
		public string Title { get; private set; }

		/// <see cref="IDockableComponentFactory.CreateComponent"/>
		public IDockableComponentViewModel CreateComponent()
		{
			return new EventComponentViewModel(_modelService, _displayedEventViewModelFactory);
		}
	}
}
