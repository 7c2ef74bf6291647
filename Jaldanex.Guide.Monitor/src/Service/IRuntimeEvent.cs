using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service
{
    public interface IRuntimeEvent
    {
        /// <summary>
        /// Model of the event this runtime event references.
        /// </summary>
        Event EventModel { get; }

        /// <summary>
        /// Get the parameter value per parameter name.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns><see cref="ModelValue"/> or null if a <see cref="ModelValue"/> is not available for that parameter.</returns>
        ModelValue this[string parameterName] { get; }

        /// <summary>
        /// Gets all received parameters.
        /// </summary>
        /// <remarks>If this <see cref="RuntimeEvent"></see> was created using localtrigger function than these values will be equal to setted value in ssm.</remarks>
        List<EventParameterReceived> ParametersReceived { get; }

        /// <summary>
        /// Get the parameter value per zero based parameter index.
        /// </summary>
        /// <param name="index">Index of the parameter.</param>
        /// <returns><see cref="ModelValue"/> or null if a <see cref="ModelValue"/> is not available for that parameter index.</returns>
        ModelValue this[int index] { get; }
    }
}
