namespace Jaldanex.Guide.CommandLine
{
    /// <summary>
    /// Interface to register a command line option.
    /// </summary>
    public interface ICommandLineOptions
    {
        /// <summary>
        /// Method used for the Dependency injection to register command-line options
        /// </summary>
        /// <param name="registration">The registration to add the options to.</param>
        void RegisterOptions(ICommandLineRegistration registration);
    }
}
