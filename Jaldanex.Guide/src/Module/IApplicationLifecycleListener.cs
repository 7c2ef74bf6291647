namespace Jaldanex.Guide.Module
{
    /// <summary>
    /// Listener interface to recieve important application level events.
    /// Usefull for configuration settings and such.
    /// </summary>
    public interface IApplicationLifecycleListener
    {
        /// <summary>
        /// Called when the application is starting up, big bang, soon to be born.
        /// </summary>
        void StartingUp(string[] args);

        /// <summary>
        /// Called when the applicaiton is done starting up.
        /// </summary>
        void StartUpComplete();

        /// <summary>
        /// Called when shutdown is requested.
        /// </summary>
        void ShuttingDown();

        /// <summary>
        /// Called when the shutdown process is complete.
        /// </summary>
        void ShutDownComplete();
    }
}
