// Stand-in for the Studio editor (host program, not in this repository): resources that widget properties
// hold: an image file and a font.
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Resources
{
    public interface IImage : IModelElement
    {
        /// <summary>The image file, relative to the project's resource folder.</summary>
        string File { get; }
    }

    public class Image : IImage
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;

        public string File { get; set; }

        public ObjectId Id { get; set; }

        public IModelElement Parent { get; set; }

        public IType ResolveType(IProjectContext projectContext)
        {
            return projectContext.TypeManager.FindType("image");
        }
    }

    public class Font : IModelElement
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;

        public int Size { get; set; }

        public ObjectId Id { get; set; }

        public IModelElement Parent { get; set; }

        public IType ResolveType(IProjectContext projectContext)
        {
            return projectContext.TypeManager.FindType("font");
        }
    }
}
