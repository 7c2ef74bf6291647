using System.Collections;

namespace Jaldanex.Guide.Monitor.Ui.Logger.Utilities
{
	/// <summary>
	/// This class is used for synchronising the log list between UI-Thread and the ThreadPool/AsyncMethods. 
	/// Otherwise there is an exception, because this thread has no access to the user interface (WPF).
	/// </summary>
	public interface ICollectionSynchronizer
	{
		void SetUiSynchronizationFor(IEnumerable collection, object lockObject);
	}

	
}
