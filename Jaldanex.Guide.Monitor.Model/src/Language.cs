namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Represents a language used in Guide applications.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Constructor for the Language class.
        /// </summary>
        /// <param name="name">Name of the language.</param>
        /// <param name="id">Identifier for the language.</param>
        public Language(string name, string id)
        {
            Name = name;
            Id = id;
        }

        /// <summary>
        /// Gets the name of the language.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the identifier for the language.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Returns the name of this <see cref="Language"/> as a string.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
