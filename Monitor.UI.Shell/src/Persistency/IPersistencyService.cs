namespace Jaldanex.Guide.Monitor.Ui.Persistency
{
    public interface IPersistencyService
    {
        /// <summary>
        /// Load persistent data from a persistency store.
        /// </summary>
        /// <returns>
        /// The persisted data.
        /// </returns>
        PersistentItemCollection LoadData();

        /// <summary>
        /// Executes the restore operation for the registered persistency objects to restore all the objects persistent state.
        /// </summary>
        /// <param name="id">The family of object.</param>
        /// <param name="target">The persistency target whose persistent state is to be restored.</param>
        /// <param name="persistentData">The collection of persisted data from which the persistent states will be restored for the given persistency objects.</param>
        void RestoreState(string id, IPersistency target, PersistentItemCollection persistentData);

        /// <summary>
        /// Creates the persistent state data for a persistent object with a given persistency object.
        /// </summary>
        /// <param name="id">The family of object.</param>
        /// <param name="source">The persistency object from which the persistent state will be created.</param>
        /// <param name="persistentData">The persisted data.</param>
        void CreateState(string id, IPersistency source, PersistentItemCollection persistentData);

        /// <summary>
        /// Save a collection of persistency object's persistent state to the persistency store.
        /// </summary>
        /// <param name="persistentData">The persistent data to be saved.</param>
        void SaveData(PersistentItemCollection persistentData);
    }
}
