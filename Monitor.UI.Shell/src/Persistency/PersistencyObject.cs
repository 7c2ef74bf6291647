/*
 * Holds a string id and an IPersistency instance as a pair, both fixed at construction.
 */
namespace Jaldanex.Guide.Monitor.Ui.Persistency
{
    internal class PersistencyObject
    {
        public string Id { get; }
        public IPersistency Persistency { get; }

        public PersistencyObject(string id, IPersistency persistency)
        {
            Id = id;
            Persistency = persistency;
        }
    }
}
