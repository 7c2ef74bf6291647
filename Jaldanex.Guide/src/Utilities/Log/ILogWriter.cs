using System;

namespace Jaldanex.Guide.Utilities.Log
{
    /// <summary>
    /// Defines a factory that can create log writer instances
    /// </summary>
    public interface ILogWriterFactory
    {
        /// <summary>
        /// Creates a log writer instance
        /// </summary>
        /// <param name="file">The file to log to</param>
        /// <param name="formatter">A callback to create a formatted string from the logged item</param>
        /// <typeparam name="T">The type of the items being logged</typeparam>
        /// <returns>The created log writer</returns>
        ILogWriter<T> CreateLogWriter<T>(string file, LogMessageFormatter<T> formatter);
    }

    /// <summary>
    /// A formatter callback for log messages
    /// </summary>
    /// <typeparam name="T">The type of the log messages</typeparam>
    public delegate string LogMessageFormatter<in T>(T message);

    /// <summary>
    /// An interface for logging data. The implementation of this interface shall ensure that there
    /// is no concurrent read/write to the underlying output.
    /// </summary>
    /// <typeparam name="T">The data to log</typeparam>
    public interface ILogWriter<in T> : IDisposable
    {
        /// <summary>
        /// Logs a given piece of data.
        /// </summary>
        /// <param name="message">The data to log</param>
        void Log(T message);
    }
}
