namespace Jaldanex.Guide.Monitor.Model.Datapools
{
    public class Variant
    {
        /// <summary>
        /// Variant constructor
        /// </summary>
        /// <param name="name">The name of the variant</param>
        /// <param name="id">The id of the variant</param>
        public Variant(string name, int id)
        {
            this.Name = name;
            this.Id = id;
        }

        /// <summary>
        /// The name of the variant.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The id of the variant.
        /// </summary>
        public int Id { get; private set; }
    }
}
