// Stand-in for the Studio editor (host program, not in this repository): a write session, through which
// plug-ins store changed model elements. The stand-in's model lives in memory: the session records
// what was saved, so that the host knows the project changed and can write it back.
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Session
{
    public interface IWriteSession
    {
        void SaveHierarchy(IModelElement element);

        /// <summary>Stores the element alone, not its children.</summary>
        void Save(IModelElement element);
    }

    public class WriteSession : IWriteSession
    {
        public IList<IModelElement> SavedElements { get; } = new List<IModelElement>();

        public void SaveHierarchy(IModelElement element)
        {
            SavedElements.Add(element);
        }

        public void Save(IModelElement element)
        {
            SavedElements.Add(element);
        }
    }
}
