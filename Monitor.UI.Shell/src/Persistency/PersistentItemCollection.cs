/*
 * Holds saved component entries in insertion order so they can be cleared, appended, and looked up
 * by their Id.
 */
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Persistency
{
    public class PersistentItemCollection
    {
        public List<PersistentComponentItem> Items { get; set; } = new List<PersistentComponentItem>();

        public void Clear()
        {
            Items.Clear();
        }

        public void AddItem(PersistentComponentItem componentItem)
        {
            Items.Add(componentItem);
        }

        public PersistentComponentItem FindItem(string id)
        {
            // AddItem allows duplicate Ids, so this returns the earliest added match, or null if
            // none matches.
            return Items.Find(x => x.Id == id);
        }
    }
}
