using System;
using System.Collections.Generic;

namespace Jaldanex.Guide.CommandLine
{
    /// <summary>
    /// Used to register the command-line options 
    /// </summary>
    public interface ICommandLineRegistration
    {
        /// <summary>
        /// Register a new string command-line option or an orphan.
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        /// <param name="useForOrphan">True if the registration should capture an oprhan, false
        ///  if this is a 'normal' option</param>
        void Register(char option, string longOption, string helpText, Action<string> callBack, bool useForOrphan = false);

        /// <summary>
        /// Register a new bool command-line option
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        void Register(char option, string longOption, string helpText, Action<bool> callBack);

        /// <summary>
        /// Register a new integer command-line option
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        void Register(char option, string longOption, string helpText, Action<int> callBack);

        /// <summary>
        /// Register a new double command-line option
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        void Register(char option, string longOption, string helpText, Action<double> callBack);

        /// <summary>
        /// Register a new list of string command-line option
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        void Register(char option, string longOption, string helpText, Action<List<string>> callBack);

        /// <summary>
        /// Register a new list of bool command-line option
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        void Register(char option, string longOption, string helpText, Action<List<bool>> callBack);

        /// <summary>
        /// Register a new list of integer command-line option
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        void Register(char option, string longOption, string helpText, Action<List<int>> callBack);

        /// <summary>
        /// Register a new list of double command-line option
        /// </summary>
        /// <param name="option">The short option, e.g. -o</param>
        /// <param name="longOption">The long option, e.g. --output</param>
        /// <param name="helpText">The help text</param>
        /// <param name="callBack">A callback to be called </param>
        void Register(char option, string longOption, string helpText, Action<List<double>> callBack);
    }
}
