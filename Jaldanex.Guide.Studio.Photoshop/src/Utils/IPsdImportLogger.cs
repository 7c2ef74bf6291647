/*
 * Logging contract for an import, with separate message levels and a settable overall status.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
	public interface IPsdImportLogger
	{
		void Log(string message);
		void LogError(string message);
		void LogWarning(string message);
		void LogRetryError(string message);
		PsdImportStatus Status { get; set; }
	}

	/// <summary>
	/// Overall import outcomes, numbered from zero in order: success, warning, retry, failure.
	/// </summary>
	public enum PsdImportStatus
	{
		Successful,
		Warning,
		Retry,
		Failed
	}
}
