namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Represents a type that a value in Model can have.
    /// </summary>
    public class ModelType
    {
        /// <summary>
        /// Identifier of the model type (uint) 
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identifier for the base type 
        /// </summary>
        public int BaseType { get; set; }

        /// <summary>
        /// Name of the type
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Class of the type
        /// </summary>
        public string Class { get; set; }
    }
}
