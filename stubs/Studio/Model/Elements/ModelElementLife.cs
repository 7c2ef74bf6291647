// Stand-in for the Studio editor (host program, not in this repository): whether a model element still
// belongs to its project (deleted elements are cut off from it).

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public static class ModelElementLife
    {
        extension(IModelPart part)
        {
            /// <summary>The walk up the part's parents reaches a project.</summary>
            public bool IsAlive => part.IsValid();
        }
    }
}

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>An element was taken from (or put back into) the model.</summary>
    public class LifeCycleEventArgs : System.EventArgs
    {
        public LifeCycleEventArgs(bool isAlive)
        {
            IsAlive = isAlive;
        }

        public bool IsAlive { get; }
    }
}
