// Stand-in for the Studio editor (host program, not in this repository): an element stores itself through
// a write session.
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Model.Session
{
    public static class ModelElementSessionExtensions
    {
        public static void Save(this IModelElement element, IWriteSession session)
        {
            session.Save(element);
        }
    }
}
