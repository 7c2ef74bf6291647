namespace Jaldanex.Guide.Monitor.Model.Event
{
    /// <summary>
    /// Represents an event parameter used in Guide.
    /// </summary>
    public class EventParameter
    {
        /// <summary>
        /// Constructor for the EventParameter class.
        /// </summary>
        /// <param name="name">Name of the parameter.</param>
        /// <param name="type">Type of the parameter.</param>
        public EventParameter(string name, ModelType type)
        {
            Name = name;
            Type = type;
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        public ModelType Type { get; private set; }
    }
}
