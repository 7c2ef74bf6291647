using System;

namespace Jaldanex.Guide.Monitor.Service
{
    public interface IModelService
    {
        /// <summary>
        /// Is called when the model is updated.
        /// </summary>
        event EventHandler ModelUpdated;

        /// <summary>
        ///  Reads and parses a configuration file and sets the current configuration.
        /// </summary>
        /// <param name="fileName">Name of the configuration file.</param>
        void LoadModel(string fileName);

        /// <summary>
        /// Gets a boolean indicating if the model is loaded.
        /// </summary>
        bool ModelIsLoaded { get; }

        /// <summary>
        /// <see cref="Model"/> path.
        /// </summary>
        string ModelPath { get; }

        /// <summary>
        /// The current loaded <see cref="Model"/> or null.
        /// </summary>
        Model.Model Model { get; }
    }
}
