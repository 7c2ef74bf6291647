/*
 * Immutable holder for one message explaining why a script failed to load.
 */
namespace Jaldanex.Guide.Monitor.Scripting.Model
{
    public class LoadError
    {
        public string ErrorMessage { get; }

        public LoadError(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
