using System;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service
{
    public class EventParameterReceived
    {
        /// <summary>
        /// The name of the event parameter.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Skin specific value of the event parameter.
        /// </summary>
        public ModelValue Value { get; set; }
    }
}
