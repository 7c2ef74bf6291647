using System;

namespace Jaldanex.Guide.Monitor.Model.Datapools
{
    /// <summary>
    /// Represent the 'group' meta type.
    /// </summary>
    [Obsolete]
    public class Group
    {
        /// <summary>
        /// Group constructor.
        /// </summary>
        /// <param name="name">The name of the group.</param>
        /// <param name="id">The id of the group.</param>
        public Group(string name, int id)
        {
            Name = name;
            Id = id;
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the id of the group
        /// </summary>
        public int Id { get; private set; }
    }
}
