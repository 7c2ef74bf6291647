/*
 * Stores an integer id and a name for a type, set once in the constructor and read-only to outside
 * code, so both ends can refer to a type by the same pair.
 */
namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
	/// <summary>
	/// A meta information data container about a Type.
	/// This is used to communicate basic type information between two communication parties.
	/// </summary>
	public class SerializableTypeInfo
	{
		/// <summary>
		/// Gets the id of the represented type.
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// Gets the name of the represented type.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializableTypeInfo"/> class.
		/// </summary>
		/// <param name="typeId">Id of the type</param>
		/// <param name="name">Name of the type</param>
		public SerializableTypeInfo(int typeId, string name)
		{
			// Both values are stored as given without checks, so a null name, an empty name or a
			// reused id is accepted. Only this constructor assigns them.
			Id = typeId;
			Name = name;
		}
	}
}
