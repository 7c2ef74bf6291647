/*
 * Pairs an Event definition with the parameter values received for it, naming each value after the
 * parameter at the same position in the definition. Values are stored only when the counts match;
 * otherwise the list stays empty and every lookup fails. The two indexers find a parameter by name
 * or by position and turn a missing one into InvalidEventParameterException naming the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Monitor.Model.Event;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service
{
    /// <summary>
    /// Event received in the Runtime side.
    /// </summary>
    internal class RuntimeEvent : IRuntimeEvent
    {
        public Event EventModel { get; set; }
        public List<EventParameterReceived> ParametersReceived { get; set; }

        public RuntimeEvent(Event eventDefinition, IReadOnlyList<ModelValue> parameterValues)
        {
            EventModel = eventDefinition;
            ParametersReceived = new List<EventParameterReceived>();
            // A count mismatch is skipped silently: with two defined parameters and three values,
            // ParametersReceived stays empty.
            if (eventDefinition.Parameters.Count().Equals(parameterValues.Count()))
            {
                SaveParameterValues(parameterValues);
            }
        }

        /// <summary>
        /// Gets the event parameter by name.
        /// </summary>
        /// <param name="parameterName">The name of the event parameter.</param>
        /// <returns>Returns the value of the event parameter if found</returns>
        private ModelValue GetParameterValueByName(String parameterName)
        {
            ModelValue parameterValue = null;
            try
            {
                // First returns the earliest match, so among duplicate names the first wins; a
                // miss throws InvalidOperationException, which is translated below.
                parameterValue = ParametersReceived.First(x => x.Name.Equals(parameterName)).Value;
            }
            catch (InvalidOperationException ex)
            {
                throw new Exceptions.InvalidEventParameterException($"Parameter name '{parameterName}' not found for event '{EventModel.Name}'", ex);
            }

            return parameterValue;
        }

        private ModelValue GetParameterValueByIndex(int index)
        {
            ModelValue parameterValue = null;
            try
            {
                // Negative or too-large indexes make the list throw ArgumentOutOfRangeException.
                parameterValue = ParametersReceived[index].Value;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new Exceptions.InvalidEventParameterException(
                    $"No parameter at index [{index}] for event '{EventModel.Name}'. Amount of parameters is {ParametersReceived.Count}", ex);
            }

            return parameterValue;
        }

        private void SaveParameterValues(IReadOnlyList<ModelValue> parameterValues)
        {
            var parameterNames = EventModel.Parameters.Select(x => x.Name).ToList();

            // Loops over the definition's count, which the constructor has already checked against
            // the number of values.
            for (int i = 0; i < EventModel.Parameters.Count; i++)
            {
                var parameterReceived = new EventParameterReceived()
                {
                    Name = parameterNames[i],
                    Value = parameterValues[i]
                };

                ParametersReceived.Add(parameterReceived);
            }
        }

        public ModelValue this[string parameterName] => GetParameterValueByName(parameterName);
        public ModelValue this[int index] => GetParameterValueByIndex(index);
    }
}
