namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Represents a skin used in Guide applications.
    /// </summary>
    public class Skin
    {
        /// <summary>
        /// Constructor for the Skin class.
        /// </summary>
        /// <param name="name">Name of the skin.</param>
        /// <param name="id">Identifier for the skin.</param>
        public Skin(string name, string id)
        {
            Name = name;
            Id = id;
        }

        /// <summary>
        /// Returns the name of this <see cref="Skin"/> as a string.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Gets the name of the skin.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the identifier for the skin.
        /// </summary>
        public string Id { get; private set; }
    }
}
